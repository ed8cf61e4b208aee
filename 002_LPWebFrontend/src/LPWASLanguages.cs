using System;
using System.Collections;
using System.IO;
using System.Xml;

/****************************************
 * Here are the language functions ( language collections 
 * and languages ) for the LP_Webservice.
 * 
 * LPWASLanguageCollection
 * This collection has the function getErrortext 
 * for returning an error for a corresponding language. 
 * The first methods like ReadLanguageFile are 
 * for creating the LPWASLanguage collection objects.
 * 
 * LPWASLanguages:
 * These contain a list of LPWASLanguage items.
 * 
 * LPWASLanguage:
 * This a single language definition. It holds the language texts 
 * in LanguageReference objects that are stored in a collection. 
 * 
 */
namespace LPWebFrontend
{
	/// <summary>
	/// Typed wrapper. Get returns null for an item that is not an LPWASLanguage and throws for an
	/// index out of range.
	/// </summary>
	public class LPWASLanguages : CollectionBase
	{
		public void Add(LPWASLanguage obj)
		{
			base.List.Add(obj);
		}
        
		public LPWASLanguage Get(int index)
		{
			return base.List[index] as LPWASLanguage;
		}
	}

	public class LPWASLanguage : CollectionBase
	{
		#region "Members"
		private string sName;
		private string sTagName;
		private string sImagePath;
		private string sLanguageFilePath;
		#endregion

		#region "Properties"
		public string Name
		{
			get{return this.sName;}
		}
		public string TagName
		{
			get{return this.sTagName;}
		}
		public string Image
		{
			get{return this.sImagePath;}
		}
		#endregion

		#region "Constructors"
		public LPWASLanguage()
		{
			this.sName = "";
		}

		/// <summary>
		/// Reads the name, tagname, image and path children of a &lt;language&gt; node. Missing
		/// children leave the field null.
		/// </summary>
		public LPWASLanguage(XmlNode node, XmlNodeList list)
		{
			if(node.SelectSingleNode("name") != null && node.SelectSingleNode("name").InnerText != null)
				sName = node.SelectSingleNode("name").InnerText;
			if(node.SelectSingleNode("tagname") != null && node.SelectSingleNode("tagname").InnerText != null)
				sTagName = node.SelectSingleNode("tagname").InnerText;
			if(node.SelectSingleNode("image") != null && node.SelectSingleNode("image").InnerText != null)
				sImagePath = node.SelectSingleNode("image").InnerText;
			if(node.SelectSingleNode("path") != null && node.SelectSingleNode("path").InnerText != null)
				sLanguageFilePath = node.SelectSingleNode("path").InnerText;

			// A missing path element, or a path to a non-existent file, falls back to the
			// references passed in from the main file.
			if(sLanguageFilePath == "" || !File.Exists(sLanguageFilePath))
				this.ReadReferences(list);
			else
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(sLanguageFilePath);
				XmlNodeList tmplist	= doc.GetElementsByTagName("reference");
				this.ReadReferences(tmplist);
			}
		}
		private void ReadReferences(XmlNodeList list)
		{
			// An empty reference list or a missing tag name throws and aborts the whole load.
			// Languages added before stay in the collection, and since it is then non-empty it is
			// not reloaded.
			if(list.Count > 0 && this.sTagName != null && this.sTagName != "")
			{
				for(int j=0; j<list.Count; j++)base.List.Add(new LanguageReference(list[j], this.sTagName));
			}
			else throw new System.Exception("Couldn't read language data. The language file seems to be invalid!");
		}
		#endregion

		/// <summary>
		/// Linear scan. With duplicate IDs the first one wins, and an unknown ID gives "".
		/// </summary>
		public string getTextForID(int id)
		{
			for(int i = 0; i < base.Count; i++) 
				if(((LanguageReference)(base.List[i])).ID == id) 
					return ((LanguageReference)(base.List[i])).Value;
			return "";
		}
        
	}
	public class LanguageReference
	{
		private int iID;
		private string sValue;

		public int ID
		{
			get {return this.iID;}
			set {this.iID = value;}
		}
		public string Value
		{
			get {return this.sValue;}
			set {this.sValue = value;}
		}
		public LanguageReference()
		{
			this.iID = 0;
			this.sValue = "";
		}
		/// <summary>
		/// The id child is parsed as decimal and throws on non-digits. A missing id leaves 0, and a
		/// missing child named by the tag name leaves the text "".
		/// </summary>
		public LanguageReference(XmlNode node, string tagname)
		{
			this.sValue = "";
			if(node.SelectSingleNode("id") != null)
				this.iID = Convert.ToInt32(node.SelectSingleNode("id").InnerText, 10);
			if(node.SelectSingleNode(tagname) != null)
				this.sValue = node.SelectSingleNode(tagname).InnerText;
		}
	}
}
