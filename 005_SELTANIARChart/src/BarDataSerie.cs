using System.Drawing;

namespace SELTANIA.RChart
{
	/// <summary>
	/// Serie de datos para bars, con su forma de estilo
	/// </summary>
	public class BarDataSerie:DataSerie
	{
		/// <summary>
		/// Observa las constantes abajo
		/// </summary>
		public static int BORDER_NORMAL = 0;
		public static int BORDER_LOWERED = 1;
		public static int BORDER_RAISED = 2;
		public static int BORDER_NO=3;
		/// <summary>
		/// Estilo de relleno de las barras (imagen, color ...)
		/// Si se especifica un estilo en la propiedad barStyles, este se ignora
		/// </summary>
		public FillStyle style;
		/// <summary>
		/// Bordes a utilizar por defecto (es la linea exterior)
		/// </summary>
		public LineStyle border;
		/// <summary>
		/// Estilo de borde a utilizar por defecto (es la linea interior)
		/// </summary>
		public LineStyle border2=null;
		/// <summary>
		/// Tipo de borde, ver constantes
		/// </summary>
		public int borderType=BORDER_NORMAL;
		/// <summary>
		/// Estilos para dar cada barra de la serie en orden ascendente
		/// </summary>
		public FillStyle[] barStyles;
		/// <summary>
		/// Bordes exteriores negativos (por defecto usa "border")
		/// </summary>
		public LineStyle negativeborder=null;
		/// <summary>
		/// Bordes interiores negativos (por defecto usa "border2")
		/// </summary>
		public LineStyle negativeborder2=null;
		/// <summary>
		/// Relleno de barras negativas
		/// </summary>
		public FillStyle negativeStyle=null;
		/// <summary>
		/// Color del texto de los valores por defecto
		/// </summary>
		public Color valueColor=Color.Black;
		/// <summary>
		/// En caso de ser inicializada determina el tipo y estilo de font para 
		/// los valores
		/// </summary>
		public Font valueFont=null;
		/// <summary>
		/// Para dar una serie de bases en RValue[], que es la 3a columna del csv
		/// </summary>
		public Vector barStart=new Vector();
		

		/// <summary>
		/// Bases are appended in order, one per bar; null is ignored.
		/// </summary>
		public void addBarsBase(RValue[] b)
		{
			if (b==null) return;
			for (int i=0;i<b.GetLength(0);i++)
				barStart.addElement(b[i]);
		}

		/// <summary>
		/// Inicializa una serie de datos con su estilo
		/// </summary>
		public BarDataSerie(FillStyle s)
		{ style=s;}
		
		/// <summary>
		/// Fast constructor. Produces a simple barplot from a pair of x and y vectors
		/// </summary>
		public BarDataSerie(RValue[] x,RValue[] y,FillStyle s){
			// Fills from x's length; y must be at least as long.
			style=s;
			for (int i=0;i<x.GetLength(0);i++)
				addData(x[i],y[i]);
		}
		
		/// <summary>
		/// Fast constructor. Produces a simple barplot from an y vector. Forces X to be sequential integers if no x vector is given
		/// </summary>
		public BarDataSerie(RValue[] y,FillStyle s){
			// x values are 0, 1, 2 …, one per y value.
			for (int i=0;i<y.GetLength(0);i++)
				addData(new RValue(i),y[i]);
			style=s;
		}
		
	}
}
