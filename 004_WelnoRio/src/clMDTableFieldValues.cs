using System.Collections;
using System.Xml;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WelnoRio
{
	public class clMDTableFieldValues : System.Collections.CollectionBase
	{
		/// <summary>
		/// One value per child node, in document order. An empty list leaves the collection empty.
		/// </summary>
		public clMDTableFieldValues(XmlNodeList childnodes)
		{
			// this could take an XmlNode, but XmlNodeList is actually the child node tree,
			// retrieve it by calling node.ChildNodes
			for(int i=0;i<childnodes.Count;i++)
			{
				this.Add(new clMDTableFieldValue(childnodes[i]));
			}
		}

		// as expected, Add Gets
		public void Add(clMDTableFieldValue obj){this.List.Add(obj);}
		public clMDTableFieldValue Get(int index){return this.List[index] as clMDTableFieldValue;}
	}
}
