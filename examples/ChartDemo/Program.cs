using System;
using System.IO;
using System.Windows.Forms;
using SELTANIA.RChart;

namespace ChartDemo
{
	/// <summary>
	/// A window with a ChartControl showing demo.rchart: tips under the mouse, a click shown in the
	/// title bar, zoom buttons and a scroll bar. An optional argument closes it after that many
	/// seconds.
	/// </summary>
	class DemoForm : Form, EventListener
	{
		ChartControl chart = new ChartControl();

		public DemoForm(string file)
		{
			Text = "SELTANIA RChart demo";
			Width = 720;
			Height = 480;
			chart.eventListener = this;
			chart.getChartLoader().loadFromFile(file, true);
			// Built before it is sized, so that its first layout leaves room for the scroll bar
			// and the zoom buttons.
			chart.buildChart();
			chart.Dock = DockStyle.Fill;
			Controls.Add(chart);
		}

		public void userClick(string serie, int point)
		{
			Text = "Clicked: " + serie + ", point " + (point + 1);
		}

		[STAThread]
		static void Main(string[] args)
		{
			// The zoom buttons read plus.bmp and minus.bmp from the working directory.
			Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
			DemoForm f = new DemoForm("demo.rchart");
			if (args.Length > 0)
			{
				Timer t = new Timer();
				t.Interval = int.Parse(args[0]) * 1000;
				t.Tick += (a, e) => f.Close();
				t.Start();
			}
			Application.Run(f);
		}
	}
}
