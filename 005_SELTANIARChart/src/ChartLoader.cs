using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace SELTANIA.RChart
{
	/// <summary>
	/// Builds a chart from its parameters: KEY=VALUE lines of a definition file (a path or a
	/// file:// URL), or set one by one. Serie n (1, 2, ... without a gap) has SERIE_n (name),
	/// SERIE_TYPE_n (BAR, BAR3D, LINE, MAXMIN, LINE3D, PIE, RADAR) and SERIE_DATA_n, or SERIE_SQL_n
	/// read through ODBC_CONNECTION. Lists are split on "|"; numbers use a decimal point; colours
	/// are names or hexadecimal RRGGBB; fonts are family|style|size; line styles
	/// width|colour|NORMAL, DASHED or DOTS (or NONE); fills a colour or colour|colour|HORIZONTAL or
	/// VERTICAL (a gradient). The other keys are in the tables below.
	/// </summary>
	public class ChartLoader
	{
		public Chart gChart = null;
		public bool interactive = false, showTips = false, showPosition = false, activateHtmlLinks = false, triggerEvents = false;
		/// <summary>
		/// Names, tips and links of the series, by serie number less one.
		/// </summary>
		public string[] pSeriesNames = new string[0];
		public Vector[] tips = new Vector[0];
		public Vector[] links = new Vector[0];
		public Font tipFont = new Font(new FontFamily("Arial"), 9);
		public Color tipColor = Color.LightYellow, tipFontColor = Color.Black;

		Hashtable pars = new Hashtable();
		Hashtable sqlPars = new Hashtable();
		ArrayList built = new ArrayList();
		static Color[] palette = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Cyan, Color.Brown, Color.Gray };

		// KEY:field pairs; # stands for X, Y or Y2 (axes, scales) or the serie number.
		static string[] chartKeys = { "LEFT_MARGIN:leftMargin", "RIGHT_MARGIN:rightMargin", "TOP_MARGIN:topMargin", "BOTTOM_MARGIN:bottomMargin", "CHART_FILL:back" };
		static string[] loaderKeys = { "CHART_INTERACTIVE:interactive", "CHART_SHOW_TIPS:showTips", "CHART_SHOW_POSITION:showPosition",
			"CHART_HTML_LINKS:activateHtmlLinks", "CHART_TRIGGER_EVENTS:triggerEvents", "CHART_TIP_FONT:tipFont", "CHART_TIP_COLOR:tipColor",
			"CHART_TIP_FONT_COLOR:tipFontColor" };
		static string[] scaleKeys = { "#SCALE_MIN:min", "#SCALE_MAX:max", "#SCALE_EXACT_MIN:exactMinValue", "#SCALE_EXACT_MAX:exactMaxValue",
			"#SCALE_PREFERRED:preferred_MaxMin_values", "#SCALE_BASE:scaleBase" };
		static string[] axisKeys = { "CERO_#AXIS:ceroAxis", "#AXIS_INTEGER:IntegerScale", "#AXIS_LABELS:tickLabels", "TICK_INTERVAL#:scaleTickInterval",
			"BIG_TICK_INTERVAL#:bigTickInterval", "#AXIS_BIG_TICK_LIST:bigTickIntervalList", "#AXIS_TICKS:autoNumberOfTicks",
			"#AXIS_PREFERRED_TICKS:ticks_preferred_Interval", "#AXIS_GRID:gridStyle", "#AXIS_BIG_GRID:bigTicksGrid", "#AXIS_FORMAT:scaleLabelFormat",
			"#AXIS_LOG_INTERVALS:logarithmicIntervals", "#AXIS_TICK_AT_BASE:tickAtBase", "#AXIS_START_BIG:startWithBigTick",
			"#AXIS_VERTICAL_LABELS:verticalLabels", "#AXIS_LABEL_LENGTH:tickLabelLength", "#AXIS_FONT:DescFont", "#AXIS_COLOR:DescColor",
			"#AXIS_STYLE:style", "#AXIS_CERO_STYLE:ceroAxisStyle", "#AXIS_TICK_PIXELS:tickPixels", "#AXIS_BIG_TICK_PIXELS:bigTickPixels",
			"#AXIS_ON_TOP:xscaleOnTop", "#AXIS_FRAME:axisFrame", "#AXIS_DATES:useDates", "#AXIS_DATE_START:initialDate",
			"#AXIS_DATE_STEP:dateStep", "#AXIS_DATE_FORMAT:dateLabelFormat" };
		static string[] plotterKeys = { "PLOT_FILL:back", "PLOT_IMAGE:backImage", "CHART_3D_DEPTH:depth",
			"BARCHART_VERTICAL:verticalBars", "BARCHART_CUMULATIVE:cumulative", "BARCHART_BARSPACE:interBarSpace", "BARCHART_BARWIDTH:barWidth",
			"BARCHART_GROUPSPACE:InterGroupSpace", "BARCHART_SUMMED_LABELS:summedLabels", "BARCHART_EVENT:eventChart", "BARCHART_BASE:barsBase",
			"BARCHART_AT_AXIS:barAtAxis", "BARCHART_FULL_DEPTH:fullDepth", "BARCHART_BACKWARDS:cumulativeBackwardsCompatible",
			"LINECHART_FIXED_LIMITS:fixedLimits", "LINECHART_BORDER:border", "LINECHART_LINESPACE:interLineSpace",
			"PIECHART_3D:effect3D", "PIECHART_LABEL_FORMAT:labelFormat", "PIECHART_LABEL_LINE:labelLine", "PIECHART_RADIUS:radiusModifier",
			"PIECHART_DRAW_RADIUS:drawRadius", "PIECHART_SPACE:space", "PIECHART_BORDER:border",
			"RADARCHART_FACTORS:factorNames", "RADARCHART_MINS:factorMins", "RADARCHART_MAXS:factorMaxs", "RADARCHART_CIRCLE:drawCircle",
			"RADARCHART_GRID:gridStyle", "RADARCHART_GRID_FONT:gridFont", "RADARCHART_GRID_COLOR:gridFontColor", "RADARCHART_FONT:factorFont",
			"RADARCHART_COLOR:factorColor", "RADARCHART_COLORS:factorColors", "RADARCHART_TICKS:ticks", "RADARCHART_FILL:backStyle",
			"RADARCHART_BORDER:border", "RADARCHART_RADIUS:radiusModifier", "RADARCHART_POINT_SCALE:pointColorScale",
			"RADARCHART_POINT_COLORS:pointColors" };
		static string[] serieKeys = { "SERIE_#:name", "SERIE_FORMAT_#:valueFormat", "SERIE_LABELS_#:dataLabels", "SERIE_SECOND_AXIS_#:secondYAxis",
			"SERIE_FONT_#:valueFont", "SERIE_FONT_COLOR_#:valueColor", "SERIE_BAR_STYLE_#:style", "SERIE_STYLE_#:style",
			"SERIE_BAR_STYLES_#:barStyles", "SERIE_NEGATIVE_STYLE_#:negativeStyle", "SERIE_BORDER_TYPE_#:borderType", "SERIE_BORDER_#:border",
			"SERIE_BORDER2_#:border2", "SERIE_NEGATIVE_BORDER_#:negativeborder", "SERIE_NEGATIVE_BORDER2_#:negativeborder2",
			"SERIE_FILL_#:fillStyle", "SERIE_POINT_#:drawPoint", "SERIE_POINT_COLOR_#:pointColor", "SERIE_ICON_#:icon",
			"SERIE_PERCENTAGES_#:drawPercentages", "SERIE_TEXT_DISTANCE_#:textDistanceToCenter", "SERIE_MAXMIN_STYLE_#:maxminStyle",
			"SERIE_LINE_END_#:drawLineEnd", "SERIE_BUBBLE_#:bubbleChart", "SERIE_FILL_BUBBLE_#:fillBubble",
			"SERIE_OPEN_CLOSE_WIDTH_#:openCloseWidth", "SERIE_POSITIVE_COLOR_#:positiveValueColor", "SERIE_NEGATIVE_COLOR_#:negativeValueColor" };

		/// <summary>
		/// Reads a definition file; with clear, the parameters set before are dropped first.
		/// Lines without "=" after the key are skipped; the value is the rest after the first "=".
		/// </summary>
		public void loadFromFile(string file, bool clear)
		{
			if (clear) pars.Clear();
			if (file.StartsWith("file://")) file = file.Substring(7);
			foreach (string line in File.ReadAllLines(file))
			{
				int j = line.IndexOf('=');
				if (j > 0) setParameter(line.Substring(0, j).Trim(), line.Substring(j + 1).Trim());
			}
		}

		public void setParameter(string key, string value) { pars[key] = value; }

		public string getParameter(string key, string defaultValue)
		{
			string v = (string)pars[key];
			return v == null ? defaultValue : v;
		}

		/// <summary>
		/// The integer value of key, or defaultValue; found tells whether the key held one.
		/// </summary>
		public int getIntParam(string key, int defaultValue, ref bool found)
		{
			int v;
			found = int.TryParse(getParameter(key, "").Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
			return found ? v : defaultValue;
		}

		/// <summary>
		/// A value for the @name markers of the SQL queries.
		/// </summary>
		public void setSQLParameter(string name, string value) { sqlPars[name] = value; }

		public static string[] convertList(string s, string separator)
		{
			if (s == null) return null;
			return s.Split(new string[] { separator }, StringSplitOptions.None);
		}

		public static Color convertColor(string s)
		{
			Color c = Color.FromName(s.Trim());
			if (c.IsKnownColor) return c;
			return Color.FromArgb(unchecked((int)0xFF000000) | Convert.ToInt32(s.Trim(), 16));
		}

		public static Font convertFont(string s)
		{
			string[] f = convertList(s, "|");
			string st = f.Length > 1 ? f[1].ToUpper() : "";
			FontStyle fs = (st.Contains("BOLD") ? FontStyle.Bold : FontStyle.Regular) | (st.Contains("ITALIC") ? FontStyle.Italic : FontStyle.Regular);
			return new Font(f[0].Trim(), f.Length > 2 ? (float)number(f[2]) : 10, fs);
		}

		static double number(string s) { return double.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture); }

		string p(string key) { return getParameter(key, ""); }

		bool has(string key) { return p(key).Length > 0; }

		/// <summary>
		/// A value converted to a field's type; an integer field also takes the name ending one of
		/// the type's constants (RAISED for BORDER_RAISED, LINE for CEROAXIS_LINE).
		/// </summary>
		static object convert(Type owner, Type t, string v)
		{
			string u = v.Trim().ToUpper();
			if (t.IsArray)
			{
				string[] f = convertList(v, "|");
				Array a = Array.CreateInstance(t.GetElementType(), f.Length);
				for (int i = 0; i < f.Length; i++) a.SetValue(convert(owner, t.GetElementType(), f[i]), i);
				return a;
			}
			if (t == typeof(bool)) return u == "TRUE";
			if (t == typeof(int))
			{
				foreach (FieldInfo c in owner.GetFields(BindingFlags.Public | BindingFlags.Static))
					if (c.FieldType == typeof(int) && c.Name.EndsWith("_" + u)) return c.GetValue(null);
				return (int)number(v);
			}
			if (t == typeof(double)) return number(v);
			if (t == typeof(Color)) return convertColor(v);
			if (t == typeof(Font)) return convertFont(v);
			if (t == typeof(Image)) return Image.FromFile(v.Trim());
			if (t == typeof(DateTime)) return DateTime.Parse(v, CultureInfo.InvariantCulture);
			string[] s = convertList(v, "|");
			if (t == typeof(LineStyle))
			{
				if (u == "NONE") return null;
				int type = s.Length < 3 ? LineStyle.LINE_NORMAL : s[2].Trim().ToUpper() == "DASHED" ? LineStyle.LINE_DASHED :
					s[2].Trim().ToUpper() == "DOTS" ? LineStyle.LINE_DOTS : LineStyle.LINE_NORMAL;
				return new LineStyle((int)number(s[0]), s.Length > 1 ? convertColor(s[1]) : Color.Black, type);
			}
			if (t == typeof(FillStyle))
			{
				FillStyle f = new FillStyle(convertColor(s[0]));
				if (s.Length > 2)
				{
					f.colorFrom = f.color;
					f.colorUntil = convertColor(s[1]);
					f.gradientType = s[2].Trim().ToUpper().StartsWith("V") ? FillStyle.GRADIENT_VERTICAL : FillStyle.GRADIENT_HORIZONTAL;
				}
				return f;
			}
			return v;
		}

		/// <summary>
		/// Sets the public fields of o named in the KEY:field pairs whose key is set, with # in the
		/// key replaced by id; fields o does not have are passed over.
		/// </summary>
		void apply(object o, string[] keys, string id)
		{
			foreach (string k in keys)
			{
				string key = k.Substring(0, k.IndexOf(':')).Replace("#", id);
				FieldInfo f = o.GetType().GetField(k.Substring(k.IndexOf(':') + 1));
				if (f != null && has(key)) f.SetValue(o, convert(o.GetType(), f.FieldType, p(key)));
			}
		}

		/// <summary>
		/// Values of a list; empty entries are null (gaps) or 0. An empty list (a query without rows) has no values.
		/// </summary>
		static RValue[] values(string s, bool gaps)
		{
			string[] f = s.Length == 0 ? new string[0] : convertList(s, "|");
			RValue[] r = new RValue[f.Length];
			for (int i = 0; i < f.Length; i++)
				r[i] = f[i].Trim().Length == 0 ? (gaps ? null : new RValue(0)) : new RValue(number(f[i]));
			return r;
		}

		/// <summary>
		/// Runs a one-column query on ODBC_CONNECTION and gives its values as a list. Each @name
		/// whose SQL parameter is set becomes a ? bound to the value.
		/// </summary>
		string query(string sql)
		{
			ArrayList vals = new ArrayList();
			sql = Regex.Replace(sql, @"@(\w+)", m =>
			{
				if (!sqlPars.ContainsKey(m.Groups[1].Value)) return m.Value;
				vals.Add(sqlPars[m.Groups[1].Value]);
				return "?";
			});
			ODBCSource src = new ODBCSource();
			src.parameters = vals.ToArray();
			if (!src.open(p("ODBC_CONNECTION"))) return "";
			string r = src.executeQuery(sql);
			src.close();
			return r;
		}

		Scale scale(string id)
		{
			Scale s = p(id + "SCALE_TYPE").Trim().ToUpper() == "LOG" ? new LogScale(0, 0) : new Scale(0, 0);
			apply(s, scaleKeys, id);
			return s;
		}

		Axis axis(int o, Scale s, string id)
		{
			Axis a = new Axis(o, s);
			apply(a, axisKeys, id);
			return a;
		}

		Plotter plotter(string kind)
		{
			Plotter pl = kind == "BAR" ? new BarPlotter() : kind == "BAR3D" ? new BarPlotter3D() : kind == "LINE3D" ? new LinePlotter3D() :
				kind == "PIE" ? new PiePlotter() : kind == "RADAR" ? (Plotter)new RadarPlotter() : new LinePlotter();
			if (kind.EndsWith("3D")) pl.depth = 20;
			if (pl is RadarPlotter)
			{
				RadarPlotter r = (RadarPlotter)pl;
				r.factorNames = new string[0];
				r.factorMins = r.factorMaxs = new double[0];
			}
			apply(pl, plotterKeys, "");
			return pl;
		}

		/// <summary>
		/// Serie n of the given type, with its data and options. Line types keep empty values as
		/// gaps, but the radar, which draws no gaps, takes them as 0; X values come from
		/// SERIE_DATAX_n or count from 0 (bars) or LineDataSerie.startingXValue.
		/// </summary>
		DataSerie serie(string type, int n)
		{
			string k = "_" + n;
			bool line = type.StartsWith("LINE") || type == "MAXMIN" || type == "RADAR";
			RValue[] y = values(has("SERIE_SQL" + k) ? query(p("SERIE_SQL" + k)) : p("SERIE_DATA" + k), line && type != "RADAR");
			RValue[] x = has("SERIE_DATAX" + k) ? values(p("SERIE_DATAX" + k), false) : new RValue[y.Length];
			for (int i = 0; i < x.Length; i++)
				if (x[i] == null) x[i] = new RValue(i + (line ? LineDataSerie.startingXValue : 0));
			Color c = palette[(n - 1) % palette.Length];
			DataSerie s;
			if (type == "PIE")
			{
				string[] st = convertList(p("SERIE_STYLES" + k), "|"), ex = convertList(p("SERIE_EXPLODE" + k), "|");
				FillStyle[] fs = new FillStyle[y.Length];
				bool[] together = new bool[y.Length];
				for (int i = 0; i < y.Length; i++)
				{
					fs[i] = st.Length > i && st[i].Trim().Length > 0 ? (FillStyle)convert(typeof(FillStyle), typeof(FillStyle), st[i]) : new FillStyle(palette[i % palette.Length]);
					together[i] = !(ex.Length > i && ex[i].Trim().ToUpper() == "TRUE");
				}
				s = new PieDataSerie(y, fs, together, has("SERIE_LABELS" + k) ? convertList(p("SERIE_LABELS" + k), "|") : null);
			}
			else if (line)
			{
				LineDataSerie l = type == "MAXMIN" ? new MaxMinDataSerie(x, y, null) : new LineDataSerie();
				if (l is MaxMinDataSerie)
				{
					MaxMinDataSerie m = (MaxMinDataSerie)l;
					m.setMaxMinValues(values(p("SERIE_MAX" + k), true), has("SERIE_MIN" + k) ? values(p("SERIE_MIN" + k), true) : null);
					if (has("SERIE_CLOSE" + k)) m.closedData.AddRange(values(p("SERIE_CLOSE" + k), true));
				}
				else
					for (int i = 0; i < y.Length; i++) l.addData(x[i], y[i]);
				l.style = new LineStyle(type == "RADAR" ? 2 : 1, c, LineStyle.LINE_NORMAL);
				s = l;
			}
			else
				s = new BarDataSerie(x, y, new FillStyle(c));
			apply(s, serieKeys, "" + n);
			return s;
		}

		public Chart buildChart() { return build(true, true); }

		/// <summary>
		/// Builds the chart from the parameters and keeps it in gChart. With controlSettings the
		/// settings of the Windows Forms control are read (CHART_INTERACTIVE, tips, position,
		/// events); with virtualSize the size to scroll in (CHART_VIRTUAL_WIDTH, _HEIGHT).
		/// </summary>
		public Chart build(bool controlSettings, bool virtualSize)
		{
			Chart c = new Chart();
			apply(c, chartKeys, "");
			if (virtualSize) apply(c, new string[] { "CHART_VIRTUAL_WIDTH:virtualWidth", "CHART_VIRTUAL_HEIGHT:virtualHeight" }, "");
			if (controlSettings) apply(this, loaderKeys, "");
			Scale xs = scale("X"), ys = scale("Y"), y2s = scale("Y2");
			Hashtable plotters = new Hashtable();
			ArrayList names = new ArrayList(), tipl = new ArrayList(), linkl = new ArrayList();
			built.Clear();
			bool second = false;
			for (int n = 1; has("SERIE_DATA_" + n) || has("SERIE_SQL_" + n); n++)
			{
				string type = p("SERIE_TYPE_" + n).Trim().ToUpper();
				if (type.Length == 0) type = "LINE";
				string kind = type == "MAXMIN" ? "LINE" : type;
				Plotter pl = (Plotter)plotters[kind];
				if (pl == null)
				{
					plotters[kind] = pl = plotter(kind);
					pl.XScale = xs; pl.YScale = ys; pl.Y2Scale = y2s;
					// Pie and radar plotters stand alone: the first plotter decides.
					if (c.Plotters.size() == 0 || (pl.getCombinable() && ((Plotter)c.Plotters.elementAt(0)).getCombinable()))
						c.Plotters.addElement(pl);
				}
				DataSerie s = serie(type, n);
				pl.addSerie(s);
				second |= s.secondYAxis;
				built.Add(s);
				names.Add(s.name);
				Vector t = new Vector(), l = new Vector();
				if (has("SERIE_TIPS_" + n)) t.AddRange(convertList(p("SERIE_TIPS_" + n), "|"));
				if (has("SERIE_LINKS_" + n)) l.AddRange(convertList(p("SERIE_LINKS_" + n), "|"));
				tipl.Add(t);
				linkl.Add(l);
			}
			if (c.Plotters.size() == 0)
			{
				Plotter pl = plotter("LINE");
				pl.XScale = xs; pl.YScale = ys;
				c.Plotters.addElement(pl);
			}
			pSeriesNames = (string[])names.ToArray(typeof(string));
			tips = (Vector[])tipl.ToArray(typeof(Vector));
			links = (Vector[])linkl.ToArray(typeof(Vector));
			c.XAxis = axis(Axis.HORIZONTAL, xs, "X");
			c.YAxis = axis(Axis.VERTICAL, ys, "Y");
			if (second)
			{
				c.Y2Axis = axis(Axis.VERTICAL, y2s, "Y2");
				c.Y2Axis.rightAxis = true;
			}
			if (has("TITLECHART"))
			{
				c.title = new Title(p("TITLECHART"));
				apply(c.title, new string[] { "TITLE_FONT:font", "TITLE_COLOR:color" }, "");
			}
			if (has("XLABEL"))
			{
				c.XLabel = new HAxisLabel(p("XLABEL"), Color.Black, new Font(new FontFamily("Arial"), 10));
				apply(c.XLabel, new string[] { "XLABEL_FONT:font", "XLABEL_COLOR:color" }, "");
			}
			if (has("YLABEL"))
			{
				c.YLabel = new VAxisLabel(p("YLABEL"), Color.Black, new Font(new FontFamily("Arial"), 10));
				apply(c.YLabel, new string[] { "YLABEL_FONT:font", "YLABEL_COLOR:color", "YLABEL_VERTICAL:vertical" }, "");
			}
			gChart = c;
			return c;
		}

		static string item(Vector[] v, int serie, int point)
		{
			if (serie < 0 || serie >= v.Length || v[serie].size() <= point) return "";
			return (string)v[serie].elementAt(point);
		}

		/// <summary>
		/// An HTML image map of the last chart built, painted: one polygon area per point, with the
		/// point's link (SERIE_LINKS_n) and tip (SERIE_TIPS_n, \n for a new line) as its title.
		/// </summary>
		public string getHTMLImageMap(string mapName)
		{
			StringBuilder sb = new StringBuilder("<map name=\"" + HttpUtility.HtmlAttributeEncode(mapName) + "\">\n");
			for (int n = 0; gChart != null && n < built.Count; n++)
			{
				DataSerie s = (DataSerie)built[n];
				for (int i = 0; i < s.hotAreas.size(); i++)
				{
					Polygon h = (Polygon)s.hotAreas.elementAt(i);
					if (h.size() < 3) continue;
					string coords = "";
					for (int j = 0; j < h.size(); j++) coords += (j > 0 ? "," : "") + h.getX(j) + "," + h.getY(j);
					string link = item(links, n, i);
					sb.Append("<area shape=\"poly\" coords=\"" + coords + "\"" +
						(link.Length > 0 ? " href=\"" + HttpUtility.HtmlAttributeEncode(link) + "\"" : " nohref") +
						" title=\"" + HttpUtility.HtmlAttributeEncode(item(tips, n, i).Replace("\\n", "\n")) + "\" />\n");
				}
			}
			return sb.Append("</map>").ToString();
		}
	}
}
