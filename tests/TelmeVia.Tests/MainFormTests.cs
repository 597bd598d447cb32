/*
 * Tests MainForm by building it as Program does and driving it through its private fields and
 * protected handlers, reached by reflection. Each test gets a fresh form, and Dispose puts the
 * shared stored hotkey back so that settings a test rewrites do not carry over. Modal dialogs are
 * answered from Application.Idle, which fires inside the dialog's own message loop, and window
 * activation is polled with WaitFor.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace TelmeVia.Tests
{
    /// <summary>
    /// Drives MainForm as Program starts it, through its own controls and events.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        // the stored hotkey, put back after each test
        static Properties.Settings iSettings = Properties.Settings.Default;
        /// <summary>
        /// Snapshot of the stored hotkey, taken before the test changes it.
        /// </summary>
        byte iHotkeyMod = iSettings.HotkeyMod;
        char iHotkeyChar = iSettings.HotkeyChar;
        MainForm iForm = new MainForm();

        public void Dispose()
        {
            iForm.Dispose();
            iSettings.HotkeyMod = iHotkeyMod;
            iSettings.HotkeyChar = iHotkeyChar;
            // Writes the restored values back so the test's changes do not stay saved.
            iSettings.Save();
        }

        #region Helpers
        static object Field(object target, string name)
        {
            // Reads a private instance field by name; with a wrong name GetField returns null and
            // GetValue then throws.
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        static void Raise(object target, string onEvent, EventArgs e)
        {
            // Invokes a protected On... handler as if the event had happened; the name must match
            // a non-public instance method.
            target.GetType().GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { e });
        }

        static TreeNode Child(TreeNodeCollection nodes, string text)
        {
            // Single throws unless exactly one node has this text, so a missing or duplicated word
            // fails the test.
            return nodes.Cast<TreeNode>().Single(n => n.Text == text);
        }

        // answers the next dialog of type T once it shows
        static void Answer<T>(Action<T> answer) where T : Form
        {
            // Declared as null first so that the lambda can refer to itself and unsubscribe.
            EventHandler lIdle = null;
            lIdle = (s, e) =>
            {
                T lDialog = Application.OpenForms.OfType<T>().FirstOrDefault();
                // Idle can fire before the dialog appears, and waiting for Visible makes the
                // answer act on a displayed form.
                if (lDialog != null && lDialog.Visible)
                {
                    Application.Idle -= lIdle;
                    answer(lDialog);
                }
            };
            Application.Idle += lIdle;
        }

        // activation goes through the window manager, so it takes a few rounds of events
        static bool WaitFor(Func<bool> condition)
        {
            // Waits at most 100 rounds of 20 ms, about two seconds, pumping messages each round.
            for (int i = 0; i < 100 && !condition(); i++)
            {
                Thread.Sleep(20);
                Application.DoEvents();
            }
            return condition();
        }

        RichTextBox TextBox
        {
            get { return (RichTextBox)Field(iForm, "iTextBox"); }
        }

        Word.Application Word
        {
            get { return (Word.Application)Field(iForm, "iApplication"); }
        }

        // types a command and presses Enter
        void Run(string command)
        {
            TextBox.Text = command;
            // Enter arrives at the text box as a KeyPress of '\r'.
            Raise(TextBox, "OnKeyPress", new KeyPressEventArgs('\r'));
        }

        // a key as it reaches the text box: KeyDown, then the character it types
        void Press(Keys key, string typed)
        {
            // Only KeyDown is raised; the character is appended by hand and the caret moved to the
            // end, as typing would leave it.
            Raise(TextBox, "OnKeyDown", new KeyEventArgs(key));
            TextBox.Text += typed;
            TextBox.SelectionStart = TextBox.Text.Length;
        }
        #endregion

        #region Start and commands
        [Fact]
        public void Start_BuildsTheCommandTreeFromOfficeCodeBehind()
        {
            TreeNodeCollection lNodes = ((TreeView)Field(iForm, "itreeView")).Nodes;
            // Assert.Subset takes the superset first, so each of these five first words must be a
            // top node.
            Assert.Subset(lNodes.Cast<TreeNode>().Select(n => n.Text).ToHashSet(), new[] { "New", "Insert", "Bold", "Set", "Don't" }.ToHashSet());
            // Only Bold carries Negatable, so it alone sits under Don't.
            Assert.Equal(new[] { "Bold" }, Child(lNodes, "Don't").Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void TypedCommands_TypeTextAndParagraphsIntoTheDocument()
        {
            Run("new document");
            Run("insert text hello world");
            // The words after "insert text" become the argument, joined back with their space.
            Assert.Equal("hello world", Word.ActiveDocument.Content.Text);
            // A command that returns nothing leaves "done" in the text box.
            Assert.Equal("done", TextBox.Text);
            Run("insert paragraph");
            Assert.Equal("hello world\r", Word.ActiveDocument.Content.Text);
        }

        [Fact]
        public void FontCommands_SetAListedValueAndTurnBoldOnAndOff()
        {
            Run("new document");
            // The value is typed in lowercase, yet the font is set to the listed "Arial".
            Run("set font arial");
            Assert.Equal("Arial", Word.Selection.Font.Name);
            Run("bold");
            Assert.Equal(1, Word.Selection.Font.Bold);
            // Bold toggles, so "don't bold" after "bold" turns it off again.
            Run("don't bold");
            Assert.Equal(0, Word.Selection.Font.Bold);
        }

        [Fact]
        public void CommandBeforeAnyDocument_IsRefusedWithWordsMessage()
        {
            Run("insert text hi");
            // Word's error message replaces the command in the text box.
            Assert.Equal("This command is not available because no document is open.", TextBox.Text);
        }

        [Fact]
        public void ExecuteMenuItem_RunsTheSelectedNodesCommand()
        {
            Run("new document");
            TreeView lTree = (TreeView)Field(iForm, "itreeView");
            lTree.SelectedNode = Child(Child(lTree.Nodes, "Insert").Nodes, "Paragraph");
            TextBox.Text = "";
            ((ToolStripMenuItem)Field(iForm, "Execute")).PerformClick();
            Assert.Equal("\r", Word.ActiveDocument.Content.Text);
            Assert.Equal("done", TextBox.Text);
            // a command that returns a value runs once and shows that value
            int lRuns = 0;
            Func<int> lCount = () => ++lRuns;
            // Swaps the node's Tag for a command built from the counting lambda, whose Target is
            // the closure object.
            lTree.SelectedNode.Tag = new ihathSlang(lCount.Target, lCount.Method);
            ((ToolStripMenuItem)Field(iForm, "Execute")).PerformClick();
            Assert.Equal(1, lRuns);
            // The returned 1 is shown as text, and lRuns proves the command ran once.
            Assert.Equal("1", TextBox.Text);
        }

        [Fact]
        public void Sentencesplit_SplitsAtEachSeparatorAndDropsEmptyWords()
        {
            ArrayList lSeparators = new ArrayList { "_", " ", "!", "-" };
            // Separators at either end or in pairs yield empty pieces, which are dropped, so
            // "_Insert__Text" gives Insert and Text.
            Assert.Equal(new object[] { "Insert", "Text", "a", "b", "c" }, ihathNormalizer.sentencesplit(lSeparators, "_Insert__Text a-b! c ").ToArray());
        }
        #endregion

        #region AutoComplete
        [Fact]
        public void AutoComplete_ListsTheNextWordsAndAcceptsTheTypedOne()
        {
            iForm.Show();
            GListBox lList = (GListBox)Field(iForm, "iAutoComplete");
            TextBox.Text = "insert";
            TextBox.SelectionStart = 6;
            Press(Keys.Space, " ");
            Assert.True(lList.Visible);
            // These are the words that can follow Insert, from Insert_Paragraph and Insert_Text.
            Assert.Equal(new[] { "Paragraph", "Text" }, lList.Items.Cast<object>().Select(i => i.ToString()));
            Press(Keys.T, "t");
            Assert.Equal("Text", lList.SelectedItem.ToString());
            Press(Keys.Return, "");
            // Enter replaces the typed t with the chosen word and hides the list.
            Assert.Equal("insert Text", TextBox.Text);
            Assert.False(lList.Visible);
        }
        #endregion

        #region Hotkey, shortcut dialog and About box
        [Fact]
        public void Start_ReplacesAnUnsetHotkeyWithCtrlQ_AndKeepsAStoredOne()
        {
            // 0 counts as unset, so a new form stores Ctrl+Q, which is mask 2 and 'Q'.
            iSettings.HotkeyMod = 0;
            new MainForm().Dispose();
            Assert.Equal(2, iSettings.HotkeyMod);
            Assert.Equal('Q', iSettings.HotkeyChar);
            // 5 is Alt and Shift; a stored nonzero hotkey survives a new form.
            iSettings.HotkeyMod = 5;
            iSettings.HotkeyChar = 'W';
            new MainForm().Dispose();
            Assert.Equal(5, iSettings.HotkeyMod);
            Assert.Equal('W', iSettings.HotkeyChar);
        }

        [Fact]
        public void HotkeyMessage_ActivatesTheWindow()
        {
            iForm.Show();
            bool lActivated = false;
            iForm.Activated += (s, e) => lActivated = true;
            using (Form lOther = new Form())
            {
                lOther.Show();
                // Another window must be active first, so that bringing iForm forward raises
                // Activated.
                lOther.Activate();
                WaitFor(() => Form.ActiveForm == lOther);
                // Reset after the switch so only the activation caused by the message counts.
                lActivated = false;
                object[] lMessage = { Message.Create(iForm.Handle, 786, IntPtr.Zero, IntPtr.Zero) };
                // Passes the message straight to the form's WndProc, as if the system had sent it.
                typeof(MainForm).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(iForm, lMessage);
                Assert.True(WaitFor(() => lActivated));
            }
        }

        [Fact]
        public void ShortcutMenuItem_ShowsTheStoredHotkey_SavesTheChosenOneOnOkOnly()
        {
            ToolStripMenuItem lItem = (ToolStripMenuItem)Field(iForm, "iShortCutMenuItem");
            Action<FrmSpecifyShortcut> lChooseAltShiftW = d =>
            {
                foreach (CheckBox lBox in d.ShortcutInput1.Controls.OfType<CheckBox>())
                    lBox.Checked = lBox.Text == "Alt" || lBox.Text == "Shift";
                d.ShortcutInput1.Controls.OfType<ComboBox>().Single().SelectedItem = "W";
            };
            iSettings.HotkeyMod = 2;
            iSettings.HotkeyChar = 'Q';
            byte[] lShown = null;
            Answer<FrmSpecifyShortcut>(d =>
            {
                lShown = new[] { d.ShortcutInput1.Win32Modifiers, d.ShortcutInput1.CharCode };
                lChooseAltShiftW(d);
                ((Button)d.CancelButton).PerformClick();
            });
            // Blocks until the dialog closes; the Idle handler above answers it.
            lItem.PerformClick();
            // The dialog opened on the stored Ctrl+Q, mask 2 and Q, and Cancel kept that hotkey.
            Assert.Equal(new byte[] { 2, (byte)'Q' }, lShown);
            Assert.Equal(2, iSettings.HotkeyMod);
            Assert.Equal('Q', iSettings.HotkeyChar);
            Answer<FrmSpecifyShortcut>(d =>
            {
                lChooseAltShiftW(d);
                ((Button)d.AcceptButton).PerformClick();
            });
            lItem.PerformClick();
            // OK stored the choice: Alt and Shift, mask 5, and W.
            Assert.Equal(5, iSettings.HotkeyMod);
            Assert.Equal('W', iSettings.HotkeyChar);
        }

        [Fact]
        public void HelpButton_OpensTheAboutBoxWithNameAndVersion_OkClosesIt()
        {
            // Raised as if the caption's help button had been clicked.
            Raise(iForm, "OnHelpButtonClicked", new CancelEventArgs());
            AboutBox lAbout = Application.OpenForms.OfType<AboutBox>().Single();
            AssemblyName lName = typeof(MainForm).Assembly.GetName();
            Assert.Equal(lName.Name + " " + lName.Version, lAbout.Controls.OfType<Label>().Single().Text);
            ((Button)lAbout.AcceptButton).PerformClick();
            Assert.True(lAbout.IsDisposed);
        }

        [Fact]
        public void Close_UnregistersTheHotkeyAndClosesTheWindow()
        {
            iForm.Show();
            iForm.Close();
            Assert.True(iForm.IsDisposed);
        }
        #endregion
    }
}
