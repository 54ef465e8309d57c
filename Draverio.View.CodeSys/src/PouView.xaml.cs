/*
 * Edits and monitors one program unit (an IPou held in Core), with two AvalonEdit editors for the
 * variable declarations and the body text, and separate graphic, SFC and CFC views chosen by the
 * unit's program style. When Core is switched, the old unit's text is saved, view visibility and
 * the error-wave line transformer are reset, and the folding trees and editor text are reloaded.
 * Edits are forwarded to Core as offset-based changes. A finished line triggers a delayed
 * keyword-uppercasing pass. Two dispatcher timers refresh foldings and move the hover tooltip. The
 * two flag properties guard these handlers against re-entry. As an IMonitorViewport, it gathers
 * visible elements from the variable monitor and from the body view that matches the style.
 */
using ICSharpCode.AvalonEdit.Indentation.CSharp;
using Draverio.Common;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.View.CodeSys.CFCs;
using Draverio.View.CodeSys.Monitors;
using Draverio.View.CodeSys.SFCs;
using Draverio.View.CodeSys.STs;
using Draverio.View.CodeSys.STs.ErrorWaves;
using Draverio.View.CodeSys.STs.Monitors;
using Draverio.Common.Programs.CodeSys.Monitors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using ICSharpCode.AvalonEdit.Document;
using System.Threading;
using System.Windows.Threading;

namespace Draverio.View.CodeSys
{
    /// <summary>
    /// PouView.xaml の相互作用ロジック
	/// </summary>
    public partial class PouView : UserControl, IPouView, IMonitorViewport
    {
        /// <summary>
        /// Words in this set are the ones treated as reserved; the set is case-sensitive and holds
        /// only upper-case forms.
        /// </summary>
        public static HashSet<string> ST_Keywords = new HashSet<string> { "BOOL", "BYTE", "DINT", "DWORD", "LWORD", "INT", "LINT", "LREAL", "LTIME", "REAL", "SINT", "DATE", "DATE_AND_TIME", "TIME", "TIME_OF_DAY", "STRING", "WSTRING", "UDINT", "UINT", "ULINT", "USINT", "WORD", "ARRAY", "OF", "POINTER", "TO", "IF", "THEN", "ELSIF", "ELSE", "END_IF", "WHILE", "END_WHILE", "FOR", "BY", "END_FOR", "REPEAT", "UNTIL", "END_REPEAT", "CASE", "END_CASE", "VAR", "VAR_IN", "VAR_OUT", "VAR_IN_OUT", "VAR_GLOBAL", "VAR_TEMP", "VAR_STAT", "VAR_EXTERNAL", "VAR_INST", "VAR_CONFIG", "END_VAR", "RETAIN", "PERSISTANT", "TYPE", "END_TYPE", "STRUCT", "END_STRUCT", "BREAK", "EXIT", "CONTINUE", "AND", "OR", "XOR", "NOT", "MOD" };
        /// <summary>
        /// Both are static, so every PouView instance shares them and a change to either affects
        /// all instances.
        /// </summary>
        public static System.Windows.Media.Brush ST_KeywordForeground = System.Windows.Media.Brushes.MidnightBlue;
        public static FontWeight ST_KeywordFontWeight = FontWeights.Bold;

        #region
        /// <summary>
        /// Set only for the span of OnCoreChanged. While it is set, the document-change handlers
        /// skip forwarding, the modification notice and the uppercase pass.
        /// </summary>
        bool iscorechanging { get; set; }
        /// <summary>
        /// Set only around the Replace call in KeywordUpper, so the change that the replace itself
        /// raises does not start another uppercase pass.
        /// </summary>
        bool iskeyworduppering { get; set; }
        #endregion

        public PouView()
        {
            // This must run first, because InitializeTextEditor and InitializeCommands use the
            // editors and other named elements that InitializeComponent assigns.
            InitializeComponent();
            this.InitializeTextEditor();
            this.InitializeCommands();
        }

