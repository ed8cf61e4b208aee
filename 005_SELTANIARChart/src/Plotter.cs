using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;


namespace SELTANIA.RChart
{
	/// <summary>
	/// Plotter is an abstract class for bar and scatter charts.
	/// </summary>
	/// <remarks>Bar and Scatter charts are derived from this class</remarks>
	public class Plotter:ChartComponent
	{
		//Shared by Bar and Scatter for combined charts
		
		/// <summary>
		/// Combined charts: X Scale for this plotter
		/// </summary>
		public Scale XScale;
		/// <summary>
		/// Combined charts: Y Scale for this plotter
		/// </summary>
		public Scale YScale;
		/// <summary>
		/// Combined charts: Second Y Scale for this plotter
		/// </summary>
		public Scale Y2Scale;
		
		/// <summary>
		/// Background for the plotter (inside the chart)
		/// </summary>
		public FillStyle back=null;
		/// <summary>
		/// Background image
		/// </summary>
		public Image backImage;
		/// <summary>
		/// Width of the 3D background
		/// </summary>
		internal int backWidth = 0;

		/// <summary>
		/// Height of the 3D background
		/// </summary>
		internal int backHeight = 0;
		
		/// <summary>
		/// The 3D depth for vertical axis in combined charts
		/// </summary>
		public int depth = 0;
		
		/// <summary>
		/// All the series being ploted
		/// </summary>
		public Vector Series=new Vector();
		
		/// <summary>
		/// Returns if this plotter needs axis.
		/// </summary>
		/// <returns></returns>
		
		protected int needsAxis=2; // 2 means scales
		
		/// <summary>
		/// Species if the plotter can be combined with another within the same chart.
		/// If false the chart will ignores the parameters for that specific plotter
		/// </summary>
		protected bool combinable=true;
		
		public int getNeedsAxis() 
		{
			return needsAxis;
		}
		
		/// <summary>
		/// Returns if the plotter can be combined with another ones.
		/// </summary>
		public bool getCombinable() 
		{
			return combinable;
		}
		
		/// <summary>
		/// Draws the background in the current graphic context (used by the chart).
		/// Plotter specific
		/// Most of this routine can be moved to the Chart class but it relies on specific
		/// types of plotters in the backg.draw calls
		/// </summary>
		public void plotBackground(Graphics g,int bw,int bh,int offsetX,int offsetY){
			// 3D plotters fill a six-sided outline using depth, backWidth and backHeight; others
			// fill a plain rectangle.
			if (back!=null)
			{
				bool is3d=false;
				if (this is BarPlotter3D) is3d=true;
				if (this is LinePlotter3D)is3d=true;
				if (is3d)
				{
					int[] ix=new int[6];
					int[] iy=new int[6];
					ix[0]=x+offsetX;
					iy[0]=y+offsetY;
					ix[1]=x+offsetX+depth;
					iy[1]=y+offsetY-depth;
					ix[2]=x+offsetX+backWidth;
					iy[2]=y+offsetY-depth;
					ix[3]=x+offsetX+backWidth;
					iy[3]=y+offsetY+backHeight-depth-depth;
					ix[4]=x+offsetX+backWidth-depth;
					iy[4]=y+offsetY+backHeight-depth;
					ix[5]=x+offsetX;
					iy[5]=y+offsetY+backHeight-depth;
					back.drawPolygon(g,ix,iy,6);
				}else
				{
					back.draw(g,x,y,x+bw,y+bh);
				}
			}
			//background image
			if (backImage!=null)
			{
				int wi=backImage.Width;
				int hi=backImage.Height;
				// The image is centred in the background area, but clamped so it never starts left
				// of or above the plotter.
				if (wi > -1 && hi > -1)
				{
					int left=(bw-wi)/2;
					if (left<0) left=0;
					int top=(bh-hi)/2;
					if (top<0) top=0;
					g.DrawImage(backImage,new PointF(left+x,top+y));
				}
			}
		}
		/// <summary>
		/// Plots the Series in the current graphic context (used by the chart) 
		/// Plotter specific
		/// </summary>
		public void plot(Graphics g){
			DataSerie e;
			// Series are drawn in list order, so later series paint over earlier ones.
			for (int i=0;i<Series.size();i++){
				e=(DataSerie)Series.elementAt(i);
				plotSerie(g,e,i);
			}
		}
		
		/// <summary>
		/// Plots an specific serie in the current graphic context (used by the chart) 
		/// Plotter specific
		/// </summary>
		protected virtual void plotSerie(Graphics g,DataSerie s,int serieSec){
			
		}
		
		/// <summary>
		/// Returns how many Series we are contructor
		/// </summary>
		/// <returns></returns>
		public int getSeriesCount(){
			return Series.size();
		}
		/// <summary>
		/// Gets a particular data Serie
		/// </summary>
		/// <param name="p">index of the data serie</param>
		/// <returns>The data serie</returns>
		public DataSerie getSerie(int p){
			return (DataSerie)Series.elementAt(p);
		}
		/// <summary>
		/// Sets a particular data Serie
		/// </summary>
		/// <param name="p">index of the data serie</param>
		/// <param name="s">Data of the serie</param>
		public void setSerie(int p,DataSerie s){
			// Indexes past the end are ignored instead of adding a serie.
			if (p<Series.size())
				Series.setElementAt(s,p);
		}
		
