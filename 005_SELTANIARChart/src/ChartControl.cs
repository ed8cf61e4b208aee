/*
 * Hosts a Chart in a Windows Forms control and can add scrollbars and a zoom bar around it. The
 * chart comes either from buildChart, which builds it through the ChartLoader and reads zoom
 * limits from its parameters, or from setChart. Every paint goes through checkResize, which scales
 * the virtual area by currentZoom and refits the chart and scrollbars whenever the size or zoom
 * has changed. The scroll and zoom handlers only update offsets or currentZoom and then call
 * Refresh. Mouse moves update the chart's selection and redraw tips through paintUserExit, and
 * clicks are passed on to eventListener.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Web;

namespace SELTANIA.RChart
{
/// <summary>
/// Windows Forms control that displays a chart.
/// </summary>
public class ChartControl:Control,ChartListener,EventListener
{
	Chart chart = null;
	ChartLoader loader = new ChartLoader();
	public EventListener eventListener = null;
	/// <summary>
	/// Last cursor position that passed the movement threshold in OnMouseMove; later moves are
	/// measured against it.
	/// </summary>
	int last_x = 0;
	int last_y = 0;
	/// <summary>
	/// Size and zoom seen by the last checkResize; a mismatch with the current values makes it
	/// refit the chart, and resetChart zeroes them to force that.
	/// </summary>
	int lastwidth = 0;
	int lastheight = 0;
	int lastzoom = 0;
	/// <summary>
	/// Selected point and serie at the last check, so OnMouseMove can tell when the selection
	/// changed.
	/// </summary>
	int lastpoint = -1;
	string lastser = "";
	VScrollBar vscrollbar = new VScrollBar();
	HScrollBar hscrollbar = new HScrollBar();
	public bool allowZoom = true;
	public int maxZoom = 200;
	public int minZoom = 50;
	public int currentZoom = 100;
	public int zoomIncrement = 25;
	/// <summary>
	/// Virtual size at 100% zoom, captured by linkControlPanels; a value not above 0 leaves that
	/// direction without scrolling.
	/// </summary>
	private int maxVirtualHeight = -1;
	private int maxVirtualWidth = -1;
	private System.Windows.Forms.Button zoomInButton = new System.Windows.Forms.Button();
	private System.Windows.Forms.Button zoomOutButton = new System.Windows.Forms.Button();
	private System.Windows.Forms.Label zoomValue =  new System.Windows.Forms.Label();
	private System.Windows.Forms.Panel bottompanel = new System.Windows.Forms.Panel();
	
	public ChartControl()
	{
		buildInnerPanel();
	}

	private void buildInnerPanel() {
		vscrollbar.Dock=System.Windows.Forms.DockStyle.Right;
		hscrollbar.Dock=System.Windows.Forms.DockStyle.Bottom;
		// The requested offset is kept inside the virtual area: for virtualHeight 1000 and a
		// visible height of 400, NewValue 700 gives 1000-400=600, and a negative result becomes 0.
		vscrollbar.Scroll+=new ScrollEventHandler((a,e)=>
		{
			int off=0;
            if (e.NewValue+chart.getSize().Height<chart.virtualHeight)
				off=e.NewValue;
			else
				off=chart.virtualHeight-chart.getSize().Height;
			if (off<0) off=0;
			chart.offsetY=off;
			// The first plotter is read without a check, so the chart needs at least one plotter
			// here; 3D bar and line plotters get a full repaint after scrolling.
			if (chart.Plotters[0] is BarPlotter3D) chart.repaintAll=true;
			if (chart.Plotters[0] is LinePlotter3D) chart.repaintAll=true;
			Refresh();
		});
		vscrollbar.ValueChanged+=new EventHandler((a,e)=>
		{
		});
		// Same clamping as the vertical handler, applied to offsetX against virtualWidth.
		hscrollbar.Scroll+=new ScrollEventHandler((a,e)=>
		{
			int off=0;
            if (e.NewValue+chart.getSize().Width<chart.virtualWidth)
				off=e.NewValue;
			else
				off=chart.virtualWidth-chart.getSize().Width;
			if (off<0) off=0;
			chart.offsetX=off;			
			if (chart.Plotters[0] is LinePlotter3D) chart.repaintAll=true;
			if (chart.Plotters[0] is BarPlotter3D) chart.repaintAll=true;
			Refresh();
		});
		hscrollbar.ValueChanged+=new EventHandler((a,e)=>
		{
		});
  			
		// add zoom buttons
		zoomInButton.Size = new System.Drawing.Size(16,16);  
  		zoomInButton.Location = new System.Drawing.Point(0,0);
		// The icons are read from the working directory; a missing file is only logged and the
		// button stays without an image.
		System.IO.FileInfo f = new System.IO.FileInfo("plus.bmp");
		if (!f.Exists) Console.WriteLine("plus.bmp cannot be found");
		else zoomInButton.Image=Image.FromFile("plus.bmp");
		zoomInButton.Click+=new System.EventHandler((a,e)=>{
			// Zoom steps up but never past maxZoom: at 175 with increment 25 and max 200 the sum
			// is not below 200, so it becomes 200. Refresh leads to OnPaint, where checkResize
			// sees the changed zoom.
			if (currentZoom+zoomIncrement<maxZoom) currentZoom+=zoomIncrement;
			else currentZoom=maxZoom;
			this.Refresh();
		});
		
		// add zoom buttons
		zoomOutButton.Size = new System.Drawing.Size(16,16);  
  		zoomOutButton.Location = new System.Drawing.Point(17,0);
		f = new System.IO.FileInfo("minus.bmp");
		if (!f.Exists) Console.WriteLine("minus.bmp cannot be found");
		else zoomOutButton.Image=Image.FromFile("minus.bmp");
		zoomOutButton.Click+=new System.EventHandler((a,e)=>{
			// Mirror of zoom in, bounded below by minZoom.
			if (currentZoom-zoomIncrement>minZoom) currentZoom-=zoomIncrement;
			else currentZoom=minZoom;
			this.Refresh();
		});

		// add zoom buttons
		zoomValue.Size = new System.Drawing.Size(100,16);  
		zoomValue.Text = "100 %";
  		zoomValue.Location = new System.Drawing.Point(33,0);
		
		// add zoom buttons
		bottompanel.Size = new System.Drawing.Size(16,16);  
		// The panel is only built here; linkControlPanels adds it to the control when zooming is
		// allowed.
		bottompanel.Dock = System.Windows.Forms.DockStyle.Bottom;
		bottompanel.Controls.Add(zoomInButton);
		bottompanel.Controls.Add(zoomOutButton);
		bottompanel.Controls.Add(zoomValue);
		
		// background color
		this.BackColor=Color.White;
		
	}


	/// <summary>
	/// There is no call to the base, so no background fill runs and the visible content is only
	/// what chart.paint draws.
	/// </summary>
	protected override void OnPaintBackground(PaintEventArgs pevent) {
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		// checkResize must run before painting so that size, zoom and virtual area match the
		// current control before chart.paint uses them. Before buildChart or setChart there is no
		// chart.
		if (chart==null) return;
		checkResize();
		chart.paint(e.Graphics);
	}

	private void checkResize() {
		// Set on every paint, so the chart is drawn in full each time, not just after a resize.
		chart.repaintAll=true;
		if (lastwidth!=this.Width || lastheight!=this.Height || lastzoom!=currentZoom)
		{
 			// The chart first takes the whole control size; when scrolling is on, it is set again
 			// to the area left beside the scrollbars and the zoom panel.
 			chart.setSize(this.Width,this.Height);
			lastwidth=this.Width;
			lastheight=this.Height;
			lastzoom=currentZoom;
			if (chart.withScroll) 
			{
				if (this.allowZoom) 
				{
					zoomValue.Text=""+currentZoom+"%";
					// Virtual sizes scale from the 100% values: maxVirtualHeight 800 at zoom 150
					// gives 1200.
					if (maxVirtualHeight>0) 
						chart.virtualHeight=(maxVirtualHeight*currentZoom)/100;
					else
						chart.virtualHeight=0;
					if (maxVirtualWidth>0) 
						chart.virtualWidth=(maxVirtualWidth*currentZoom)/100;
					else
						chart.virtualWidth=0;
				}
				// The visible chart area is the control size plus one, minus the vertical
				// scrollbar width when scrolling vertically, the horizontal scrollbar height when
				// scrolling horizontally, and the zoom panel height when zoom is allowed.
				int w=1+base.Size.Width;
				if (maxVirtualHeight>0) w-=vscrollbar.Width;
				int h=1+base.Size.Height;
				if (maxVirtualWidth>0) h-=hscrollbar.Height;
				if (this.allowZoom) h-=bottompanel.Height;
				chart.repaintAll=true;
				// fillVirtual runs with the new virtual size before setSize fixes the visible
				// size, and reinitChartParams then fits the scrollbars and offsets to both.
				chart.fillVirtual();
				chart.setSize(w,h);
				reinitChartParams();
			}
		}
	}

	public Chart getChart() {
		return chart;
	}
	public void setChart(Chart c) {
		removeControlPanels();
		chart=c;
		// Scrollbars and the zoom panel are attached only when the chart brings a virtual size;
		// resetChart then makes the next paint refit it.
		if (c.virtualWidth>0 || c.virtualHeight>0) 
		{
			linkControlPanels();
		}
		resetChart();
	}
	public ChartLoader getChartLoader() {
		return loader;
	}
	private void resetChart() {
        lastwidth=0;
        lastheight=0;
        lastzoom=0;
	}
	public Chart buildChart() {
		resetChart();
		removeControlPanels();
		chart = loader.buildChart();
		// Zoom is allowed unless CHART_ALLOW_ZOOM, upper-cased, differs from TRUE. Each zoom limit
		// is replaced only when its parameter is non-empty; otherwise the field keeps its current
		// value.
		this.allowZoom=loader.getParameter("CHART_ALLOW_ZOOM","TRUE").ToUpper().CompareTo("TRUE")==0;
		bool r=false;
		if (loader.getParameter("CHART_MAX_ZOOM","").Length>0) maxZoom=loader.getIntParam("CHART_MAX_ZOOM",200,ref r);
		if (loader.getParameter("CHART_MIN_ZOOM","").Length>0) minZoom=loader.getIntParam("CHART_MIN_ZOOM",50,ref r);
		if (loader.getParameter("CHART_ZOOM_INC","").Length>0) zoomIncrement=loader.getIntParam("CHART_ZOOM_INC",250,ref r);
		// The listener is set before checkResize so paintUserExit can draw tips on this chart.
		chart.setChartListener(this);
		checkResize();
		// Scrollbars and the zoom panel are linked only for interactive charts.
		if (loader.interactive) linkControlPanels();
		return chart;
	}
	private void linkControlPanels() {
		removeControlPanels();
		// withScroll is forced on so that checkResize scales the virtual area and reserves room
		// for the scrollbars.
		chart.withScroll=true;
		// The chart's virtual size is captured here as the 100% size that checkResize scales by the
		// zoom factor.
		maxVirtualHeight=chart.virtualHeight;
		maxVirtualWidth=chart.virtualWidth;
		// Each scrollbar is added only for a direction that has a virtual size, and the zoom panel
		// only when zoom is allowed.
		if (maxVirtualWidth>0) this.Controls.Add(hscrollbar);			
		if (maxVirtualHeight>0) this.Controls.Add(vscrollbar);
		if (this.allowZoom) this.Controls.Add(bottompanel);
		// The bottom offset set next is maxVirtualHeight minus the visible height, for example
		// 1000-400=600.
		reinitChartParams();
		// go to the bottom of the scroll
		if (maxVirtualHeight>0) chart.offsetY=maxVirtualHeight-chart.getSize().Height;
		else chart.offsetY=0;
	}

	

	private void removeControlPanels() {
		// remove the scrollbars and panel buttons
		if (this.Controls.Contains(vscrollbar)) this.Controls.Remove(vscrollbar);
		if (this.Controls.Contains(hscrollbar)) this.Controls.Remove(hscrollbar);		
		if (this.Controls.Contains(bottompanel)) this.Controls.Remove(bottompanel);		
	}


		/// <summary>
		/// Recieves notification from Chart when the actor needs to draw some special stuff.
		/// After build chart, an event is fired notifiying all the actors that the Graphics object have been created.
		/// The ChartListener interface can implement the code for paint a certain actor to show some
		/// special stuff before the entire Graphics object is shown.
		/// </summary>
		/// <param name="c">Chart object.</param>
		/// <param name="g">Graphics object.</param>
		public  void paintUserExit(Chart c, Graphics g)
		{
			// A tip is drawn only for a selected point of a serie whose name is in pSeriesNames
			// and whose tip list at the same index has an entry for that point.
			if (loader.showTips && c.selectedSerie.Length>0 && c.selectedSeriePoint>=0) {
				for (int i=0;i<loader.pSeriesNames.GetLength(0);i++) 
					if (loader.pSeriesNames[i]!=null && loader.pSeriesNames[i].CompareTo(c.selectedSerie)==0 &&
						loader.tips.GetLength(0)>i &&
						loader.tips[i]!=null &&
						loader.tips[i].size()>c.selectedSeriePoint
						) {
						// The tip text is split by ChartLoader.convertList at the two-character
						// separator backslash-n, giving one line per part.
						string[] arr=ChartLoader.convertList((string) loader.tips[i].elementAt(c.selectedSeriePoint),"\\n");
						// Each line is as tall as X plus 4 pixels, and the box is as wide as the
						// widest line plus 4. The box sits above the cursor: for h 17 and three
						// lines it spans currentY-51 to currentY, and line j is drawn at
						// currentY+2-17*(3-j).
						int h=(int) g.MeasureString("X",loader.tipFont).Height+4;
						int w=4;
						if (arr!=null) {
						for (int j=0;j<arr.GetLength(0);j++)
							if (g.MeasureString(arr[j],loader.tipFont).Width+4>w) w=(int) g.MeasureString(arr[j],loader.tipFont).Width+4;
						using (System.Drawing.SolidBrush b=new System.Drawing.SolidBrush(loader.tipColor)) g.FillRectangle(b,new System.Drawing.Rectangle(c.currentX,c.currentY-h*arr.GetLength(0),w,h*arr.GetLength(0)));
						using (System.Drawing.Pen p=new System.Drawing.Pen(loader.tipFontColor)) g.DrawRectangle(p,new System.Drawing.Rectangle(c.currentX,c.currentY-h*arr.GetLength(0),w,h*arr.GetLength(0)));
						for (int j=0;j<arr.GetLength(0);j++)
						using (System.Drawing.SolidBrush b=new System.Drawing.SolidBrush(loader.tipFontColor))
						g.DrawString(arr[j],loader.tipFont,b,
							c.currentX+2,
							c.currentY+2-h*(arr.GetLength(0)-j)); 
						}
						// Returning at the first matching serie means the position label below is
						// not drawn while a tip is shown.
						return;
					}
			}
			// Otherwise, with showPosition on and currentX and currentY both above 0, the Y value
			// under the cursor, truncated to an integer, is shown in a one-line box above the
			// cursor.
			if (loader.showPosition && c.currentX>0 && c.currentY>0) {
				string s=""+(int) c.currentValueY;
				int h=(int) g.MeasureString("X",loader.tipFont).Height+4;
				int w=(int) g.MeasureString(s,loader.tipFont).Width+4;
				using (System.Drawing.SolidBrush b=new System.Drawing.SolidBrush(loader.tipColor)) g.FillRectangle(b,new System.Drawing.Rectangle(c.currentX,c.currentY-h,w,h));
				using (System.Drawing.Pen p=new System.Drawing.Pen(loader.tipFontColor)) g.DrawRectangle(p,new System.Drawing.Rectangle(c.currentX,c.currentY-h,w,h));
				  
				using (System.Drawing.SolidBrush b=new System.Drawing.SolidBrush(loader.tipFontColor))
				g.DrawString(s,loader.tipFont,
					b,
					c.currentX+2,
					c.currentY+2-h); 
			}
					
		}

		protected override void OnMouseMove(MouseEventArgs e) 
		{
			base.OnMouseMove (e);
			if (chart==null) return;
			// The lines below read currentX, currentY and the selection from the chart after
			// chart.mouseMoved has been given the cursor position.
			chart.mouseMoved(e.X,e.Y);
			if (loader.activateHtmlLinks || loader.triggerEvents)
				if (chart.selectedSerie.Length>0) 
					Cursor=System.Windows.Forms.Cursors.Hand;
				else
					Cursor=System.Windows.Forms.Cursors.Default;
			// Moves of 2 pixels or less on both axes are ignored. Past that, the control redraws
			// when showPosition is on, or when the selected point or serie has changed and
			// showTips is on.
			if (System.Math.Abs(chart.currentX-last_x)>2 || 
				System.Math.Abs(chart.currentY-last_y)>2)
			{
				last_x=chart.currentX;
				last_y=chart.currentY;
				if (loader.showPosition || lastpoint!=chart.selectedSeriePoint ||
					lastser.CompareTo(chart.selectedSerie)!=0) 
					if (loader.showPosition || loader.showTips)
					Refresh();
				// The remembered selection is updated only on moves past the threshold.
				lastpoint=chart.selectedSeriePoint;
				lastser=chart.selectedSerie;
			}

		}

		/// <summary>
		/// The control does not act on click notifications itself; OnMouseDown passes clicks on to
		/// eventListener.
		/// </summary>
		public void userClick(string serie,int point) {
		}

		protected override void OnMouseDown(MouseEventArgs e) 
		{
			base.OnMouseDown (e);
			// The selection is taken from loader.gChart, the chart the loader built, not from the
			// chart field.
			if (loader.triggerEvents && eventListener!=null && loader.gChart.selectedSerie.Length>0)
				 eventListener.userClick(loader.gChart.selectedSerie,loader.gChart.selectedSeriePoint);
		}

		private void reinitChartParams() {
            // The scrollbar range runs from 0 to the virtual size, with a small step of 20% and a
            // large step of 75% of the visible size, for example 80 and 300 for 400 pixels. The
            // offset is clamped to 0..virtual-visible before it becomes Value, because
            // ScrollBar.Value must lie between Minimum and Maximum; when the virtual area is
            // smaller than the view, the offset ends at 0.
            if (chart.virtualWidth>0) {
                int w=chart.getSize().Width;
                hscrollbar.Minimum = 0 ;
                hscrollbar.Maximum = chart.virtualWidth;
                hscrollbar.SmallChange = (int) (chart.getSize().Width * 0.2);
                hscrollbar.LargeChange = (int) (chart.getSize().Width * 0.75);
                if (chart.offsetX>(chart.virtualWidth-w))
					chart.offsetX=chart.virtualWidth-w;
				if (chart.offsetX<0)
					chart.offsetX=0;
				if (chart.offsetX>(chart.virtualWidth-w))
					chart.offsetX=0;
				hscrollbar.Value = chart.offsetX;
				chart.withScroll = true;
            }
            // The vertical scrollbar is set up the same way from virtualHeight and offsetY.
            if (chart.virtualHeight>0) {
                int h=chart.getSize().Height;
                vscrollbar.Minimum = 0 ;
                vscrollbar.Maximum = chart.virtualHeight;
                vscrollbar.SmallChange = (int) (chart.getSize().Height * 0.2);
                vscrollbar.LargeChange = (int) (chart.getSize().Height * 0.75);
				if (chart.offsetY>(chart.virtualHeight-h))
					chart.offsetY=chart.virtualHeight-h;
				if (chart.offsetY<0)
					chart.offsetY=0;
				if (chart.offsetY>(chart.virtualHeight-h))
					chart.offsetY=0;
				vscrollbar.Value = chart.offsetY;
				chart.withScroll = true;
            }
		}

}
}
