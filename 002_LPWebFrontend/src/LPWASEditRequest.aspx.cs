/*
 * Shows one stored request as read-only fields, the activation linked to it through tblHistory,
 * and that request's answers and install codes in two grids. Of the activation, the user can
 * change only the lock flag, the maximum tries and the licence-check days. Page_Load checks the
 * session and then, on first load, builds the grid queries, the localized captions, the grids and
 * the text boxes in that order. On postback it instead restores the two grid helpers kept in
 * session. Save validates through CheckEntries, updates the activation row named by the activation
 * id text box, and transfers back to the view page.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using WelnoRio;

using LpWeb;
using de.renvonex.common.swbase;

namespace LPWebFrontend
{
	/// <summary>
	/// Code-behind page whose control fields are bound by name to the markup; the selected request
	/// id, the language and the logged-in user all come from the LPWebFrontend object stored in
	/// session.
	/// </summary>
	public class LPWASEditRequest : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.LinkButton LinkButtonLogout;
		protected System.Web.UI.WebControls.HyperLink HyperLinkReports;
		protected System.Web.UI.WebControls.HyperLink HyperLinkViewAndModify;
		protected System.Web.UI.WebControls.HyperLink HyperLinkTools;
		protected System.Web.UI.WebControls.Label LabelError;
		protected System.Web.UI.WebControls.Label LabelViews;
		protected System.Web.UI.WebControls.HyperLink HyperLinkActivations;
		protected System.Web.UI.WebControls.HyperLink HyperLinkRequests;
		protected System.Web.UI.WebControls.Label LabelVersion;
		protected System.Web.UI.WebControls.Image ImageView;
		protected System.Web.UI.WebControls.Label LabelViewHeader;
		protected System.Web.UI.WebControls.Label LabelActProjectname;
		protected System.Web.UI.WebControls.TextBox TextBoxActProjectname;
		protected System.Web.UI.WebControls.Label LabelActModuleID;
		protected System.Web.UI.WebControls.TextBox TextBoxActModuleID;
		protected System.Web.UI.WebControls.Label LabelKeytype;
		protected System.Web.UI.WebControls.TextBox TextBoxKeytype;
		protected System.Web.UI.WebControls.Label LabelEntrykey;
		protected System.Web.UI.WebControls.TextBox TextBoxEntrykey;
		protected System.Web.UI.WebControls.Label LabelTries;
		protected System.Web.UI.WebControls.TextBox TextBoxTries;
		protected System.Web.UI.WebControls.Label LabelMaxTries;
		protected System.Web.UI.WebControls.TextBox TextBoxMaxTries;
		protected System.Web.UI.WebControls.Label LabelIsLocked;
		protected System.Web.UI.WebControls.CheckBox CheckBoxIsLocked;
		protected System.Web.UI.WebControls.Label LabelCheckLicenceDays;
		protected System.Web.UI.WebControls.TextBox TextBoxCheckLicenceDays;
		protected System.Web.UI.WebControls.Label LabelCancelCheck;
		protected System.Web.UI.WebControls.CheckBox CheckBoxCancelCheckLic;
		protected System.Web.UI.WebControls.Label LabelModified;
		protected System.Web.UI.WebControls.TextBox TextBoxModified;
		protected System.Web.UI.WebControls.Button ButtonSave;
		protected System.Web.UI.WebControls.Button ButtonCancel;
		protected System.Web.UI.WebControls.Label LabelStatusAnswers;
		protected System.Web.UI.WebControls.DataGrid DataGridAnswers;
		protected System.Web.UI.WebControls.DataGrid DataGridInstCodes;
		protected System.Web.UI.WebControls.Button ButtonSave2;
		protected System.Web.UI.WebControls.Button ButtonCancel2;
		/// <summary>
		/// These three rows, and the three install code rows below, are hidden by FillGrids when
		/// their grid returns no rows, so an empty grid leaves no heading or separator behind.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlTableRow TRAnswersLabel;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRAnswersLine;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRAnswersGrid;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRInstCodesLabel;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRInstCodesLine;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRInstCodesGrid;
		protected System.Web.UI.WebControls.Label LabelProjectname;
		protected System.Web.UI.WebControls.TextBox TextBoxProjectname;
		protected System.Web.UI.WebControls.Label LabelLicenceID;
		protected System.Web.UI.WebControls.TextBox TextBoxLicenceID;
		protected System.Web.UI.WebControls.Label LabeleMail;
		protected System.Web.UI.WebControls.TextBox TextBoxEMail;
		protected System.Web.UI.WebControls.Label LabelTheKey;
		protected System.Web.UI.WebControls.TextBox TextBoxTheKey;
		protected System.Web.UI.WebControls.Label LabelCustomername;
		protected System.Web.UI.WebControls.TextBox TextBoxCustomername;
		protected System.Web.UI.WebControls.Label LabelModuleID;
		protected System.Web.UI.WebControls.TextBox TextBoxModuleID;
		protected System.Web.UI.WebControls.Label LabelIPAddresse;
		protected System.Web.UI.WebControls.TextBox TextBoxIPAddress;
		protected System.Web.UI.WebControls.Label LabelRequesttype;
		protected System.Web.UI.WebControls.TextBox TextBoxRequesttype;
		protected System.Web.UI.WebControls.Label LabelResult;
		protected System.Web.UI.WebControls.TextBox TextBoxResult;
		protected System.Web.UI.WebControls.Label RequestTime;
		protected System.Web.UI.WebControls.TextBox TextBoxRequestTime;
		protected System.Web.UI.WebControls.Label LabelActivationHeader;
		protected System.Web.UI.WebControls.Label LabelStatusInstCodes;
		/// <summary>
		/// Holds the key of the linked activation; FillTextBoxes fills it, Save uses it in its
		/// WHERE clause, and the activation image button hands it on to the activation edit page.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox TextBoxIDWASActivation;
		/// <summary>
		/// The nine activation rows are always switched together through ShowActivationDetail.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlTableRow TRActivation1;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRActivation2;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRActivation3;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRActivation4;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRActivation5;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRActivation6;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRActivation7;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRActivation8;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRActivation9;
		protected System.Web.UI.WebControls.Label LabelUsername;
		protected System.Web.UI.WebControls.Label LabelCreated;
		protected System.Web.UI.WebControls.TextBox TextBoxCreated;

		protected System.Web.UI.WebControls.HyperLink HyperLinkHelp;
		protected System.Web.UI.WebControls.ImageButton ImageButtonActivation;

		/// <summary>
		/// Grid queries built by InitAttributes on first load and consumed only by FillGrids in
		/// that same request.
		/// </summary>
		private string sAnswersSQL;
		private string sInstCodesSQL;

		/// <summary>
		/// Taken from Session["LPWebFrontend"] at the start of every Page_Load; every other method
		/// reads the language and the selected ids from it.
		/// </summary>
		private LPWebFrontend lpwebfrontend;
		/// <summary>
		/// Created by FillGrids on first load and stored in session under "DataGridAnswers" and
		/// "DataGridInstCodes"; on postback Page_Load reads them back from there instead of
		/// rebuilding them.
		/// </summary>
		private clDataGrid dgEditReqAnswers;
		private clDataGrid dgEditReqInstCodes;

		/// <summary>
		/// Writes the three editable activation values; when CheckEntries returns false nothing is
		/// written and the message it put in LabelError stays visible.
		/// </summary>
		private void Save()
		{
			SqlConnection sqlcon = null;
			try
			{
				if ( CheckEntries() )
				{
					string ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["db"];
					string strSQL;
					SqlCommand sqlcom;

					// The lock flag is spliced in as text produced by BoolToSQL, while the other
					// values go in as parameters; Modified is stamped by the database clock.
					strSQL = "UPDATE tblWASActivation set IsLocked="
						+ LPWebFrontend.BoolToSQL( CheckBoxIsLocked.Checked )
						+ ", MaxTries=@MaxTries"
						+ ", CheckLicenceDays=@CheckLicenceDays"
						+ ", Modified=getdate(), ModifiedBy=@ModifiedBy"
						+ " WHERE idWASActivation=@idWASActivation";
					
					sqlcon = new SqlConnection( ConnectionString );
					sqlcon.Open();
					sqlcom = new SqlCommand( strSQL, sqlcon );
					// CheckEntries has already turned an empty box into "0" and rejected text that
					// does not convert, so these conversions see the same strings that passed
					// validation, e.g. "25" becomes 25.
					sqlcom.Parameters.Add( new SqlParameter( "@MaxTries", Convert.ToInt32( TextBoxMaxTries.Text, 10 ) ) );
					sqlcom.Parameters.Add( new SqlParameter( "@CheckLicenceDays", Convert.ToInt32( TextBoxCheckLicenceDays.Text, 10 ) ) );
					// A missing Alias entry makes ToString throw here; the catch below then logs
					// it and shows the save.failed text.
					sqlcom.Parameters.Add( new SqlParameter( "@ModifiedBy", Session["Alias"].ToString() ) );
					// The id goes in as the string held in the text box, so whatever FillTextBoxes
					// put there is what selects the row.
					sqlcom.Parameters.Add( new SqlParameter( "@idWASActivation", TextBoxIDWASActivation.Text ) );
					sqlcom.ExecuteNonQuery();
					sqlcon.Close();

					// The transfer back to the view page happens only after the update has run and
					// the connection is closed.
					Server.Transfer( "LPWASViewAndModify.aspx" );
				}
			}
			catch( Exception ex )
			{
				// a failed update still gives its connection back
				if ( sqlcon != null )
					sqlcon.Close();
				// Any failure during connect, parse or update ends here, and the user sees the
				// localized save.failed text rather than the exception.
				LPWebFrontend.LogError( "Error while saving changes: ", ex );
				LabelError.Text = LPWASLanguageCollection.getErrorText( lpwebfrontend.sLanguage, "save.failed" );
				LabelError.Visible = true;
			}
		}

		/// <summary>
		/// Checks both numeric boxes every time, each in its own try, so a bad first value does not
		/// skip the second check; when both fail, the second message overwrites the first in
		/// LabelError and the result is false.
		/// </summary>
		private bool CheckEntries()
		{
			LPWebFrontend.LogDebug( "EditRqsts.CheckEntries called" );
			bool bOk = true;

			try
			{
				// An empty box is written back as "0" so that Save later parses a number instead
				// of an empty string.
				if ( TextBoxMaxTries.Text == "" )
					TextBoxMaxTries.Text = "0";
				else
				{
					// Values outside int32 or non-digit text such as "12a" make this conversion
					// throw, which lands in the wrong.type branch below rather than the range
					// branch.
					int nNewValue = Convert.ToInt32( TextBoxMaxTries.Text, 10 );
					// Accepted range for MaxTries is 0 to 999999999, e.g. "-3" sets the
					// invalid.range message and false, while "40" passes; text id 36 is the same
					// caption FillLabels puts on LabelMaxTries.
					if ( nNewValue > 999999999 || nNewValue < 0 )
					{
						LabelError.Text = LPWASLanguageCollection.getErrorText( lpwebfrontend.sLanguage, "invalid.range", LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 36 ), "-1", "999999999" );
						LabelError.Visible = true;
						bOk = false;
					}
					LPWebFrontend.LogDebug( "EditRqsts: MaxTries is correct" );
				}
			}
			catch ( Exception ex )
			{
				LPWebFrontend.LogError( "Error converting " + TextBoxMaxTries.Text + " to int32: ", ex );
				LabelError.Text = LPWASLanguageCollection.getErrorText( lpwebfrontend.sLanguage, "wrong.type", LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 36 ), LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 61 ) );
				LabelError.Visible = true;
				bOk = false;
			}

			try
			{
				if ( TextBoxCheckLicenceDays.Text == "" )
					TextBoxCheckLicenceDays.Text = "0";
				else
				{
					int nNewValue = Convert.ToInt32( TextBoxCheckLicenceDays.Text, 10 );
					// CheckLicenceDays accepts -1 as well, e.g. "-1" passes and "-2" fails; -1 is
					// the value FillTextBoxes ties to the cancel-check checkbox, and text id 71 is
					// the caption of LabelCheckLicenceDays.
					if ( nNewValue > 999999999 || nNewValue < -1 )
					{
						LabelError.Text = LPWASLanguageCollection.getErrorText( lpwebfrontend.sLanguage, "invalid.range", LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 71 ), "-1", "999999999" );
						LabelError.Visible = true;
						bOk = false;
					}
					LPWebFrontend.LogDebug( "EditRqsts: CheckLicenceDays is correct" );
				}
			}
			catch ( Exception ex )
			{
				LPWebFrontend.LogError( "Error converting " + TextBoxCheckLicenceDays.Text + " to int32: ", ex );
				LabelError.Text = LPWASLanguageCollection.getErrorText( lpwebfrontend.sLanguage, "wrong.type", LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 71 ), LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 61 ) );
				LabelError.Visible = true;
				bOk = false;
			}

			return bOk;
		}

		/// <summary>
		/// Write-only switch that shows or hides the whole activation block; FillTextBoxes sets it
		/// true when a linked activation was found and false otherwise.
		/// </summary>
		private bool ShowActivationDetail
		{
			set
			{
				LPWebFrontend.LogDebug( "EditRqsts.ShowActivationDetail called with " + value );
				TRActivation1.Visible = value;
				TRActivation2.Visible = value;
				TRActivation3.Visible = value;
				TRActivation4.Visible = value;
				TRActivation5.Visible = value;
				TRActivation6.Visible = value;
				TRActivation7.Visible = value;
				TRActivation8.Visible = value;
				TRActivation9.Visible = value;
			}
		}

		/// <summary>
		/// Builds both grid queries as plain SQL strings, because the grid helper's Fill takes a
		/// query text, so the selected request id is embedded through ToSqlLiteral instead of a
		/// parameter.
		/// </summary>
		private void InitAttributes()
		{
			LPWebFrontend.LogDebug( "EditRqsts.InitAttributes called" );

			// The join condition restricts the answers to the selected request; for an id of "17"
			// the tail of the query reads R.idWASRequest=N'17'.
			sAnswersSQL = "SELECT R.idWASRequest, "
				+ lpwebfrontend.GetTblAnswerFields( "ANS" )
				+ " FROM tblAnswer ANS INNER JOIN tblWASRequest R ON ANS.idxWASRequest=R.idWASRequest AND R.idWASRequest=" + ToSqlLiteral( lpwebfrontend.sSelectedIDRequest );

			sInstCodesSQL = "SELECT R.idWASRequest, "
				+ lpwebfrontend.GetTblInstCodeFields( "IC", false )
				+ " FROM tblInstCode IC INNER JOIN tblWASRequest R ON IC.idxWASRequest=R.idWASRequest AND R.idWASRequest=" + ToSqlLiteral( lpwebfrontend.sSelectedIDRequest );
		}

		/// <summary>
		/// Turns a value into a quoted Unicode SQL literal by doubling each single quote, e.g.
		/// O'Neil becomes N'O''Neil'; null becomes the bare word NULL, and a comparison with NULL
		/// in the joins above matches no row, so both grids come back empty.
		/// </summary>
		private static string ToSqlLiteral( string sValue )
		{
			if ( sValue == null )
				return "NULL";
			return "N'" + sValue.Replace( "'", "''" ) + "'";
		}

		/// <summary>
		/// Builds both grid helpers, fills them from the queries of InitAttributes, toggles their
		/// table rows by row count and keeps the helpers in session for later postbacks.
		/// </summary>
		private void FillGrids()
		{
			LPWebFrontend.LogDebug( "EditRqsts.FillGrids called" );

			// Each grid helper gets its own new connection built from the "db" setting, and both
			// use the same WelnoRioModifyData.xml mapping file.
			dgEditReqAnswers = new clDataGrid( DataGridAnswers, new SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["db"] ) );
			dgEditReqAnswers.ModifyData_SourceXML = Server.MapPath( "pagecontent/WelnoRioModifyData.xml" );

			clDataGridColumns dgEditReqAnswersColumns = new clDataGridColumns();

			// The two id columns are registered as bound columns and also as the grid's primary
			// keys, so each answer row is keyed by request id plus answer id.
			dgEditReqAnswersColumns.AddBoundColumn( "idWASRequest", "idWASRequest", 0, false, false );
			dgEditReqAnswersColumns.AddBoundColumn( "idAnswer", "idAnswer", 0, false, false );
			dgEditReqAnswersColumns.AddBoundColumn( LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 110), "SentKey" );

			dgEditReqAnswers.PrimaryKeys.Add( "idWASRequest", false );
			dgEditReqAnswers.PrimaryKeys.Add( "idAnswer", false );
			dgEditReqAnswers.DataGridColumns = dgEditReqAnswersColumns;

			// Fill returns the grid that is then stored back in DataGridAnswers, which is why the
			// CSS classes further down are set only after both fills.
			DataGridAnswers = dgEditReqAnswers.Fill( sAnswersSQL, lpwebfrontend.userloggedin.DateFormat );

			if ( dgEditReqAnswers.RowCount > 0 )
			{
				// The status text is the row count followed by a localized word, e.g. 3 rows give
				// "3 " plus text 75.
				LabelStatusAnswers.Text = dgEditReqAnswers.RowCount + " " + LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 75 );
				TRAnswersLabel.Visible = true;
				TRAnswersLine.Visible = true;
				TRAnswersGrid.Visible = true;
			}
			else
			{
				TRAnswersLabel.Visible = false;
				TRAnswersLine.Visible = false;
				TRAnswersGrid.Visible = false;
			}

			// Session.Add replaces any helper left from a previous visit, so a postback always
			// works with the helper of the request shown last.
			Session.Add( "DataGridAnswers", dgEditReqAnswers );

			dgEditReqInstCodes = new clDataGrid( DataGridInstCodes, new SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["db"] ) );
			dgEditReqInstCodes.ModifyData_SourceXML = Server.MapPath( "pagecontent/WelnoRioModifyData.xml" );

			clDataGridColumns dgEditReqInstCodesColumns = new clDataGridColumns();

			// Same layout as the answers grid, keyed by request id plus install code id, with two
			// visible text columns Code and InstCode.
			dgEditReqInstCodesColumns.AddBoundColumn( "idWASRequest", "idWASRequest", 0, false, false );
			dgEditReqInstCodesColumns.AddBoundColumn( "idInstCode", "idInstCode", 0, false, false );
			dgEditReqInstCodesColumns.AddBoundColumn( LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 166 ), "Code" );
			dgEditReqInstCodesColumns.AddBoundColumn( LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 139 ), "InstCode" );

			dgEditReqInstCodes.PrimaryKeys.Add( "idWASRequest", false );
			dgEditReqInstCodes.PrimaryKeys.Add( "idInstCode", false );
			dgEditReqInstCodes.DataGridColumns = dgEditReqInstCodesColumns;

			DataGridInstCodes = dgEditReqInstCodes.Fill( sInstCodesSQL, lpwebfrontend.userloggedin.DateFormat );

			if ( dgEditReqInstCodes.RowCount > 0 )
			{
				LabelStatusInstCodes.Text = dgEditReqInstCodes.RowCount + " " + LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 138 );
				TRInstCodesLabel.Visible = true;
				TRInstCodesLine.Visible = true;
				TRInstCodesGrid.Visible = true;
			}
			else
			{
				TRInstCodesLabel.Visible = false;
				TRInstCodesLine.Visible = false;
				TRInstCodesGrid.Visible = false;
			}

			Session.Add( "DataGridInstCodes", dgEditReqInstCodes );

			// Both grids get the same set of CSS classes, one per item kind.
			DataGridAnswers.EditItemStyle.CssClass = "View_EditItem";
			DataGridAnswers.ItemStyle.CssClass = "View_Item";
			DataGridAnswers.AlternatingItemStyle.CssClass = "View_AlternateItem";
			DataGridAnswers.HeaderStyle.CssClass = "View_Header";
			DataGridAnswers.FooterStyle.CssClass = "View_Footer";
			DataGridAnswers.PagerStyle.CssClass = "View_Pager";

			DataGridInstCodes.EditItemStyle.CssClass = "View_EditItem";
			DataGridInstCodes.ItemStyle.CssClass = "View_Item";
			DataGridInstCodes.AlternatingItemStyle.CssClass = "View_AlternateItem";
			DataGridInstCodes.HeaderStyle.CssClass = "View_Header";
			DataGridInstCodes.FooterStyle.CssClass = "View_Footer";
			DataGridInstCodes.PagerStyle.CssClass = "View_Pager";
		}

		/// <summary>
		/// Sets every caption from the language table by numeric text id in the user's language;
		/// the activation block reuses the request block's captions 40, 46 and 39 for project name,
		/// module id and key.
		/// </summary>
		private void FillLabels()
		{
			LPWebFrontend.LogDebug( "EditRqsts.FillLabels called" );

			LabelViews.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 26 );
			LabelViewHeader.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 122 );
			// The version comes from the session object and is shown as is, not looked up by text
			// id.
			LabelVersion.Text = lpwebfrontend.Version;

			LinkButtonLogout.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 152 );

			HyperLinkHelp.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 285 );
			HyperLinkHelp.NavigateUrl = "http://help.example/onlinehelp/lp/was/admin/2.5/help2000/index.html";
			HyperLinkViewAndModify.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 26 );
			HyperLinkTools.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 28 );
			HyperLinkReports.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 33 );
			HyperLinkActivations.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 76 );
			HyperLinkRequests.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 116 );

			LabelProjectname.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 40 );
			LabelLicenceID.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 44 );
			LabeleMail.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 45 );
			LabelTheKey.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 39 );
			LabelCustomername.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 38 );
			LabelModuleID.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 46 );
			LabelIPAddresse.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 47 );
			LabelRequesttype.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 68 );
			LabelResult.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 69 );

			LabelActivationHeader.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 136 );
			LabelActProjectname.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 40 );
			LabelActModuleID.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 46 );
			LabelKeytype.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 37 );
			LabelEntrykey.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 39 );
			LabelTries.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 70 );
			LabelMaxTries.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 36 );
			LabelCheckLicenceDays.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 71 );
			LabelIsLocked.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 35 );

			// Save and cancel captions are padded with one space on each side.
			ButtonSave.Text = " " + LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 72 ) + " ";
			ButtonCancel.Text = " " + LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 34 ) + " ";

			LabelCancelCheck.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 216 );

			RequestTime.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 100 );
			LabelModified.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 91 );			
			LabelCreated.Text = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 89 );			
							
			// Pager captions get arrow marks added around the localized next and previous texts.
			DataGridAnswers.PagerStyle.NextPageText = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 187 ) + " >";
			DataGridAnswers.PagerStyle.PrevPageText = "< " + LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 188 );
			DataGridInstCodes.PagerStyle.NextPageText = LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 187 ) + " >";
			DataGridInstCodes.PagerStyle.PrevPageText = "< " + LPWASLanguageCollection.getTextForID( lpwebfrontend.sLanguage, 188 );
		}

		/// <summary>
		/// Runs two parameterized queries for the selected request id and copies the first row of
		/// each into the text boxes; any exception is only logged, so boxes filled before the
		/// failure keep their values and no error label appears.
		/// </summary>
		private void FillTextBoxes()
		{
			LPWebFrontend.LogDebug( "EditRqsts.FillTextBoxes called" );

			try
			{
				string ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["db"];
				string strSQL = "SELECT " + lpwebfrontend.GetTblWASRequestFields( "R", false ) + " FROM tblWASRequest R WHERE R.idWASRequest=@idWASRequest";
				SqlConnection sqlcon = new SqlConnection( ConnectionString );
				// No explicit Open is needed, since SqlDataAdapter.Fill opens a closed connection
				// itself and closes it again afterwards.
				SqlDataAdapter sqlada = new SqlDataAdapter( strSQL, sqlcon );
				sqlada.SelectCommand.Parameters.Add( new SqlParameter( "@idWASRequest", lpwebfrontend.sSelectedIDRequest ) );
				DataSet EditRequestDs = new DataSet();
				
				sqlada.Fill( EditRequestDs );
				// The data set is passed through ModifyDataSet with the user's date format before
				// any value is read, so the boxes show what that mapping returns.
				EditRequestDs = clDataGrid.ModifyDataSet( EditRequestDs, Server.MapPath( "pagecontent/WelnoRioModifyData.xml" ), lpwebfrontend.userloggedin.DateFormat );

				// With no matching request the request boxes simply stay as they were; only row 0
				// is ever read.
				if ( EditRequestDs.Tables[0].Rows.Count > 0 )
				{
					for ( int i = 0; i < EditRequestDs.Tables[0].Columns.Count; i++ )
					{
						string sName = EditRequestDs.Tables[0].Columns[i].Caption;
						// Columns are matched by exact caption, and for project name, result and
						// module id either the plain or the tblWASRequest_-prefixed caption fills
						// the same box; any other caption is ignored.
						switch ( sName )
						{
							case "Projectname":
							case "tblWASRequest_Projectname":
								TextBoxProjectname.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "TheKey":
								TextBoxTheKey.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "IPAddress":
								TextBoxIPAddress.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "LicenceID":
								TextBoxLicenceID.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "Customername":
								TextBoxCustomername.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "Requesttype":
								TextBoxRequesttype.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "RequestTime":
								TextBoxRequestTime.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "Result":
							case "tblWASRequest_Result":
								TextBoxResult.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "ModuleID":
							case "tblWASRequest_ModuleID":
								TextBoxModuleID.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "eMail":
								TextBoxEMail.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
						}
					}
				}

				// The activation is reached through tblHistory, so a request with no history row
				// shows no activation block; if several activations are linked, only the first
				// returned row is shown, and its id is the one Save later updates.
				strSQL = "SELECT " + lpwebfrontend.GetTblWASActivationFields( "A", false ) + " FROM tblWASActivation A"
					+ " INNER JOIN tblHistory H ON A.idWASActivation = H.idxWASActivation"
					+ " INNER JOIN tblWASRequest R ON H.idxWASRequest = R.idWASRequest"
					+ " WHERE R.idWASRequest=@idWASRequest";
				sqlcon = new SqlConnection( ConnectionString );
				sqlada = new SqlDataAdapter( strSQL, sqlcon );
				sqlada.SelectCommand.Parameters.Add( new SqlParameter( "@idWASRequest", lpwebfrontend.sSelectedIDRequest ) );
				EditRequestDs = new DataSet();

				sqlada.Fill( EditRequestDs );
				EditRequestDs = clDataGrid.ModifyDataSet( EditRequestDs, Server.MapPath( "pagecontent/WelnoRioModifyData.xml" ), lpwebfrontend.userloggedin.DateFormat );

				if ( EditRequestDs.Tables[0].Rows.Count > 0 )
				{
					int i;
					LabelActivationHeader.Visible = true;
					ShowActivationDetail = true;
					for ( i = 0; i < EditRequestDs.Tables[0].Columns.Count; i++ )
					{
						// Here captions are lowercased before matching, so differences in case in
						// the activation field names do not matter.
						string sName = EditRequestDs.Tables[0].Columns[i].Caption.ToLower();
						switch ( sName )
						{
							case "idwasactivation":
								TextBoxIDWASActivation.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "projectname":
								TextBoxActProjectname.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "entrykey":
								TextBoxEntrykey.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "keytype":
								TextBoxKeytype.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "islocked":
								// The stored lock value arrives as text and is turned into the
								// checkbox state by SWUtil.isStrYes.
								CheckBoxIsLocked.Checked = SWUtil.isStrYes( EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString() );
								break;
							case "tries":
								TextBoxTries.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "maxtries":
								TextBoxMaxTries.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "moduleid":
								TextBoxActModuleID.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "modified":
								TextBoxModified.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "created":
								TextBoxCreated.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								break;
							case "checklicencedays":
								TextBoxCheckLicenceDays.Text = EditRequestDs.Tables[0].Rows[0].ItemArray.GetValue( i ).ToString();
								// A stored value of exactly "-1" ticks the cancel-check box; any
								// other value leaves the checkbox unchanged.
								if (TextBoxCheckLicenceDays.Text == "-1")
									CheckBoxCancelCheckLic.Checked = true;
								break;
						}
						
					}
				}
				else
				{
					// Without a linked activation the header and all nine activation rows are
					// hidden.
					LabelActivationHeader.Visible = false;
					ShowActivationDetail = false;
				}
			}
			catch ( Exception ex )
			{
				LPWebFrontend.LogError("Error while filling TextBoxes: ", ex );
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// who is looking at this page?
			lpwebfrontend = (LPWebFrontend)Session["LPWebFrontend"];

			// The error label is cleared on every request so a message from an earlier postback
			// does not linger.
			LabelError.Visible = false;
			LabelError.Text = "";

			bool bLevelCorrect = true;			
			try
			{
				// A missing Username entry makes ToString throw, and a missing session object
				// makes userloggedin throw; both end in the catch that sends the user to the login
				// page with timeout=true.
				if (Session["Username"].ToString() == "") 
					Server.Transfer( "Login.aspx?timeout=true" ); 
				else if ( lpwebfrontend.userloggedin.CanViewAndModify == false )
					bLevelCorrect = false;
				else
					LabelUsername.Text = Session["Username"].ToString();
			}
			catch (Exception)
			{
				Server.Transfer( "Login.aspx?timeout=true" );
			}

			// The page visit is logged whatever the outcome of the access check.
			LPWebFrontend.LogPaging( "LPWASEditRequest.aspx" );

			if ( bLevelCorrect == true )
			{
				// The fill methods run only on first load, because InitAttributes must build the
				// queries before FillGrids runs; on postback the text boxes keep their values
				// across the postback, and that posted state is what Save reads.
				if ( IsPostBack == false )
				{
					// The page size is taken from the user's setting before the grids are filled.
					DataGridAnswers.PageSize = lpwebfrontend.userloggedin.GridRowCount;
					DataGridInstCodes.PageSize = lpwebfrontend.userloggedin.GridRowCount;

					InitAttributes();
					FillLabels();
					FillGrids();
					FillTextBoxes();
				}
				else
				{
					// On postback the helpers stored by FillGrids are read back from session and
					// given the current request, so the grids are rebuilt from the saved helper
					// and not from the SQL queries.
					dgEditReqAnswers = Session["DataGridAnswers"] as clDataGrid;
					dgEditReqAnswers.Fill( DataGridAnswers, Request );

					dgEditReqInstCodes = Session["DataGridInstCodes"] as clDataGrid;
					dgEditReqInstCodes.Fill( DataGridInstCodes, Request );
				}
			}
			else
				Server.Transfer( "LPWASTools.aspx?access=denied" );
		}

		/// <summary>
		/// Stores the shown activation id in the session object, where the activation edit page
		/// reads it, then transfers there.
		/// </summary>
		private void ImageButtonActivation_Click( object sender, System.Web.UI.ImageClickEventArgs e )
		{
			LPWebFrontend.LogAction( "EditRqsts.Logout called" );

			lpwebfrontend.sSelectedIDActivation = TextBoxIDWASActivation.Text;

			Server.Transfer( "LPWASEditActivation.aspx" );
		}

		/// <summary>
		/// The button handler only logs the action and delegates to Save.
		/// </summary>
		private void ButtonSave_Click( object sender, System.EventArgs e )
		{
			LPWebFrontend.LogAction( "EditRqsts.Save called" );

			Save();
		}

		private void ButtonCancel_Click( object sender, System.EventArgs e )
		{
			LPWebFrontend.LogAction( "EditRqsts.Cancel called" );

			// Leaves without saving and asks the view page, through the showgrid query value, to
			// show its requests grid.
			Server.Transfer( "LPWASViewAndModify.aspx?showgrid=requests" );
		}

		private void LinkButtonLogout_Click( object sender, System.EventArgs e )
		{
			LPWebFrontend.LogAction( "EditRqsts.Logout called" );

			// The session is abandoned before the transfer so the login page starts without the
			// old user's state.
			Session.Abandon();
			Server.Transfer( "Login.aspx" );
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Event wiring happens here, before base.OnInit, so Page_Load and the click handlers are
		/// attached before the page raises its Load and postback events.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    

			this.LinkButtonLogout.Click += new System.EventHandler( this.LinkButtonLogout_Click );

			this.ImageButtonActivation.Click += new System.Web.UI.ImageClickEventHandler( this.ImageButtonActivation_Click );
			this.ButtonSave.Click += new System.EventHandler( this.ButtonSave_Click );
			this.ButtonCancel.Click += new System.EventHandler( this.ButtonCancel_Click );

			this.Load += new System.EventHandler( this.Page_Load );
		}
		#endregion
	}
}
