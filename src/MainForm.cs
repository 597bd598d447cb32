/*
 * A Windows Forms window for typing commands that run against Microsoft Word. On startup it
 * attaches to a running Word instance through COM, or starts a new one, and hands that instance to
 * iGlue. It then indexes iGlue's public methods in a hidden tree, one node per word of each method
 * name. Pressing Enter walks that tree with the typed words, runs the command stored on the
 * deepest matching node, passes any leftover words as its argument, and shows the result in the
 * text box. Space opens a list of possible next words, and a global hotkey, changeable from the
 * tray icon, brings the window forward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word; 

namespace TelmeVia
{
    ///<summary>
    /// GUI for WordSense
    ///</summary>
    public class MainForm : System.Windows.Forms.Form
    {
        #region Controls
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The only visible input area: commands are typed here, and the result or error message of
        /// a command replaces its text.
        /// </summary>
        private System.Windows.Forms.RichTextBox iTextBox;
        /// <summary>
        /// Never shown; it serves only as the command index that BuildTree fills and that
        /// doExecute, findNode and searchTree walk.
        /// </summary>
        private System.Windows.Forms.TreeView itreeView;
        private System.Windows.Forms.ContextMenuStrip iTreeMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem Execute;
        /// <summary>
        /// The completion list of possible next command words, placed just below the caret while it
        /// is open.
        /// </summary>
        private GListBox iAutoComplete;
        /// <summary>
        /// A read-only text box used as a tooltip; doKeyDown sizes it by hand from its text length.
        /// </summary>
        private System.Windows.Forms.TextBox iToolTip;
        private System.Windows.Forms.NotifyIcon iNotifyIcon;
        private System.Windows.Forms.ContextMenuStrip iContextMenu;
        private System.Windows.Forms.ToolStripMenuItem iShortCutMenuItem;
        #endregion

        // add word automation object
        Object iFile = @"c:\doc1.doc";
        Object iMissing = Type.Missing;
        /// <summary>
        /// Set only when a new Word instance has to be started; when an already running Word is
        /// found, it stays null.
        /// </summary>
        Word.ApplicationClass iWord;
        Word.Documents iDocs;
        /// <summary>
        /// Stays null when a new Word instance was started, or when reading the running instance's
        /// active document threw.
        /// </summary>
        Word._Document iDoc;
        /// <summary>
        /// The Word application that every command ultimately works on; it is passed to
        /// iGlue._Startup.
        /// </summary>
        Word.Application iApplication;
        
        // instance of OfficeCodeBehind
        OfficeCodeBehind iGlue = new OfficeCodeBehind();
        
        #region HotKeys
        // HotKeys
        [DllImport("user32.dll")] 
		public static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vlc); 
		/// <summary>
		/// Takes the same window handle and id as the matching RegisterHotKey call; with any other
		/// pair, the registered hotkey would stay in place.
		/// </summary>
		[DllImport("user32.dll")] 
		public static extern bool UnregisterHotKey(IntPtr hWnd, int id); 
		#endregion
        
        #region AutoComplete
        /// <summary>
        /// The letters typed since the completion list opened, used as the prefix for picking an
        /// item; it is cleared whenever the list closes or an item is applied.
        /// </summary>
        private string typed = "";
        /// <summary>
        /// The output of findNode: the deepest or exactly matching node, or null when nothing
        /// matched. Callers reset it before searching.
        /// </summary>
        TreeNode findNodeResult;
        /// <summary>
        /// Whether the list's current selection may replace the typed prefix; selectItem does
        /// nothing while it is false.
        /// </summary>
        bool wordMatched = false;
        #endregion
        
        // table for namespaces
        Hashtable namespaces;
        /// <summary>
        /// The deepest node that searchTree matched against the text, or null.
        /// </summary>
        TreeNode nameSpaceNode;
        /// <summary>
        /// When set, stops every further searchTree call at once, including callers higher up the
        /// recursion.
        /// </summary>
        bool foundNode = false;
        /// <summary>
        /// The words consumed so far by searchTree, joined with spaces so they can be compared with
        /// TreeNode.FullPath.
        /// </summary>
        string currentPath = "";
        
        /// <summary>
        /// The order matters: the Word connection must exist before the tree's commands can act on
        /// it, and initializeHotKey reads this.Handle, which creates the window handle early if the
        /// form has none yet.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            InitializeWordSense();
            BuildTree();
            initializeHotKey();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Besides layout, this sets itreeView.PathSeparator to a space, so a node's FullPath is
        /// its command words joined by spaces. searchTree and findNode rely on that when they
        /// compare paths with typed text. It also wires all key, mouse, menu and form events to the
        /// handlers below.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.iTextBox = new System.Windows.Forms.RichTextBox();
            this.itreeView = new System.Windows.Forms.TreeView();
            this.iTreeMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Execute = new System.Windows.Forms.ToolStripMenuItem();
            this.iToolTip = new System.Windows.Forms.TextBox();
            this.iNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.iContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.iShortCutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iAutoComplete = new GListBox();
            this.iTreeMenuStrip.SuspendLayout();
            this.iContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // iTextBox
            // 
            this.iTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.iTextBox.AcceptsTab = true;
            this.iTextBox.AutoWordSelection = true;
            this.iTextBox.EnableAutoDragDrop = true;
            this.iTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.iTextBox.Location = new System.Drawing.Point(0, 0);
            this.iTextBox.Name = "iTextBox";
            this.iTextBox.Size = new System.Drawing.Size(321, 182);
            this.iTextBox.TabIndex = 0;
            this.iTextBox.Text = "";
            this.iTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.doKeyDown);
            this.iTextBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.doMouseDown);
            this.iTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.doKeyPress);
            // 
            // itreeView
            // 
            this.itreeView.ContextMenuStrip = this.iTreeMenuStrip;
            this.itreeView.Location = new System.Drawing.Point(0, 96);
            this.itreeView.Name = "itreeView";
            this.itreeView.PathSeparator = " ";
            this.itreeView.Size = new System.Drawing.Size(321, 86);
            this.itreeView.TabIndex = 1;
            this.itreeView.Visible = false;
            // 
            // iTreeMenuStrip
            // 
            this.iTreeMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Execute});
            this.iTreeMenuStrip.Name = "iTreeMenuStrip";
            this.iTreeMenuStrip.Size = new System.Drawing.Size(115, 26);
            // 
            // Execute
            // 
            this.Execute.Name = "Execute";
            this.Execute.Size = new System.Drawing.Size(114, 22);
            this.Execute.Tag = "Execute";
            this.Execute.Text = "Execute";
            this.Execute.Click += new System.EventHandler(this.doExecuteTreeNode);
            // 
            // iToolTip
            // 
            this.iToolTip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.iToolTip.Location = new System.Drawing.Point(235, 141);
            this.iToolTip.Multiline = true;
            this.iToolTip.Name = "iToolTip";
            this.iToolTip.ReadOnly = true;
            this.iToolTip.Size = new System.Drawing.Size(70, 20);
            this.iToolTip.TabIndex = 2;
            this.iToolTip.Visible = false;
            this.iToolTip.Enter += new System.EventHandler(this.doToolTipEnter);
            // 
            // iNotifyIcon
            // 
            this.iNotifyIcon.ContextMenuStrip = this.iContextMenu;
            this.iNotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("iNotifyIcon.Icon")));
            this.iNotifyIcon.Text = "WordSense";
            this.iNotifyIcon.Visible = true;
            this.iNotifyIcon.Click += new System.EventHandler(this.doClick);
            // 
            // iContextMenu
            // 
            this.iContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.iShortCutMenuItem});
            this.iContextMenu.Name = "iContextMenu";
            this.iContextMenu.Size = new System.Drawing.Size(120, 26);
            // 
            // iShortCutMenuItem
            // 
            this.iShortCutMenuItem.Name = "iShortCutMenuItem";
            this.iShortCutMenuItem.Size = new System.Drawing.Size(119, 22);
            this.iShortCutMenuItem.Text = "Shortcut";
            this.iShortCutMenuItem.Click += new System.EventHandler(this.iShortCutMenuItem_Click);
            // 
            // iAutoComplete
            // 
            this.iAutoComplete.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.iAutoComplete.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.iAutoComplete.ImageList = null;
            this.iAutoComplete.Location = new System.Drawing.Point(136, 288);
            this.iAutoComplete.Name = "iAutoComplete";
            this.iAutoComplete.Size = new System.Drawing.Size(208, 54);
            this.iAutoComplete.TabIndex = 3;
            this.iAutoComplete.Visible = false;
            this.iAutoComplete.SelectedIndexChanged += new System.EventHandler(this.AutoCompleteSelectedIndexChanged);
            this.iAutoComplete.DoubleClick += new System.EventHandler(this.AutoCompleteDoubleClick);
            this.iAutoComplete.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AutoCompleteKeyDown);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(317, 179);
            this.Controls.Add(this.iToolTip);
            this.Controls.Add(this.itreeView);
            this.Controls.Add(this.iTextBox);
            this.Controls.Add(this.iAutoComplete);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Text = "WordSense";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.doHelpButton);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.doClose);
            this.iTreeMenuStrip.ResumeLayout(false);
            this.iContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region HotKeyRelated
        /// <summary>
        /// Every message is still passed to base.WndProc. Only the hotkey message is intercepted,
        /// to bring this window to the front.
        /// </summary>
        protected override void WndProc(ref Message m)
		{
			//WM_HOTKEY = 786
			if(m.Msg == 786)
			{
				//HOT KEY IS PRESSED
				this.Activate();
			}
			base.WndProc (ref m);
		}

		/// <summary>
		/// Reads the saved modifier and key and registers them with Windows under an id taken from
		/// this form type's hash code; displayShortcut and doClose reuse that same id. The
		/// character is sent as the virtual key code, which works for letters because the codes for
		/// A to Z equal the uppercase character codes.
		/// </summary>
		private void initializeHotKey()
		{
			byte lHotkeyMod = 0;
			char lHotkeyChar = '0';
			lHotkeyMod =  Properties.Settings.Default.HotkeyMod;
			lHotkeyChar = Properties.Settings.Default.HotkeyChar;

			// A zero modifier or the character '0' counts as "no hotkey saved yet". The fallback
			// is written back to settings, so later runs read it directly.
			if(lHotkeyMod == 0 || lHotkeyChar == '0')
			{
				//Default to CTRL + Q
				lHotkeyMod = ShortcutInput.MOD_CONTROL;
				lHotkeyChar = 'Q'; 

				//Save the default key

				Properties.Settings.Default.HotkeyMod = lHotkeyMod;
				Properties.Settings.Default.HotkeyChar = lHotkeyChar;
				Properties.Settings.Default.Save();
			}

			//Set the hot key
			RegisterHotKey(this.Handle, this.GetType().GetHashCode(), lHotkeyMod, (byte)lHotkeyChar);
		}
		#endregion

        #region Init
        /// <summary>
        /// Builds the command index from reflection over iGlue. Each public method with zero or one
        /// parameter is split into words with the same separators used for typed text, and the
        /// words become a path of nodes under a temporary root. Because GetMethods also returns
        /// members inherited from object, and property accessors, those names become paths too.
        /// Methods that share leading words share nodes.
        /// </summary>
        private void BuildTree()
        {
            
            // clear nodes
            itreeView.Nodes.Clear();
            
            // create root
            TreeNode lRoot = new TreeNode("root");
            itreeView.Nodes.Add(lRoot);

            // create don't
            TreeNode lDon = new TreeNode("Don't");
            lRoot.Nodes.Add(lDon);
            
            
            // get all the methods
            System.Reflection.MethodInfo[] methods = iGlue.GetType().GetMethods();
            
            foreach (MethodInfo method in methods)
            {
                // Methods taking two or more parameters are left out, because a typed command can
                // carry at most one argument string.
                if (method.GetParameters().Count() <= 1 && method.IsPublic)// public and only one parameter
                {
                    ArrayList separators = new ArrayList();
                    ArrayList brokenCommand = new ArrayList();
                    
                    separators.Add("_");
                    separators.Add(" ");
                    separators.Add("!");
                    separators.Add("-");
                    
                    // Uses the same separators as doExecute and getWordList, so typed commands
                    // break into the same words as method names; change all three together.
                    brokenCommand = ihathNormalizer.sentencesplit(separators, method.Name);
                    
                    // if still got items
                    
                    if (brokenCommand.Count > 0)
                    {
                        // process
                        // get the root collection
                        TreeNode lnode = lRoot;
                        
                        // loop in
                        for (int i = 0; i < brokenCommand.Count; i++)
                        {
                            // Empty pieces from consecutive separators are skipped, so
                            // "Insert__Table" and "Insert_Table" give the same path.
                            if (brokenCommand[i].ToString().Trim().Length > 0)
                            {
                                // look for node with text = this
                                TreeNode tnode = null;
                                // Matching ignores case, and at most one child can match, because
                                // a new node is added only when no existing one does.
                                foreach (TreeNode n in lnode.Nodes)
                                {
                                    if (n.Text.Equals(brokenCommand[i].ToString(), StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        tnode = n;
                                    }
                                }
                                // create new node for nbew item if does not exist
                                // else just set node
                                if (tnode == null)
                                {
                                    // Each node gets the command of the method that first created
                                    // it. A shared prefix node therefore runs whichever method
                                    // came first in the reflection list; for example, with
                                    // "Bold_Text" and "Bold_All", the "Bold" node keeps the first
                                    // one's command.
                                    tnode = new TreeNode(brokenCommand[i].ToString());
                                    ihathSlang _ihathSlang = new ihathSlang(iGlue, method);
                                    tnode.Tag = _ihathSlang;
                                    lnode.Nodes.Add(tnode);
                                }
                                // Descends into the matched or new node, so the next word is
                                // looked up among its children.
                                lnode = tnode;
                            }
                        }
                        
                        // process negatable
                        bool negatable = false;
                        // A method marked with NegatableAttribute is also reachable under the
                        // "Don't" node, so typing "Don't" followed by the method's words walks to
                        // the same command.
                        foreach (object o in method.GetCustomAttributes(true))
                        {
                            if (o is NegatableAttribute)
                            {
                                negatable = true;
                            }
                        }
                        
                        
                        
                        
                        // The second walk repeats the first one under lDon. When it runs, lnode
                        // ends at the deepest node of the "Don't" branch.
                        if (negatable)
                        {
                            // get the root collection
                            lnode = lDon;
                        
                            // loop in
                            for (int i = 0; i < brokenCommand.Count; i++)
                            {
                                if (brokenCommand[i].ToString().Trim().Length > 0)
                                {
                                    // look for node with text = this
                                    TreeNode tnode = null;
                                    foreach (TreeNode n in lnode.Nodes)
                                    {
                                        if (n.Text.Equals(brokenCommand[i].ToString(), StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            tnode = n;
                                        }
                                    }
                                    // create new node for nbew item if does not exist
                                    // else just set node
                                    if (tnode == null)
                                    {
                                        tnode = new TreeNode(brokenCommand[i].ToString());
                                        ihathSlang _ihathSlang = new ihathSlang(iGlue, method);
                                        tnode.Tag = _ihathSlang;
                                        lnode.Nodes.Add(tnode);
                                    }
                                    lnode = tnode;
                                }
                            }                            
                        }
                        
                        
                        
                        // also check tags
                        ParameterInfo[] pio = method.GetParameters();
                        // Only the first parameter's attributes are read, which matches the filter
                        // that allows at most one parameter.
                        if (pio.Count() > 0)
                        {
                            Attribute[] atts = Attribute.GetCustomAttributes(pio[0]);
                            foreach (Attribute att in atts)
                            {
                                if (att is PossibleValueListAttribute)
                                {
                                    // Each allowed value becomes its own leaf under the last node
                                    // reached, with the value stored in iArgList. For a negatable
                                    // method, that node is in the "Don't" branch. Each leaf gets
                                    // its own ihathSlang, so the values do not overwrite one
                                    // another.
                                    foreach (string s  in ((PossibleValueListAttribute)att).List)
                                    {
                                        TreeNode n = new TreeNode(s);
                                        ihathSlang _ihathSlang = new ihathSlang(iGlue, method);
                                        n.Tag = _ihathSlang;
                                        _ihathSlang.iArgList = new object[] {s};
                                        lnode.Nodes.Add(n);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            foreach (TreeNode node in lRoot.Nodes)
            {             
                itreeView.Nodes.Add(node);
            }
            itreeView.Nodes.Remove(lRoot);
            itreeView.EndUpdate();
        }
        
        
        public static void test1()
        {
            object[] args = new object[0];
            Word.ApplicationClass lWord;
            lWord = new Word.ApplicationClass();
            Word.Application lApp = lWord.Application;
            lApp.ToString();

            System.Type lType = lApp.GetType();
            System.Reflection.MethodInfo lMethod = lType.GetMethod("ToString");
            object lResult = lMethod.Invoke(lApp, args);

            lResult.ToString();
        }
        
        /// <summary>
        /// Tries the running Word first. GetActiveObject throws when no instance is registered, and
        /// the empty catch turns that into the null check below.
        /// </summary>
        private void InitializeWordSense()
        {
            
            try
            {
                iApplication = (Word.Application)Marshal.GetActiveObject("Word.Application");
            }
            catch (Exception)
            {
            }
            // A new instance is made visible, so the user can see the document that commands
            // change. No document is opened here, so iDoc stays null.
            if (iApplication == null)
            {
                iWord = new Word.ApplicationClass();
                iApplication = iWord.Application;
                iWord.Visible = true;
                iDocs = iWord.Documents;
            }
            else
            {
                // Reading the documents or the active document can throw, for example when Word
                // has no document open. Any exception is swallowed, so iDoc may reach _Startup as
                // null.
                try
                {
                    iDocs = iApplication.Documents;
                    iDoc = iApplication.ActiveDocument;
                }
                catch (Exception)
                {
                }
            }
            
            // startup code behind
            iGlue._Startup(iApplication,iDoc);
        }
        #endregion
        #region TreeMethods
        private void BuildMethodList()
        {
            System.Reflection.MethodInfo[] methods = iApplication.GetType().GetMethods();
            List<MethodInfo> sortedMethods = new List<MethodInfo>();
            
            foreach (MethodInfo method in methods)
            {
                if (method.GetParameters().Length == 0 && method.IsPublic)// no parameters and public
                {
                    sortedMethods.Add(method);
                }
            }
        }
        #endregion

        #region Execute
        /// <summary>
        /// execute for textbox
        /// </summary>
        private void doKeyPress(object sender, KeyPressEventArgs e)
        {
            // Only Enter runs the command; every other key only edits text or drives the
            // completion list in doKeyDown.
            if (e.KeyChar == '\r')
            {
                doExecute();
            }
        }

        /// <summary>
        /// Splits the trimmed text with the same separators BuildTree used, then matches the words
        /// one by one against the tree from the top level down. The walk stops at the first word
        /// with no matching child. The node reached last is selected and executed, with the
        /// remaining words as its argument. If not even the first word matches, nothing runs and
        /// the text stays as typed.
        /// </summary>
        private void doExecute()
        {
            // check for normalized existence first
            // and normalize
            string lwholeCommand= iTextBox.Text;

            lwholeCommand = lwholeCommand.Trim();

            
            // get the command and find it in the tree 
            //and get the node, or not if exists
				
            ArrayList separators = new ArrayList();
            ArrayList brokenCommand = new ArrayList();
				
            separators.Add("_");
            separators.Add(" ");
            separators.Add("!");
            separators.Add("-");
				
            brokenCommand = ihathNormalizer.sentencesplit(separators, lwholeCommand);
				
            // if still got items
            if (brokenCommand.Count > 0)
            {
                // process
                // get the root collection
                TreeNodeCollection coll = itreeView.Nodes;
                TreeNode selectedNode = null;
                // Starts past the end as a placeholder; it is read only after at least one word
                // has matched, and by then it holds that word's index.
                int lLastMatch = brokenCommand.Count;
					
                // loop in
                for (int i = 0; i < brokenCommand.Count; i++)
                {
                    // Blank words are skipped but still take an index, so lLastMatch counts
                    // positions in brokenCommand, not matched words.
                    if (brokenCommand[i].ToString().Trim().Length > 0)
                    {
                        // look for node with text = this
                        TreeNode tnode = null;
                        foreach (TreeNode n in coll)
                        {
                            if (n.Text.Equals(brokenCommand[i].ToString(), StringComparison.CurrentCultureIgnoreCase))
                            {
                                tnode = n;
                            }
                        }
                        // Everything from this word on, including the unmatched word itself,
                        // becomes the argument string.
                        if (tnode == null)
                        {
                            // result is not complete
                            break;
                        }
                        else
                        {
                            // still adding
                            lLastMatch = i;
                            selectedNode = tnode;
                            coll = selectedNode.Nodes;
                        }
                    }
                }
					
                // if selected is not null
                // are there args
                if (selectedNode != null)
                {
                    // select it
                    itreeView.SelectedNode = selectedNode;
						
                    // When every word matched, the loop below runs zero times and the empty string
                    // makes doExecuteTreeNode call Execute without an argument.
                    string args = "";
						
                    // Words after the last matched one are joined with single spaces to form the
                    // argument. Example: with 4 words and the first 2 matched, lLastMatch is 1,
                    // so items 2 and 3 become the argument.
                    for (int i = lLastMatch + 1; i < brokenCommand.Count; i++)
                    {
                        args = args + (args.Length > 0 ? " " : "") + brokenCommand[i];
                    }
                    doExecuteTreeNode(args);
                }
            }
        }
        
        /// <summary>
        /// Runs the selected node's command, with no argument when the string is empty and with the
        /// string otherwise. The result's text, or "done" for a null result, replaces the typed
        /// command.
        /// </summary>
        private void doExecuteTreeNode(string argumentString)
        {
            if (itreeView.SelectedNode.Tag != null)
            {
                try
                {
                    ihathSlang _ihathSlang = (ihathSlang)itreeView.SelectedNode.Tag;
                    object o = argumentString.Length == 0 ? _ihathSlang.Execute() : _ihathSlang.ExecuteWith(argumentString);
                    if (o != null)
                        iTextBox.Text = o.ToString();
                    else
                        iTextBox.Text = "done";
                }
                catch (Exception e1)
                {
                    // Shows the inner exception's message when there is one, otherwise the
                    // exception's own message, so a failure never escapes the key handler.
                    iTextBox.Text = (e1.InnerException ?? e1).Message;
                }
            }
        
        }
        
        /// <summary>
        /// The tree's context-menu Execute item: it runs the selected node's command the same way,
        /// but never passes an argument string.
        /// </summary>
        private void doExecuteTreeNode(Object sender, EventArgs e)
        {
            if (itreeView.SelectedNode.Tag != null)
            {
                try
                {
                    ihathSlang _ihathSlang = (ihathSlang)itreeView.SelectedNode.Tag;
                    object o = _ihathSlang.Execute();
                    if (o != null)
                        iTextBox.Text = o.ToString();
                    else
                        iTextBox.Text = "done";
                }
                catch (Exception e1)
                {
                    iTextBox.Text = (e1.InnerException ?? e1).Message;
                }
            }            
        }

        #endregion
        #region AutoCompleteMethods
        /// <summary>
        /// function to select the item in the autocomplete
        /// and replace textbox with it
        /// </summary>
        private void selectItem()
        {
            // Replaces the partly typed word with the chosen item and puts the caret after it.
            // Example: in "make bo" with the caret at 7 and typed "bo", first is 5, s1 is "make ",
            // s3 is empty, the text becomes "make Bold", and the caret moves to 9.
            if (wordMatched)
            {
                int first = iTextBox.SelectionStart - typed.Length;
                int last = iTextBox.SelectionStart;
                // Keeps last inside the text, so Substring cannot run past the end.
                if (last >= iTextBox.Text.Length)
                {
                    last = iTextBox.Text.Length;
                }
                string s1 = iTextBox.Text.Substring(0, first);
                string s2 = iAutoComplete.SelectedItem.ToString();
                string s3 = iTextBox.Text.Substring(last, iTextBox.Text.Length - last);
                iTextBox.Text = s1 + s2 + s3;
                iTextBox.SelectionStart = s1.Length + s2.Length;
            }
        }
        private void doMouseDown(object sender, MouseEventArgs e)
        { 
           
        }
        
        
        /// <summary>
        /// Drives the completion list from key codes, before the text box processes the key.
        /// </summary>
        private void doKeyDown(Object sender, KeyEventArgs e)
        {
            int cPos = iTextBox.SelectionStart;
        	String lastchar ="";
           
            if (cPos > 0 )
            {
                // The character just before the caret, or empty at the start. The Back branch uses
                // it to tell whether a space is about to be deleted.
                lastchar = iTextBox.Text.Substring(cPos - 1, 1);
            }
            
            // KeyData includes modifiers, so only an unmodified Space lands here. Shift+Space
            // falls through to the last branch, where it accepts the selected item.
            if (e.KeyData == Keys.Space)
            {
                if (!iAutoComplete.Visible)
                {
                    bool b = populateListBox();
                   
                    if (b)
                    {
                        // Places the list one line below the caret: the font height rounded up,
                        // plus 2 pixels of gap, and 2 pixels to the right.
                        Point p = iTextBox.GetPositionFromCharIndex(iTextBox.SelectionStart);

                        p.Y = p.Y + (int)Math.Ceiling(iTextBox.Font.GetHeight()) + 2;
                        p.X = p.X + 2;
                        iAutoComplete.Location = p;
                        iAutoComplete.BringToFront();
                        iAutoComplete.Show();
                    }
                }
                else
                {
                    // A second Space closes the list without inserting anything, and the prefix
                    // starts over.
                    iAutoComplete.Hide();
                    typed = "";
                }
            }
            else if (e.KeyCode == Keys.Back)
            {
                iToolTip.Hide();
                // Keeps typed in step with the text as characters are deleted, never shortening it
                // below empty.
                if (typed.Length > 0)
                    typed = typed.Substring(0, typed.Length - 1);
                    
				// Deleting the space that opened the list closes the list, since the next word is
				// then no longer being typed.
				if(lastchar == " ")
				{
					iAutoComplete.Hide();
				}
            }
            else if (e.KeyCode == Keys.Up)
            {
                iToolTip.Hide();
                if (iAutoComplete.Visible)
                {
                    wordMatched = true;
                    // The selection is clamped to the first and last items rather than wrapping
                    // around. Setting wordMatched lets Enter apply an item chosen only with the
                    // arrows.
                    if (iAutoComplete.SelectedIndex > 0)
                        iAutoComplete.SelectedIndex--;
                    // Marked handled so the caret does not also move in the text box.
                    e.Handled = true;
                }
            }
            else if (e.KeyCode == Keys.Down)
            {
                iToolTip.Hide();
                if (iAutoComplete.Visible)
                {
                    wordMatched = true;
                    if (iAutoComplete.SelectedIndex < iAutoComplete.Items.Count - 1)
                        iAutoComplete.SelectedIndex++;
                    e.Handled = true;
                }
            }
            else if (e.KeyCode == Keys.D9)
            {
                // namespace
                // searchTree reads and writes these fields, so they are reset before each search.
                nameSpaceNode = null;
                foundNode = false;
                currentPath = "";
                // With continueUntilFind true, the search follows matching nodes as deep as the
                // text allows instead of stopping at the first non-matching sibling.
                searchTree(itreeView.Nodes, iTextBox.Text, true);
                if (nameSpaceNode != null)
                {
                    if (nameSpaceNode.Tag is string)
                    {

                        iToolTip.Text = (string)nameSpaceNode.Tag;
                        Point p = iTextBox.GetPositionFromCharIndex(iTextBox.SelectionStart);

                        p.Y = p.Y + (int)Math.Ceiling(iTextBox.Font.GetHeight()) + 2;
                        p.X = p.X - 10;
                        iToolTip.Location = p;
                        // Estimates 6 pixels per character, set once through Width and again
                        // through Size.
                        iToolTip.Width = iToolTip.Text.Length * 6;
                        iToolTip.Size = new Size(iToolTip.Text.Length * 6, iToolTip.Height);
                        // Past 300 pixels the box wraps into rows of about 50 characters, each 15
                        // pixels high. Example: 130 characters give 780 pixels, so the width
                        // becomes 300 and the height 130 / 50 = 2 rows, 30 pixels. Integer
                        // division drops the remainder.
                        if (iToolTip.Width > 300)
                        {
                            iToolTip.Width = 300;
                            int norow = 0;
                            norow = iToolTip.Text.Length / 50 ;
                            iToolTip.Height = norow * 15;
                        }
                        iToolTip.Show();
                    }
                }
            }
            else if (e.KeyCode == Keys.D8)
            {
                // meaning to
                iToolTip.Hide();
            }
            else
            {
                // KeyCode is a virtual-key code without the modifiers (Mono's KeyValue keeps them),
                // not a character: 48–57 are the digit keys and 65–90 the letter keys. Keys outside
                // the kept bands count as non-typing keys that accept or close the list; Shift,
                // Ctrl and Alt pressed alone leave it open.
                int lKeyCode = (int)e.KeyCode;
                if (lKeyCode < (int)Keys.D0 || (lKeyCode > (int)Keys.D9 && lKeyCode < (int)Keys.A) || lKeyCode > (int)Keys.Z)
                {
                    // Pressing Shift, Ctrl or Alt alone does not close the list, so modified keys
                    // can still be typed.
                    if (iAutoComplete.Visible && e.KeyCode != Keys.ShiftKey && e.KeyCode != Keys.ControlKey && e.KeyCode != Keys.Menu)
                    {
                        // Enter, Tab and Space accept the selection and are marked handled. Every
                        // other non-typing key only closes the list.
                        if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab || e.KeyCode == Keys.Space )
                        {
                            iToolTip.Hide();
                            selectItem();
                            typed = "";
                            wordMatched = false;
                            e.Handled = true;
                        }
                        iAutoComplete.Hide();
                    }
                }
                else
                {
                    if (iAutoComplete.Visible)
                    {
                        // For letter keys, the key code is the uppercase letter and, for digits,
                        // the digit character. The comparison below lowercases both sides, so case
                        // does not matter.
                        char z = (char)lKeyCode;
                        typed = typed + z;
                        wordMatched = false;
                        for (int i = 0; i < iAutoComplete.Items.Count; i++)
                        {
                            // Selects the first item that starts with the prefix. Example: with
                            // items "Bold" and "Bullets", "b" selects Bold and "bu" selects
                            // Bullets; with no match, wordMatched stays false and selectItem does
                            // nothing.
                            if (iAutoComplete.Items[i].ToString().ToLower().StartsWith(typed.ToLower()))
                            {
                                wordMatched = true;
                                iAutoComplete.SelectedIndex = i;
                                break;
								
                            }
                        }
                    }
                    else
                    {
                        // Typing while the list is closed is not tracked, so a later prefix counts
                        // only from when the list opened.
                        typed = "";
                    }
                }
            }				
        }
        
        /// <summary>
        /// Fills the list with the child words of the deepest tree node matching the text so far.
        /// It returns true only when that node has children, and only then does doKeyDown show the
        /// list.
        /// </summary>
        private bool populateListBox()
        {
            bool isThere = false;
			
            // find in treeview and get all nodes
            ArrayList brokenCommand = new ArrayList();
            brokenCommand = getWordList();
            ArrayList result = new ArrayList();
            if (brokenCommand.Count > 0)
            {
                // findNode only ever sets this field, so it is cleared first; otherwise an earlier
                // match would survive a search that finds nothing.
                findNodeResult = null;
                findNode(brokenCommand, itreeView.Nodes);
                if (findNodeResult != null)
                {
                    iAutoComplete.Items.Clear();
                    if (findNodeResult.Nodes.Count > 0)
                    {
                        isThere = true;
						
                        for (int i = 0; i < findNodeResult.Nodes.Count; i++)
                        {
                            result.Add(findNodeResult.Nodes[i].Text);
                        }
						
                        // The words are sorted with the default string comparer before they are
                        // added, so the list appears in alphabetical order whatever order the tree
                        // was built in.
                        result.Sort();
                        for (int i = 0; i < result.Count; i++)
                        {
                            iAutoComplete.Items.Add(new GListBoxItem(result[i].ToString(),0));
                        }
                    }
                }
            }
            
            // When nothing matches, the list is left as it was but stays hidden, because false is
            // returned.
            return isThere;
        }
        
		
        /// <summary>
        /// Reads backwards from the caret to the nearest space or newline, or to the start of the
        /// text, then reverses and trims what it collected. Example: "make bo" with the caret at 7
        /// collects "ob ", reverses it to " bo" and returns "bo".
        /// </summary>
        private string getLastWord()
        {
            string lLastWord = string.Empty;
            int pos = iTextBox.SelectionStart;
            
            // With the caret at position 0 or 1, the result is empty.
            if (pos > 1)
            {
                string lTemp = "";
                char c = Char.MinValue;
                // The separator character itself is collected too; the Trim at the end removes it.
                while (c != ' ' && c != '\n' && pos > 0)
                {
                    pos--;
                    lTemp = iTextBox.Text.Substring(pos, 1);
                    c = lTemp[0];
                    lLastWord = lLastWord + c;
                }
                char[] lChars = lLastWord.ToCharArray();
                Array.Reverse(lChars);
                lLastWord = new string(lChars);
            }
            return lLastWord.Trim();
        }
        
        /// <summary>
        /// Splits the whole trimmed text into words.
        /// </summary>
        private ArrayList getWordList()
        {
            // check for normalized existence first
            // and normalize
            string lwholeCommand= iTextBox.Text;
            lwholeCommand = lwholeCommand.Trim();
				
            ArrayList separators = new ArrayList();
            ArrayList brokenCommand = new ArrayList();
				
            // These are the same separators that BuildTree and doExecute use, so completion words
            // line up with command paths.
            separators.Add("_");
            separators.Add(" ");
            separators.Add("!");
            separators.Add("-");

            brokenCommand = ihathNormalizer.sentencesplit(separators, lwholeCommand);
            
            return brokenCommand;
        }
        
        /// <summary>
        /// Recursive: each call takes the next space-separated word of path, adds it to
        /// currentPath, and looks at this level for a node whose FullPath equals currentPath. On a
        /// match it records the node and searches its children with the rest of the path. Example:
        /// "Insert Table" matches "Insert" at the top level, then "Insert Table" one level down.
        /// Once no space is left, path keeps its last word, so the next level compares against that
        /// word repeated and matches nothing unless such a node exists.
        /// </summary>
        private void searchTree(TreeNodeCollection treeNodes, string path, bool continueUntilFind)
        {
            // Checked first, so one stop signal ends every pending level of the recursion without
            // further comparisons.
            if (foundNode)
                return;
            
            string firstName = "";
            int index = 0;
            
            // break final path
            index = path.IndexOf(" ");
            
            // The word is removed from path together with its trailing space, so the next call
            // starts with the following word.
            if (index != -1)
            {
                firstName = path.Substring(0,index);
                if(currentPath != "")
                {
                    currentPath = currentPath + " " + firstName;
                }
                else
                {
                    currentPath = firstName;
                }
                path = path.Remove(0,index+1);
            }
            else
            {
                if(currentPath != "")
                {
                    currentPath = currentPath + " " + path;
                }
                else
                {
                    currentPath = path;
                }
            }
            
            for (int i = 0; i < treeNodes.Count; i++)
            {
                // FullPath joins words with the tree's space separator, and the comparison is
                // case-sensitive, unlike the case-insensitive word matching in findNode.
                if (treeNodes[i].FullPath == currentPath)
                {
                    if(continueUntilFind)
                        nameSpaceNode = treeNodes[i];
                    
                    nameSpaceNode = treeNodes[i];
                    
                    // found it, search next word
                    searchTree(treeNodes[i].Nodes, path,continueUntilFind);
                }
                else
                {
                    // In stop-at-mismatch mode, the first sibling that differs ends the entire
                    // search, not just this level.
                    if(!continueUntilFind)
                    {
                        foundNode = true;
                        return;
                    }
                }
            }
            
        }
        /// <summary>
        /// Depth-first search for the node whose space-joined FullPath equals path exactly. The
        /// return ends only this level's loop, so a deeper match still lets the outer levels
        /// continue; findNodeResult keeps the last match.
        /// </summary>
        private void findNode(string path, TreeNodeCollection treeNodes)
        {
            for (int i = 0; i < treeNodes.Count; i++)
            {
                if (treeNodes[i].FullPath == path)
                {
                    findNodeResult = treeNodes[i];
                    return;
                }
                else
                {
                    if (treeNodes[i].Nodes.Count > 0)
                    {
                        findNode(path, treeNodes[i].Nodes);
                    }
                
                }
            }
        }
        
        /// <summary>
        /// Follows the words down the tree the same way doExecute does, ignoring case and stopping
        /// at the first word with no match. findNodeResult ends on the deepest matched node, or
        /// stays as it was when even the first word fails.
        /// </summary>
        private void findNode(ArrayList brokenCommand, TreeNodeCollection treeNodes)
        {
            if (brokenCommand.Count > 0)
            {
                // process
                // get the root collection
                TreeNode selectedNode = treeNodes[0];
                TreeNodeCollection coll = treeNodes;
					
                // loop in
                for (int i = 0; i < brokenCommand.Count; i++)
                {
                    if (brokenCommand[i].ToString().Trim().Length > 0)
                    {
                        // look for node with text = this
                        TreeNode tnode = null;
                        foreach (TreeNode n in coll)
                        {
                            if (n.Text.Equals(brokenCommand[i].ToString(), StringComparison.CurrentCultureIgnoreCase))
                            {
                                tnode = n;
                            }
                        }
                        if (tnode == null)
                        {
                            break;
                        }
                        else
                        {
                            selectedNode = tnode;
                            coll = selectedNode.Nodes;
                            // Written at each step, so a partial match still gives populateListBox
                            // the node whose children are the next possible words.
                            findNodeResult = tnode;
                        }
                    }
                }
					

            }			
        }
        #endregion
        #region Events
        /// <summary>
        /// Sends focus straight back, so keys go on reaching doKeyDown in the text box even after
        /// the list is clicked.
        /// </summary>
        private void AutoCompleteKeyDown(object sender, KeyEventArgs e)
        {
            iTextBox.Focus();
        }
        private void AutoCompleteDoubleClick(object sender, EventArgs e)
        {
            if (iAutoComplete.SelectedItems.Count == 1)
            {
                // A double-click applies the item even when nothing was typed, so wordMatched is
                // forced on for selectItem and cleared afterwards.
                wordMatched = true;
                selectItem();
                iAutoComplete.Hide();
                iTextBox.Focus();
                wordMatched = false;
            }
        }
        /// <summary>
        /// Keeps the caret in the text box while the selection changes, whether by mouse or by the
        /// arrow-key handling in doKeyDown.
        /// </summary>
        private void AutoCompleteSelectedIndexChanged(Object sender, EventArgs e)
        {
            iTextBox.Focus();
        }
        
        /// <summary>
        /// The tooltip box is only for display; focusing it passes focus back to the text box.
        /// </summary>
        private void doToolTipEnter(Object sender, EventArgs e)
        {
            iTextBox.Focus();
        }


        #region TrayIcon/MenuHotKey


        /// <summary>
        /// The title-bar help button opens the about box without blocking this window.
        /// </summary>
        private void doHelpButton(object sender, CancelEventArgs e)
        {
            new AboutBox().Show();
        }

        /// <summary>
        /// Lets the user choose a new hotkey. The old one is released first, because Windows
        /// refuses to register a second hotkey under the same window and id.
        /// </summary>
        private void displayShortcut()
        {
            byte lModHotKeyPressed = 0;
            lModHotKeyPressed = Properties.Settings.Default.HotkeyMod;
            // The saved character becomes a key value for the dialog, which works for letters
            // because their key codes equal their uppercase character codes.
            Keys lKeyHotKeyPressed = (Keys) Properties.Settings.Default.HotkeyChar;

            FrmSpecifyShortcut frmHotKeyPressed = new FrmSpecifyShortcut(lModHotKeyPressed, lKeyHotKeyPressed);
            if (frmHotKeyPressed.ShowDialog() == DialogResult.OK)
            {
                UnregisterHotKey(this.Handle, this.GetType().GetHashCode());
                bool lRegistered = RegisterHotKey(this.Handle, this.GetType().GetHashCode(), frmHotKeyPressed.ShortcutInput1.Win32Modifiers,
                    frmHotKeyPressed.ShortcutInput1.CharCode);
                // Settings are saved only when registration succeeds, so a rejected combination
                // leaves the stored hotkey unchanged and registers it again.
                if (lRegistered)
                {
                    Properties.Settings.Default.HotkeyMod = frmHotKeyPressed.ShortcutInput1.Win32Modifiers;
                    Properties.Settings.Default.HotkeyChar = (char)frmHotKeyPressed.ShortcutInput1.CharCode;

                    Properties.Settings.Default.Save();
                }
                else
                    initializeHotKey();
            }

        }
        /// <summary>
        /// The tray menu's Shortcut item and a plain click on the tray icon both open the same
        /// shortcut dialog.
        /// </summary>
        private void iShortCutMenuItem_Click(object sender, System.EventArgs e)
		{			
			displayShortcut();
		}

		private void doClick(object sender, System.EventArgs e)
		{
			displayShortcut();
		}
        
        #endregion
        private void MainForm_Load(Object sender, EventArgs e)
        {
        }
        
		/// <summary>
		/// Releases the system-wide hotkey when the window closes, using the same id it was
		/// registered with.
		/// </summary>
		private void doClose(object sender, FormClosedEventArgs e)
        {
            UnregisterHotKey(this.Handle, this.GetType().GetHashCode());
        }
        #endregion

    }
}
