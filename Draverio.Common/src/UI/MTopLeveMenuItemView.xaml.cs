/*
 * Draws one top-level menu header as a bordered label whose background, foreground, border and
 * opacity follow its interaction state, and whose caption comes either from a command or from
 * plain content. Captions flow through OnCommandChanged and OnOriginContentChanged, which both
 * write TL_Name; a command that resolves to an IMCommand takes precedence over OriginContent.
 * Appearance flows through Update, which is called by every brush property, IsSubmenuOpen,
 * IsEnabled, IsMouseOver and the left-button handlers, so each change re-picks one of four brush
 * sets. The static brushes and thicknesses are shared by every instance, and the brushes also
 * serve as defaults for the matching dependency properties.
 */
using Draverio.Extensions.Interfaces;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Draverio.Common;

namespace Draverio.Common.UI {
	public partial class MTopLeveMenuItemView : UserControl {
		/// <summary>規定における枠幅</summary>
		public static Thickness	BorderThickness_Default			= new Thickness(1, 1, 1, 0);
		/// <summary>マウスオーバー時規定における背景(通常時は透明)</summary>
		public static Brush		Background_MouseEnter_Default	= new SolidColorBrush(Color.FromArgb(0xFF, 192, 192, 192));
		/// <summary>マウスオーバー時における枠幅</summary>
		public static Thickness	BorderThickness_MouseEnter		= new Thickness(1, 1, 1, 0);
		/// <summary>マウスダウン時における背景</summary>
		public static Brush		Background_MouseDown_Default	= new SolidColorBrush(Color.FromArgb(0xFF, 240, 240, 255));
		/// <summary>マウスダウン時における枠色</summary>
		public static Brush		BorderBrush_MouseDown_Default	= new SolidColorBrush(Color.FromArgb(0xFF, 128, 128, 128));
		/// <summary>マウスダウン時における枠幅</summary>
		public static Thickness	BorderThickness_MouseDown		= new Thickness(1, 1, 1, 0);
		/// <summary>サブメニュー展開時における背景</summary>
		public static Brush		Background_SubmenuOpen_Default	= new SolidColorBrush(Color.FromArgb(0xFF, 240, 240, 255));
		/// <summary>サブメニュー展開時における枠色</summary>
		public static Brush		BorderBrush_SubmenuOpen_Default	= new SolidColorBrush(Color.FromArgb(0xFF, 128, 128, 128));
		/// <summary>サブメニュー展開時における枠幅</summary>
		public static Thickness	BorderThickness_SubmenuOpen		= new Thickness(1, 1, 1, 0);

		/// <summary>
		/// Freezing makes the shared brushes unmodifiable, so one instance can serve as a default
		/// for every control without one control's changes reaching another; the Thickness fields
		/// are structs and need no freezing. Static field initializers run in declaration order
		/// before this body, so the brush fields must stay declared above the dependency-property
		/// registrations that read them, or those defaults would be null.
		/// </summary>
		static MTopLeveMenuItemView() {
			Background_MouseEnter_Default.Freeze();
			Background_MouseDown_Default.Freeze();
			BorderBrush_MouseDown_Default.Freeze();
			Background_SubmenuOpen_Default.Freeze();
			BorderBrush_SubmenuOpen_Default.Freeze();
		}
		/// <summary>
		/// InitializeComponent builds the XAML tree, including TL_Name, which the caption handlers
		/// write to. Update is not called here, so the state-based look is first applied when one
		/// of Update's triggers fires.
		/// </summary>
		public MTopLeveMenuItemView() {
			this.InitializeComponent();
		}

