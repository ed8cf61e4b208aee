/*
 * Loads table definitions from an XML file into a list of clMDTable objects, one for each Table
 * element anywhere in the document, in document order, and looks fields up across all of them; a
 * missing file throws instead of leaving the list empty.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WelnoRio
{
	public class clModifyData : System.Collections.CollectionBase
	{
		public clModifyData(string filename)
		{
			ReadFromFile(filename);
		}

		// as expected, Add Gets
		public void Add(clMDTable obj){this.List.Add(obj);}
		public clMDTable Get(int index){return this.List[index] as clMDTable;}

		// just another access method
		public clMDTableField GetFieldByName(string name)
		{
			clMDTableField f;
			// Tables are asked in list order, so when two tables define the same field, the
			// earlier Table element wins.
			for(int i=0; i<this.Count; i++)
			{
				f = this.Get(i).GetFieldByName(name);
				if(f != null)	return f;
			}
			return null;
		}

        private void ReadFromFile(string filename)
        {
			XmlDocument doc = new XmlDocument();
			// With no resolver, external entities or DTDs referenced by the file are not fetched
			// during load.
			doc.XmlResolver = null;
			if(File.Exists(filename))
			{
				doc.Load(filename);

				XmlNodeList nodelist = doc.GetElementsByTagName("Table");

				if(nodelist.Count > 0)
				{
					for(int i=0; i<nodelist.Count; i++)
					{
						this.Add(new clMDTable(nodelist.Item(i)));
					}
				}
			}
			else
				throw new Exception("The file " + filename + " doesn't exist!");
		}
        
	}
}
