// Stand-in for AvalonEdit's TextEditor control (ICSharpCode.AvalonEdit), which no package registry
// here serves for WPF (only a port to another UI framework). The control shows a TextArea over
// its own TextDocument and adds what the editor parts use of a customised editor: CharList,
// CaretChanged, DocumentChanged_Detail, Row/Column, SetPosition, ScrollTo and the Coop input hook.
// Own code, written from what the editor parts call.
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Rendering;
using ICSharpCode.AvalonEdit.Users;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
    /// <summary>
    /// A place in the text: line and column (from 1) and the column on its visual line (from 0;
    /// -1 when not worked out).
    /// </summary>
    public struct TextViewPosition
    {
        public TextViewPosition(TextLocation location, int visualColumn)
        {
            this.Location = location;
            this.VisualColumn = visualColumn;
        }

        public TextLocation Location { get; }
        internal int VisualColumn { get; }
        public int Line => this.Location.Line;
        public int Column => this.Location.Column;
    }

    public class TextEditorOptions
    {
        /// <summary>One indentation step.</summary>
        internal string IndentationString => "\t";
    }

    public class TextEditor : Control
    {
        public static readonly DependencyProperty SyntaxHighlightingProperty = DependencyProperty.Register(
            nameof(SyntaxHighlighting), typeof(IHighlightingDefinition), typeof(TextEditor),
            new FrameworkPropertyMetadata(null, (d, e) => ((TextEditor)d).OnSyntaxHighlightingChanged((IHighlightingDefinition)e.NewValue)));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            nameof(IsReadOnly), typeof(bool), typeof(TextEditor),
            new FrameworkPropertyMetadata(false, (d, e) => ((TextEditor)d).textArea.IsReadOnly = (bool)e.NewValue));

        private readonly TextArea textArea;
        private HighlightingColorizer colorizer;
        private LineNumberMargin lineNumbers;

        static TextEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextEditor), new FrameworkPropertyMetadata(typeof(TextEditor)));
            var border = new FrameworkElementFactory(typeof(Border), "PART_Border");
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            var template = new ControlTemplate(typeof(TextEditor)) { VisualTree = border };
            template.Seal();
            TemplateProperty.OverrideMetadata(typeof(TextEditor), new FrameworkPropertyMetadata(template));
        }

        public TextEditor()
        {
            this.textArea = new TextArea(new TextDocument());
            this.textArea.SelectionChanged += (s, e) => this.CaretChanged?.Invoke(this, new RoutedEventArgs());
            this.Document.Changed += (s, e) => this.DocumentChanged_Detail?.Invoke(this, e);
        }

        /// <summary>Raised when the caret moves or the selection changes.</summary>
        public event RoutedEventHandler CaretChanged;

        /// <summary>Raised after each change of the text, with its offset and lengths.</summary>
        public event EventHandler<DocumentChangeEventArgs> DocumentChanged_Detail;

        public TextArea TextArea => this.textArea;
        public TextDocument Document => this.textArea.Document;
        public TextEditorOptions Options { get; } = new TextEditorOptions();
        public ScrollViewer ScrollViewer => this.textArea.ScrollViewer;

        /// <summary>The characters of the text (read-only, always current).</summary>
        public IList<char> CharList => this.Document.CharList;

        /// <summary>Setting the text starts a new undo history and puts the caret at its start.</summary>
        public string Text
        {
            get { return this.Document.Text; }
            set
            {
                this.Document.Text = value;
                this.Document.ClearUndo();
                this.textArea.SetSelection(0, 0);
            }
        }

        public IHighlightingDefinition SyntaxHighlighting
        {
            get { return (IHighlightingDefinition)this.GetValue(SyntaxHighlightingProperty); }
            set { this.SetValue(SyntaxHighlightingProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)this.GetValue(IsReadOnlyProperty); }
            set { this.SetValue(IsReadOnlyProperty, value); }
        }

        public bool ShowLineNumbers
        {
            get { return this.lineNumbers != null; }
            set
            {
                if (value == this.ShowLineNumbers) return;
                if (value)
                {
                    this.lineNumbers = new LineNumberMargin(this.textArea.TextView);
                    this.textArea.LeftMargins.Insert(0, this.lineNumbers);
                }
                else
                {
                    this.textArea.LeftMargins.Remove(this.lineNumbers);
                    this.lineNumbers = null;
                }
            }
        }

        /// <summary>The encoding the text is meant to be saved in.</summary>
        public Encoding Encoding { get; set; }

        public Brush SelectionBrush
        {
            get { return this.textArea.SelectionBrush; }
            set { this.textArea.SelectionBrush = value; }
        }

        public Brush CaretBrush
        {
            get { return this.textArea.CaretBrush; }
            set { this.textArea.CaretBrush = value; }
        }

        /// <summary>Asked how typed text goes in (bracket completion and the like).</summary>
        public IAvalonEditCoop Coop
        {
            get { return this.textArea.Coop; }
            set { this.textArea.Coop = value; }
        }

        /// <summary>The caret's offset; setting it drops the selection.</summary>
        public int CaretOffset
        {
            get { return this.textArea.Caret.Offset; }
            set { this.textArea.SetSelection(value, value); }
        }

        public int SelectionStart => this.textArea.SelectionStart;
        public int SelectionLength => this.textArea.SelectionLength;

        /// <summary>The caret's line, from 1.</summary>
        public int Row => this.Document.GetLocation(this.CaretOffset).Line;

        /// <summary>The caret's column, from 1.</summary>
        public int Column => this.Document.GetLocation(this.CaretOffset).Column;

        public double HorizontalOffset => this.textArea.TextView.HorizontalOffset;
        public double VerticalOffset => this.textArea.TextView.VerticalOffset;

        /// <summary>Selects length characters from start; the caret goes to the end.</summary>
        public void Select(int start, int length)
        {
            if (start < 0 || start > this.Document.TextLength) throw new ArgumentOutOfRangeException(nameof(start));
            if (length < 0 || start + length > this.Document.TextLength) throw new ArgumentOutOfRangeException(nameof(length));
            this.textArea.SetSelection(start, start + length);
        }

        /// <summary>Puts the caret on a line and column (both clamped to the text).</summary>
        public void SetPosition(int line, int column)
        {
            this.CaretOffset = this.Document.GetOffset(Math.Max(1, Math.Min(line, this.Document.LineCount)), column);
        }

        /// <summary>Scrolls a line and column into the middle of the view, unless it is in view.</summary>
        public void ScrollTo(int line, int column)
        {
            TextView view = this.textArea.TextView;
            int offset = this.Document.GetOffset(Math.Max(1, Math.Min(line, this.Document.LineCount)), column);
            Point p = view.GetVisualPosition(new TextViewPosition(this.Document.GetLocation(offset), -1), VisualYPosition.LineMiddle);
            if (p.Y < view.VerticalOffset || p.Y > view.VerticalOffset + view.ViewportHeight)
                view.SetVerticalOffset(p.Y - view.ViewportHeight / 2);
            if (p.X < view.HorizontalOffset || p.X > view.HorizontalOffset + view.ViewportWidth)
                view.SetHorizontalOffset(p.X - view.ViewportWidth / 2);
        }

        public void ScrollToHorizontalOffset(double offset)
        {
            this.textArea.TextView.SetHorizontalOffset(offset);
        }

        public void ScrollToVerticalOffset(double offset)
        {
            this.textArea.TextView.SetVerticalOffset(offset);
        }

        /// <summary>The position of an offset, or null when it is outside the text.</summary>
        public TextViewPosition? GetPositionFromOffset(int offset)
        {
            if (offset < 0 || offset > this.Document.TextLength) return null;
            return new TextViewPosition(this.Document.GetLocation(offset), -1);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (this.GetTemplateChild("PART_Border") is Border border)
            {
                if (this.textArea.Parent is Border old) old.Child = null;
                border.Child = this.textArea;
            }
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (e.NewFocus == this)
            {
                Keyboard.Focus(this.textArea);
                e.Handled = true;
            }
        }

        private void OnSyntaxHighlightingChanged(IHighlightingDefinition definition)
        {
            IList<IVisualLineTransformer> transformers = this.textArea.TextView.LineTransformers;
            if (this.colorizer != null)
            {
                transformers.Remove(this.colorizer);
                this.colorizer = null;
            }
            if (definition != null)
            {
                this.colorizer = new HighlightingColorizer(definition, this.Document);
                transformers.Insert(0, this.colorizer);
            }
        }
    }
}
