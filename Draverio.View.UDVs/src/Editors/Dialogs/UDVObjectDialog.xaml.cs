/*
 * Edits one UDV object inside a dialog. Execute builds a new object for a toolbar item, seeding it
 * from a per-kind entry in PreviousTemplates, while Setting loads a clone of an existing object;
 * either way the object lands in the Core dependency property. Assigning Core runs OnCoreChanged,
 * which writes the UI_IsEnabled and UI_IsVisible values back to the outgoing object, swaps the
 * preview built by the shared _wpfroot, and shows or hides the tabs that fit the new object's type
 * and flags. SaveAsPreviousTemplate stores a clone under a key chosen from the object's flags and
 * type, and Execute looks templates up by such keys. ControlCondition forces the preview into one
 * status by toggling conditions through _wpfroot.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Editors;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using Draverio.View.UDVs.Visuals;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
	/// <summary>
	/// UDVObjectDialog.xaml 的交互逻辑
	/// </summary>
	public partial class UDVObjectDialog : UserControl, IDialogWithMinSize, IDialog, IDialogWithMaxSize
	{
		/// <summary>
		/// _wpfroot is created before InitializeComponent, so it already exists if a Core change
		/// fires while the XAML loads; IsEditing is turned on for the preview it builds.
		/// </summary>
		public UDVObjectDialog()
		{
			_wpfroot = new UDVWpfRoot() { IsEditing = true };
			InitializeComponent();
		}

		#region Core

		/// <summary>
		/// The object being edited. Each assignment runs OnCoreChanged, which rebuilds the preview
		/// and tab layout, so set it only after the object is fully prepared.
		/// </summary>
		public IUDVObject Core
		{
			get { return (IUDVObject)GetValue(CoreProperty); }
			set { SetValue(CoreProperty, value); }
		}
		public static readonly DependencyProperty CoreProperty =
			DependencyProperty.Register("Core", typeof(IUDVObject), typeof(UDVObjectDialog),
			new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVObjectDialog) 
				((UDVObjectDialog)d).OnCoreChanged(e);
		}
		/// <summary>
		/// Runs after Core already holds the new value. That is why the tab tests below read Core
		/// instead of newcore.
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			var oldcore = e.OldValue;
			var newcore = e.NewValue;
			if (oldcore is IUDVObject)
			{
				IUDVObject old = (IUDVObject)oldcore;
				// Before the outgoing object is dropped, the dialog's enabled and visible values
				// are copied back into it, so edits made on those tabs are kept on that object.
				old.IsEnabled = UI_IsEnabled.GetUDVValue();
				old.IsVisible = UI_IsVisible.GetUDVValue();
				// The preview is detached and _wpfroot cleared before a new visual is requested,
				// so visuals from the old object are not reused.
				SV_Demo.Content = null;
				_wpfroot.Clear();
			}
			if (newcore is IUDVObject)
			{
				IUDVObject newer = (IUDVObject)newcore;
				UI_IsEnabled.SetUDVValue(newer.IsEnabled);
				UI_IsVisible.SetUDVValue(newer.IsVisible);
				// GetOrCreate turns the new object into the WPF visual shown in the SV_Demo
				// preview.
				SV_Demo.Content = _wpfroot.GetOrCreate(newer);
			}
			// Only these object kinds get the Operation and IsEnabled tabs. For example, a
			// histogram shows both, while a plain text or image hides them, and a null Core also
			// falls into the else branch.
			if (Core is IUDVButton
				|| Core is IUDVRouteSimulator
				|| Core is IUDVSelector
				|| Core is IUDVHistogram
				|| Core is IUDVPie
				|| Core is IUDVOscillioscope
				|| Core is IUDVCheckBox
				|| Core is IUDVRadioBox
				|| Core is IUDVAlertTable
				|| Core is IUDVAlertScroll
				|| Core is IUDVHistoryTable)
			{
				TI_Operation.Visibility = Visibility.Visible;
				TI_IsEnabled.Visibility = Visibility.Visible;
			}
			else
			{
				TI_Operation.Visibility = Visibility.Collapsed;
				TI_IsEnabled.Visibility = Visibility.Collapsed;
			}
			// Charts (histogram, pie, oscilloscope) never show the SymbolShow tab. Any other
			// non-null object shows it, and a null Core hides it.
			if (Core is IUDVHistogram
				|| Core is IUDVPie
				|| Core is IUDVOscillioscope)
			{
				TI_SymbolShow.Visibility = Visibility.Collapsed;
			}
			else if (Core != null)
			{
				TI_SymbolShow.Visibility = Visibility.Visible;
			}
			else
			{
				TI_SymbolShow.Visibility = Visibility.Collapsed;
			}
			// Objects with the MultiStatus flag open on the Status tab (index 0); all others hide
			// it and open on index 1. The flag is tested with a bitwise AND, so other flags set
			// alongside MultiStatus still count.
			if (Core != null
				&& (Core.Flags & (Enum_UDVFlag.MultiStatus)) != 0)
			{
				TI_Status.Visibility = Visibility.Visible;
				UI_Tabs.SelectedIndex = 0;
			}
			else
			{
				TI_Status.Visibility = Visibility.Collapsed;
				UI_Tabs.SelectedIndex = 1;
			}
		}

		#endregion

		#region Old Core

		/// <summary>
		/// Holds the object passed to Setting, while Core holds its clone; its change callback does
		/// nothing here.
		/// </summary>
		public IUDVObject OldCore
		{
			get { return (IUDVObject)GetValue(OldCoreProperty); }
			set { SetValue(OldCoreProperty, value); }
		}
		public static readonly DependencyProperty OldCoreProperty =
			DependencyProperty.Register("OldCore", typeof(IUDVObject), typeof(UDVObjectDialog),
			new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_OldCore)));
		private static void OnPropertyChanged_OldCore(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVObjectDialog)
				((UDVObjectDialog)d).OnOldCoreChanged(e);
		}
		protected virtual void OnOldCoreChanged(DependencyPropertyChangedEventArgs e)
		{
		}
		#endregion

		#region Is New

		/// <summary>
		/// True after Execute creates an object, false after Setting loads an existing one; its
		/// change callback does nothing here.
		/// </summary>
		public bool IsNew
		{
			get { return (bool)GetValue(IsNewProperty); }
			set { SetValue(IsNewProperty, value); }
		}
		public static readonly DependencyProperty IsNewProperty =
			DependencyProperty.Register("IsNew", typeof(bool), typeof(UDVObjectDialog),
			new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsNew)));
		private static void OnPropertyChanged_IsNew(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVObjectDialog)
				((UDVObjectDialog)d).OnIsNewChanged(e);
		}
		protected virtual void OnIsNewChanged(DependencyPropertyChangedEventArgs e)
		{
		}
		#endregion

		/// <summary>
		/// Shared by the preview, OnCoreChanged and ControlCondition, so conditions and events in
		/// ControlCondition act on the same visuals shown in SV_Demo.
		/// </summary>
		UDVWpfRoot _wpfroot;
		#region 设置

		/// <summary>
		/// Looked up through App.LS on each read, with no caching.
		/// </summary>
		public object Title
		{
			get { return App.LS["UDV.Dialogs.Object"]; }
		}

		/// <summary>
		/// Returns false while no UDV is loaded. A null toolitem makes the switch value null, which
		/// matches no case and returns false. The list matches the cases Execute handles.
		/// </summary>
		public bool CanExecute(IUDVToolItem toolitem)
		{
			if (App.MC.UDV == null)
				return false;
			switch (toolitem?.E)
			{
				case Enum_UDVToolItem.BitLight:
				case Enum_UDVToolItem.BitTrigger:
				case Enum_UDVToolItem.WordTrigger:
				case Enum_UDVToolItem.ScreenButton:
				case Enum_UDVToolItem.OperationButton:
				case Enum_UDVToolItem.MultiStatusText:
				case Enum_UDVToolItem.MultiStatusButton:
				case Enum_UDVToolItem.MultiStatusLight:
				case Enum_UDVToolItem.ImageShower:
				case Enum_UDVToolItem.ValueInput:
				case Enum_UDVToolItem.ValueShow:
				case Enum_UDVToolItem.Text:
				case Enum_UDVToolItem.AsciiShow:
				case Enum_UDVToolItem.AsciiInput:
				case Enum_UDVToolItem.ClockShow:
				case Enum_UDVToolItem.DateShow:
				case Enum_UDVToolItem.WeekShow:
				case Enum_UDVToolItem.ComboBox:
				case Enum_UDVToolItem.CheckBox:
				case Enum_UDVToolItem.RadioBox:
				case Enum_UDVToolItem.Image:
				case Enum_UDVToolItem.GifShower:
				case Enum_UDVToolItem.MediaPlayer:
				case Enum_UDVToolItem.Histogram:
				case Enum_UDVToolItem.Oscilloscope:
				case Enum_UDVToolItem.Pie:
				case Enum_UDVToolItem.RouteSimulator:
				case Enum_UDVToolItem.RobotSimulator:
				case Enum_UDVToolItem.AlertShower:
				case Enum_UDVToolItem.AlertDynamicScroller:
				case Enum_UDVToolItem.HistoryDataShower:
					return true;
			}
			return false;
		}
		/// <summary>
		/// Each case follows the same order: create the object, copy a stored template into it if
		/// one exists, clear the name, set flags and defaults, set IsNew, assign Core, and only
		/// then set up the type-specific editor, so that editor works after OnCoreChanged has
		/// swapped the preview and tabs.
		/// </summary>
		public void Execute(IUDVToolItem toolitem)
		{
			var udv = App.MC.UDV;
			if (udv == null)
				return;
			// A null toolitem or an unknown kind matches no case and leaves Core and IsNew
			// unchanged.
			switch (toolitem?.E)
			{
				case Enum_UDVToolItem.BitLight: // 位灯
					{
						var core = new UDVContentControl();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("BitLight", out tmp))
							core.Load(tmp);
						// Cleared after Load so a name copied from the template is not carried
						// over to the new object.
						core.Name = string.Empty;
						core.Flags = Enum_UDVFlag.BitLight;
						IsNew = true;
						Core = core;
						// The editor is saved and then reloaded against the new Core. Both calls
						// come after the Core assignment, not before it.
						UI_BitLight.SaveCore();
						UI_BitLight.LoadCore();
					}
					break;
				case Enum_UDVToolItem.BitTrigger: // 位开关
					{
						var core = new UDVButton();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("BitTrigger", out tmp))
							core.Load(tmp);
						core.Name = string.Empty;
						core.Flags = Enum_UDVFlag.BitTrigger;
						IsNew = true;
						Core = core;
						// Default trigger settings are placed on the editor and then saved into
						// the button, which SaveCore receives explicitly as the IUDVButton view of
						// Core.
						UI_BitTrigger.Operation = Enum_UDVBitTriggerOperation.Set;
						UI_BitTrigger.IsMonitor = true;
						UI_BitTrigger.IsMonitorSame = true;
						UI_BitTrigger.SaveCore(Core as IUDVButton);
						UI_BitTrigger.LoadCore();
					}
					break;
				case Enum_UDVToolItem.WordTrigger: // 字开关
					{
						var core = new UDVButton();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("WordTrigger", out tmp))
							core.Load(tmp);
						core.Name = string.Empty;
						core.Flags = Enum_UDVFlag.WordTrigger;
						// Default text content is added only when the template, if any, did not
						// supply content.
						if (core.Content == null)
						{
							var text = UDVText.CreateWithText("字开关");
							core.Content = text;
						}
						IsNew = true;
						Core = core;
						UI_WordTrigger.Operation = Enum_UDVWordTriggerOperation.SetConst;
						UI_WordTrigger.DataType = UI_WordTrigger.DataTypeList.FirstOrDefault();
						UI_WordTrigger.SaveCore();
						UI_WordTrigger.LoadCore();
					}
					break;
				case Enum_UDVToolItem.ScreenButton: // 按钮
					{
						var core = new UDVButton();
						var content = UDVText.CreateWithText("切换");
						// The action defaults to closing and showing the first screen;
						// FirstOrDefault yields null when the UDV has no screens.
						var action = new UDVActionSp() { E = Enum_UDVActionSp.CloseAndShowScreen, Args = new object[] { udv.Screens.FirstOrDefault() } };
						core.Flags = Enum_UDVFlag.None;
						core.Content = content;
						core.Action = action;
						// These defaults are set before the template is applied, so whatever
						// LoadCommon copies replaces them; buttons read the shared "Button" key,
						// which SaveAsPreviousTemplate uses for any button without BitTrigger,
						// WordTrigger, BitLight or MultiStatus flags.
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("Button", out tmp))
							core.LoadCommon(tmp);
						core.Name = string.Empty;
						IsNew = true;
						Core = core;
					}
					break;
				case Enum_UDVToolItem.OperationButton: // 功能
					{
						var core = new UDVButton();
						var content = UDVText.CreateWithText("功能");
						var action = new UDVActionSp() { E = Enum_UDVActionSp.CompanyLogo, Args = new object[0] };
						core.Flags = Enum_UDVFlag.None;
						core.Content = content;
						core.Action = action;
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("Button", out tmp))
							core.LoadCommon(tmp);
						core.Name = string.Empty;
						IsNew = true;
						Core = core;
					}
					break;
				case Enum_UDVToolItem.MultiStatusText: // 多态按钮
				case Enum_UDVToolItem.MultiStatusLight: // 多态灯
				case Enum_UDVToolItem.ImageShower: // 监控图
					{
						var core = new UDVContentControl();
						IUDVObject tmp = null;
						// All three kinds look up "MultiStatusLight", the key SaveAsPreviousTemplate
						// stores every multi-status content control under.
						if (udv.PreviousTemplates.TryGetValue("MultiStatusLight", out tmp))
							core.Load(tmp);
						core.Name = string.Empty;
						core.Flags = Enum_UDVFlag.MultiStatus;
						// The monitor image kind is the multi-status control plus the ImageOnly
						// flag, added with OR so MultiStatus stays set.
						if (toolitem.E == Enum_UDVToolItem.ImageShower)
							core.Flags |= Enum_UDVFlag.ImageOnly;
						IsNew = true;
						Core = core;
						// New multi-status objects start with value comparison and three
						// conditions, saved into Core and read back into the editor.
						UI_MultiStatus.ConditionType = Enum_UDVConditionType.ValueCompare;
						UI_MultiStatus.ConditionNumber = 3;
						UI_MultiStatus.SaveCore();
						UI_MultiStatus.LoadCore();
					}
					break;
				case Enum_UDVToolItem.MultiStatusButton: // 多态按钮
					{
						var core = new UDVButton();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("MultiStatusButton", out tmp))
							core.Load(tmp);
						core.Name = string.Empty;
						core.Flags = Enum_UDVFlag.MultiStatus;
						IsNew = true;
						Core = core;
						UI_MultiStatus.ConditionType = Enum_UDVConditionType.ValueCompare;
						UI_MultiStatus.ConditionNumber = 3;
						UI_MultiStatus.SaveCore();
						UI_MultiStatus.LoadCore();
					}
					break;
				case Enum_UDVToolItem.ValueShow: // 文本
					{
						var core = new UDVText();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("Text", out tmp))
							core.LoadCommon(tmp);
						core.Name = string.Empty;
						// The first item's getter wraps a short PLC value source in a string
						// conversion, so the text shows a numeric value.
						core[0].Getter = new UDVToString<short>() { Source = new UDVPlcValue<short>() };
						IsNew = true;
						Core = core;
					}
					break;
				case Enum_UDVToolItem.ValueInput: // 文本框
					{
						var core = new UDVTextBox();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("TextBox", out tmp))
							core.LoadCommon(tmp);
						core.Name = string.Empty;
						core[0].Getter = new UDVToString<short>() { Source = new UDVPlcValue<short>() };
						IsNew = true;
						Core = core;
					}
					break;
				case Enum_UDVToolItem.AsciiShow: // 字符串
					{
						var core = new UDVText();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("Text", out tmp))
							core.LoadCommon(tmp);
						// Flags and the getter are set after LoadCommon, so they take effect even
						// when a template exists.
						core.Flags = Enum_UDVFlag.Ascii;
						core.Name = string.Empty;
						core[0].Getter = new UDVPlcString();
						IsNew = true;
						Core = core;
					}
					break;
				case Enum_UDVToolItem.AsciiInput: // 字符串
					{
						var core = new UDVTextBox();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("TextBox", out tmp))
							core.LoadCommon(tmp);
						core.Flags = Enum_UDVFlag.Ascii;
						core.Name = string.Empty;
						core[0].Getter = new UDVPlcString();
						IsNew = true;
						Core = core;
					}
					break;
				case Enum_UDVToolItem.ClockShow: // 时间
				case Enum_UDVToolItem.DateShow: // 日期
				case Enum_UDVToolItem.WeekShow: // 日期时间
					{
						var core = new UDVText();
						var getter = new UDVDateAndTime();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("Text", out tmp))
							core.LoadCommon(tmp);
						core.Flags = Enum_UDVFlag.DateTime;
						core.Name = string.Empty;
						core[0].Getter = getter;
						// The same text object is used for all three kinds; only the format chosen
						// here differs.
						switch (toolitem.E)
						{
							case Enum_UDVToolItem.ClockShow: // 时间
								getter.Format = UDVTimeFormat.Clock_24_Sec;
								break;
							case Enum_UDVToolItem.DateShow: // 日期
								getter.Format = UDVTimeFormat.Date;
								break;
							case Enum_UDVToolItem.WeekShow: // 日期时间
								getter.Format = UDVTimeFormat.Weekday_Date_Clock_24_Sec;
								break;
						}
						IsNew = true;
						Core = core;
					}
					break;
				case Enum_UDVToolItem.ComboBox: // 下拉框
					{
						var core = new UDVComboBox();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("ComboBox", out tmp))
							core.LoadCommon(tmp);
						IsNew = true;
						// Three entries are created before Core is assigned, then the content
						// editor saves and reloads its layout and common font against the new
						// object.
						core.SetCount(3);
						Core = core;
						UI_Content.SaveContentLayout();
						UI_Content.LoadContentLayout();
						UI_Content.SaveCommonFont();
						UI_Content.LoadCommonFont();
					}
					break;
				case Enum_UDVToolItem.CheckBox: // 复选框
					{
						var core = new UDVCheckBox();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("CheckBox", out tmp))
							core.LoadCommon(tmp);
						var content = UDVText.CreateWithText("复选框");
						core.Content = content;
						// The check box starts with a constant true value and default text
						// content, set after the template is applied.
						core.Value = new UDVValue<bool>() { Value = true };
						IsNew = true;
						Core = core;
					}
					break;
				case Enum_UDVToolItem.RadioBox: // 单选框组
					{
						var core = new UDVRadioBoxGroup();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("RadioBoxGroup", out tmp))
							core.LoadCommon(tmp);
						var content = UDVText.CreateWithText("单选框");
						IsNew = true;
						core.SetCount(3);
						Core = core;
					}
					break;
				case Enum_UDVToolItem.Image: // 图片
					{
						var core = new UDVImage();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("Image", out tmp))
							core.LoadCommon(tmp);
						IsNew = true;
						Core = core;
					}
					break;
				case Enum_UDVToolItem.GifShower: // 图片
					{
						var core = new UDVGifImage();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("GifImage", out tmp))
							core.LoadCommon(tmp);
						IsNew = true;
						Core = core;
					}
					break;
				case Enum_UDVToolItem.MediaPlayer: // 媒体
					{
						var core = new UDVMedia();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("Media", out tmp))
							core.LoadCommon(tmp);
						IsNew = true;
						Core = core;
					}
					break;
				case Enum_UDVToolItem.Histogram: // 趋势表
					{
						var core = new UDVHistogram();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("Histogram", out tmp))
							core.LoadCommon(tmp);
						core.Name = string.Empty;
						IsNew = true;
						Core = core;
						// Each chart kind starts with one item, set on its editor and then saved
						// into the new object.
						UI_Histogram.ItemsCount = 1;
						UI_Histogram.SaveCore();
						UI_Histogram.LoadCore();
					}
					break;
				case Enum_UDVToolItem.Oscilloscope: // 趋势波
					{
						var core = new UDVOscillioscope();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("Oscilloscope", out tmp))
							core.LoadCommon(tmp);
						IsNew = true;
						Core = core;
						UI_Oscilloscope.ItemsCount = 1;
						UI_Oscilloscope.SaveCore();
						UI_Oscilloscope.LoadCore();
					}
					break;
				case Enum_UDVToolItem.Pie: // 饼状图
					{
						var core = new UDVPie();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("Pie", out tmp))
							core.LoadCommon(tmp);
						IsNew = true;
						Core = core;
						UI_Pie.ItemsCount = 1;
						UI_Pie.SaveCore();
						UI_Pie.LoadCore();
					}
					break;
				case Enum_UDVToolItem.RouteSimulator: // 路线模拟
					{
						var core = new UDVRouteSimulator();
						IUDVObject tmp = null;
						// Simulators use Load rather than LoadCommon to copy the template.
						if (udv.PreviousTemplates.TryGetValue("RouteSimulator", out tmp))
							core.Load(tmp);
						IsNew = true;
						Core = core;
					}
					break;
				case Enum_UDVToolItem.RobotSimulator: // 机械手模拟
					{
						var core = new UDVRobotSimulator();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("RobotSimulator", out tmp))
							core.Load(tmp);
						IsNew = true;
						Core = core;
					}
					break;
				case Enum_UDVToolItem.Text: // 文本
					{
						var core = new UDVText();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("Text", out tmp))
							core.LoadCommon(tmp);
						core.Name = string.Empty;
						// A plain text starts with a constant string getter instead of a PLC
						// source.
						core[0].Getter = new UDVValue<string>() { Value = "新文本" };
						IsNew = true;
						Core = core;
					}
					break;
				case Enum_UDVToolItem.AlertShower: // 报警表格
					{
						var core = new UDVAlertTable();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("AlertShower", out tmp))
							core.LoadCommon(tmp);
						IsNew = true;
						Core = core;

					}
					break;
				case Enum_UDVToolItem.AlertDynamicScroller: // 动态报警表格
					{
						var core = new UDVAlertScroll();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("AlertDynamicScroller", out tmp))
							core.LoadCommon(tmp);
						IsNew = true;
						Core = core;
					}
					break;
				case Enum_UDVToolItem.HistoryDataShower: // 历史数据表格
					{
						var core = new UDVHistoryTable();
						IUDVObject tmp = null;
						if (udv.PreviousTemplates.TryGetValue("HistoryDataShower", out tmp))
							core.LoadCommon(tmp);
						IsNew = true;
						Core = core;
					}
					break;
			}
		}

		/// <summary>
		/// Checks run in order: any non-None flag returns true at once, so a content control with
		/// BitLight still passes, while a content control or panel with no flags and no earlier
		/// match returns false. Null returns false; every other object returns true.
		/// </summary>
		public bool CanSetting(IUDVObject obj)
		{
			if (obj == null)
				return false;
			if (obj.Flags != Enum_UDVFlag.None)
				return true;
			if (obj is IUDVButton)
				return true;
			if (obj is IUDVCheckBox)
				return true;
			if (obj is IUDVRadioBox)
				return true;
			if (obj is IUDVContentControl)
				return false;
			if (obj is IUDVPanel)
				return false;
			return true;
		}
		/// <summary>
		/// The dialog edits a clone, while OldCore keeps a reference to the object that was passed
		/// in.
		/// </summary>
		public void Setting(IUDVObject obj)
		{
			IsNew = false;
			Core = obj.Clone();
			OldCore = obj;
		}

		/// <summary>
		/// Does nothing for a null object or when no UDV is loaded.
		/// </summary>
		public void SaveAsPreviousTemplate(IUDVObject core)
		{
			if (core == null)
				return;
			var udv = App.MC.UDV;
			if (udv == null)
				return;
			// Flag tests come before type tests, so a button with BitTrigger is stored under
			// "BitTrigger", not "Button".
			string pt = null;
			if ((core.Flags & Enum_UDVFlag.BitTrigger) != 0)
				pt = "BitTrigger";
			else if ((core.Flags & Enum_UDVFlag.WordTrigger) != 0)
				pt = "WordTrigger";
			else if ((core.Flags & Enum_UDVFlag.BitLight) != 0)
				pt = "BitLight";
			else if ((core.Flags & Enum_UDVFlag.MultiStatus) != 0)
			{
				// A multi-status object that is neither a button nor a content control leaves pt
				// null and is not stored.
				if (core is IUDVButton)
					pt = "MultiStatusButton";
				else if (core is IUDVContentControl)
					pt = "MultiStatusLight";
			}
			else if (core is IUDVButton)
				pt = "Button";
			else if (core is IUDVCheckBox)
				pt = "CheckBox";
			else if (core is IUDVRadioBox)
				pt = "RadioBox";
			else if (core is IUDVRadioBoxGroup)
				pt = "RadioBoxGroup";
			else if (core is IUDVTextBox)
				pt = "TextBox";
			else if (core is IUDVText)
				pt = "Text";
			else if (core is IUDVComboBox)
				pt = "ComboBox";
			else if (core is IUDVRouteSimulator)
				pt = "RouteSimulator";
			else if (core is IUDVRobotSimulator)
				pt = "RobotSimulator";
			else if (core is IUDVHistogram)
				pt = "Histogram";
			else if (core is IUDVPie)
				pt = "Pie";
			else if (core is IUDVOscillioscope)
				pt = "Oscilloscope";
			else if (core is IUDVImage)
				pt = "Image";
			else if (core is IUDVGifImage)
				pt = "GifImage";
			else if (core is IUDVMedia)
				pt = "Media";
			else if (core is IUDVAlertTable)
				pt = "AlertShower";
			else if (core is IUDVAlertScroll)
				pt = "AlertDynamicScroller";
			else if (core is IUDVHistoryTable)
				pt = "HistoryDataShower";
			// Objects matching no branch are skipped rather than stored under an empty key.
			if (string.IsNullOrEmpty(pt))
				return;
			// A stored template for the key is replaced and a missing one is added; in both cases
			// core.Clone() is stored rather than core itself.
			if (udv.PreviousTemplates.ContainsKey(pt))
				udv.PreviousTemplates[pt] = core.Clone();
			else
				udv.PreviousTemplates.Add(pt, core.Clone());
		}

		#endregion

		/// <summary>
		/// Raised by the Yes and No buttons with this dialog as sender, so the host can react to
		/// the choice.
		/// </summary>
		public event RoutedEventHandler Yes;
		public event RoutedEventHandler No;
		private void BN_Yes_Click(object sender, RoutedEventArgs e)
		{
			Yes?.Invoke(this, e);
		}
		private void BN_No_Click(object sender, RoutedEventArgs e)
		{
			No?.Invoke(this, e);
		}
		#region IDialogWithMinSize
		/// <summary>
		/// Explicit interface members forward to the control's own MinWidth, MinHeight, MaxWidth
		/// and MaxHeight.
		/// </summary>
		double IDialogWithMinSize.MinWidth
		{
			get { return MinWidth; }
		}
		double IDialogWithMinSize.MinHeight
		{
			get { return MinHeight; }
		}
		#endregion
		#region IDialogWithMaxSize
		double IDialogWithMaxSize.MaxWidth
		{
			get { return MaxWidth; }
		}
		double IDialogWithMaxSize.MaxHeight
		{
			get { return MaxHeight; }
		}
		#endregion

		/// <summary>
		/// Marks condition ci as active and every other condition as inactive. For example, with
		/// three styles and ci = 1 the conditions get false, true, false; a ci outside the range
		/// leaves all false.
		/// </summary>
		internal void ControlCondition(int ci)
		{
			var sss = Core?.Styles;
			// The trigger group is either Core itself or the Content of a content-control Core;
			// either may be null.
			var ts = Core as IUDVTriggersGroup ?? (Core as IUDVContentControl)?.Content as IUDVTriggersGroup;
			// Styles and triggers use the same index, so one ci selects the matching entry in both
			// lists, and entries without a Condition are skipped.
			if (sss != null)
				for (int i = 0; i < sss.Count; i++)
				{
					var tmp = sss[i];
					if (tmp.Condition != null)
						_wpfroot.SetValue(tmp.Condition, i == ci);
				}
			if (ts != null)
				for (int i = 0; i < ts.Count; i++)
				{
					var tmp = ts[i];
					if (tmp.Condition != null)
						_wpfroot.SetValue(tmp.Condition, i == ci);
				}
			// Update events are raised after all conditions are set, first on Core and then on the
			// trigger group, so the preview redraws with the chosen status.
			if (Core != null)
				_wpfroot.InvokeEvent(Core, UDVWpfEvent.Update);
			if (ts != null)
				_wpfroot.InvokeEvent(ts, UDVWpfEvent.Update);
		}
	}
}
