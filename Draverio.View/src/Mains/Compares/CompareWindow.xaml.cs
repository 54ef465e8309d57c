/*
 * A dockable WPF panel that presents the results of a project comparison held in Core and lets the
 * user step into any single difference. Choosing a series rebuilds TargetList, which selects its
 * first entry, which rebuilds the difference lists from the comparers in Core; each list stays
 * empty unless its series is selected. Double-clicking a grid row sets one of ProgramLooking,
 * FuncBlockLooking or ModbusLooking and clears the other two. Their callbacks mark the differences
 * on the compared ladder, SFC, STB and function-block objects, open side 0 in the main editor tabs
 * and load side 1 into this panel's own viewer. Location-sync objects are kept per function block
 * and per STB to redraw diff layers, and replacing them disposes the previous set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Draverio.Common.Compares;
using Draverio.Common.UI;
using Draverio.Common.UI.ToolBars;
using Draverio.View.Programs.FuncBlocks;
using Draverio.View.Programs.Ladders;
using Draverio.View.Programs.STs;
using Draverio.Dock;
using static Draverio.Common.App;

namespace Draverio.View.Mains.Compares
{
	/// <summary>
	/// CompareWindow.xaml 的交互逻辑
	/// </summary>
	public partial class CompareWindow : UserControl, IMDockContent
	{
		/// <summary>
		/// Shared by every instance; it is loaded and frozen in the static constructor and returned
		/// as IMDockContent.Icon.
		/// </summary>
		public static readonly ImageSource DockIcon;

		/// <summary>
		/// One shared CompareSeries per enum value. Visibility and list building compare
		/// SelectedSeries?.E rather than these instances, so any CompareSeries carrying the same
		/// enum value behaves the same.
		/// </summary>
		public static readonly CompareSeries Series_Programs = new CompareSeries(Enum_CompareSeries.Programs);
		public static readonly CompareSeries Series_FuncBlocks = new CompareSeries(Enum_CompareSeries.FuncBlocks);
		public static readonly CompareSeries Series_Modbuses = new CompareSeries(Enum_CompareSeries.Modbuses);
		public static readonly CompareSeries Series_PlcParameters = new CompareSeries(Enum_CompareSeries.PlcParameters);
		/// <summary>
		/// Default value of SeriesList; because it comes from metadata, every window that never
		/// sets SeriesList shares this one list instance.
		/// </summary>
		public static readonly List<CompareSeries> Series_List = new List<CompareSeries>() {

			Series_Programs ,
			Series_FuncBlocks ,
			Series_Modbuses ,
			Series_PlcParameters,
		};

		/// <summary>
		/// One shared CompareStatus per Enum_CompareStatus value, collected in Status_List in New,
		/// Remove, Change order.
		/// </summary>
		public static readonly CompareStatus Status_New = new CompareStatus(Enum_CompareStatus.New);
		public static readonly CompareStatus Status_Remove = new CompareStatus(Enum_CompareStatus.Remove);
		public static readonly CompareStatus Status_Change = new CompareStatus(Enum_CompareStatus.Change);
		public static readonly List<CompareStatus> Status_List = new List<CompareStatus>()
		{
			Status_New,
			Status_Remove,
			Status_Change,
		};

		/// <summary>
		/// Each is placed first in TargetList by UpdateTargetList. When SelectedTarget is one of
		/// these, the difference lists gather the results of every comparer in the series. Because
		/// OnTargetListChanged selects index 0, the matching instance becomes the selection after
		/// every rebuild.
		/// </summary>
		public static readonly CompareTargetAll TargetAll_Programs = new CompareTargetAll(Enum_CompareSeries.Programs);
		public static readonly CompareTargetAll TargetAll_FuncBlocks = new CompareTargetAll(Enum_CompareSeries.FuncBlocks);
		public static readonly CompareTargetAll TargetAll_Modbuses = new CompareTargetAll(Enum_CompareSeries.Modbuses);
		public static readonly CompareTargetAll TargetAll_PlcParameters = new CompareTargetAll(Enum_CompareSeries.PlcParameters);

		/// <summary>
		/// Setting Core runs OnCoreChanged, which rebuilds the target, difference and location-sync
		/// collections; a null Core also clears the three Looking properties.
		/// </summary>
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
			"Core"                                              ,
			typeof(Common.Compares.IProjectComparer)             ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(
				null                                            ,
				OnPropertyChanged_Core
			)
		);
		/// <summary>
		/// Changes to SeriesList trigger no rebuild; OnSeriesListChanged is empty.
		/// </summary>
		public static readonly DependencyProperty SeriesListProperty = DependencyProperty.Register(
			"SeriesList"                                        ,
			typeof(IList<CompareSeries>)                        ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(
				Series_List                                     ,
				OnPropertyChanged_SeriesList
			)
		);
		/// <summary>
		/// The default empty array is one object shared by all instances through metadata. Every
		/// assignment from UpdateTargetList is a new object, so the change callback fires and
		/// selects its first entry.
		/// </summary>
		public static readonly DependencyProperty TargetListProperty = DependencyProperty.Register(
			"TargetList"                                        ,
			typeof(System.Collections.IList)                    ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(
				new object[]{}                                  ,
				OnPropertyChanged_TargetList
			)
		);
		/// <summary>
		/// The callback does not run for the default Series_Programs, so no list is built until
		/// Core is set or Update is called.
		/// </summary>
		public static readonly DependencyProperty SelectedSeriesProperty = DependencyProperty.Register(
			"SelectedSeries"                                    ,
			typeof(CompareSeries)                               ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(
				Series_Programs                                 ,
				OnPropertyChanged_SelectedSeries
			)
		);
		/// <summary>
		/// Typed as object because it may hold a CompareTargetAll or a single ladder, SFC,
		/// function-block, Modbus or SDO Modbus comparer; the Update*DifferenceList methods branch
		/// on that runtime type.
		/// </summary>
		public static readonly DependencyProperty SelectedTargetProperty = DependencyProperty.Register(
			"SelectedTarget"                                    ,
			typeof(object)                                      ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(
				null                                            ,
				OnPropertyChanged_SelectedTarget
			)
		);

		/// <summary>
		/// The default lists come from metadata and are shared across instances. The update methods
		/// therefore always assign a fresh list and never add to the current one.
		/// </summary>
		public static readonly DependencyProperty ProgramDifferenceListProperty = DependencyProperty.Register(
			"ProgramDifferenceList"                             ,
			typeof(IList<CompareProgramDifferenceItem>)         ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(
				new List<CompareProgramDifferenceItem>()        , 
				OnPropertyChanged_ProgramDifferenceList
			)
		);
		public static readonly DependencyProperty FuncBlockDifferenceListProperty = DependencyProperty.Register(
			"FuncBlockDifferenceList"                           ,
			typeof(IList<CompareFuncBlockDifferenceItem>)       ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(                                 
				new List<CompareFuncBlockDifferenceItem>()      ,
				OnPropertyChanged_FuncBlockDifferenceList
			)
		);
		public static readonly DependencyProperty ModbusDifferenceListProperty = DependencyProperty.Register(
			"ModbusDifferenceList",
			typeof(IList<CompareModbusDifferenceItem>)          ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(                                 
				new List<CompareModbusDifferenceItem>()         ,
				OnPropertyChanged_ModbusDifferenceList
			)
		);
		public static readonly DependencyProperty ParamsDifferenceListProperty = DependencyProperty.Register(
			"ParamsDifferenceList",
			typeof(IList<Common.Compares.Params.IProjectParamsDifference>)      ,
			typeof(CompareWindow)                                               ,
			new PropertyMetadata(                                                 
				new List<Common.Compares.Params.IProjectParamsDifference>()     ,
				OnPropertyChanged_ParamsDifferenceList
			)
		);

		/// <summary>
		/// The selected grid rows. Only the double-click handlers read them, copying a non-null
		/// value into the matching Looking property.
		/// </summary>
		public static readonly DependencyProperty SelectedProgramDifferenceProperty = DependencyProperty.Register(
			"SelectedProgramDifference"                         ,
			typeof(CompareProgramDifferenceItem)                ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(
				null                                            ,
				OnPropertyChanged_SelectedProgramDifference
			)
		);
		public static readonly DependencyProperty SelectedFuncBlockDifferenceProperty = DependencyProperty.Register(
			"SelectedFuncBlockDifference"                       ,
			typeof(CompareFuncBlockDifferenceItem)              ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(
				null                                            ,
				OnPropertyChanged_SelectedFuncBlockDifference
			)
		);
		public static readonly DependencyProperty SelectedModbusDifferenceProperty = DependencyProperty.Register(
			"SelectedModbusDifference"                          ,
			typeof(CompareModbusDifferenceItem)                 ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(
				null                                            ,
				OnPropertyChanged_SelectedModbusDifference
			)
		);
		public static readonly DependencyProperty SelectedParamsDifferenceProperty = DependencyProperty.Register(
			"SelectedParamsDifference"                          ,
			typeof(Common.Compares.Params.IProjectParamsDifference)            ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(
				null                                            ,
				OnPropertyChanged_SelectedParamsDifference
			)
		);

		/// <summary>
		/// Holds the program difference being viewed. Its callback moves the difference marks from
		/// the previous item's ladder, SFC and STBs to the new item's and scrolls both views to it.
		/// </summary>
		public static readonly DependencyProperty ProgramLookingProperty = DependencyProperty.Register(
			"ProgramLooking"                                    ,
			typeof(CompareProgramDifferenceItem)                ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(
				null                                            ,
				OnPropertyChanged_ProgramLooking
			)
		);
		public static readonly DependencyProperty FuncBlockLookingProperty = DependencyProperty.Register(
			"FuncBlockLooking"                                  ,
			typeof(CompareFuncBlockDifferenceItem)              ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(
				null                                            ,
				OnPropertyChanged_FuncBlockLooking
			)
		);
		/// <summary>
		/// Location syncs for side 0 of each function-block comparer. Their events redraw the diff
		/// layer of the function-block editor active in the main tabs; the setter's callback owns
		/// and disposes the list it replaces.
		/// </summary>
		public static readonly DependencyProperty FuncBlockLSYN0_ListProperty = DependencyProperty.Register(
			"FuncBlockLSYN0_List"                               ,
			typeof(IList<Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync>)   ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(
				null                                            ,
				OnPropertyChanged_FuncBlockLSYN0_List
			)
		);
		/// <summary>
		/// Side-1 counterpart of FuncBlockLSYN0_List; its events redraw UI_FbkView inside this
		/// panel instead of the main editor.
		/// </summary>
		public static readonly DependencyProperty FuncBlockLSYN1_ListProperty = DependencyProperty.Register(
			"FuncBlockLSYN1_List"                               ,
			typeof(IList<Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync>)   ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(
				null                                            ,
				OnPropertyChanged_FuncBlockLSYN1_List
			)
		);
		/// <summary>
		/// Keyed by STB so each block gets a single sync even when many differences refer to it.
		/// Events redraw ST editors inside the ladder view active in the main tabs.
		/// </summary>
		public static readonly DependencyProperty StbLSYN0_DictProperty = DependencyProperty.Register(
			"StbLSYN0_Dict"                                     ,
			typeof(IDictionary<Common.Programs.Ladders.ISTB, Common.Compares.Ladders.ISTBDifference_LocationSync>) ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(
				null                                            ,
				OnPropertyChanged_StbLSYN0_Dict
			)
		);
		/// <summary>
		/// Side-1 counterpart of StbLSYN0_Dict; events redraw ST editors inside this panel's
		/// UI_LadView.
		/// </summary>
		public static readonly DependencyProperty StbLSYN1_DictProperty = DependencyProperty.Register(
			"StbLSYN1_Dict"                                     ,
			typeof(IDictionary<Common.Programs.Ladders.ISTB, Common.Compares.Ladders.ISTBDifference_LocationSync>) ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(
				null                                            ,
				OnPropertyChanged_StbLSYN1_Dict
			)
		);
		public static readonly DependencyProperty ModbusLookingProperty = DependencyProperty.Register(
			"ModbusLooking"                                     ,
			typeof(CompareModbusDifferenceItem)                 ,
			typeof(CompareWindow)                               ,
			new PropertyMetadata(
				null                                            ,
				OnPropertyChanged_ModbusLooking
			)
		);

		/// <summary>
		/// Freezing the bitmap makes it immutable, so the single static instance can be shared by
		/// all windows and used across threads.
		/// </summary>
		static CompareWindow()
		{
			DockIcon = new BitmapImage(new Uri($@"pack://application:,,,/Draverio.View;component/Images/Icon/Compare.png"));
			DockIcon.Freeze();
		}

		/// <summary>
		/// Focusable lets the panel take keyboard focus. A null FocusVisualStyle suppresses the
		/// default focus rectangle drawn around it.
		/// </summary>
		public CompareWindow()
		{
			InitializeComponent();

			Focusable              = true;
			FocusVisualStyle       = null;

			Loaded   += OnLoaded;
			Unloaded += OnUnloaded;
		}

		public Common.Compares.IProjectComparer Core
		{
			get { return (Common.Compares.IProjectComparer)GetValue(CoreProperty); }
			set { SetValue(CoreProperty, value); }
		}
		/// <summary>
		/// Each static property callback in this class follows this pattern, forwarding to a
		/// protected virtual instance method that a subclass can override.
		/// </summary>
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnCoreChanged(e);
		}
		/// <summary>
		/// A null Core drops the looked-at items first; each setter runs its own change callback.
		/// The difference lists are rebuilt for the new Core even when UpdateTargetList keeps the
		/// selected target, before UpdateLSYNList reads ProgramDifferenceList.
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			if(Core == null)
			{
				ProgramLooking  = null;
				FuncBlockLooking = null;
				ModbusLooking = null;
			}

			UpdateTargetList();
			UpdateProgramDifferenceList();
			UpdateFuncBlockDifferenceList();
			UpdateModbusDifferenceList();
			UpdateParamsDifferenceList();
			UpdateLSYNList();
		}
		public IList<CompareSeries> SeriesList
		{
			get { return (IList<CompareSeries>)GetValue(SeriesListProperty); }
			set { SetValue(SeriesListProperty, value); }
		}

		private static void OnPropertyChanged_SeriesList(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnSeriesListChanged(e);
		}
		protected virtual void OnSeriesListChanged(DependencyPropertyChangedEventArgs e)
		{

		}

		public System.Collections.IList TargetList
		{
			get { return (System.Collections.IList)GetValue(TargetListProperty); }
			set { SetValue(TargetListProperty, value); }
		}
		private static void OnPropertyChanged_TargetList(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnTargetListChanged(e);
		}
		/// <summary>
		/// A null or empty list leaves SelectedTarget as it was.
		/// </summary>
		protected virtual void OnTargetListChanged(DependencyPropertyChangedEventArgs e)
		{
			if(TargetList == null)
			{
				return;
			}
			if(TargetList.Count == 0)
			{
				return;
			}

			// If index 0 is the same object already selected, such as the same TargetAll singleton
			// after a Core change, SetValue is a no-op and OnSelectedTargetChanged does not run.
			// Callers that need fresh lists rebuild them explicitly.
			SelectedTarget = TargetList[0];
		}

		public CompareSeries SelectedSeries
		{
			get { return (CompareSeries)GetValue(SelectedSeriesProperty); }
			set { SetValue(SelectedSeriesProperty, value); }
		}
		private static void OnPropertyChanged_SelectedSeries(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnSelectedSeriesChanged(e);
		}
		/// <summary>
		/// ShowAndHide runs first so the grid for the new series becomes visible. UpdateTargetList
		/// then selects that series' TargetAll, a different object from the previous one, so the
		/// difference lists are rebuilt through OnSelectedTargetChanged. The Looking properties are
		/// not cleared here.
		/// </summary>
		protected virtual void OnSelectedSeriesChanged(DependencyPropertyChangedEventArgs e)
		{
			ShowAndHide();
			UpdateTargetList();
		}

		public object SelectedTarget
		{
			get { return GetValue(SelectedTargetProperty); }
			set { SetValue(SelectedTargetProperty, value); }
		}
		private static void OnPropertyChanged_SelectedTarget(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnSelectedTargetChanged(e);
		}
		/// <summary>
		/// Only the list for the current series gets content, because each method empties its list
		/// when the series does not match. The location syncs are not rebuilt here, only in
		/// OnCoreChanged and Update.
		/// </summary>
		protected virtual void OnSelectedTargetChanged(DependencyPropertyChangedEventArgs e)
		{
			UpdateProgramDifferenceList();
			UpdateFuncBlockDifferenceList();
			UpdateModbusDifferenceList();
			UpdateParamsDifferenceList();
		}

		public IList<CompareProgramDifferenceItem> ProgramDifferenceList
		{
			get { return (IList<CompareProgramDifferenceItem>)GetValue(ProgramDifferenceListProperty); }
			set { SetValue(ProgramDifferenceListProperty, value); }
		}
		private static void OnPropertyChanged_ProgramDifferenceList(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnProgramDifferenceListChanged(e);
		}
		protected virtual void OnProgramDifferenceListChanged(DependencyPropertyChangedEventArgs e)
		{
			
		}

		public IList<CompareFuncBlockDifferenceItem> FuncBlockDifferenceList
		{
			get { return (IList<CompareFuncBlockDifferenceItem>)GetValue(FuncBlockDifferenceListProperty); }
			set { SetValue(FuncBlockDifferenceListProperty, value); }
		}
		private static void OnPropertyChanged_FuncBlockDifferenceList(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnFuncBlockDifferenceListChanged(e);
		}
		protected virtual void OnFuncBlockDifferenceListChanged(DependencyPropertyChangedEventArgs e)
		{

		}

		public IList<CompareModbusDifferenceItem> ModbusDifferenceList
		{
			get { return (IList<CompareModbusDifferenceItem>)GetValue(ModbusDifferenceListProperty); }
			set { SetValue(ModbusDifferenceListProperty, value); }
		}
		private static void OnPropertyChanged_ModbusDifferenceList(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnModbusDifferenceListChanged(e);
		}
		protected virtual void OnModbusDifferenceListChanged(DependencyPropertyChangedEventArgs e)
		{

		}

		public IList<Common.Compares.Params.IProjectParamsDifference> ParamsDifferenceList
		{
			get { return (IList<Common.Compares.Params.IProjectParamsDifference>)GetValue(ParamsDifferenceListProperty); }
			set { SetValue(ParamsDifferenceListProperty, value); }
		}
		private static void OnPropertyChanged_ParamsDifferenceList(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnParamsDifferenceListChanged(e);
		}
		protected virtual void OnParamsDifferenceListChanged(DependencyPropertyChangedEventArgs e)
		{

		}

		public CompareProgramDifferenceItem SelectedProgramDifference
		{
			get { return (CompareProgramDifferenceItem)GetValue(SelectedProgramDifferenceProperty); }
			set { SetValue(SelectedProgramDifferenceProperty, value); }
		}
		private static void OnPropertyChanged_SelectedProgramDifference(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnSelectedProgramDifferenceChanged(e);
		}
		protected virtual void OnSelectedProgramDifferenceChanged(DependencyPropertyChangedEventArgs e)
		{

		}

		public CompareFuncBlockDifferenceItem SelectedFuncBlockDifference
		{
			get { return (CompareFuncBlockDifferenceItem)GetValue(SelectedFuncBlockDifferenceProperty); }
			set { SetValue(SelectedFuncBlockDifferenceProperty, value); }
		}
		private static void OnPropertyChanged_SelectedFuncBlockDifference(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnSelectedFuncBlockDifferenceChanged(e);
		}
		protected virtual void OnSelectedFuncBlockDifferenceChanged(DependencyPropertyChangedEventArgs e)
		{

		}

		public CompareModbusDifferenceItem SelectedModbusDifference
		{
			get { return (CompareModbusDifferenceItem)GetValue(SelectedModbusDifferenceProperty); }
			set { SetValue(SelectedModbusDifferenceProperty, value); }
		}
		private static void OnPropertyChanged_SelectedModbusDifference(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnSelectedModbusDifferenceChanged(e);
		}
		protected virtual void OnSelectedModbusDifferenceChanged(DependencyPropertyChangedEventArgs e)
		{

		}

		public Common.Compares.Params.IProjectParamsDifference SelectedParamsDifference
		{
			get { return (Common.Compares.Params.IProjectParamsDifference)GetValue(SelectedParamsDifferenceProperty); }
			set { SetValue(SelectedParamsDifferenceProperty, value); }
		}
		private static void OnPropertyChanged_SelectedParamsDifference(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnSelectedParamsDifferenceChanged(e);
		}
		protected virtual void OnSelectedParamsDifferenceChanged(DependencyPropertyChangedEventArgs e)
		{

		}

		public CompareProgramDifferenceItem ProgramLooking
		{
			get { return (CompareProgramDifferenceItem)GetValue(ProgramLookingProperty); }
			set { SetValue(ProgramLookingProperty, value); }
		}
		private static void OnPropertyChanged_ProgramLooking(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnProgramLookingChanged(e);
		}
		/// <summary>
		/// Moves the difference marks from the item in e.OldValue to the item in e.NewValue, then
		/// navigates both views to the new item's first range.
		/// </summary>
		protected virtual void OnProgramLookingChanged(DependencyPropertyChangedEventArgs e)
		{
			// Switches between the program view and the home grids according to the new value
			// before any marking is done.
			ShowAndHide();

			// Suffix 0 refers to the old item and suffix 1 to the new item.
			Common.Programs.Ladders.ILad lad0 = null;  
			Common.Programs.Ladders.ILad lad1 = null;
			Common.Programs.SFCs.ISfc    sfc0 = null;
			Common.Programs.SFCs.ISfc    sfc1 = null;

			// First digit: old (0) or new (1) item. Second digit: side 0 or side 1 of its STB
			// difference. For example, stb10 is the new item's Stb0.
			Common.Programs.Ladders.ISTB stb00 = null;
			Common.Programs.Ladders.ISTB stb01 = null;
			Common.Programs.Ladders.ISTB stb10 = null;
			Common.Programs.Ladders.ISTB stb11 = null;
			Common.Compares.Ladders.ISTBDifference           stb_diff = null;
			List<Common.Compares.Ladders.ISTBDifference> stb_diff_list = new List<Common.Compares.Ladders.ISTBDifference>();

			// For SFC items the ladder is the one inside Sfc0; other items use Diff.Lad0. Only
			// side-0 ladders and SFCs are marked here; side 1 is marked on UI_LadView further
			// down.
			if(e.OldValue is CompareProgramDifferenceItem pdi0)
			{
				if(pdi0 is CompareProgramDifferenceItem_Sfc dif0)
				{
					sfc0 = dif0.Diff_Sfc.Sfc0;
					lad0 = sfc0?.Lad;
				}
				else
				{
					sfc0 = null;
					lad0 = pdi0.Diff.Lad0;
				}

				if(pdi0 is CompareProgramDifferenceItem_STB pdi0_s)
				{
					stb00    = pdi0_s.Diff_Stb.Stb0;
					stb01    = pdi0_s.Diff_Stb.Stb1;
				}
			}
			if(e.NewValue is CompareProgramDifferenceItem pdi1)
			{
				if(pdi1 is CompareProgramDifferenceItem_Sfc dif1)
				{
					sfc1 = dif1.Diff_Sfc.Sfc0;
					lad1 = sfc1?.Lad;
				}
				else
				{
					sfc1 = null;
					lad1 = pdi1.Diff.Lad0;
				}

				// For an STB item, the code collects every STB difference in ProgramDifferenceList
				// with the same Stb0/Stb1 pair, including this one. The STBs then carry all
				// differences of that block at once, not just the selected one.
				if(pdi1 is CompareProgramDifferenceItem_STB pdi1_s)
				{
					stb_diff = pdi1_s.Diff_Stb;
					stb10    = stb_diff.Stb0;
					stb11    = stb_diff.Stb1;

					foreach(CompareProgramDifferenceItem pdi_n in ProgramDifferenceList)
					{
						if(pdi_n is CompareProgramDifferenceItem_STB pdi_n_s)
						{
							if(pdi_n_s.Diff_Stb.Stb0 == pdi1_s.Diff_Stb.Stb0 && pdi_n_s.Diff_Stb.Stb1 == pdi1_s.Diff_Stb.Stb1)
							{
								stb_diff_list.Add(pdi_n_s.Diff_Stb);
							}
						}
					}
				}
			}
			// When an item is being viewed and the old and new items share a ladder, the mark is
			// simply replaced. Otherwise the old ladder is cleared and the new one marked; for
			// example, moving from a difference in ladder A to one in ladder B sets A.Difference
			// to null and B.Difference to the new Diff.
			if(ProgramLooking != null)
			{
				if(lad0 != null && lad1 != null && lad0 == lad1)
				{
					lad0.Difference = ProgramLooking.Diff;
				}
				else
				{
					if(lad0 != null)
					{
						lad0.Difference = null;
					}
					if(lad1 != null)
					{
						lad1.Difference = ProgramLooking.Diff;
					}
				}
			}

			// SFC marks move only when the new item is an SFC item, using the same replace-or-move
			// rule as ladders.
			if(ProgramLooking is CompareProgramDifferenceItem_Sfc sfc_pdi)
			{
				if(sfc0 != null && sfc1 != null && sfc0 == sfc1)
				{
					sfc0.Difference = sfc_pdi.Diff_Sfc;
				}
				else
				{
					if(sfc0 != null)
					{
						sfc0.Difference = null;
					}
					if(sfc1 != null)
					{
						sfc1.Difference = sfc_pdi.Diff_Sfc;
					}
				}
			}



			// This runs even when the new item is null or not an STB item. In that case stb10 and
			// stb_diff are null, so the old item's side-0 STB is just cleared.
			if(stb00 != null && stb10 != null && stb00 == stb10)
			{
				stb00.Difference = stb_diff;
				stb00.DifferenceList = stb_diff_list;
			}
			else
			{
				if(stb00 != null)
				{
					stb00.Difference = null;
					stb00.DifferenceList = null;
				}
				if(stb10 != null)
				{
					stb10.Difference = stb_diff;
					stb10.DifferenceList = stb_diff_list;
				}
			}

			// Same rule for side 1 of the STB difference.
			if(stb01 != null && stb11 != null && stb01 == stb11)
			{
				stb01.Difference = stb_diff;
				stb01.DifferenceList = stb_diff_list;
			}
			else
			{
				if(stb01 != null)
				{
					stb01.Difference = null;
					stb01.DifferenceList = null;
				}
				if(stb11 != null)
				{
					stb11.Difference = stb_diff;
					stb11.DifferenceList = stb_diff_list;
				}
			}

			// SFC items skip navigation. This block relies on R0s and R1s each holding at least
			// one range, because only the first of each is used.
			if(ProgramLooking != null && ProgramLooking is not CompareProgramDifferenceItem_Sfc)
			{
				Common.Compares.Ladders.ILadDifference diff = ProgramLooking.Diff;
				Common.Compares.Ladders.ILadRange r0 = diff.R0s.FirstOrDefault();
				Common.Compares.Ladders.ILadRange r1 = diff.R1s.FirstOrDefault();

				// Side 0 opens in the main tabs. LV and its active item are null-checked, so the
				// scroll is skipped when no ladder view is active.
				MW.MainTab.Item_Show(r0.Lad);
				LV? .ActivedItem?.ScrollCenter(r0.Lad[r0.N0], r0.X0, r0.Y0);

				// Side 1 is loaded into this panel's ladder viewer and marked there with the same
				// difference before scrolling.
				UI_LadView.Lad = r1.Lad;
				UI_LadView.Lad.Difference = ProgramLooking.Diff;
				UI_LadView.ScrollCenter(r1.Lad[r1.N0], r1.X0, r1.Y0);
			}
		}

		public CompareFuncBlockDifferenceItem FuncBlockLooking
		{
			get { return (CompareFuncBlockDifferenceItem)GetValue(FuncBlockLookingProperty); }
			set { SetValue(FuncBlockLookingProperty, value); }
		}
		private static void OnPropertyChanged_FuncBlockLooking(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnFuncBlockLookingChanged(e);
		}
		/// <summary>
		/// Same marking scheme as OnProgramLookingChanged but for function blocks: the mark moves
		/// from the old item's Fbk0 to the new item's Fbk0, then both editors scroll to the
		/// difference.
		/// </summary>
		protected virtual void OnFuncBlockLookingChanged(DependencyPropertyChangedEventArgs e)
		{
			ShowAndHide();

			Common.Programs.FuncBlocks.IFuncBlock fbk0 = null;
			Common.Programs.FuncBlocks.IFuncBlock fbk1 = null; 
			List<Common.Compares.FuncBlocks.IFuncBlockDifference> fbk_diff_list = new List<Common.Compares.FuncBlocks.IFuncBlockDifference>();

			if(e.OldValue is CompareFuncBlockDifferenceItem fdi0)
			{
				fbk0 = fdi0.Diff.Fbk0;
			}
			if(e.NewValue is CompareFuncBlockDifferenceItem fdi1)
			{
				fbk1 = fdi1.Diff.Fbk0;

				// Gathers every difference in FuncBlockDifferenceList between the same Fbk0/Fbk1
				// pair, so the block shows all its differences together with the focused one.
				foreach(CompareFuncBlockDifferenceItem fdi_n in FuncBlockDifferenceList)
				{
					if(fdi_n.Diff.Fbk0 == fdi1.Diff.Fbk0 && fdi_n.Diff.Fbk1 == fdi1.Diff.Fbk1)
					{
						fbk_diff_list.Add(fdi_n.Diff);
					}
				}
			}
			// fbk1 is non-null only when a new item exists, so FuncBlockLooking is non-null
			// wherever its Diff is read in this block.
			if(fbk0 != null && fbk1 != null && fbk0 == fbk1)
			{
				fbk0.Difference = FuncBlockLooking.Diff;
				fbk0.DifferenceList = fbk_diff_list;
			}
			else
			{
				if(fbk0 != null)
				{
					fbk0.Difference = null;
					fbk0.DifferenceList = null;
				}
				if(fbk1 != null)
				{
					fbk1.Difference = FuncBlockLooking.Diff;
					fbk1.DifferenceList = fbk_diff_list;
				}
			}

			if(FuncBlockLooking != null)
			{
				Common.Compares.FuncBlocks.IFuncBlockDifference diff = FuncBlockLooking.Diff;
				Common.Compares.FuncBlocks.IFuncBlockRange r0 = diff.R0;
				Common.Compares.FuncBlocks.IFuncBlockRange r1 = diff.R1;

				MW.MainTab.Item_Show(r0.Fbk);
				(FV? .ActivedItem as FuncBlockEditor)?.CodeTextBox?.ScrollTo(Math.Max(r0.LineStart - 5, 1),0);
				(FV? .ActivedItem as FuncBlockEditor)?.SetOffset(r0.TextStart);

				UI_FbkView.Fbk = r1.Fbk;
				UI_FbkView.Fbk.Difference     = FuncBlockLooking.Diff;
				UI_FbkView.Fbk.DifferenceList = fbk_diff_list;
				UI_FbkView.CodeTextBox.ScrollTo(Math.Max(r1.LineStart - 5, 1), 0);
				UI_FbkView.SetOffset(r1.TextStart);
			}
		}

		public IList<Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync> FuncBlockLSYN0_List
		{
			get { return (IList<Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync>)GetValue(FuncBlockLSYN0_ListProperty); }
			set { SetValue(FuncBlockLSYN0_ListProperty, value); }
		}
		private static void OnPropertyChanged_FuncBlockLSYN0_List(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnFuncBlockLSYN0_ListChanged(e);
		}
		/// <summary>
		/// Replacing the list detaches, disposes and clears every sync in the old list, so that
		/// list object is empty afterwards and must not be reused. Null entries are skipped both
		/// ways. Assigning the same list instance again does not raise the callback.
		/// </summary>
		protected virtual void OnFuncBlockLSYN0_ListChanged(DependencyPropertyChangedEventArgs e)
		{
			if(e.OldValue is IList<Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync> lOld)
			{
				foreach(Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync item in lOld)
				{
					if(item != null)
					{
						item.LocationChanged -= FuncBlockLSYN0_LocationChanged;
						item.Dispose();
					}
				}
				lOld.Clear();
			}
			if(e.NewValue is IList<Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync> lNew)
			{
				foreach(Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync item in lNew)
				{
					if(item != null)
					{
						item.LocationChanged += FuncBlockLSYN0_LocationChanged;
					}
				}
			}
		}
		/// <summary>
		/// Redraws only when the function-block editor active in the main tabs shows the same block
		/// the sync tracks; any other editor, or a missing diff layer, is ignored.
		/// </summary>
		private void FuncBlockLSYN0_LocationChanged(object sender, EventArgs e)
		{
			if(sender is not Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync difference) 
			{
				return;
			}

			if((FV? .ActivedItem as FuncBlockEditor) is not FuncBlockEditor editor)
			{
				return;
			}
			if(editor.Fbk != difference.Fbk)
			{
				return;
			}
			if(editor.DiffLayer == null) 
			{ 
				return; 
			}

			editor.DiffLayer.Update();
		}

		public IList<Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync> FuncBlockLSYN1_List
		{
			get { return (IList<Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync>)GetValue(FuncBlockLSYN1_ListProperty); }
			set { SetValue(FuncBlockLSYN1_ListProperty, value); }
		}
		private static void OnPropertyChanged_FuncBlockLSYN1_List(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnFuncBlockLSYN1_ListChanged(e);
		}
		/// <summary>
		/// Same ownership rule as the side-0 list: old syncs are unhooked, disposed and the old
		/// list cleared.
		/// </summary>
		protected virtual void OnFuncBlockLSYN1_ListChanged(DependencyPropertyChangedEventArgs e)
		{
			if(e.OldValue is IList<Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync> lOld)
			{
				foreach(Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync item in lOld)
				{
					if(item != null)
					{
						item.LocationChanged -= FuncBlockLSYN1_LocationChanged;
						item.Dispose();
					}
				}
				lOld.Clear();
			}
			if(e.NewValue is IList<Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync> lNew)
			{
				foreach(Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync item in lNew)
				{
					if(item != null)
					{
						item.LocationChanged += FuncBlockLSYN1_LocationChanged;
					}
				}
			}
		}
		/// <summary>
		/// Side-1 syncs redraw UI_FbkView, and only when it currently shows the tracked block.
		/// </summary>
		private void FuncBlockLSYN1_LocationChanged(object sender, EventArgs e)
		{
			if(sender is not Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync difference)
			{
				return;
			}

			if(UI_FbkView == null)
			{
				return;
			}
			if(UI_FbkView.Fbk != difference.Fbk)
			{
				return;
			}
			if(UI_FbkView.DiffLayer == null)
			{
				return;
			}

			UI_FbkView.DiffLayer.Update();
		}

		public IDictionary<Common.Programs.Ladders.ISTB, Common.Compares.Ladders.ISTBDifference_LocationSync> StbLSYN0_Dict
		{
			get { return (IDictionary<Common.Programs.Ladders.ISTB, Common.Compares.Ladders.ISTBDifference_LocationSync>)GetValue(StbLSYN0_DictProperty); }
			set { SetValue(StbLSYN0_DictProperty, value); }
		}
		private static void OnPropertyChanged_StbLSYN0_Dict(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnStbLSYN0_DictChanged(e);
		}
		/// <summary>
		/// Works like the function-block lists but walks the dictionary's values; the old
		/// dictionary is cleared after its syncs are disposed.
		/// </summary>
		protected virtual void OnStbLSYN0_DictChanged(DependencyPropertyChangedEventArgs e)
		{
			if(e.OldValue is IDictionary<Common.Programs.Ladders.ISTB, Common.Compares.Ladders.ISTBDifference_LocationSync> lOld)
			{
				foreach(Common.Compares.Ladders.ISTBDifference_LocationSync item in lOld.Values)
				{
					if(item != null)
					{
						item.LocationChanged -= StbLSYN0_LocationChanged;
						item.Dispose();
					}
				}
				lOld.Clear();
			}
			if(e.NewValue is IDictionary<Common.Programs.Ladders.ISTB, Common.Compares.Ladders.ISTBDifference_LocationSync> lNew)
			{
				foreach(Common.Compares.Ladders.ISTBDifference_LocationSync item in lNew.Values)
				{
					if(item != null)
					{
						item.LocationChanged += StbLSYN0_LocationChanged;
					}
				}
			}
		}
		/// <summary>
		/// Looks up the ST editor for the tracked STB inside the ladder view active in the main
		/// tabs. If there is no such view or editor, nothing happens.
		/// </summary>
		private void StbLSYN0_LocationChanged(object sender, EventArgs e)
		{
			if(sender is not Common.Compares.Ladders.ISTBDifference_LocationSync difference)
			{
				return;
			}

			if((LV? .ActivedItem as LadView) is not LadView lad_editor)
			{
				return;
			}
			if(lad_editor.GetStEditor(difference.Stb) is not StEditor editor)
			{
				return;
			}

			editor.DiffLayer?.Update();
		}

		public IDictionary<Common.Programs.Ladders.ISTB, Common.Compares.Ladders.ISTBDifference_LocationSync> StbLSYN1_Dict
		{
			get { return (IDictionary<Common.Programs.Ladders.ISTB, Common.Compares.Ladders.ISTBDifference_LocationSync>)GetValue(StbLSYN1_DictProperty); }
			set { SetValue(StbLSYN1_DictProperty, value); }
		}
		private static void OnPropertyChanged_StbLSYN1_Dict(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnStbLSYN1_DictChanged(e);
		}
		/// <summary>
		/// Same ownership rule for the side-1 dictionary.
		/// </summary>
		protected virtual void OnStbLSYN1_DictChanged(DependencyPropertyChangedEventArgs e)
		{
			if(e.OldValue is IDictionary<Common.Programs.Ladders.ISTB, Common.Compares.Ladders.ISTBDifference_LocationSync> lOld)
			{
				foreach(Common.Compares.Ladders.ISTBDifference_LocationSync item in lOld.Values)
				{
					if(item != null)
					{
						item.LocationChanged -= StbLSYN1_LocationChanged;
						item.Dispose();
					}
				}
				lOld.Clear();
			}
			if(e.NewValue is IDictionary<Common.Programs.Ladders.ISTB, Common.Compares.Ladders.ISTBDifference_LocationSync> lNew)
			{
				foreach(Common.Compares.Ladders.ISTBDifference_LocationSync item in lNew.Values)
				{
					if(item != null)
					{
						item.LocationChanged += StbLSYN1_LocationChanged;
					}
				}
			}
		}
		/// <summary>
		/// Side-1 syncs look for the STB's editor inside this panel's UI_LadView instead of the
		/// main tabs.
		/// </summary>
		private void StbLSYN1_LocationChanged(object sender, EventArgs e)
		{
			if(sender is not Common.Compares.Ladders.ISTBDifference_LocationSync difference)
			{
				return;
			}

			LadView lad_editor = UI_LadView;
			if(lad_editor == null)
			{
				return;
			}
			if(lad_editor.GetStEditor(difference.Stb) is not StEditor editor)
			{
				return;
			}

			editor.DiffLayer?.Update();
		}
		
		public CompareModbusDifferenceItem ModbusLooking
		{
			get { return (CompareModbusDifferenceItem)GetValue(ModbusLookingProperty); }
			set { SetValue(ModbusLookingProperty, value); }
		}
		private static void OnPropertyChanged_ModbusLooking(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is CompareWindow item) item.OnModbusLookingChanged(e);
		}
		/// <summary>
		/// Builds a side-by-side row list covering both whole tables of the viewed difference.
		/// Unchanged stretches are paired row by row, and each difference range is emitted so
		/// unmatched rows show an empty partner. Plain Modbus fills UI_Modbus and SDO Modbus fills
		/// UI_SDO_Modbus; the other grid is emptied.
		/// </summary>
		protected virtual void OnModbusLookingChanged(DependencyPropertyChangedEventArgs e)
		{
			ShowAndHide();

			if(ModbusLooking == null)
			{
				UI_Modbus    .Items = new List<CompareModbusViewItem>();
				UI_SDO_Modbus.Items = new List<CompareSDOModbusViewItem>();
			}
			else
			{
				// Collects every difference between the same Modbus0/Modbus1 pair, in the order
				// they appear in ModbusDifferenceList.
				if(ModbusLooking is CompareNormalModbusDifferenceItem nmd)
				{
					List<CompareNormalModbusDifferenceItem> nlist = new List<CompareNormalModbusDifferenceItem>();
					foreach(CompareModbusDifferenceItem _item in ModbusDifferenceList)
					{
						if(_item is CompareNormalModbusDifferenceItem n)
						{
							if(n.Diff.Modbus0 == nmd.Diff.Modbus0 && n.Diff.Modbus1 == nmd.Diff.Modbus1)
							{
								nlist.Add(n);
							}
						}
					}
					
					// i0 and i1 are cursors into the two tables, shared through ref by every
					// BuildModbusRange call below. They only move forward, so each call continues
					// where the previous one stopped.
					int i0 = 0;
					int i1 = 0;
					List<CompareModbusViewItem> viewitems = new List<CompareModbusViewItem>();
					CompareNormalModbusDifferenceItem pre = null;

					foreach(CompareNormalModbusDifferenceItem n_item in nlist)
					{
						int ps0 = 0;
						int ps1 = 0;
						// With pre null, ps0 and ps1 are 0 and pc0 equals Start0. Because the
						// cursors already sit at the end of the previous difference, this first
						// call emits only the unchanged rows between there and this difference's
						// start.
						if(pre != null)
						{
							ps0 = pre.Diff.Start0 + pre.Diff.Count0;
							ps1 = pre.Diff.Start1 + pre.Diff.Count1;
						}

						int pc0 = n_item.Diff.Start0 - ps0;
						int pc1 = n_item.Diff.Start1 - ps1;
						BuildModbusRange(
							viewitems                ,
							n_item.Diff.Modbus0      ,
							ps0                      ,
							pc0                      ,
							ref i0                   ,
							n_item.Diff.Modbus1      ,
							ps1                      ,
							pc1                      ,
							ref i1
						);

						// Emits the difference range itself, pairing rows while both sides have
						// some and then listing the leftover rows of the longer side alone.
						BuildModbusRange(
							viewitems                ,
							n_item.Diff.Modbus0      ,
							n_item.Diff.Start0       ,
							n_item.Diff.Count0       ,
							ref i0                   ,
							n_item.Diff.Modbus1      ,
							n_item.Diff.Start1       ,
							n_item.Diff.Count1       ,
							ref i1
						);
					}

					// While pre is null this call spans both full tables; the cursors already sit
					// past the last difference, so only the remaining tail rows are emitted.
					if(pre == null)
					{
						BuildModbusRange(
							viewitems                ,
							nmd.Diff.Modbus0         ,
							0                        ,
							nmd.Diff.Modbus0.Count   ,
							ref i0                   ,
							nmd.Diff.Modbus1         ,
							0                        ,
							nmd.Diff.Modbus1.Count   ,
							ref i1
						);
					}
					else
					{
						int s0 = pre.Diff.Start0 + pre.Diff.Count0;
						int s1 = pre.Diff.Start1 + pre.Diff.Count1;

						int c0 = pre.Diff.Modbus0.Count - s0;
						int c1 = pre.Diff.Modbus1.Count - s1;
						BuildModbusRange(
							viewitems          ,
							pre.Diff.Modbus0   ,
							s0                 ,
							c0                 ,
							ref i0             ,
							pre.Diff.Modbus1   ,
							s1                 ,
							c1                 ,
							ref i1
						);
					}

					UI_Modbus    .Items = viewitems;
					UI_SDO_Modbus.Items = new List<CompareSDOModbusViewItem>();
				}
				else if(ModbusLooking is CompareSDOModbusDifferenceItem smd)
				{
					// SDO branch, identical in structure to the plain Modbus branch above but
					// using BuildSDOModbusRange and SDO view items.
					List<CompareSDOModbusDifferenceItem> slist = new List<CompareSDOModbusDifferenceItem>();
					foreach(CompareModbusDifferenceItem _item in ModbusDifferenceList)
					{
						if(_item is CompareSDOModbusDifferenceItem sdmd)
						{
							if(sdmd.Diff.Modbus0 == smd.Diff.Modbus0 && sdmd.Diff.Modbus1 == smd.Diff.Modbus1)
							{
								slist.Add(sdmd);
							}
						}
					}

					int i0 = 0;
					int i1 = 0;
					List<CompareSDOModbusViewItem> viewitems = new List<CompareSDOModbusViewItem>();
					CompareSDOModbusDifferenceItem pre = null;

					foreach(CompareSDOModbusDifferenceItem s_item in slist)
					{
						int ps0 = 0;
						int ps1 = 0;
						if(pre != null)
						{
							ps0 = pre.Diff.Start0 + pre.Diff.Count0;
							ps1 = pre.Diff.Start1 + pre.Diff.Count1;
						}

						int pc0 = s_item.Diff.Start0 - ps0;
						int pc1 = s_item.Diff.Start1 - ps1;
						BuildSDOModbusRange(
							viewitems                ,
							s_item.Diff.Modbus0      ,
							ps0                      ,
							pc0                      ,
							ref i0                   ,
							s_item.Diff.Modbus1      ,
							ps1                      ,
							pc1                      ,
							ref i1
						);

						BuildSDOModbusRange(
							viewitems                ,
							s_item.Diff.Modbus0      ,
							s_item.Diff.Start0       ,
							s_item.Diff.Count0       ,
							ref i0                   ,
							s_item.Diff.Modbus1      ,
							s_item.Diff.Start1       ,
							s_item.Diff.Count1       ,
							ref i1
						);
					}

					if(pre == null)
					{
						BuildSDOModbusRange(
							viewitems                ,
							smd.Diff.Modbus0         ,
							0                        ,
							smd.Diff.Modbus0.Count   ,
							ref i0                   ,
							smd.Diff.Modbus1         ,
							0                        ,
							smd.Diff.Modbus1.Count   ,
							ref i1
						);
					}
					else
					{
						int s0 = pre.Diff.Start0 + pre.Diff.Count0;
						int s1 = pre.Diff.Start1 + pre.Diff.Count1;

						int c0 = pre.Diff.Modbus0.Count - s0;
						int c1 = pre.Diff.Modbus1.Count - s1;
						BuildSDOModbusRange(
							viewitems          ,
							pre.Diff.Modbus0   ,
							s0                 ,
							c0                 ,
							ref i0             ,
							pre.Diff.Modbus1   ,
							s1                 ,
							c1                 ,
							ref i1
						);
					}

					UI_Modbus    .Items = new List<CompareModbusViewItem>();
					UI_SDO_Modbus.Items = viewitems;
				}
			}
		}

		/// <summary>
		/// Emits rows until i0 reaches mbus0_start + mbus0_count and i1 reaches mbus1_start +
		/// mbus1_count. Start only fixes the end bound, and cursors already past it emit nothing.
		/// Example: i0=3, i1=4, start 0, counts 6 and 7 give pairs (3,4), (4,5), (5,6), then one
		/// side-1-only row for index 6.
		/// </summary>
		protected void BuildModbusRange(
			List<CompareModbusViewItem> viewitems, 
			Common.Programs.Modbuses.IModbus mbus0, int mbus0_start, int mbus0_count, ref int i0,
			Common.Programs.Modbuses.IModbus mbus1, int mbus1_start, int mbus1_count, ref int i1
		)
		{
			while(i0 < mbus0_start + mbus0_count && i1 < mbus1_start + mbus1_count)
			{
				// The constructor takes the side-1 item first and the side-0 item second; C#
				// evaluates the arguments left to right, so i1 advances before i0.
				CompareModbusViewItem viewitem = new CompareModbusViewItem(
					mbus1[i1++],
					mbus0[i0++]
				);
				viewitems.Add(viewitem);
			}

			// Side 0 has rows left: these get null for the side-1 item.
			while(i0 < mbus0_start + mbus0_count)
			{
				CompareModbusViewItem viewitem = new CompareModbusViewItem(
					null,
					mbus0[i0++]
				);
				viewitems.Add(viewitem);
			}

			// Side 1 has rows left: these get null for the side-0 item.
			while(i1 < mbus1_start + mbus1_count)
			{
				Common.Programs.Modbuses.IModbusItem _item = null;
				CompareModbusViewItem viewitem = new CompareModbusViewItem(
					mbus1[i1++],
					 _item	
				);
				viewitems.Add(viewitem);
			}
		}

		/// <summary>
		/// SDO version of BuildModbusRange with the same cursor rules and argument order.
		/// </summary>
		protected void BuildSDOModbusRange(
			List<CompareSDOModbusViewItem> viewitems, 
			Common.Programs.Modbuses.ISDOModbus mbus0, int mbus0_start, int mbus0_count, ref int i0, 
			Common.Programs.Modbuses.ISDOModbus mbus1, int mbus1_start, int mbus1_count, ref int i1
		)
		{
			while(i0 < mbus0_start + mbus0_count && i1 < mbus1_start + mbus1_count)
			{
				CompareSDOModbusViewItem viewitem = new CompareSDOModbusViewItem(
					mbus1[i1++],
					mbus0[i0++]
				);
				viewitems.Add(viewitem);
			}

			while(i0 < mbus0_start + mbus0_count)
			{
				CompareSDOModbusViewItem viewitem = new CompareSDOModbusViewItem(
					null,
					mbus0[i0++]
				);
				viewitems.Add(viewitem);
			}

			while(i1 < mbus1_start + mbus1_count)
			{
				Common.Programs.Modbuses.ISDOModbusItem _item = null;
				CompareSDOModbusViewItem viewitem = new CompareSDOModbusViewItem(
					mbus1[i1++],
					_item
				);
				viewitems.Add(viewitem);
			}
		}

		object IMDockContent.Header
		{
			// The dock tab title comes from the shared resource strings.
			get { return Common.Properties.Resources.Window_Compare; }
		}

		ImageSource IMDockContent.Icon
		{
			get { return DockIcon; }
		}

		/// <summary>
		/// Does nothing without a Core. Otherwise it runs the same rebuild as a Core change plus
		/// ShowAndHide, and the new location syncs replace and dispose the old ones.
		/// </summary>
		public void Update()
		{
			if(Core == null)
			{
				return;
			}

			ShowAndHide();
			UpdateTargetList();
			UpdateProgramDifferenceList();
			UpdateFuncBlockDifferenceList();
			UpdateModbusDifferenceList();
			UpdateParamsDifferenceList();
			UpdateLSYNList();
		}

		/// <summary>
		/// Priority is ProgramLooking, then FuncBlockLooking, then ModbusLooking, then the home
		/// grids, so only one view is visible. With a null Core every visibility stays as it was.
		/// </summary>
		protected void ShowAndHide()
		{
			if(Core == null)
			{
				return;
			}

			if(ProgramLooking != null)
			{
				SP_Home.Visibility           = Visibility.Collapsed;
				SP_ProgramLooking.Visibility = Visibility.Visible;
				SP_FuncBlockLooking.Visibility = Visibility.Collapsed;
				SP_ModbusLooking.Visibility = Visibility.Collapsed;

				DG_Programs.Visibility   = Visibility.Collapsed;
				DG_FuncBlock.Visibility  = Visibility.Collapsed;
				DG_Modbus.Visibility     = Visibility.Collapsed;
				DG_Params.Visibility     = Visibility.Collapsed;

				UI_LadView.Visibility   = Visibility.Visible;
				UI_FbkView.Visibility   = Visibility.Collapsed;
				UI_Modbus.Visibility     = Visibility.Collapsed;
				UI_SDO_Modbus.Visibility = Visibility.Collapsed;
			}
			else if(FuncBlockLooking != null)
			{
				SP_Home.Visibility           = Visibility.Collapsed;
				SP_ProgramLooking.Visibility = Visibility.Collapsed;
				SP_FuncBlockLooking.Visibility = Visibility.Visible;
				SP_ModbusLooking.Visibility = Visibility.Collapsed;

				DG_Programs.Visibility  = Visibility.Collapsed;
				DG_FuncBlock.Visibility = Visibility.Collapsed;
				DG_Modbus.Visibility    = Visibility.Collapsed;
				DG_Params.Visibility    = Visibility.Collapsed;

				UI_LadView.Visibility   = Visibility.Collapsed;
				UI_FbkView.Visibility   = Visibility.Visible;
				UI_Modbus.Visibility     = Visibility.Collapsed;
				UI_SDO_Modbus.Visibility = Visibility.Collapsed;
			}
			else if(ModbusLooking != null)
			{
				SP_Home.Visibility = Visibility.Collapsed;
				SP_ProgramLooking.Visibility = Visibility.Collapsed;
				SP_FuncBlockLooking.Visibility = Visibility.Collapsed;
				SP_ModbusLooking.Visibility = Visibility.Visible;

				DG_Programs.Visibility = Visibility.Collapsed;
				DG_FuncBlock.Visibility = Visibility.Collapsed;
				DG_Modbus.Visibility = Visibility.Collapsed;
				DG_Params.Visibility = Visibility.Collapsed;

				UI_LadView.Visibility = Visibility.Collapsed;
				UI_FbkView.Visibility = Visibility.Collapsed;

				// SDO items use the SDO grid and any other Modbus item uses the plain grid,
				// matching where OnModbusLookingChanged puts the rows.
				if(ModbusLooking is CompareSDOModbusDifferenceItem)
				{
					UI_Modbus.Visibility     = Visibility.Collapsed;
					UI_SDO_Modbus.Visibility = Visibility.Visible;
				}
				else
				{
					UI_Modbus.Visibility     = Visibility.Visible;
					UI_SDO_Modbus.Visibility = Visibility.Collapsed;
				}
			}
			else
			{
				SP_Home.Visibility           =  Visibility.Visible;
				SP_ProgramLooking.Visibility =  Visibility.Collapsed;
				SP_FuncBlockLooking.Visibility = Visibility.Collapsed;
				SP_ModbusLooking.Visibility  = Visibility.Collapsed;

				UI_LadView.Visibility   = Visibility.Collapsed;
				UI_FbkView.Visibility   = Visibility.Collapsed;
				UI_Modbus.Visibility     = Visibility.Collapsed;
				UI_SDO_Modbus.Visibility = Visibility.Collapsed;

				// In the home state the grid follows the selected series. A null or unmatched
				// series leaves the four grids' visibility unchanged.
				if(SelectedSeries?.E == Enum_CompareSeries.Programs)
				{
					DG_Programs.Visibility   = Visibility.Visible;
					DG_FuncBlock.Visibility  = Visibility.Collapsed;
					DG_Modbus.Visibility     = Visibility.Collapsed;
					DG_Params.Visibility     = Visibility.Collapsed;
				}
				else if(SelectedSeries?.E == Enum_CompareSeries.FuncBlocks)
				{
					DG_Programs.Visibility   = Visibility.Collapsed;
					DG_FuncBlock.Visibility  = Visibility.Visible;
					DG_Modbus.Visibility     = Visibility.Collapsed;
					DG_Params.Visibility     = Visibility.Collapsed;
				}
				else if(SelectedSeries?.E == Enum_CompareSeries.Modbuses)
				{
					DG_Programs.Visibility   = Visibility.Collapsed;
					DG_FuncBlock.Visibility  = Visibility.Collapsed;
					DG_Modbus.Visibility     = Visibility.Visible;
					DG_Params.Visibility     = Visibility.Collapsed;
				}
				else if(SelectedSeries?.E == Enum_CompareSeries.PlcParameters)
				{
					DG_Programs.Visibility   = Visibility.Collapsed;
					DG_FuncBlock.Visibility  = Visibility.Collapsed;
					DG_Modbus.Visibility     = Visibility.Collapsed;
					DG_Params.Visibility     = Visibility.Visible;
				}
			}
		}

		/// <summary>
		/// The first entry is always the series' TargetAll; programs list ladder comparers before
		/// SFC comparers. A null series with a non-null Core leaves TargetList untouched. Each
		/// branch assigns a new object, so the change callback selects entry 0.
		/// </summary>
		protected void UpdateTargetList()
		{
			if(Core == null)
			{
				TargetList = (new object[] {});
			}
			else if(SelectedSeries?.E == Enum_CompareSeries.Programs)
			{
				TargetList = (new object[] { TargetAll_Programs }.Concat(Core.Lads).Concat(Core.Sfcs).ToList());
			}
			else if(SelectedSeries?.E == Enum_CompareSeries.FuncBlocks)
			{
				TargetList = (new object[] { TargetAll_FuncBlocks }.Concat(Core.Fbks).ToList());
			}
			else if(SelectedSeries?.E == Enum_CompareSeries.Modbuses)
			{
				TargetList = (new object[] { TargetAll_Modbuses }.Concat(Core.Modbuses).ToList());
			}
			else if(SelectedSeries?.E == Enum_CompareSeries.PlcParameters)
			{
				TargetList = (new object[] { TargetAll_PlcParameters });
			}
		}

		/// <summary>
		/// A SelectedTarget that matches none of the program types, such as one left from another
		/// series, gives an empty list.
		/// </summary>
		protected void UpdateProgramDifferenceList()
		{
			List<CompareProgramDifferenceItem> list = new List<CompareProgramDifferenceItem>();
			if(Core == null || SelectedSeries?.E != Enum_CompareSeries.Programs)
			{
				ProgramDifferenceList = list;
				return;
			}

			if(SelectedTarget is CompareTargetAll)
			{
				foreach(Common.Compares.Ladders.ILadComparer    comp in Core.Lads) { UpdateLADDiffList(list, comp); }
				foreach(Common.Compares.Ladders.ISfcComparer    comp in Core.Sfcs) { UpdateSFCDiffList(list, comp); }
			}
			else if(SelectedTarget is Common.Compares.Ladders.ILadComparer lad_comparer)
			{
				UpdateLADDiffList(list, lad_comparer);
			}
			else if(SelectedTarget is Common.Compares.Ladders.ISfcComparer sfc_comparer)
			{
				UpdateSFCDiffList(list, sfc_comparer);
			}

			ProgramDifferenceList = list;
		}

		/// <summary>
		/// Ladder differences are kept only when IsDefinitelyDifferent returns true. The STB
		/// comparer is built from the unfiltered diffs and disposed by the using block after its
		/// results are wrapped, so each comparer's STB items follow its ladder items.
		/// </summary>
		protected void UpdateLADDiffList(IList<CompareProgramDifferenceItem> list, Common.Compares.Ladders.ILadComparer ladcomparer)
		{
			IList<Common.Compares.Ladders.ILadDifference> diffs = ladcomparer.GetResults();

			foreach(Common.Compares.Ladders.ILadDifference diff in diffs)
			{
				CompareProgramDifferenceItem item = new CompareProgramDifferenceItem(diff);
				if(item.IsDefinitelyDifferent())
				{
					list.Add(item);
				}
			}

			using(Common.Compares.Ladders.ISTBComparer_InLadder comparer = ladcomparer.CreateSTBComparer(diffs))
			{
				foreach(Common.Compares.Ladders.ISTBDifference stb_diff in comparer.GetResults())
				{
					CompareProgramDifferenceItem_STB item = new CompareProgramDifferenceItem_STB(
						ladcomparer.GetLadderLocation(stb_diff),
						stb_diff
					);
					list.Add(item);
				}
			}
		}

		/// <summary>
		/// The SFC's own differences come first, followed by the ladder and STB differences of each
		/// ladder comparer it exposes.
		/// </summary>
		protected void UpdateSFCDiffList(IList<CompareProgramDifferenceItem> list, Common.Compares.Ladders.ISfcComparer sfccomparer)
		{
			foreach(Common.Compares.Ladders.ISfcDifference diff in sfccomparer.GetResults())
			{
				CompareProgramDifferenceItem_Sfc item = new CompareProgramDifferenceItem_Sfc(diff);
				list.Add(item);
			}

			foreach(Common.Compares.Ladders.ILadComparer ladcomparer in sfccomparer.GetLadderComparers())
			{
				UpdateLADDiffList(list, ladcomparer);
			}
		}

		/// <summary>
		/// Function-block differences are added unfiltered: all comparers in TargetAll mode, else
		/// just the selected comparer.
		/// </summary>
		protected void UpdateFuncBlockDifferenceList()
		{
			List<CompareFuncBlockDifferenceItem> list = new List<CompareFuncBlockDifferenceItem>();
			if(Core == null || SelectedSeries?.E != Enum_CompareSeries.FuncBlocks)
			{
				FuncBlockDifferenceList = list;
				return;
			}

			if(SelectedTarget is CompareTargetAll)
			{
				foreach(Common.Compares.FuncBlocks.IFuncBlockComparer comparer in Core.Fbks) 
				{
					foreach(Common.Compares.FuncBlocks.IFuncBlockDifference diff in comparer.GetResults())
					{
						CompareFuncBlockDifferenceItem item = new CompareFuncBlockDifferenceItem(diff);
						list.Add(item);
					}
				}
			}
			else if(SelectedTarget is Common.Compares.FuncBlocks.IFuncBlockComparer fbk_comparer)
			{
				foreach(Common.Compares.FuncBlocks.IFuncBlockDifference diff in fbk_comparer.GetResults())
				{
					CompareFuncBlockDifferenceItem item = new CompareFuncBlockDifferenceItem(diff);
					list.Add(item);
				}
			}

			FuncBlockDifferenceList = list;
		}

		/// <summary>
		/// In TargetAll mode all plain Modbus differences precede all SDO ones. A single target is
		/// either a plain or an SDO comparer, and its differences are wrapped in the matching item
		/// type.
		/// </summary>
		protected void UpdateModbusDifferenceList()
		{
			List<CompareModbusDifferenceItem> list = new List<CompareModbusDifferenceItem>();
			if(Core == null || SelectedSeries?.E != Enum_CompareSeries.Modbuses)
			{
				ModbusDifferenceList = list;
				return;
			}

			if(SelectedTarget is CompareTargetAll)
			{
				foreach(Common.Compares.Modbuses.IModbusComparer comparer in Core.Modbuses)
				{
					foreach(Common.Compares.Modbuses.IModbusDifference diff in comparer.GetResults())
					{
						CompareNormalModbusDifferenceItem item = new CompareNormalModbusDifferenceItem(diff);
						list.Add(item);
					}
				}

				foreach(Common.Compares.Modbuses.ISDOModbusComparer comparer in Core.SDO_Modbuses)
				{
					foreach(Common.Compares.Modbuses.ISDOModbusDifference diff in comparer.GetResults())
					{
						CompareSDOModbusDifferenceItem item = new CompareSDOModbusDifferenceItem(diff);
						list.Add(item);
					}
				}
			}
			else if(SelectedTarget is Common.Compares.Modbuses.IModbusComparer comparer)
			{
				foreach(Common.Compares.Modbuses.IModbusDifference diff in comparer.GetResults())
				{
					CompareNormalModbusDifferenceItem item = new CompareNormalModbusDifferenceItem(diff);
					list.Add(item);
				}
			}
			else if(SelectedTarget is Common.Compares.Modbuses.ISDOModbusComparer sdo_comparer)
			{
				foreach(Common.Compares.Modbuses.ISDOModbusDifference diff in sdo_comparer.GetResults())
				{
					CompareSDOModbusDifferenceItem item = new CompareSDOModbusDifferenceItem(diff);
					list.Add(item);
				}
			}

			ModbusDifferenceList = list;
		}

		protected void UpdateParamsDifferenceList()
		{
			if(Core == null || SelectedSeries?.E != Enum_CompareSeries.PlcParameters)
			{
				ParamsDifferenceList = new List<Common.Compares.Params.IProjectParamsDifference>();
				return;
			}

			// The parameter results are assigned directly; unlike the other lists, no new list is
			// built around them.
			ParamsDifferenceList = Core.ParamsComparer.GetResults();
		}

		/// <summary>
		/// A null Core sets all four to null, which disposes the previous syncs through the change
		/// callbacks. Otherwise new collections are built and assigned, which also disposes the old
		/// ones.
		/// </summary>
		protected void UpdateLSYNList()
		{
			if(Core == null)
			{
				FuncBlockLSYN0_List = null;
				FuncBlockLSYN1_List = null;
				StbLSYN0_Dict       = null;
				StbLSYN1_Dict       = null;
				return;
			}

			List<Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync> fbk_sync0_list = new List<Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync>();
			List<Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync> fbk_sync1_list = new List<Common.Compares.FuncBlocks.IFuncBlockDifference_LocationSync>();
			Dictionary<Common.Programs.Ladders.ISTB, Common.Compares.Ladders.ISTBDifference_LocationSync> std_sync0_dict = new Dictionary<Common.Programs.Ladders.ISTB, Common.Compares.Ladders.ISTBDifference_LocationSync>();
			Dictionary<Common.Programs.Ladders.ISTB, Common.Compares.Ladders.ISTBDifference_LocationSync> std_sync1_dict = new Dictionary<Common.Programs.Ladders.ISTB, Common.Compares.Ladders.ISTBDifference_LocationSync>();

			// Each function-block comparer gives one sync per side; a null result from
			// CreateLocationSync is dropped.
			foreach(var fbk_comparer in Core.Fbks)
			{
				var sync0 = fbk_comparer.CreateLocationSync(fbk_comparer.Fbk0);
				var sync1 = fbk_comparer.CreateLocationSync(fbk_comparer.Fbk1);

				if(sync0 != null)
				{
					fbk_sync0_list.Add(sync0);
				}
				if(sync1 != null)
				{
					fbk_sync1_list.Add(sync1);
				}
			}

			// STBs come only from the STB items in ProgramDifferenceList at this moment, so the
			// dictionaries stay empty unless the programs series is selected. ContainsKey keeps
			// the first difference's sync: three differences on the same STB pair give one entry
			// per dictionary.
			if(ProgramDifferenceList != null)
			{
				foreach(CompareProgramDifferenceItem_STB item in ProgramDifferenceList.Where(_item => _item is CompareProgramDifferenceItem_STB))
				{
					Common.Programs.Ladders.ISTB stb0 = item.Diff_Stb?.Stb0;
					Common.Programs.Ladders.ISTB stb1 = item.Diff_Stb?.Stb1;

					if(stb0 != null && 
						!std_sync0_dict.ContainsKey(stb0))
					{
						var sync0 = item.Diff_Stb.CreateLocationSync(stb0);
						if(sync0 != null)
						{
							std_sync0_dict[stb0] = sync0;
						}
					}

					if(stb1 != null && 
						!std_sync1_dict.ContainsKey(stb1))
					{
						var sync1 = item.Diff_Stb.CreateLocationSync(stb1);
						if(sync1 != null)
						{
							std_sync1_dict[stb1] = sync1;
						}
					}
				}
			}

			FuncBlockLSYN0_List = fbk_sync0_list;
			FuncBlockLSYN1_List = fbk_sync1_list;
			StbLSYN0_Dict       = std_sync0_dict;
			StbLSYN1_Dict       = std_sync1_dict;
		}

		/// <summary>
		/// One configurator instance applies its settings to all four difference grids.
		/// </summary>
		public void ApplyConfig()
		{
			Draverio.Simulate.DataGridConfigurator configurator = new Draverio.Simulate.DataGridConfigurator();
			configurator.ApplyConfig( DG_Programs );
			configurator.ApplyConfig( DG_FuncBlock );
			configurator.ApplyConfig( DG_Modbus );
			configurator.ApplyConfig( DG_Params );
		}

		/// <summary>
		/// Sets the scale of the side-1 function-block viewer inside this panel.
		/// </summary>
		public void SetFuncBlockScale(double scale)
		{
			UI_FbkView.Scale = scale;
		}

		/// <summary>
		/// Loaded can fire each time the control re-enters the visual tree. The null checks build
		/// each toolbar only once. The program and function-block toolbars get the same three
		/// commands; the Modbus toolbar gets one.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			if(UI_ToolBar.Tree == null)
			{
				MToolBarTree tree = new MToolBarTree();
				MToolBarTree tree_file = tree.AddG();
				tree_file.AddO().Command = MC.GetCommand(Enum_MUICommand.CP_Show_Difference	);
				tree_file.AddO().Command = MC.GetCommand(Enum_MUICommand.CP_Show_Difference_Extra	);
				tree_file.AddO().Command = MC.GetCommand(Enum_MUICommand.CP_Show_Difference_LadArea);
				tree_file.AddO().Command = MC.GetCommand(Enum_MUICommand.CP_Show_Difference_Error);
				UI_ToolBar.Tree = tree;
			}

			if(UI_ProgramLooking_ToolBar.Tree == null)
			{
				MToolBarTree tree = new MToolBarTree();
				MToolBarTree tree_file = tree.AddG();
				tree_file.AddO().Command = MC.GetCommand(Enum_MUICommand.CP_Compare_Program			);
				tree_file.AddO().Command = MC.GetCommand(Enum_MUICommand.CP_Compare_Program_Can_Edit	);
				tree_file.AddO().Command = MC.GetCommand(Enum_MUICommand.CP_Compare_Program_Can_Not_Edit	);
				UI_ProgramLooking_ToolBar.Tree = tree;
			}

			if(UI_FuncBlockLooking_ToolBar.Tree == null)
			{
				MToolBarTree tree = new MToolBarTree();
				MToolBarTree tree_file = tree.AddG();
				tree_file.AddO().Command = MC.GetCommand(Enum_MUICommand.CP_Compare_Program			);
				tree_file.AddO().Command = MC.GetCommand(Enum_MUICommand.CP_Compare_Program_Can_Edit	);
				tree_file.AddO().Command = MC.GetCommand(Enum_MUICommand.CP_Compare_Program_Can_Not_Edit	);
				UI_FuncBlockLooking_ToolBar.Tree = tree;
			}

			if(UI_ModbusLooking_ToolBar.Tree == null)
			{
				MToolBarTree tree = new MToolBarTree();
				MToolBarTree tree_file = tree.AddG();
				tree_file.AddO().Command = MC.GetCommand(Enum_MUICommand.CP_Compare_Program);
				UI_ModbusLooking_ToolBar.Tree = tree;
			}
		}
		private void OnUnloaded(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// Nothing happens without a selected row. Double-clicking the item already being viewed
		/// sets the same value, so no callback runs and the view is not scrolled again.
		/// </summary>
		private void DG_Programs_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if(SelectedProgramDifference != null)
			{
				// ProgramLooking is set first; its ShowAndHide call already shows the program
				// view, because that view has the highest priority.
				ProgramLooking   = SelectedProgramDifference;
				FuncBlockLooking = null;
				ModbusLooking = null;
			}
		}

		private void DG_FuncBlock_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if(SelectedFuncBlockDifference != null)
			{
				// ProgramLooking is cleared before FuncBlockLooking is set, so its callback
				// removes the old program marks while the home or Modbus view briefly shows; the
				// last assignment settles the visible view.
				ProgramLooking   = null;
				FuncBlockLooking = SelectedFuncBlockDifference;
				ModbusLooking = null;
			}
		}

		private void DG_Modbus_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if(SelectedModbusDifference != null)
			{
				// Same order as the other handlers: the two other views are cleared first, then
				// ModbusLooking builds the rows and ShowAndHide picks the plain or SDO grid.
				ProgramLooking   = null;
				FuncBlockLooking = null;
				ModbusLooking = SelectedModbusDifference;
			}
		}
	}
}
