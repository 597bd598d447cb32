/*
 * Edits a hotkey with four modifier check boxes and a drop-down list of 36 keys, A to Z then 0 to
 * 9. Win32Modifiers packs the ticked boxes into a bit mask and unpacks a mask back into them, and
 * CharCode converts between the selected key and its character code.
 */
using System;
using System.Windows.Forms;

namespace TelmeVia
{
    ///<summary>
    /// Picks a hotkey: modifier boxes and a key from A to Z and 0 to 9
    ///</summary>
    public class ShortcutInput : System.Windows.Forms.UserControl
    {
        #region Controls
        private System.Windows.Forms.CheckBox iCtrl;
        private System.Windows.Forms.CheckBox iAlt;
        private System.Windows.Forms.CheckBox iShift;
        private System.Windows.Forms.CheckBox iWin;
        private System.Windows.Forms.ComboBox iKey;
        #endregion

        // Win32 MOD_ flags, as RegisterHotKey takes them
        const byte MOD_ALT = 1;
        internal const byte MOD_CONTROL = 2;
        const byte MOD_SHIFT = 4;
        const byte MOD_WIN = 8;

        public ShortcutInput()
        {
            InitializeComponent();
            for (char c = 'A'; c <= 'Z'; c++)
                iKey.Items.Add(c.ToString());
            for (char c = '0'; c <= '9'; c++)
                iKey.Items.Add(c.ToString());
            // Starts on A, so SelectedItem is already set when CharCode is first read.
            iKey.SelectedIndex = 0;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.iCtrl = new System.Windows.Forms.CheckBox();
            this.iAlt = new System.Windows.Forms.CheckBox();
            this.iShift = new System.Windows.Forms.CheckBox();
            this.iWin = new System.Windows.Forms.CheckBox();
            this.iKey = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // iCtrl
            // 
            this.iCtrl.Location = new System.Drawing.Point(3, 3);
            this.iCtrl.Name = "iCtrl";
            this.iCtrl.Size = new System.Drawing.Size(48, 24);
            this.iCtrl.TabIndex = 0;
            this.iCtrl.Text = "Ctrl";
            // 
            // iAlt
            // 
            this.iAlt.Location = new System.Drawing.Point(57, 3);
            this.iAlt.Name = "iAlt";
            this.iAlt.Size = new System.Drawing.Size(48, 24);
            this.iAlt.TabIndex = 1;
            this.iAlt.Text = "Alt";
            // 
            // iShift
            // 
            this.iShift.Location = new System.Drawing.Point(111, 3);
            this.iShift.Name = "iShift";
            this.iShift.Size = new System.Drawing.Size(52, 24);
            this.iShift.TabIndex = 2;
            this.iShift.Text = "Shift";
            // 
            // iWin
            // 
            this.iWin.Location = new System.Drawing.Point(169, 3);
            this.iWin.Name = "iWin";
            this.iWin.Size = new System.Drawing.Size(48, 24);
            this.iWin.TabIndex = 3;
            this.iWin.Text = "Win";
            // 
            // iKey
            // 
            this.iKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.iKey.Location = new System.Drawing.Point(223, 4);
            this.iKey.Name = "iKey";
            this.iKey.Size = new System.Drawing.Size(48, 21);
            this.iKey.TabIndex = 4;
            // 
            // ShortcutInput
            // 
            this.Controls.Add(this.iCtrl);
            this.Controls.Add(this.iAlt);
            this.Controls.Add(this.iShift);
            this.Controls.Add(this.iWin);
            this.Controls.Add(this.iKey);
            this.Name = "ShortcutInput";
            this.Size = new System.Drawing.Size(276, 30);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The Win32 MOD_ flags of the ticked boxes.
        /// </summary>
        public byte Win32Modifiers
        {
            // Ors in one bit per ticked box, e.g. Alt and Shift give 1 | 4 = 5.
            get
            {
                byte lModifiers = 0;
                if (iAlt.Checked) lModifiers |= MOD_ALT;
                if (iCtrl.Checked) lModifiers |= MOD_CONTROL;
                if (iShift.Checked) lModifiers |= MOD_SHIFT;
                if (iWin.Checked) lModifiers |= MOD_WIN;
                return lModifiers;
            }
            // Each box reads only its own bit and other bits are ignored, e.g. 6 ticks Ctrl and
            // Shift and clears Alt and Win.
            set
            {
                iAlt.Checked = (value & MOD_ALT) != 0;
                iCtrl.Checked = (value & MOD_CONTROL) != 0;
                iShift.Checked = (value & MOD_SHIFT) != 0;
                iWin.Checked = (value & MOD_WIN) != 0;
            }
        }

        /// <summary>
        /// The chosen key's uppercase character, which is also its virtual-key code.
        /// </summary>
        public byte CharCode
        {
            // Takes the first character of the selected text, e.g. "W" gives 87.
            get { return (byte)iKey.SelectedItem.ToString()[0]; }
            set { iKey.SelectedItem = ((char)value).ToString(); }
        }
    }
}
