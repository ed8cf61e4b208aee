namespace WelnoRio
{
	/// <summary>
	/// Integer codes used in place of enums. Compare values against these constants rather than raw
	/// numbers.
	/// </summary>
	public struct clConstants
	{
		public const int BUTTONCOLUMN_TYPE_SELECT = 0;
		public const int BUTTONCOLUMN_TYPE_DELETE = 1;

		public const int DATATYPE_INT = 0;
		public const int DATATYPE_LONG = 1;
		public const int DATATYPE_FLOAT = 2;
		public const int DATATYPE_DOUBLE = 3;
		public const int DATATYPE_STRING = 4;
		public const int DATATYPE_DATETIME = 5;
		public const int DATATYPE_BOOLEAN = 6;
	}

	/// <summary>
	/// The column data type that changes how a bound column is drawn (a checkbox); its code is the one
	/// that callers pass for a boolean column.
	/// </summary>
	public enum DataType
	{
		Bool = clConstants.DATATYPE_BOOLEAN
	}

	/// <summary>
	/// Column types for AddBoundColumn's datatype: a label column is shown as text.
	/// </summary>
	public struct BoundColumnType
	{
		public const int Label = clConstants.DATATYPE_STRING;
	}
}
