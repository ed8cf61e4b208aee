using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace LPWebFrontend
{
	/// <summary>
	/// Summary description for Calendar.
	/// </summary>
	public class Calendar : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Calendar CalendarFrom;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		LPWebFrontend lpwebfrontend;
		DateTime dtStartDate;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The page only works inside a login session; without the session object TextBox1
			// reports "close" and nothing else runs.
			lpwebfrontend = (LPWebFrontend)Session["LPWebFrontend"];
			if(lpwebfrontend != null){
				LPWebFrontend.LogPaging("Calendar.aspx");
				// The start date is applied only on the first request; postbacks keep the
				// calendar's own view state.
				if(!IsPostBack)
				{
					String dateString = Convert.ToString(Request.Params["startdate"]);
					// A missing or empty startdate shows the current month with no day selected.
					if(dateString == null || dateString == "")
					{
						dtStartDate = DateTime.Now;
					}else{
						dtStartDate = lpwebfrontend.GetDateFromFormated(dateString);
						CalendarFrom.SelectedDate = dtStartDate;
					}
					CalendarFrom.VisibleDate = dtStartDate;
					CalendarFrom.DayNameFormat = System.Web.UI.WebControls.DayNameFormat.FirstLetter;
				}
				
				// TextBox1 carries the open/close state of the calendar to the rendered page.
				TextBox1.Text = "open";
			}else{
				TextBox1.Text = "close";
			}
		}

		private void CalendarFrom_SelectionChanged(object sender, System.EventArgs e)
		{
			// without a session Page_Load has already closed the calendar
			if(lpwebfrontend == null)
				return;
			// The chosen day is stored on the session object, so the calling page picks it up from
			// there.
			lpwebfrontend.sAjaxDate = lpwebfrontend.GetFormatedDateString(CalendarFrom.SelectedDate);
			if(lpwebfrontend.sAjaxDate == ""){
				lpwebfrontend.sAjaxDate = lpwebfrontend.GetFormatedDateString(dtStartDate);
			}
			TextBox1.Text = "close";
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.CalendarFrom.SelectionChanged += new System.EventHandler(this.CalendarFrom_SelectionChanged);
			this.ID = "Calendar1";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
