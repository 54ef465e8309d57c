/*
 * Hosts a floating dock tree in its own top-level window, with Tree following Content.Tree through
 * a one-way binding. A Tree change detaches the old tree and registers this window and a Post
 * handler on the new one. It may also adopt the tree's stored bounds, and it shows the window only
 * while the tree has visible items. Certain Post events repeat that show-or-hide check.
 * UpdateTemplate refreshes the computed IsSingleMode and NoBorder flags and the title after tree,
 * content and visibility changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Linq.Expressions;
using System.Windows.Input;
using System.Windows.Interop;
using System.Xml.Linq;
using Draverio.Common;
using Microsoft.Win32;

namespace Draverio.Dock
{
	/// <summary>
	/// MDockAdorFloatWindow.xaml 的交互逻辑
	/// </summary>
	public partial class MDockAdorFloatWindow : MDockFloatWindow
	{
		/// <summary>
		/// These are the Win32 window-style index, the system-menu style bit and the non-client
		/// left and right button-down messages.
		/// </summary>
		private const int GWL_STYLE = -16;
		private const int WS_SYSMENU = 0x80000;
		private const int WM_NCLBUTTONDOWN = 0xA1;
		private const int WM_NCRBUTTONDOWN = 0xA4;

		private Image appicon;

		// -------------------------------------------------------------------------
		// 静态构造
		// -------------------------------------------------------------------------

		static MDockAdorFloatWindow()
		{
			// The default style is looked up under this type rather than the base window type.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(MDockAdorFloatWindow), new FrameworkPropertyMetadata(typeof(MDockAdorFloatWindow)));
		}

		// -------------------------------------------------------------------------
		// 构造/析构函数
		// -------------------------------------------------------------------------

		public MDockAdorFloatWindow() : base()
		{
			InitializeComponent();

			// The native handle exists only from SourceInitialized on, so the style edit waits for
			// that event.
			this.SourceInitialized += OnSourceInitialized;

			// The binding is OneWay, so Tree never writes back to the content. Replacing Content
			// re-evaluates the path and can run OnTreeChanged.
			BindingOperations.SetBinding(this, TreeProperty, new Binding()
			{
				Source = this,
				Path = new PropertyPath("Content.Tree"),
				Mode = BindingMode.OneWay,
			});
		}

		// ---------------------------------------------------------------------
		// 属性
		// ---------------------------------------------------------------------

        public MDockTree Tree
		{
			get { return ( MDockTree )GetValue( TreeProperty ); }
			set { SetValue( TreeProperty, value ); }
		}
		public static readonly DependencyProperty TreeProperty = DependencyProperty.Register("Tree", typeof( MDockTree ), typeof( MDockAdorFloatWindow ), new PropertyMetadata( null, new PropertyChangedCallback( OnPropertyChanged_Tree ) ) );

		private static void OnPropertyChanged_Tree( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if ( d is MDockAdorFloatWindow )
				( d as MDockAdorFloatWindow ).OnTreeChanged( e );
		}

		protected virtual void OnTreeChanged( DependencyPropertyChangedEventArgs e )
		{
			// The old tree drops its back reference and this window's Post handler, so it no
			// longer drives this window.
			if ( e.OldValue is MDockTree )
			{
				var tree = ( MDockTree )e.OldValue;
				tree.FloatWindow = null;
				tree.Post -= OnTreeReceived;
			}

			if ( e.NewValue is MDockTree )
			{
				var tree = ( MDockTree )e.NewValue;
				tree.FloatWindow = this;
				tree.Post += OnTreeReceived;
				// With IsFreezeLocation true the window keeps its current bounds. Otherwise
				// FloatPos gives Left and Top, and Rect gives Width and Height.
				if ( !IsFreezeLocation )
				{
					Left = tree.FloatPos.X;
					Top = tree.FloatPos.Y;
					Width = tree.Rect.Width;
					Height = tree.Rect.Height;
				}
			}

			UpdateTemplate();

			// The window is shown only while the tree has at least one visible item, and a null
			// Tree hides it. Exceptions from Show or Hide are caught and dropped.
			try
			{
				if ( Tree != null && Tree.VisibleCount > 0 )
				Show();
				else
				Hide();
			}
			catch ( Exception )
			{
			}
		}

        public bool IsFreezeLocation
		{
			get { return ( bool )GetValue( IsFreezeLocationProperty ); }
			set { SetValue( IsFreezeLocationProperty, value ); }
		}
		public static readonly DependencyProperty IsFreezeLocationProperty = DependencyProperty.Register("IsFreezeLocation", typeof( bool ), typeof( MDockAdorFloatWindow ), new PropertyMetadata( false, new PropertyChangedCallback( OnPropertyChanged_IsFreezeLocation ) ) );

		private static void OnPropertyChanged_IsFreezeLocation( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if ( d is MDockAdorFloatWindow )
				( d as MDockAdorFloatWindow ).OnIsFreezeLocationChanged( e );
		}

		protected virtual void OnIsFreezeLocationChanged( DependencyPropertyChangedEventArgs e )
		{
		}

        /// <summary>
        /// This is false while the window is hidden or when Tree is null; otherwise the tree's
        /// IsSingleFloat() decides. The value is computed on each read.
        /// </summary>
        public bool IsSingleMode
        {
            get
            {
                if ( IsVisible )
                {
                    return Tree?.IsSingleFloat() ?? false;
                }
                return false;
            }
        }

        /// <summary>
        /// NoBorder is true exactly when IsSingleMode is.
        /// </summary>
        public bool NoBorder
		{
			get { return IsSingleMode; }
		}

		// ---------------------------------------------------------------------
		// 传入
		// ---------------------------------------------------------------------

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The "as Image" cast yields null when the template has no PART_AppIcon or that part
			// is another element type.
			appicon = GetTemplateChild("PART_AppIcon") as Image;
		}

		private void ActiveSelf()
		{
		}

		public void UpdateTemplate()
		{
			IvProp("IsSingleMode");
			IvProp("NoBorder");
            CommandManager.InvalidateRequerySuggested();

			Title = App.Name;
		}

		private void OnSourceInitialized(object sender, EventArgs e)
		{
			SourceInitialized -= OnSourceInitialized;
			var help = new WindowInteropHelper(this);
			var hwnd = help.Handle;
			var value = Win32Helper.GetWindowLong(hwnd, GWL_STYLE);
			// Clearing WS_SYSMENU removes the native window menu and caption buttons while keeping
			// all other style bits.
			value &= ~WS_SYSMENU;
			Win32Helper.SetWindowLong(hwnd, GWL_STYLE, value);
		}

		protected override IntPtr FilterMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			switch (msg)
			{
				// Non-client left or right clicks call ActiveSelf, and the message then still goes
				// to the base filter.
				case WM_NCLBUTTONDOWN:
				case WM_NCRBUTTONDOWN:
					ActiveSelf();
					break;
				default:
					break;
			}

			return base.FilterMessage(hwnd, msg, wParam, lParam, ref handled);
		}



		protected override void OnContentChanged(Object oldContent, Object newContent)
		{
			base.OnContentChanged(oldContent, newContent);

			// A null new content skips the refresh.
			if (newContent != null)
			{
				UpdateTemplate();
			}
		}

		private void OnTreeReceived(object sender, MDockEventArgs e)
		{
			if (Tree != null && Tree == e.Tree)
			{
				// Events from other trees and events of other kinds are ignored.
				if (e.E == Enum_MDockEvent.AsReplacementAfterRemoveOnly
					|| e.E == Enum_MDockEvent.AsReplacementAfterRemoveTab
					|| (e.E == Enum_MDockEvent.PropChanged && e.PropName.Equals("VisibleCount")))
				{
					UpdateTemplate();

					try
					{
						if (Tree.VisibleCount > 0)
							this.Show();
						else
							this.Hide();
					}
					catch (Exception)
					{
					}
				}
			}
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			// IsSingleMode reads IsVisible, so a visibility change refreshes the computed flags.
			if (e.Property == IsVisibleProperty)
			{
				UpdateTemplate();
			}
		}

		protected virtual void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Close does not close the window; it sets Tree.IsVisibleAll to false, and with no
			// Tree it does nothing.
			if (e.Command == SystemCommands.CloseWindowCommand)
			{
				if (Tree != null)
				Tree.IsVisibleAll = false;
			}
			if (e.Command == SystemCommands.MaximizeWindowCommand)
			SystemCommands.MaximizeWindow(this);
			if (e.Command == SystemCommands.RestoreWindowCommand)
			SystemCommands.RestoreWindow(this);
		}

		protected virtual void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}
	}
}