		#region OriginContent
		/// <summary>元のコンテントプロパティの識別子。</summary>
		public static readonly DependencyProperty OriginContentProperty = DependencyProperty.Register("OriginContent", typeof(object), typeof(MTopLeveMenuItemView), new PropertyMetadata(null, OnPropertyChanged_OriginContent));
		/// <summary>コンテントを取得・設定します。</summary>
		public object OriginContent {
			get { return base.GetValue(MTopLeveMenuItemView.OriginContentProperty); }
			set { base.SetValue(MTopLeveMenuItemView.OriginContentProperty, value); }
		}
		/// <summary>元のコンテントプロパティが更新されたときに呼ばれます。</summary>
		/// <param name="d">依存関係オブジェクト。</param>
		/// <param name="e">イベントの情報。</param>
		private static void OnPropertyChanged_OriginContent(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			// WPF passes the owning object as d; the type test guards the cast before forwarding
			// to the overridable instance handler. Every property callback below has this same
			// shape.
			if(d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnOriginContentChanged(e);
			}
		}
		/// <summary>元のコンテントプロパティが更新されたときに呼ばれます。</summary>
		/// <param name="e">イベントの情報。</param>
		protected virtual void OnOriginContentChanged(DependencyPropertyChangedEventArgs e) {
			// Resolves the current Command to an IMCommand, either directly or through
			// MCommand.Get for any other ICommand, the same way OnCommandChanged does.
			IMCommand comm = null;
			if(this.Command is IMCommand) comm = (IMCommand)this.Command;
			else if(this.Command != null) comm = MCommand.Get(this.Command);
			// When a command resolves, the caption belongs to the command text, so a later
			// OriginContent change leaves TL_Name untouched.
			if(comm != null) {
				return;
			}
			// Without a resolvable command, the caption is the content's ToString, and null
			// content gives an empty caption rather than null. Example: OriginContent 42 shows
			// "42".
			this.TL_Name.Content = this.OriginContent?.ToString() ?? string.Empty;
		}

