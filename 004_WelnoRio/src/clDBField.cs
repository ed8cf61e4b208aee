/*
 * Holds a field name, keeping only the part after the first dot, so "t.id" becomes "id".
 */
using System;

namespace WelnoRio
{
	/// <summary>
	/// Summary description for clDBField.
	/// </summary>
	internal class clDBField
	{
		private string sName;

		public clDBField(string name)
		{
			if (name.IndexOf(".") != -1)
				sName = name.Split('.')[1];
			else
				sName = name;
		}

		public string Name
		{
			get
			{
				return sName;
			}
		}
	}
}
