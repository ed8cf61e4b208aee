using System;
namespace jp.sysavo.java.util
{
	using StringBuffer	= global::java.lang.StringBuffer;
	/// <summary> Represents a date and a time of day.
	/// 
	/// </summary>
	public class Date
	{
		private System.DateTime dt;
		/// <summary> Zero-indexed Weekday String Names.</summary>
		public static System.String[] ShortWeekNames = new System.String[]{"Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat"};
		/// <summary> Zero-indexed Month String Names.</summary>
		public static System.String[] ShortMonthNames = new System.String[]{"Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec"};
		
		public Date()
		{
			this.dt = System.DateTime.Now;
		}
		
		/// <summary>
		/// The arguments are Java-style: year counts from 1900 and month from 0. For example, (124,
		/// 0, 15, 9, 5, 0) gives 15 January 2024 at 09:05:00. DateTime throws for any value out of
		/// range.
		/// </summary>
		public Date(int year, int month, int date, int hrs, int min, int sec)
		{
			this.dt = new System.DateTime(1900 + year, month + 1, date, hrs, min, sec);
		}
		
		
		/// <summary>
		/// Unlike the constructor's argument, this returns the full year, such as 2024, and not a
		/// year counted from 1900.
		/// </summary>
		public virtual int getYear()
		{
			return this.dt.Year;
		}
		
		/// <summary>Retrieves the Month from the Date.</summary>
		/// <returns> The month value represented by this object.
		///
		/// </returns>
		public virtual int getMonth()
		{
			// Subtracting 1 gives the 0-based month, matching the constructor and the index into
			// ShortMonthNames.
			return this.dt.Month-1;
		}
		
		/// <summary> Retrieves the DayOfMonth from the Date</summary>
		/// <returns> the day of the month represented by this object.
		/// </returns>
		public virtual int getDate()
		{
			return this.dt.Day;
		}
		
		public virtual int getHours()
		{
			return this.dt.Hour;
		}
		
		public virtual int getMinutes()
		{
			return this.dt.Minute;
		}
		
		public virtual int getSeconds()
		{
			return this.dt.Second;
		}
		
		
		/// <summary>Returns the day of the week represented by this date.
		/// 
		/// </summary>
		/// <returns> the day of the week represented by this date. Days are
		/// identified by integers as follows: <code>SUNDAY = 0; MONDAY = 1; TUESDAY
		/// = 2; WEDNESDAY = 3; THURSDAY = 4; FRIDAY = 5; SATURDAY = 6; </code>
		/// </returns>
		public virtual int getDay()
		{
			// The DayOfWeek enum numbers Sunday as 0, which matches the documented values and
			// ShortWeekNames.
			return (int) this.dt.DayOfWeek;
		}
		
		/// <summary>Convert the Date to a String.</summary>
		/// <returns> a string representation of this date, using the hours, minutes,
		/// seconds, day, month, and year represented by this date, as well as the
		/// local time zone.
		/// </returns>
		public override System.String ToString()
		{
			// The offset comes from the local time zone at this date, so it reflects daylight
			// saving time.
			System.TimeSpan zoneOffset = System.TimeZone.CurrentTimeZone.GetUtcOffset(this.dt);
			StringBuffer result = new StringBuffer();
			result.append(Date.ShortWeekNames[getDay()]);
			result.append(" ");
			result.append(Date.ShortMonthNames[getMonth()]);
			result.append(" ");
			result.append(setLength(getDate(), 2));
			result.append(" ");
			result.append(setLength(getHours(), 2));
			result.append(":");
			result.append(setLength(getMinutes(), 2));
			result.append(":");
			result.append(setLength(getSeconds(), 2));
			result.append(" ");
			// A zero offset is printed as UTC instead of +0000.
			if(zoneOffset.Equals(System.TimeSpan.Zero))
				result.append("UTC");
			else
			{
				if(zoneOffset.CompareTo(System.TimeSpan.Zero) < 0)
				{
					result.append("-");
					// The value is made positive so the components below print without a minus
					// sign. For example, -05:30 becomes "-" followed by 0530.
					zoneOffset = new System.TimeSpan(-zoneOffset.Ticks);
				}
				else
					result.append("+");
				result.append(setLength(zoneOffset.Hours, 2));
				result.append(setLength(zoneOffset.Minutes, 2));
			}
			result.append(" ");
			// Four digits for the full year, such as "Mon Jan 15 09:05:00 +0900 2024".
			result.append(setLength(getYear(), 4));
			return result.ToString();
		}

		/// <summary>
		/// The number is left-padded with zeros to length and then truncated to length. For
		/// example, 7 gives "07", while 123 with length 2 gives "12", keeping the leading digits. A
		/// negative number keeps its sign inside the padding.
		/// </summary>
		private StringBuffer setLength(int i, int length)
		{
			StringBuffer result = new StringBuffer();
			result.append(i);
			while (result.length()<length)
				result.insert(0, "0");
			result.setLength(length);
			return result;
		}
		
		
		
		
		/// <summary> Creates and returns a shallow copy of this object.
		/// 
		/// </summary>
		/// <returns> a clone of this instance.
		/// </returns>
		[com.ms.vjsharp.cor.JavaFlags(0x8004)]
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		
		
	}


}
