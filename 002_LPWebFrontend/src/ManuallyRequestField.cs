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
		/// The language of this field's label, as its constructor was given it (the session's).
		/// </summary>
		private string sLanguage;

		public ManuallyRequestField()
		{
			sName = "";
			sDisplayName = "";
			sDefaultValue = "";
			iLanguageID = 0;
			bIsRequired = false;

			// Keeps the language as an empty string rather than null.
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
		/// The language of this field only.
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
			// looked up as text in the field's language, and zero or less gives an empty label.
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
