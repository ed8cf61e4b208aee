using System.Web.UI.WebControls;


namespace WelnoRio
{
	/// <summary>
	/// Keeps its own copy of each assigned style so the getters return what was set, while the
	/// grid's styles receive a copy; the selected style goes to the selected record's cell only.
	/// </summary>
	internal class clEditColumn : EditCommandColumn
	{
		private Style stStyle = new Style();
		private Style stSelectedStyle = new Style();
		private Style stHeaderStyle = new Style();
		private Style stFooterStyle = new Style();

		public clEditColumn(string edittext, string canceltext, string updatetext, ButtonColumnType buttontype)
		{
			EditText = edittext;
			CancelText = canceltext;
			UpdateText = updatetext;
			ButtonType = buttontype;
			Visible = true;
		}

		#region properties to access the Styles of the DataGrid
		public Style NormalStyle
		{
			get
			{
				return stStyle;
			}
			set
			{
				// CopyFrom copies only the values that are set on the source, so earlier item
				// style settings stay unless overwritten.
				stStyle = value;
				ItemStyle.CopyFrom(value);
			}
		}

		public Style SelectedStyle
		{
			get
			{
				return stSelectedStyle;
			}
			set
			{
				// only the cell of the selected record takes it (see InitializeCell)
				stSelectedStyle = value;
			}
		}

		public Style HeadStyle
		{
			get
			{
				return stHeaderStyle;
			}
			set
			{
				stHeaderStyle = value;
				HeaderStyle.CopyFrom(value);
			}
		}

		public Style FootStyle
		{
			get
			{
				return stFooterStyle;
			}
			set
			{
				stFooterStyle = value;
				FooterStyle.CopyFrom(value);
			}
		}
		#endregion

		// applies the selected style to the cell of the selected record only
		public override void InitializeCell(TableCell cell, int columnIndex, ListItemType itemType)
		{
			base.InitializeCell(cell, columnIndex, itemType);
			clGlobalFunctions.SelectedCellStyle(cell, stSelectedStyle);
		}

	}
}
