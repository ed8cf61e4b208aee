using System;
using System.Web.UI.WebControls;
namespace WelnoRio
{
	#region Clase WelnoRio.clButtonColumn
	/// <summary>
	/// Deriva del objeto ButtonColumn. Añade algunas propiedades para definir
	/// los estilos que se aplicarán en el botón de la columna.
	/// </summary>
	internal class clButtonColumn : ButtonColumn
	{
		// Constantes a ser asignadas a iType para indicar el tipo de botón.
		public const int btDELETE = 1;
		/// <summary>
		/// These codes only choose CommandName in the constructor; changing Type afterwards does
		/// not change the command.
		/// </summary>
		public const int btSELECT = 0;
		// Atributos privados.
		private int iType;
		// Aqui se almacenaran los estilos para esta columna.
		private Style stStyle = new Style();
		private Style stSelectedStyle = new Style();
		private Style stHeaderStyle = new Style();
		private Style stFooterStyle = new Style();
		/// <summary>
		/// Crea el objeto con los parámetros dados.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="buttontype"></param>
		/// <param name="type"></param>
		/// <param name="width"></param>
		/// <returns></returns>
        public clButtonColumn(String text, ButtonColumnType buttontype, int type, int width)
		{
			this.iType = type;
			this.Text = text;
			this.ButtonType = buttontype;
			this.Visible = true;
			// A type other than btDELETE or btSELECT leaves CommandName unset, so the button
			// raises no Delete or Select command.
			switch(iType) 
			{
				case btDELETE: this.CommandName="Delete";
					break;
				case btSELECT: this.CommandName="Select";
					break;
			}
			// Zero or a negative width leaves every style at its default width instead of
			// producing a zero or invalid Unit.
			if (width>0)
			{
				this.HeaderStyle.Width = new Unit(width);  
				// NormalStyle is a stored Style object, not ItemStyle, so widening it has no effect on
				// rendering unless it is assigned back later; SelectedStyle is drawn on the selected
				// record's cell.
				this.NormalStyle.Width = new Unit(width);
				this.FooterStyle.Width = new Unit(width);
				this.ItemStyle.Width = new Unit(width);
				this.SelectedStyle.Width = new Unit(width);
			}
		}
		/// <summary>
		/// Obtiene y retorna el tipo de botón.
		/// </summary>
        public int Type
		{
			get { return this.iType; }
			// Only the stored code changes here; CommandName keeps the value chosen in the
			// constructor.
			set{this.iType = value;}
		}
		/// <summary>
		/// Store and return the columns normal style. This style is
		/// aplied to the cells when it's not selected.
		/// </summary>
		public Style NormalStyle
		{
			get { return this.stStyle; }
			set 
			{
				this.stStyle = value;
				this.ItemStyle.CopyFrom(value);
			}
		}
		/// <summary>
		/// Store and return the columns selected style.
		/// </summary>
		public Style SelectedStyle
		{
			get { return this.stSelectedStyle; }
			set 
			{
				// Only the cell of the selected record takes it (see InitializeCell).
				this.stSelectedStyle = value;
			}
		}
		/// <summary>
		/// Store and return the columns style of ther header.
		/// </summary>
		public Style HeadStyle
		{
			get { return this.stHeaderStyle; }
			set 
			{
				this.stHeaderStyle = value;
				this.HeaderStyle.CopyFrom(value);
			}
		}
		/// <summary>
		/// Store and return the columns style of ther footer.
		/// </summary>
		public Style FootStyle
		{
			get { return this.stFooterStyle; }
			set 
			{
				this.stFooterStyle = value;
				this.FooterStyle.CopyFrom(value);
			}
		}
		/// <summary>
		/// Applies the selected style to the cell of the selected record only.
		/// </summary>
		public override void InitializeCell(TableCell cell, int columnIndex, ListItemType itemType)
		{
			base.InitializeCell(cell, columnIndex, itemType);
			clGlobalFunctions.SelectedCellStyle(cell, this.stSelectedStyle);
		}
		#endregion 
	}
}
