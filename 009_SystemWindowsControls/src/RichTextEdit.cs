using System.IO;
using System.Windows.Documents;
using System.Windows.Media;

namespace System.Windows.Controls
{
    /// <summary>Attributes of the selected text that FontStyle and FontWeight don't carry.</summary>
    [Flags]
    public enum TextAttributes { None = 0, Underline = 1 }

    /// <summary>Control codes InsertCtrlCode puts at the caret.</summary>
    public enum ControlCode { NewLine, Indent }

    /// <summary>
    /// The rich text editor of the client's mail (Mail.xaml), on the WPF RichTextBox: the
    /// formatting properties act on the selection, and a Snapshot saves the text as XAML.
    /// </summary>
    public class RichTextEdit : RichTextBox
    {
        public delegate void SelectionChangedHandler(object sender);

        public event SelectionChangedHandler OnSelectionChanged;

        public RichTextEdit()
        {
            SelectionChanged += (sender, e) => { if (OnSelectionChanged != null) OnSelectionChanged(this); };
        }

        /// <summary>The editor's text at one moment, written out by Serialize.</summary>
        public class Snapshot
        {
            private readonly TextRange _range;

            internal Snapshot(TextRange range)
            {
                _range = range;
            }

            /// <summary>Writes the snapshot's whole text as XAML; selectionOnly is not read (Mail passes false).</summary>
            public void Serialize(bool selectionOnly, Stream stream)
            {
                _range.Save(stream, DataFormats.Xaml);
            }
        }

        public Snapshot QueryText()
        {
            return new Snapshot(new TextRange(Document.ContentStart, Document.ContentEnd));
        }

        /// <summary>Reads text written by Snapshot.Serialize in at the caret.</summary>
        public void InsertDeserialization(bool selectionOnly, Stream stream)
        {
            new TextRange(CaretPosition, CaretPosition).Load(stream, DataFormats.Xaml);
        }

        public void InsertString(string text)
        {
            CaretPosition.InsertTextInRun(text);
        }

        public void InsertCtrlCode(ControlCode code)
        {
            InsertString(code == ControlCode.Indent ? "\t" : Environment.NewLine);
        }

        public void MoveCursor(int offset)
        {
            CaretPosition = Document.ContentStart.GetPositionAtOffset(offset) ?? Document.ContentStart;
        }

        public void RemoveSelection()
        {
            Selection.Text = string.Empty;
        }

        public void ClipboardCopy()
        {
            Copy();
        }

        public void ClipboardPaste()
        {
            Paste();
        }

        public Color FontForeground
        {
            get
            {
                SolidColorBrush brush = Selection.GetPropertyValue(TextElement.ForegroundProperty) as SolidColorBrush;
                return brush != null ? brush.Color : Colors.Black;
            }
            set { Selection.ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(value)); }
        }

        public new FontStyle FontStyle
        {
            get
            {
                object value = Selection.GetPropertyValue(TextElement.FontStyleProperty);
                return value is FontStyle ? (FontStyle)value : FontStyles.Normal;
            }
            set { Selection.ApplyPropertyValue(TextElement.FontStyleProperty, value); }
        }

        public new FontWeight FontWeight
        {
            get
            {
                object value = Selection.GetPropertyValue(TextElement.FontWeightProperty);
                return value is FontWeight ? (FontWeight)value : FontWeights.Normal;
            }
            set { Selection.ApplyPropertyValue(TextElement.FontWeightProperty, value); }
        }

        public TextAttributes TextAttributes
        {
            get
            {
                TextDecorationCollection decorations = Selection.GetPropertyValue(Inline.TextDecorationsProperty) as TextDecorationCollection;
                return decorations != null && decorations.Count > 0 ? TextAttributes.Underline : TextAttributes.None;
            }
            set
            {
                Selection.ApplyPropertyValue(Inline.TextDecorationsProperty,
                    (value & TextAttributes.Underline) != 0 ? TextDecorations.Underline : new TextDecorationCollection());
            }
        }
    }
}
