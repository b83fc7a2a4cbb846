using System;
using System.Collections.Generic;
using System.Text;

namespace SyleTec.Runtime.Classes
{
    /// <summary>
    /// A strongly typed <c>string</c> collection
    /// </summary>
    public class StringCollection : List<string>
    {
        /// <summary>
        /// Creates a deep copy of the collection
        /// </summary>
        /// <returns>The copy</returns>
        public StringCollection Copy()
        {
            // Strings are immutable, so copying the references gives a fully independent
            // collection.
            StringCollection result = new StringCollection();
            foreach (string s in this) result.Add(s);
            return result;
        }

        /// <summary>
        /// The collection as a formatted string
        /// </summary>
        public string Text
        {
            get
            {
                StringBuilder result = new StringBuilder("");
                for (int i = 0; i < Count; i++)
                {
                    result.Append(this[i]);
                    // The separator goes only between items: ["a","b"] gives "a\r\nb" with no
                    // trailing line break, and an empty collection gives "".
                    if (i != Count - 1) result.Append("\r\n");
                }
                return result.ToString();
            }
        }

        /// <summary>
        /// Returns the first occurence of the <c>aValue</c> string, case sensitive.
        /// </summary>
        /// <param name="aValue">the value to look for</param>
        /// <param name="aCheckCase">True if a sensitive search in requested</param>
        /// <returns>The zero based index, -1 if the value was not found in the collection</returns>
        public int IndexOf(string aValue, bool aCheckCase)
        {
            // Compares without trimming.
            return IndexOf(aValue, aCheckCase, false);
        }

        /// <summary>
        /// Returns the first occurence of the <c>aValue</c> string, case sensitive and allows the user to specify
        /// if trimming should be done.
        /// </summary>
        /// <param name="aValue">the value to look for</param>
        /// <param name="aCheckCase">True if a sensitive search in requested</param>
        /// <param name="aTrimmed">True if the stored values may contain leading or trailing spaces.</param>
        /// <returns>The zero based index, -1 if the value was not found in the collection</returns>
        public int IndexOf(string aValue, bool aCheckCase, bool aTrimmed)
        {
            if (aValue == null) throw new ArgumentNullException("aValue");

            for (int i = 0;i < Count; i++)
            {
                if (aTrimmed)
                {
                    // Both sides are trimmed before comparing, so "  abc " matches "abc".
                    string val = aValue.Trim();
                    if (aCheckCase)
                    {
                        // string.Compare is culture sensitive, so even case-sensitive matching
                        // follows the current culture's rules.
                        if (string.Compare(val, this[i].Trim(), false) == 0) return i;
                        else continue;
                    }
                    else
                    {
                        // ignoreCase is true here, so "ABC" matches "abc".
                        if (string.Compare(val, this[i].Trim(), true) == 0) return i;
                        else continue;

                    }
                }
                else if (aCheckCase)
                {
                    if (string.Compare(aValue, this[i], false) == 0) return i;
                    else continue;
                }
                else
                {
                    if (string.Compare(aValue, this[i], true) == 0) return i;
                    else continue;

                }
            }
            // An empty collection also returns -1.
            return -1;
        }


    }
}
