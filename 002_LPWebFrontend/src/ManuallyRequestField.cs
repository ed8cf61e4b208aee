namespace LPWebFrontend
{
	/// <summary>
	/// One input field offered on the manual request form, with its name, label, default value and
	/// whether it must be filled in.
	/// </summary>
	public class ManuallyRequestField
	{
		private string sName;
		private string sDisplayName;
		private string sDefaultValue;
		private int iLanguageID;
		private bool bIsRequired;
		/// <summary>
		/// Static, so all instances share one language; the first non-empty language given to a
		/// constructor wins for the whole process.
		/// </summary>
		private static string sLanguage;

		public ManuallyRequestField()
		{
			sName = "";
			sDisplayName = "";
			sDefaultValue = "";
			iLanguageID = 0;
			bIsRequired = false;

			// Keeps the shared language as an empty string rather than null, without overwriting
			// one already set.
			if (sLanguage == null)
				sLanguage = "";
		}

		public ManuallyRequestField(string language) 
		{
			sName = "";
			sDisplayName = "";
			sDefaultValue = "";
			iLanguageID = 0;
			bIsRequired = false;

			if (sLanguage == null || sLanguage == "")
				sLanguage = language;
		}

		public string Name{
			get{return sName;}
			set{sName = value;}
		}

		public string DisplayName{
			get{return sDisplayName;}
			set{sDisplayName = value;}
		}

		public string DefaultValue{
			get{return sDefaultValue;}
			set{sDefaultValue = value;}
		}

		/// <summary>
		/// Setting this changes the language for every instance, not only this one.
		/// </summary>
		public string Language{
			get{return sLanguage;}
			set{sLanguage = value;}
		}

		public int LanguageID{
			get{return iLanguageID;}
			set{
				iLanguageID = value;
			}
		}

		public bool IsRequired{
			get{return bIsRequired;}
			set{	bIsRequired = value;}
		}

		public string DisplayValue{
			// An explicit display name takes precedence; otherwise a positive language ID is
			// looked up as text in the shared language, and zero or less gives an empty label.
			get{ 
				if(sDisplayName != "")
					return sDisplayName;
				else if(LanguageID>0)
					return LPWASLanguageCollection.getTextForID(sLanguage, LanguageID);
				else
					return "";
			}
		}
	}
}
