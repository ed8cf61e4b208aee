/*
 * Reads one field description from an XML node: the text of its Name child becomes the name, and
 * the nodes under a Values child go to a clMDTableFieldValues. If there are several Values
 * children the last one wins; if there is none, Values stays null.
 */
using System.Xml;

namespace WelnoRio
{
	/// <summary>
	/// Summary description for clMDTableField.
	/// </summary>
	public class clMDTableField
	{
		private string sName;
		private clMDTableFieldValues values;

		public clMDTableField(XmlNode childnode)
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

		public clMDTableFieldValues Values
		{
			get
			{
				return values;
			}
		}

		public void ReadNode(XmlNode childnode)
		{
			if (childnode.SelectSingleNode("Name").InnerText != null)
				sName = childnode.SelectSingleNode("Name").InnerText;

			for (int i = 0; i < childnode.ChildNodes.Count; i++)
			{
				if (childnode.ChildNodes[i].Name == "Values")
					values = new clMDTableFieldValues(childnode.ChildNodes[i].ChildNodes);
			}
		}
	}
}
