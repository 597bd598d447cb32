using System;

namespace TelmeVia
{
    ///<summary>
    /// An item of the autocomplete list: its text and the index of its image
    ///</summary>
    public class GListBoxItem
    {
        string iText;
        int iImageIndex;

        public GListBoxItem(string text, int imageIndex)
        {
            iText = text;
            iImageIndex = imageIndex;
        }

        public int ImageIndex
        {
            get { return iImageIndex; }
        }

        public override string ToString()
        {
            return iText;
        }
    }
}
