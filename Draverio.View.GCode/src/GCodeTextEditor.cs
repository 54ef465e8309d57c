/*
 * A G-code editor built on AvalonEdit that keeps a bound G-code program (Core) in step with the
 * text it shows. Assigning a program saves the outgoing program's text to its file and loads the
 * incoming file into both the editor and the program. After that, each document edit is passed to
 * the program as an incremental change. Scrolling, resizing, caret moves and edits recompute the
 * visible row range and refresh the message, hint and execution overlay layers. A one-second timer
 * runs only while the control is visible and rebuilds the foldings. Hovering near a syntax or
 * grammar error shows that error's message in a tooltip.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Rendering;
using ICSharpCode.AvalonEdit.Folding;
using System.Windows.Threading;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.View.GCode.Layers;
using Draverio.View.GCode.Foldings;

namespace Draverio.View.GCode
{
    using Common.MotionControls.GCode;
    using Draverio.Common.UI.Colors;
    using Draverio.Common.UI.Fonts;
    using Draverio.Common.UI.Themes;

    using IGCodeTextEditor = Common.MotionControls.GCode.IGCodeTextEditor;
    public class GCodeTextEditor :
        TextEditor, IGCodeTextEditor
    {
        #region Fields.

        // Textbox Layers.
        private GCodeMsgLayer msglayer;
        private GCodeHintLayer hintlayer;
        private GCodeExecLayer execlayer;
        // folding
        private FoldingManager foldingmanager;
        private GCodeFoldingStrategy foldingstrategy;
        /// <summary>
        /// Exists only while the control is visible. It is created when the control is shown and
        /// disposed when it is hidden.
        /// </summary>
        private DispatcherTimer folding_timer;
        // tooltip
        private ToolTip tooltip;
        // update the folding when fold_toupdate is true.
        private bool folding_toupdate;
        // If the text changed event should be ignored.
        private bool ignore_textchanged_coreback = false;
        // scale of the view font and color.
        private double scale = 1;

        #endregion

        #region Instance.

        /// <summary>
        /// Every layer, the folding setup and the event hooks are created here, before any property
        /// callback can run. This is why the later null-conditional layer calls find the layers
        /// already in place.
        /// </summary>
        public GCodeTextEditor()
        {
            this.InitializeTextEditor();
        }

        #endregion

        #region Properties.

        // Core
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core", typeof(IGProgram), typeof(GCodeTextEditor),
            new PropertyMetadata(null, OnPropertyChanged_Core));
        public IGProgram Core
        {
            get { return (IGProgram)this.GetValue(GCodeTextEditor.CoreProperty); }
            set { this.SetValue(GCodeTextEditor.CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GCodeTextEditor) { ((GCodeTextEditor)d).OnCoreChanged(e); }
        }
        /// <summary>
        /// The outgoing program's text is written back to its file first, so edits are kept when
        /// the program is switched or cleared. Setting Core to null saves the text but leaves it in
        /// the editor.
        /// </summary>
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IGProgram) {
                File.WriteAllText(((IGProgram)e.OldValue).Filename, this.Text);
            }
            if (e.NewValue is IGProgram) {
                IGProgram gp = (IGProgram)e.NewValue;
                string text = File.ReadAllText(gp.Filename);
                // The text is assigned before Load, so the program is loaded with exactly the text
                // the editor now holds.
                this.Text = text;
                gp.Load(text);
                // After new text arrives, the visible rows and all three layers are refreshed at
                // once. The foldings are only flagged here and are rebuilt on the next timer tick.
                this.GetStartAndEndRow();
                this.msglayer?.Update();
                this.hintlayer?.Update();
                this.execlayer?.Update();
                this.folding_toupdate = true;
            }
        }

        // Execution Showing.
        public static readonly DependencyProperty StartRowProperty = DependencyProperty.Register(
            "StartRow", typeof(int), typeof(GCodeTextEditor),
            new PropertyMetadata(-1, OnPropertyChanged_StartRow));
        /// <summary>
        /// 当前编辑器显示的第一行的行数，从 1 开始计数。
        /// </summary>
        public int StartRow
        {
            get { return (int)this.GetValue(GCodeTextEditor.StartRowProperty); }
            set { this.SetValue(GCodeTextEditor.StartRowProperty, value); }
        }
        private static void OnPropertyChanged_StartRow(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GCodeTextEditor) { ((GCodeTextEditor)d).OnStartRowChanged(e); }
        }
        protected void OnStartRowChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public static readonly DependencyProperty EndRowProperty = DependencyProperty.Register(
            "EndRow", typeof(int), typeof(GCodeTextEditor),
            new PropertyMetadata(-1, OnPropertyChanged_EndRow));
        /// <summary>
        /// 当前编辑器显示的最后一行的行数，从 1 开始计数。
        /// </summary>
        public int EndRow
        {
            get { return (int)this.GetValue(GCodeTextEditor.EndRowProperty); }
            set { this.SetValue(GCodeTextEditor.EndRowProperty, value); }
        }
        private static void OnPropertyChanged_EndRow(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GCodeTextEditor) { ((GCodeTextEditor)d).OnEndRowChanged(e); }
        }
        protected void OnEndRowChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public static readonly DependencyProperty MediaPlayerProperty = DependencyProperty.Register(
            "MediaPlayer", typeof(IGExecutionMediaPlayer), typeof(GCodeTextEditor),
            new PropertyMetadata(null, OnPropertyChanged_MediaPlayer));
        /// <summary>
        /// 正在执行的 G 代码运行记录。
        /// </summary>
        public IGExecutionMediaPlayer MediaPlayer
        {
            get { return (IGExecutionMediaPlayer)this.GetValue(GCodeTextEditor.MediaPlayerProperty); }
            set { this.SetValue(GCodeTextEditor.MediaPlayerProperty, value); }
        }
        private static void OnPropertyChanged_MediaPlayer(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GCodeTextEditor) { ((GCodeTextEditor)d).OnMediaPlayerChanged(e); }
        }
        /// <summary>
        /// The handler is removed from the old player and added to the new one. Without the
        /// removal, a replaced player would keep refreshing this editor.
        /// </summary>
        protected void OnMediaPlayerChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IGExecutionMediaPlayer) {
                ((IGExecutionMediaPlayer)e.OldValue).CurrentMotionChanged -= this.OnMediaPlayerCurrentMotionChanged;
            }
            if (e.NewValue is IGExecutionMediaPlayer) {
                ((IGExecutionMediaPlayer)e.NewValue).CurrentMotionChanged += this.OnMediaPlayerCurrentMotionChanged;
            }
            this.execlayer?.Update();
        }
        private void OnMediaPlayerCurrentMotionChanged(object sender, EventArgs e)
        {
            this.execlayer?.Update();
        }

        public double Scale
        {
            get { return this.scale; }
            set { this._SetScale(value); }
        }
        /// <summary>
        /// Returns early when the value has not changed, so setting the same scale does not reapply
        /// all fonts and brushes.
        /// </summary>
        protected void _SetScale(double value)
        {
            if (this.scale == value) { return; }
            this.scale = value;
            this.ApplyFontAndColor();
        }

        #endregion

        #region Layer.

        // Init
        private void InitializeTextEditor()
        {
            // msg hit visual
            this.msglayer = new GCodeMsgLayer(this);
            this.execlayer = new GCodeExecLayer(this);
            this.hintlayer = new GCodeHintLayer(this);
            // folding
            this.foldingmanager = FoldingManager.Install(this.TextArea);
            this.foldingstrategy = new GCodeFoldingStrategy(this);
            // tooltip
            this.tooltip = new ToolTip();
            // set stuff
            this.Encoding = new UTF8Encoding(false);
            this.SyntaxHighlighting = HighlightingManager.Instance.GetDefinition("GCODE");
            this.ShowLineNumbers = true;
            // mouse events
            this.TextArea.MouseMove += this.TextArea_MouseMove;
            this.TextArea.MouseLeave += this.TextArea_MouseLeave;
            // keyboard events
            this.TextArea.PreviewKeyDown += this.TextArea_PreviewKeyDown;
            this.TextArea.TextEntering += this.TextArea_TextEntering;
            this.TextArea.TextEntered += this.TextArea_TextEntered;
            this.TextArea.TextBackspace += this.TextArea_TextBackspace;
            // other events
            this.TextArea.GotKeyboardFocus += this.TextArea_GotKeyboardFocus;
            this.TextArea.LostKeyboardFocus += this.TextArea_LostKeyboardFocus;
            // caret event
            this.CaretChanged += this.GCodeTextEditor_CaretChanged;
            // document event
            this.DocumentChanged_Detail += this.GCodeTextEditor_DocumentChanged_Detail;
        }

        // Start and End
        private void GetStartAndEndRow()
        {
            // Finds the 1-based line numbers of the first and last document lines that are
            // currently visible. If the visual lines cannot be built or read, both rows fall back
            // to 1.
            TextView tv = this.TextArea.TextView;
            // Building the visual lines can throw, for example before the control has been laid
            // out. The exception is ignored, and the validity check below decides the result.
            try { tv.EnsureVisualLines(); }
            catch (Exception) { }
            if (tv.VisualLinesValid && tv.VisualLines.Count > 0) {
                try {
                    // A visual line can span several document lines when text is folded. That is
                    // why the start uses the first line's FirstDocumentLine and the end uses the
                    // last line's LastDocumentLine.
                    this.StartRow = tv.VisualLines.First().FirstDocumentLine.LineNumber;
                    this.EndRow = tv.VisualLines.Last().LastDocumentLine.LineNumber;
                } catch(Exception) {
                    this.StartRow = 1;
                    this.EndRow = 1;
                }
            }
            else {
                this.StartRow = 1;
                this.EndRow = 1;
            }
        }
        
        // Font and Color
        public void ApplyFontAndColor()
        {
            FontUnit fu = null;
            ColorUnit cu = null;
            // Font
            fu = App.FS[Enum_FontUsage.GCode, Enum_FontStatus.Normal];
            // The configured G-code font size is multiplied by the scale. For example, a size of
            // 12 at scale 1.5 gives 18.
            this.FontSize = fu.FontSize * this.scale;
            this.FontFamily = fu.Family;
            this.FontStyle = fu.Style;
            this.FontWeight = fu.Weight;
            this.FontStretch = fu.Stretch;
            this.Foreground = fu.Foreground;
            // Color
            try {
                // If any colour lookup fails, the remaining brushes keep their previous values,
                // because the whole block is skipped.
                cu = App.RS[Enum_ColorUsage.ListViewContent, Enum_ColorStatus.Background];
                this.Background = cu.Brush;
                cu = App.RS[Enum_ColorUsage.ListViewContent, Enum_ColorStatus.Selected];
                this.SelectionBrush = cu.Brush;
                cu = App.RS[Enum_ColorUsage.Caret, Enum_ColorStatus.Normal];
                this.CaretBrush = cu.Brush;
            } catch (Exception) { }
            // Highligh
            try {
                // When no theme is active, the light definition "GCODE" is used. The dark
                // definition is used only when the theme reports a dark background.
                bool is_dark = MUITheme.Now?.IsBackgroundDark ?? false;
                string name = is_dark ? "GCODE_Dark" : "GCODE";
                this.SyntaxHighlighting = HighlightingManager.Instance.GetDefinition(name);
            }
            catch (Exception) { }
        }

        #endregion

        #region Event.

        /// <summary>
        /// The folding timer is tied to visibility, so a hidden editor does no folding work.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // enable or disable the folding timer.
            if (e.Property == UIElement.IsVisibleProperty) {
                if ((bool)e.OldValue == false && (bool)e.NewValue == true) {
                    // folding_toupdate is set to true so the first tick after the control is shown
                    // rebuilds the foldings, even if no edit happened while it was hidden. Fonts
                    // and colours are also reapplied each time the control is shown.
                    this.folding_timer = App.MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                    this.folding_toupdate = true;
                    this.folding_timer.Interval = TimeSpan.FromSeconds(1);
                    this.folding_timer.Tick += this.OnFoldingTimerTick;
                    this.folding_timer.Start();
                    this.ApplyFontAndColor();
                } else if ((bool)e.OldValue == true && (bool)e.NewValue == false) {
                    // The Tick handler is removed before the timer is handed back for disposal, so
                    // a later tick cannot reach this editor.
                    this.folding_timer.Tick -= this.OnFoldingTimerTick;
                    App.MW.DisposeDispatcherTimer(this.folding_timer);
                    this.folding_timer = null;
                }
            }
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            this.GetStartAndEndRow();
            this.msglayer?.Update();
            this.hintlayer?.Update();
            this.execlayer?.Update();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // ScrollViewer exists only after the template is applied, which is why the scroll hook
            // is attached here and not in the constructor.
            if (this.ScrollViewer != null) {
                this.ScrollViewer.ScrollChanged += this.ScrollViewer_ScrollChanged;
            }
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            this.GetStartAndEndRow();
            this.msglayer?.Update();
            this.hintlayer?.Update();
            this.execlayer?.Update();
        }

        // Folding Timer
        private void OnFoldingTimerTick(object sender, EventArgs e)
        {
            // The flag merges every change made since the last tick. For example, ten edits within
            // one second cause one folding rebuild.
            if (this.folding_toupdate) {
                this.folding_toupdate = false;
                this.foldingstrategy?.UpdateFoldings(this.foldingmanager, this.Document);
            }
        }

        // Caret Changed
        private void GCodeTextEditor_CaretChanged(object sender, RoutedEventArgs e)
        {
            this.hintlayer?.Update();
        }

        // Document Changed
        private void GCodeTextEditor_DocumentChanged_Detail(object sender, DocumentChangeEventArgs e)
        {
            if (!this.ignore_textchanged_coreback) {
                // The program receives the editor's character list, the edit offset, the removed
                // length, and the net length change. For example, replacing 3 characters with 5 at
                // offset 40 passes 40, 3 and +2. Setting ignore_textchanged_coreback suppresses
                // this forwarding.
                this.Core?.IvChange(this.CharList, e.Offset, e.RemovalLength, e.InsertionLength - e.RemovalLength);
            }
            this.GetStartAndEndRow();
            this.msglayer?.Update();
            this.hintlayer?.Update();
            // Foldings are not rebuilt on every keystroke. The flag defers the rebuild to the
            // timer.
            this.folding_toupdate = true;
        }

        // Mouse move, leave
        private void TextArea_MouseMove(object sender, MouseEventArgs e)
        {
            if (!(sender is TextArea)) { return; }
            TextArea ta = (TextArea)sender;
            // Adding the scroll offset turns the pointer's position in the view into a position in
            // the full document's visual space, which the visual-line lookup expects.
            Point vp = e.GetPosition(ta.TextView) + ta.TextView.ScrollOffset;
            // Check if included.
            Boolean included;
            VisualLine vl = this.TextArea.TextView.GetVisualLineFromVisualTopWithExtend(vp.Y, vp.X, out included);
            // Convert position
            if (vl != null)
            {
                int vcol = vl.GetVisualColumn(vp);
                // The visual column is converted to an offset within the visual line, then shifted
                // by the document offset of the line's first document line to give an absolute
                // document offset.
                int offset = vl.GetRelativeOffset(vcol) + vl.FirstDocumentLine.Offset;
                TextViewPosition tp = new TextViewPosition(this.Document.GetLocation(offset), vcol);
                this.TextArea_MouseLocate(vp, tp, offset, included);
            }
        }
        private void TextArea_MouseLeave(object sender, MouseEventArgs e)
        {
            this.tooltip.IsOpen = false;
        }

        private void TextArea_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }
        private void TextArea_TextEntering(object sender, TextCompositionEventArgs e)
        {

        }
        private void TextArea_TextEntered(object sender, TextCompositionEventArgs e)
        {

        }
        private void TextArea_TextBackspace(object sender, TextCompositionEventArgs e)
        {

        }
        private void TextArea_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            
        }
        private void TextArea_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }
        /// <summary>
        /// Shows or hides the error tooltip for the document offset under the pointer. Errors are
        /// looked up only when the included flag is true. It does nothing when no program is bound.
        /// </summary>
        protected virtual void TextArea_MouseLocate(Point vp, TextViewPosition tp, int offset, Boolean included)
        {
            IGProgram gp = this.Core;
            if (gp == null) { return; }
            IGSyntaxError se = null;
            IGGrammerError ge = null;
            if (included)
            {
                // The objects just before, at and just after the offset are all checked, so
                // pointing at either edge of an error token still finds it.
                IGObject o0 = gp.GetObject(offset - 1);
                IGObject o1 = gp.GetObject(offset);
                IGObject o2 = gp.GetObject(offset + 1);
                // In each chain the first match wins in the order before, at, after. When both
                // kinds are found, the syntax error's message is shown.
                se = (o0 as IGSyntaxError) ?? (o1 as IGSyntaxError) ?? (o2 as IGSyntaxError);
                ge = (o0 as IGGrammerError) ?? (o1 as IGGrammerError) ?? (o2 as IGGrammerError);
            }
            if(se != null) { this.tooltip.Content = se.GetMessage(); }
            else if(ge != null) { this.tooltip.Content = ge.GetMessage(); }
            if(se != null || ge != null) {
                this.tooltip.Placement = System.Windows.Controls.Primitives.PlacementMode.RelativePoint;
                this.tooltip.PlacementTarget = this.TextArea.TextView;
                // The scroll offset added in the mouse handler is subtracted again to get view
                // coordinates. The tooltip then appears 8 pixels right of and 4 pixels below the
                // pointer.
                this.tooltip.HorizontalOffset = vp.X - this.TextArea.TextView.ScrollOffset.X + 8;
                this.tooltip.VerticalOffset = vp.Y - this.TextArea.TextView.ScrollOffset.Y + 4;
                this.tooltip.IsOpen = true;
            } else {
                this.tooltip.IsOpen = false;
            }
        }

        #endregion

        #region IGCodeTextEditor.

        /// <summary>
        /// The explicit interface members pass straight through to the AvalonEdit base properties.
        /// </summary>
        string IGCodeTextEditor.Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }
        bool IGCodeTextEditor.IsReadOnly
        {
            get { return base.IsReadOnly; }
            set { base.IsReadOnly = value; }
        }

        #endregion
    }
}
