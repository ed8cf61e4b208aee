/*
 * Holds one changed grid value together with the column it belongs to, given by name, by index, or
 * by both.
 */
namespace WelnoRio
{
    /// <summary>
    /// Summary description for clUpdatedGridValue.
    /// </summary>
    internal class clUpdatedGridValue
    {
        private string sValue;
        private string sColumnName;
        private int iColumnIndex;

        /// <summary>
        /// Without an index, the column index defaults to 0, so by index alone it cannot be told
        /// apart from the first column.
        /// </summary>
        public clUpdatedGridValue(string updatedvalue, string columnname)
        {
            sValue = updatedvalue;
            sColumnName = columnname;
            iColumnIndex = 0;
        }

        public clUpdatedGridValue(string updatedvalue, string columnname, int columnindex)
        {
            sValue = updatedvalue;
            sColumnName = columnname;
            iColumnIndex = columnindex;
        }

        /// <summary>
        /// Without a name, the column name is set to an empty string rather than null.
        /// </summary>
        public clUpdatedGridValue(string updatedvalue, int columnindex)
        {
            sValue = updatedvalue;
            sColumnName = "";
            iColumnIndex = columnindex;
        }

        /// <summary>
        /// All three values stay writable after construction.
        /// </summary>
        public string Value
        {
            get
            {
                return sValue;
            }
            set
            {
                sValue = value;
            }
        }

        public string ColumnName
        {
            get
            {
                return sColumnName;
            }
            set
            {
                sColumnName = value;
            }
        }

        public int ColumnIndex
        {
            get
            {
                return iColumnIndex;
            }
            set
            {
                iColumnIndex = value;
            }
        }
    }
}
