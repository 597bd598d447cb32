using System;
using Word = Microsoft.Office.Interop.Word;

namespace TelmeVia
{
    ///<summary>
    /// The commands: MainForm turns each public method into words (Insert_Text: "insert text")
    ///</summary>
    public class OfficeCodeBehind
    {
        Word.Application iApplication;

        // Not public, so it is no command. The document may be null when Word has none open.
        internal void _Startup(Word.Application application, Word._Document document)
        {
            iApplication = application;
        }

        public void New_Document()
        {
            object lMissing = Type.Missing;
            iApplication.Documents.Add(ref lMissing, ref lMissing, ref lMissing, ref lMissing);
        }

        public void Insert_Text(string text)
        {
            iApplication.Selection.TypeText(text);
        }

        public void Insert_Paragraph()
        {
            iApplication.Selection.TypeParagraph();
        }

        // "bold" and "don't bold" both reach this, so it turns bold on and off.
        [Negatable]
        public void Bold()
        {
            Word.Font lFont = iApplication.Selection.Font;
            lFont.Bold = lFont.Bold == 0 ? 1 : 0;
        }

        public void Set_Font([PossibleValueList("Arial", "Courier", "Verdana")] string name)
        {
            iApplication.Selection.Font.Name = name;
        }
    }
}
