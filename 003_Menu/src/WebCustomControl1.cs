/*
 * An ASP.NET server control that collects caption and page pairs as MenuItem objects through Add,
 * and holds Type and Text values; when rendered it writes one fixed HTML fragment holding a link
 * and a button.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Menu
{
	[
	DefaultProperty("Text"),
	ToolboxData("<{0}:WebCustomControl1 runat=server></{0}:WebCustomControl1>")
	]
	public class WebCustomControl1 : System.Web.UI.WebControls.WebControl
	{
		//type of control
		public const int LABELLINK = 1;
		/// <summary>
		/// Type is a plain int, so values other than LABELLINK and BUTTONLINK are accepted
		/// unchanged.
		/// </summary>
		public const int BUTTONLINK = 2;

		//control properties
		System.Collections.ArrayList alMenuItems = new System.Collections.ArrayList();
		int iType;
		string text;

		[
		Bindable(true),
		Category("Appearance"),
		DefaultValue("")
		]
		public int Type 
		{
			get 
			{
				return iType;
			}
			set 
			{
				iType = value;
			}
		}
		
		public string Text
		{
			get
			{
				return text;
			}

			set
			{
				text = value;
			}
		}

		//add menu items
		public void Add(string sCaption, string sPage)
		{
			// Caption and page are stored as given, even null or empty.
			MenuItem menuItem = new MenuItem(sCaption, sPage);
			alMenuItems.Add(menuItem);
		}


		/// <summary>
		/// Render this control to the output parameter specified.
		/// </summary>
		/// <param name="output"> The HTML writer to write out to </param>
		protected override void Render(HtmlTextWriter output)
		{
			// Every render writes this same markup.
			string link = "<br><a href='test'>test</a> <input type='button'>";
			output.Write(link);
		}
	}


	public class MenuItem 
	{
		private string sCaption;
		private string sPage;

		/// <summary>
		/// Caption and Page stay null until set.
		/// </summary>
		public MenuItem() 
		{

		}

		public MenuItem(string Caption, string Page)
		{
			sCaption = Caption;
			sPage = Page;
		}

		public string Caption
		{
			set{sCaption = value;}
			get{return sCaption;}
		}

		public string Page
		{
			set{sPage = value;}
			get{return sPage;}
		}
	}
}
