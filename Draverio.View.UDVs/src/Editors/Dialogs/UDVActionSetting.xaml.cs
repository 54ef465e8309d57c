/*
 * A WPF user control that edits one UDV action. The user picks an action kind, and the control
 * shows only the panels for that kind; GetAction builds a new action object from the current
 * selections, and SetAction loads an existing action back into them. Every setting is a dependency
 * property whose static change callback forwards to a virtual On...Changed method, so visibility
 * and dependent lists follow whatever property was just assigned. Selecting the plugin-command
 * kind refreshes the module list from the application's plugin registry, and selecting a module
 * rebuilds its command list, so those assignments must happen in that order. Window and screen
 * choices are reloaded each time the control becomes visible.
 */
using Draverio.Common;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UDVs.Plugins;
using Draverio.UDVs.Interfaces;
using Draverio.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
	public partial class UDVActionSetting : UserControl
	{
		public UDVActionSetting()
		{
			// Default metadata values raise no change callbacks, so after construction ActionType
			// and the other selections are null and no panel visibility has been set by this class
			// until something is assigned.
			InitializeComponent();
		}

		#region action

		#region ActionTypeList

		/// <summary>
		/// The default list holds one UDVActionType per Enum_UDVActionType value, in order of the
		/// enum's underlying values; as a metadata default, this one array is shared by every
		/// instance that never replaces it.
		/// </summary>
		public static readonly DependencyProperty ActionTypeListProperty =
			DependencyProperty.Register( nameof( ActionTypeList ), typeof( IList<UDVActionType> ), typeof( UDVActionSetting ),
				new PropertyMetadata( Enum.GetValues( typeof( Enum_UDVActionType ) ).Cast<Enum_UDVActionType>().Select( e => new UDVActionType( e ) ).ToArray(),
					OnPropertyChanged_ActionTypeList ) );

		public IList<UDVActionType> ActionTypeList
		{
			get { return (IList<UDVActionType>)GetValue( ActionTypeListProperty ); }
			set { SetValue( ActionTypeListProperty, value ); }
		}

		/// <summary>
		/// ActionTypeList 変更通知
		/// </summary>
		private static void OnPropertyChanged_ActionTypeList( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if(d is UDVActionSetting sender)
				sender.OnActionTypeListChanged( e );
		}

		/// <summary>
		/// Replacing the list selects its first item, or null when the new list is empty; the list
		/// must not be null, since FirstOrDefault is called on it directly.
		/// </summary>
		protected virtual void OnActionTypeListChanged( DependencyPropertyChangedEventArgs e )
		{
			ActionType = ActionTypeList.FirstOrDefault();
		}

		#endregion

		#region ActionType

		public static readonly DependencyProperty ActionTypeProperty =
			DependencyProperty.Register( nameof( ActionType ), typeof( UDVActionType ), typeof( UDVActionSetting ),
				new PropertyMetadata( null, OnPropertyChanged_ActionType ) );

		public UDVActionType ActionType
		{
			get { return (UDVActionType)GetValue( ActionTypeProperty ); }
			set { SetValue( ActionTypeProperty, value ); }
		}

		/// <summary>
		/// ActionType 変更通知
		/// </summary>
		private static void OnPropertyChanged_ActionType( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if(d is UDVActionSetting sender)
				sender.OnActionTypeChanged( e );
		}

		/// <summary>
		/// Each panel is tied to one kind, except SP_SetValue, which both SetValue and SetValueSp
		/// show, with SP_SetValueSp added only for the latter; a null ActionType collapses all six
		/// panels and the getter editor.
		/// </summary>
		protected virtual void OnActionTypeChanged( DependencyPropertyChangedEventArgs e )
		{
			SP_ActionSp.Visibility = ActionType?.E == Enum_UDVActionType.ActionSp ? Visibility.Visible : Visibility.Collapsed;
			SP_SetValue.Visibility = ActionType?.E == Enum_UDVActionType.SetValue || ActionType?.E == Enum_UDVActionType.SetValueSp ? Visibility.Visible : Visibility.Collapsed;
			SP_SetValueSp.Visibility = ActionType?.E == Enum_UDVActionType.SetValueSp ? Visibility.Visible : Visibility.Collapsed;
			SP_Script.Visibility = ActionType?.E == Enum_UDVActionType.Script ? Visibility.Visible : Visibility.Collapsed;
			SP_PluginModule.Visibility = ActionType?.E == Enum_UDVActionType.PluginCommand ? Visibility.Visible : Visibility.Collapsed;
			SP_PluginCommand.Visibility = ActionType?.E == Enum_UDVActionType.PluginCommand ? Visibility.Visible : Visibility.Collapsed;

			ShowOrHideSetValueGetter();

			// The module list is rebuilt every time this kind becomes selected, which is what lets
			// SetAction find a module right after assigning ActionType.
			if(ActionType?.E == Enum_UDVActionType.PluginCommand)
			{
				UpdatePluginModuleList();
			}
		}

		#endregion

		#region ActionSpTypeList

		/// <summary>
		/// As with the action kinds, the default is one wrapper per Enum_UDVActionSp value, shared
		/// by all instances until a list is assigned.
		/// </summary>
		public static readonly DependencyProperty ActionSpTypeListProperty =
			DependencyProperty.Register( nameof( ActionSpTypeList ), typeof( IList<UDVActionSpType> ), typeof( UDVActionSetting ),
				new PropertyMetadata(
					Enum.GetValues( typeof( Enum_UDVActionSp ) ).Cast<Enum_UDVActionSp>().Select( e => new UDVActionSpType( e ) ).ToArray(),
					OnPropertyChanged_ActionSpTypeList ) );

		public IList<UDVActionSpType> ActionSpTypeList
		{
			get { return (IList<UDVActionSpType>)GetValue( ActionSpTypeListProperty ); }
			set { SetValue( ActionSpTypeListProperty, value ); }
		}

		/// <summary>
		/// ActionSpTypeList 変更通知
		/// </summary>
		private static void OnPropertyChanged_ActionSpTypeList( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if(d is UDVActionSetting sender)
				sender.OnActionSpTypeListChanged( e );
		}

		protected virtual void OnActionSpTypeListChanged( DependencyPropertyChangedEventArgs e )
		{
			// An empty replacement list leaves ActionSpType null, which collapses both the window
			// and screen pickers.
			ActionSpType = ActionSpTypeList.FirstOrDefault();
		}

		#endregion

		#region ActionSpType

		public static readonly DependencyProperty ActionSpTypeProperty =
			DependencyProperty.Register( nameof( ActionSpType ), typeof( UDVActionSpType ), typeof( UDVActionSetting ),
				new PropertyMetadata( null, OnPropertyChanged_ActionSpType ) );

		public UDVActionSpType ActionSpType
		{
			get { return (UDVActionSpType)GetValue( ActionSpTypeProperty ); }
			set { SetValue( ActionSpTypeProperty, value ); }
		}

		/// <summary>
		/// ActionSpType 変更通知
		/// </summary>
		private static void OnPropertyChanged_ActionSpType( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if(d is UDVActionSetting sender)
				sender.OnActionSpTypeChanged( e );
		}

		/// <summary>
		/// CloseWindow shows the window picker and ShowScreen shows the screen picker;
		/// other kinds show neither.
		/// </summary>
		protected virtual void OnActionSpTypeChanged( DependencyPropertyChangedEventArgs e )
		{
			SP_Window.Visibility = ActionSpType?.E == Enum_UDVActionSp.CloseWindow ? Visibility.Visible : Visibility.Collapsed;
			SP_Screen.Visibility = ActionSpType?.E == Enum_UDVActionSp.ShowScreen ? Visibility.Visible : Visibility.Collapsed;
		}

		#endregion

		#endregion

		#region setValue

		#region SetValueSpTypeList 取得関係

		/// <summary>
		/// SetValueSpTypeList 依存関係プロパティ
		/// </summary>
		public static readonly DependencyProperty SetValueSpTypeListProperty =
			DependencyProperty.Register( nameof( SetValueSpTypeList ), typeof( IList<UDVSetValueSpType> ), typeof( UDVActionSetting ),
			new PropertyMetadata( Enum.GetValues( typeof( Enum_UDVSetValueSp ) ).Cast<Enum_UDVSetValueSp>().
									Select( (e) => new UDVSetValueSpType( e ) ).ToArray(),
									OnPropertyChanged_SetValueSpTypeList ) );

		public IList<UDVSetValueSpType> SetValueSpTypeList
		{
			get { return (IList<UDVSetValueSpType>)GetValue( SetValueSpTypeListProperty ); }
			set { SetValue( SetValueSpTypeListProperty, value ); }
		}

		/// <summary>
		/// SetValueSpTypeList 変更通知
		/// </summary>
		private static void OnPropertyChanged_SetValueSpTypeList( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if(d is UDVActionSetting sender)
				sender.OnSetValueSpTypeListChanged( e );
		}

		/// <summary>
		/// SetValueSpTypeList 変更通知
		/// </summary>
		protected virtual void OnSetValueSpTypeListChanged( DependencyPropertyChangedEventArgs e )
		{
			// An empty list leaves SetValueSpType null, which ShowOrHideSetValueGetter treats as
			// an operation with no getter.
			SetValueSpType = SetValueSpTypeList.FirstOrDefault();
		}

		#endregion

		#region SetValueSpType

		/// <summary>
		/// SetValueSpType 依存関係プロパティ
		/// </summary>
		public static readonly DependencyProperty SetValueSpTypeProperty =
			DependencyProperty.Register( nameof( SetValueSpType ), typeof( UDVSetValueSpType ), typeof( UDVActionSetting ),
			new PropertyMetadata( null, OnPropertyChanged_SetValueSpType ) );

		public UDVSetValueSpType SetValueSpType
		{
			get { return (UDVSetValueSpType)GetValue( SetValueSpTypeProperty ); }
			set { SetValue( SetValueSpTypeProperty, value ); }
		}

		/// <summary>
		/// SetValueSpType 変更通知
		/// </summary>
		private static void OnPropertyChanged_SetValueSpType( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if(d is UDVActionSetting sender)
				sender.OnSetValueSpTypeChanged( e );
		}

		/// <summary>
		/// SetValueSpType 変更通知
		/// </summary>
		protected virtual void OnSetValueSpTypeChanged( DependencyPropertyChangedEventArgs e )
		{
			// The getter editor depends on both ActionType and SetValueSpType, so it is recomputed
			// from both change callbacks.
			ShowOrHideSetValueGetter();
		}

		#endregion

		#endregion

		#region window, screen

		#region WindowList

		/// <summary>
		/// The default empty list is replaced with fresh copies whenever the control becomes
		/// visible; see OnPropertyChanged.
		/// </summary>
		public static readonly DependencyProperty WindowListProperty =
			DependencyProperty.Register( nameof( WindowList ), typeof( IList<IUDVWindow> ), typeof( UDVActionSetting ),
				new PropertyMetadata( new List<IUDVWindow>(), OnPropertyChanged_WindowList ) );

		public IList<IUDVWindow> WindowList
		{
			get { return (IList<IUDVWindow>)GetValue( WindowListProperty ); }
			set { SetValue( WindowListProperty, value ); }
		}

		/// <summary>
		/// WindowList 変更通知
		/// </summary>
		private static void OnPropertyChanged_WindowList( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if(d is UDVActionSetting sender)
				sender.OnWindowListChanged( e );
		}

		/// <summary>
		/// Does nothing here; a derived control can override it to react to a new window list.
		/// </summary>
		protected virtual void OnWindowListChanged( DependencyPropertyChangedEventArgs e )
		{
		}

		#endregion

		#region Window

		public static readonly DependencyProperty WindowProperty =
			DependencyProperty.Register( nameof( Window ), typeof( IUDVWindow ), typeof( UDVActionSetting ),
				new PropertyMetadata( null, OnPropertyChanged_Window ) );

		public IUDVWindow Window
		{
			get { return (IUDVWindow)GetValue( WindowProperty ); }
			set { SetValue( WindowProperty, value ); }
		}

		/// <summary>
		/// Window 変更通知
		/// </summary>
		private static void OnPropertyChanged_Window( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if(d is UDVActionSetting sender)
				sender.OnWindowChanged( e );
		}

		protected virtual void OnWindowChanged( DependencyPropertyChangedEventArgs e )
		{
		}

		#endregion

		#region ScreenList

		public static readonly DependencyProperty ScreenListProperty =
			DependencyProperty.Register( nameof( ScreenList ), typeof( IList<IUDVScreen> ), typeof( UDVActionSetting ),
				new PropertyMetadata( new List<IUDVScreen>(), OnPropertyChanged_ScreenList ) );

		public IList<IUDVScreen> ScreenList
		{
			get { return (IList<IUDVScreen>)GetValue( ScreenListProperty ); }
			set { SetValue( ScreenListProperty, value ); }
		}

		/// <summary>
		/// ScreenList 変更通知
		/// </summary>
		private static void OnPropertyChanged_ScreenList( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if(d is UDVActionSetting sender)
				sender.OnScreenListChanged( e );
		}

		protected virtual void OnScreenListChanged( DependencyPropertyChangedEventArgs e )
		{
		}

		#endregion

		#region Screen

		public static readonly DependencyProperty ScreenProperty =
			DependencyProperty.Register( nameof( Screen ), typeof( IUDVScreen ), typeof( UDVActionSetting ),
				new PropertyMetadata( null, OnPropertyChanged_Screen ) );

		public IUDVScreen Screen
		{
			get { return (IUDVScreen)GetValue( ScreenProperty ); }
			set { SetValue( ScreenProperty, value ); }
		}

		/// <summary>
		/// Screen 変更通知
		/// </summary>
		private static void OnPropertyChanged_Screen( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if(d is UDVActionSetting sender)
				sender.OnScreenChanged( e );
		}

		protected virtual void OnScreenChanged( DependencyPropertyChangedEventArgs e )
		{
		}

		#endregion


		#endregion

		#region plugin

		/// <summary>
		/// PluginModuleList 依存関係プロパティ
		/// </summary>
		public static readonly DependencyProperty PluginModuleListProperty =
			DependencyProperty.Register( nameof( PluginModuleList ), typeof( IList<UDVPluginModule> ), typeof( UDVActionSetting ),
			new PropertyMetadata( new List<UDVPluginModule>(), OnPropertyChanged_PluginModuleList ) );

		public IList<UDVPluginModule> PluginModuleList
		{
			get { return (IList<UDVPluginModule>)GetValue( PluginModuleListProperty ); }
			set { SetValue( PluginModuleListProperty, value ); }
		}

		/// <summary>
		/// PluginModuleList 変更通知
		/// </summary>
		private static void OnPropertyChanged_PluginModuleList( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if(d is UDVActionSetting sender)
				sender.OnPluginModuleListChanged( e );
		}

		protected virtual void OnPluginModuleListChanged( DependencyPropertyChangedEventArgs e )
		{
		}

		#region PluginModule

		/// <summary>
		/// PluginModule 依存関係プロパティ
		/// </summary>
		public static readonly DependencyProperty PluginModuleProperty =
			DependencyProperty.Register( nameof( PluginModule ), typeof( UDVPluginModule ), typeof( UDVActionSetting ),
			new PropertyMetadata( null, OnPropertyChanged_PluginModule ) );

		public UDVPluginModule PluginModule
		{
			get { return (UDVPluginModule)GetValue( PluginModuleProperty ); }
			set { SetValue( PluginModuleProperty, value ); }
		}

		/// <summary>
		/// PluginModule 変更通知
		/// </summary>
		private static void OnPropertyChanged_PluginModule( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if(d is UDVActionSetting sender)
				sender.OnPluginModuleChanged( e );
		}

		protected virtual void OnPluginModuleChanged( DependencyPropertyChangedEventArgs e )
		{
			// Keeps only the objects the selected module's plugin exposes that implement
			// IPluginCommand, each wrapped in a UDVPluginCommand; a null anywhere along the module
			// chain yields an empty list instead of null, so PluginCommandList is never null after
			// this runs.
			PluginCommandList = PluginModule?.Module?.ExternalPlugin?.GetObjects()?
											.Where( _object => _object is IPluginCommand )?.Cast<IPluginCommand>()?.
											Select( _command => new UDVPluginCommand( _command ) )?.ToList() ??
											new List<UDVPluginCommand>();
		}

		#endregion

		#region PluginCommandList

		/// <summary>
		/// PluginCommandList 依存関係プロパティ
		/// </summary>
		public static readonly DependencyProperty PluginCommandListProperty =
			DependencyProperty.Register( nameof( PluginCommandList ), typeof( IList<UDVPluginCommand> ), typeof( UDVActionSetting ),
			new PropertyMetadata( new List<UDVPluginCommand>(), OnPropertyChanged_PluginCommandList ) );

		public IList<UDVPluginCommand> PluginCommandList
		{
			get { return (IList<UDVPluginCommand>)GetValue( PluginCommandListProperty ); }
			set { SetValue( PluginCommandListProperty, value ); }
		}

		/// <summary>
		/// PluginCommandList 変更通知
		/// </summary>
		private static void OnPropertyChanged_PluginCommandList( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if(d is UDVActionSetting sender)
				sender.OnPluginCommandListChanged( e );
		}

		protected virtual void OnPluginCommandListChanged( DependencyPropertyChangedEventArgs e )
		{
		}

		#endregion

		#region PluginCommand

		/// <summary>
		/// PluginCommand 依存関係プロパティ
		/// </summary>
		public static readonly DependencyProperty PluginCommandProperty =
			DependencyProperty.Register( nameof( PluginCommand ), typeof( UDVPluginCommand ), typeof( UDVActionSetting ),
			new PropertyMetadata( null, OnPropertyChanged_PluginCommand ) );

		public UDVPluginCommand PluginCommand
		{
			get { return (UDVPluginCommand)GetValue( PluginCommandProperty ); }
			set { SetValue( PluginCommandProperty, value ); }
		}

		/// <summary>
		/// PluginCommand 変更通知
		/// </summary>
		private static void OnPropertyChanged_PluginCommand( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if(d is UDVActionSetting sender)
				sender.OnPluginCommandChanged( e );
		}

		protected virtual void OnPluginCommandChanged( DependencyPropertyChangedEventArgs e )
		{
		}

		#endregion


		#endregion

		#region Script

		/// <summary>
		/// Defaults to an empty string rather than null, so GetAction for a script with nothing
		/// entered yields an empty ScriptName.
		/// </summary>
		public static readonly DependencyProperty ScriptNameProperty =
			DependencyProperty.Register( nameof( ScriptName ), typeof( string ), typeof( UDVActionSetting ),
				new PropertyMetadata( string.Empty, OnPropertyChanged_ScriptName ) );

		public string ScriptName
		{
			get { return (string)GetValue( ScriptNameProperty ); }
			set { SetValue( ScriptNameProperty, value ); }
		}

		/// <summary>
		/// ScriptName 変更通知
		/// </summary>
		private static void OnPropertyChanged_ScriptName( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if(d is UDVActionSetting sender)
				sender.OnScriptNameChanged( e );
		}

		protected virtual void OnScriptNameChanged( DependencyPropertyChangedEventArgs e )
		{
		}

		#endregion

		/// <summary>
		/// For SetValue the getter editor is always shown under a fixed resource header; for
		/// SetValueSp it is shown only if the selected operation reports UsedGetter, with the
		/// operation's GetterName as header; a null operation collapses it and clears the header,
		/// and any other kind collapses it but leaves the header as it was.
		/// </summary>
		protected void ShowOrHideSetValueGetter()
		{
			switch(ActionType?.E)
			{
				case Enum_UDVActionType.SetValue:
					EP_Getter.Visibility = Visibility.Visible;
					EP_Getter.Header = Draverio.Common.Properties.Resources.UDVAction_Getter;
					break;

				case Enum_UDVActionType.SetValueSp:
					EP_Getter.Visibility = ( SetValueSpType?.UsedGetter ?? false ) ? Visibility.Visible : Visibility.Collapsed;
					EP_Getter.Header = SetValueSpType?.GetterName ?? string.Empty;
					break;

				default:
					EP_Getter.Visibility = Visibility.Collapsed;
					break;
			}
		}

		protected void UpdatePluginModuleList()
		{
			// Wraps each module from the application's plugin registry in a new UDVPluginModule,
			// so the list holds new wrapper objects after each call.
			PluginModuleList = Draverio.Common.App.MC.Plugins.GetModules().
												Select( _module => new UDVPluginModule( _module ) ).ToList();
		}

		/// <summary>
		/// Assignment order matters: ActionType is set first so its callback fixes panel visibility
		/// and, for plugin commands, fills the module list that later lookups search; an action of
		/// none of the four handled interfaces changes nothing.
		/// </summary>
		public void SetAction( IUDVAction action )
		{
			if(action is IUDVActionSp asp)
			{
				ActionType = ActionTypeList.FirstOrDefault( _at => _at.E == Enum_UDVActionType.ActionSp );
				// Matches by enum value, so ActionSpType becomes null if the current list holds no
				// wrapper for asp.E.
				ActionSpType = ActionSpTypeList.FirstOrDefault( _aspt => _aspt.E == asp.E );
				if(asp.Args != null && asp.Args.Count() > 0)
				{
					// Only the first argument is examined; it sets Screen if it is a screen and
					// Window if it is a window, leaving the other selection unchanged.
					if(asp.Args[0] is IUDVScreen screen )
						Screen = screen;
					if(asp.Args[0] is IUDVWindow window)
						Window = window;
				}
			}
			else if(action is IUDVSetValue sva)
			{
				// IUDVSetValueSp is checked inside the IUDVSetValue branch, so a special set-value
				// action is still handled by the shared getter and setter code below.
				if(action is IUDVSetValueSp svsp)
				{
					ActionType = ActionTypeList.FirstOrDefault( _at => _at.E == Enum_UDVActionType.SetValueSp );
				}
				else
				{
					ActionType = ActionTypeList.FirstOrDefault( _at => _at.E == Enum_UDVActionType.SetValue );
				}
				// The value editors are filled before SetValueSpType is set, and the getter
				// editor's visibility is recomputed once that operation is assigned.
				UI_Getter.SetUDVValue( sva.Getter );
				UI_Setter.SetUDVValue( sva.Setter );
				if(action is IUDVSetValueSp _svsp)
				{
					SetValueSpType = SetValueSpTypeList.FirstOrDefault( _svspt => _svspt.E == _svsp.E );
				}
			}
			else if(action is IUDVScriptAction saa)
			{
				ActionType = ActionTypeList.FirstOrDefault( _at => _at.E == Enum_UDVActionType.Script );
				ScriptName = saa.ScriptName;
			}
			else if(action is IUDVPluginCommandInvoke pci)
			{
				// Assigning PluginCommand here runs UpdatePluginModuleList through the change
				// callback; if ActionType already held this same item, no callback runs and the
				// existing module list is searched instead.
				ActionType = ActionTypeList.FirstOrDefault( _at => _at.E == Enum_UDVActionType.PluginCommand );
				// Modules are matched by comparing their plugin with == against the action's
				// plugin; assigning the result rebuilds PluginCommandList, so the command search
				// on the next line sees that module's commands.
				PluginModule = PluginModuleList.FirstOrDefault( _module => _module.Module?.ExternalPlugin == pci.Plugin );
				PluginCommand = PluginCommandList.FirstOrDefault( _command => _command.Command == pci.Command );
			}
		}

		/// <summary>
		/// Builds a new action from the current selections each call; a null ActionType, or a kind
		/// not listed below, returns null.
		/// </summary>
		public IUDVAction GetAction()
		{
			switch(ActionType?.E)
			{
				// Example: with ActionSpType set to CloseWindow and a window selected, the result
				// has E = CloseWindow and Args holding that one window.
				case Enum_UDVActionType.ActionSp:
					// With no ActionSp kind selected, ShowWindow is used.
					UDVActionSp actionSp = new UDVActionSp()
					{
						E = ActionSpType?.E ?? Enum_UDVActionSp.ShowWindow
					};
					// Only ShowScreen and CloseWindow carry an argument; other kinds
					// leave Args unset. The argument is the current selection, which may be null.
					switch(actionSp.E)
					{
						case Enum_UDVActionSp.ShowScreen:
							actionSp.Args = new object[] { Screen };
							break;
						case Enum_UDVActionSp.CloseWindow:
							actionSp.Args = new object[] { Window };
							break;
					}
					return actionSp;

				case Enum_UDVActionType.SetValue:
					// The generic type comes from the setter editor's data type, and the getter is
					// read with the same type: for example BcdInt produces a UDVSetValue of
					// UInt32, BCD kinds share their unsigned types, and a null or unlisted data
					// type falls back to string.
					switch(UI_Setter.DataType?.E)
					{
						case Enum_UDVDataType.Boolean:
							return GetSetValueAction<bool>();
						case Enum_UDVDataType.UnsignedShort:
						case Enum_UDVDataType.BcdShort:
							return GetSetValueAction<UInt16>();
						case Enum_UDVDataType.UnsignedInt:
						case Enum_UDVDataType.BcdInt:
							return GetSetValueAction<UInt32>();
						case Enum_UDVDataType.Short:
							return GetSetValueAction<Int16>();
						case Enum_UDVDataType.Int:
							return GetSetValueAction<Int32>();
						case Enum_UDVDataType.Float:
							return GetSetValueAction<float>();
					}
					return GetSetValueAction<string>();

				case Enum_UDVActionType.SetValueSp:
					// Uses the same data-type mapping as SetValue, but builds the special
					// set-value action with its operation.
					switch(UI_Setter.DataType?.E)
					{
						case Enum_UDVDataType.Boolean:
							return GetSetValueSpAction<bool>();
						case Enum_UDVDataType.UnsignedShort:
						case Enum_UDVDataType.BcdShort:
							return GetSetValueSpAction<UInt16>();
						case Enum_UDVDataType.UnsignedInt:
						case Enum_UDVDataType.BcdInt:
							return GetSetValueSpAction<UInt32>();
						case Enum_UDVDataType.Short:
							return GetSetValueSpAction<Int16>();
						case Enum_UDVDataType.Int:
							return GetSetValueSpAction<Int32>();
						case Enum_UDVDataType.Float:
							return GetSetValueSpAction<float>();
					}
					return GetSetValueSpAction<string>();

				case Enum_UDVActionType.Script:
					return new UDVScriptAction() { ScriptName = ScriptName };

				// Plugin and Command are null when no module or command is selected; the action is
				// still returned.
				case Enum_UDVActionType.PluginCommand:
					return new UDVPluginCommandInvoke()
					{
						Plugin = PluginModule?.Module?.ExternalPlugin ?? null,
						Command = PluginCommand?.Command ?? null
					};

			}
			return null;
		}

		/// <summary>
		/// Getter and setter are both read as T, so both editors are expected to hold values
		/// convertible to the setter's data type.
		/// </summary>
		protected IUDVSetValue<T> GetSetValueAction<T>()
		{
			UDVSetValue<T> svsv = new UDVSetValue<T>();
			svsv.Getter = UI_Getter.GetUDVValue<T>();
			svsv.Setter = UI_Setter.GetUDVValue<T>();
			return svsv;
		}

		protected IUDVSetValueSp<T> GetSetValueSpAction<T>()
		{
			UDVSetValueSp<T> svsp = new UDVSetValueSp<T>();
			// When the operation uses no getter, the getter editor is hidden, so Getter is filled
			// from the setter editor instead: with UsedGetter false, both Getter and Setter come
			// from UI_Setter.
			svsp.Getter = ( SetValueSpType?.UsedGetter ?? false ) ? UI_Getter.GetUDVValue<T>() : UI_Setter.GetUDVValue<T>();
			svsp.Setter = UI_Setter.GetUDVValue<T>();
			// With no operation selected, Increase is used.
			svsp.E = SetValueSpType?.E ?? Enum_UDVSetValueSp.Increase;
			return svsp;
		}

		/// <summary>
		/// Runs the base handling first so normal property processing is unchanged.
		/// </summary>
		protected override void OnPropertyChanged( DependencyPropertyChangedEventArgs e )
		{
			base.OnPropertyChanged( e );

			// Each time IsVisible becomes true, the window and screen lists are replaced with new
			// lists copied from the application's UDV data; the current Window and Screen
			// selections are not cleared.
			if(e.Property == IsVisibleProperty && IsVisible)
			{
				var udv = Draverio.Common.App.MC.UDV;
				WindowList = udv.Windows.ToList();
				ScreenList = udv.Screens.ToList();
			}
		}
	}
}
