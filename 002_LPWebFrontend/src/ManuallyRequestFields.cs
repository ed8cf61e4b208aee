/*
 * Reads request field definitions from an XML file into a list of ManuallyRequestField objects
 * labelled in the collection's language. Each Field element, at any depth, becomes one entry in
 * document order. GetByName then finds entries by name regardless of case.
 */
using System;
using System.Xml;
using System.IO;

namespace LPWebFrontend
{
	public class ManuallyRequestFields : System.Collections.CollectionBase
	{
		private string sLanguage;

		public ManuallyRequestFields(string filename)
		{
			sLanguage = ""; 
			ReadFromFile(filename);
		}


		public ManuallyRequestFields(string filename, string language)
		{
			sLanguage = language; 
			ReadFromFile(filename);
		}

		public string Language{
			get{return sLanguage;}
			set{sLanguage = value;}
		}

		/// <summary>
		/// Compares lowercased names, so name must not be null; returns the first match, or null if
		/// there is none.
		/// </summary>
		public ManuallyRequestField GetByName(string name){
			for(int i=0; i<this.Count; i++)
				if(Get(i).Name.ToLower() == name.ToLower())
					return List[i] as ManuallyRequestField;
			
			return null;
		}

		public ManuallyRequestField Get(int index) 
		{ 
			// Returns null for an index at or past Count; a negative index still reaches the list.
			if (index < this.Count)
				return List[index] as ManuallyRequestField; 
			else
				return null;
		} 

		public void ReadFromFile(string filename){
			XmlDocument xmlDoc = new XmlDocument();
			// The file must exist; otherwise an exception naming it is thrown.
			if(File.Exists(filename)){
				xmlDoc.Load(filename);
				XmlNodeList nodes =  xmlDoc.GetElementsByTagName("Field");
				if(nodes.Count >0){
					for(int i=0;i<nodes.Count;i++){
						// Each field labels itself in this collection's language.
						ManuallyRequestField field = new ManuallyRequestField(sLanguage);
						if(nodes.Item(i).SelectSingleNode("Name") != null)
							field.Name = nodes.Item(i).SelectSingleNode("Name").InnerText;
						if(nodes.Item(i).SelectSingleNode("DisplayName") !=null)
							field.DisplayName = nodes.Item(i).SelectSingleNode("DisplayName").InnerText;

						// An unparsable LanguageID is skipped and stays 0, so DisplayValue has no
						// text to look up.
						if(nodes.Item(i).SelectSingleNode("LanguageID") !=null)
							try{
								field.LanguageID = Convert.ToInt32(nodes.Item(i).SelectSingleNode("LanguageID").InnerText, 10);
							}
							catch(Exception){

							}
						if(nodes.Item(i).SelectSingleNode("DefaultValue")!=null)
							field.DefaultValue = nodes.Item(i).SelectSingleNode("DefaultValue").InnerText;

						// IsRequired is true only for "yes" in any case; absent elements keep the
						// defaults of the field constructor.
						if(nodes.Item(i).SelectSingleNode("IsRequired")!=null)
							field.IsRequired = nodes.Item(i).SelectSingleNode("IsRequired").InnerText.ToLower()=="yes";

						// Entries are appended, so a second ReadFromFile call adds to the existing
						// list.
						List.Add(field);
					}
				}
			}
			else
				throw(new Exception("The file " + filename + " doesn't exist!"));

		}
	}
}
