/*
 * Shows a small fixed dialog whose label reads the assembly's name, a space and its version. OK is
 * also the accept button, so Enter presses it, and it closes the form.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace TelmeVia
{
    ///<summary>
    /// The program's name and version
    ///</summary>
    public class AboutBox : System.Windows.Forms.Form
    {
        #region Controls
        private System.Windows.Forms.Label iLabel;
        private System.Windows.Forms.Button iOK;
        #endregion

        public AboutBox()
        {
            // Must come first because it creates iLabel, which is null before this call.
            InitializeComponent();
            AssemblyName lName = typeof(AboutBox).Assembly.GetName();
            iLabel.Text = lName.Name + " " + lName.Version;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.iLabel = new System.Windows.Forms.Label();
            this.iOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // iLabel
            // 
            this.iLabel.Location = new System.Drawing.Point(12, 12);
            this.iLabel.Name = "iLabel";
            this.iLabel.Size = new System.Drawing.Size(200, 23);
            this.iLabel.TabIndex = 0;
            // 
            // iOK
            // 
            this.iOK.Location = new System.Drawing.Point(137, 45);
            this.iOK.Name = "iOK";
            this.iOK.Size = new System.Drawing.Size(75, 23);
            this.iOK.TabIndex = 1;
            this.iOK.Text = "OK";
            this.iOK.Click += new System.EventHandler(this.doOK);
            // 
            // AboutBox
            // 
            this.AcceptButton = this.iOK;
            this.ClientSize = new System.Drawing.Size(224, 80);
            this.Controls.Add(this.iLabel);
            this.Controls.Add(this.iOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.Text = "About";
            this.ResumeLayout(false);
        }
        #endregion

        private void doOK(object sender, EventArgs e)
        {
            Close();
        }
    }
}
