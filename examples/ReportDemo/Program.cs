using System;
using System.IO;
using System.Windows.Forms;
using SELTANIA.RReport;

// Loads demo.rep, fills it with 60 rows and a chart of their sums, and shows the report window.
// "ReportDemo.exe N" closes the window by itself after N seconds.
static class Program
{
    /// <summary>
    /// Windows Forms needs a single-threaded apartment.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        Report report = new Report();
        if (!report.importReport(Path.Combine(dir, "demo.rep"))) return;
        report.getAreaByName("Title").getItemByName("Date").setruntimeValue(DateTime.Now);
        report.prepare();
        RArea detail = report.getAreaByName("Detail");
        string sums = "";
        for (int i = 1; i <= 60; i++)
        {
            // Shades every other row.
            detail.setBackground(i % 2 == 0 ? System.Drawing.Color.FromArgb(221, 221, 221) : System.Drawing.Color.White);
            detail.getItemByName("Item").setruntimeValue("Item " + i + (i % 7 == 0 ? ", a longer text that wraps onto a second line" : ""));
            detail.getItemByName("Amount").setruntimeValue(i * 12.5);
            report.printArea(detail);
            // Each sum covers the ten amounts of rows i-9 to i: 12.5 × (10i − 45), so i = 10 gives
            // 687.5.
            if (i % 10 == 0) sums += (sums.Length > 0 ? "|" : "") + ((i * 10 - 45) * 12.5).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        RGraph chart = (RGraph)report.getAreaByName("Summary").getItemByName("Chart");
        // The data file name in the report is taken as relative to the program folder.
        chart.dataFile = Path.Combine(dir, chart.dataFile);
        chart.setruntimeValue(new string[,] { { "SERIE_DATA_1", sums } });
        report.endReport();
        RReportWindow win = new RReportWindow(report);
        if (args.Length > 0)
        {
            Timer t = new Timer();
            // Seconds to milliseconds; a non-numeric argument makes Int32.Parse throw.
            t.Interval = Int32.Parse(args[0]) * 1000;
            t.Tick += (s, e) => win.Hide();
            t.Start();
        }
        win.ShowNow();
    }
}
