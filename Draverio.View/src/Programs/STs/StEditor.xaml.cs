/*
 * Hosts an AvalonEdit-based editor for ST code bound to an IStCore. It keeps the core's code,
 * caret and scroll state in step with the text box and pushes document changes into the core
 * through IvChange. While the control is visible, three dispatcher timers drive periodic
 * compilation, folding refresh, and the open/close animation and placement of two completion
 * popups. Typed text and caret moves feed IvComplete, which either opens a call-signature hint or
 * an identifier/project-object list; the hint comes from scanning backwards from the caret for an
 * unclosed '('. Choosing a list item in UI_Complete_Decide rewrites the text at the caret. Mouse
 * movement maps the pointer to a document offset and binary-searches the core's error lists to
 * open an error tooltip, and IsMonitor splits the grid into editor and monitor columns that are
 * rescaled on resize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Indentation;
using ICSharpCode.AvalonEdit.Indentation.CSharp;
using ICSharpCode.AvalonEdit.Rendering;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.PlsBlocks;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.Themes;
using Draverio.Core.Programs.Ladders;
using Draverio.MarkDown;
using Draverio.View.Programs.FuncBlocks.Completes;
using Draverio.View.Programs.FuncBlocks.Completes.Callings;

namespace Draverio.View.Programs.STs
{
    /// <summary>
    /// ST编辑器，提供主要编辑功能。
    /// </summary>
    public partial class StEditor : UserControl, IStView, IMonitorViewport
    {
        #region 各路组件
        FoldingManager foldingmanager;                             // 折叠管理
        BraceFoldingStrategy foldingstrategy;                      // 折叠策略
        HintLayer hintlayer;                                       // 提示覆盖层
        DifferenceLayer difflayer;                                 // 差异提示覆盖层
        MsgLayer msglayer;                                         // 消息覆盖层

        /// <summary>
        /// The three timers exist only while the control is visible: OnPropertyChanged creates them
        /// on show and disposes and nulls them on hide.
        /// </summary>
        DispatcherTimer coreautocompiletimer;                      // 界面自动编译计时器
        DispatcherTimer foldingupdatetimer;                        // 界面自动更新折叠计时器
        DispatcherTimer animtimer;                                 // 动画计时器

        Popup errortooltip;                                        // 错误提示气泡
        StErrorToolTipContent errorttcontent;                      // 错误提示气泡内容

        /// <summary>
        /// True only inside OnCoreChanged; while set, TextEditor_DocumentChanged does not forward
        /// edits to Core, so replacing the whole text for a new core is not reported as a user
        /// edit.
        /// </summary>
        bool isstchanging;                                         // 正在切换编译器
        #endregion

        public StEditor()
        {
            InitializeComponent();
            // Must follow InitializeComponent because it wires events on CodeTextBox and hands
            // this editor to UI_Complete and UI_CallingComplete, all of which are created from the
            // XAML.
            InitializeTextEditor();
        }

        #region 附加属性
        /// <summary>
        /// 将绑定的编译器。
        /// </summary>
        public IStCore Core
        {
            get { return (IStCore)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        #region 附加属性及相关方法
        /// <summary>
        /// <see cref="Core"/>的附加属性类。
        /// </summary>
        public static readonly DependencyProperty CoreProperty
            = DependencyProperty.Register(
                nameof(Core),
                typeof(IStCore),
                typeof(StEditor),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// <see cref="Core"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StEditor)
            {
                ((StEditor)d).OnCoreChanged(e);
            }
        }

        /// <summary>
        /// <see cref="Core"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="e">绑定变更事件。</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Raised before the text is swapped below and cleared at the very end, so the document
            // change caused by assigning Text does not reach either core's IvChange.
            isstchanging = true;

            if (e.OldValue is IStCore)
            {
                IStCore iold = (IStCore)e.OldValue;

                // The outgoing core receives the editor text and caret/scroll state only when it
                // was editable here; when IsShowedInTab the editor is read-only and the core's own
                // code is left as it is.
                if (!IsShowedInTab)
                {
                    iold.Code = Text;
                    SaveUI(iold);
                }

                // When a code block shown inside a ladder tab is replaced, every view in both
                // ladder view lists reloads that block's code so they reflect what was edited
                // here.
                if (IsTab && iold is ISTB)
                {
                    ISTB stb = (ISTB)iold;

                    App.LV.ForEach(_lv => _lv.StbCodeReload(stb));
                    App.GXW3LV.ForEach(_lv => _lv.StbCodeReload(stb));
                }
            }

            // Runs before the new text is loaded so the top bar and the hosting of the completion
            // popups already match whether the new core is an ISTB.
            UpdateStatusAboutSTB();
            // A null core yields an empty editor rather than keeping the previous core's text.
            Text = Core?.Code ?? string.Empty;
            if (Core != null)
            {
                // Restores the caret, selection and scroll offsets that SaveUI stored in this core
                // the last time it was shown.
                LoadUI(Core);
            }

            // Cached folding results describe the old text, so they are dropped;
            // FoldingUpdateTimer_Tick rebuilds them on its next tick.
            foldingstrategy?.InvalidateLastResult();
            // Both overlay layers follow the new core, including null, so they draw from the same
            // core the text came from.
            msglayer.Core = Core;
            difflayer.Core = Core;

            isstchanging = false;
        }
        #endregion

        /// <summary>
        /// 只读性。
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        #region 附加属性及相关方法
        /// <summary>
        /// <see cref="IsReadOnly"/>的附加属性类。
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty
            = DependencyProperty.Register(
                nameof(IsReadOnly),
                typeof(bool),
                typeof(StEditor),
                new PropertyMetadata(new bool(), OnPropertyChanged_IsReadOnly));

        /// <summary>
        /// <see cref="IsReadOnly"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_IsReadOnly(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StEditor)
            {
                ((StEditor)d).OnIsReadOnlyChanged(e);
            }
        }

        /// <summary>
        /// <see cref="IsReadOnly"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="e">绑定变更事件。</param>
        protected virtual void OnIsReadOnlyChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// 是否代码补全窗体显示。
        /// </summary>
        public bool IsCompleteOpened
        {
            get { return (bool)GetValue(IsCompleteOpenedProperty); }
            set { SetValue(IsCompleteOpenedProperty, value); }
        }
        #region 附加属性及相关方法
        /// <summary>
        /// <see cref="IsCompleteOpened"/>的附加属性类。
        /// </summary>
        public static readonly DependencyProperty IsCompleteOpenedProperty
            = DependencyProperty.Register(
                nameof(IsCompleteOpened),
                typeof(bool),
                typeof(StEditor),
                new PropertyMetadata(new bool(), OnPropertyChanged_IsCompleteOpened));

        /// <summary>
        /// <see cref="IsCompleteOpened"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_IsCompleteOpened(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StEditor)
            {
                ((StEditor)d).OnIsCompleteOpenedChanged(e);
            }
        }

        /// <summary>
        /// <see cref="IsCompleteOpened"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="e">绑定变更事件。</param>
        protected virtual void OnIsCompleteOpenedChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// 是否调用补全被显示。
        /// </summary>
        public bool IsCallingCompleteOpened
        {
            get { return (bool)GetValue(IsCallingCompleteOpenedProperty); }
            set { SetValue(IsCallingCompleteOpenedProperty, value); }
        }
        #region 附加属性及相关方法
        /// <summary>
        /// <see cref="IsCallingCompleteOpened"/>的附加属性类。
        /// </summary>
        public static readonly DependencyProperty IsCallingCompleteOpenedProperty
            = DependencyProperty.Register(
                nameof(IsCallingCompleteOpened),
                typeof(bool),
                typeof(StEditor),
                new PropertyMetadata(new bool(), OnPropertyChanged_IsCallingCompleteOpened));

        /// <summary>
        /// <see cref="IsCallingCompleteOpened"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_IsCallingCompleteOpened(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StEditor)
            {
                ((StEditor)d).OnIsCallingCompleteOpenedChanged(e);
            }
        }

        /// <summary>
        /// <see cref="IsCallingCompleteOpened"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="e">绑定变更事件。</param>
        protected virtual void OnIsCallingCompleteOpenedChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// 语法高亮提示。
        /// </summary>
        public IHighlightingDefinition SyntaxHighlighting
        {
            get { return (IHighlightingDefinition)GetValue(SyntaxHighlightingProperty); }
            set { SetValue(SyntaxHighlightingProperty, value); }
        }
        #region 附加属性及相关方法
        /// <summary>
        /// <see cref="SyntaxHighlighting"/>的附加属性类。
        /// </summary>
        public static readonly DependencyProperty SyntaxHighlightingProperty
            = DependencyProperty.Register(
                nameof(SyntaxHighlighting),
                typeof(IHighlightingDefinition),
                typeof(StEditor),
                new PropertyMetadata(null, OnPropertyChanged_SyntaxHighlighting));

        /// <summary>
        /// <see cref="SyntaxHighlighting"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_SyntaxHighlighting(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StEditor)
            {
                ((StEditor)d).OnSyntaxHighlightingChanged(e);
            }
        }

        /// <summary>
        /// <see cref="SyntaxHighlighting"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="e">绑定变更事件。</param>
        protected virtual void OnSyntaxHighlightingChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion

        // 鼠标悬停错误，自动转换为提示信息。见下方函数。
        public IStError MouseHitError
        {
            get { return (IStError)GetValue(MouseHitErrorProperty); }
            set { SetValue(MouseHitErrorProperty, value); }
        }
        #region 附加属性及相关方法
        /// <summary>
        /// <see cref="MouseHitError"/>的附加属性类。
        /// </summary>
        public static readonly DependencyProperty MouseHitErrorProperty
            = DependencyProperty.Register(
                nameof(MouseHitError),
                typeof(IStError),
                typeof(StEditor),
                new PropertyMetadata(null, OnPropertyChanged_MouseHitError));

        /// <summary>
        /// <see cref="MouseHitError"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_MouseHitError(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StEditor)
            {
                ((StEditor)d).OnMouseHitErrorChanged(e);
            }
        }

        /// <summary>
        /// <see cref="MouseHitError"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="e">绑定变更事件。</param>
        protected virtual void OnMouseHitErrorChanged(DependencyPropertyChangedEventArgs e)
        {
            if (MouseHitError != null)
            {
                // The tooltip content is reused: each new hovered error only replaces its message
                // and the availability of the fix action.
                errorttcontent.Message = MouseHitError.Message;
                // The fix action is offered only when a core exists and returns at least one
                // fixing scheme for this error; with no core it is never offered.
                errorttcontent.CanFixing = Core != null && Core.GetFixingSchemes(MouseHitError).Count() > 0;

                errortooltip.Child = errorttcontent;
                // The popup is placed at the mouse pointer each time a different error is hit;
                // setting the property to null closes it.
                errortooltip.Placement = PlacementMode.MousePoint;
                errortooltip.IsOpen = true;
            }
            else
            {
                errortooltip.IsOpen = false;
            }
        }
        #endregion

        /// <summary>
        /// 是否监视功能。
        /// <para>打开功能后将在界面右方显示变量一栏。</para>
        /// </summary>
        public bool IsMonitor
        {
            get { return (bool)GetValue(IsMonitorProperty); }
            set { SetValue(IsMonitorProperty, value); }
        }
        #region 附加属性及相关方法
        /// <summary>
        /// <see cref="IsMonitor"/>的附加属性类。
        /// </summary>
        public static readonly DependencyProperty IsMonitorProperty
            = DependencyProperty.Register(
                nameof(IsMonitor),
                typeof(bool),
                typeof(StEditor),
                new PropertyMetadata(new bool(), OnPropertyChanged_IsMonitor));

        /// <summary>
        /// <see cref="IsMonitor"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_IsMonitor(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StEditor)
            {
                ((StEditor)d).OnIsMonitorChanged(e);
            }
        }

        /// <summary>
        /// <see cref="IsMonitor"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="e">绑定变更事件。</param>
        protected virtual void OnIsMonitorChanged(DependencyPropertyChangedEventArgs e)
        {
            // UpdateUserLayout returns false while ActualWidth is NaN or under 2 px, for example
            // before the first layout pass; the flag then makes OnRenderSizeChanged retry the
            // column layout on the next size change.
            isupdatinglayout = !UpdateUserLayout();
        }
        #endregion

        /// <summary>
        /// 是否显示在梯形图标签中。
        /// </summary>
        public bool IsTab
        {
            get { return (bool)GetValue(IsTabProperty); }
            set { SetValue(IsTabProperty, value); }
        }
        #region 附加属性及相关方法
        /// <summary>
        /// <see cref="IsTab"/>的附加属性类。
        /// </summary>
        public static readonly DependencyProperty IsTabProperty
            = DependencyProperty.Register(
                nameof(IsTab),
                typeof(bool),
                typeof(StEditor),
                new PropertyMetadata(new bool(), OnPropertyChanged_IsTab));

        /// <summary>
        /// <see cref="IsTab"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_IsTab(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StEditor)
            {
                ((StEditor)d).OnIsTabChanged(e);
            }
        }

        /// <summary>
        /// <see cref="IsTab"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="e">绑定变更事件。</param>
        protected virtual void OnIsTabChanged(DependencyPropertyChangedEventArgs e)
        {
            // Switching between tab and standalone display changes whether the top bar shows and
            // where the completion popups are hosted.
            UpdateStatusAboutSTB();
        }
        #endregion

        /// <summary>
        /// 是否显示在独立窗体中。
        /// </summary>
        public bool IsShowedInTab
        {
            get { return (bool)GetValue(IsShowedInTabProperty); }
            set { SetValue(IsShowedInTabProperty, value); }
        }
        #region 附加属性及相关方法
        /// <summary>
        /// <see cref="IsShowedInTab"/>的附加属性类。
        /// </summary>
        public static readonly DependencyProperty IsShowedInTabProperty
            = DependencyProperty.Register(
                nameof(IsShowedInTab),
                typeof(bool),
                typeof(StEditor),
                new PropertyMetadata(new bool(), OnPropertyChanged_IsShowedInTab));

        /// <summary>
        /// <see cref="IsShowedInTab"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_IsShowedInTab(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StEditor)
            {
                ((StEditor)d).OnIsShowedInTabChanged(e);
            }
        }

        /// <summary>
        /// <see cref="IsShowedInTab"/>附加属性被修改时调用此方法。
        /// <para>可用于重载，但重载时必须手动调用基类方法</para>
        /// </summary>
        /// <param name="e">绑定变更事件。</param>
        protected virtual void OnIsShowedInTabChanged(DependencyPropertyChangedEventArgs e)
        {
            // Either showing inside a tab or monitoring makes the editor read-only;
            // UpdateUserLayout applies the same rule when the monitor column is toggled.
            IsReadOnly = IsShowedInTab || IsMonitor;

            if (!IsShowedInTab)
            {
                // On leaving tab display, CodeReload refreshes the text from the core, saving
                // caret and scroll state around the reload.
                CodeReload();
            }
        }
        #endregion
        #endregion

        #region DifferenceLayer
        /// <summary>
        /// 使用的差异提示覆盖层。
        /// </summary>
        internal DifferenceLayer DiffLayer
        {
            get { return difflayer; }
        }
        #endregion

        #region TextEditor的常用属性
        /// <summary>
        /// 对应编辑器的文本属性。
        /// </summary>
        public string Text
        {
            get { return CodeTextBox.Text; }
            set { CodeTextBox.Text = value; }
        }

        /// <summary>
        /// 文本对应的字符列表。
        /// </summary>
        public IList<char> CharList
        {
            get { return CodeTextBox.CharList; }
        }

        // 编辑器缩放。
        double scale = 1D;
        /// <summary>
        /// 编辑器缩放。
        /// </summary>
        public double Scale
        {
            get { return scale; }
            set { _SetScale(value); }
        }

        /// <summary>
        /// 光标的位置
        /// </summary>
        public int CaretOffset
        {
            // Returns -1 when the text box does not exist, which GetCaretWord turns into index -2
            // and therefore an empty word.
            get { return CodeTextBox?.CaretOffset ?? -1; }
        }

        /// <summary>
        /// 光标选定字符数量
        /// </summary>
        public int CaretCount
        {
            // A positive value means a selection exists; IvComplete treats that as a request to
            // close both completion popups.
            get { return CodeTextBox?.SelectionLength ?? 0; }
        }

        /// <summary>
        /// 保留给<see cref="Scale"/>属性使用的方法。
        /// </summary>
        /// <param name="value">代码缩放比例。</param>
        protected void _SetScale(double value)
        {
            // An unchanged scale skips reapplying fonts and colours.
            if (scale == value)
            {
                return;
            }

            scale = value;
            // ApplyFontAndColor multiplies the configured font size by this scale, so the zoom is
            // applied through the font size only.
            ApplyFontAndColor();
        }

        /// <summary>
        /// 编辑器显示定位至。
        /// </summary>
        /// <param name="offset">文本偏移量。</param>
        public void SetOffset(int offset)
        {
            SetOffset(offset, 0);
        }

        /// <summary>
        /// 编辑器显示定位至。
        /// </summary>
        /// <param name="offset">文本偏移量。</param>
        /// <param name="count">选择文本长度。</param>
        public void SetOffset(int offset, int count)
        {
            // Runs on a pool task so the 200 ms pause below does not block the UI thread; each
            // editor access is marshalled back with Dispatcher.Invoke.
            Task.Factory.StartNew(() =>
            {
                Dispatcher.Invoke(() =>
                {
                    // With a count of zero or less only the caret moves and no text is selected.
                    if (count > 0)
                    {
                        CodeTextBox.Select(offset, count);
                    }
                    else
                    {
                        CodeTextBox.CaretOffset = offset;
                    }
                });

                // The scroll is issued in a second dispatcher call 200 ms after the caret change,
                // and uses the Row and Column the editor reports at that moment.
                Thread.Sleep(200);

                Dispatcher.Invoke(() =>
                {
                    CodeTextBox.ScrollTo(CodeTextBox.Row, CodeTextBox.Column);
                });

            });
        }

        /// <summary>
        /// 编辑器显示定位至。
        /// </summary>
        /// <param name="line">行数。</param>
        /// <param name="column">列数。</param>
        public void SetPosition(int line, int column)
        {
            Task.Factory.StartNew(() =>
            {
                Dispatcher.Invoke(() =>
                {
                    // Same two-step pattern as SetOffset, but the caret is placed by line and
                    // column instead of by offset.
                    CodeTextBox.SetPosition(line, column);
                });

                Thread.Sleep(200);

                Dispatcher.Invoke(() =>
                {
                    CodeTextBox.ScrollTo(CodeTextBox.Row, CodeTextBox.Column);
                });

            });
        }

        /// <summary>
        /// 获取光标处的单词。
        /// </summary>
        /// <param name="index">返回单词的起始位置。</param>
        /// <returns>返回光标处的单词，包括光标前后的单词。</returns>
        public string GetCaretWord(out int index)
        {
            // Starts at the character just before the caret, so a word that ends exactly at the
            // caret is found; with the caret at 0 the index is -1 and an empty string is returned.
            index = CaretOffset - 1;
            return GetWord(ref index);
        }

        /// <summary>
        /// 获取光标处的完整字符串。
        /// </summary>
        /// <param name="index">返回单词的起始位置。</param>
        /// <param name="stop">遇到某个字符时停止。</param>
        /// <returns>返回光标处的单词，包括光标前后的单词。</returns>
        public string GetCaretStringWord(out int index, Func<char, bool> stop)
        {
            // Same starting point as GetCaretWord, but the extent is bounded by the stop
            // predicate, quotes and line breaks instead of by word characters.
            index = CaretOffset - 1;
            return GetStringWord(ref index, stop);
        }

        /// <summary>
        /// 获取光标处的调用提示核心。
        /// </summary>
        /// <param name="inputtedindex">返回已经输入的接口数量。若小于0则表示没有接口输入。</param>
        /// <returns>返回调用核心，失败则返回null。</returns>
        public CallingCompleteCore GetCallingComplete(out int inputtedindex)
        {
            // Bounds the backward scan: only characters with ci - i below 128 are examined, so a
            // call whose '(' lies further back produces no hint.
            const int blamfill = 128;

            // 获取数量
            int ci = CaretOffset;
            int i = ci - 1;
            // Pieces are collected right to left: each argument back to the enclosing '(' and,
            // last, the name in front of it, so the final entry is always the unit name when a
            // bracket was found.
            List<string> txt = new List<string>();
            bool hasbracket = false;
            // Inclusive right end of the piece currently being collected; it moves left past each
            // comma or '(' that closes a piece.
            int securityi = i;
            // Counts ')' met while walking left, so commas and '(' that belong to nested calls are
            // ignored; the enclosing call's '(' is the one that drives this below zero.
            int bracketstackcount = 0;
            inputtedindex = -1;
            // The scan goes down to -1 so that a name starting at offset 0 is still terminated by
            // the '\0' sentinel.
            for (; i >= -1 && ci - i < blamfill; i--)
            {
                char c = i >= 0 ? CharList[i] : '\0';

                // 需要递归到[(][;][,]为止

                if (hasbracket)
                {
                    // Once the enclosing '(' has been found, the scan continues left over the
                    // name; the first character that is not a letter, digit or underscore ends it.
                    if (!char.IsLetterOrDigit(c) && c != '_')
                    {
                        StringBuilder sb = new StringBuilder();
                        for (int k = i + 1; k <= securityi; k++)
                        {
                            sb.Append(CharList[k]);
                        }
                        string tempsb = sb.ToString();
                        tempsb = tempsb.Trim();

                        // Whitespace between the name and '(' is skipped while the collected name
                        // is still empty, so "TON (" still yields "TON".
                        if (string.IsNullOrEmpty(tempsb) && char.IsWhiteSpace(c))
                        {
                            continue;
                        }

                        // The name is the last piece; nothing further left is examined.
                        txt.Add(tempsb);
                        break;
                    }
                }

                if (c == ',')
                {
                    // Only a comma at the call's own nesting level closes an argument; for "F(G(a,
                    // b), " the comma inside G( ) is skipped because bracketstackcount is 1 there.
                    if (bracketstackcount <= 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        for (int k = i + 1; k <= securityi; k++)
                        {
                            sb.Append(CharList[k]);
                        }
                        string tempsb = sb.ToString();
                        txt.Add(tempsb);
                        securityi = i - 1;
                    }
                }
                else if (c == '(')
                {
                    // The first '(' that is not matched by a ')' seen earlier is the enclosing
                    // call; the text between it and the previous delimiter is its first argument,
                    // which may be empty.
                    if (--bracketstackcount < 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        for (int k = i + 1; k <= securityi; k++)
                        {
                            sb.Append(CharList[k]);
                        }
                        string tempsb = sb.ToString();
                        txt.Add(tempsb);
                        securityi = i - 1;
                        hasbracket = true;
                    }
                }
                else if (c == ')')
                {
                    bracketstackcount++;
                }
            }

            // No unclosed '(' within range means the caret is not inside a call, so no hint is
            // built.
            if (!hasbracket) { return null; }

            if (txt.Count() == 0) { return null; }

            // 确认单位
            ILadUnitType lut = LadUnitType.Parse(txt.LastOrDefault());
            // The text in front of '(' must parse as a ladder unit type; anything else gives no
            // hint.
            if (lut == null) { return null; }

            // 从写实现列表
            if (lut.KeyId >= 0 &&
                lut.KeyId < lut.Count &&
                txt.Count - 3 - lut.KeyId >= 0 &&
                txt.Count - 3 - lut.KeyId < txt.Count())
            {
                // With pieces reversed, txt[Count-1] is the name, txt[Count-2] the first argument
                // (matched to EN), and txt[Count-3-k] the argument for parameter k. For "TON(A, B,
                // " txt is [" ", " B", "A", "TON"], so parameter 0 is " B". The guard ensures the
                // KeyId parameter has already been typed.
                ILadUnitType lutr = null;
                ILadValType valtype = lut[lut.KeyId];

                string arg = txt[txt.Count - 3 - lut.KeyId];
                arg = arg.Trim();

                switch (valtype?.Ex)
                {
                    case Enum_ILadValTypeEx.SubRoutine:
                    case Enum_ILadValTypeEx.FuncBlock:
                    case Enum_ILadValTypeEx.STBlock:
                        {
                            // Quotes are stripped from the key argument before resolving it, so
                            // "SUB1" in quotes looks up SUB1; if GetReal finds nothing the generic
                            // unit type stays in use.
                            if (arg.StartsWith("\"")) { arg = arg.SafeSub(1); }
                            if (arg.EndsWith("\"")) { arg = arg.SafeSub(0, arg.Length - 1); }

                            lutr = lut.GetReal(arg);
                            if (lutr != null)
                            {
                                lut = lutr;
                            }
                        }
                        break;
                }
            }

            // 转换为实现
            CallingCompleteCore ccc = new CallingCompleteCore();

            // The hint always shows ENO as the assigned result and the unit's name and description
            // as the title.
            ccc.AssignedObject = new CallingCompleteItem()
            {
                Name = "ENO",
            };

            ccc.NameObject = new CallingCompleteItem()
            {
                Name = lut.Name,
                Description = lut.Description,
            };

            // EN is always slot 0 of the inputs, so the first call argument lines up with it and
            // parameter k of the unit sits at slot k+1.
            ccc.InputObjects.Add(new CallingCompleteItem()
            {
                Name = "EN",
                Type = "BOOL",
                Description = "执行使能",
            });

            // Kept so IvComplete can look up the parameter type at the caret and decide whether a
            // project-object list applies.
            ccc.LadInst = lut;

            for (int i2 = 0; i2 < lut.Count; i2++)
            {
                ILadValType valtype = lut[i2];
                string vt = valtype.Dat.E.ToString();
                // For TRD and TWR every parameter is shown as DATE_AND_TIME, whatever type the
                // parameter itself declares.
                switch (lut.E)
                {
                    case Enum_ILadUnitType.TRD:
                    case Enum_ILadUnitType.TWR:
                        vt = "DATE_AND_TIME";
                        break;
                }

                ccc.InputObjects.Add(new CallingCompleteItem()
                {
                    Name = valtype.Name,
                    Type = vt,
                    Description = valtype.Description,
                });
            }

            // Counts the completed arguments, which is the input slot the caret is in: "TON("
            // gives txt ["", "TON"] and 0 (EN); "TON(A, B, " gives 4 - 2 = 2, the slot of
            // parameter 1.
            inputtedindex = txt.Count() - 2;
            return ccc;
        }

        /// <summary>
        /// 获取指定位置的单词。
        /// </summary>
        /// <param name="index">指定索引。会返回单词的起始索引。</param>
        /// <returns>返回对应的单词。</returns>
        public string GetWord(ref int index)
        {
            int i = index;
            int j = index;
            StringBuilder sb = new StringBuilder();

            // Outside the text the index is returned unchanged with an empty word.
            if (i < 0 || i >= CharList.Count())
            {
                index = i;
                return string.Empty;
            }
            // On a non-word character the word is empty and the index points just past that
            // character.
            if (!(char.IsLetterOrDigit(CharList[i]) || CharList[i] == '_'))
            {
                index = i + 1;
                return string.Empty;
            }

            // Expands left and right over letters, digits and underscores. For "a+foo_1;" at index
            // 5 the scan stops at '+' (1) and ';' (7), returning "foo_1" with index 2.
            while (i >= 0 && (char.IsLetterOrDigit(CharList[i]) || CharList[i] == '_')) { i--; }
            while (j < CharList.Count && (char.IsLetterOrDigit(CharList[j]) || CharList[j] == '_')) { j++; }

            index = i + 1;

            for (int k = i + 1; k < j; k++)
            {
                sb.Append(CharList[k]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// 获取指定位置的连续字符串。
        /// </summary>
        /// <param name="index">指定索引。会返回开始的索引。</param>
        /// <param name="stop">停止的条件。</param>
        /// <returns>返回对应的字符串。</returns>
        public string GetStringWord(ref int index, Func<char, bool> stop)
        {
            int i = index;
            int j = index;
            StringBuilder sb = new StringBuilder();

            if (i < 0 || i >= CharList.Count())
            {
                index = i;
                return string.Empty;
            }

            // The backward scan stops on the stop predicate, on a double quote not preceded by a
            // backslash, or on a line break; the stopping character is excluded from the result.
            while (i >= 0)
            {
                char c = CharList[i];

                if ((stop != null && stop(c)) ||
                    (c == '"' && (i - 1 < 0 || CharList[i - 1] != '\\')) ||
                    (c == '\r' || c == '\n'))
                {
                    break;
                }

                i--;
            }

            // The forward scan begins one past the index with the same stop rules; if the backward
            // scan already stopped on the index itself, the result starts after it.
            j++;

            for (; j < CharList.Count; j++)
            {
                char c = CharList[j];

                if ((stop != null && stop(c)) ||
                    (c == '"' && (j - 1 < 0 || CharList[j - 1] != '\\')) ||
                    (c == '\r' || c == '\n'))
                {
                    break;
                }
            }

            // Example: for F("ab with index 4 the backward scan stops at the quote at 2 and the
            // forward scan runs off the end at 5, so "ab" is returned with index 3.
            index = i + 1;

            for (int k = i + 1; k < j; k++)
            {
                sb.Append(CharList[k]);
            }

            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// 初始化编辑器
        /// </summary>
        protected void InitializeTextEditor()
        {
            // All editing, caret and document events of the inner text area are routed through the
            // handlers in the event section below.
            CodeTextBox.TextArea.PreviewKeyDown += TextArea_PreviewKeyDown;
            CodeTextBox.TextArea.TextEntering += TextArea_TextEntering;
            CodeTextBox.TextArea.TextEntered += TextArea_TextEntered;
            CodeTextBox.TextArea.TextBackspace += TextArea_TextBackspace;
            CodeTextBox.TextArea.CodeCompleteKeyDown += TextArea_CodeCompleteKeyDown;
            CodeTextBox.TextArea.CodeCompleteKeyUp += TextArea_CodeCompleteKeyUp;
            CodeTextBox.TextArea.GotKeyboardFocus += TextArea_GotKeyboardFocus;
            CodeTextBox.TextArea.LostKeyboardFocus += TextArea_LostKeyboardFocus;
            CodeTextBox.CaretChanged += TextEditor_CaretChanged;
            CodeTextBox.DocumentChanged_Detail += TextEditor_DocumentChanged;

            // The folding manager is installed once; BraceFoldingStrategy receives this editor and
            // computes an initial set, which FoldingUpdateTimer_Tick refreshes while visible.
            foldingmanager = FoldingManager.Install(CodeTextBox.TextArea);
            foldingstrategy = new BraceFoldingStrategy(this);
            foldingstrategy.UpdateFoldings(foldingmanager, CodeTextBox.Document);

            // AvalonEdit's C# indentation strategy supplies automatic indentation, using the text
            // box options.
            CodeTextBox.TextArea.IndentationStrategy = new CSharpIndentationStrategy(CodeTextBox.Options);

            TextView tv = CodeTextBox.TextArea.TextView;
            // The three overlays are attached to the text view here and get their core in
            // OnCoreChanged.
            hintlayer = new HintLayer(tv);
            difflayer = new DifferenceLayer(tv);
            msglayer = new MsgLayer(tv);

            // One popup and content pair is created for the editor's lifetime and reused for every
            // hovered error.
            errortooltip = new Popup();
            errorttcontent = new StErrorToolTipContent();
            errortooltip.Child = errorttcontent;

            // Leaving the tooltip can close it, and its fix action triggers the StFixingError
            // command.
            errorttcontent.MouseLeave += ErrorToolTip_MouseLeave;
            errorttcontent.Fixing += ErrorToolTip_Fixing;

            // Both completion views get a back reference so they can reach this editor.
            UI_Complete.StEditor = this;
            UI_CallingComplete.StEditor = this;
        }

        /// <summary>
        /// 将画布上的元素推送至全局画板。
        /// </summary>
        protected void CV_Out_CastOut()
        {
            // Copied to an array before clearing, so the canvas can be emptied while the elements
            // are handed on.
            UIElement[] colist = CV_Out.Children.Cast<UIElement>().ToArray();
            CV_Out.Children.Clear();

            foreach (UIElement uie in colist)
            {
                if (uie is FrameworkElement)
                {
                    FrameworkElement fe = (FrameworkElement)uie;
                    // Each element is moved to the main window under key 4, the same key OnTimer
                    // passes to App.MW.GetPos when the popup is no longer inside this control.
                    App.MW.Add(4, fe);
                }
            }
        }

        /// <summary>
        /// 将移除的图像元素重新嵌入。
        /// </summary>
        protected void CV_Out_Return()
        {
            // Always restores exactly the two completion views, removing each from the main
            // window's key-4 layer and adding it back to the local canvas.
            UIElement[] colist = new UIElement[] { UI_Complete, UI_CallingComplete };
            CV_Out.Children.Clear();

            foreach (UIElement uie in colist)
            {
                if (uie is FrameworkElement)
                {
                    FrameworkElement fe = (FrameworkElement)uie;
                    App.MW.Remove(4, fe);
                    CV_Out.Children.Add(fe);
                }
            }
        }

        /// <summary>
        /// 备份代码至编译器。
        /// </summary>
        public void CodeBack()
        {
            // Nothing is written when there is no core or the editor is showing the code read-only
            // inside a tab.
            if (Core == null) { return; }
            if (IsShowedInTab) { return; }
            Core.Code = CodeTextBox.Text;
        }

        /// <summary>
        /// 从编译器读入代码。
        /// </summary>
        public void CodeReload()
        {
            if (Core == null) { return; }
            // The caret and scroll state are saved before the text is replaced and restored after.
            // isstchanging is not set here, so the replacement still passes through
            // TextEditor_DocumentChanged.
            SaveUI(Core);
            CodeTextBox.Text = Core.Code;
            LoadUI(Core);
        }

        /// <summary>
        /// 保存当前编辑器UI进编译器。
        /// </summary>
        /// <param name="st">保存至哪个编译器。</param>
        public void SaveUI(IStCore st)
        {
            // While shown in a tab nothing is saved, so the core keeps the caret state it had
            // before.
            if (IsShowedInTab) { return; }

            // Any exception while reading or storing the editor state is swallowed.
            try
            {
                // A selection is stored as its start and length; otherwise the caret offset with a
                // length of 0.
                if (CodeTextBox.SelectionLength > 0)
                {
                    st.CaretOffset = CodeTextBox.SelectionStart;
                    st.CaretLength = CodeTextBox.SelectionLength;
                }
                else
                {
                    st.CaretOffset = CodeTextBox.CaretOffset;
                    st.CaretLength = 0;
                }
                st.HorizontalOffset = CodeTextBox.HorizontalOffset;
                st.VerticalOffset = CodeTextBox.VerticalOffset;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 读取编译器内的UI数据，加载进UI。
        /// </summary>
        /// <param name="st">读取哪个编译器。</param>
        public void LoadUI(IStCore st)
        {
            try
            {
                // A stored length of 0 places the caret without selecting; exceptions, for example
                // from offsets beyond the current text, are swallowed.
                CodeTextBox.Select(st.CaretOffset, st.CaretLength);
                CodeTextBox.ScrollToHorizontalOffset(st.HorizontalOffset);
                CodeTextBox.ScrollToVerticalOffset(st.VerticalOffset);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 更新字体和前景色。
        /// </summary>
        public void ApplyFontAndColor()
        {
            FontUnit fu = null;
            ColorUnit cu = null;

            // The font comes from the application's FuncBlock font setting in its normal state.
            fu = App.FS[Enum_FontUsage.FuncBlock, Enum_FontStatus.Normal];

            // Scaled by Scale: a 14 pt setting at scale 1.25 gives 17.5.
            CodeTextBox.FontSize = fu.FontSize * scale;

            CodeTextBox.FontFamily = fu.Family;
            CodeTextBox.FontStyle = fu.Style;
            CodeTextBox.FontWeight = fu.Weight;
            CodeTextBox.FontStretch = fu.Stretch;
            CodeTextBox.Foreground = fu.Foreground;

            try
            {
                // If any colour lookup throws, the rest of this block is skipped and the remaining
                // brushes keep their previous values.
                cu = App.RS[Enum_ColorUsage.FuncBlock, Enum_ColorStatus.Background];
                CodeTextBox.Background = cu.Brush;
                BD_Monitor.Background = cu.Brush;

                cu = App.RS[Enum_ColorUsage.FuncBlock, Enum_ColorStatus.Selected];
                CodeTextBox.SelectionBrush = cu.Brush;

                cu = App.RS[Enum_ColorUsage.FuncBlockCaret, Enum_ColorStatus.Normal];
                CodeTextBox.CaretBrush = cu.Brush;
            }
            catch (Exception)
            {

            }

            try
            {
                // The dark highlighting definition is used only when a current theme exists and
                // reports a dark background; otherwise the light one is used.
                string hdname = MUITheme.Now?.IsBackgroundDark ?? false ? "CodeSysST_Dark" : "CodeSysST";

                SyntaxHighlighting = HighlightingManager.Instance.GetDefinition(hdname);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Set while a layout attempt has failed for lack of width; OnRenderSizeChanged retries and
        /// then clears it.
        /// </summary>
        bool isupdatinglayout;
        /// <summary>
        /// 更新用户界面布局。
        /// </summary>
        /// <returns>返回是否调整成功。</returns>
        private bool UpdateUserLayout()
        {
            // A NaN or near-zero width means the control has not been laid out yet, so the caller
            // must retry later.
            double w = ActualWidth;
            if (double.IsNaN(w)) { return false; }
            if (w < 2) { return false; }

            if (IsMonitor)
            {
                // 显示监视窗口，调整界面
                double wm = (w - 12) / 2;
                // The width is split into two equal columns around a 12 px splitter, each at least
                // 64 px: 800 gives (800 - 12) / 2 = 394; 100 gives 44, raised to 64.
                wm = Math.Max(wm, 64);

                // Monitoring always makes the editor read-only.
                IsReadOnly = true;
                CD_0.Width = new GridLength(wm, GridUnitType.Pixel);
                CD_1.Width = new GridLength(12, GridUnitType.Pixel);
                CD_2.Width = new GridLength(wm, GridUnitType.Pixel);

                SV_Monitor.Visibility = Visibility.Visible;
                UI_GridSplitter.Visibility = Visibility.Visible;
            }
            else
            {
                // 隐藏监视窗口，调整界面
                IsReadOnly = IsShowedInTab;
                // Without monitoring, the editor column takes the whole width and the splitter and
                // monitor columns shrink to 0.
                CD_0.Width = new GridLength(w, GridUnitType.Pixel);
                CD_1.Width = new GridLength(0, GridUnitType.Pixel);
                CD_2.Width = new GridLength(0, GridUnitType.Pixel);

                SV_Monitor.Visibility = Visibility.Collapsed;
                UI_GridSplitter.Visibility = Visibility.Collapsed;
            }

            return true;
        }

        /// <summary>
        /// 更新与<see cref="ISTB"/>和<see cref="IsTab"/>有关的显示状态。
        /// </summary>
        private void UpdateStatusAboutSTB()
        {
            // A code block edited on its own shows the top bar and hosts its completion popups
            // locally; everything else hides the bar and moves the popups to the main window.
            if (Core is ISTB &&
                !IsTab)
            {
                TopBar.Visibility = Visibility.Visible;
                CodeTextBox_Border.Margin = new Thickness(2);

                CV_Out_Return();
            }
            else
            {
                TopBar.Visibility = Visibility.Collapsed;
                CodeTextBox_Border.Margin = new Thickness(0);

                CV_Out_CastOut();
            }
        }

        /// <summary>
        /// 所有在视图区的元素。
        /// </summary>
        public IEnumerable<IMonitorViewportElement> Visibles
        {
            get
            {
                // Built on the UI thread through Dispatcher.Invoke, so the monitor can read this
                // property from another thread.
                return Dispatcher.Invoke(() =>
                {
                    List<IMonitorViewportElement> lmvre = new List<IMonitorViewportElement>();

                    foreach (UIElement uie in UI_Monitor.Children)
                    {
                        if (uie is StMonitorLine)
                        {
                            StMonitorLine sml = (StMonitorLine)uie;
                            // Gathers the elements of each StMonitorLine in the monitor panel;
                            // other children are ignored.
                            lmvre.AddRange(sml.GetMonitorViewportElements());
                        }
                    }

                    return lmvre;
                });
            }
        }

        /// <summary>
        /// 无需实现的接口方法。
        /// </summary>
        /// <param name="vs"></param>
        public void NoticeChange(IMonitorViewportElement vs)
        {

        }

        /// <summary>
        /// 附加属性发生改变。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Showing and hiding the control start and stop all periodic work.
            if (e.Property == IsVisibleProperty)
            {
                //进入
                if (IsVisible)
                {
                    #region 初始化定时器
                    // Compilation runs every second, folding every half second and popup animation
                    // every 20 ms, all on dispatcher timers from the main window.
                    coreautocompiletimer = App.MW.CreateDispatcherTimer();
                    coreautocompiletimer.Interval = TimeSpan.FromSeconds(1);
                    coreautocompiletimer.Tick += CoreAutoCompileTimer_Tick;
                    coreautocompiletimer.Start();

                    foldingupdatetimer = App.MW.CreateDispatcherTimer();
                    foldingupdatetimer.Interval = TimeSpan.FromSeconds(0.5);
                    foldingupdatetimer.Tick += FoldingUpdateTimer_Tick;
                    foldingupdatetimer.Start();

                    animtimer = App.MW.CreateDispatcherTimer();
                    animtimer.Interval = TimeSpan.FromMilliseconds(20);
                    animtimer.Tick += OnTimer;
                    animtimer.Start();
                    #endregion

                    // Fonts and colours are reapplied on each show, so theme changes made while
                    // hidden take effect.
                    ApplyFontAndColor();

                    // On each show the completion popups are moved to the main window, even when a
                    // standalone code block later brings them back through UpdateStatusAboutSTB.
                    CV_Out_CastOut();
                }
                //离开
                else
                {
                    #region 结束定时器
                    // Each hide undoes what the preceding show set up: handlers are removed,
                    // timers returned to the main window and the fields nulled.
                    coreautocompiletimer.Tick -= CoreAutoCompileTimer_Tick;
                    App.MW.DisposeDispatcherTimer(coreautocompiletimer);
                    coreautocompiletimer = null;

                    foldingupdatetimer.Tick -= FoldingUpdateTimer_Tick;
                    App.MW.DisposeDispatcherTimer(foldingupdatetimer);
                    foldingupdatetimer = null;

                    animtimer.Tick -= OnTimer;
                    App.MW.DisposeDispatcherTimer(animtimer);
                    animtimer = null;
                    #endregion
                }
            }
        }

        /// <summary>
        /// 编辑器大小被改变。
        /// </summary>
        /// <param name="sizeInfo"></param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // The message overlay and monitor panel redraw for the new size.
            msglayer?.InvalidateVisual();
            UI_Monitor.Update();

            // 首次更新布局
            if (isupdatinglayout)
            {
                // A layout that failed earlier for lack of width is retried here instead of
                // scaling columns.
                isupdatinglayout = !UpdateUserLayout();
                return;
            }

            double pw = sizeInfo.PreviousSize.Width;
            double nw = sizeInfo.NewSize.Width;

            // Both widths are clamped to at least 64 px before the ratio is taken: going from 800
            // to 1000 gives r = 1.25, so a 394 px column becomes 492.5.
            pw = Math.Max(pw, 64);
            double r = Math.Max(nw, 64) / pw;

            // Only pixel-sized columns are rescaled; star or auto widths are left to the grid.
            if (CD_0.Width.IsAbsolute &&
                CD_1.Width.IsAbsolute &&
                CD_2.Width.IsAbsolute)
            {
                CD_0.Width = new GridLength(CD_0.Width.Value * r, GridUnitType.Pixel);
                CD_1.Width = new GridLength(CD_1.Width.Value * r, GridUnitType.Pixel);
                CD_2.Width = new GridLength(CD_2.Width.Value * r, GridUnitType.Pixel);
            }
        }

        #region 子时间轴
        /// <summary>
        /// 定时器事件。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTimer(object sender, EventArgs e)
        {
            // 画面更新
            if (IsCompleteOpened)
            {
                // Each 20 ms tick moves the popup's animation step one unit toward TickMax while
                // open and toward 0 while closed, so opening and closing are gradual.
                UI_Complete.Tick = Math.Min(UI_Complete.Tick + 1, UI_Complete.TickMax);
            }
            else
            {
                UI_Complete.Tick = Math.Max(UI_Complete.Tick - 1, 0);
            }

            if (IsCallingCompleteOpened)
            {
                UI_CallingComplete.Tick = Math.Min(UI_CallingComplete.Tick + 1, UI_CallingComplete.TickMax);
            }
            else
            {
                UI_CallingComplete.Tick = Math.Max(UI_CallingComplete.Tick - 1, 0);
            }

            if (IsCompleteOpened)
            {
                // Popup position starts from where the text area sits in the main window's key-4
                // layer, used while the popup is hosted there.
                Point po = App.MW.GetPos(4, CodeTextBox.TextArea);
                Rect rect = CodeTextBox.TextArea.Caret.CalculateCaretRectangle();

                // If the popup is still inside this control, its position is taken relative to the
                // local canvas instead.
                if (IsAncestorOf(UI_Complete))
                {
                    po = CodeTextBox.TextArea.TranslatePoint(new Point(), CV_Out);
                }

                rect.X += po.X;
                rect.Y += po.Y;

                // The caret rectangle is in document coordinates, so the scroll offsets are
                // subtracted to follow the visible caret.
                rect.X -= CodeTextBox.HorizontalOffset;
                rect.Y -= CodeTextBox.VerticalOffset;

                UI_Complete.Rect = rect;
            }

            if (IsCallingCompleteOpened)
            {
                // Same placement as for the completion list, applied to the call-signature hint.
                Point po = App.MW.GetPos(4, CodeTextBox.TextArea);
                Rect rect = CodeTextBox.TextArea.Caret.CalculateCaretRectangle();

                if (IsAncestorOf(UI_CallingComplete))
                {
                    po = CodeTextBox.TextArea.TranslatePoint(new Point(), CV_Out);
                }

                rect.X += po.X;
                rect.Y += po.Y;

                rect.X -= CodeTextBox.HorizontalOffset;
                rect.Y -= CodeTextBox.VerticalOffset;

                UI_CallingComplete.Rect = rect;
            }
        }
        #endregion

        #region 事件处理
        private void CodeTextBox_TemplateApplied(object sender, RoutedEventArgs e)
        {
            // The scroll viewer and text view exist only after the template is applied, so these
            // handlers are attached here rather than in InitializeTextEditor.
            if (CodeTextBox.ScrollViewer != null)
            {
                CodeTextBox.ScrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
            }
            if (CodeTextBox.TextArea?.TextView != null)
            {
                CodeTextBox.TextArea.TextView.MouseMove += TextView_MouseMove;
                CodeTextBox.TextArea.TextView.MouseLeave += TextView_MouseLeave;
            }
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Scrolling redraws the message overlay and realigns the monitor panel with the
            // visible lines.
            msglayer?.InvalidateVisual();
            UI_Monitor.Update();
        }

        private void TextArea_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Up, Down and Return are consumed only while the completion list is open;
                // otherwise they reach the editor normally.
                case Key.Up:
                    if (IsCompleteOpened)
                    {
                        e.Handled = true;
                        UI_Complete.LastDevice = Enum_CodeCompleteView_Device.Keyboard;
                        UI_Complete.SelectUp();
                    }
                    break;
                case Key.Down:
                    if (IsCompleteOpened)
                    {
                        e.Handled = true;
                        UI_Complete.LastDevice = Enum_CodeCompleteView_Device.Keyboard;
                        UI_Complete.SelectDown();
                    }
                    break;
                case Key.Return:
                    if (IsCompleteOpened)
                    {
                        e.Handled = true;
                        // Return is swallowed in every case while the list is open, but only
                        // commits the item when the keyboard was the last device used on the list.
                        if (UI_Complete.LastDevice == Enum_CodeCompleteView_Device.Keyboard)
                        {
                            UI_Complete.IvDecide();
                        }
                    }
                    break;
            }
        }

        private void TextArea_TextEntering(object sender, TextCompositionEventArgs e)
        {

        }

        private void TextArea_TextEntered(object sender, TextCompositionEventArgs e)
        {
            // Every typed character re-evaluates both completion popups.
            IvComplete(e);
        }

        private void TextArea_TextBackspace(object sender, TextCompositionEventArgs e)
        {
            // Backspace updates completion only while a popup is already open, so deleting text
            // never opens one.
            if (IsCompleteOpened || IsCallingCompleteOpened)
            {
                IvComplete(e);
            }
        }

        private void TextArea_CodeCompleteKeyDown(object sender, KeyEventArgs e)
        {

        }

        private void TextArea_CodeCompleteKeyUp(object sender, KeyEventArgs e)
        {

        }

        private void TextEditor_CaretChanged(object sender, RoutedEventArgs e)
        {
            //光标移动，更新提示层
            hintlayer.Update(CodeTextBox.CaretOffset);
            // Caret moves re-evaluate completion only while a popup is open, passing null
            // arguments.
            if (IsCompleteOpened || IsCallingCompleteOpened)
            {
                IvComplete(null);
            }

            // The status message shows line and column of the selection start, or a fixed
            // multi-selection text when something is selected.
            TextViewPosition? tsp = CodeTextBox.GetPositionFromOffset(CodeTextBox.SelectionStart);

            if (CodeTextBox.SelectionLength > 0)
            {
                App.MW.LocationMessage = Draverio.Common.Properties.Resources.Format_Location_MultiSelected;
            }
            else if (tsp != null)
            {
                App.MW.LocationMessage = string.Format(
                    Draverio.Common.Properties.Resources.Format_Location_0Line_1Column,
                    tsp.Value.Line, tsp.Value.Column);
            }
        }

        private void TextEditor_DocumentChanged(object sender, DocumentChangeEventArgs e)
        {
            // Edits reach the core only when a core exists and the change is not the text swap
            // inside OnCoreChanged.
            if (!isstchanging && Core != null)
            {
                // The third argument is the net length change: replacing 3 characters with 5
                // passes removal 3 and delta 2.
                Core.IvChange(e.Offset, e.RemovalLength, e.InsertionLength - e.RemovalLength, CharList);
                // For a code block, the owning ladder re-reads it and the project is told that
                // ladder was modified.
                if (Core is ISTB)
                {
                    Lad lad = Core.GetSt().Lad as Lad;
                    if (lad != null)
                    {
                        lad.IvStb((ISTB)Core);
                        App.MC.Pro.NoticeModifyLad(lad);
                    }
                }
            }

            // The hint layer is refreshed on every change, including changes not forwarded to the
            // core.
            hintlayer.Update(CodeTextBox.CaretOffset);
        }

        private void TextArea_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }

        private void TextArea_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }

        private void TextView_MouseLeave(object sender, MouseEventArgs e)
        {
            // Keeps the tooltip open while the pointer has moved onto it.
            if (ErrorToolTip_MouseHovering(e))
            {
                return;
            }

            // Leaving the text view anywhere else clears the hovered error and closes the tooltip.
            MouseHitError = null;
        }

        private void TextView_MouseMove(object sender, MouseEventArgs e)
        {
            if (ErrorToolTip_MouseHovering(e))
            {
                return;
            }

            // Every early exit below clears the hovered error, so the tooltip closes whenever no
            // offset can be resolved.
            IStCore st = Core;
            if (st == null) { MouseHitError = null; return; }

            if (!(sender is TextView)) { MouseHitError = null; return; }
            TextView tv = (TextView)sender;

            TextDocument td = tv?.Document;
            if (td == null) { MouseHitError = null; return; }

            // The pointer is shifted by the scroll offsets into document coordinates before asking
            // for a text position.
            Point point = e.GetPosition(tv);
            point.X += tv.HorizontalOffset;
            point.Y += tv.VerticalOffset;

            TextViewPosition? tvp = tv.GetPosition(point);
            if (tvp == null) { MouseHitError = null; return; }

            int tindex = td.GetOffset(tvp.Value.Location);
            // Compile errors are searched first; for a code block, errors from its STL checker are
            // searched only when no compile error covers the offset.
            IStError ste = BinarySearch(st.Errors, tindex);

            if (st is ISTB &&
                ste == null)
            {
                ISTB stb = (ISTB)st;

                ste = BinarySearch(stb.StErrors_FromStlChecker, tindex);
            }

            MouseHitError = ste;
        }

        /// <summary>
        /// 二分法搜索。
        /// </summary>
        /// <param name="errors">错误列表。</param>
        /// <param name="textindex">指定的光标索引。非行列数。</param>
        /// <returns>返回错误对象。</returns>
        private IStError BinarySearch(IList<IStError> errors, int textindex)
        {
            // Expects errors ordered by Index with non-overlapping ranges; an error covers offsets
            // from Index up to, not including, Index + Length. An empty list gives max 0 and
            // returns null.
            int min = 0;
            int max = errors.Count();

            // The loop narrows [min, max) until at most one element remains, returning early when
            // the middle error covers the offset.
            while (min + 1 < max)
            {
                int mid = (min + max) / 2;
                IStError error = errors[mid];

                if (textindex >= error.Index && textindex < error.Index + error.Length)
                {
                    return error;
                }
                else if (textindex < error.Index)
                {
                    max = mid - 1;
                }
                else
                {
                    min = mid + 1;
                }
            }

            // After the loop, the elements at min and max are checked directly. For errors at
            // 0..4, 10..14 and 20..24 with offset 12, the middle element 1 matches on the first
            // pass.
            if (min >= 0 && min < errors.Count())
            {
                IStError error = errors[min];

                if (textindex >= error.Index && textindex < error.Index + error.Length)
                {
                    return error;
                }
            }

            if (max >= 0 && max < errors.Count())
            {
                IStError error = errors[max];

                if (textindex >= error.Index && textindex < error.Index + error.Length)
                {
                    return error;
                }
            }

            return null;
        }

        /// <summary>
        /// 判断鼠标是否悬浮于错误提示气泡框。
        /// </summary>
        /// <param name="e">鼠标动作。</param>
        /// <returns>返回判断结果。</returns>
        private bool ErrorToolTip_MouseHovering(MouseEventArgs e)
        {
            // A closed tooltip never counts as hovered.
            if (errortooltip?.IsOpen != true)
            {
                return false;
            }

            Point point = Mouse.PrimaryDevice.GetPosition(errorttcontent);

            // An 8 px margin around the content counts as hovering, so crossing the gap between
            // text and tooltip does not close it.
            if (point.X >= -8 && point.Y >= -8 &&
                    point.X <= errorttcontent.ActualWidth + 8 && point.Y <= errorttcontent.ActualHeight + 8)
            {
                return true;
            }

            return false;
        }

        private void ErrorToolTip_MouseLeave(object sender, MouseEventArgs e)
        {
            // The tooltip closes only when the pointer has also left the editor; otherwise
            // TextView_MouseMove decides what is shown.
            if (!IsMouseOver)
            {
                MouseHitError = null;
            }
        }

        // 错误移除被点击。
        private void ErrorToolTip_Fixing(object sender, RoutedEventArgs e)
        {
            // The fix is carried out by the application's StFixingError command, not by this
            // editor.
            App.MC.Execute(Enum_MUICommand.StFixingError);
        }

        /// <summary>
        /// 自动编译定时器回调。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CoreAutoCompileTimer_Tick(object sender, EventArgs e)
        {
            // 代码更新编译
            Core?.GetSt()?.Compile(Core, CharList);
            // Compiles the current text through the core's ST container every second, then drops
            // cached foldings and redraws messages so they match the new result.
            foldingstrategy?.InvalidateLastResult();

            msglayer?.InvalidateVisual();
        }

        /// <summary>
        /// 折叠更新定时器回调。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FoldingUpdateTimer_Tick(object sender, EventArgs e)
        {
            // 折叠判断更新
            try
            {
                // Exceptions from folding updates are swallowed, leaving the previous foldings
                // displayed.
                foldingstrategy?.UpdateFoldings(foldingmanager, CodeTextBox.Document);
            }
            catch (Exception)
            {
                
            }
        }
        #endregion

        #region 补全提示
        /// <summary>
        /// 依据条件更新代码补全。
        /// </summary>
        /// <param name="e">根据TextCompositionEventArgs判断是KeyDown还是KeyUp操作。为null转为自动判断。</param>
        private void IvComplete(TextCompositionEventArgs e)
        {
            // 有选区，被映射为关闭
            if (CaretCount > 0)
            {
                // With any selection both popups are cleared and closed, and no completion is
                // attempted.
                if (IsCompleteOpened)
                {
                    UI_Complete.Text = string.Empty;
                    UI_Complete.ItemsSource = new List<object>();
                    IsCompleteOpened = false;
                }

                if (IsCallingCompleteOpened)
                {
                    UI_CallingComplete.Core = null;
                    UI_CallingComplete.InputtedIndex = -1;
                    IsCallingCompleteOpened = false;
                }

                return;
            }

            // 尝试解析调用提示补全
            int index;
            // A call context takes priority: if the caret is inside a recognized call, the
            // signature hint opens and identifier completion is not offered.
            CallingCompleteCore ccc = GetCallingComplete(out index);
            if (ccc != null)
            {
                UI_CallingComplete.Core = ccc;
                UI_CallingComplete.InputtedIndex = index;
                IsCallingCompleteOpened = true;

                // Slot 0 of the hint is EN, so the argument at slot index corresponds to unit
                // parameter index - 1.
                int inputedindex = index - 1;
                if (ccc.LadInst != null &&
                    inputedindex >= 0 && inputedindex < ccc.LadInst.Count)
                {
                    IProject pro = App.MC.Pro;
                    ILadValType valtype = ccc.LadInst[inputedindex];
                    List<object> nmlt = new List<object>();

                    if (pro != null && valtype != null)
                    {
                        bool hastrue = false;
                        // Only parameters that name a project object get a list of candidates;
                        // other parameter kinds leave just the signature hint open.
                        switch (valtype.Ex)
                        {
                            case Enum_ILadValTypeEx.SubRoutine:
                            case Enum_ILadValTypeEx.FuncBlock:
                            case Enum_ILadValTypeEx.Modbus:
                            case Enum_ILadValTypeEx.STBlock:
                            case Enum_ILadValTypeEx.SDOModbus:
                            case Enum_ILadValTypeEx.TCT:
                                hastrue = true;
                                break;
                        }

                        if (hastrue)
                        {
                            int index2 = 0;
                            // The typed fragment runs to the nearest comma, unescaped quote or
                            // line break, so quoted names are matched without their quotes; an
                            // empty fragment matches every name.
                            string word = GetCaretStringWord(out index2, (c) => { return c == ','; });
                            word = word.Trim();

                            switch (valtype.Ex)
                            {
                                case Enum_ILadValTypeEx.SubRoutine:
                                    // Subroutine candidates are the project's named non-main
                                    // ladders whose names start with the fragment.
                                    nmlt.AddRange(pro.Lads.Where(_lad => !_lad.IsMain && !string.IsNullOrEmpty(_lad.Name) && _lad.Name.StartsWith(word)));
                                    break;
                                case Enum_ILadValTypeEx.FuncBlock:
                                    nmlt.AddRange(pro.Funcs.Where(_func => !string.IsNullOrEmpty(_func.Name) && _func.Name.StartsWith(word)));
                                    break;
                                case Enum_ILadValTypeEx.STBlock:
                                    nmlt.AddRange(pro.Sts.Where(_st => !string.IsNullOrEmpty(_st.Name) && _st.Name.StartsWith(word)));
                                    break;
                                case Enum_ILadValTypeEx.Modbus:
                                    for (int i = 0; i < pro.Modbus.Count; i++)
                                    {
                                        IModbus modbus = pro.Modbus[i];
                                        if (!string.IsNullOrEmpty(modbus.Name) && modbus.Name.StartsWith(word))
                                        {
                                            nmlt.Add(modbus);
                                        }
                                    }
                                    break;
                                case Enum_ILadValTypeEx.SDOModbus:
                                    for (int i = 0; i < pro.SDOModbus.Count; i++)
                                    {
                                        ISDOModbus modbus = pro.SDOModbus[i];
                                        if (!string.IsNullOrEmpty(modbus.Name) && modbus.Name.StartsWith(word))
                                        {
                                            nmlt.Add(modbus);
                                        }
                                    }
                                    break;
                                case Enum_ILadValTypeEx.TCT:
                                    foreach (IPlsBlockImage pbk in pro.Pbks)
                                    {
                                        if (!string.IsNullOrEmpty(pbk.Name) && pbk.Name.StartsWith(word))
                                        {
                                            nmlt.Add(pbk);
                                        }
                                    }
                                    break;
                            }

                            UI_Complete.Text = word;
                            // EmptyMatch is set here but cleared for identifier completion.
                            UI_Complete.EmptyMatch = true;
                            UI_Complete.LastDevice = Enum_CodeCompleteView_Device.Keyboard;
                            UI_Complete.ItemsSource = nmlt;
                            // The list opens only when the filtered match list is not empty.
                            IsCompleteOpened = UI_Complete.MatchList.Count > 0;

                            return;
                        }
                    }
                }
                // The caret is inside a call but no object list applies, so only the signature
                // hint stays open.
                IsCompleteOpened = false;
            }
            else
            {
                // 从其他地方读取代码补全
                int index2;
                // Outside a call, the word around the caret is completed from variables and
                // instructions.
                string word = GetCaretWord(out index2);

                // Variables come from the variable system of the core's parent, falling back to
                // the project's when any link in that chain is null.
                IValSystem vs = Core?.GetSt()?.Parent?.VS
                    ?? App.MC.Pro?.VS;

                StComplationList scl = new StComplationList(vs, word);

                // The previous list source is kept so its StComplationList can be disposed after
                // the new one has replaced it.
                QListFace<object> qlf = UI_Complete.ItemsSource as QListFace<object>;
                QListFace<object> qlfn = new QListFace<object>(scl);

                UI_Complete.Text = word;
                UI_Complete.EmptyMatch = false;
                UI_Complete.LastDevice = Enum_CodeCompleteView_Device.Keyboard;
                UI_Complete.ItemsSource = qlfn;
                // Identifier completion always closes the signature hint.
                IsCallingCompleteOpened = false;
                IsCompleteOpened = UI_Complete.MatchList.Count > 0;

                if (qlf != null &&
                    qlf.Core is StComplationList)
                {
                    ((StComplationList)qlf.Core).Dispose();
                }
            }

        }
        #endregion

        // 调用提示补全接受指示时。
        private void UI_Complete_Decide(object sender, CodeCompleteEventArgs e)
        {
            int index = 0;

            string strval = null, visval = null;
            // The word under the caret is the text that a chosen variable or instruction replaces.
            strval = GetCaretWord(out index);

            if (strval != null)
            {
                if (e.Data is IValInputKey)
                {
                    // 变量名补全。
                    // a*<<*b
                    visval = ((IValInputKey)e.Data).Info.Label;

                    if (visval != null)
                    {
                        // A variable replaces the whole word with its label; nothing happens when
                        // the label is null.
                        CodeTextBox.TextArea.ReplaceWithText(index, strval.Length, visval);

                        IsCompleteOpened = false;
                    }
                }

                if (e.Data is ILadUnitType)
                {
                    // 梯形图指令补全。
                    // TON*()
                    visval = ((ILadUnitType)e.Data).Name;

                    if (visval != null)
                    {
                        // An instruction is inserted as "NAME();" and the caret is moved back 2,
                        // placing it between the parentheses; for TON the text becomes "TON();"
                        // with the caret after "TON(".
                        visval = string.Format("{0}();", visval);
                        CodeTextBox.TextArea.ReplaceWithText(index, strval.Length, visval);
                        CodeTextBox.CaretOffset -= 2;

                        IsCompleteOpened = false;
                    }
                }

                if (e.Data is ILad || e.Data is IFunc || e.Data is IModbus || e.Data is ISDOModbus || e.Data is IPlsBlockImage)
                {
                    // 字符串补全。
                    // "TE*"
                    strval = GetCaretStringWord(out index, (c) => { return c == ','; });

                    // Surrounding quotes are folded into the replaced range, so typing "TE with an
                    // existing closing quote replaces the whole quoted text instead of doubling
                    // the quotes.
                    if (index - 1 >= 0 &&
                        CharList[index - 1] == '"')
                    {
                        index--;
                        strval = "\"" + strval;
                    }

                    if (index + strval.Length < CharList.Count &&
                        CharList[index + strval.Length] == '"')
                    {
                        strval += "\"";
                    }

                    if (e.Data is ILad)
                    {
                        visval = ((ILad)e.Data).Name;
                    }
                    else if (e.Data is IFunc)
                    {
                        visval = ((IFunc)e.Data).Name;
                    }
                    else if (e.Data is IModbus)
                    {
                        visval = ((IModbus)e.Data).Name;
                    }
                    else if (e.Data is ISDOModbus)
                    {
                        visval = ((ISDOModbus)e.Data).Name;
                    }
                    else if (e.Data is IPlsBlockImage)
                    {
                        visval = ((IPlsBlockImage)e.Data).Name;
                    }

                    // The chosen name is always inserted in double quotes.
                    visval = string.Format("\"{0}\"", visval);

                    CodeTextBox.TextArea.ReplaceWithText(index, strval.Length, visval);

                    IsCompleteOpened = false;
                }
            }
        }

        // 点击查看指令
        private void BN_ShowAno_Click(object sender, RoutedEventArgs e)
        {
            // Opening another view of the code block only applies when the core is an ISTB.
            ISTB stb = Core as ISTB;

            if (stb == null) { return; }

            App.MW.MainTab.Item_Show(stb);
        }
    }
}
