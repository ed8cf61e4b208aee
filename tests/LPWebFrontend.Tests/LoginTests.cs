/*
 * Tests logging in and changing passwords through the site's pages, and gives the other test
 * classes their shared helpers: Text for language texts, Login for a logged-in Browser and AddUser
 * for inserting users. The static constructor loads the language file before any member of the
 * class runs, so Text works when other classes call it first. Each test checks the message label
 * the page shows, by text id.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace LPWebFrontend.Tests
{
	[Collection("site")]
	public class LoginTests
	{
		static LoginTests()
		{
			LPWASLanguageCollection.ReadLanguageFile(Path.Combine(Site.Root, "002_LPWebFrontend/web/language.xml"));
		}

		public static string Text(int id)
		{
			// Every expected text is taken from the English entries, matching the 'english'
			// language set for every inserted user.
			return LPWASLanguageCollection.getTextForID("english", id);
		}

		public static Browser Login(string user, string password)
		{
			Browser b = new Browser();
			b.Get("Login.aspx");
			// Posting the Login field with a value makes the server handle the post as a press of
			// the login button.
			b.Post(new Dictionary<string, string> { ["TextBoxUsername"] = user, ["TextBoxPassword"] = password, ["Login"] = "Login" });
			return b;
		}

		static void ChangePassword(Browser b, string old, string password, string repetition)
		{
			b.Post(new Dictionary<string, string> { ["TextBoxOldPassword"] = old, ["TextBoxNewPassword"] = password, ["TextBoxRepetition"] = repetition, ["ButtonSave"] = "Save" });
		}

		/// <summary>A user of the site's own, with the given password hash ('' for none) and state.</summary>
		public static void AddUser(string user, string hash, int active, int changePassword)
		{
			// Users inserted here are never administrators but have view-and-modify and tools
			// rights; the caller chooses whether they are active and whether they must change
			// their password.
			Site.Execute("INSERT INTO tblUser (Username, Password, FirstName, LastName, Alias, eMail, IsAdministrator, ViewAndModify, Tools, IsActive, ChangePassword, Language, DateFormat, GridFontSize, GridRowCount) "
				+ "VALUES ('" + user + "', '" + hash + "', 'F', 'L', '" + user + "', '', 0, 1, 1, " + active + ", " + changePassword + ", 'english', 'DD.MM.YYYY', '10pt', 20)");
		}

		[Fact]
		public void FirstLoginSetsAPasswordThenLogsOutAndInAgain()
		{
			// The administrator starts with an empty password, so logging in with an empty one
			// leads to the form for a new password.
			Browser b = Login("admin", "");
			Assert.Contains("TextBoxNewPassword", b.Html);
			ChangePassword(b, "", "my-admin-pw", "my-admin-pw");
			// The page refuses this first new password with text 146 and accepts the second.
			Assert.Equal(Text(146), b.Text("LabelError"));
			ChangePassword(b, "", "s3cret!", "s3cret!");
			Assert.Equal(Text(280), b.Text("LabelInfo"));
			// Posting LinkButtonLogout as the event source logs out; afterwards a protected page
			// shows error 255 instead of its content.
			b.Post(new Dictionary<string, string>(), "LinkButtonLogout");
			Assert.Contains("TextBoxPassword", b.Html);
			b.Get("LPWASReports.aspx");
			Assert.Equal(Text(255), b.Text("LabelError"));

			b = Login("admin", "s3cret!");
			// A successful login ends on the reports page.
			Assert.Equal("LPWASReports.aspx", b.Url);
			Assert.Equal(Text(76), b.Text("HyperLinkActivations"));
			Assert.Equal(Text(15), Login("admin", "wrong").Text("LabelError"));
		}

		[Fact]
		public void OwnPasswordChangeChecksItsEntries()
		{
			AddUser("carol", "", 1, 0);
			Browser b = Login("carol", "");
			ChangePassword(b, "", "c4rol-pw", "c4rol-pw");
			Assert.Equal(Text(280), b.Text("LabelInfo"));
			b = Login("carol", "c4rol-pw");
			Assert.Equal("LPWASReports.aspx", b.Url);
			b.Get("LPWASChangePassword.aspx");
			// Each of the following posts breaks only one rule, so each error text belongs to one
			// check: a short password, two different entries, a wrong old password and a quote in
			// the new one.
			ChangePassword(b, "c4rol-pw", "abc", "abc");
			Assert.Equal(Text(145), b.Text("LabelError"));
			ChangePassword(b, "c4rol-pw", "new-pass1", "new-pass2");
			Assert.Equal(Text(29), b.Text("LabelError"));
			ChangePassword(b, "not-mine", "new-pass1", "new-pass1");
			Assert.Equal(Text(30), b.Text("LabelError"));
			ChangePassword(b, "c4rol-pw", "new'pass", "new'pass");
			Assert.Equal(Text(31), b.Text("LabelError"));
		}

		[Fact]
		public void NoStoredPasswordTakesOnlyTheEmptyOneAndAsksForANewOne()
		{
			AddUser("erin", "", 1, 0);
			// A NULL password, as opposed to an empty hash: only the empty password gets through,
			// and it leads to the form for a new password.
			Site.Execute("UPDATE tblUser SET Password=NULL WHERE Username='erin'");
			Assert.Equal(Text(15), Login("erin", "guess").Text("LabelError"));
			Assert.Contains("TextBoxNewPassword", Login("erin", "").Html);
		}

		[Fact]
		public void InactiveUsersAndInvalidEntriesAreRefused()
		{
			AddUser("dave", "", 0, 0);
			Assert.Equal(Text(228), Login("dave", "").Text("LabelError"));
			// A user name holding quotes gets error 16 rather than the wrong-login error 15.
			Assert.Equal(Text(16), Login("x' OR '1'='1", "").Text("LabelError"));
		}
	}
}