        /// <summary>
        /// The default is null. Each change, including a change to null, reaches OnCoreChanged
        /// through the static callback below.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IPou), typeof(PouView), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IPou Core
        {
            get { return (IPou)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callbacks in this class all follow this pattern: they cast the sender and
            // forward to a protected virtual method that derived views can override.
            if (d is PouView)
                ((PouView)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Set for the whole switch so that assigning Text in LoadVarCode and LoadPouCode does
            // not reach IvVarCodeChange or IvCodeChange.
            iscorechanging = true;

            // 古い設定を保存
            if (e.OldValue is IPou)
            {
                // When this runs, Core already returns the new unit, so the old unit is taken from
                // e.OldValue and passed explicitly. The editors still hold its text at this point,
                // and that text is written back before the new text replaces it.
                var pou = (IPou)e.OldValue;
                this.SaveVarCode(pou); this.SavePouCode(pou);

                // The error wave transformer is bound to one unit, so it is removed before a new
                // one is added for ST styles. Otherwise the old unit's errors would still be
                // drawn.
                if (this.ErrorWaveTransformer != null)
                {
                    this.UI_PouCode.TextArea.TextView.LineTransformers.Remove(this.ErrorWaveTransformer);
                    this.ErrorWaveTransformer = null;
                }
            }

            // Exactly one program body view is shown for each style; every other style, including
            // a null Core, hides all four.
            switch (this.Core?.ProgStyle)
            {
                case Enum_PouProgStyle.FBD:
                case Enum_PouProgStyle.LD:
                    this.UI_Graphic.Visibility = Visibility.Visible;
                    this.UI_PouCode.Visibility = Visibility.Collapsed;
                    this.UI_SFC.Visibility = Visibility.Collapsed;
                    this.UI_CFC.Visibility = Visibility.Collapsed;
                    break;
                case Enum_PouProgStyle.ST:
                case Enum_PouProgStyle.ST_Auto:
                    this.UI_Graphic.Visibility = Visibility.Collapsed;
                    this.UI_PouCode.Visibility = Visibility.Visible;
                    this.UI_SFC.Visibility = Visibility.Collapsed;
                    this.UI_CFC.Visibility = Visibility.Collapsed;
                    // A new transformer is created for each switch, bound to the new Core, so the
                    // wavy underlines come from the unit now shown.
                    this.ErrorWaveTransformer = new ErrorWaveTransformer(this.Core);
                    this.UI_PouCode.TextArea.TextView.LineTransformers.Add(this.ErrorWaveTransformer);
                    break;
                case Enum_PouProgStyle.SFC:
                    this.UI_Graphic.Visibility = Visibility.Collapsed;
                    this.UI_PouCode.Visibility = Visibility.Collapsed;
                    this.UI_SFC.Visibility = Visibility.Visible;
                    this.UI_CFC.Visibility = Visibility.Collapsed;
                    break;
                case Enum_PouProgStyle.CFC:
                    this.UI_Graphic.Visibility = Visibility.Collapsed;
                    this.UI_PouCode.Visibility = Visibility.Collapsed;
                    this.UI_SFC.Visibility = Visibility.Collapsed;
                    this.UI_CFC.Visibility = Visibility.Visible;
                    break;
                default:
                    this.UI_Graphic.Visibility = Visibility.Collapsed;
                    this.UI_PouCode.Visibility = Visibility.Collapsed;
                    this.UI_SFC.Visibility = Visibility.Collapsed;
                    this.UI_CFC.Visibility = Visibility.Collapsed;
                    break;
            }

            // 新しい要素に変更
            this.varcode_foldingstrategy.Tree = this.Core?.VariableCodeTree;
            // A null Core gives null trees. The folding strategies pick these trees up on the next
            // 0.5 s timer tick.
            this.poucode_foldingstrategy.Tree = this.Core?.CodeTree;
            // Both loads return early when Core is null, so clearing Core leaves the previous
            // unit's text in the editors even though all body views are hidden.
            this.LoadVarCode(); this.LoadPouCode();

            iscorechanging = false;
        }

        /// <summary>
        /// Each editor has one manager and one strategy, created once in InitializeTextEditor and
        /// reused for every unit shown.
        /// </summary>
        ICSharpCode.AvalonEdit.Folding.FoldingManager varcode_foldingmanager;
        ICSharpCode.AvalonEdit.Folding.FoldingManager poucode_foldingmanager;
        CsSTFoldingStrategy varcode_foldingstrategy;
        CsSTFoldingStrategy poucode_foldingstrategy;

        public static readonly DependencyProperty IsMonitorProperty =
            DependencyProperty.Register("IsMonitor", typeof(bool), typeof(PouView), new PropertyMetadata(false, OnPropertyChanged_IsMonitor));
        /// <summary>
        /// The default is false. Update reads this to choose between the editing views and the
        /// monitor views.
        /// </summary>
        public bool IsMonitor
        {
            get { return (bool)GetValue(IsMonitorProperty); }
            set { SetValue(IsMonitorProperty, value); }
        }
        private static void OnPropertyChanged_IsMonitor(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouView)
                ((PouView)d).OnIsMonitorChanged(e);
        }
        protected virtual void OnIsMonitorChanged(DependencyPropertyChangedEventArgs e)
        {
            // Changing mode clears the ST monitor's Core, so it does not keep showing the previous
            // binding.
            PouViewObject.IsMonitorMode = this.IsMonitor;
            this.UI_StMonitor.Core = null;
        }

        public static readonly DependencyProperty IsTooltipOpenedProperty =
            DependencyProperty.Register("IsTooltipOpened", typeof(bool), typeof(PouView), new PropertyMetadata(false, OnPropertyChanged_IsTooltipOpened));
        /// <summary>
        /// Set by the mouse handlers on the body editor and read by OnTimer on each 20 ms tick to
        /// drive the tooltip fade and placement.
        /// </summary>
        public bool IsTooltipOpened
        {
            get { return (bool)GetValue(IsTooltipOpenedProperty); }
            set { SetValue(IsTooltipOpenedProperty, value); }
        }
        private static void OnPropertyChanged_IsTooltipOpened(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouView)
                ((PouView)d).OnIsTooltipOpenedChanged(e);
        }
        protected virtual void OnIsTooltipOpenedChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty ErrorWaveTransformerProperty =
            DependencyProperty.Register("ErrorWaveTransformer", typeof(ErrorWaveTransformer), typeof(PouView), new PropertyMetadata(null, OnPropertyChanged_ErrorWaveTransformer));
        /// <summary>
        /// The setter is private, and only OnCoreChanged assigns it. The value is non-null only
        /// while an ST or ST_Auto unit is shown.
        /// </summary>
        public ErrorWaveTransformer ErrorWaveTransformer
        {
            get { return (ErrorWaveTransformer)GetValue(ErrorWaveTransformerProperty); }
            private set { SetValue(ErrorWaveTransformerProperty, value); }
        }
        private static void OnPropertyChanged_ErrorWaveTransformer(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouView)
                ((PouView)d).OnErrorWaveTransformerChanged(e);
        }
        protected virtual void OnErrorWaveTransformerChanged(DependencyPropertyChangedEventArgs e)
        {
        }


