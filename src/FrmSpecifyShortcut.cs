/*
 * Lets the user pick the main window's hotkey. The constructor loads the current modifiers and key
 * into the public ShortcutInput1, where the caller reads the choice back. OK and Cancel, or Enter
 * and Esc, close the dialog with their DialogResult.
 */
using System;
using System.Windows.Forms;

namespace TelmeVia
{
    ///<summary>
    /// Dialog that changes the hotkey which brings the main window forward
    ///</summary>
    public class FrmSpecifyShortcut : System.Windows.Forms.Form
    {
        #region Controls
        public ShortcutInput ShortcutInput1;
        private System.Windows.Forms.Button iOK;
        private System.Windows.Forms.Button iCancel;
        #endregion

        public FrmSpecifyShortcut(byte win32Modifiers, Keys key)
        {
            InitializeComponent();
            ShortcutInput1.Win32Modifiers = win32Modifiers;
            ShortcutInput1.CharCode = (byte)key;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.ShortcutInput1 = new ShortcutInput();
            this.iOK = new System.Windows.Forms.Button();
            this.iCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ShortcutInput1
            // 
            this.ShortcutInput1.Location = new System.Drawing.Point(12, 12);
            this.ShortcutInput1.Name = "ShortcutInput1";
            this.ShortcutInput1.TabIndex = 0;
            // 
            // iOK
            // 
            this.iOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.iOK.Location = new System.Drawing.Point(133, 50);
            this.iOK.Name = "iOK";
            this.iOK.Size = new System.Drawing.Size(75, 23);
            this.iOK.TabIndex = 1;
            this.iOK.Text = "OK";
            // 
            // iCancel
            // 
            this.iCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.iCancel.Location = new System.Drawing.Point(214, 50);
            this.iCancel.Name = "iCancel";
            this.iCancel.Size = new System.Drawing.Size(75, 23);
            this.iCancel.TabIndex = 2;
            this.iCancel.Text = "Cancel";
            // 
            // FrmSpecifyShortcut
            // 
            this.AcceptButton = this.iOK;
            this.CancelButton = this.iCancel;
            this.ClientSize = new System.Drawing.Size(301, 85);
            this.Controls.Add(this.ShortcutInput1);
            this.Controls.Add(this.iOK);
            this.Controls.Add(this.iCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSpecifyShortcut";
            this.Text = "Shortcut";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
