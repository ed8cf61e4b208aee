using System;
using System.Collections;
using System.Xml;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WelnoRio
{
	public class clMDTableFields : System.Collections.CollectionBase
	{
		public clMDTableFields(XmlNodeList childnodes)
		{
			// this could take an XmlNode, but XmlNodeList is actually the child node tree,
			// retrieve it by calling node.ChildNodes
			// Every child node becomes a field, in document order.
			for(int i=0;i<childnodes.Count;i++)
			{
				this.Add(new clMDTableField(childnodes[i]));
			}
		}

		// checks to see if this definition has for this field (name table)
		public clMDTableField GetFieldByName(string name, string table)
		{
			clMDTableField contained = null;
			for(int i=0;i<this.Count;i++)
			{
				// An exact match ignoring case wins. Otherwise the first case-sensitive substring match
				// on both field and table is accepted, e.g. "Orders.Id" for field Id in table Orders.
				if(name.ToLower() == this.Get(i).Name.ToLower())
					return this.Get(i);
				else 
				// could come in in dblname.name format, but check the table
				// in case both name and another field with FIELDNAME_name exist
				if(name.IndexOf(this.Get(i).Name) != -1)
					if((name.IndexOf(table) != -1) && (contained == null))
						contained = this.Get(i);
			}
			return contained;
		}

		// as expected, Add Gets
		public void Add(clMDTableField obj){this.List.Add(obj);}
		public clMDTableField Get(int index){return this.List[index] as clMDTableField;}
	}
}