        public static readonly DependencyProperty SyntaxHighlightingProperty =
            DependencyProperty.Register("SyntaxHighlighting", typeof(ICSharpCode.AvalonEdit.Highlighting.IHighlightingDefinition), typeof(PouView), new PropertyMetadata(null, OnPropertyChanged_SyntaxHighlighting));
        /// <summary>
        /// Assigned in ApplyFontAndColor from the theme. Its change hook does nothing in this
        /// class.
        /// </summary>
        public ICSharpCode.AvalonEdit.Highlighting.IHighlightingDefinition SyntaxHighlighting
        {
            get { return (ICSharpCode.AvalonEdit.Highlighting.IHighlightingDefinition)GetValue(SyntaxHighlightingProperty); }
            set { SetValue(SyntaxHighlightingProperty, value); }
        }
        private static void OnPropertyChanged_SyntaxHighlighting(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouView)
                ((PouView)d).OnSyntaxHighlightingChanged(e);
        }
        protected virtual void OnSyntaxHighlightingChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The bindings are added to this control, so the seven commands are handled only when they
        /// are routed from inside this control's element tree.
        /// </summary>
        void InitializeCommands()
        {
            // Every command shares one CanExecute and one Executed handler, which switch on the
            // command id.
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysV3_WriteAllPrepareValue), this.CommandBinding_Executed, this.CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysV3_ForceAllPrepareValue), this.CommandBinding_Executed, this.CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysV3_UnforceAll), this.CommandBinding_Executed, this.CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysV3_ShowMode), this.CommandBinding_Executed, this.CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysV3_Bin), this.CommandBinding_Executed, this.CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysV3_Dec), this.CommandBinding_Executed, this.CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysV3_Hex), this.CommandBinding_Executed, this.CommandBinding_CanExecute));
        }

        void InitializeTextEditor()
        {
            // 折りたたみタイマー
            var fold_timer = App.MW.CreateDispatcherTimer();
            // Foldings are recomputed every 0.5 s rather than on each keystroke.
            fold_timer.Interval = TimeSpan.FromSeconds(0.5);
            fold_timer.Tick += FoldingUpdateTimer_Tick;
            fold_timer.Start();

            // ツールチップタイマー
            var code_timer = App.MW.CreateDispatcherTimer();
            // A 20 ms interval gives 50 updates per second, which keeps the tooltip fade and
            // rectangle tracking smooth while the editor scrolls.
            code_timer.Interval = TimeSpan.FromMilliseconds(20.0);
            code_timer.Tick += this.OnTimer;
            code_timer.Start();

            // フォーキングマネージャのインストール
            this.varcode_foldingmanager = ICSharpCode.AvalonEdit.Folding.FoldingManager.Install(this.UI_VarCode.TextArea);
            this.poucode_foldingmanager = ICSharpCode.AvalonEdit.Folding.FoldingManager.Install(this.UI_PouCode.TextArea);
            this.varcode_foldingstrategy = new CsSTFoldingStrategy();
            this.poucode_foldingstrategy = new CsSTFoldingStrategy();
            // Called once here so foldings exist before the first timer tick.
            this.varcode_foldingstrategy.UpdateFoldings(this.varcode_foldingmanager, this.UI_VarCode.Document);
            this.poucode_foldingstrategy.UpdateFoldings(this.poucode_foldingmanager, this.UI_PouCode.Document);

            // インデントストラテジ作成
            this.UI_VarCode.TextArea.IndentationStrategy = new CSharpIndentationStrategy(this.UI_VarCode.Options);
            this.UI_PouCode.TextArea.IndentationStrategy = new CSharpIndentationStrategy(this.UI_PouCode.Options);

            // ドキュメント変更イベント
            this.UI_VarCode.DocumentChanged_Detail += this.UI_VarCode_DocumentChanged_Detail;
            this.UI_VarCode.LostKeyboardFocus += this.UI_VarCode_LostKeyboardFocus;
            this.UI_PouCode.DocumentChanged_Detail += this.UI_PouCode_DocumentChanged_Detail;
            this.UI_PouCode.LostKeyboardFocus += this.UI_PouCode_LostKeyboardFocus;

            // マウスホバー
            this.UI_PouCode.MouseEnter += this.UI_PouCode_MouseEnter;
            this.UI_PouCode.MouseLeave += this.UI_PouCode_MouseLeave;
            this.UI_PouCode.MouseMove += this.UI_PouCode_MouseMove;
        }

        #region 色,フォント適用
        /// <summary>
        /// Runs each time the control becomes visible (see OnPropertyChanged), so theme and font
        /// changes made while it was hidden are applied then.
        /// </summary>
        public void ApplyFontAndColor()
        {
            FontUnit fu = null;
            ColorUnit cu = null;

            // フォント
            fu = App.FS[Enum_FontUsage.FuncBlock, Enum_FontStatus.Default];
            this.UI_PouCode.FontSize =
                this.UI_VarCode.FontSize = fu.FontSize;
            this.UI_PouCode.FontFamily =
                this.UI_VarCode.FontFamily = fu.Family;
            this.UI_PouCode.FontStyle =
                this.UI_VarCode.FontStyle = fu.Style;
            this.UI_PouCode.FontWeight =
                this.UI_VarCode.FontWeight = fu.Weight;
            this.UI_PouCode.FontStretch =
                this.UI_VarCode.FontStretch = fu.Stretch;
            this.UI_PouCode.Foreground =
                this.UI_VarCode.Foreground = fu.Foreground;

            // A missing colour or highlighting entry keeps whatever was set before rather than
            // failing the whole method; fonts have no such guard.
            try
            {
                // 色
                cu = App.RS[Enum_ColorUsage.FuncBlock, Enum_ColorStatus.Background];
                this.UI_PouCode.Background =
                    this.UI_VarCode.Background = cu.Brush;
                cu = App.RS[Enum_ColorUsage.FuncBlock, Enum_ColorStatus.Selected];
                this.UI_PouCode.SelectionBrush =
                    this.UI_VarCode.SelectionBrush = cu.Brush;
                cu = App.RS[Enum_ColorUsage.FuncBlock, Enum_ColorStatus.Foreground];
                this.UI_PouCode.CaretBrush =
                    this.UI_VarCode.CaretBrush = cu.Brush;
            }
            catch (Exception) { }

            try
            {
                // ハイライト
                var skin = Common.UI.Themes.MUITheme.Now?.IsBackgroundDark ?? false ? "CodeSysST_Dark" : "CodeSysST";
                this.SyntaxHighlighting = ICSharpCode.AvalonEdit.Highlighting.HighlightingManager.Instance.GetDefinition(skin);
            }
            catch (Exception) { }

            try
            {
                // 回路図
                this.UI_Graphic.ApplyFontAndColor();
            }
            catch (Exception) { }
        }
        #endregion

        #region 保存
        /// <summary>
        /// Saves to the current Core. OnCoreChanged uses the overload that takes a unit, because
        /// Core has already changed by then.
        /// </summary>
        public void SaveVarCode()
        {
            this.SaveVarCode(this.Core);
        }

        public void SaveVarCode(IPou pou)
        {
            // A null unit is ignored, so saving with no Core loaded is a no-op.
            if (pou == null) return;
            pou.VariableCode = this.UI_VarCode.Text;
        }

        public void SavePouCode()
        {
            this.SavePouCode(this.Core);
        }

        /// <summary>
        /// The whole editor text replaces the unit's Code, with no diffing.
        /// </summary>
        public void SavePouCode(IPou pou)
        {
            if (pou == null) return;
            pou.Code = this.UI_PouCode.Text;
        }
        #endregion

        #region 読込
        /// <summary>
        /// OnCoreChanged calls this with iscorechanging set. A direct call does not set that flag.
        /// </summary>
        public void LoadVarCode()
        {
            if (this.Core == null) return;
            this.UI_VarCode.Text = this.Core.VariableCode;
        }
        public void LoadPouCode()
        {
            if (this.Core == null) return;
            this.UI_PouCode.Text = this.Core.Code;
        }
        #endregion

        #region 表示更新
        public void Update()
        {
            // Monitor mode hides the declaration editor and shows UI_Monitor instead. The two are
            // never visible together.
            this.UI_VarCode.Visibility = this.IsMonitor ? Visibility.Collapsed : Visibility.Visible;
            this.UI_Monitor.Visibility = this.IsMonitor ? Visibility.Visible : Visibility.Collapsed;
            // The text body is only shown for Program_ST here, even though OnCoreChanged also
            // shows it for Function_ST.
            this.UI_PouCode.Visibility = !this.IsMonitor && this.Core?.ProgStyle == Enum_PouProgStyle.ST_Auto ? Visibility.Visible : Visibility.Collapsed;
            this.UI_StMonitor.Visibility = this.IsMonitor ? Visibility.Visible : Visibility.Collapsed;

            // 表示更新
            this.UI_Graphic.UpdateView();
            this.UI_SFC.UpdateView();
            this.UI_CFC.UpdateView();
            this.UI_Monitor.Update();
            this.UI_StMonitor.Update();
        }
        #endregion

        /// <summary>
        /// These three edit starters always go to the graphic view, whatever the program style.
        /// </summary>
        public void StartEdit(IPouArg arg)
        {
            this.UI_Graphic.StartEdit(arg);
        }

        public void StartEditBlockName(IPouUnit unit)
        {
            this.UI_Graphic.StartEditBlockName(unit);
        }

        public void StartEditName(IPouUnit unit)
        {
            this.UI_Graphic.StartEditName(unit);
        }

        public void KeyboardFocusToProgramEditor()
        {
            // A null Core or an unlisted style takes the default branch, and keyboard focus stays
            // where it is.
            switch (this.Core?.ProgStyle)
            {
                case Enum_PouProgStyle.LD:
                case Enum_PouProgStyle.FBD:
                    Keyboard.Focus(this.UI_Graphic);
                    break;
                case Enum_PouProgStyle.CFC:
                    Keyboard.Focus(this.UI_CFC);
                    break;
                case Enum_PouProgStyle.SFC:
                    Keyboard.Focus(this.UI_SFC);
                    break;
                case Enum_PouProgStyle.ST:
                case Enum_PouProgStyle.ST_Auto:
                    Keyboard.Focus(this.UI_PouCode);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The children are copied to an array before Clear, because they cannot be iterated while
        /// the collection is being emptied; elements that are not FrameworkElement are dropped.
        /// </summary>
        protected void CV_Out_CastOut()
        {
            var ch = this.CV_Out.Children.Cast<UIElement>().ToArray();
            this.CV_Out.Children.Clear();
            foreach(var c in ch)
            {
                if (c is FrameworkElement)
                {
                    var fe = (FrameworkElement)c;
                    // Layer 4 is the same layer that OnTimer passes to App.MW.GetPos, so elements
                    // moved here share the tooltip's coordinate space.
                    App.MW.Add(4, fe);
                }
            }
        }

        public void KeyboardFocusToVariableCodeEditor()
        {
            Keyboard.Focus(this.UI_VarCode);
        }

        /// <summary>
        /// Every Core and child control access goes through Dispatcher.Invoke, so the sequence can
        /// be enumerated from a non-UI thread. The variable monitor always comes first, and only
        /// the body view that matches the style follows.
        /// </summary>
        protected IEnumerable<IMonitorViewport> _GetCurrentMonitorViewports() // UIスレッドで
        {
            // Core is a dependency property and can be read only on the owning thread, so it is
            // fetched with Invoke. The method is an iterator, so nothing runs until the sequence
            // is enumerated, and each later yield makes its own Invoke.
            var core = this.Dispatcher.Invoke(()=>this.Core);
            {
                if (core == null) yield break;
            }
            yield return this.Dispatcher.Invoke(() => this.UI_Monitor);
            // The style is read from the unit captured above, not re-read. A plain ST unit matches
            // no case, so only UI_Monitor is yielded for it.
            switch (core.ProgStyle)
            {
                case Enum_PouProgStyle.LD:
                case Enum_PouProgStyle.FBD:
                    yield return this.Dispatcher.Invoke(() => this.UI_Graphic);
                    break;
                case Enum_PouProgStyle.SFC:
                    yield return this.Dispatcher.Invoke(() => this.UI_SFC);
                    break;
                case Enum_PouProgStyle.CFC:
                    yield return this.Dispatcher.Invoke(() => this.UI_CFC);
                    break;
                case Enum_PouProgStyle.ST_Auto:
                    yield return this.Dispatcher.Invoke(() => this.UI_StMonitor);
                    break;
            }
        }

        /// <summary>
        /// Collects the visible elements of every current viewport into a list, so callers
        /// enumerate a snapshot.
        /// </summary>
        IEnumerable<IMonitorViewportElement> IMonitorViewport.Visibles
        {
            get
            {
                // With a null Core the iterator yields nothing, so an empty list is returned.
                var li = new List<IMonitorViewportElement>();
                foreach(var mvpe in _GetCurrentMonitorViewports())
                {
                    li.AddRange(mvpe.Visibles);
                }
                return li;
            }
        }

        void IMonitorViewport.NoticeChange(IMonitorViewportElement vs)
        {
            // Elements of any other type are ignored.
            if (vs is ICsMonitorViewportElement)
            {
                var csmvpe = (ICsMonitorViewportElement)vs;
                var csmo = csmvpe.Parent;
                // The value is fetched before the change notice so IvChanged sees the new value.
                csmo?.AcquireValue();
                // A null Parent skips both the acquire (through ?.) and the change notice.
                if (csmo == null) return;
                csmo.IvChanged();
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // 画面表示
            if (e.Property == IsVisibleProperty && !(bool)e.OldValue && (bool)e.NewValue == true)
            {
                this.CV_Out_CastOut();
                this.ApplyFontAndColor();
            }
        }

        #region ツールチップ関連
        /// <summary>
        /// Runs every 20 ms. Tick moves by one step per run toward TickMax while a tooltip is open
        /// and back toward 0 when closed, so fading in or out takes TickMax times 20 ms.
        /// </summary>
        void OnTimer(object sender, EventArgs e)
        {
            // Tick is clamped to the range 0 to TickMax. For example, with TickMax 10 a tooltip
            // closed at Tick 10 reaches 0 after ten ticks, or 200 ms.
            if (this.IsTooltipOpened) this.UI_Tooltip.Tick = Math.Min(this.UI_Tooltip.Tick + 1, this.UI_Tooltip.TickMax);
            else this.UI_Tooltip.Tick = Math.Max(this.UI_Tooltip.Tick - 1, 0);

            // The rectangle is recomputed only while the tooltip is open. During the fade-out it
            // keeps its last position.
            if (this.IsTooltipOpened)
            {
                if (this.UI_Tooltip.DataContext is IStError ||
                    this.UI_Tooltip.DataContext is IStObject)
                {
                    int begin = -1;
                    int end = 0;
                    if (this.UI_Tooltip.DataContext is IStError)
                    {
                        // Only one of the two DataContext types applies per tooltip; when neither
                        // branch runs, begin stays -1 and GetPositionFromOffset must cope with it,
                        // so the later null checks are the only guard.
                        var err = (IStError)this.UI_Tooltip.DataContext;
                        begin = err.Index;
                        // End is inclusive: an error at Index 10 with Length 4 spans offsets 10 to
                        // 13, so the last character's position is used for the right edge.
                        end = begin + err.Length - 1;
                    }
                    if (this.UI_Tooltip.DataContext is IStObject)
                    {
                        var sto = (IStObject)this.UI_Tooltip.DataContext;
                        begin = sto.TextIndex;
                        end = begin + sto.TextLength - 1;
                    }
                    // Both offsets go through the editor's own GetPositionFromOffset, whose
                    // nullable results are checked before any layout lookup.
                    var pos1 = this.UI_PouCode.GetPositionFromOffset(begin);
                    var pos2 = this.UI_PouCode.GetPositionFromOffset(end);
                    if (pos1 != null && pos2 != null)
                    {
                        // AvalonEdit returns null for a document line outside the rendered range,
                        // so the rectangle is not updated while the marked span is scrolled out of
                        // view.
                        var v1 = this.UI_PouCode.TextArea.TextView.GetVisualLine(pos1.Value.Line);
                        var v2 = this.UI_PouCode.TextArea.TextView.GetVisualLine(pos2.Value.Line);
                        if (v1 != null && v2 != null)
                        {
                            // With word wrap a visual line can hold several text lines, so the one
                            // containing each column is chosen.
                            var fline1 = v1.GetTextLine(pos1.Value.Column);
                            var fline2 = v2.GetTextLine(pos2.Value.Column);
                            if (fline1 != null && fline2 != null)
                            {
                                // 領域を特定
                                var x1 = v1.GetTextLineVisualXPosition(fline1, pos1.Value.Column);
                                var x2 = v2.GetTextLineVisualXPosition(fline2, pos2.Value.Column);
                                // The top is taken from the first character's line and the bottom
                                // from the last character's line, so a span over two lines gets
                                // the height of both.
                                var y1 = v1.GetTextLineVisualYPosition(fline1, ICSharpCode.AvalonEdit.Rendering.VisualYPosition.TextTop);
                                var y2 = v2.GetTextLineVisualYPosition(fline2, ICSharpCode.AvalonEdit.Rendering.VisualYPosition.TextBottom);
                                // The rectangle is built in TextView coordinates, then shifted by
                                // the text area's position in layer 4 of the main window and by
                                // the scroll offsets, so the tooltip lines up with the text even
                                // while the editor is scrolled.
                                var map_off = App.MW.GetPos(4, this.UI_PouCode.TextArea);
                                var raw = new Rect(x1, y1, x2 - x1, y2 - y1);
                                raw.X += map_off.X;
                                raw.Y += map_off.Y;
                                raw.X -= this.UI_PouCode.HorizontalOffset;
                                raw.Y -= this.UI_PouCode.VerticalOffset;

                                this.UI_Tooltip.Rect = raw;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 折りたたみ
        void FoldingUpdateTimer_Tick(object sender, EventArgs e)
        {
            // Each strategy rebuilds foldings from the Tree assigned in OnCoreChanged against the
            // current document. The ?. only matters if a tick could come before the strategies
            // exist.
            this.varcode_foldingstrategy?.UpdateFoldings(this.varcode_foldingmanager, this.UI_VarCode.Document);
            this.poucode_foldingstrategy?.UpdateFoldings(this.poucode_foldingmanager, this.UI_PouCode.Document);
        }
        #endregion

        #region ドキュメント変更イベント
        private void UI_VarCode_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Saves the declaration text into the current Core, so text typed since the last
            // switch is kept once focus moves elsewhere.
            this.SaveVarCode();
        }
        private void UI_VarCode_DocumentChanged_Detail(object sender, DocumentChangeEventArgs e)
        {
            // The third argument is the net length change. For example, replacing 2 characters
            // with 5 at offset 30 passes (30, 2, 3) and the editor's current character list.
            if (!iscorechanging)
                Core?.IvVarCodeChange(e.Offset, e.RemovalLength, e.InsertionLength - e.RemovalLength, UI_VarCode.CharList);

            // Notifies the project that the unit's origin has changed. The replace done by
            // KeywordUpper also passes this check, so it is forwarded and notified like a typed
            // edit.
            if (this.Core != null && !iscorechanging)
                App.MC.Pro.NoticeModifyLad(this.Core.Origin);

            // 予約語大文字化
            if (!iskeyworduppering && !iscorechanging)
                Task.Factory.StartNew(() =>
                {
                    while (true) { 
                        try
                        {
                            Thread.Sleep(100);
                            this.Dispatcher.Invoke(() => { KeywordUpper(UI_VarCode, e); });
                            // The loop body runs at most once: success breaks, and any exception,
                            // including one from the invoked uppercase pass, is logged and also
                            // breaks.
                            break;
                        }
                        catch (Exception ex) { App.Log.WriteLine(ex.Message); break; }
                    }
                });
        }

        private void UI_PouCode_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Same as the declaration editor: the body text is written to the current Core when
            // the editor loses focus.
            this.SavePouCode();
        }
        private void UI_PouCode_DocumentChanged_Detail(object sender, DocumentChangeEventArgs e)
        {
            // Same forwarding as the declaration editor, but through IvCodeChange, so the unit
            // tracks body and declaration offsets separately.
            if (!iscorechanging)
                Core?.IvCodeChange(e.Offset, e.RemovalLength, e.InsertionLength - e.RemovalLength, UI_PouCode.CharList);

            if (this.Core != null && !iscorechanging)
                App.MC.Pro.NoticeModifyLad(this.Core.Origin);

            // 予約語大文字化
            if (!iskeyworduppering && !iscorechanging)
                Task.Factory.StartNew(() =>
                {
                    while (true)
                    {
                        try
                        {
                            Thread.Sleep(100);
                            this.Dispatcher.Invoke(() => { KeywordUpper(UI_PouCode, e); });
                            break;
                        }
                        catch (Exception ex) { App.Log.WriteLine(ex.Message); break; }
                    }
                });
        }
        #endregion

        #region マウスイベント
        private void UI_PouCode_MouseEnter(object sender, MouseEventArgs e)
        {
            // Enter and move share one hit test, so the tooltip reflects the pointer position as
            // soon as it enters the editor.
            UI_PouCode_IvMouse(e);
        }
        private void UI_PouCode_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the editor closes the tooltip. OnTimer then fades it out from its current
            // Tick.
            this.UI_Tooltip.DataContext = null;
            this.IsTooltipOpened = false;
        }
        private void UI_PouCode_MouseMove(object sender, MouseEventArgs e)
        {
            UI_PouCode_IvMouse(e);
        }

        /// <summary>
        /// Maps the pointer to a document offset and opens the tooltip only when Core reports an
        /// error there. Only IStError values are set as DataContext by this method.
        /// </summary>
        void UI_PouCode_IvMouse(MouseEventArgs e)
        {
            var pos1 = e.GetPosition(this.UI_PouCode.TextArea.TextView);
            // The mouse point is moved into document coordinates by the scroll offsets before hit
            // testing; a null result means the point is past the text.
            pos1.X += this.UI_PouCode.HorizontalOffset;
            pos1.Y += this.UI_PouCode.VerticalOffset;
            var pos2 = this.UI_PouCode.TextArea.TextView.GetPosition(pos1);
            if (pos2 == null)
            {
                this.UI_Tooltip.DataContext = null;
                this.IsTooltipOpened = false;
                return;
            }
            
            // The visual position is turned into a line and column location, then into a character
            // offset, which is what GetCodeError takes.
            var offset = this.UI_PouCode.Document.GetOffset(pos2.Value.Location);
            // Assumes Core is not null; the text body is only shown when a Core with an ST style
            // is set.
            var err = this.Core.GetCodeError(offset);
            if (err != null)
            {
                this.UI_Tooltip.DataContext = err;
                this.IsTooltipOpened = true;
                return;
            }

            this.UI_Tooltip.DataContext = null;
            this.IsTooltipOpened = false;
        }
        #endregion

        #region 予約語大文字化
        /// <summary>
        /// Example: the document "abc\nif a then" gets a newline typed at offset 13. This gives
        /// begin 12 and end 13. The walk back stops at the newline at offset 3, and ++begin makes
        /// it 4. The text "if a then\n" is then uppercased and replaces 10 characters starting at
        /// offset 4.
        /// </summary>
        void KeywordUpper(ICSharpCode.AvalonEdit.TextEditor editor, DocumentChangeEventArgs e)
        {
            if (this.Core == null) return;
            // Deletions and empty inserts leave the text as it is.
            if (string.IsNullOrEmpty(e.InsertedText)) return;
            // Only a change that inserts a line break triggers uppercasing, so keywords are
            // changed once the line is finished, not while typing.
            if (!e.InsertedText.Contains('\n')) return;

            var doc = editor.Document;
            var str = new StringBuilder();

            // Begin starts one character before the change and end is the last inserted character,
            // inclusive. Inserting 3 characters at offset 50 gives end = 52.
            int begin = e.Offset - 1; int end = e.Offset + e.InsertionLength - 1;
            // Walks back to the start of the line holding the change; it stops at offset 0 when no
            // earlier newline exists, and the ++begin below moves past the newline itself.
            for(; begin >= 0 && doc.CharList[begin] != '\n'; begin--) { }
            for (int i = ++begin; i <= end; i++) { str.Append(doc.CharList[i]); }

            // The replacement covers exactly the collected span. The uppercased text may differ in
            // length, and Replace takes it as it is.
            var uppered = Core.CodeUpper(str.ToString());
            // Only the program body editor sends the uppercased text for variable acquisition,
            // with BOOL passed as the type argument.
            if (editor == UI_PouCode)
                App.MC.CodeSysVariableAcquire(Core, uppered, "BOOL");

            // The replace raises DocumentChanged_Detail again; with this flag set, the handlers
            // skip starting another uppercase pass, so the replace cannot loop.
            iskeyworduppering = true;
            doc.Replace(begin, end - begin + 1, uppered);
            iskeyworduppering = false;
        }
        #endregion

        #region Mコマンド
        /// <summary>
        /// Only the seven bound commands reach this handler. An unknown command or a null lookup
        /// leaves CanExecute at its default of false.
        /// </summary>
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var cmd = Common.UI.MCommand.Get(e.Command);
            switch (cmd?.E)
            {
                case Enum_MUICommand.CodeSysV3_WriteAllPrepareValue:
                    e.CanExecute = true;
                    break;
                case Enum_MUICommand.CodeSysV3_ForceAllPrepareValue:
                case Enum_MUICommand.CodeSysV3_UnforceAll:
                    // These two commands are bound but always disabled in this view.
                    e.CanExecute = false;
                    break;
                case Enum_MUICommand.CodeSysV3_ShowMode:
                case Enum_MUICommand.CodeSysV3_Bin:
                case Enum_MUICommand.CodeSysV3_Dec:
                case Enum_MUICommand.CodeSysV3_Hex:
                    e.CanExecute = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only WriteAllPrepareValue has an action in this handler; the other bound commands fall
        /// to the default branch.
        /// </summary>
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var cmd = Common.UI.MCommand.Get(e.Command);
            switch (cmd?.E)
            {
                case Enum_MUICommand.CodeSysV3_WriteAllPrepareValue:
                    // Writes all prepared values, then refreshes every view.
                    App.MC.Pro?.CodeSys?.WriteAllPrepareValue();
                    this.Update();
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
