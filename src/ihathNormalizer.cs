using System;
using System.Collections;

namespace TelmeVia
{
    ///<summary>
    /// Breaks method names and typed commands into words
    ///</summary>
    public class ihathNormalizer
    {
        /// <summary>
        /// Splits text at each of the separator strings, keeping the words in order and dropping
        /// empty ones.
        /// </summary>
        public static ArrayList sentencesplit(ArrayList separators, string text)
        {
            string[] lSeparators = (string[])separators.ToArray(typeof(string));
            return new ArrayList(text.Split(lSeparators, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
