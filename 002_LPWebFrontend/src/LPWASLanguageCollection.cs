/*
 * Holds, for the whole application, the languages read from one XML language file and turns text
 * IDs and error keys into localized strings. ReadLanguageFile fills the static collection once:
 * each <language> element becomes an LPWASLanguage that takes its texts from the <reference>
 * elements. getTextForID picks a language by tag name and looks an ID up in it. getErrorText maps
 * a named error to an ID and fills the (1), (2) and (3) placeholders in that text. Until
 * ReadLanguageFile has loaded a file, every lookup returns an empty string.
 */
using System;
using System.IO;
using System.Xml;

/**********************************************
 * The LPWASLanguageCollection creates a list of module 
 * languages from the languagefile.
 * It keeps these in a collection. These language objects 
 * contain all available texts from the language file.
 * 
 * How it works:
 * When ReadLanguageFile is called with the path to the 
 * language file (XML format), it creates the language 
 * objects. The getTextForID function can be used for 
 * getting the text from the selected language.
 */
namespace LPWebFrontend
{
	public class LPWASLanguageCollection
	{
		#region "Members"
		/// <summary>
		/// Static, so it is filled once and shared by every page and request in the application
		/// domain.
		/// </summary>
		private static LPWASLanguages lpwaslanguages = new LPWASLanguages();
		/// <summary>
		/// Path of the file loaded; set only when that file exists.
		/// </summary>
		private static string sPath;
		#endregion

		#region "Properties"
		public static LPWASLanguages Languages
		{
			get{return LPWASLanguageCollection.lpwaslanguages;}
		}
		#endregion

		#region "Methods"
		
		#region "Business Logic"
		/// <summary>
		/// Reuses the stored path. If none is stored yet, File.Exists returns false and the
		/// exception below is thrown, unless languages are already loaded.
		/// </summary>
		public static void ReadLanguageFile()
		{
			LPWASLanguageCollection.ReadLanguageFile(sPath);
		}
		public static void ReadLanguageFile(string path)
		{
			// Loading is skipped while any language is present, so a later call with another path
			// neither reloads nor throws.
			if(LPWASLanguageCollection.Languages.Count == 0)
			{
				if(File.Exists(path))
				{
					sPath = path;
					XmlDocument doc = new XmlDocument();
					// With no resolver, external DTDs and entities named in the file are not
					// fetched.
					doc.XmlResolver = null;
					doc.Load(path);
					XmlNodeList nodelist		= doc.GetElementsByTagName("language");
					// Every reference element in the document is passed to each language, which
					// reads its own tag inside each one.
					XmlNodeList allreferences	= doc.GetElementsByTagName("reference");
					if(nodelist.Count > 0)
					{
						for (int i = 0; i < nodelist.Count; i++)
							LPWASLanguageCollection.lpwaslanguages.Add(new LPWASLanguage(nodelist.Item(i), allreferences));
					}
				}
				else throw new System.Exception("Couldn't read language data. The language file doesn't exist!");
			}
		}
		/// <summary>
		/// Tag names compare case-insensitively, so "english" and "English" find the same language.
		/// An unknown language or ID yields "".
		/// </summary>
		public static string getTextForID(string language, int id)
		{
			string retstring = "";
			for (int i = 0; i < LPWASLanguageCollection.lpwaslanguages.Count; i++)
				if(LPWASLanguageCollection.lpwaslanguages.Get(i).TagName.ToLower() == language.ToLower())
				{
					retstring = LPWASLanguageCollection.lpwaslanguages.Get(i).getTextForID(id);
					break;
				}
			return retstring;
		}
		public static string getErrorText(string language, String errortext)
		{
			return getErrorText(language, errortext, "");
		}
		public static string getErrorText(string language, String errortext, string param1)
		{
			return getErrorText(language, errortext, param1, "");
		}
		public static string getErrorText(string language, String errortext, string param1, string param2)
		{
			return getErrorText(language, errortext, param1, param2, "");
		}
		/// <summary>
		/// The lower-cased key picks the text ID, and the placeholders (1), (2) and (3) are
		/// replaced by the parameters, which the shorter overloads default to "". For
		/// "specify.field" with "Projectname", the (1) in text 43 becomes Projectname. An unknown
		/// key returns "".
		/// </summary>
		public static string getErrorText(string language, String errortext, string param1, string param2, string param3)
		{
			string retstring = "";
			string tempstring = "";
			string reference = errortext.ToLower();
			switch(reference)
			{
				case "wrong.type":
					tempstring = LPWASLanguageCollection.getTextForID(language, 58);						
					tempstring = tempstring.Replace("(1)", param1);
					retstring = tempstring.Replace("(2)", param2);
					break;
				case "wrong.type.extended":
					tempstring = LPWASLanguageCollection.getTextForID(language, 168);						
					tempstring = tempstring.Replace("(1)", param1);
					retstring = tempstring.Replace("(2)", param2);
					break;
				case "select.first":
					tempstring = LPWASLanguageCollection.getTextForID(language, 63);						
					retstring = tempstring.Replace("(1)", param1);
					break;
				case "specify.field":
					tempstring = LPWASLanguageCollection.getTextForID(language, 43);						
					retstring = tempstring.Replace("(1)", param1);
					break;
				case "delete.failed":
					tempstring = LPWASLanguageCollection.getTextForID(language, 235);
					// An empty first parameter removes (1) entirely; a non-empty one is inserted
					// with a leading space.
					if(param1=="")tempstring = tempstring.Replace("(1)", ""); 
					else tempstring = tempstring.Replace("(1)", " " + param1);
					
					tempstring = tempstring.Replace("(2)", param2);
					retstring = tempstring.Replace("(3)", param3);
					break;
				case "no.valid.email.address":
					retstring = LPWASLanguageCollection.getTextForID(language, 261);
					break;
				case "save.failed":
					retstring = LPWASLanguageCollection.getTextForID(language, 127);
					break;
				case "no.occurances.allowed":
					retstring = LPWASLanguageCollection.getTextForID(language, 175);
					break;
				case "increase.tries.failed":
					retstring = LPWASLanguageCollection.getTextForID(language, 177);
					break;
				case "insert.failed":
					tempstring = LPWASLanguageCollection.getTextForID(language, 176);
					retstring = tempstring.Replace("(1)", param1);
					break;
				case "too.long":
					tempstring = LPWASLanguageCollection.getTextForID(language, 154);
					tempstring = tempstring.Replace("(1)", param1);
					retstring = tempstring.Replace("(2)", param2);
					break;
				case "invalid.range":
					tempstring = LPWASLanguageCollection.getTextForID(language, 219);
					tempstring = tempstring.Replace("(1)", param1);
					tempstring = tempstring.Replace("(2)", param2);
					retstring = tempstring.Replace("(3)", param3);
					break;
				case "unique.activation":
					retstring = LPWASLanguageCollection.getTextForID(language, 20);
					break;
			}
			return retstring;
		}
		#endregion

		#endregion

	}
}
