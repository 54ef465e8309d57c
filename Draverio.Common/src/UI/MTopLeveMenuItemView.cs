/*
 * Implements a WPF top-level menu item whose look comes from one of four visual states and whose
 * label comes from a command or, failing that, from OriginContent. The change callbacks of
 * IsSubmenuOpen and all twelve brush properties call Update, as do IsEnabled and IsMouseOver
 * changes and left-button down and up. Update re-picks the state in priority order: submenu open,
 * pressed while hovered, hovered, default. The label is written into TL_Name by OnCommandChanged
 * and OnOriginContentChanged, and a resolved command's text takes precedence over OriginContent.
 * Each static callback forwards to a protected virtual instance method, so subclasses can hook any
 * change.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.Common.UI {
	public partial class MTopLeveMenuItemView {
		/// <summary>
		/// These four thickness fields are public, static and mutable, so they are shared by every
		/// instance, and a change shows on each item the next time its Update runs. As set here,
		/// all four are equal and leave the bottom edge at zero.
		/// </summary>
		public static Thickness BorderThickness_Default = new Thickness(1, 1, 1, 0);
		public static Thickness BorderThickness_MouseEnter = new Thickness(1, 1, 1, 0);
		public static Thickness BorderThickness_MouseDown = new Thickness(1, 1, 1, 0);
		public static Thickness BorderThickness_SubmenuOpen = new Thickness(1, 1, 1, 0);
		/// <summary>
		/// OriginContent has no default value, so its callback runs only when a value is actually
		/// set or changed.
		/// </summary>
		public static DependencyProperty OriginContentProperty = DependencyProperty.Register("OriginContent", typeof(Object), typeof(MTopLeveMenuItemView), new PropertyMetadata((d, e) => OnPropertyChanged_OriginContent(d, e)));
		public static DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(MTopLeveMenuItemView), new PropertyMetadata((d, e) => OnPropertyChanged_Command(d, e)));
		/// <summary>
		/// Defaults to false, so Update picks among the pressed, hover and default states until
		/// this is set.
		/// </summary>
		public static DependencyProperty IsSubmenuOpenProperty = DependencyProperty.Register("IsSubmenuOpen", typeof(Boolean), typeof(MTopLeveMenuItemView), new PropertyMetadata(false, (d, e) => OnPropertyChanged_IsSubmenuOpen(d, e)));
		public static DependencyProperty BackgroundDefaultProperty = DependencyProperty.Register("BackgroundDefault", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(Brushes.Transparent, (d, e) => OnPropertyChanged_BackgroundDefault(d, e)));
		public static DependencyProperty ForegroundDefaultProperty = DependencyProperty.Register("ForegroundDefault", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(Brushes.Black, (d, e) => OnPropertyChanged_ForegroundDefault(d, e)));
		public static DependencyProperty BorderBrushDefaultProperty = DependencyProperty.Register("BorderBrushDefault", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(Brushes.Transparent, (d, e) => OnPropertyChanged_BorderBrushDefault(d, e)));
		/// <summary>
		/// The default is an opaque grey solid brush created once at registration, so this same
		/// instance is the default value for every control of this type.
		/// </summary>
		public static DependencyProperty BackgroundMouseEnterProperty = DependencyProperty.Register("BackgroundMouseEnter", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0xC0, 0xC0, 0xC0)), (d, e) => OnPropertyChanged_BackgroundMouseEnter(d, e)));
		public static DependencyProperty ForegroundMouseEnterProperty = DependencyProperty.Register("ForegroundMouseEnter", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(Brushes.Black, (d, e) => OnPropertyChanged_ForegroundMouseEnter(d, e)));
		public static DependencyProperty BorderBrushMouseEnterProperty = DependencyProperty.Register("BorderBrushMouseEnter", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(Brushes.Transparent, (d, e) => OnPropertyChanged_BorderBrushMouseEnter(d, e)));
		/// <summary>
		/// The pressed and submenu-open states have equal default colours but separate brush
		/// instances, so setting one property does not change the other.
		/// </summary>
		public static DependencyProperty BackgroundMouseDownProperty = DependencyProperty.Register("BackgroundMouseDown", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0xF0, 0xF0, 0xFF)), (d, e) => OnPropertyChanged_BackgroundMouseDown(d, e)));
		public static DependencyProperty ForegroundMouseDownProperty = DependencyProperty.Register("ForegroundMouseDown", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(Brushes.Black, (d, e) => OnPropertyChanged_ForegroundMouseDown(d, e)));
		public static DependencyProperty BorderBrushMouseDownProperty = DependencyProperty.Register("BorderBrushMouseDown", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0x80, 0x80, 0x80)), (d, e) => OnPropertyChanged_BorderBrushMouseDown(d, e)));
		public static DependencyProperty BackgroundSubmenuOpenProperty = DependencyProperty.Register("BackgroundSubmenuOpen", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0xF0, 0xF0, 0xFF)), (d, e) => OnPropertyChanged_BackgroundSubmenuOpen(d, e)));
		public static DependencyProperty ForegroundSubmenuOpenProperty = DependencyProperty.Register("ForegroundSubmenuOpen", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(Brushes.Black, (d, e) => OnPropertyChanged_ForegroundSubmenuOpen(d, e)));
		public static DependencyProperty BorderBrushSubmenuOpenProperty = DependencyProperty.Register("BorderBrushSubmenuOpen", typeof(Brush), typeof(MTopLeveMenuItemView), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0x80, 0x80, 0x80)), (d, e) => OnPropertyChanged_BorderBrushSubmenuOpen(d, e)));

		/// <summary>
		/// Update is not called here, so the state brushes are applied only after one of the
		/// triggering changes occurs.
		/// </summary>
		public MTopLeveMenuItemView() {
			InitializeComponent();
		}

		public Object OriginContent {
			get { return (Object)GetValue(OriginContentProperty); }
			set { SetValue(OriginContentProperty, value); }
		}
		private static void OnPropertyChanged_OriginContent(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnOriginContentChanged(e);
			}
		}
		/// <summary>
		/// Resolves Command the same way OnCommandChanged does: an IMCommand is used directly, and
		/// any other non-null ICommand goes through MCommand.Get. If a command results, this
		/// returns and the command-derived label stays. Otherwise, including when MCommand.Get
		/// yields null, OriginContent's text is shown, with null shown as an empty string.
		/// </summary>
		protected virtual void OnOriginContentChanged(DependencyPropertyChangedEventArgs e) {
			IMCommand command = null;
			if (Command is IMCommand) {
				command = (IMCommand)Command;
			} else if (Command != null) {
				command = MCommand.Get(Command);
			}
			if (command != null) {
				return;
			}
			TL_Name.Content = OriginContent?.ToString() ?? string.Empty;
		}

		public ICommand Command {
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}
		private static void OnPropertyChanged_Command(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnCommandChanged(e);
			}
		}
		protected virtual void OnCommandChanged(DependencyPropertyChangedEventArgs e) {
			IMCommand command = null;
			if (e.OldValue is ICommand) {
				ICommand cmd = (ICommand)e.OldValue;
				if (cmd is IMCommand) {
					command = (IMCommand)cmd;
				} else if (cmd != null) {
					command = MCommand.Get(cmd);
				} else {
					command = null;
				}
			}
			// A null new value is not an ICommand, so clearing Command falls through to the final
			// branch, which shows OriginContent again.
			if (e.NewValue is ICommand) {
				// Only this new-value resolution decides the label.
				ICommand cmd = (ICommand)e.NewValue;
				if (cmd is IMCommand) {
					command = (IMCommand)cmd;
				} else if (cmd != null) {
					command = MCommand.Get(cmd);
				} else {
					command = null;
				}
				if (command != null) {
					// Prefers FullName; an empty or null FullName falls back to LangText.
					string txt = command.FullName?.ToString();
					if (string.IsNullOrEmpty(txt)) {
						txt = command.LangText?.ToString();
					}
					// The menu key is appended only when there is already text, e.g. FullName
					// "File" with MenuKey "F" gives "File(_F)". An empty text with a key gets no
					// suffix and falls through to OriginContent below.
					if (!string.IsNullOrEmpty(txt) && !string.IsNullOrEmpty(command.MenuKey)) {
						txt = string.Format("{0}(_{1})", txt, command.MenuKey);
					}
					// This fallback has no empty-string coalescing, so when OriginContent is also
					// null the label content is set to null.
					if (string.IsNullOrEmpty(txt)) {
						txt = OriginContent?.ToString();
					}
					TL_Name.Content = txt;
				} else {
					// A non-null command that does not resolve to an IMCommand shows OriginContent
					// instead.
					TL_Name.Content = OriginContent?.ToString() ?? string.Empty;
				}
			} else {
				TL_Name.Content = OriginContent?.ToString() ?? string.Empty;
			}
		}

		public Boolean IsSubmenuOpen {
			get { return (Boolean)GetValue(IsSubmenuOpenProperty); }
			set { SetValue(IsSubmenuOpenProperty, value); }
		}
		private static void OnPropertyChanged_IsSubmenuOpen(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnIsSubmenuOpenChanged(e);
			}
		}
		/// <summary>
		/// Submenu-open has the highest priority in Update, so opening the submenu overrides hover
		/// and pressed visuals until it closes.
		/// </summary>
		protected virtual void OnIsSubmenuOpenChanged(DependencyPropertyChangedEventArgs e) {
			Update();
		}

		/// <summary>
		/// Each brush property's change callback re-runs Update. A new brush therefore shows at
		/// once if its state is the current one; otherwise it is stored until that state is
		/// entered.
		/// </summary>
		public Brush BackgroundDefault {
			get { return (Brush)GetValue(BackgroundDefaultProperty); }
			set { SetValue(BackgroundDefaultProperty, value); }
		}
		private static void OnPropertyChanged_BackgroundDefault(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnBackgroundDefaultChanged(e);
			}
		}
		protected virtual void OnBackgroundDefaultChanged(DependencyPropertyChangedEventArgs e) {
			Update();
		}

		public Brush ForegroundDefault {
			get { return (Brush)GetValue(ForegroundDefaultProperty); }
			set { SetValue(ForegroundDefaultProperty, value); }
		}
		private static void OnPropertyChanged_ForegroundDefault(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnForegroundDefaultChanged(e);
			}
		}
		protected virtual void OnForegroundDefaultChanged(DependencyPropertyChangedEventArgs e) {
			Update();
		}

		public Brush BorderBrushDefault {
			get { return (Brush)GetValue(BorderBrushDefaultProperty); }
			set { SetValue(BorderBrushDefaultProperty, value); }
		}
		private static void OnPropertyChanged_BorderBrushDefault(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnBorderBrushDefaultChanged(e);
			}
		}
		protected virtual void OnBorderBrushDefaultChanged(DependencyPropertyChangedEventArgs e) {
			Update();
		}

		public Brush BackgroundMouseEnter {
			get { return (Brush)GetValue(BackgroundMouseEnterProperty); }
			set { SetValue(BackgroundMouseEnterProperty, value); }
		}
		private static void OnPropertyChanged_BackgroundMouseEnter(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnBackgroundMouseEnterChanged(e);
			}
		}
		/// <summary>
		/// A hover brush set while the pointer is outside the item only shows once IsMouseOver
		/// becomes true.
		/// </summary>
		protected virtual void OnBackgroundMouseEnterChanged(DependencyPropertyChangedEventArgs e) {
			Update();
		}

		public Brush ForegroundMouseEnter {
			get { return (Brush)GetValue(ForegroundMouseEnterProperty); }
			set { SetValue(ForegroundMouseEnterProperty, value); }
		}
		private static void OnPropertyChanged_ForegroundMouseEnter(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnForegroundMouseEnterChanged(e);
			}
		}
		protected virtual void OnForegroundMouseEnterChanged(DependencyPropertyChangedEventArgs e) {
			Update();
		}

		public Brush BorderBrushMouseEnter {
			get { return (Brush)GetValue(BorderBrushMouseEnterProperty); }
			set { SetValue(BorderBrushMouseEnterProperty, value); }
		}
		private static void OnPropertyChanged_BorderBrushMouseEnter(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnBorderBrushMouseEnterChanged(e);
			}
		}
		protected virtual void OnBorderBrushMouseEnterChanged(DependencyPropertyChangedEventArgs e) {
			Update();
		}

		public Brush BackgroundMouseDown {
			get { return (Brush)GetValue(BackgroundMouseDownProperty); }
			set { SetValue(BackgroundMouseDownProperty, value); }
		}
		private static void OnPropertyChanged_BackgroundMouseDown(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnBackgroundMouseDownChanged(e);
			}
		}
		/// <summary>
		/// Pressed brushes apply only while the item is hovered and the left button is down, which
		/// is checked when Update runs.
		/// </summary>
		protected virtual void OnBackgroundMouseDownChanged(DependencyPropertyChangedEventArgs e) {
			Update();
		}

		public Brush ForegroundMouseDown {
			get { return (Brush)GetValue(ForegroundMouseDownProperty); }
			set { SetValue(ForegroundMouseDownProperty, value); }
		}
		private static void OnPropertyChanged_ForegroundMouseDown(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnForegroundMouseDownChanged(e);
			}
		}
		protected virtual void OnForegroundMouseDownChanged(DependencyPropertyChangedEventArgs e) {
			Update();
		}

		public Brush BorderBrushMouseDown {
			get { return (Brush)GetValue(BorderBrushMouseDownProperty); }
			set { SetValue(BorderBrushMouseDownProperty, value); }
		}
		private static void OnPropertyChanged_BorderBrushMouseDown(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnBorderBrushMouseDownChanged(e);
			}
		}
		protected virtual void OnBorderBrushMouseDownChanged(DependencyPropertyChangedEventArgs e) {
			Update();
		}

		public Brush BackgroundSubmenuOpen {
			get { return (Brush)GetValue(BackgroundSubmenuOpenProperty); }
			set { SetValue(BackgroundSubmenuOpenProperty, value); }
		}
		private static void OnPropertyChanged_BackgroundSubmenuOpen(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnBackgroundSubmenuOpenChanged(e);
			}
		}
		/// <summary>
		/// Because submenu-open wins over every other state, these brushes show even while the item
		/// is hovered or pressed.
		/// </summary>
		protected virtual void OnBackgroundSubmenuOpenChanged(DependencyPropertyChangedEventArgs e) {
			Update();
		}

		public Brush ForegroundSubmenuOpen {
			get { return (Brush)GetValue(ForegroundSubmenuOpenProperty); }
			set { SetValue(ForegroundSubmenuOpenProperty, value); }
		}
		private static void OnPropertyChanged_ForegroundSubmenuOpen(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnForegroundSubmenuOpenChanged(e);
			}
		}
		protected virtual void OnForegroundSubmenuOpenChanged(DependencyPropertyChangedEventArgs e) {
			Update();
		}

		public Brush BorderBrushSubmenuOpen {
			get { return (Brush)GetValue(BorderBrushSubmenuOpenProperty); }
			set { SetValue(BorderBrushSubmenuOpenProperty, value); }
		}
		private static void OnPropertyChanged_BorderBrushSubmenuOpen(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MTopLeveMenuItemView) {
				((MTopLeveMenuItemView)d).OnBorderBrushSubmenuOpenChanged(e);
			}
		}
		protected virtual void OnBorderBrushSubmenuOpenChanged(DependencyPropertyChangedEventArgs e) {
			Update();
		}

		/// <summary>
		/// Opacity is set first and does not depend on the chosen state: 1 when enabled, 0.3 when
		/// disabled, so a disabled item still shows the brushes of whichever state applies. The
		/// branches are checked in priority order, and each one assigns all four visuals together
		/// so that no value from a previous state is left behind.
		/// </summary>
		protected void Update() {
			Opacity = IsEnabled ? 1d : 0.3;
			if (IsSubmenuOpen) {
				Background = BackgroundSubmenuOpen;
				Foreground = ForegroundSubmenuOpen;
				BorderBrush = BorderBrushSubmenuOpen;
				BorderThickness = BorderThickness_SubmenuOpen;
			} else if (IsMouseOver && Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed) {
				Background = BackgroundMouseDown;
				Foreground = ForegroundMouseDown;
				BorderBrush = BorderBrushMouseDown;
				BorderThickness = BorderThickness_MouseDown;
			} else if (IsMouseOver) {
				Background = BackgroundMouseEnter;
				Foreground = ForegroundMouseEnter;
				BorderBrush = BorderBrushMouseEnter;
				BorderThickness = BorderThickness_MouseEnter;
			} else {
				Background = BackgroundDefault;
				Foreground = ForegroundDefault;
				BorderBrush = BorderBrushDefault;
				BorderThickness = BorderThickness_Default;
			}
		}

		/// <summary>
		/// IsEnabled and IsMouseOver are inherited properties with no callbacks in this class, so
		/// their changes are caught here. The base call comes first to keep the framework's own
		/// change handling intact.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			if (e.Property == IsEnabledProperty) {
				Update();
			} else if (e.Property == IsMouseOverProperty) {
				Update();
			}
		}

		/// <summary>
		/// Pressing the button while hovered moves the item from the hover state to the pressed
		/// state, provided the submenu is closed. Base handling runs before the visuals are
		/// refreshed.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
			base.OnMouseLeftButtonDown(e);
			Update();
		}

		/// <summary>
		/// After release the button reads as not pressed, so Update returns to the hover state, or
		/// to submenu-open if that was set meanwhile.
		/// </summary>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e) {
			base.OnMouseLeftButtonUp(e);
			Update();
		}
	}
}
