// Stand-in for ICSharpCode.TextEditor: a WinForms editor control over a plain multi-line TextBox
// (no syntax colouring), with the text area, selection, caret, document and edit actions that
// the callers use.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor
{
    /// <summary>The editor control.</summary>
    public class TextEditorControl : UserControl
    {
        private readonly TextBox box;
        private readonly EditorDocument document;
        private int updateLevel;

        public TextEditorControl()
        {
            box = new TextBox
            {
                Multiline = true,
                AcceptsTab = true,
                AcceptsReturn = true,
                WordWrap = false,
                ScrollBars = ScrollBars.Both,
                Dock = DockStyle.Fill,
                Font = new Font(FontFamily.GenericMonospace, 10f),
                HideSelection = false,
                MaxLength = 0,
            };
            Controls.Add(box);
            document = new EditorDocument(box);
            ActiveTextAreaControl = new TextAreaControl(new TextArea(box, document));
        }

        public TextAreaControl ActiveTextAreaControl { get; }

        public IDocument Document => document;

        public bool IsReadOnly
        {
            get { return box.ReadOnly; }
            set { box.ReadOnly = value; }
        }

        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value ?? ""; }
        }

        /// <summary>Begins a batch of changes; the control repaints once EndUpdate closes the last batch.</summary>
        public void BeginUpdate()
        {
            // SuspendLayout only holds off layout, so the text box can still repaint during a
            // batch, while ICSharpCode.TextEditor defers its repaint until the matching EndUpdate.
            if (updateLevel++ == 0) box.SuspendLayout();
        }

        public void EndUpdate()
        {
            if (updateLevel == 0) return;
            if (--updateLevel == 0)
            {
                box.ResumeLayout();
                box.Invalidate();
            }
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            box.ContextMenuStrip = ContextMenuStrip;
            base.OnContextMenuStripChanged(e);
        }
    }

    /// <summary>Holds the text area of the editor.</summary>
    public class TextAreaControl
    {
        internal TextAreaControl(TextArea textArea)
        {
            TextArea = textArea;
        }

        public TextArea TextArea { get; }
    }

    /// <summary>The editing surface: its text box, selection and caret.</summary>
    public class TextArea
    {
        internal readonly TextBox Box;

        internal TextArea(TextBox box, IDocument document)
        {
            Box = box;
            Document = document;
            SelectionManager = new SelectionManager(box);
            Caret = new Caret(box);
        }

        public IDocument Document { get; }
        public SelectionManager SelectionManager { get; }
        public Caret Caret { get; }

        /// <summary>Whether a selection is dropped after an edit action.</summary>
        public bool AutoClearSelection { get; set; } = true;
    }

    public class SelectionManager
    {
        private readonly TextBox box;

        internal SelectionManager(TextBox box)
        {
            this.box = box;
        }

        public bool HasSomethingSelected => box.SelectionLength > 0;

        public void ClearSelection()
        {
            box.SelectionLength = 0;
        }
    }

    public class Caret
    {
        private readonly TextBox box;

        internal Caret(TextBox box)
        {
            this.box = box;
        }

        /// <summary>Scrolls the caret into view.</summary>
        public void UpdateCaretPosition()
        {
            box.ScrollToCaret();
        }
    }
}

namespace ICSharpCode.TextEditor.Actions
{
    /// <summary>An edit command run on a text area.</summary>
    public interface IEditAction
    {
        void Execute(TextArea textArea);
    }

    public class Cut : IEditAction
    {
        public void Execute(TextArea textArea)
        {
            if (!textArea.Box.ReadOnly && textArea.Box.SelectionLength > 0) textArea.Box.Cut();
        }
    }

    public class Copy : IEditAction
    {
        public void Execute(TextArea textArea)
        {
            if (textArea.Box.SelectionLength > 0) textArea.Box.Copy();
        }
    }

    public class Paste : IEditAction
    {
        public void Execute(TextArea textArea)
        {
            if (!textArea.Box.ReadOnly && Clipboard.ContainsText()) textArea.Box.Paste();
        }
    }

    /// <summary>Deletes the selection, or the character after the caret when nothing is selected.</summary>
    public class Delete : IEditAction
    {
        public void Execute(TextArea textArea)
        {
            TextBox box = textArea.Box;
            if (box.ReadOnly) return;
            if (box.SelectionLength > 0)
            {
                box.SelectedText = "";
            }
            else if (box.SelectionStart < box.TextLength)
            {
                int at = box.SelectionStart;
                int n = box.Text.Substring(at).StartsWith("\r\n") ? 2 : 1;
                box.Select(at, n);
                box.SelectedText = "";
            }
        }
    }
}

namespace ICSharpCode.TextEditor.Document
{
    public enum DocumentSelectionMode
    {
        Normal,
        Additive,
    }

    /// <summary>The text of an editor and its settings.</summary>
    public interface IDocument
    {
        string TextContent { get; set; }
        IHighlightingStrategy HighlightingStrategy { get; set; }
        ITextEditorProperties TextEditorProperties { get; }
    }

    public interface ITextEditorProperties
    {
        DocumentSelectionMode DocumentSelectionMode { get; set; }
    }

    /// <summary>Names the language of a document (no colouring is done).</summary>
    public interface IHighlightingStrategy
    {
        string Name { get; }
    }

    public static class HighlightingStrategyFactory
    {
        /// <summary>Picks the strategy by the file's extension.</summary>
        public static IHighlightingStrategy CreateHighlightingStrategyForFile(string fileName)
        {
            // Only .sql, .cs and the XML-like extensions get a named strategy in this stub.
            // Others, such as .vb or .html, get Default, while ICSharpCode.TextEditor picks a
            // matching mode for them.
            switch ((Path.GetExtension(fileName ?? "") ?? "").ToLowerInvariant())
            {
                case ".sql": return new HighlightingStrategy("SQL");
                case ".cs": return new HighlightingStrategy("C#");
                case ".xml": case ".config": case ".xsd": return new HighlightingStrategy("XML");
                default: return new HighlightingStrategy("Default");
            }
        }
    }

    internal class HighlightingStrategy : IHighlightingStrategy
    {
        internal HighlightingStrategy(string name) { Name = name; }
        public string Name { get; }
    }

    internal class EditorProperties : ITextEditorProperties
    {
        public DocumentSelectionMode DocumentSelectionMode { get; set; } = DocumentSelectionMode.Normal;
    }

    internal class EditorDocument : IDocument
    {
        private readonly TextBox box;

        internal EditorDocument(TextBox box)
        {
            this.box = box;
        }

        public string TextContent
        {
            get { return box.Text; }
            set { box.Text = value ?? ""; }
        }

        public IHighlightingStrategy HighlightingStrategy { get; set; } = new HighlightingStrategy("Default");

        public ITextEditorProperties TextEditorProperties { get; } = new EditorProperties();
    }
}