		#endregion
		#region Command
		/// <summary>コマンドの識別子。</summary>
		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(MTopLeveMenuItemView), new PropertyMetadata(null, OnPropertyChanged_Command));
		/// <summary>コマンドを取得・設定します。</summary>
		public ICommand Command {
			get { return (ICommand)base.GetValue(MTopLeveMenuItemView.CommandProperty); }
			set { base.SetValue(MTopLeveMenuItemView.CommandProperty, value); }
		}
		/// <summary>コマンドが更新されたときに呼ばれます。</summary>
		/// <param name="d">依存関係オブジェクト。</param>
		/// <param name="e">イベントの情報。</param>
		private static void OnPropertyChanged_Command(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnCommandChanged(e);
			}
		}
		/// <summary>コマンドが更新されたときに呼ばれます。</summary>
		/// <param name="e">イベントの情報。</param>
		protected virtual void OnCommandChanged(DependencyPropertyChangedEventArgs e) {
			IMCommand old = null;
			if(e.OldValue is ICommand) {
				var oc = (ICommand)e.OldValue;
				if(oc is IMCommand) old = (IMCommand)oc;
				else if(oc != null) old = MCommand.Get(oc);
				else old = null;
			}
			// Only a non-null command reaches this branch, because the "is" test fails for null.
			// Setting Command to null falls through to the OriginContent line below.
			if(e.NewValue is ICommand) {
				var nc = (ICommand)e.NewValue;
				IMCommand mcomm = null;
				// Same resolution as in OnOriginContentChanged: an IMCommand is used as is, and
				// any other command goes through MCommand.Get, which can still yield null and then
				// falls through to the OriginContent line.
				if(nc is IMCommand) mcomm = (IMCommand)nc;
				else if(nc != null) mcomm = MCommand.Get(nc);
				else mcomm = null;

				if(mcomm != null) {
					// Caption order: FullName first, then LangText when FullName is null or empty.
					// Both go through ToString, so neither needs to be a string itself.
					var text = mcomm.FullName?.ToString();
					if(string.IsNullOrEmpty(text)) text = mcomm.LangText?.ToString();
					// The key suffix is added only when both a caption and a MenuKey exist, so a
					// key with no caption is dropped. Example: FullName "File" and MenuKey "F"
					// give "File(_F)", where the underscore makes F the label's access key.
					if(!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(mcomm.MenuKey)) {
						text = $"{text}(_{mcomm.MenuKey})";
					}
					// Last fallback is OriginContent. Unlike the non-command path, this one can
					// leave the caption null, which shows nothing.
					if(string.IsNullOrEmpty(text)) text = this.OriginContent?.ToString();
					this.TL_Name.Content = text;
					// Returning here keeps the OriginContent line below from replacing the command
					// caption.
					return;
				}
			}
			// Reached when the new value is null or does not resolve to an IMCommand, so the
			// caption reverts to OriginContent, or to empty when that is null.
			this.TL_Name.Content = this.OriginContent?.ToString() ?? string.Empty;
		}

		#endregion
		#region IsSubmenuOpen
		/// <summary>サブメニュー展開状態の識別子。</summary>
		public static readonly DependencyProperty IsSubmenuOpenProperty = DependencyProperty.Register("IsSubmenuOpen", typeof(bool), typeof(MTopLeveMenuItemView), new PropertyMetadata(false, OnPropertyChanged_IsSubmenuOpen));
		/// <summary>サブメニュー展開状態を取得・設定します。</summary>
		public bool IsSubmenuOpen {
			get { return (bool)base.GetValue(MTopLeveMenuItemView.IsSubmenuOpenProperty); }
			set { base.SetValue(MTopLeveMenuItemView.IsSubmenuOpenProperty, value); }
		}
		/// <summary>サブメニュー展開状態が更新されたときに呼ばれます。</summary>
		/// <param name="d">依存関係オブジェクト。</param>
		/// <param name="e">イベントの情報。</param>
		private static void OnPropertyChanged_IsSubmenuOpen(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnIsSubmenuOpenChanged(e);
			}
		}
		/// <summary>サブメニュー展開状態が更新されたときに呼ばれます。</summary>
		/// <param name="e">イベントの情報。</param>
		protected virtual void OnIsSubmenuOpenChanged(DependencyPropertyChangedEventArgs e) {
			// IsSubmenuOpen has top priority in Update, so toggling it switches between the
			// submenu-open look and whatever the mouse state gives.
			this.Update();
		}

		#endregion
		#region BackgroundDefault
		/// <summary>規定の背景の識別子。</summary>
		public static readonly DependencyProperty BackgroundDefaultProperty = DependencyProperty.Register("BackgroundDefault", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(Brushes.Transparent, OnPropertyChanged_BackgroundDefault));
		/// <summary>規定の背景を取得・設定します。</summary>
		public Brush BackgroundDefault {
			get { return (Brush)base.GetValue(MTopLeveMenuItemView.BackgroundDefaultProperty); }
			set { base.SetValue(MTopLeveMenuItemView.BackgroundDefaultProperty, value); }
		}
		/// <summary>規定の背景が更新されたときに呼ばれます。</summary>
		/// <param name="d">依存関係オブジェクト。</param>
		/// <param name="e">イベントの情報。</param>
		private static void OnPropertyChanged_BackgroundDefault(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnBackgroundDefaultChanged(e);
			}
		}
		/// <summary>規定の背景が更新されたときに呼ばれます。</summary>
		/// <param name="e">イベントの情報。</param>
		protected virtual void OnBackgroundDefaultChanged(DependencyPropertyChangedEventArgs e) {
			// Re-running Update makes a new brush show at once if the control is in the default
			// state. In any other state the brush is only stored, and it shows on the next Update
			// that reaches the default branch. Every brush handler below works the same way for
			// its own state.
			this.Update();
		}

		#endregion
		#region ForegroundDefault
		/// <summary>規定の前景の識別子。</summary>
		public static readonly DependencyProperty ForegroundDefaultProperty = DependencyProperty.Register("ForegroundDefault", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(Brushes.Black, OnPropertyChanged_ForegroundDefault));
		/// <summary>規定の前景を取得・設定します。</summary>
		public Brush ForegroundDefault {
			get { return (Brush)base.GetValue(MTopLeveMenuItemView.ForegroundDefaultProperty); }
			set { base.SetValue(MTopLeveMenuItemView.ForegroundDefaultProperty, value); }
		}
		/// <summary>規定の前景が更新されたときに呼ばれます。</summary>
		/// <param name="d">依存関係オブジェクト。</param>
		/// <param name="e">イベントの情報。</param>
		private static void OnPropertyChanged_ForegroundDefault(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnForegroundDefaultChanged(e);
			}
		}
		/// <summary>規定の前景が更新されたときに呼ばれます。</summary>
		/// <param name="e">イベントの情報。</param>
		protected virtual void OnForegroundDefaultChanged(DependencyPropertyChangedEventArgs e) {
			// Used only in Update's default branch: mouse not over the control and submenu closed.
			this.Update();
		}

		#endregion
		#region BorderBrushDefault
		/// <summary>規定の枠色の識別子。</summary>
		public static readonly DependencyProperty BorderBrushDefaultProperty = DependencyProperty.Register("BorderBrushDefault", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(Brushes.Transparent, OnPropertyChanged_BorderBrushDefault));
		/// <summary>規定の枠色を取得・設定します。</summary>
		public Brush BorderBrushDefault {
			get { return (Brush)base.GetValue(MTopLeveMenuItemView.BorderBrushDefaultProperty); }
			set { base.SetValue(MTopLeveMenuItemView.BorderBrushDefaultProperty, value); }
		}
		/// <summary>規定の枠色が更新されたときに呼ばれます。</summary>
		/// <param name="d">依存関係オブジェクト。</param>
		/// <param name="e">イベントの情報。</param>
		private static void OnPropertyChanged_BorderBrushDefault(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnBorderBrushDefaultChanged(e);
			}
		}
		/// <summary>規定の枠色が更新されたときに呼ばれます。</summary>
		/// <param name="e">イベントの情報。</param>
		protected virtual void OnBorderBrushDefaultChanged(DependencyPropertyChangedEventArgs e) {
			// The registered default is transparent, so the default look draws no visible border
			// even though BorderThickness_Default gives it width.
			this.Update();
		}
		#endregion
		#region BackgroundMouseEnter
		/// <summary>マウスオーバー時の背景の識別子。</summary>
		public static readonly DependencyProperty BackgroundMouseEnterProperty = DependencyProperty.Register("BackgroundMouseEnter", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(Background_MouseEnter_Default, OnPropertyChanged_BackgroundMouseEnter));
		/// <summary>マウスオーバー時の背景を取得・設定します。</summary>
		public Brush BackgroundMouseEnter {
			get { return (Brush)base.GetValue(MTopLeveMenuItemView.BackgroundMouseEnterProperty); }
			set { base.SetValue(MTopLeveMenuItemView.BackgroundMouseEnterProperty, value); }
		}
		/// <summary>マウスオーバー時の背景が更新されたときに呼ばれます。</summary>
		/// <param name="d">依存関係オブジェクト。</param>
		/// <param name="e">イベントの情報。</param>
		private static void OnPropertyChanged_BackgroundMouseEnter(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnBackgroundMouseEnterChanged(e);
			}
		}
		/// <summary>マウスオーバー時の背景が更新されたときに呼ばれます。</summary>
		/// <param name="e">イベントの情報。</param>
		protected virtual void OnBackgroundMouseEnterChanged(DependencyPropertyChangedEventArgs e) {
			// Affects only Update's hover branch: mouse over, left button not pressed, submenu
			// closed.
			this.Update();
		}
		#endregion
		#region ForegroundMouseEnter
		/// <summary>マウスオーバー時の前景の識別子。</summary>
		public static readonly DependencyProperty ForegroundMouseEnterProperty = DependencyProperty.Register("ForegroundMouseEnter", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(Brushes.Black, OnPropertyChanged_ForegroundMouseEnter));
		/// <summary>マウスオーバー時の前景を取得・設定します。</summary>
		public Brush ForegroundMouseEnter {
			get { return (Brush)base.GetValue(MTopLeveMenuItemView.ForegroundMouseEnterProperty); }
			set { base.SetValue(MTopLeveMenuItemView.ForegroundMouseEnterProperty, value); }
		}
		/// <summary>マウスオーバー時の前景が更新されたときに呼ばれます。</summary>
		/// <param name="d">依存関係オブジェクト。</param>
		/// <param name="e">イベントの情報。</param>
		private static void OnPropertyChanged_ForegroundMouseEnter(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnForegroundMouseEnterChanged(e);
			}
		}
		/// <summary>マウスオーバー時の前景が更新されたときに呼ばれます。</summary>
		/// <param name="e">イベントの情報。</param>
		protected virtual void OnForegroundMouseEnterChanged(DependencyPropertyChangedEventArgs e) {
			// Hover foreground defaults to black, the same as the default state, so text colour
			// does not change on hover unless this is set.
			this.Update();
		}

		#endregion
		#region BorderBrushMouseEnter
		/// <summary>マウスオーバー時の枠色の識別子。</summary>
		public static readonly DependencyProperty BorderBrushMouseEnterProperty = DependencyProperty.Register("BorderBrushMouseEnter", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(Brushes.Transparent, OnPropertyChanged_BorderBrushMouseEnter));
		/// <summary>マウスオーバー時の枠色を取得・設定します。</summary>
		public Brush BorderBrushMouseEnter {
			get { return (Brush)base.GetValue(MTopLeveMenuItemView.BorderBrushMouseEnterProperty); }
			set { base.SetValue(MTopLeveMenuItemView.BorderBrushMouseEnterProperty, value); }
		}
		/// <summary>マウスオーバー時の枠色が更新されたときに呼ばれます。</summary>
		/// <param name="d">依存関係オブジェクト。</param>
		/// <param name="e">イベントの情報。</param>
		private static void OnPropertyChanged_BorderBrushMouseEnter(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnBorderBrushMouseEnterChanged(e);
			}
		}
		/// <summary>マウスオーバー時の枠色が更新されたときに呼ばれます。</summary>
		/// <param name="e">イベントの情報。</param>
		protected virtual void OnBorderBrushMouseEnterChanged(DependencyPropertyChangedEventArgs e) {
			// Hover border defaults to transparent, so only the background shows hover unless this
			// is set.
			this.Update();
		}
		#endregion
		#region BackgroundMouseDown
		/// <summary>マウスダウン時の背景の識別子。</summary>
		public static readonly DependencyProperty BackgroundMouseDownProperty = DependencyProperty.Register("BackgroundMouseDown", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(Background_MouseDown_Default, OnPropertyChanged_BackgroundMouseDown));
		/// <summary>マウスダウン時の背景を取得・設定します。</summary>
		public Brush BackgroundMouseDown {
			get { return (Brush)base.GetValue(MTopLeveMenuItemView.BackgroundMouseDownProperty); }
			set { base.SetValue(MTopLeveMenuItemView.BackgroundMouseDownProperty, value); }
		}
		/// <summary>マウスダウン時の背景が更新されたときに呼ばれます。</summary>
		/// <param name="d">依存関係オブジェクト。</param>
		/// <param name="e">イベントの情報。</param>
		private static void OnPropertyChanged_BackgroundMouseDown(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnBackgroundMouseDownChanged(e);
			}
		}
		/// <summary>マウスダウン時の背景が更新されたときに呼ばれます。</summary>
		/// <param name="e">イベントの情報。</param>
		protected virtual void OnBackgroundMouseDownChanged(DependencyPropertyChangedEventArgs e) {
			// Used only while the mouse is over the control with the left button pressed and the
			// submenu closed.
			this.Update();
		}
		#endregion
		#region ForegroundMouseDown
		/// <summary>マウスダウン時の前景の識別子。</summary>
		public static readonly DependencyProperty ForegroundMouseDownProperty = DependencyProperty.Register("ForegroundMouseDown", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(Brushes.Black, OnPropertyChanged_ForegroundMouseDown));
		/// <summary>マウスダウン時の前景を取得・設定します。</summary>
		public Brush ForegroundMouseDown {
			get { return (Brush)base.GetValue(MTopLeveMenuItemView.ForegroundMouseDownProperty); }
			set { base.SetValue(MTopLeveMenuItemView.ForegroundMouseDownProperty, value); }
		}
		/// <summary>マウスダウン時の前景が更新されたときに呼ばれます。</summary>
		/// <param name="d">依存関係オブジェクト。</param>
		/// <param name="e">イベントの情報。</param>
		private static void OnPropertyChanged_ForegroundMouseDown(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnForegroundMouseDownChanged(e);
			}
		}
		/// <summary>マウスダウン時の前景が更新されたときに呼ばれます。</summary>
		/// <param name="e">イベントの情報。</param>
		protected virtual void OnForegroundMouseDownChanged(DependencyPropertyChangedEventArgs e) {
			this.Update();
		}

		#endregion
		#region BorderBrushMouseDown
		/// <summary>マウスダウン時の枠色の識別子。</summary>
		public static readonly DependencyProperty BorderBrushMouseDownProperty = DependencyProperty.Register("BorderBrushMouseDown", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(BorderBrush_MouseDown_Default, OnPropertyChanged_BorderBrushMouseDown));
		/// <summary>マウスダウン時の枠色を取得・設定します。</summary>
		public Brush BorderBrushMouseDown {
			get { return (Brush)base.GetValue(MTopLeveMenuItemView.BorderBrushMouseDownProperty); }
			set { base.SetValue(MTopLeveMenuItemView.BorderBrushMouseDownProperty, value); }
		}
		/// <summary>マウスダウン時の枠色が更新されたときに呼ばれます。</summary>
		/// <param name="d">依存関係オブジェクト。</param>
		/// <param name="e">イベントの情報。</param>
		private static void OnPropertyChanged_BorderBrushMouseDown(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnBorderBrushMouseDownChanged(e);
			}
		}
		/// <summary>マウスダウン時の枠色が更新されたときに呼ばれます。</summary>
		/// <param name="e">イベントの情報。</param>
		protected virtual void OnBorderBrushMouseDownChanged(DependencyPropertyChangedEventArgs e) {
			// Pressed border defaults to the shared grey brush, so a border appears on press even
			// when the default and hover borders are transparent.
			this.Update();
		}
		#endregion
		#region BackgroundSubmenuOpen
		/// <summary>サブメニュー展開時の背景の識別子。</summary>
		public static readonly DependencyProperty BackgroundSubmenuOpenProperty = DependencyProperty.Register("BackgroundSubmenuOpen", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(Background_SubmenuOpen_Default, OnPropertyChanged_BackgroundSubmenuOpen));
		/// <summary>サブメニュー展開時の背景を取得・設定します。</summary>
		public Brush BackgroundSubmenuOpen {
			get { return (Brush)base.GetValue(MTopLeveMenuItemView.BackgroundSubmenuOpenProperty); }
			set { base.SetValue(MTopLeveMenuItemView.BackgroundSubmenuOpenProperty, value); }
		}
		/// <summary>サブメニュー展開時の背景が更新されたときに呼ばれます。</summary>
		/// <param name="d">依存関係オブジェクト。</param>
		/// <param name="e">イベントの情報。</param>
		private static void OnPropertyChanged_BackgroundSubmenuOpen(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnBackgroundSubmenuOpenChanged(e);
			}
		}
		/// <summary>サブメニュー展開時の背景が更新されたときに呼ばれます。</summary>
		/// <param name="e">イベントの情報。</param>
		protected virtual void OnBackgroundSubmenuOpenChanged(DependencyPropertyChangedEventArgs e) {
			// Used whenever IsSubmenuOpen is true, whatever the mouse is doing.
			this.Update();
		}
		#endregion
		#region ForegroundSubmenuOpen
		/// <summary>サブメニュー展開時の前景の識別子。</summary>
		public static readonly DependencyProperty ForegroundSubmenuOpenProperty = DependencyProperty.Register("ForegroundSubmenuOpen", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(Brushes.Black, OnPropertyChanged_ForegroundSubmenuOpen));
		/// <summary>サブメニュー展開時の前景を取得・設定します。</summary>
		public Brush ForegroundSubmenuOpen {
			get { return (Brush)base.GetValue(MTopLeveMenuItemView.ForegroundSubmenuOpenProperty); }
			set { base.SetValue(MTopLeveMenuItemView.ForegroundSubmenuOpenProperty, value); }
		}
		/// <summary>サブメニュー展開時の前景が更新されたときに呼ばれます。</summary>
		/// <param name="d">依存関係オブジェクト。</param>
		/// <param name="e">イベントの情報。</param>
		private static void OnPropertyChanged_ForegroundSubmenuOpen(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnForegroundSubmenuOpenChanged(e);
			}
		}
		/// <summary>サブメニュー展開時の前景が更新されたときに呼ばれます。</summary>
		/// <param name="e">イベントの情報。</param>
		protected virtual void OnForegroundSubmenuOpenChanged(DependencyPropertyChangedEventArgs e) {
			this.Update();
		}
		#endregion
		#region BorderBrushSubmenuOpen
		/// <summary>サブメニュー展開時の枠色の識別子。</summary>
		public static readonly DependencyProperty BorderBrushSubmenuOpenProperty = DependencyProperty.Register("BorderBrushSubmenuOpen", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(BorderBrush_SubmenuOpen_Default, OnPropertyChanged_BorderBrushSubmenuOpen));
		/// <summary>サブメニュー展開時の枠色を取得・設定します。</summary>
		public Brush BorderBrushSubmenuOpen {
			get { return (Brush)base.GetValue(MTopLeveMenuItemView.BorderBrushSubmenuOpenProperty); }
			set { base.SetValue(MTopLeveMenuItemView.BorderBrushSubmenuOpenProperty, value); }
		}
		/// <summary>サブメニュー展開時の枠色が更新されたときに呼ばれます。</summary>
		/// <param name="d">依存関係オブジェクト。</param>
		/// <param name="e">イベントの情報。</param>
		private static void OnPropertyChanged_BorderBrushSubmenuOpen(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnBorderBrushSubmenuOpenChanged(e);
			}
		}
		/// <summary>サブメニュー展開時の枠色が更新されたときに呼ばれます。</summary>
		/// <param name="e">イベントの情報。</param>
		protected virtual void OnBorderBrushSubmenuOpenChanged(DependencyPropertyChangedEventArgs e) {
			// Submenu-open border defaults to the same grey as the pressed border, so the two
			// states share their outline unless either is changed.
			this.Update();
		}
		#endregion

		/// <summary>更新を行います。</summary>
		protected void Update() {
			// Opacity is set before the state checks, so a disabled item dims to 0.3 in every
			// state while still picking its brushes by state; enabled items are fully opaque.
			this.Opacity = this.IsEnabled ? 1.0 : 0.3;
			// Branch order sets priority: submenu open, then pressed over the control, then hover,
			// then default. Example: submenu open with the mouse over and the button pressed gives
			// the submenu-open brushes.
			if(this.IsSubmenuOpen) {
				this.Background		= this.BackgroundSubmenuOpen;
				this.Foreground		= this.ForegroundSubmenuOpen;
				this.BorderBrush	= this.BorderBrushSubmenuOpen;
				// Thickness comes from a shared static field, not a per-instance property, so
				// assigning that field affects every instance at its next Update. All four
				// thickness fields start with a zero bottom edge.
				this.BorderThickness= MTopLeveMenuItemView.BorderThickness_SubmenuOpen;
				return;
			}
			// The button state is read from the primary mouse device when Update runs, not taken
			// from an event argument, so every trigger reaches the same decision for the same
			// mouse state.
			if(this.IsMouseOver && Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed) {
				this.Background		= this.BackgroundMouseDown;
				this.Foreground		= this.ForegroundMouseDown;
				this.BorderBrush	= this.BorderBrushMouseDown;
				this.BorderThickness= MTopLeveMenuItemView.BorderThickness_MouseDown;
				return;
			}
			if(this.IsMouseOver) {
				this.Background		= this.BackgroundMouseEnter;
				this.Foreground		= this.ForegroundMouseEnter;
				this.BorderBrush	= this.BorderBrushMouseEnter;
				this.BorderThickness= MTopLeveMenuItemView.BorderThickness_MouseEnter;
				return;
			}
			// With the registered defaults, this gives a transparent background and border with
			// black text.
			this.Background		= this.BackgroundDefault;
			this.Foreground		= this.ForegroundDefault;
			this.BorderBrush	= this.BorderBrushDefault;
			this.BorderThickness= MTopLeveMenuItemView.BorderThickness_Default;
		}
		/// <summary>
		/// IsEnabled and IsMouseOver are inherited properties with no callbacks in this class, so
		/// this override is where their changes reach Update. The base call runs first so normal
		/// property-change handling still happens.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			if(e.Property == UserControl.IsEnabledProperty) {
				this.Update();
			}
			// Entering or leaving the control moves it between the hover or pressed look and the
			// default look.
			if(e.Property == UserControl.IsMouseOverProperty) {
				this.Update();
			}
		}
		/// <summary>
		/// A press does not change IsMouseOver, so this handler is what moves the control into the
		/// pressed look. Update runs after the base handler.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
			base.OnMouseLeftButtonDown(e);
			this.Update();
		}
		/// <summary>
		/// On release over the control the left button now reads as released, so Update falls from
		/// the pressed branch to the hover branch.
		/// </summary>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e) {
			base.OnMouseLeftButtonUp(e);
			this.Update();
		}
	}
}
