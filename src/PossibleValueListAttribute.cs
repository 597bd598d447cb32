using System;

namespace TelmeVia
{
    ///<summary>
    /// The values a command's parameter can take; each becomes a word after the command
    ///</summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class PossibleValueListAttribute : Attribute
    {
        string[] iList;

        public PossibleValueListAttribute(params string[] list)
        {
            iList = list;
        }

        public string[] List
        {
            get { return iList; }
        }
    }
}
