/*
 * Scales a color's red, green and blue channels 10% down or up; the result is opaque because alpha
 * is not passed on.
 */
using System;
using System.Web;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;

namespace SELTANIA.RChart {
internal class ColorHelper
{
	// darken a color
	internal static Color darker(Color color) 
        {
		int pct=10;
		int r=0;
		int g=0;
		int b=0;
		byte rr=color.R;
		byte gg=color.G;
		byte bb=color.B;
		// Integer division drops the fraction: 200 becomes 180, and channels below 10 stay
		// unchanged.
		r=rr-pct*rr/100;
		g=gg-pct*gg/100;
		b=bb-pct*bb/100;
        	return Color.FromArgb(Math.Min(r,255),Math.Min(g,255),Math.Min(b,255));
	}

	// lighten a color
	internal static Color brighter(Color color) 
        {
		int pct=10;
		int r=0;
		int g=0;
		int b=0;
		byte rr=color.R;
		byte gg=color.G;
		byte bb=color.B;
		// Channels above 232 overflow and are capped at 255, for example 240+24=264 becomes 255.
		r=rr+pct*rr/100;
		g=gg+pct*gg/100;
		b=bb+pct*bb/100;
        	return Color.FromArgb(Math.Min(r,255),Math.Min(g,255),Math.Min(b,255));
	}

}
}
