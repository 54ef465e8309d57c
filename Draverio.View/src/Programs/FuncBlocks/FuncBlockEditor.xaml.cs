/*
 * Hosts the editor for one function block's source text in an AvalonEdit-based text box, and keeps
 * the text and the block in step. Setting Fbk swaps blocks: the old block receives the current
 * text and an EditingEnd notice, and the new block is attached and loads its code. Each document
 * edit is then forwarded to the block as an incremental change. Caret moves drive the hint layer,
 * the status-bar location and the completion popup built by IvComplete. While the control is
 * visible, a 0.5 s timer refreshes brace foldings and a 20 ms timer animates the popup and streams
 * AI-generated text. That text is inserted by DisplayAIGenerated between StartAI and StopAI.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.Themes;
using Draverio.View.Mains;
using Draverio.View.Mains.ErrorLists;
using Draverio.View.Programs.FuncBlocks.Completes;
using Draverio.View.Programs.FuncBlocks.Coops;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using ICSharpCode.AvalonEdit.Indentation.CSharp;
using ICSharpCode.AvalonEdit.Rendering;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;

namespace Draverio.View.Programs.FuncBlocks
{


    /// <summary>
    /// 表示 FuncBlockEditor.xaml 的交互逻辑
    /// </summary>
    public partial class FuncBlockEditor : UserControl, IFuncBlockView
    {
        /// <summary>
        /// 表示 FuncBlock的依赖属性
        /// </summary>
        public static readonly DependencyProperty FbkProperty = DependencyProperty.Register(
            "Fbk", typeof(IFuncBlock), typeof(FuncBlockEditor),
            new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Fbk)));

        /// <summary>
        /// 获取设置 要显示的FuncBlock
        /// </summary>
        public IFuncBlock Fbk
        {
            get { return (IFuncBlock)GetValue(FbkProperty); }
            set { SetValue(FbkProperty, value); }
        }

        /// <summary>
        /// 当FuncBlock被改变时, 执行该方法
        /// </summary>
        /// <param name="d">被改变的依赖属性的对象</param>
        /// <param name="e">事件参数</param>
        private static void OnPropertyChanged_Fbk(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Routes the static dependency-property callback to the instance's virtual handler, so
            // derived editors can override OnFbkChanged.
            if (d is FuncBlockEditor)
                ((FuncBlockEditor)d).OnFbkChanged(e);
        }

        public static Brush Brush_Pair = new SolidColorBrush(Color.FromArgb(255, 192, 192, 255));

        /// <summary>
        /// An alpha of 64 out of 255 gives roughly a quarter-opacity tint: reddish for removed
        /// content and greenish for created content.
        /// </summary>
        public static Brush Brush_RemovedContent = new SolidColorBrush(Color.FromArgb(64, 255, 128, 128));
        public static Brush Brush_CreatedContent = new SolidColorBrush(Color.FromArgb(64, 128, 255, 128));

        /// <summary>
        /// Freezing the shared static brushes makes them read-only, so WPF skips change tracking
        /// and every editor instance on any thread can use them.
        /// </summary>
        static FuncBlockEditor()
        {
            Brush_Pair.Freeze();
            Brush_RemovedContent.Freeze();
            Brush_CreatedContent.Freeze();
        }

        public FuncBlockEditor()
        {
            // InitializeComponent must come first because CodeTextBox, UI_Complete, CV_Out and
            // BD_AI_Robot come from the XAML. InitializeTextEditor then creates the layers and
            // coop that OnFbkChanged writes to.
            InitializeComponent();
            InitializeTextEditor();
            InitializeContextMenu();
        }

        /// <summary>
        /// 当FuncBlock被改变时, 执行该方法
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnFbkChanged(DependencyPropertyChangedEventArgs e)
        {
            // While this flag is set, TextEditor_DocumentChanged does not forward edits. Loading a
            // block's code into the editor below is therefore not reported back to that block as
            // user changes.
            this.isfbkchanging = true;
            if (e.OldValue is IFuncBlock)
            {
                IFuncBlock fbk = (IFuncBlock)e.OldValue;
                // The old block is detached and given the editor's current text before EditingEnd
                // is raised, so listeners see its final code.
                fbk.View = null;
                fbk.Code = this.Text;

                App.MW.IvFbk(fbk, Enum_IFuncBlockEvent.EditingEnd);
            }
            if (e.NewValue is IFuncBlock)
            {
                IFuncBlock fbk = (IFuncBlock)e.NewValue;
                fbk.View = this;
                // Assigning Text replaces the whole document. Because isfbkchanging is true, the
                // replacement is not sent to IvChange.
                this.Text = fbk.Code;

                App.MW.IvFbk(fbk, Enum_IFuncBlockEvent.EditingStart);
            }

            // Editing is blocked when no block is shown or when the block is a library block. This
            // sets the text box directly, independent of the IsReadOnly dependency property.
            this.CodeTextBox.IsReadOnly = Fbk == null || Fbk.IsLib;

            // The hint layer, difference layer and coop always follow the current block, and
            // become null when the block is cleared.
            this.hintlayer.Fbk = Fbk;
            this.difflayer.Fbk = Fbk;
            this.coop.Core = Fbk;

            this.isfbkchanging = false;
        }


        /// <summary>
        /// 表示 IsCompleteOpened的依赖属性
        /// </summary>
        public static readonly DependencyProperty IsCompleteOpenedProperty = DependencyProperty.Register(
            "IsCompleteOpened", typeof(bool), typeof(FuncBlockEditor),
            new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsCompleteOpened)));

        /// <summary>
        /// 当IsCompleteOpened被改变时, 执行该方法
        /// </summary>
        /// <param name="d">被改变的依赖属性的对象</param>
        /// <param name="e">事件参数</param>
        private static void OnPropertyChanged_IsCompleteOpened(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Forwards the completion-popup state change to the overridable instance hook. OnTimer
            // reads this property to grow or shrink the popup animation.
            if (d is FuncBlockEditor)
                ((FuncBlockEditor)d).OnIsCompleteOpenedChanged(e);
        }

        /// <summary>
        /// 获取设置 自动完成窗口是否被打开
        /// </summary>
        public bool IsCompleteOpened
        {
            get { return (bool)GetValue(IsCompleteOpenedProperty); }
            set { SetValue(IsCompleteOpenedProperty, value); }
        }

        /// <summary>
        /// 当IsCompleteOpened被改变时, 执行该方法
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnIsCompleteOpenedChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 表示 IsReadOnly的依赖属性
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            "IsReadOnly", typeof(bool), typeof(FuncBlockEditor),
            new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsReadOnly)));

        /// <summary>
        /// 当IsReadOnly被改变时, 执行该方法
        /// </summary>
        /// <param name="d">被改变的依赖属性的对象</param>
        /// <param name="e">事件参数</param>
        private static void OnPropertyChanged_IsReadOnly(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Forwards to OnIsReadOnlyChanged. In this class that hook has no body; StartAI and
            // StopAI save and restore this value around generation.
            if (d is FuncBlockEditor)
                ((FuncBlockEditor)d).OnIsReadOnlyChanged(e);
        }

        /// <summary>
        /// 获取设置 当前编辑菜单是否只读
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// 当IsReadOnly被改变时, 执行该方法
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnIsReadOnlyChanged(DependencyPropertyChangedEventArgs e)
        {
        }


        /// <summary>
        /// 表示 SyntaxHighlighting的依赖属性
        /// </summary>
        public static readonly DependencyProperty SyntaxHighlightingProperty = DependencyProperty.Register(
            "SyntaxHighlighting", typeof(IHighlightingDefinition), typeof(FuncBlockEditor),
            new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_SyntaxHighlighting)));

        /// <summary>
        /// 当SyntaxHighlighting被改变时, 执行该方法
        /// </summary>
        /// <param name="d">被改变的依赖属性的对象</param>
        /// <param name="e">事件参数</param>
        private static void OnPropertyChanged_SyntaxHighlighting(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Forwards to OnSyntaxHighlightingChanged. ApplyFontAndColor is what assigns this
            // property, choosing a light or dark C++ definition.
            if (d is FuncBlockEditor)
                ((FuncBlockEditor)d).OnSyntaxHighlightingChanged(e);
        }

        /// <summary>
        /// 获取设置 高亮定义
        /// </summary>
        public IHighlightingDefinition SyntaxHighlighting
        {
            get { return (IHighlightingDefinition)GetValue(SyntaxHighlightingProperty); }
            set { SetValue(SyntaxHighlightingProperty, value); }
        }

        /// <summary>
        /// 当SyntaxHighlighting被改变时, 执行该方法
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnSyntaxHighlightingChanged(DependencyPropertyChangedEventArgs e)
        {
        }


        /// <summary>
        /// 被修改的内容
        /// </summary>
        internal DifferenceLayer DiffLayer => difflayer;
        /// <summary>
        /// 获取设置 编辑区的代码字符串
        /// </summary>
        public string Text
        {
            // Text reads and writes the text box directly. A write fires DocumentChanged_Detail,
            // which is forwarded to Fbk unless a block switch is in progress.
            get => CodeTextBox.Text;
            set => CodeTextBox.Text = value;
        }

        /// <summary>
        /// 获取 文字每个字符的列表
        /// </summary>
        public IList<char> CharList => CodeTextBox.CharList;

        /// <summary>
        /// Multiplier applied to the configured FuncBlock font size in ApplyFontAndColor; 1.0
        /// leaves the configured size unchanged.
        /// </summary>
        private double scale = 1.0;

        /// <summary>
        /// 获取设置 编辑区文字缩放值
        /// </summary>
        public double Scale
        {
            get => scale;
            set => _SetScale(value);
        }

        /// <summary>
        /// 获取文字编辑的光标位置
        /// </summary>
        public int CaretOffset => CodeTextBox?.CaretOffset ?? -1;

        /// <summary>
        /// 获取文字编辑的光标选中长度
        /// </summary>
        public int CaretCount => CodeTextBox?.SelectionLength ?? 0; 

        /// <summary>
        /// 设置文章缩放值
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetScale(double value)
        {
            // When the value is unchanged, the fonts and colors are not re-applied.
            if (this.scale == value)
                return;
            this.scale = value;

            // The new scale takes effect through the font size, for example a configured size of
            // 12 at scale 1.5 gives 18.
            ApplyFontAndColor();
        }


        /// <summary>
        /// 设置偏移值
        /// </summary>
        /// <param name="offset">偏移值</param>
        public void SetOffset(int offset)
        {
            this.SetOffset(offset, 0);
        }

        /// <summary>
        /// 设置偏移值
        /// </summary>
        /// <param name="offset">偏移值</param>
        /// <param name="count">偏移长度</param>
        public void SetOffset(int offset, int count)
        {
            // Returns at once; the work runs on a pool task. The first dispatcher call places the
            // caret or selection. After a 200 ms pause, a second dispatcher call scrolls to the
            // Row and Column the text box reports at that moment.
            Task.Factory.StartNew(new Action(() =>
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // A count of zero or less only moves the caret, without selecting anything.
                    if (count > 0)
                        CodeTextBox.Select(offset, count);
                    else
                        CodeTextBox.CaretOffset = offset;

                }));

                Thread.Sleep(200);

                this.Dispatcher.Invoke(new Action(() =>
                {
                    CodeTextBox.ScrollTo(CodeTextBox.Row, CodeTextBox.Column);
                }));
            }));
        }

        /// <summary>
        /// 设置行列值
        /// </summary>
        /// <param name="line">行</param>
        /// <param name="column">列</param>
        public void SetPosition(int line, int column)
        {
            // Same two-step pattern as SetOffset, but the caret is placed by line and column
            // instead of by offset.
            Task.Factory.StartNew(new Action(() =>
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    CodeTextBox.SetPosition(line, column);

                }));

                Thread.Sleep(200);

                this.Dispatcher.Invoke(new Action(() =>
                {
                    CodeTextBox.ScrollTo(CodeTextBox.Row, CodeTextBox.Column);
                }));
            }));
        }

        /// <summary>
        /// 获取光标位置对应的文字的对应的单词
        /// </summary>
        /// <param name="index">返回单词的开始索引</param>
        /// <returns>单词</returns>
        public string GetCaretWord(out int index)
        {
            // Starts at the character before the caret. If that character is not a letter, a digit
            // or an underscore, the caret position itself is used. At caret 0 the
            // index stays -1 and the word is empty.
            index = CaretOffset - 1;
            if (index >= 0 && index < CharList.Count())
            {
                char c = CharList[index];
                if (!char.IsLetterOrDigit(c) && c != '_')
                    index++;
            }
            // Example, text "foo bar": caret 3 checks 'o' at 2 and yields "foo" with index 0.
            // Caret 4 finds a space at 3, moves to 4 and yields "bar" with index 4.
            return GetWord(ref index);
        }

        /// <summary>
        /// 获取文字的对应的单词
        /// </summary>
        /// <param name="index">索引</param>
        /// <returns>单词</returns>
        public string GetWord(ref int index)
        {
            // start and end expand outward from index across letters, digits and underscores,
            // covering the whole identifier around the position.
            int start = index;
            int end = index;
            StringBuilder bd = new StringBuilder();
            // When the index is out of range, the method returns an empty word and leaves index
            // unchanged.
            if (start < 0 || start >= CharList.Count())
            {
                index = start;
                return string.Empty;
            }

            // When the character at index is not an identifier character, the method returns an
            // empty word. Callers such as IvComplete then test the surrounding characters for '.'
            // or '->'.
            if (!char.IsLetterOrDigit(CharList[start]) && CharList[start] != '_')
            {
                index = start;
                return string.Empty;
            }

            while (start >= 0 && (char.IsLetterOrDigit(CharList[start]) || CharList[start] == '_')) start--;
            while (end < CharList.Count && (char.IsLetterOrDigit(CharList[end]) || CharList[end] == '_')) end++;

            // After the loops, start sits one before the word (possibly -1) and end sits one past
            // it. Example: "a_b1+c" at index 2 gives start -1, end 4, word "a_b1" and index 0.
            index = start + 1;
            for (int i = start + 1; i < end; i++)
            {
                bd.Append(CharList[i]);
            }

            return bd.ToString();
        }

        /// <summary>
        /// 初始化文本编辑器
        /// </summary>
        protected void InitializeTextEditor()
        {
            // Loads the custom .xshd highlighting from an embedded resource. If the resource is
            // missing, an InvalidOperationException is thrown and construction of the control
            // fails.
            Assembly assembly = Assembly.GetExecutingAssembly();
            Console.WriteLine(assembly.GetManifestResourceNames());
            IHighlightingDefinition coolHighlighting;
            using (Stream s = assembly.GetManifestResourceStream("Draverio.View.Programs.FuncBlocks.CustomHighlighting.xshd"))
            {
                if (s == null)
                    throw new InvalidOperationException("Could not find embedded resource");
                using (XmlReader reader = new XmlTextReader(s))
                {
                    coolHighlighting = HighlightingLoader.Load(reader, HighlightingManager.Instance);
                }
            }
            //注册自定义高亮色
            HighlightingManager.Instance.RegisterHighlighting(
                //高亮色名称, 也是编辑框里的 textbox.SyntaxHighlighting 表示的名称
                "Custom Highlighting",

                //高亮色的文件后缀名
                new string[] { ".cool" },

                //高亮色的定义
                coolHighlighting);

            // The text area's key, text-entry and focus events, plus the text box's caret and
            // detailed document-change events, feed completion, hints, location messages and block
            // synchronisation.
            this.CodeTextBox.TextArea.PreviewKeyDown += TextArea_PreviewKeyDown;
            this.CodeTextBox.TextArea.TextEntering += TextArea_TextEntering;
            this.CodeTextBox.TextArea.TextEntered += TextArea_TextEntered;
            this.CodeTextBox.TextArea.TextBackspace += TextArea_TextBackspace;
            this.CodeTextBox.TextArea.CodeCompleteKeyDown += TextArea_CodeCompleteKeyDown;
            this.CodeTextBox.TextArea.CodeCompleteKeyUp += TextArea_CodeCompleteKeyUp;
            this.CodeTextBox.TextArea.GotKeyboardFocus += TextArea_GotKeyboardFocus;
            this.CodeTextBox.TextArea.LostKeyboardFocus += TextArea_LostKeyboardFocus;
            this.CodeTextBox.CaretChanged += TextEditor_CaretChanged;
            this.CodeTextBox.DocumentChanged_Detail += TextEditor_DocumentChanged;

            // Folding is installed once per text area. The brace strategy recomputes every folding
            // from the whole document; this first pass runs here and later passes run on
            // FoldingUpdateTimer_Tick.
            this.foldingmanager = FoldingManager.Install(CodeTextBox.TextArea);
            this.foldingstrategy = new BraceFoldingStrategy();
            this.foldingstrategy.UpdateFoldings(foldingmanager, CodeTextBox.Document);

            // Auto-indentation on new lines follows the C# brace-based indentation strategy,
            // configured with the text box's options.
            CodeTextBox.TextArea.IndentationStrategy = new CSharpIndentationStrategy(CodeTextBox.Options);

            var view = CodeTextBox.TextArea.TextView;
            // All three layers draw over the same TextView. The AI layer also receives the text
            // box itself.
            hintlayer = new HintLayer(view);
            difflayer = new DifferenceLayer(view);
            aigen_layer = new AIGenLayer(view, CodeTextBox);

            // The coop is linked both ways: it knows this view and the text box knows it. Its Core
            // starts as the current Fbk and is updated in OnFbkChanged.
            coop = new Coops.FuncBlockCoop();
            coop.View = this;
            coop.Core = Fbk;
            CodeTextBox.Coop = coop;
        }

        private FoldingManager foldingmanager;
        private BraceFoldingStrategy foldingstrategy;

        private Coops.FuncBlockCoop coop;

        private HintLayer hintlayer;
        private DifferenceLayer difflayer;

        /// <summary>
        /// Both timers exist only while the control is visible. They are created and disposed in
        /// OnPropertyChanged.
        /// </summary>
        private DispatcherTimer foldingUpdateTimer;
        private DispatcherTimer animtimer;

        private bool isfbkchanging;

        /// <summary>
        /// True from StartAI until StopAI. While it is set, CodeBack and CodeReload do nothing and
        /// OnTimer drives the streaming animation.
        /// </summary>
        private bool aigen_doing;
        /// <summary>
        /// Set by AutoStopAI. OnTimer calls StopAI once the AI layer reports no segment still
        /// flowing.
        /// </summary>
        private bool aigen_autostop;
        /// <summary>
        /// The IsReadOnly value saved by StartAI, restored by StopAI.
        /// </summary>
        private bool aigen_before_readonly;
        /// <summary>
        /// Document offset where the next generated chunk is inserted. It advances past each chunk
        /// so chunks land in order.
        /// </summary>
        private int aigen_index;
        private AIGenLayer aigen_layer;

        /// <summary>
        /// 初始化右键菜单
        /// </summary>
        protected void InitializeContextMenu()
        {
            ContextMenu menu = new ContextMenu();

            MenuItem mi;

            //撤销
            mi = new MenuItem();
            // ApplicationCommands are routed UI commands with built-in text, so these items get
            // their headers from the commands and act on the focused text area.
            mi.Command = ApplicationCommands.Undo;
            menu.Items.Add(mi);

            //重做
            mi = new MenuItem();
            mi.Command = ApplicationCommands.Redo;
            menu.Items.Add(mi);

            menu.Items.Add(new Separator());

            //剪下
            mi = new MenuItem();
            mi.Command = ApplicationCommands.Cut;
            menu.Items.Add(mi);

            //复制
            mi = new MenuItem();
            mi.Command = ApplicationCommands.Copy;
            menu.Items.Add(mi);

            //粘贴
            mi = new MenuItem();
            mi.Command = ApplicationCommands.Paste;
            menu.Items.Add(mi);

            //删除
            mi = new MenuItem();
            mi.Command = ApplicationCommands.Delete;
            menu.Items.Add(mi);

            menu.Items.Add(new Separator());

            mi = new MenuItem();
            // The last item runs the application's doxygen-editing command, obtained from App.MC.
            mi.Command = App.MC.GetCommand(Enum_MUICommand.ModifyFuncDoxygen);
            menu.Items.Add(mi);

            this.ContextMenu = menu;
        }

        /// <summary>
        /// 画布强制转型
        /// </summary>
        protected void CV_Out_CastOut()
        {
            // The children are copied to an array before Clear, because the collection is empty
            // afterwards. Each element must leave CV_Out before it can be given another parent.
            UIElement[] children = CV_Out.Children.Cast<UIElement>().ToArray();
            CV_Out.Children.Clear();
            foreach (UIElement c in children)
            {
                // Only FrameworkElement children are handed to App.MW.Add; any other children are
                // dropped from CV_Out without being re-added. Because CV_Out is emptied on the
                // first call, later calls find nothing to move.
                if (c is FrameworkElement)
                {
                    FrameworkElement fe = (FrameworkElement)c;
                    App.MW.Add(4, fe);
                }
            }
        }

        /// <summary>
        /// 将编辑区的内容推送给Core
        /// </summary>
        public void CodeBack()
        {
            if (Fbk == null)
                return;

            // Generated text is not committed while streaming. StopAI clears aigen_doing before
            // calling CodeBack, so the finished output is committed once.
            if (this.aigen_doing)
                return;

            Fbk.Code = this.CodeTextBox.Text;
            // EditingEnd followed at once by EditingStart lets listeners process the committed
            // code while the block stays in editing state.
            App.MW.IvFbk(this.Fbk, Enum_IFuncBlockEvent.EditingEnd);
            App.MW.IvFbk(this.Fbk, Enum_IFuncBlockEvent.EditingStart);
        }

        /// <summary>
        /// 从Core得到的内容推送给编辑区
        /// </summary>
        public void CodeReload()
        {
            if (Fbk == null)
                return;

            if (this.aigen_doing)
                return;

            // This assignment is not guarded by isfbkchanging, so the reload also passes through
            // TextEditor_DocumentChanged and IvChange.
            CodeTextBox.Text = Fbk.Code;
        }

        /// <summary>
        /// 应用文字和颜色
        /// </summary>
        public void ApplyFontAndColor()
        {
            FontUnit font = null;
            ColorUnit color = null;

            font = App.FS[Enum_FontUsage.FuncBlock, Enum_FontStatus.Normal];
            // The configured font size is multiplied by Scale, the only place the scale is
            // applied.
            CodeTextBox.FontSize = font.FontSize * Scale;
            CodeTextBox.FontFamily = font.Family;
            CodeTextBox.FontStyle = font.Style;
            CodeTextBox.FontWeight = font.Weight;
            CodeTextBox.FontStretch = font.Stretch;
            CodeTextBox.Foreground = font.Foreground;

            // Background, selection, caret and AI flowing brushes are set in sequence. An
            // exception at any step skips the remaining steps without stopping the method.
            try
            {
                color = App.RS[Enum_ColorUsage.FuncBlock, Enum_ColorStatus.Background];
                CodeTextBox.Background = color.Brush;
                color = App.RS[Enum_ColorUsage.FuncBlock, Enum_ColorStatus.Selected];
                CodeTextBox.SelectionBrush = color.Brush;
                color = App.RS[Enum_ColorUsage.FuncBlockCaret, Enum_ColorStatus.Active];
                CodeTextBox.CaretBrush = color.Brush;
                aigen_layer.UpdateFlowingBrush();
            }
            catch(Exception) { }

            //默认关键字高亮色
            try
            {
                // The dark C++ definition is used only when the current theme exists and reports a
                // dark background; otherwise the plain C++ definition is used.
                string name = MUITheme.Now?.IsBackgroundDark == true ? "C++_Dark" : "C++";
                SyntaxHighlighting = HighlightingManager.Instance.GetDefinition(name);
            }
            catch (Exception) { }
        }



        /// <summary>
        /// 显示doxygen编辑框
        /// </summary>
        public void ShowDoxygenEditor()
        {
            // Commits the editor text to the block first, so the function search runs after the
            // latest edits have been pushed.
            CodeBack();
            IFuncBlock fbk = Fbk;
            if (fbk == null)
                return;

            int caret = CaretOffset;
            // A function matches when the caret lies in its whole range, ends included. With start
            // 100 and length 50, caret offsets 100 to 150 match. Functions without a range are
            // skipped, and the first match wins.
            IFunc func = fbk.FirstOrDefault(_func =>
            {

                if (!_func.GetWholeRange(out int si, out int len))
                    return false;

                if (caret < si)
                    return false;
                if (caret > si + len)
                    return false;

                return true;
            });

            if (func == null)
            {
                // When no function contains the caret, a status message is shown instead of
                // opening the editor.
                App.MW.ShowUnder(Draverio.Common.Properties.Resources.NoFunctionWasSelected);
                return;
            }

            App.MC.ModifyFuncDoxygen(func);
        }


        /// <summary>
        /// 当前AI正在生成代码
        /// </summary>
        /// <returns>AI是否正在活动</returns>
        public bool IsAIActiving()
        {
            return aigen_doing;
        }

        /// <summary>
        /// 当前AI生成是否停滞
        /// </summary>
        /// <returns>AI是否停滞</returns>
        public bool IsAIPausing()
        {
            // Reports pausing whenever no generation is running; otherwise the AI layer decides.
            if (!IsAIActiving())
                return true;
            return aigen_layer.IsAIPausing();
        }

        /// <summary>
        /// 开始AI生成
        /// </summary>
        public void StartAI(IFunc func)
        {
            // Ignored while a generation is running or when the function has no range. The
            // function's whole text is removed, and generated chunks are inserted from its old
            // start offset.
            if (this.aigen_doing)
                return;

            if (!func.GetWholeRange(out int si, out int len))
                return;

            CodeTextBox.Document.Remove(si, len);

            this.aigen_doing = true;
            this.aigen_autostop = false;
            this.aigen_index = si;
            aigen_layer.StartAI();

            // The current read-only state is saved before forcing read-only, so StopAI can restore
            // it.
            this.aigen_before_readonly = IsReadOnly;
            IsReadOnly = true;
        }

        /// <summary>
        /// 开始AI生成
        /// </summary>
        public void StartAI(IFuncBlock fbk)
        {
            // A running generation is stopped first, which commits its text to the previous block.
            // The new block is then attached through Fbk, and both its code and the editor are
            // emptied so generation starts at offset 0.
            if (aigen_doing)
                StopAI();
            Fbk = fbk;
            CodeTextBox.Text = Fbk.Code = string.Empty;


            this.aigen_doing = true;
            this.aigen_autostop = false;
            this.aigen_index = 0;
            aigen_layer.StartAI();

            this.aigen_before_readonly = IsReadOnly;
            IsReadOnly = true;
        }

        /// <summary>
        /// 停止AI生成
        /// </summary>
        public void StopAI()
        {
            if (!this.aigen_doing)
                return;

            // The flag must be cleared before CodeBack, which returns early while generation is
            // marked active.
            this.aigen_doing = false;
            aigen_layer.StopAI();
            BD_AI_Robot.Visibility = Visibility.Hidden;
            IsReadOnly = aigen_before_readonly;
            CodeBack();

            // If the current project's progress is an LLM error-fix progress, that progress is
            // ended along with the generation.
            if (App.MC.Pro is IProject pro && pro.Progress is LLM_ErrorFixProgress fixpro)
                fixpro.End();
        }

        /// <summary>
        /// 自动停止AI生成
        /// </summary>
        public void AutoStopAI()
        {
            // Does not stop at once. OnTimer calls StopAI only after the AI layer has no flowing
            // segment left, so the text already received finishes its animation.
            this.aigen_autostop = true;
        }

        /// <summary>
        /// 显示AI生成代码
        /// </summary>
        /// <param name="newcontent">新内容</param>
        public void DisplayAIGenerated(string newcontent)
        {
            if (!aigen_doing)
                return;
            // Chunks arriving after StopAI are discarded by the guard above. Each accepted chunk
            // is inserted at aigen_index and marked as a segment for the AI layer to animate.
            // aigen_index then moves to that segment's end offset, so the next chunk follows it.
            CodeTextBox.Document.Insert(aigen_index, newcontent);
            AIGenSegment segment = new AIGenSegment(aigen_index, newcontent.Length);
            aigen_index = segment.EndOffset;
            aigen_layer.DisplayAIGenerated(segment);
        }

        /// <summary>
        /// 当依赖属性被更改时的执行更改事件
        /// </summary>
        /// <param name="e">事件参数</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Becoming visible creates both timers, applies fonts and colors, and moves CV_Out's
            // children out. Becoming hidden releases the timers and resets the completion popup to
            // closed with its animation tick at 0.
            if (e.Property == IsVisibleProperty)
            {
                if (this.IsVisible)
                {
                    this.foldingUpdateTimer = App.MW.CreateDispatcherTimer();
                    this.foldingUpdateTimer.Interval = TimeSpan.FromSeconds(0.5);
                    this.foldingUpdateTimer.Tick += FoldingUpdateTimer_Tick;
                    this.foldingUpdateTimer.Start();

                    this.animtimer = App.MW.CreateDispatcherTimer();
                    this.animtimer.Interval = TimeSpan.FromMilliseconds(20);
                    this.animtimer.Tick += OnTimer;
                    this.animtimer.Start();
                    ApplyFontAndColor();
                    CV_Out_CastOut();
                }
                else
                {
                    this.foldingUpdateTimer.Tick -= FoldingUpdateTimer_Tick;
                    Draverio.Common.App.MW.DisposeDispatcherTimer(this.foldingUpdateTimer);
                    this.foldingUpdateTimer = null;

                    this.animtimer.Tick -= OnTimer;
                    Draverio.Common.App.MW.DisposeDispatcherTimer(this.animtimer);
                    this.animtimer = null;

                    this.IsCompleteOpened = false;
                    this.UI_Complete.Tick = 0;
                }
            }
        }

        /// <summary>
        /// 键盘获取焦点前
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnPreviewGotKeyboardFocus(e);
            // The preview event tunnels from the root to the focus target, so this control is
            // recorded as App.FV's active item whenever focus moves to it or to any element inside
            // it.
            App.FV.ActivedItem = this;
        }

        /// <summary>
        /// 时钟: 计时
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void OnTimer(object sender, EventArgs e)
        {
            //动画
            if (this.IsCompleteOpened)
                UI_Complete.Tick = Math.Min(UI_Complete.Tick + 1, UI_Complete.TickMax);
            else
                UI_Complete.Tick = Math.Max(UI_Complete.Tick - 1, 0);

            // The caret rectangle is in document coordinates. It is shifted by the text area's
            // position from App.MW.GetPos and then by the scroll offsets, so the popup tracks the
            // caret after scrolling.
            if (IsCompleteOpened)
            {
                //原点
                Point zero = App.MW.GetPos(4, CodeTextBox.TextArea);
                //矩形
                Rect rect = CodeTextBox.TextArea.Caret.CalculateCaretRectangle();
                rect.X += zero.X;
                rect.Y += zero.Y;
                rect.X -= CodeTextBox.HorizontalOffset;
                rect.Y -= CodeTextBox.VerticalOffset;

                UI_Complete.Rect = rect;
            }

            // With no flowing segment and auto-stop requested, generation ends here and the method
            // returns before the badge is positioned.
            if (aigen_doing)
            {
                AIGenSegment segment = aigen_layer.GetFlowingSegment();
                if (segment == null)
                {
                    if (aigen_autostop)
                    {
                        StopAI();
                        return;
                    }
                }
                else
                {
                    // After the layer advances the flowing text, the view jumps to the segment if
                    // it lies wholly outside the visible lines. For example, with visible offsets
                    // 0 to 800 and a segment starting at 900, SetOffset(900) is called.
                    if (aigen_layer.MoveFlowing(20))
                    {
                        var vlines = CodeTextBox.TextArea.TextView.VisualLines;
                        if(vlines.Count > 0)
                        {
                            var firstline = vlines.FirstOrDefault();
                            var lastline = vlines.LastOrDefault();
                            int start, end;
                            start = firstline.StartOffset;
                            end = lastline.StartOffset + lastline.TextLength;

                            if(segment.Offset >= end || segment.Offset + segment.Length <= start)
                            {
                                SetOffset(segment.Offset);
                            }
                        }
                    }
                }

                // The robot badge is placed at the left edge of the last flowing rectangle, just
                // below its bottom, after offsetting by the text view's position.
                var rects = aigen_layer.GetFlowingRectangles();
                if (rects != null && rects.Count > 0)
                {
                    Rect rect1 = rects.FirstOrDefault();
                    Rect rect2 = rects.LastOrDefault();
                    Vector zero = (Vector)App.MW.GetPos(4, CodeTextBox.TextArea.TextView);
                    rect1 = new Rect(rect1.TopLeft + zero, rect1.Size);
                    rect2 = new Rect(rect2.TopLeft + zero, rect2.Size);
                    Canvas.SetLeft(BD_AI_Robot, rect2.X);
                    Canvas.SetTop(BD_AI_Robot, rect2.Bottom);
                    BD_AI_Robot.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// 文本区域的按键按下前
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void TextArea_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // These keys are intercepted only while the completion popup is open. Marking them
            // handled stops the editor from inserting a newline or moving the caret.
            switch (e.Key)
            {
                case Key.Return:
                    if (this.IsCompleteOpened)
                    {
                        e.Handled = true;
                        // Return accepts the selection only when the popup was last driven by the
                        // keyboard.
                        if (this.UI_Complete.LastDevice == Enum_CodeCompleteView_Device.Keyboard)
                            this.UI_Complete.IvDecide();
                    }
                    break;
                case Key.Escape:
                    if (this.IsCompleteOpened)
                    {
                        e.Handled = true;
                        // Escape empties the filter text and the item list before closing the
                        // popup.
                        this.UI_Complete.Text = string.Empty;
                        this.UI_Complete.ItemsSource = new List<object>();
                        this.IsCompleteOpened = false;
                    }
                    break;
                case Key.Up:
                    if (this.IsCompleteOpened)
                    {
                        e.Handled = true;
                        // Up and Down mark the keyboard as the last device, so a following Return
                        // will accept the selection.
                        this.UI_Complete.LastDevice = Enum_CodeCompleteView_Device.Keyboard;
                        this.UI_Complete.SelectUp();
                    }
                    break;
                case Key.Down:
                    if (this.IsCompleteOpened)
                    {
                        e.Handled = true;
                        this.UI_Complete.LastDevice = Enum_CodeCompleteView_Device.Keyboard;
                        this.UI_Complete.SelectDown();
                    }
                    break;
            }
        }


        /// <summary>
        /// 文本区域正在输入文字
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void TextArea_TextEntering(object sender, TextCompositionEventArgs e)
        {
        }

        /// <summary>
        /// 文本区域已经输入
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void TextArea_TextEntered(object sender, TextCompositionEventArgs e)
        {
            // Every typed character rebuilds the completion list and may open the popup.
            IvComplete(e);
        }

        /// <summary>
        /// 文本区域删除了文字
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void TextArea_TextBackspace(object sender, TextCompositionEventArgs e)
        {
            // Backspace refreshes the popup only when it is already open, so deleting text never
            // opens it.
            if (IsCompleteOpened)
                IvComplete(e);
        }

        /// <summary>
        /// 编码补完按键按下
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void TextArea_CodeCompleteKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// 编码补完按键按起
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void TextArea_CodeCompleteKeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// 文本区域的光标位置变化了
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void TextEditor_CaretChanged(object sender, RoutedEventArgs e)
        {
            // Hints follow the caret. An open popup is refreshed with a null argument so its
            // filter tracks the word under the caret.
            hintlayer.Update(CodeTextBox.CaretOffset);
            if (this.IsCompleteOpened)
                IvComplete(null);
            var location = this.CodeTextBox.GetPositionFromOffset(this.CodeTextBox.SelectionStart);
            // Any selection shows the multi-selection message. Otherwise the one-based line and
            // column are shown, and when no location is found the message is left unchanged.
            if (this.CodeTextBox.SelectionLength > 0)
            {
                App.MW.LocationMessage = Draverio.Common.Properties.Resources.Format_Location_MultiSelected;
            }
            else if (location != null)
            {
                App.MW.LocationMessage = string.Format(Draverio.Common.Properties.Resources.Format_Location_0Line_1Column, location.Value.Line, location.Value.Column);
            }
        }

        /// <summary>
        /// 文本区域的文字变化了
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void TextEditor_DocumentChanged(object sender, ICSharpCode.AvalonEdit.Document.DocumentChangeEventArgs e)
        {
            if (Fbk == null)
                return;

            if (!this.isfbkchanging)
            {
                try
                {
                    // Arguments are offset, removed length, net length change and the current
                    // characters. Replacing 3 characters with 5 at offset 10 sends (10, 3, 2,
                    // CharList).
                    Fbk.IvChange(e.Offset, e.RemovalLength, e.InsertionLength - e.RemovalLength, this.CharList);
                }
                catch(Exception)
                {
                    // If the incremental update throws, the block falls back to receiving the full
                    // editor text.
                    Fbk.Code = this.Text;
                }
                App.MC.Pro.NoticeModifyFbkTiny(Fbk);
                App.MW.IvFbk(this.Fbk, Enum_IFuncBlockEvent.TextChanged);
            }

            // The hint layer updates on every document change, including changes made during a
            // block switch.
            hintlayer.Update(CodeTextBox.CaretOffset);
        }

        /// <summary>
        /// 文本区域获得键盘焦点
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void TextArea_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The current block is reported as it is, which may be null when no block is shown.
            App.MW.IvFbk(this.Fbk, Enum_IFuncBlockEvent.GotKeyboardFocus);
        }

        /// <summary>
        /// 文本区域失去键盘焦点
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void TextArea_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            App.MW.IvFbk(this.Fbk, Enum_IFuncBlockEvent.LostKeyboardFocus);
        }

        /// <summary>
        /// 折叠更新时钟: 计时
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void FoldingUpdateTimer_Tick(object sender, EventArgs e)
        {
            // Runs every 0.5 s while visible, recomputing the foldings for the whole document.
            this.foldingstrategy?.UpdateFoldings(this.foldingmanager, CodeTextBox.Document);
        }

        /// <summary>
        /// 单行文本输入检查
        /// </summary>
        /// <param name="e">输入的内容</param>
        private void IvComplete(TextCompositionEventArgs e)
        {
            // A non-empty selection closes the popup, clearing its items, and produces no
            // completion.
            if (this.CaretCount > 0)
            {
                if (IsCompleteOpened)
                {
                    this.UI_Complete.Text = string.Empty;
                    this.UI_Complete.ItemsSource = new List<object>();
                    this.IsCompleteOpened = false;
                }

                return;
            }

            IList vars = new List<object>();
            int index = 0;
            string word = GetCaretWord(out index);
            IList<IFuncArg> allvars = Fbk.GetVars(CharList, CaretOffset);
            int structending = -1;
            int arrowsize = -1;
            string structname = string.Empty;
            // The four checks detect member access before the caret word, and later matches
            // overwrite earlier ones. "p.x" with the caret after x gives word "x" at index 2 and
            // '.' at 1, so structname is "p" with arrowsize 0. "p->" gives an empty word at index
            // 3 and '-' '>' at 1 and 2, so structname is "p" with arrowsize 1.
            if (index - 1 >= 0 && index < CharList.Count() && CharList[index] == '.')
            {
                structending = index - 1;
                arrowsize = 0;
                structname = GetWord(ref structending);
            }
            if (index - 2 >= 0 && index - 1 < CharList.Count() && CharList[index - 1] == '.')
            {
                structending = index - 2;
                arrowsize = 0;
                structname = GetWord(ref structending);
            }
            if (index - 2 >= 0 && index < CharList.Count() && CharList[index - 1] == '-' && CharList[index] == '>')
            {
                structending = index - 2;
                arrowsize = 1;
                structname = GetWord(ref structending);
            }
            if (index - 3 >= 0 && index - 1 < CharList.Count() && CharList[index - 2] == '-' && CharList[index - 1] == '>')
            {
                structending = index - 3;
                arrowsize = 1;
                structname = GetWord(ref structending);
            }

            if (structending >= 0 && !string.IsNullOrEmpty(structname))
            {
                // The object name must exactly match the CName of a variable visible at the caret.
                // If there is no such variable, or it has no struct type, the general list below
                // is used.
                var member = allvars.FirstOrDefault(_var => _var.CName.Equals(structname));
                if(member != null)
                {
                    var structtype = member.GetStructType(arrowsize);
                    if (structtype != null)
                    {
                        for(int i = 0;i < structtype.Count; i++)
                        {
                            var sm = structtype[i];
                            if (sm != null)
                                vars.Add(sm);
                        }

                        UI_Complete.Text = word;
                        // Member lists set EmptyMatch true, unlike the general list. Null members
                        // are skipped, and the popup opens only if something matches.
                        UI_Complete.EmptyMatch = true;
                        UI_Complete.LastDevice = Enum_CodeCompleteView_Device.Keyboard;
                        UI_Complete.ItemsSource = vars;

                        this.IsCompleteOpened = UI_Complete.MatchList.Count > 0;
                        return;
                    }
                }
            }

            // The general list is built in order: functions of the parent, in-scope variables,
            // defines, defaults, then keywords. All are handed to the popup, which filters them by
            // the caret word.
            var funcs = Fbk.Parent.Funcs.ToList();
            var defines = Fbk.GetDefines(CharList, CaretOffset);
            var defaults = Fbk.GetDefaults();
            var keywords = Fbk.GetKeywords();

            foreach (var func in funcs)
            {
                vars.Add(func);
            }
            foreach (var var in allvars)
            {
                vars.Add(var);
            }
            foreach (var define in defines)
            {
                vars.Add(define);
            }
            foreach(var _default in defaults)
            {
                vars.Add(_default);
            }
            foreach (var keyword in keywords)
            {
                vars.Add(keyword);
            }

            UI_Complete.Text = word;
            UI_Complete.EmptyMatch = false;
            UI_Complete.LastDevice = Enum_CodeCompleteView_Device.Keyboard;
            UI_Complete.ItemsSource = vars;

            // The popup stays closed when nothing matches the current word.
            this.IsCompleteOpened = UI_Complete.MatchList.Count > 0;
        }

        /// <summary>
        /// 代码补全的决定事件下发
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void UI_Complete_Decide(object sender, CodeCompleteEventArgs e)
        {
            int index = 0;
            string oldName = null;
            string newName = null;
            // The word under the caret and its start index define the text to replace. When the
            // caret follows "p.", the word is empty and the chosen name is simply inserted.
            oldName = GetCaretWord(out index);
            // Each type test sets the chosen name; an item matching several interfaces keeps the
            // name from the last matching test.
            if (e.Data is IFuncArg)
                newName = ((IFuncArg)e.Data).CName;
            if (e.Data is IFunc)
                newName = ((IFunc)e.Data).Name;
            if (e.Data is IFuncKeyword)
                newName = ((IFuncKeyword)e.Data).Name;
            if (e.Data is IFuncDefault)
                newName = ((IFuncDefault)e.Data).Name;
            if (e.Data is IFuncDefine)
                newName = ((IFuncDefine)e.Data).Name;
            if (e.Data is IFuncStructMember)
                newName = ((IFuncStructMember)e.Data).CName;

            if (oldName != null && newName != null)
            {
                // Example: "p.x" with member "xpos" chosen replaces 1 character at index 2, giving
                // "p.xpos". The popup then closes.
                this.CodeTextBox.TextArea.ReplaceWithText(index, oldName.Length, newName);
                this.IsCompleteOpened = false;
            }
        }

        /// <summary>
        /// Explicit interface member that gives IFuncBlockView callers this control's own
        /// Dispatcher.
        /// </summary>
        Dispatcher IFuncBlockView.Dispatcher => this.Dispatcher;
    }
}
