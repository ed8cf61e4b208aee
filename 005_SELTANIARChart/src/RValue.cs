namespace SELTANIA.RChart
{
	/// <summary>
	/// Container class for double because the argument "double" cannot be passed by reference in C#.
	/// </summary>
	public class RValue
	{
		/// <summary>
		/// The value is fixed at construction; there is no setter.
		/// </summary>
		double d=0;
		/// <summary>
		/// Constructor of the RValue class.
		/// </summary>
		/// <param name="d">Value for the RValue class.</param>
		public RValue(double d) { this.d=d; }
		/// <summary>
		/// Return the value of the RValue object.
		/// </summary>
		/// <returns>Value in the RValue object.</returns>
		public double getDouble() { return d; }
	}
}
