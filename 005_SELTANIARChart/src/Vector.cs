namespace SELTANIA.RChart
{
    /// <summary>
    /// This class represents a dynamic size array
    /// it is used for internal purposes, and not callable
    /// </summary>
    public class Vector : System.Collections.ArrayList
    {
        /// <summary>
        /// gets the object at position index
        /// </summary>
        /// <param name="i"> position of the item to look up to</param>
        /// <returns> the item at position i </returns>
        public object elementAt(int i)
        {
            return this[i];
        }
            ///<summary>
            /// Sets the object at position "i" to "o"
            ///</summary>
            ///<param name="o">the object to be stored at position i</param>
            ///<param name="i">position where to store the object</param>
            public void setElementAt(object o, int i)
            {
                this[i]=o;
            }

            ///<summary>
            ///Add an element to the end of thisContainer
            ///</summary>
            ///<param name="o">the object to be stored at the last position</param>
            public void addElement(object o)
            {
                base.Add(o);
            }

            ///<summary>
            ///gets the size of thisContainer
            ///</summary>
            ///<returns>the number of items in the container</returns>
            public int size()
            {
                return base.Count;
            }

            ///<summary>
            ///Clears thisContainer
            ///</summary>
            public void removeAllElements()
            {
                this.Clear();
            }
    }
}
