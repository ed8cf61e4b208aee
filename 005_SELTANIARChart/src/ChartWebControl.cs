using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace SELTANIA.RChart
{
/// <summary>
/// Custom control that generates the chart image on the server and writes the image tag to the page.
/// </summary>
public class ChartWebControl:WebControl
{
	private string gifName="";
	private string fName="";
	private string localDir="";
	private string httpDir="";
	// Seeded apart, so controls made within the same clock tick pick different names.
	private Random rand=new Random(Guid.NewGuid().GetHashCode());
	private int imageRetainTime=30;

	public ChartWebControl() : base() {

		Width =new System.Web.UI.WebControls.Unit(400);
		Height =new System.Web.UI.WebControls.Unit(400);
	}

	private string paramsFile="";


/// <summary>
/// Parameters file
/// </summary>
	[
		System.ComponentModel.Category("Data"),
		System.ComponentModel.Description("Parameters file")
	]
	public string paramFile
	{
		get { return paramsFile; }
		set { paramsFile=value; }
	}

	private ChartLoader loader =new ChartLoader();
/// <summary>
/// Use his method if you want to access a chart not compiled from a parameters file. You will have to create a
/// ChartLoader object yourself if you want to reuse an existing chart. To build a chart compiled from a 
/// parameter file: 
/// <code>
///	SELTANIA.RChart.ChartLoader loader=new SELTANIA.RChart.ChartLoader();
///	loader.loadFromFile("database/chart_10.rchart",true);
///	SELTANIA.RChart.Chart chart=loader.buildChart();
/// </code>
/// </summary>
/// <returns>Chart</returns>
	public Chart getChart() {
		return loader.gChart;
	}
/// <summary>
/// Contains all chart parameters.
/// </summary>
/// <returns>ChartLoader</returns>
	public ChartLoader getChartLoader() {
		return loader;
	}
	public void setChartLoader(ChartLoader l) {
		loader=l;
	}
/// <summary>
/// Current image file name.
/// </summary>
	[
		System.ComponentModel.Category("Misc"),
		System.ComponentModel.Description("Current image file")
	]
	public string ImageFile
	{
		 get { return gifName; }
	}

/// <summary>
/// Image directory in HTML code.
/// Replace any local file system directories with an HTML directory when the image if referenced.
/// </summary>
	[
		System.ComponentModel.Category("Misc"),
		System.ComponentModel.Description("Image directory in HTML code")
	]
	public string ImageHTMLPrefix
	{
	    get { return httpDir; }
	    set { httpDir=value; }
	}

/// <summary>
/// Number of minutes an image file should remain in the local directory. It delets the files to keep the
/// local directory clean.
/// </summary>
	[
		System.ComponentModel.Category("Misc"),
		System.ComponentModel.Description("Delete gif file on server after X minutes")
	]
	public int ImageRetainTime
	{
		get { return imageRetainTime; }
		set { imageRetainTime=value; }
	}
	string[] parameters=new String[0];

	string mapName="CHARTMAP";

/// <summary>
/// Name of the image HTML map command.
/// </summary>
	[
		System.ComponentModel.Category("Misc"),
		System.ComponentModel.Description("Name of the map")
	]
	public string MapName
	{
		get { return mapName; }
		set { mapName=value; }
	}

/// <summary>
/// Local path of the image file.
/// </summary>
	[
		System.ComponentModel.Category("Misc"),
		System.ComponentModel.Description("Local image directory")
	]
	public string LocalImageDirectory
	{
	    get { return localDir; }
	    set { localDir=value; }
	}

/// <summary>
/// For debugging purpose only.
/// <param name="s">Text to be dumped.</param>
/// </summary>
	private void dump(string s) {
		FileStream f=new FileStream(Path.Combine(Path.GetTempPath(),"log.txt"),FileMode.Append);
		for (int i=0;i<s.Length;i++) f.WriteByte((byte) s[i]);
		f.Close();
	}



	protected override void Render(HtmlTextWriter writer)
	{
		string p=""; // the image path
		// The file name from the last render is reused only if that file still exists; otherwise a
		// new random name from seltania0.gif to seltania99999.gif is picked.
		if (fName.CompareTo("")!=0) {
			FileInfo f=new FileInfo(fName);
			if (!f.Exists) fName="";
		}
		removeOldGifs();
		if (fName.CompareTo("")==0) gifName="seltania"+rand.Next(100000)+".gif";
		fName=gifName;
		// The file is written to localDir when set, otherwise relative to the process working
		// directory, which is also where removeOldGifs looks.
		if (localDir.CompareTo("")!=0) fName=localDir+"\\"+fName;
		FileInfo g=new System.IO.FileInfo(fName);
		// Parameters are loaded from the file when one is set, otherwise demo defaults are used.
		// Each entry of parameters in name=value form then overrides a parameter; entries without
		// '=' or with it at the start are skipped.
		if (paramsFile.Length>0) loader.loadFromFile(paramsFile,true);
		else defaultParameters(loader);
		if (parameters!=null) {
			for (int i=0;i<parameters.GetLength(0);i++) {
				int j=parameters[i].IndexOf("=");
				if (j>0)
					loader.setParameter(parameters[i].Substring(0,j),parameters[i].Substring(j+1));
			}
		}

		Chart c=loader.buildChart();
		// The image takes the control's Width and Height as pixels (400 by 400 by default); Unit
		// types other than pixels are not converted.
		c.setSize((int)Width.Value,(int)Height.Value);
		Console.WriteLine(g.FullName);
		c.saveToFile(g.FullName,"GIF");
		p=g.FullName;
		// With a prefix, the tag points at prefix plus the bare file name, so the prefix must end
		// in a separator; without a prefix the tag holds the local server path.
		if (httpDir.CompareTo("")!=0)
			p=httpDir+gifName;
		// writing image tag
		string s="<img src=\""+p+"\" ";
		if (mapName.Length>0) 
			s=s+" USEMAP=\""+"#"+mapName+"\"";
		s=s+" border=0 />";
		writer.Write(s);
	}


/// <summary>
/// Remove the old gif file stored in the local directory.
/// </summary>
	private void removeOldGifs() {
		string [] arr;
		string s=System.Environment.CurrentDirectory;
		if (localDir.CompareTo("")!=0)
			s=localDir;
		arr=System.IO.Directory.GetFiles(s,"seltania*.gif");
		for (int i=0;i<arr.GetLength(0);i++) {
			FileInfo f=new System.IO.FileInfo(arr[i]);
			DateTime now=DateTime.Now;
			// Files older than the retain time are deleted.
			if (now.Subtract(f.LastWriteTime.AddMinutes(imageRetainTime)).TotalMinutes>0) System.IO.File.Delete(arr[i]);
		}
	}

	internal static void defaultParameters(SELTANIA.RChart.ChartLoader l) {
			l.setParameter("TITLECHART","Default chart");
			l.setParameter("XLABEL","Month");
			l.setParameter("YLABEL","Million $");
			l.setParameter("XSCALE_MIN","0");
			l.setParameter("XSCALE_MAX","5.5");
			l.setParameter("YSCALE_MIN","-15");
			l.setParameter("BIG_TICK_INTERVALX","1");
			l.setParameter("BIG_TICK_INTERVALY","10");
			l.setParameter("XAXIS_LABELS","June|July|Aug.|Sept.|Oct.|Nov.|Dec.");
			l.setParameter("CERO_XAXIS","LINE");		
			l.setParameter("YAXIS_INTEGER","TRUE");		
			l.setParameter("SERIE_1","Products");
			l.setParameter("SERIE_2","Services");
			l.setParameter("SERIE_TYPE_1","BAR");
			l.setParameter("SERIE_TYPE_2","BAR");
			l.setParameter("SERIE_FONT_1","Arial|PLAIN|8");
			l.setParameter("SERIE_FONT_2","Arial|PLAIN|8");
			l.setParameter("SERIE_DATA_2","-10|41|48|39|36");
			l.setParameter("SERIE_BORDER_TYPE_1","RAISED");
			l.setParameter("SERIE_BORDER_TYPE_2","RAISED");
			l.setParameter("SERIE_BAR_STYLE_1","ff00");
			l.setParameter("SERIE_BAR_STYLE_2","ff");
			l.setParameter("BARCHART_BARSPACE","1");
			l.setParameter("LEFT_MARGIN","0.15");
			l.setParameter("CHART_FILL","ffcc00");
			l.setParameter("SERIE_NEGATIVE_STYLE_2","RED");		
			l.setParameter("YLABEL_VERTICAL","TRUE");		
			l.setParameter("SERIE_DATA_1","12|43|50|45|30");
			l.setParameter("SERIE_TIPS_1","12|43|50|45|30");
			l.setParameter("CHART_SHOW_TIPS","true");
	}
}

}