		/// <summary>
		/// Adds a data serie to the chart (and if not added to the main chart, adds this plotter to it)
		/// </summary>
		/// <param name="s">Data serie to be added.</param>
		public virtual void addSerie(DataSerie s)
		{
			replaceSerie(-1,s);
		}
		
		/// <summary>
		/// Replaces a data serie in the current plotter at the indicated index
		/// </summary>
		/// <param name="p">Index of the replaced data serie</param>
		/// <param name="s">Data serie</param>
		public void replaceSerie(int p,DataSerie s){
			// p == -1 appends; any index at or past the end does nothing.
			if (p>= Series.size())
				return;
			// Unless Chart.d() is 1, no more series are accepted once four exist.
			if (Chart.d()!=1 && Series.size()>3)
			{
				return;
			}
				
			
			if (p==-1)
				Series.addElement(s);
			else
				Series.setElementAt(s,p);
			bool isFixedLimits=false;
			if (this is LinePlotter)
				isFixedLimits=((LinePlotter)this).fixedLimits;
			if (this is LinePlotter3D)
				isFixedLimits=((LinePlotter3D)this).fixedLimits;
			// For cumulative bars, the scale is fitted to the sum of all series at each index, not
			// to this serie alone.
			bool isCumulative=false;
			if (this is BarPlotter && ((BarPlotter)this).cumulative &&
				!((BarPlotter)this).cumulativeBackwardsCompatible) 
				isCumulative=true;
			if (this is BarPlotter3D && ((BarPlotter3D)this).cumulative) 
				isCumulative=true;
			//removed for radar
			if (!(this is RadarPlotter) && !(this is PiePlotter))
			{
				// Radar and pie plotters skip the scale fitting.
				for (int i=0;i<s.getSize();i++)
				{
					//Vale de que valor estamos hablando
					if (s.getElementY(i)!=null)
					{
						double hx=s.getElementX(i).getDouble();
						double hy=s.getElementY(i).getDouble();
					
						if (isCumulative)
						{
							hy=0;
							for(int q=0; q< Series.size(); ++q)
							{
								DataSerie hs=(DataSerie)Series.elementAt(q);
								if (hs.getSize() > i && hs.getElementY(i)!=null)
								{
									double hty=hs.getElementY(i).getDouble();
									hy+=hty;
								}
							}
						}
					
						// Bars need room past the last x, so the max is set to x + 1, or to x
						// itself when barAtAxis is set.
						if (hx>=XScale.max)
							//If bar plotter ignores this and goes to the next bar
							if (this is BarPlotter || this is BarPlotter3D)
							{
								XScale.max=hx+1;
								if (this is BarPlotter && ((BarPlotter)this).barAtAxis) XScale.max=hx;
							}
							else
								setMax(XScale,hx);
						// Only the X scale grows when fixedLimits is set; Y scales keep their
						// limits.
						if(hx<XScale.min)
							setMin(XScale,hx);
						if (!isFixedLimits)
						{
							// Series on the second axis fit Y2 only when Y2Scale exists; otherwise
							// they fit the main Y scale.
							if (s.secondYAxis && Y2Scale!=null)
							{
								if(hy>Y2Scale.max)
									setMax(Y2Scale,hy);
								if(hy<Y2Scale.min)
									setMin(Y2Scale,hy);
							}else
							{
								if(hy>YScale.max)
									setMax(YScale,hy);
								if(hy<YScale.min)
									setMin(YScale,hy);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Sets the max value in a scale with extra parameters
		/// for exactmax value false, sets the max to the value
		/// For exactmax value true, finds the nearest value in the 
		/// max/min scale preferences agains the value (if array != null)
		/// </summary>
		/// <param name="s">Scale</param>
		/// <param name="a">Value</param>
		private void setMax(Scale s, double a)
		{
			// With exactMaxValue, the max becomes the first preferred value at or above a, e.g.
			// {10,50,100} and 42 give 50; if none is large enough the max is unchanged.
			if (!s.exactMaxValue)
			{
				s.max=a;
			}
			else
			{
				if (s.preferred_MaxMin_values!=null && s.preferred_MaxMin_values.GetLength(0)>0)
				{
					for (int i=0;i<s.preferred_MaxMin_values.GetLength(0);i++)
						if (s.preferred_MaxMin_values[i]>=a)
						{
							s.max=s.preferred_MaxMin_values[i];
							break;
						}
				}
			}
		}

		/// <summary>
		/// Mirror of setMax, keeping the last preferred value at or below a; if none is small
		/// enough the min is unchanged.
		/// </summary>
		private void setMin(Scale s, double a)
		{
			if (!s.exactMinValue)
			{
				s.min=a;
			}
			else
			{
				if (s.preferred_MaxMin_values!=null && s.preferred_MaxMin_values.GetLength(0)>0)
				{
					for (int i=s.preferred_MaxMin_values.GetLength(0)-1;i>=0;i--)
						if (s.preferred_MaxMin_values[i]<=a)
						{
							s.min=s.preferred_MaxMin_values[i];
							break;
						}
				}
			}
		}
	}
}
