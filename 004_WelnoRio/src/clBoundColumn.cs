using System;
using System.Web.UI.WebControls;
namespace WelnoRio
{
	# region Clase WelnoRio.clBoundColumn
	/// <summary>
	/// Es una clase derivada de BoundColumn que ofrece más propiedades
	/// para definir sus estilos.
	/// </summary>
	internal class clBoundColumn : BoundColumn
	{	
		// Contanstes para definir los tipos de datos del campo.
		public const Byte tpNUMERIC = 0;
		/// <summary>
		/// The byte constants convert implicitly to int, so they can be passed straight to the int
		/// datatype parameters and matched in the DataType switch.
		/// </summary>
		public const Byte tpALPHANUMERIC = 1;
		public const Byte tpINTEGER = 2;
		public const Byte tpSMALLINT = 3;
		public const Byte tpLARGEVARCHAR = 4;
		public const Byte tpDATE = 5;
		public const Byte tpDATETIME = 6;
		// atributos.
		private int iDataType;
		private bool bEditable;
		// Aqui se almacenaran los estilos para esta columna.
		private Style stStyle = new Style();
		private Style stSelectedStyle = new Style();
		private Style stHeaderStyle = new Style();
		private Style stFooterStyle = new Style();
		/// <summary>
		/// Constructor del objeto WelnoRio.clBoundColumn.
		/// Recibe como primer parámetro el texto con el que se deseea que
		/// aparezca el encabezado de la columna y segundo el campo que
		/// se desea que muestre.
		/// Por defecto las columnas serán editables y se mostrarán siempre.
		/// </summary>
		/// <param name="caption"></param>
		/// <param name="datafield"></param>
		/// <returns></returns>
		public clBoundColumn(String caption, String datafield)
		{
			this.HeaderText = caption;          
			this.DataField = datafield;        
			this.SortExpression = datafield;
			this.Visible = true;
			this.bEditable = true;
			// The field is set directly here; the other constructors go through DataType, which
			// maps any unknown code to tpLARGEVARCHAR.
			this.iDataType = tpLARGEVARCHAR;
		}     
        public clBoundColumn(String caption, String datafield, int datatype)
		{
			this.HeaderText = caption;          
			this.DataField = datafield;          
			this.SortExpression = datafield;  
			this.Visible = true;
			this.bEditable = true;          
			// Going through the property means an out-of-range code such as 9 or -1 is stored as
			// tpLARGEVARCHAR (4) instead of failing.
			this.DataType = datatype;
		}
		/// <summary>
		/// Constructor del objeto WelnoRio.clBoundColumn.
		/// Recibe como parámetros el texto con el que se deseea que
		/// aparezca el encabezado de la columna. El campo que
		/// se desea que muestre. El tipo de datos del campo y su capacidad
		/// de edición.
		/// Por defecto las columnas se mostrarán siempre.
		/// </summary>
		/// <param name="caption"></param>
		/// <param name="datafield"></param>
		/// <param name="datatype"></param>
		/// <param name="editable"></param>
		/// <returns></returns>
		public clBoundColumn(String caption, String datafield, int datatype, bool editable)
		{
			this.HeaderText = caption;          
			this.DataField = datafield;          
			this.SortExpression = datafield;  
			this.Visible = true;
			this.bEditable = editable;          
			this.DataType = datatype;
		}
		/// <summary>
		/// Constructor del objeto WelnoRio.clBoundColumn.
		/// Recibe como parámetros el texto con el que se deseea que
		/// aparezca el encabezado de la columna. El campo que
		/// se desea que muestre. El tipo de datos del campo, su capacidad
		/// de edición y su estado en cuanto a la visibilidad.
		/// </summary>
		/// <param name="caption"></param>
		/// <param name="datafield"></param>
		/// <param name="datatype"></param>
		/// <param name="editable"></param>
		/// <param name="visible"></param>
		/// <returns></returns>
		public clBoundColumn(String caption, String datafield, int datatype, bool editable, bool visible)
		{
			this.HeaderText = caption;          
			this.DataField = datafield;          
			this.SortExpression = datafield;  
			this.Visible = visible;
			this.bEditable = editable;          
			this.DataType = datatype;
		}
		/// <summary>
		/// Constructor del objeto WelnoRio.clBoundColumn.
		/// Recibe como parámetros el texto con el que se deseea que
		/// aparezca el encabezado de la columna. El campo que
		/// se desea que muestre. El tipo de datos del campo, su capacidad
		/// de edición y su estado en cuanto a la visibilidad y por último el ancho en
		/// unidades.
		/// </summary>
		/// <param name="caption"></param>
		/// <param name="datafield"></param>
		/// <param name="datatype"></param>
		/// <param name="editable"></param>
		/// <param name="visible"></param>
		/// <param name="width"></param>
		/// <returns></returns>
        public clBoundColumn(String caption, String datafield, int datatype, bool editable, bool visible, int width)
		{
			this.HeaderText = caption;          
			this.DataField = datafield;         
			this.SortExpression = datafield;  
			this.Visible = visible;
			this.bEditable = editable;
			this.DataType = datatype;
			// Unit(int) yields a pixel width, so 120 becomes 120px in every style block.
			this.HeaderStyle.Width = new Unit(width);
			this.ItemStyle.Width = new Unit(width);
			this.FooterStyle.Width = new Unit(width);
			// NormalStyle is a private Style object, not the ItemStyle the grid renders; widening it
			// here only matters if it is later assigned back through its setter. SelectedStyle is
			// drawn on the selected record's cell.
			this.NormalStyle.Width = new Unit(width);
			this.SelectedStyle.Width = new Unit(width);
            
		}
		// Propiedades.
		/// <summary>
		/// Almacena y retorna un valor indicando el tipo de datos
		/// que posee la columna. Los posibles valores son:
		/// - 0 = Numeric.
		/// - 1 = Alphanumeric.
		/// - 2 = Integer.
		/// - 3 = SmallInt.
		/// - 5 = Date.
		/// - 6 = DateTime.
		/// - 4 = a Blob of type Text.
		/// </summary>
        public int DataType
		{
			get { return iDataType; }
			set 
			{
				// Valid codes are stored as given; anything else, including 4 itself, ends up as
				// tpLARGEVARCHAR, so the getter always returns a value between 0 and 6.
				switch(value) 
				{
					case tpNUMERIC:
						this.iDataType = value;
						break;
					case tpALPHANUMERIC:        
						this.iDataType = value;
						break;
					case tpINTEGER:             
						this.iDataType = value;
						break;
					case tpSMALLINT:            
						this.iDataType = value;
						break;
					case tpDATE:                
						this.iDataType = value;
						break;
					case tpDATETIME:            
						this.iDataType = value;
						break;
					default:                     
						this.iDataType = tpLARGEVARCHAR;
						break;
				}
			}
		}
		/// <summary>
		/// Almacena y retorna el texto del encabezado de la columna.
		/// </summary>
        public String Caption
		{
			get { return this.HeaderText; }
			// Caption is only another name for HeaderText; it does not touch SortExpression, which
			// keeps the data field name set in the constructor.
			set{this.HeaderText = value;}
		}
		/// <summary>
		/// Almacena y retorna un valor que indica si la columna será editable o no.
		/// </summary>
		public bool Editable
		{
			get { return this.bEditable; }
			set 
			{
				this.bEditable = value;
			}
		}
		/// <summary>
		/// Almacena y retorna los estilos normales de la columna.
		/// Este tipo de estilo se aplica cuando el registro no está
		/// seleccionado.
		/// </summary>
		public Style NormalStyle
		{
			get { return this.stStyle; }
			set 
			{
				// The setter keeps the caller's object by reference, but copies its values into
				// ItemStyle only once, so later edits to the same object do not reach the rendered
				// cells until it is assigned again.
				this.stStyle = value;
				this.ItemStyle.CopyFrom(value);
			}
		}
		/// <summary>
		/// Almacena y retorna los estilos que tendrá el objeto cuando esté
		/// seleccionado su registro.
		/// </summary>
		public Style SelectedStyle
		{
			get { return this.stSelectedStyle; }
			set 
			{
				// Only the cells of the selected record take it (see InitializeCell); ItemStyle keeps
				// the NormalStyle values for the other records.
				this.stSelectedStyle = value;
			}
		}
		/// <summary>
		/// Almacena y retorna los valores de los estilos para el bloque de cabecera.
		/// </summary>
		public Style HeadStyle
		{
			get { return this.stHeaderStyle; }
			set 
			{
				// HeaderStyle is the base column's rendered style, while HeadStyle is the stored
				// copy; reading HeadStyle does not reflect direct changes to HeaderStyle.
				this.stHeaderStyle = value;
				this.HeaderStyle.CopyFrom(value);
			}
		}
		/// <summary>
		/// Almacena y retorna los valores de los estilos para el bloque de pie.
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
