/*
 * Hosts a tab's content view in its own top-level window and keeps it tied to the application. The
 * constructor binds the view to its core object, adds a binding for every App.MC command to the
 * window, registers the view in App's matching view collection, sets it as the window content and
 * subscribes to the window events. Dispose undoes each of these steps. While IsActive is true,
 * closing the window only hides it; a real close makes the parent MainTab remove this instance.
 * After loading, a message hook passes the start, progress and end of a window move to the main
 * window's MainTab as drop calls, together with the cursor point and the core.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Printers;
using Draverio.Common.CAD;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Editors;
using Draverio.Common.UDVs.Executes;
using Draverio.Common.MotionControls;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.MotionControls.LadderAxis;
using Draverio.Common.MotionControls.CNCs;
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.Programs.GXWorks3;
using Draverio.View.CodeSys;
using Draverio.View.GXWorks3;
using Draverio.View.Programs.Ladders;
using Draverio.View.Programs.FuncBlocks;
using Draverio.View.Programs.STs;
using Draverio.View.Programs.Modbuses;
using Draverio.View.Mains.ValLists;
using Draverio.View.CodeSys.Libraries;
using Draverio.View.Mains.Printers;
using Draverio.View.GCode;
using Draverio.View.UDVs.Editors;
using Draverio.View.UDVs.Executors;
using Draverio.View.MotionControls.Axis;
using Draverio.View.MotionControls.CNCs;
using Draverio.View.MotionControls.Configs;
using Draverio.View.MotionControls.EtherCats.Slaves;


namespace Draverio.View.Mains.MainTabs
{
	public class MainTabFloating : IDisposable
	{
		/// <summary>
		/// WM_ENTERSIZEMOVE
		/// </summary>
		protected const int WM_ENTERSIZEMOVE = 0x231;

		/// <summary>
		/// WM_EXITSIZEMOVE
		/// </summary>
		protected const int WM_EXITSIZEMOVE = 0x232;

		/// <summary>
		/// WM_MOVING
		/// </summary>
		protected const int WM_MOVING = 0x00000216;

		/// <summary>
		/// Set in OnWindowLoaded and cleared in OnWindowUnloaded, so it is null before the window
		/// loads and after it unloads.
		/// </summary>
		protected HwndSource			hwndsrc;

		protected System.Windows.Interop.HwndSourceHook	hwndsrchook;


		/// <summary>
		/// Told in OnWindowClosed to remove this instance; null after Dispose, so a later Closed
		/// event reaches no one.
		/// </summary>
		private MainTab						parent;

		/// <summary>
		/// The model object shown by the view. Its ToString() becomes the window title, and it is
		/// passed along with every drop call.
		/// </summary>
		private object						core;

		private FrameworkElement			view;

		private Window						window;
		


		/// <summary>
		/// Read by OnWindowClosing to decide whether a close request becomes a hide.
		/// </summary>
		private bool						isactive;


		/// <summary>
		/// When _window is not null, _core must not be null, because core.ToString() is called to
		/// set the title.
		/// </summary>
		public MainTabFloating( MainTab _parent, object _core, FrameworkElement _view, Window _window )
		{
			this.parent = _parent;
			this.core = _core;
			this.view = _view;
			this.window = _window;
			isactive = true;

			Binding( core );
			CommandBindings();
			CommonCollectionAdd();

			if( window != null )
			{
				window.Title = core.ToString();
				window.Content = view;

				window.Loaded += OnWindowLoaded;
				window.Unloaded += OnWindowUnloaded;
				window.Closing += OnWindowClosing;
				window.Closed += OnWindowClosed;
			}
		}

		/// <summary>
		/// Binding(null) and CommonCollectionRemove need view, so they run before the fields are
		/// cleared. The window itself is not closed here.
		/// </summary>
		public void Dispose()
		{
			CommonCollectionRemove();
			Binding( null );
			CommandBindingsClear();
			if( window != null )
			{
				window.Content = null;
				window.Loaded -= OnWindowLoaded;
				window.Unloaded -= OnWindowUnloaded;
				window.Closing -= OnWindowClosing;
				window.Closed -= OnWindowClosed;
			}

			this.parent = null;
			this.core = null;
			this.view = null;
			this.window = null;
			this.isactive = false;
		}



		public MainTab		Parent
		{
			get { return parent; }
		}

		public object		Core
		{
			get { return core; }
		}

		public FrameworkElement		View
		{
			get { return view; }
		}

		public Window		Window
		{
			get { return window; }
		}

		public bool			IsActive
		{
			get { return isactive; }
			set { isactive = value; }
		}




		/// <summary>
		/// The first matching branch wins, so a view that matches several types joins only the
		/// earliest listed collection. A view that matches none is registered nowhere.
		/// </summary>
		protected void CommonCollectionAdd()
		{
			if( view is PouView )
			{
				App.PV.Add( (PouView)view );
			}
			else if( view is GXW3LadView )
			{
				App.GXW3LV.Add( (GXW3LadView)view );
			}
			else if( view is LadView )
			{
				App.LV.Add( (LadView)view );
			}
			else if( view is FuncBlockEditor )
			{
				App.FV.Add( (FuncBlockEditor)view );
			}
			else if( view is IStView2 )
			{
				App.STV.Add( (IStView2)view );
			}
			else if( view is ISTBIndepView )
			{
				App.STBV.Add( (ISTBIndepView)view );
			}
			else if( view is IModbusView )
			{
				App.MV.Add( (IModbusView)view );
			}
			else if( view is ISDOModbusView )
			{
				App.SDO_MV.Add( (ISDOModbusView)view );
			}
			else if( view is IPouView )
			{
				App.PV.Add( (IPouView)view );
			}
			else if( view is ICsLibraryManagerView )
			{
				App.CsLMV.Add( (ICsLibraryManagerView)view );
			}
			else if( view is ICADEditor )
			{
				App.CADEditor.Add( (ICADEditor)view );
			}
			else if( view is IUDVEditor )
			{
				App.UDVEditor.Add( (IUDVEditor)view );
			}
			else if( view is IUDVExecutor )
			{
				App.UDVExec.Add( (IUDVExecutor)view );
			}
			else if( view is IGCodeTextEditor )
			{
				App.GCV.Add( (IGCodeTextEditor)view );
			}
		}

		/// <summary>
		/// Mirrors CommonCollectionAdd branch for branch, so a view leaves the same collection it
		/// joined. Keep the two methods in step.
		/// </summary>
		protected void CommonCollectionRemove()
		{
			if( view is PouView )
			{
				App.PV.Remove( (PouView)view );
			}
			else if( view is GXW3LadView )
			{
				App.GXW3LV.Remove( (GXW3LadView)view );
			}
			else if( view is LadView )
			{
				App.LV.Remove( (LadView)view );
			}
			else if( view is FuncBlockEditor )
			{
				App.FV.Remove( (FuncBlockEditor)view );
			}
			else if( view is IStView2 )
			{
				App.STV.Remove( (IStView2)view );
			}
			else if( view is ISTBIndepView )
			{
				App.STBV.Remove( (ISTBIndepView)view );
			}
			else if( view is IModbusView )
			{
				App.MV.Remove( (IModbusView)view );
			}
			else if( view is ISDOModbusView )
			{
				App.SDO_MV.Remove( (ISDOModbusView)view );
			}
			else if( view is IPouView )
			{
				App.PV.Remove( (IPouView)view );
			}
			else if( view is ICsLibraryManagerView )
			{
				App.CsLMV.Remove( (ICsLibraryManagerView)view );
			}
			else if( view is ICADEditor )
			{
				App.CADEditor.Remove( (ICADEditor)view );
			}
			else if( view is IUDVEditor )
			{
				App.UDVEditor.Remove( (IUDVEditor)view );
			}
			else if( view is IUDVExecutor )
			{
				App.UDVExec.Remove( (IUDVExecutor)view );
			}
			else if( view is IGCodeTextEditor )
			{
				App.GCV.Remove( (IGCodeTextEditor)view );
			}
		}

		/// <summary>
		/// Passing null clears the view's core. Because of the as-casts, an object of the wrong
		/// type also clears it instead of throwing.
		/// </summary>
		protected void Binding( object obj )
		{
			// The ladder branches find the project entry whose Lad is the same reference as obj;
			// the result is null when there is no project or no match.
			if( view is PouView )
			{
				( (PouView)view ).Core = ( obj as ILad )?.Pou;
			}
			else if( view is GXW3LadView )
			{
				( (GXW3LadView)view ).Core = obj is ILad
					? (GXW3LadCore)App.MC.GXW3Pro?.Lads?.FirstOrDefault( ( _gxwlad ) => _gxwlad.Lad == obj as ILad )
					: null;
			}
			else if( view is LadView )
			{
				// Under the Siemens style the ladder's S7 core takes the view's edit commands, as in MainTab.
				( (LadView)view ).S7Lad = App.MC.S7Pro?.Lads?.FirstOrDefault( ( _s7lad ) => _s7lad.Lad == obj as ILad );
				( (LadView)view ).Lad = obj as ILad;
			}
			else if( view is FuncBlockEditor )
			{
				( (FuncBlockEditor)view ).Fbk = obj as IFuncBlock;
			}
			else if( view is STBIndepView )
			{
				( (STBIndepView)view ).Core = obj as ISTB;
			}
			else if( view is ModbusView )
			{
				( (ModbusView)view ).Core = obj as IModbusSystem;
			}
			else if( view is ValPathWindow )
			{
				( (ValPathWindow)view ).Core = obj as IValPathSystem;
			}
			else if( view is PrinterPreview )
			{
				( (PrinterPreview)view ).Document = ( obj as IPrinterPreviewTabItem )?.Document;
			}
			else if( view is CsLibraryManagerView )
			{
				( (CsLibraryManagerView)view ).LibraryManager = obj as ICsLibraryManager;
			}
			else if( view is GCodeTextEditor )
			{
				( (GCodeTextEditor)view ).Core = ( obj as IGFile )?.Core;
			}
			else if( view is UDVEditor )
			{
				( (UDVEditor)view ).Core = obj as IUDVScreen;
			}
			else if( view is UDVExecutor )
			{
				( (UDVExecutor)view ).Core = obj as IUDVExecutionCore;
			}
			else if( view is MCAxisView )
			{
				( (MCAxisView)view ).Core = obj as ILadderAxis;
			}
			else if( view is CNCConfigView )
			{
				( (CNCConfigView)view ).Core = obj as ICNCConfig;
			}
			else if( view is MCHardwareConfigView )
			{
				( (MCHardwareConfigView)view ).Core = obj as IHardwareConfig;
			}
			else if( view is EtherCatSlaveView )
			{
				( (EtherCatSlaveView)view ).Core = obj as IEtherCatSlave;
			}
		}

		/// <summary>
		/// Each command from App.MC gets a binding that routes both the can-execute check and the
		/// execution back to App.MC. Without a window, nothing is bound.
		/// </summary>
		protected void CommandBindings()
		{
			if( window == null )
			{
				return;
			}
			foreach( IMCommand cmd in App.MC.GetCommands() )
			{
				CommandBinding binding = new CommandBinding( cmd, CommandBinding_Executed, CommandBinding_CanExecute );
				window.CommandBindings.Add( binding );
			}
		}

		/// <summary>
		/// Clears every binding on the window, not only those added by CommandBindings.
		/// </summary>
		protected void CommandBindingsClear()
		{
			if( window == null )
			{
				return;
			}
			window.CommandBindings.Clear();
		}



		/// <summary>
		/// A ladder view is made App.LV's active item before the window appears. Errors from Show,
		/// such as an invalid operation, are ignored.
		/// </summary>
		public void Show()
		{
			IsActive = true;

			if( View is LadView )
			{
				App.LV.ActivedItem = (LadView)View;
			}

			try
			{
				Window.Show();
			} catch( Exception )
			{
				/*	無効な操作などの例外は無視	*/
			}
		}

		/// <summary>
		/// Leaves IsActive true, so a later close request on the window still only hides it.
		/// </summary>
		public void Hide()
		{
			IsActive = true;

			try
			{
				Window.Hide();
			} catch( Exception )
			{
				/*	無効な操作などの例外は無視	*/
			}
		}


		/// <summary>
		/// IsActive must be false before Close so that OnWindowClosing lets the close go ahead,
		/// which then leads to OnWindowClosed.
		/// </summary>
		public void Close()
		{
			IsActive = false;
			try
			{
				Window.Close();
			} catch( Exception )
			{
				/*	無効な操作などの例外は無視	*/
			}
		}


	

		
		/// <summary>
		/// The HwndSource exists only once the window has a handle, so the hook is added here
		/// rather than in the constructor.
		/// </summary>
		private void OnWindowLoaded( object sender, RoutedEventArgs e )
		{
			hwndsrc = PresentationSource.FromDependencyObject( window ) as HwndSource;
			hwndsrchook = new System.Windows.Interop.HwndSourceHook( FilterMessage );
			hwndsrc.AddHook( hwndsrchook );
		}

		/// <summary>
		/// Removes the hook before disposing the source, and nulls the field so a repeated Unloaded
		/// does nothing.
		/// </summary>
		private void OnWindowUnloaded( object sender, RoutedEventArgs e )
		{
			if( hwndsrc != null )
			{
				hwndsrc.RemoveHook( hwndsrchook );
				hwndsrc.Dispose();
				hwndsrc = null;
			}
		}

		/// <summary>
		/// Cancels the close and hides the window instead, keeping the window and view for a later
		/// Show.
		/// </summary>
		private void OnWindowClosing( object sender, System.ComponentModel.CancelEventArgs e )
		{
			if( isactive )
			{
				e.Cancel = true;
				window.Hide();
			}
		}

		/// <summary>
		/// Only a close that was not cancelled gets here.
		/// </summary>
		private void OnWindowClosed( object sender, EventArgs e )
		{
			parent?.Floating_Remove( this );
		}


		private void CommandBinding_CanExecute( object sender, CanExecuteRoutedEventArgs e )
		{
			e.CanExecute = App.MC.CanExecute( e.Command );
		}


		private void CommandBinding_Executed( object sender, ExecutedRoutedEventArgs e )
		{
			App.MC.Execute( e.Command );
		}


		/// <summary>
		/// handled is always left false and zero is returned, so Windows still processes every
		/// message normally; the hook only observes.
		/// </summary>
		protected virtual IntPtr FilterMessage( IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled )
		{
			handled = false;

			switch( msg )
			{
			// Sent when a move or resize of the window begins.
			case WM_ENTERSIZEMOVE:
				( (MainTab)App.MW.MainTab )?.Drop_Begin();
				break;

			case WM_MOVING:
				/*	ドラッグ移動中	*/
				MainTab m = (MainTab)App.MW.MainTab;
				// Taken from the cursor rather than the window position. The point is read even
				// when no MainTab is found.
				Point pt = window.GetMouseWorldPointFromApi();
				if( m == null )
				{
					break;
				}
				else
				{
					// Called for every WM_MOVING message, so it runs repeatedly during a drag.
					m.Drop_Update( pt, core );
				}
				break;

			case WM_EXITSIZEMOVE:	/*	ドラッグ移動終了	*/
				MainTab m1 = (MainTab)App.MW.MainTab;
				// Uses the cursor position at the moment the move or resize ends.
				Point pt1 = window.GetMouseWorldPointFromApi();
				if( m1 == null )
				{
					break;
				}
				else
				{
					// Receives the same core as Drop_Update, letting the MainTab act on the final
					// drop position.
					m1.Drop_End( pt1, core );
				}
				break;
			}

			return IntPtr.Zero;
		}
	}
}
