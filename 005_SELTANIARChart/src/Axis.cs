using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace SELTANIA.RChart
{
	/// <summary>
	/// Summary description for Axis.
	/// </summary>
	public class Axis:ChartComponent
	{
		public static int HORIZONTAL = 0;
		public static int VERTICAL = 1;
		public static int CEROAXIS_LINE = 0;
		public static int CEROAXIS_NO = 1;
		public static int CEROAXIS_SCALE = 2;
		/// <summary>
		/// Date of the first tick when dates are used
		/// </summary>
		public DateTime initialDate;
		internal int axisPosition;
		internal int scrollOffset;
		/// <summary>
		/// Plotter the axis belongs to
		/// </summary>
		internal Plotter plot;
		public bool xscaleOnTop = false;
		public bool axisFrame = false;
		internal int visibleLength = 0;
		public Scale scale;
		/// <summary>
		/// Optional date label format.
		/// Check the formats available on the .NET DateTime.ToString documentation
		/// </summary>
		public string dateLabelFormat = "dd-MMM-yyyy";
		/// <summary>
		/// The date step in format unit{number}
		/// units avaliable: 
		/// d=days,m=months,w=weeks,y=years,h=hours,n=minutes,s=seconds
		/// For example, if you have data over dates and want 2 months tick interval use 
		/// dateStep="m2"
		/// </summary>
		public string dateStep = "d";
		/// <summary>
		/// Determines if the scale to be used are dates or numbers.
		/// </summary>
		public bool useDates=false;
		/// <summary>
		/// Specifies if the scale must contain only integer values. This skips non integer ticks and makes the labels be integer values.
		/// </summary>
		public bool IntegerScale=false;
		/// <summary>
		/// Number of tick marks desired, can be used when not specifying the tick intervals
		/// </summary>
		public int autoNumberOfTicks=0;
		/// <summary>
		/// Array of tick intervals defined. The automatic ticks implementation will try to choose one as close as possible to
		/// the number of ticks desired
		/// </summary>
		public double[] ticks_preferred_Interval = new double[]{0.1d,0.5d,1d,5d,10d,25d,50d,100d,250d,500d,1000d,5000d,10000d,50000d,100000d,500000d,1000000d};
		/// <summary>
		/// String format in the specified .NET format for the scale or the logarithm interval labels
		/// </summary>
		public string scaleLabelFormat="";
		/// <summary>
		/// When true the scale has logarithmc intervals
		/// </summary>
		public bool logarithmicIntervals=false;
		/// <summary>
		/// For Log scales, a forced list os labels can be indicated
		/// </summary>
		public string[] tickLabels=null;
		/// <summary>
		/// Draws the grid at the big ticks locations
		/// </summary>
		public bool bigTicksGrid=false;
		/// <summary>
		/// Tick interval in data values
		/// </summary>
		public double scaleTickInterval=1;
		/// <summary>
		/// Interval of the big ticks with respect to tick  intervals
		/// </summary>
		public int bigTickInterval=1;
		/// <summary>
		/// List of big tick intervals with respect to tick interval or big tick intervals
		/// </summary>
		public int[] bigTickIntervalList;
		/// <summary>
		/// Ticks length in pixels
		/// </summary>
		public int tickPixels=4;
		/// <summary>
		/// Big ticks length in pixels
		/// </summary>
		public int bigTickPixels=9;
		/// <summary>
		/// If the axis is shown at the initial value of x or y for vertical and horizontal axis accordingly
		/// </summary>
		public int ceroAxis=CEROAXIS_LINE;
		/// <summary>
		/// Style of the cero axis lines
		/// </summary>
		public LineStyle ceroAxisStyle = new LineStyle(1,Color.DarkGray,LineStyle.LINE_NORMAL);
		/// <summary>
		/// When true ticks are drawn at the start or base of the axis, when false ticks are drawn at the end (top)
		/// </summary>
		public bool tickAtBase=false;
		/// <summary>
		/// When true labels are drawn vertical if axis is horizontal
		/// </summary>
		public bool verticalLabels=false;
		/// <summary>
		/// Style of the scale lines
		/// </summary>
		public LineStyle style = new LineStyle(1,Color.Black,LineStyle.LINE_NORMAL);
		/// <summary>
		/// Color of the axis labels
		/// </summary>
		public Color DescColor=Color.Black;
		/// <summary>
		/// Font of the axis labels
		/// </summary>
		public Font DescFont=new Font(new FontFamily("Arial"),10);
		/// <summary>
		/// Style of the grid lines
		/// </summary>
		public LineStyle gridStyle=null;
		/// <summary>
		/// Orientation of the axis in HORIZONTAL or VERTICAL
		/// </summary>
		public int orientation;
		/// <summary>
		/// Specifies an horizontal axis at the right of a vertical axis
		/// </summary>
		public bool rightAxis=false;
		
		/// <summary>
		/// Specifies if the rounded ticks will be skipped at the begining of the axis
		/// </summary>
		public bool startWithBigTick=false;
		/// <summary>
		/// Contains the number of characters to use in each line for word wrap on the axis labels. If no-wordwrap is wanted, set it to 
		/// a larger number
		/// </summary>
		public int tickLabelLength = 1000;
		/// <summary>
		/// Constructor for an axis
		/// </summary>
		/// <param name="o">Orientation: HORIZONTAL or VERTICAL</param>
		/// <param name="s">Scale for the axis</param>
		public Axis(int o,Scale s){
			// A vertical axis reverses its scale before any drawing uses it.
			orientation=o;
			scale=s;
			if (o==VERTICAL)
  			scale.reverseOrientation=true;
		}
		
		/// <summary>
		/// Used to draw the axis on the specific plotter rendering
		/// </summary>
		internal void drawAxis(Graphics g,Axis a)
		{ 
			draw(g,a,true);
		}
		
		/// <summary>
		/// Used to draw the 3D frame, the zero line and the grid behind the plot
		/// </summary>
		internal void drawBackLayer(Graphics g,Axis a)
		{
			draw(g,a,false);
		}
		
		/// <summary>
		/// Splits a string where \n is indicated using the defined number of characters per line
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		private string[] splitLabel(string s)
		{
			// At most 100 lines are kept; the last one holds the rest of the text.
			string[] ss=new string[100];
			int cnt=0;
			// A zero length would make the split loop take empty substrings forever, so it falls
			// back to 1000.
			if (tickLabelLength==0) tickLabelLength=1000;
			// The marker searched for is the two characters backslash and n, not a newline, so
			// Substring skips two.
			while (s.IndexOf("\\n")>-1 || s.Length>tickLabelLength)
			{
				// An explicit break is used only when it falls inside the allowed line length;
				// otherwise the line is cut at tickLabelLength.
				if (s.IndexOf("\\n")>-1 && s.IndexOf("\\n")<tickLabelLength)
				{
					ss[cnt]=s.Substring(0,s.IndexOf("\\n"));
					s=s.Substring(s.IndexOf("\\n")+2);
				}else
				{
					ss[cnt]=s.Substring(0,tickLabelLength);
					s=s.Substring(tickLabelLength);
				}
				cnt++;
				if (cnt>=ss.GetLength(0)-1)
				{
					break;
				}
			}
			ss[cnt]=s;
			string[] sss=new string[cnt+1];
			for (int i=0;i<=cnt;i++)
				sss[i]=ss[i];
			return sss;
		}
		
		/// <summary>
		/// Used to draw an axis
		/// </summary>
		internal void draw(Graphics g,Axis a,bool isAxis)
		{
			double r=scale.max-scale.min;
			//Ticks intervals;
			int d;
			int e=0;
			int f=0;
			

			// When both ends are negative the range is made positive, e.g. min -10, max -2 gives
			// 8.
			if (scale.min<0 && scale.max<0)
				r=(scale.min-scale.max)*-1;

			
			//Tick screen position
			int h;

			//Tick count
			int i=0;

			//Actual pos
			int l=0;
			//Cero axis position
			int o=0;
			//depth of the plotter
			int depth=plot.depth;

			//tick stuff
			double t=scaleTickInterval;

			if (autoNumberOfTicks>0)
			{
				// With autoNumberOfTicks set, the interval starts as range / count, e.g. range 100
				// and 4 ticks gives 25.
				t=Math.Abs(r/autoNumberOfTicks);

				int nt=0;
				if (ticks_preferred_Interval!=null && ticks_preferred_Interval.GetLength(0)>0)
				{
					for (int ni=0;ni<ticks_preferred_Interval.GetLength(0);ni++)
					{
						// nt is seeded from the first preferred interval so the comparison has a
						// baseline.
						if (nt==0) nt=(int)Math.Abs(r/ticks_preferred_Interval[ni]);
						int hnt=(int)Math.Abs(r/ticks_preferred_Interval[ni]);
						// Picks the preferred interval whose tick count is closest to the
						// requested one; ties keep the earlier interval.
						if (Math.Abs(hnt-autoNumberOfTicks)<Math.Abs(nt-autoNumberOfTicks))
						{
							nt=hnt;
							t=ticks_preferred_Interval[ni];
						}
					}
				}
			}
			// The zero line position is only set when zero lies strictly inside the other axis's
			// scale.
			if (a.scale.min<0 && a.scale.max>0)
				o=a.scale.getScreenCoord(0);
			
			if (orientation==HORIZONTAL)
			{
				// CEROAXIS_SCALE moves the axis to the zero line when there is one; otherwise
				// axisPosition is used.
				if (ceroAxis==CEROAXIS_SCALE && o!=0)
					l=o;
				else
					l=axisPosition;
				//horizontal axis
				if (isAxis)
				{
					// isAxis true draws the axis line and labels; false draws the 3D frame, zero
					// line and grid behind the plot.
					if (!xscaleOnTop || axisFrame)
						style.draw(g,x,l,x+visibleLength,l);
					if (axisFrame || xscaleOnTop) 
						if (a!=null && depth==0) style.draw(g,x,l-a.visibleLength,x+visibleLength,l-a.visibleLength);
				}
				
				if (!isAxis)
				{
					int[] ix=new int[4];
					int[] iy=new int[4];
					//frame
					ix[0]=x+depth+scrollOffset;
					iy[0]=l+a.scrollOffset-depth;
					ix[1]=x+visibleLength+depth+scrollOffset;
					iy[1]=l+a.scrollOffset-depth;
					ix[2]=x+visibleLength+scrollOffset;
					iy[2]=l+a.scrollOffset;
					ix[3]=x+scrollOffset;
					iy[3]=l+a.scrollOffset;
					if (!rightAxis)
					{
						// The 3D frame edges are drawn only when the plotter has depth.
						if (depth!=0)
							style.draw(g,ix[0],iy[0],ix[1],iy[1]);
						if (depth!=0)
							style.draw(g,ix[2],iy[2],ix[1],iy[1]);
						if (depth!=0)
							style.draw(g,ix[3],iy[3],ix[0],iy[0]);
						if (depth!=0)
							style.draw(g,ix[0],plot.y-depth+a.scrollOffset,ix[1],plot.y-depth+a.scrollOffset);
					}
				}
				
				if (o!=0 && ceroAxis==CEROAXIS_LINE && !isAxis)
				{
					ceroAxisStyle.draw(g,x,o,x+width,o);
					if (!rightAxis)
					{
						if (depth!=0)
							ceroAxisStyle.draw(g,x+depth,o-depth,x+width+depth,o-depth);
						if (depth!=0)
							ceroAxisStyle.draw(g,x,o,x+depth,o-depth);
						if (depth!=0)
							ceroAxisStyle.draw(g,x+width,o,x+width+depth,o-depth);
					}
				}
				
			}else
			{
				//the vertical axis

				if (ceroAxis==CEROAXIS_SCALE && o!=0)
					l=o;
				else if (rightAxis)
					l=axisPosition;
				else
					l=x+width;
				if (isAxis)
				{
					style.draw(g,l,y,l,y+visibleLength);
					if (axisFrame && a!=null && depth==0 && !rightAxis) style.draw(g,l+a.visibleLength,y,l+a.visibleLength,y+visibleLength);
				}
				if (!isAxis)
				{
					int[] ix=new int[4];
					int[] iy=new int[4];
					int[] ix2=new int[4];
					int[] iy2=new int[4];
					
					//frame
					ix[0]=l+a.scrollOffset+depth;
					iy[0]=y-depth+scrollOffset;
					ix[1]=l+a.scrollOffset+depth;
					iy[1]=y+visibleLength-depth+scrollOffset;
					ix[2]=l+a.scrollOffset;
					iy[2]=y+visibleLength+scrollOffset;
					ix[3]=l+a.scrollOffset;
					iy[3]=y+scrollOffset;
					//Right frame, horizontal ...
					ix2[0]=l+a.visibleLength+depth+a.scrollOffset;
					iy2[0]=iy[0];
					ix2[1]=l+a.visibleLength+depth+a.scrollOffset;
					iy2[1]=iy[1];
					ix2[2]=ix[1];
					iy2[2]=iy[1];
					ix2[3]=ix[0];
					iy2[3]=iy[0];
					
					if (!rightAxis)
					{
						if (depth!=0)
							style.draw(g,ix[0],iy[0],ix[1],iy[1]);
						if (depth!=0)
							style.draw(g,ix[2],iy[2],ix[1],iy[1]);
						if (depth!=0)
							style.draw(g,ix[3],iy[3],ix[0],iy[0]);
						if (depth!=0)
							style.draw(g,ix2[0],iy2[0],ix2[1],iy2[1]);
					}
				}

				if (o!=0 && ceroAxis==CEROAXIS_LINE && !isAxis)
				{
					ceroAxisStyle.draw(g,o,y,o,y+height);
					if (!rightAxis)
					{
						if (depth!=0)
							ceroAxisStyle.draw(g,o+depth,y-depth,o+depth,y+height-depth);
						if (depth!=0)
							ceroAxisStyle.draw(g,o,y+height,o+depth,y+height-depth);
						if (depth!=0)
							ceroAxisStyle.draw(g,o,y,o+depth,y-depth);
					}
				}
			}
			// Ticks start at scale.min and step by t, or multiply by the log base for log
			// intervals.
			double rt=scale.min;
			int pit=0;
			//Ticks axes, grid, out of range tick detection
			if (startWithBigTick) i=bigTickInterval-1;
			DateTime dt=DateTime.Now;
			if (useDates) dt=initialDate;
			bool foutOfRange=false;
			
			
			for (double u=rt;u<=scale.max;)
			{
				// Caps the loop at 1000 passes so a zero or tiny interval cannot hang drawing.
				if (pit>1000) return;
				pit++;
				// The tick at scale.min is skipped unless tickAtBase is set.
				if (pit>1 || tickAtBase)
				{
					f++;
					i++;
					h=scale.getScreenCoord(u);
					bool nw=false;
				
					// With no list, every bigTickInterval-th tick is big; i resets to 0 at each
					// big tick.
					if (bigTickIntervalList==null  && i==bigTickInterval) nw=true;
					if (bigTickIntervalList!=null  )
					{
						// With a list, f counts all drawn ticks and the listed counts are big,
						// e.g. {3,7} marks the 3rd and 7th.
						for (int ni=0;ni<bigTickIntervalList.GetLength(0);ni++)
							if (f==bigTickIntervalList[ni]) nw=true;
					}
					if (nw)
					{
						i=0;
						d=bigTickPixels;
					}else
						d=tickPixels;
				
					foutOfRange=false;
				
					if ((!foutOfRange))
					{
						//GRID ON BACK LAYER
						if (u!=scale.min && !isAxis && gridStyle!=null)
							if (i==0 || !bigTicksGrid)
								if (ceroAxis!=CEROAXIS_LINE || u!=0)
								{
									if (orientation==HORIZONTAL)
									{
										if (depth!=0)	
											gridStyle.draw(g,h,plot.y+plot.height,h+depth,plot.y+plot.height-depth);
										gridStyle.draw(g,h+depth,plot.y-depth,h+depth,plot.y+plot.height-depth);
									}else
									{
										gridStyle.draw(g,plot.x+depth,h-depth,plot.x+plot.width+depth,h-depth);
										if (depth!=0)
											gridStyle.draw(g,plot.x,h,plot.x+depth,h-depth);
									}
								}
					
						//AXIS
						if (isAxis)
						{
							
							if (!foutOfRange)
							if (orientation==HORIZONTAL)
							{
								// Ticks outside the visible axis span after shifting by scrollOffset are
								// not drawn.
								if (h-scrollOffset>=x && h-scrollOffset<=visibleLength+x)
								
									if (!xscaleOnTop)
										style.draw(g,h-scrollOffset,l,h-scrollOffset,l+d);
									else
										style.draw(g,h-scrollOffset,l-a.visibleLength,h-scrollOffset,l-a.visibleLength-d);
							}else
							if (rightAxis)
							{
								if (h-scrollOffset>=y && h-scrollOffset<=visibleLength+y)
									style.draw(g,l,h-scrollOffset,l+d,h-scrollOffset);
							}
							else
								if (h-scrollOffset>=y && h-scrollOffset<=visibleLength+y)
								style.draw(g,l-d,h-scrollOffset,l,h-scrollOffset);
				
							//AXIS DESCRIPTIONS
							if (i==0)
							{
								e++;
							

								string sprint=""+u;
								//scaleLabelFormat has precedance
								if (scaleLabelFormat.Length>0)
									sprint=String.Format(scaleLabelFormat,u);
								//integer scale has precedance
								if (IntegerScale)
									sprint=String.Format("{0:F0}",u);
								//dates precence
								if (useDates)
									sprint=dt.ToString(dateLabelFormat);
								//special labels? (this may banish the other values ...
								if (tickLabels!=null)
								{
									// With tickLabels set, ticks past the end of the array or with
									// null entries get a blank label.
									sprint=" ";
									if (tickLabels.GetLength(0)>=e && tickLabels[e-1]!=null)
										sprint=tickLabels[e-1];
								}
								bool hasDrawn=false;
								if (verticalLabels && orientation==HORIZONTAL)
								{
									if (h-scrollOffset>=x && h-scrollOffset<=visibleLength+x)
									{
										if (!xscaleOnTop)
										{
										// Rotation is applied through a replaced transform that is
										// put back right after the string is drawn.
										Matrix mm=new Matrix(1,0,0,1,1,1);
											mm.RotateAt(270,new Point(h-scrollOffset,axisPosition+d));
											Matrix mx=g.Transform;
											g.Transform=mm;
											using (SolidBrush sb=new SolidBrush(DescColor)) g.DrawString(sprint,DescFont,sb,h-scrollOffset-(g.MeasureString(sprint,DescFont).Width),axisPosition+d-(g.MeasureString(sprint,DescFont).Height)/2);
											g.Transform=mx;
											mm.Dispose(); mx.Dispose();
											hasDrawn=true;
										}
										else
										{
											Matrix mm=new Matrix(1,0,0,1,1,1);
											mm.RotateAt(270,new Point(h-scrollOffset,(int)(axisPosition-bigTickPixels-a.visibleLength-(g.MeasureString(sprint,DescFont).Width)-2)));
											Matrix mx=g.Transform;
											g.Transform=mm;
											using (SolidBrush sb=new SolidBrush(DescColor)) g.DrawString(sprint,DescFont,sb,h-scrollOffset-(g.MeasureString(sprint,DescFont).Width),axisPosition-bigTickPixels-a.visibleLength-(g.MeasureString(sprint,DescFont).Width)-2);
											g.Transform=mx;
											mm.Dispose(); mx.Dispose();
											hasDrawn=true;
										}
									}
								}
								//rotated
								if (verticalLabels && orientation==VERTICAL)
								{
									if (h-scrollOffset>=y && h-scrollOffset<=visibleLength+y)
									{
										int ci=0;
										int cj=0;
										if (rightAxis)
											ci=axisPosition+d+1;
										else
											ci=(int)(x+width-d-(g.MeasureString(sprint,DescFont).Height));
										cj=(int)(h-(g.MeasureString(sprint,DescFont).Width/2));
										Matrix mm=new Matrix(1,0,0,1,1,1);
										mm.RotateAt(270,new Point(ci,cj-scrollOffset));
										Matrix mx=g.Transform;
										g.Transform=mm;

										using (SolidBrush sb=new SolidBrush(DescColor)) g.DrawString(sprint,DescFont,sb,ci-(g.MeasureString(sprint,DescFont).Width),(cj-scrollOffset-(g.MeasureString(sprint,DescFont).Height)/2));
										g.Transform=mx;
										mm.Dispose(); mx.Dispose();
										hasDrawn=true;
									}
								}
								
								if (!hasDrawn)
								{
									if (orientation==VERTICAL)
									{
										//slit it here
										string[]ss=splitLabel(sprint);
										//check if it has multiline using \n or wordwrap
										int wl=(int)g.MeasureString(ss[0],DescFont).Width;
										int hl=(int)g.MeasureString(ss[0],DescFont).Height;
						
										int ci=0;
										if (rightAxis)
											ci=axisPosition+d+1;
										else
											ci=x+width-d-wl;
										int cj=h;
										if (cj-scrollOffset>=y && cj-scrollOffset<=visibleLength+y)
										{
											using (SolidBrush sb=new SolidBrush(DescColor)) g.DrawString(ss[0],DescFont,sb,ci,cj-scrollOffset);
											for (int kii=1;kii<ss.GetLength(0);kii++)
											{
												wl=(int)g.MeasureString(ss[kii],DescFont).Width;
												if (rightAxis)
													ci=axisPosition+d+1;
												else
													ci=x+width-d-wl;
												if (cj-scrollOffset>=y && cj-scrollOffset<=visibleLength+y)
													using (SolidBrush sb=new SolidBrush(DescColor)) g.DrawString(ss[kii],DescFont,sb,ci,cj-scrollOffset+(hl)*kii);
											}
										}
									}else
									{
										//slit it here
										string[]ss=splitLabel(sprint);
										//check if it has multiline using \n or wordwrap
										int wl=(int)g.MeasureString(ss[0],DescFont).Width;
										int hl=(int)g.MeasureString(ss[0],DescFont).Height;
										int ci=h-wl/2;
										int cj=axisPosition+d;
										if (xscaleOnTop)
											cj=cj-a.visibleLength-(ss.GetLength(0)*hl)-hl-bigTickPixels;
										if (h-scrollOffset>=x && h-scrollOffset<=visibleLength+x)
										using (SolidBrush sb=new SolidBrush(DescColor)) g.DrawString(ss[0],DescFont,sb,ci-scrollOffset,cj);
										for (int kii=1;kii<ss.GetLength(0);kii++)
										{
											wl=(int)g.MeasureString(ss[kii],DescFont).Width;
											ci=h-wl/2;
										    if (h-scrollOffset>=x && h-scrollOffset<=visibleLength+x)
											using (SolidBrush sb=new SolidBrush(DescColor)) g.DrawString(ss[kii],DescFont,sb,ci-scrollOffset,cj+(hl)*kii);
										}
									}
								}
							
							}
						}
					}
				}
				//next tick
				if (logarithmicIntervals && scale is LogScale)
				{
					// Log stepping from 0 would stay at 0, so it jumps to 1 first.
					if (u==0)
						u=1;
					u=u*((LogScale)scale).scaleBase;
				}
				else
				{
					u=u+t;
					//next tick, what dates
					if (useDates)
					{
						//Date format is units3 were 3 is number and unit is one of dmwyhns
						int ii=1;
						// The number after the unit letter is the step count, e.g. "m2" gives 2; a
						// bare "d" means 1.
						if (dateStep.Length>1)
							ii=Convert.ToInt16(dateStep.Substring(1));
						//days
						if (dateStep.ToLower().IndexOf("d")==0)
							dt=dt.AddDays(ii);
						//months
						if (dateStep.ToLower().IndexOf("m")==0)
							dt=dt.AddMonths(ii);
						//weeks
						if (dateStep.ToLower().IndexOf("w")==0)
							dt=dt.AddDays(ii*7);
						//years
						if (dateStep.ToLower().IndexOf("y")==0)
							dt=dt.AddYears(ii);
						//hours
						if (dateStep.ToLower().IndexOf("h")==0)
							dt=dt.AddHours(ii);
						//seconds
						if (dateStep.ToLower().IndexOf("s")==0)
							dt=dt.AddSeconds(ii);
						//minutes
						if (dateStep.ToLower().IndexOf("n")==0)
							dt=dt.AddMinutes(ii);
					}
				}
			}
		}
	}
}
