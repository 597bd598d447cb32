/*
 * Paints each list item itself. It draws the background and focus rectangle first. For a
 * GListBoxItem whose image index falls inside the assigned ImageList, it then draws that image at
 * the item's left edge, followed by the item's text beside it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelmeVia
{
    ///<summary>
    /// Autocomplete list that draws its items with their images (DrawMode OwnerDrawFixed)
    ///</summary>
    public class GListBox : ListBox
    {
        ImageList iImageList;

        public ImageList ImageList
        {
            get { return iImageList; }
            set { iImageList = value; }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // background, highlighted when selected
            e.DrawBackground();
            e.DrawFocusRectangle();
            // Index is -1 for an empty list, so only real items are painted.
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                Rectangle lBounds = e.Bounds;
                GListBoxItem lItem = Items[e.Index] as GListBoxItem;
                if (iImageList != null && lItem != null && lItem.ImageIndex >= 0 && lItem.ImageIndex < iImageList.Images.Count)
                {
                    iImageList.Draw(e.Graphics, lBounds.Left, lBounds.Top, lItem.ImageIndex);
                    // Moves the text right by one image width, e.g. 16 pixels for 16-pixel images,
                    // so it does not overlap the icon.
                    lBounds.X += iImageList.ImageSize.Width;
                }
                using (Brush lBrush = new SolidBrush(e.ForeColor))
                {
                    e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, lBrush, lBounds.Left, lBounds.Top);
                }
            }
            base.OnDrawItem(e);
        }
    }
}
