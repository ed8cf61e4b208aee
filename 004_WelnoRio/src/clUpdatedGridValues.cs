/*
 * Holds clUpdatedGridValue items and finds one either by column index or by exact, case-sensitive
 * column name, returning the first match in insertion order.
 */
using System.Web.UI.WebControls;

namespace WelnoRio
{
	internal class clUpdatedGridValues : System.Collections.CollectionBase
	{
		// as expected, Add and Get methods
		public void Add(clUpdatedGridValue item){this.List.Add(item);}
		public clUpdatedGridValue Get(int index){return this.List[index] as clUpdatedGridValue;}

		// retrieves by ColumnIndex
		public clUpdatedGridValue GetByColumnIndex(int index)
		{
			for(int i=0;i<this.Count;i++)
				if(this.Get(i).ColumnIndex == index)
					return this.Get(i);
			// No match gives null rather than an exception, so callers must check.
			return null;
		}
		// retrieves by ColumnName
		public clUpdatedGridValue GetByColumnName(string name)
		{
			for(int i=0;i<this.Count;i++)
				if(this.Get(i).ColumnName == name)
					return this.Get(i);
			return null;
		}
	}
}
