<%@ Page Language="C#" AutoEventWireup="false" Inherits="LPWebFrontend.Calendar" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Calendar</title><link rel="stylesheet" href="style.css" /></head>
<body>
<form id="Form1" method="post" runat="server">
<asp:Calendar id="CalendarFrom" runat="server" />
<asp:TextBox id="TextBox1" runat="server" style="display:none" />
</form>
<script type="text/javascript">
// "close": the date is chosen (or there is no session); the page that opened the calendar fetches it with GetCalendarDate
if (document.getElementById('TextBox1').value == 'close') {
  if (window.opener && window.opener.calendarClosed) window.opener.calendarClosed();
  window.close();
}
</script>
</body>
</html>
