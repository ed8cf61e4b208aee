/*
 * Keeps an ordered list of primary key names, each with a flag for whether it may be deleted; Get
 * and GetDeletable read one entry by its position.
 */
using System.Collections;

namespace WelnoRio
{
	/// <summary>
	/// Summary description for clPrimaryKeys.
	/// </summary>
	public sealed class clPrimaryKeys : CollectionBase
	{
		public void Add(string name, bool Deletable)
		{
			List.Add( new clPrimaryKey(name, Deletable) );
		}
		
		public string Get(int index)
		{
			return (List[index] as clPrimaryKey).Name;
		}

		public bool GetDeletable(int index)
		{
			return (List[index] as clPrimaryKey).Deletable;
		}
	}

	internal class clPrimaryKey
	{
		private string sName;
		private bool bDeletable;

		/// <summary>
		/// Both values can still be changed afterwards through the properties.
		/// </summary>
		public clPrimaryKey(string name, bool Deletable){
			sName = name;
			bDeletable = Deletable;
		}

		public bool Deletable
		{
			set
			{
				bDeletable = value;
			}
			get
			{
				return bDeletable;
			}
		}

		public string Name
		{
			set
			{
				sName = value;
			}
			get
			{
				return sName;
			}
		}
	}
}
