/*
 * Renders a chart as an HTML image map instead of an image. Render loads settings into the held
 * ChartLoader, applies any name=value overrides from parameters, builds and sizes the chart,
 * paints it into an off-screen bitmap and then writes only the map markup named by MapName.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Web;
using System.Web.UI;



namespace SELTANIA.RChart
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls ;
	
	public class ChartMapWebControl : WebControl
	{
		string paramFileName="";
		string[] parameters=new string[0];
		string mapName="CHARTMAP";
		/// <summary>
		/// Replaced by setChartLoader; getChart and Render use the chart of whichever loader is
		/// held here.
		/// </summary>
		ChartLoader cl=new ChartLoader();
		
		public ChartMapWebControl()
		{
			this.Width=400;
			this.Height=400;
		}
		
		/// <summary>
		/// Returns the chart created.
		/// </summary>
		public Chart getChart(){return cl.gChart;}
		[
		Category("Misc"), 
		Description("Name of the map")
		]
		public string MapName
		{
			get
			{
				return mapName;
			}
			set
			{
				mapName=value;
			}
		}
		[
		Category("Data"), 
		Description("Parameters file")
			]
		public string paramFile 
		{
			get
			{
				return paramFileName;
			}
			set
			{
				paramFileName=value;
			}
		}
		

		public ChartLoader getChartLoader()
		{
			return cl;
		}
		
		/// <summary>
		/// Replaces the ChartLoader
		/// </summary>
		public void setChartLoader(ChartLoader l)
		{
			cl=l;
		}
		/// <summary>
		/// Loads settings from the parameters file if given, otherwise from ChartWebControl.defaultParameters.
		/// </summary>
		protected override void Render( HtmlTextWriter writer )
		{
			//First checks if there is a parameters file
			if (paramFileName.Length>0)
				cl.loadFromFile(paramFileName,true);
			else
				ChartWebControl.defaultParameters(cl);
			if (parameters!=null)
				for (int i=0;i<parameters.GetLength(0);i++)
				{
					int j=parameters[i].IndexOf("=");
					// An entry with no '=' or with '=' first (j of -1 or 0) is skipped; "a=b=c"
					// sets a to "b=c".
					if (j>0)
						cl.setParameter(parameters[i].Substring(0,j),parameters[i].Substring(j+1));

				}
				
			cl.buildChart();
			// Width and Height are 400 pixels unless set, so the chart and bitmap default to 400
			// by 400.
			cl.gChart.setSize((int)this.Width.Value,(int)this.Height.Value);
			System.Drawing.Bitmap b=new System.Drawing.Bitmap((int)this.Width.Value,(int)this.Height.Value);
			
			cl.gChart.paint(System.Drawing.Graphics.FromImage(b));
			writer.Write(cl.getHTMLImageMap(mapName));
		}
		

 
	}
	

	
}
