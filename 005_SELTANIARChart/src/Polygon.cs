using System;
using System.Drawing;
namespace SELTANIA.RChart
{
/// <summary>
/// Polygon made of a list of points.
/// </summary>
public class Polygon : Vector
{
	public void addPoint(int x, int y) { addElement(new Point(x,y)); }
	public int getX(int i) { return ((Point)elementAt(i)).X; }
	public int getY(int i) { return ((Point)elementAt(i)).Y; }
 
	/**
	 * Determines if the specified coordinates are inside this Polygon.
	 * @param x the specified X coordinate to be tested
	 * @param y the specified Y coordinate to be tested
	 * @return true if this Polygon contains the specified coordinates;
	 * false otherwise.
	 */
	public bool contains(int x, int y) {
	    return isInside(x, y);
	}


/**
	* Determines if the specified coordinates are inside this Polygon.
	* @param x the specified X coordinate
	* @param y the specified Y coordinate
	*/
	private bool isInside(int x, int y) {
	    bool result = false;
	    // Even-odd ray casting: each edge crossing a horizontal ray to the right of the point
	    // flips the result. Half-open Y ranges count a shared vertex once, and edges with equal Y
	    // are skipped, so they never divide by zero.
	    for (int i = 0, j = size() - 1; i < size(); j = i++) {
		if ((getY(i) <= y && y < getY(j)) || (getY(j) <= y && y < getY(i)))
		    if (x < (getX(j) - getX(i)) * (y - getY(i)) / (getY(j) - getY(i)) + getX(i))
			result = !result;
	    }
	    return result;
	}

	private bool isInsideByCrossings(int x, int y) {	 
	    // Two or fewer points enclose no area; the bounds check rejects far points cheaply.
	    if (size() <= 2) {
		return false;
	    }
	    if (!getBounds().Contains(x, y)) {
		return false;
	    }
	    int iCross=0;

	    int curx,cury,lastx,lasty,temx;
	    double delx, dely;
	    lastx=getX(size()-1);
	    lasty=getY(size()-1);
	    for (int i = 0; i < size(); i++, lastx=curx, lasty=cury) {
		    curx=getX(i);
		    cury=getY(i);
		    if(cury==lasty) {
			// horizontal edge can't cross
			continue;
		    }
		    if(curx<lastx) {
			    if(x>=lastx) continue;
			    temx=curx;
		    } else {
			    if(x>=curx) continue;
			    temx=lastx;
		    }
		    if(cury<lasty) {
			    if(y<cury || y>=lasty) continue;
			    if(x<temx) {
				    iCross++;
				    continue;
			    }
			    delx=x-curx;
			    dely=y-cury;
		    } else {
			    if(y<lasty || y>=cury) continue;
			    if(x<temx) {
				    iCross++;
				    continue;
			    }
			    delx=x-lastx;
			    dely=y-lasty;
		    }
		    // Crossing counting with double math; an odd count means inside.
		    if(delx<dely/(lasty-cury)*(lastx-curx)) iCross++;
	    }
		return !(iCross%2 == 0);
	}

	private Rectangle getBounds() {
	    // The sentinels assume coordinates lie within ±999999; an empty polygon gives an inverted
	    // rectangle.
	    int lX = 999999;
	    int lY = 999999;
	    int hX = -999999;
	    int hY = -999999;

	    for (int i = 0; i < size(); i++) {
		int x = getX(i);
		lX = Math.Min(lX, x);
		hX = Math.Max(hX, x);
		int y = getY(i);
		lY = Math.Min(lY, y);
		hY = Math.Max(hY, y);
	    }
	    return new Rectangle(lX, lY, hX - lX, hY - lY);
	}
	
}

}
