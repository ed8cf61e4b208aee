using System;
using System.Windows.Forms;

namespace SELTANIA.RChart
{
	/// <summary>
	/// Contains the name, X and Y (number) data
	/// </summary>
	public class DataSerie
	{
		public Vector xData=new Vector();
		public Vector yData=new Vector();
		/// <summary>
		/// Serie name
		/// </summary>
		public string name="";
		/// <summary>
		/// Defines if the vlues are ploted against the 2 axis
		/// </summary>
		public bool secondYAxis=false;
		/// <summary>
		/// Format values for the data series. Default is "{0}"
		/// </summary>
		/// <remarks>
		/// <para>The format is given in the format supported by the String.Format method. For example, if all the numbers are to be displayed with 2-decimal places, use the following format : "{0:F2}"</para>
		/// </remarks>
		public string valueFormat = "{0}";

		/// <summary>
		/// Optional text per point, parallel to the data.
		/// </summary>
		public string[] dataLabels;


		//Shared hotareas between other data (ie, to use with cumulative bars hotareas in other channels
		public Vector hotAreas=new Vector();
	
		/// <summary>
		/// Contructor. Need to fill name and data sets manually
		/// </summary>
		public DataSerie(){}
		
		/// <summary>
		/// Fast constructor from vectors
		/// </summary>
		public DataSerie(RValue[] x,RValue[] y){
			for (int i=0;i<x.GetLength(0);i++)
				addData(x[i],y[i]);
		}
		
		/// <summary>
		/// Fast constructor from vectors. Forces x to be sequential integers
		/// </summary>
		public DataSerie(RValue[] y){
			// x values are 0, 1, 2 … in order.
			for (int i=0;i<y.GetLength(0);i++)
				addData(new RValue(i),y[i]);
		}
		
		/// <summary>
		/// Fast constructor from vectors. Forces x to be sequential integers
		/// </summary>
		public DataSerie(RValue[] y,int startingXValue){
			// x values start at startingXValue, e.g. 5 gives 5, 6, 7.
			for (int i=0;i<y.GetLength(0);i++)
				addData(new RValue(startingXValue+i),y[i]);
		}
		
		/// <summary>
		/// Adds a pair of x and y data
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public void addData(RValue x,RValue y){
			xData.addElement(x);
			yData.addElement(y);
		}
		
		/// <summary>
		/// Number of points beeing ploted
		/// </summary>
		/// <returns>number of points</returns>
		public int getSize()
		{
			return yData.size();
		}
		
		/// <summary>
		/// Sets X values
		/// </summary>
		public void setDatax(RValue[] x){
			// Only replaces existing x values; extra entries in x are ignored and none are added.
			for (int i=0;i<x.GetLength(0);i++)
				if (i< xData.size())
				xData.setElementAt(x[i],i);
		}
		
		/// <summary>
		/// X value at position i
		/// </summary>
		/// <param name="i">index (zero based)</param>
		/// <returns></returns>
		public RValue getElementX(int i)
		{
			return (RValue)xData.elementAt(i);
		}
		
		/// <summary>
		/// Y value at position i
		/// </summary>
		/// <param name="i">index (zero based)</param>
		/// <returns></returns>
		public RValue getElementY(int i)
		{
			return (RValue)yData.elementAt(i);
		}
		
		/// <summary>
		/// Transforms a double to string using valueFormat
		/// </summary>
		/// <param name="d"></param>
		/// <returns></returns>
		public string doubleToString(double d)
		{
			// An empty format uses plain ToString instead of String.Format.
			if (valueFormat.CompareTo("")==0)
				return ""+d;
			else
				return String.Format(valueFormat,d);
		}
		
	}
}
