using System.Data;
using System.Web.UI.WebControls;

namespace WelnoRio
{
	/// <summary>
	/// Keeps the grid columns in the order select, edit, delete, then bound columns. The three
	/// flags record which single-instance button columns are present.
	/// </summary>
	public sealed class clDataGridColumns : System.Collections.CollectionBase
	{
		internal bool bIsButtonSelectInCollection;
		internal bool bIsButtonEditInCollection;
		internal bool bIsButtonDeleteInCollection;

		public clDataGridColumns()
		{
			bIsButtonSelectInCollection = false;
			bIsButtonEditInCollection = false;
			bIsButtonDeleteInCollection = false;
		}

		// uses the underlying System.Data.DataSet
		// to initialise the collection
		// creates a BoundColumn for each field in the DataSet
		public void InitialiseFromDataset(DataSet ds)
		{
			// Only the first table is read. A DataSet with no tables leaves the collection
			// unchanged.
			if(ds.Tables.Count > 0)
				for (int i = 0; i < ds.Tables[0].Columns.Count; i++)
				{
					clBoundColumn Column 
						= new clBoundColumn(ds.Tables[0].Columns[i].Caption,
						ds.Tables[0].Columns[i].ColumnName);
					// add the new style to the collection
					Add(Column);
				}
		}

		/// <summary>
		/// Clears the matching presence flag before removing, so that column can be added again
		/// later.
		/// </summary>
		public void RemoveAt(int iIndex)
		{
			string sType = this.List[iIndex].GetType().FullName;
			// Matches on the type name after the first dot, so "WelnoRio.clButtonColumn" becomes
			// "clButtonColumn".
			switch (sType.Substring(sType.IndexOf('.')+1))
			{
				case "clButtonColumn":
					// Type 0 is the select column and type 1 the delete column, as in
					// AddButtonColumn.
					if((this.List[iIndex] as clButtonColumn).Type == clConstants.BUTTONCOLUMN_TYPE_SELECT)
						bIsButtonSelectInCollection = false;
					else if((this.List[iIndex] as clButtonColumn).Type == clConstants.BUTTONCOLUMN_TYPE_DELETE)
						bIsButtonDeleteInCollection = false;
					break;
				case "clEditColumn":
					bIsButtonEditInCollection = false;
					break;
			}
			this.List.RemoveAt(iIndex);
		}

		// the inherited Clear empties the list, so no button column is present any more
		protected override void OnClear()
		{
			bIsButtonSelectInCollection = false;
			bIsButtonEditInCollection = false;
			bIsButtonDeleteInCollection = false;
		}

		// private add method
		private void Add(clBoundColumn Column)
		{
			this.List.Add(Column);
		}

		// private Insert method
		private void Insert(int index, clBoundColumn Column)
		{
			this.List.Insert(index, Column);
		}

		// public method to create and add a 
		// clEditColumn to the collection
		public void AddEditColumn(string edittext, string canceltext, string updatetext, 
			ButtonColumnType buttontype)
		{
			// attempt to guarantee only one clEditColumn exists in the collection
			if(bIsButtonEditInCollection == false)
			{
				// the edit column should be added after select column
				int index = 0;
				// Example: with a select column present, the edit column goes to index 1,
				// otherwise to index 0.
				if(bIsButtonSelectInCollection == true)
					index ++;
				this.List.Insert(index, new clEditColumn(edittext, canceltext, updatetext, 
					buttontype));
				bIsButtonEditInCollection = true;
			}
		}

		// the public method to create and add both types of
		// clButtonColumn to the collection
		public void AddButtonColumn(string text, 
			ButtonColumnType buttontype, int type)
		{
			AddButtonColumn(text, buttontype, type, 0);
		}

		public void AddButtonColumn(string text, 
			ButtonColumnType buttontype, int type, int width)
		{
			// A type other than 0 or 1 adds nothing.
			switch (type)
			{
				// if it's a clSelectColumn type
				case clConstants.BUTTONCOLUMN_TYPE_SELECT:
					// attempt to guarantee only one 
					// clSelectColumn exists in the collection, 
					// and insert it at the first position
					if(bIsButtonSelectInCollection == false)
					{
						this.List.Insert(0, 
							new clButtonColumn(text, buttontype, type, width));
						bIsButtonSelectInCollection = true;
					}
					break;
				case clConstants.BUTTONCOLUMN_TYPE_DELETE:
					// attempt to guarantee only one 
					// clDeleteColumn exists in the collection, insert it
					// after select column, edit column
					if(bIsButtonDeleteInCollection == false)
					{
						// the delete column should be added after select column and edit column
						int index = 0;
						// The index counts the button columns ahead of it: with select and edit
						// both present, delete goes to index 2.
						if(bIsButtonSelectInCollection == true)
							index ++;
						if(bIsButtonEditInCollection == true)
							index ++;
						this.List.Insert(index, 
							new clButtonColumn(text, buttontype, type, width));
						bIsButtonDeleteInCollection = true;
					}
					break;
			}
		}

		// the various type of public method to create and add a 
		// clBoundColumn to the collection 
		public void AddBoundColumn(string caption, string datafield)
		{
			Add(new clBoundColumn(caption, datafield));
		}

		public void AddBoundColumn(string caption, string datafield, int datatype)
		{
			Add(new clBoundColumn(caption, datafield, datatype));
		}

		public void AddBoundColumn(string caption, string datafield, int datatype, 
			bool editable)
		{
			Add(new clBoundColumn(caption, datafield, datatype, editable));
		}

		public void AddBoundColumn(string caption, string datafield, int datatype, 
			bool editable, bool visible)
		{
			Add(new clBoundColumn(caption, datafield, datatype, editable, visible));
		}

		public void AddBoundColumn(string caption, string datafield, int datatype, 
			bool editable, bool visible, int width)
		{
			Add(new clBoundColumn(caption, datafield, datatype, editable, visible, width));
		}

		// the various type of public method to create and insert a 
		// clBoundColumn to the collection 
		public void InsertBoundColumn(int index, string caption, string datafield)
		{
			// Inserting below the button columns shifts them. Later edit or delete inserts compute
			// their index from the flags only, not from actual positions.
			Insert(index, new clBoundColumn(caption, datafield));
		}

		public void InsertBoundColumn(int index, string caption, string datafield, int datatype)
		{
			Insert(index, new clBoundColumn(caption, datafield, datatype));
		}

		public void InsertBoundColumn(int index, string caption, string datafield, int datatype, 
			bool editable)
		{
			Insert(index, new clBoundColumn(caption, datafield, datatype, editable));
		}

		public void InsertBoundColumn(int index, string caption, string datafield, int datatype, 
			bool editable, bool visible)
		{
			Insert(index, new clBoundColumn(caption, datafield, datatype, editable, visible));
		}

		// use this for external access
		public System.Web.UI.WebControls.DataGridColumn Get(int Index)
		{
			// Returns null for any type other than the three column classes.
			string sType = this.List[Index].GetType().FullName;
			switch (sType.Substring(sType.IndexOf('.')+1))
			{
				case "clButtonColumn":
					return this.List[Index] as clButtonColumn;
				case "clEditColumn":
					return this.List[Index] as clEditColumn;
				case "clBoundColumn":
					return this.List[Index] as clBoundColumn;
				default:
					return null;
			}
		}

		public System.Web.UI.WebControls.BoundColumn GetBoundColumn(int Index)
		{
			string sType = this.List[Index].GetType().FullName;
			switch (sType.Substring(sType.IndexOf('.')+1))
			{
				case "clBoundColumn":
					return this.List[Index] as BoundColumn;
				default:
					return null;
			}
		}
	}
}
