/*
 * Reads one value entry from an XML node: the texts of its DatabaseValue, ModifiedValue and
 * DefaultValue children, each left null when that child is missing, plus an optional
 * DependingField child read as a full clMDTableField.
 */
using System.Xml;

namespace WelnoRio
{
	/// <summary>
	/// Summary description for clMDTableFieldValue.
	/// </summary>
	public class clMDTableFieldValue
	{
		private string sDatabaseValue;
		private string sDefaultValue;
		private string sModifiedValue;
		private clMDTableField dependingfield;

		public clMDTableFieldValue(XmlNode childnode)
		{
			ReadNode(childnode);
		}

		//  public accessors
		public string DatabaseValue
		{
			get
			{
				return sDatabaseValue;
			}
		}

		public string ModifiedValue
		{
			get
			{
				return sModifiedValue;
			}
		}

		public string DefaultValue
		{
			get
			{
				return sDefaultValue;
			}
		}

		public clMDTableField DependingField
		{
			get
			{
				return dependingfield;
			}
		}

		public void ReadNode(XmlNode childnode)
		{
			if (childnode.SelectSingleNode("DatabaseValue") != null)
				sDatabaseValue = childnode.SelectSingleNode("DatabaseValue").InnerText;

			if (childnode.SelectSingleNode("ModifiedValue") != null)
				sModifiedValue = childnode.SelectSingleNode("ModifiedValue").InnerText;

			if (childnode.SelectSingleNode("DefaultValue") != null)
				sDefaultValue = childnode.SelectSingleNode("DefaultValue").InnerText;

			// A DependingField is itself a field with its own Values, so the description can nest
			// to any depth through clMDTableField and this class.
			for (int i = 0; i < childnode.ChildNodes.Count; i++)
			{
				if (childnode.ChildNodes[i].Name == "DependingField")
					dependingfield = new clMDTableField(childnode.ChildNodes[i]);
			}

		}
	}
}
