// Stand-in for Microsoft Word's interop assembly (Word is a host program these machines lack, and
// there is no COM here). It has only the members TelmeVia calls, named as the interop names them,
// and keeps its documents in memory: typed text goes to the active document's Content.Text.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public interface Application
    {
        Documents Documents { get; }
        Document ActiveDocument { get; }
        Selection Selection { get; }
    }

    public class ApplicationClass : Application
    {
        private Documents iDocuments = new Documents();
        private Selection iSelection;

        public ApplicationClass()
        {
            iSelection = new Selection(this);
        }

        public Application Application { get { return this; } }
        public bool Visible { get; set; }
        public Documents Documents { get { return iDocuments; } }

        /// <summary>
        /// Throws while no document is open, as Word does.
        /// </summary>
        public Document ActiveDocument
        {
            get
            {
                if (iDocuments.iActive == null)
                    throw new COMException("This command is not available because no document is open.");
                return iDocuments.iActive;
            }
        }

        public Selection Selection
        {
            get
            {
                // throws while no document is open
                Document lDocument = ActiveDocument;
                return iSelection;
            }
        }
    }

    public class Documents
    {
        internal Document iActive;

        /// <summary>
        /// Makes a new, empty document the active one.
        /// </summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            iActive = new DocumentClass();
            return iActive;
        }
    }

    public interface _Document
    {
        Range Content { get; }
    }

    public interface Document : _Document
    {
    }

    public class DocumentClass : Document
    {
        private Range iContent = new Range();
        public Range Content { get { return iContent; } }
    }

    public class Range
    {
        public string Text { get; set; } = "";
    }

    public class Selection
    {
        private ApplicationClass iApplication;
        private Font iFont = new Font();

        internal Selection(ApplicationClass application)
        {
            iApplication = application;
        }

        public Font Font { get { return iFont; } }

        public void TypeText(string Text)
        {
            iApplication.ActiveDocument.Content.Text += Text;
        }

        public void TypeParagraph()
        {
            TypeText("\r");
        }
    }

    public class Font
    {
        public int Bold { get; set; }
        public string Name { get; set; }
    }
}
