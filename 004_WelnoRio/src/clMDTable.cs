/*
 * Reads a table description from an XML node: the text of its Name child becomes the name, and the
 * nodes under its Fields child go to a clMDTableFields, which GetFieldByName searches along with
 * this table's name.
 */
using System.Xml;

namespace WelnoRio
{
	/// <summary>
	/// Summary description for clMDTable.
	/// </summary>
	public class clMDTable
	{
		private string sName;
		private clMDTableFields fields;

		public clMDTable(XmlNode childnode)
		{
			ReadNode(childnode);
		}

		//  public accessors
		public string Name
		{
			get
			{
				return sName;
			}
		}

		public clMDTableField GetFieldByName(string name)
		{
			return fields.GetFieldByName(name, sName);
		}

		public void ReadNode(XmlNode childnode)
		{
			if (childnode.SelectSingleNode("Name").InnerText != null)
				sName = childnode.SelectSingleNode("Name").InnerText;

			for (int i = 0; i < childnode.ChildNodes.Count; i++)
			{
				if (childnode.ChildNodes[i].Name == "Fields")
					fields = new clMDTableFields(childnode.ChildNodes[i].ChildNodes);
			}
		}

	}
}
