/*
 * Holds the application-wide editor, compile, monitor, logging and serial auto-detect preferences,
 * and tells bound listeners about every change by raising PropertyChanging before and
 * PropertyChanged after each write. Most public setters route through a protected _Set helper that
 * brackets the field write with IvProp0 and IvProp1. Save writes a subset of the values into child
 * elements of a given XElement, and Load(XElement) reads them back through the public setters, so
 * listeners see loaded values arrive. Clone and Load(GlobalSetting) copy another instance the same
 * way, property by property, starting from the constructor defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;

using Draverio.Common.Langs;
using Draverio.Common.Comm;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;

using mdNode = System.Xml.Linq.XElement;

namespace Draverio.Common
{
	/// <summary>
	/// Implements both change-notification interfaces so UI bindings can follow each preference;
	/// the string passed to IvProp0/IvProp1 is the public property name, and that string is what
	/// listeners match on.
	/// </summary>
	public class GlobalSetting : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private Enum_CompanyStyle companystyle;
		private Enum_ShowMode showmode;
		private Enum_ShowValueMode showvaluemode;
		private Boolean showdword;
		private int ladminwidth;
		private int ladminheight;
		private int ladmaxwidth;
		private int ladmaxheight;
		private int stlminwidth;
		private int stlminheight;
		private int stlmaxwidth;
		private int stlmaxheight;
		private int fbdminwidth;
		private int fbdminheight;
		private int fbdmaxwidth;
		private int fbdmaxheight;
		private Boolean enterkeyensureinputargument;
		private Boolean continueinputnextargument;
		private Boolean isautosave;
		private int autosavetime;
		private Boolean isautocheck;
		private int autochecktime;
		private Boolean firstopencompile;
		private Boolean fastercompile;
		private Boolean ischeckcoil;
		private Boolean ischecktimer;
		private Boolean ischeckcounter;
		private Boolean ignorefusion;
		private Boolean isautodetectwhilecommunicationfailed;
		private Boolean autosavebeforecompile;
		/// <summary>
		/// Exposed only as a read-only IList, so callers edit the list in place. Save writes one
		/// PreferredTimeout element per entry, and Load refills it from a fixed table.
		/// </summary>
		private List<CommPreferredTimeout> preferredtimeouts;
		private Boolean monitorelementlist;
		private Boolean caneditwhilemonitor;
		private Boolean mouselefteditwhilemonitor;
		private Boolean monitorlistshowcomment;
		private Boolean antialiased;
		private Boolean cvtvcommentasct;
		private int stringcapacity;
		private int stringcapacityineditor;
		private Boolean ischecknestedcall;
		private LangText appname;
		private LangText corname;
		private Enum_LayoutStyle layoutstyle;
		private Boolean showallinelemlist;
		private ElementInitializeMode eleminitmode;
		private Boolean initexunits;
		private int recentfilecapacity;
		/// <summary>
		/// Exposed only as a read-only IList. Save stores each entry by enum name, and Load
		/// rebuilds the list from names or numbers, or from four default commands when the element
		/// is absent.
		/// </summary>
		private List<Enum_MUICommand> toplinecommands;
		private string usbfilesaveddirectory;
		private Boolean tracenetworkdata;
		private Boolean lognetworkdata;
		private Boolean logusbserialdetection;
		private Boolean elderappeditstyle;
		private Boolean useclassicmodbus;
		private bool applyprojectiponopen;
		private bool isautoselectoninstinput;
		private bool isautonewlineafterinst;
		/// <summary>
		/// Set inline rather than in the constructor. Neither Save nor Load(GlobalSetting) touches
		/// it, so loaded and cloned instances always start at 10.
		/// </summary>
		private int autobackuptime = 10;
		/// <summary>
		/// Holds the four-character text "null", not a null reference. Save assigns this value to
		/// XElement.Value, which throws on null, so the field must stay non-null for Save to
		/// finish.
		/// </summary>
		private string confirmedusbserial = "null";

		/// <summary>
		/// Fields are assigned directly here, so no notifications fire; no handler can be attached
		/// yet anyway. Fields not listed keep their CLR defaults: layoutstyle is 0, appname,
		/// corname and usbfilesaveddirectory are null, and the logging and network flags are false.
		/// </summary>
		public GlobalSetting()
		{
			this.companystyle = Enum_CompanyStyle.Norrotor;
			this.showmode = Enum_ShowMode.None;
			this.showvaluemode = Enum_ShowValueMode.Label;
			this.showdword = false;
			this.isautocheck = false;
			this.autochecktime = 1;
			this.isautosave = false;
			this.autosavebeforecompile = true;
			this.autosavetime = 10;
			this.ischeckcoil = false;
			this.ischecktimer = false;
			this.ischeckcounter = false;
			this.ignorefusion = false;
			this.firstopencompile = true;
			this.fastercompile = true;
			this.recentfilecapacity = 10;
			this.ladminwidth = 8;
			this.ladminheight = 1;
			this.ladmaxwidth = 256;
			this.ladmaxheight = 65536;
			this.stlminwidth = 5;
			this.stlminheight = 4;
			this.stlmaxwidth = 256;
			this.stlmaxheight = 1000000;
			this.fbdminwidth = 8;
			this.fbdminheight = 4;
			this.fbdmaxwidth = 256;
			this.fbdmaxheight = 65536;
			this.stringcapacity = 20000;
			this.stringcapacityineditor = 20;
			this.ischecknestedcall = false;
			this.enterkeyensureinputargument = true;
			this.continueinputnextargument = true;
			this.monitorelementlist = true;
			this.isautodetectwhilecommunicationfailed = true;
			this.caneditwhilemonitor = false;
			this.mouselefteditwhilemonitor = false;
			this.monitorlistshowcomment = true;
			this.antialiased = false;
			this.cvtvcommentasct = true;
			this.preferredtimeouts = new List<CommPreferredTimeout>();
			this.toplinecommands = new List<Enum_MUICommand>();
			// A new instance starts in Communication mode; Load(XElement) may replace it from the
			// ElementInitializeMode element.
			this.eleminitmode = new ElementInitializeMode(Enum_ElementInitializeMode.Communication);
			this.showallinelemlist = false;
		}

		#region Properties

		/// <summary>
		/// Each property below with a plain setter returns its field and hands writes to the
		/// matching _Set helper, so every assignment raises the Changing/Changed pair even when the
		/// value is unchanged.
		/// </summary>
		public Enum_CompanyStyle CompanyStyle
		{
			get { return companystyle; }
			set { this._SetCompanyStyle(value); }
		}
		public Enum_ShowMode ShowMode
		{
			get { return showmode; }
			set { this._SetShowMode(value); }
		}
		public Enum_ShowValueMode ShowValueMode
		{
			get { return showvaluemode; }
			set { this._SetShowValueMode(value); }
		}
		public Boolean ShowDWord
		{
			get { return showdword; }
			set { this._SetShowDWord(value); }
		}
		public int LadMinWidth
		{
			get { return ladminwidth; }
			set { this._SetLadMinWidth(value); }
		}
		public int LadMinHeight
		{
			get { return ladminheight; }
			set { this._SetLadMinHeight(value); }
		}
		public int LadMaxWidth
		{
			get { return ladmaxwidth; }
			set { this._SetLadMaxWidth(value); }
		}
		public int LadMaxHeight
		{
			get { return ladmaxheight; }
			set { this._SetLadMaxHeight(value); }
		}
		public int StlMinWidth
		{
			get { return stlminwidth; }
			set { this._SetStlMinWidth(value); }
		}
		public int StlMinHeight
		{
			get { return stlminheight; }
			set { this._SetStlMinHeight(value); }
		}
		public int StlMaxWidth
		{
			get { return stlmaxwidth; }
			set { this._SetStlMaxWidth(value); }
		}
		public int StlMaxHeight
		{
			get { return stlmaxheight; }
			set { this._SetStlMaxHeight(value); }
		}
		public int FbdMinWidth
		{
			get { return fbdminwidth; }
			set { this._SetFbdMinWidth(value); }
		}
		public int FbdMinHeight
		{
			get { return fbdminheight; }
			set { this._SetFbdMinHeight(value); }
		}
		public int FbdMaxWidth
		{
			get { return fbdmaxwidth; }
			set { this._SetFbdMaxWidth(value); }
		}
		public int FbdMaxHeight
		{
			get { return fbdmaxheight; }
			set { this._SetFbdMaxHeight(value); }
		}
		public Boolean EnterKeyEnsureInputArgument
		{
			get { return enterkeyensureinputargument; }
			set { this._SetEnterKeyEnsureInputArgument(value); }
		}
		public Boolean ContinueInputNextArgument
		{
			get { return continueinputnextargument; }
			set { this._SetContinueInputNextArgument(value); }
		}
		public Boolean IsAutoSave
		{
			get { return isautosave; }
			set { this._SetIsAutoSave(value); }
		}
		public int AutoSaveTime
		{
			get { return autosavetime; }
			set { this._SetAutoSaveTime(value); }
		}
		public int AutoBackupTime
		{
			get { return autobackuptime; }
			set { this._SetAutoBackupTime(value); }
		}
		public Boolean IsAutoCheck
		{
			get { return isautocheck; }
			set { this._SetIsAutoCheck(value); }
		}
		public int AutoCheckTime
		{
			get { return autochecktime; }
			set { this._SetAutoCheckTime(value); }
		}
		public Boolean FirstOpenCompile
		{
			get { return firstopencompile; }
			set { this._SetFirstOpenCompile(value); }
		}
		public Boolean FasterCompile
		{
			get { return fastercompile; }
			set { this._SetFasterCompile(value); }
		}
		public Boolean IsCheckCoil
		{
			get { return ischeckcoil; }
			set { this._SetIsCheckCoil(value); }
		}
		public Boolean IsCheckTimer
		{
			get { return ischecktimer; }
			set { this._SetIsCheckTimer(value); }
		}
		public Boolean IsCheckCounter
		{
			get { return ischeckcounter; }
			set { this._SetIsCheckCounter(value); }
		}
		/// <summary>
		/// This setter writes the field directly, so assigning IgnoreFusion raises neither
		/// PropertyChanging nor PropertyChanged, unlike its neighbours.
		/// </summary>
		public Boolean IgnoreFusion
		{
			get { return ignorefusion; }
			set { ignorefusion = value; }
		}
		public Boolean IsAutoDetectWhileCommunicationFailed
		{
			get { return isautodetectwhilecommunicationfailed; }
			set { this._SetIsAutoDetectWhileCommunicationFailed(value); }
		}
		public Boolean AutoSaveBeforeCompile
		{
			get { return autosavebeforecompile; }
			set { this._SetAutoSaveBeforeCompile(value); }
		}
		/// <summary>
		/// There is no setter; adding or removing entries changes the shared list and raises no
		/// notification.
		/// </summary>
		public IList<CommPreferredTimeout> PreferredTimeouts
		{
			get { return preferredtimeouts; }
		}
		public Boolean MonitorElementList
		{
			get { return monitorelementlist; }
			set { this._SetMonitorElementList(value); }
		}
		public Boolean CanEditWhileMonitor
		{
			get { return caneditwhilemonitor; }
			set { this._SetCanEditWhileMonitor(value); }
		}
		public Boolean MouseLeftEditWhileMonitor
		{
			get { return mouselefteditwhilemonitor; }
			set { this._SetMouseLeftEditWhileMonitor(value); }
		}
		public Boolean MonitorListShowComment
		{
			get { return monitorlistshowcomment; }
			set { this._SetMonitorListShowComment(value); }
		}
		public Boolean AntiAliased
		{
			get { return antialiased; }
			set { this._SetAntiAliased(value); }
		}
		public Boolean CvTvCommentAsCT
		{
			get { return cvtvcommentasct; }
			set { this._SetCvTvCommentAsCT(value); }
		}
		public int StringCapacity
		{
			get { return stringcapacity; }
			set { this._SetStringCapacity(value); }
		}
		public int StringCapacityInEditor
		{
			get { return stringcapacityineditor; }
			set { this._SetStringCapacityInEditor(value); }
		}
		public Boolean IsCheckNestedCall
		{
			get { return ischecknestedcall; }
			set { this._SetIsCheckNestedCall(value); }
		}
		public LangText AppName
		{
			get { return appname; }
			set { this._SetAppName(value); }
		}
		public LangText CorName
		{
			get { return corname; }
			set { this._SetCorName(value); }
		}
		public Enum_LayoutStyle LayoutStyle
		{
			get { return layoutstyle; }
			set { this._SetLayoutStyle(value); }
		}
		/// <summary>
		/// Notifies inline instead of through a _Set helper, but in the same order: Changing, then
		/// the write, then Changed.
		/// </summary>
		public Boolean ShowAllInElemList
		{
			get { return showallinelemlist; }
			set
			{
				IvProp0("ShowAllInElemList");
				showallinelemlist = value;
				IvProp1("ShowAllInElemList");
			}
		}
		/// <summary>
		/// Stores the reference it is given. Load(XElement) bypasses this setter and replaces the
		/// field directly, so that path raises no ElemInitMode notification.
		/// </summary>
		public ElementInitializeMode ElemInitMode
		{
			get { return eleminitmode; }
			set
			{
				IvProp0("ElemInitMode");
				eleminitmode = value;
				IvProp1("ElemInitMode");
			}
		}
		/// <summary>
		/// Each read builds a new two-element array, Communication then Program. Its entries are
		/// fresh objects, separate from the one held in ElemInitMode.
		/// </summary>
		public ElementInitializeMode[] ElemInitModeList
		{
			get
			{
				return new ElementInitializeMode[]
				{
					new ElementInitializeMode(Enum_ElementInitializeMode.Communication),
					new ElementInitializeMode(Enum_ElementInitializeMode.Program)
				};
			}
		}
		public Boolean InitializeExUnits
		{
			get { return initexunits; }
			set
			{
				IvProp0("InitializeExUnits");
				initexunits = value;
				IvProp1("InitializeExUnits");
			}
		}
		public int RecentFileCapacity
		{
			get { return recentfilecapacity; }
			set { this._SetRecentFileCapacity(value); }
		}
		/// <summary>
		/// Read-only list, as with PreferredTimeouts: callers change the contents, and those edits
		/// raise no notifications.
		/// </summary>
		public IList<Enum_MUICommand> ToplineCommands
		{
			get { return toplinecommands; }
		}
		public string UsbFileSavedDirectory
		{
			get { return usbfilesaveddirectory; }
			set { this._SetUsbFileSavedDirectory(value); }
		}
		public Boolean TraceNetworkData
		{
			get { return tracenetworkdata; }
			set { this._SetTraceNetworkData(value); }
		}
		public Boolean LogNetworkData
		{
			get { return lognetworkdata; }
			set { this._SetLogNetworkData(value); }
		}
		public Boolean LogUSBSerialDetection
		{
			get { return logusbserialdetection; }
			set { this._SetLogUSBSerialDetection(value); }
		}
		public Boolean ElderAppEditStyle
		{
			get { return elderappeditstyle; }
			set { this._SetElderAppEditStyle(value); }
		}
		public Boolean UseClassicModbus
		{
			get { return useclassicmodbus; }
			set { this._SetUseClassicModbus(value); }
		}
		public string ConfirmedUSBSerial
		{
			get { return confirmedusbserial; }
			set { this._SetConfirmedUSBSerial(value); }
		}
		/// <summary>
		/// Has no backing field and always returns true. It is not saved, loaded or copied.
		/// </summary>
		public Boolean SynchronizeDynamicIP
		{
			get { return true; }
		}
		/// <summary>
		/// The helper it calls is named _SetOpenProjectSettingIP, and the XML key is
		/// "OpenProjectSettingIP", but the notification name is "ApplyProjectIPOnOpen".
		/// </summary>
		public Boolean ApplyProjectIPOnOpen
		{
			get { return applyprojectiponopen; }
			set { this._SetOpenProjectSettingIP(value); }
		}
		public bool IsAutoSelectOnInstInput
		{
			get { return isautoselectoninstinput; }
			set { this._SetIsAutoSelectOnInstInput(value); }
		}
		public bool IsAutoNewLineAfterInst
		{
			get { return isautonewlineafterinst; }
			set { this._SetIsAutoNewLineAfterInst(value); }
		}

		#endregion
		#region Property Set Method

		/// <summary>
		/// Every _Set helper follows the same three steps with no equality check: IvProp0 with the
		/// public property name, the field write, then IvProp1. Protected, so a subclass can set
		/// values with notifications without going through the public property.
		/// </summary>
		protected void _SetCompanyStyle(Enum_CompanyStyle value)
		{
			IvProp0("CompanyStyle");
			companystyle = value;
			IvProp1("CompanyStyle");
		}
		protected void _SetShowMode(Enum_ShowMode value)
		{
			IvProp0("ShowMode");
			showmode = value;
			IvProp1("ShowMode");
		}
		protected void _SetShowValueMode(Enum_ShowValueMode value)
		{
			IvProp0("ShowValueMode");
			showvaluemode = value;
			IvProp1("ShowValueMode");
		}
		protected void _SetShowDWord(Boolean value)
		{
			IvProp0("ShowDWord");
			showdword = value;
			IvProp1("ShowDWord");
		}
		protected void _SetLadMinWidth(int value)
		{
			IvProp0("LadMinWidth");
			ladminwidth = value;
			IvProp1("LadMinWidth");
		}
		protected void _SetLadMinHeight(int value)
		{
			IvProp0("LadMinHeight");
			ladminheight = value;
			IvProp1("LadMinHeight");
		}
		protected void _SetLadMaxWidth(int value)
		{
			IvProp0("LadMaxWidth");
			ladmaxwidth = value;
			IvProp1("LadMaxWidth");
		}
		protected void _SetLadMaxHeight(int value)
		{
			IvProp0("LadMaxHeight");
			ladmaxheight = value;
			IvProp1("LadMaxHeight");
		}
		protected void _SetStlMinWidth(int value)
		{
			IvProp0("StlMinWidth");
			stlminwidth = value;
			IvProp1("StlMinWidth");
		}
		protected void _SetStlMinHeight(int value)
		{
			IvProp0("StlMinHeight");
			stlminheight = value;
			IvProp1("StlMinHeight");
		}
		protected void _SetStlMaxWidth(int value)
		{
			IvProp0("StlMaxWidth");
			stlmaxwidth = value;
			IvProp1("StlMaxWidth");
		}
		protected void _SetStlMaxHeight(int value)
		{
			IvProp0("StlMaxHeight");
			stlmaxheight = value;
			IvProp1("StlMaxHeight");
		}
		protected void _SetFbdMinWidth(int value)
		{
			IvProp0("FbdMinWidth");
			fbdminwidth = value;
			IvProp1("FbdMinWidth");
		}
		protected void _SetFbdMinHeight(int value)
		{
			IvProp0("FbdMinHeight");
			fbdminheight = value;
			IvProp1("FbdMinHeight");
		}
		protected void _SetFbdMaxWidth(int value)
		{
			IvProp0("FbdMaxWidth");
			fbdmaxwidth = value;
			IvProp1("FbdMaxWidth");
		}
		protected void _SetFbdMaxHeight(int value)
		{
			IvProp0("FbdMaxHeight");
			fbdmaxheight = value;
			IvProp1("FbdMaxHeight");
		}
		protected void _SetEnterKeyEnsureInputArgument(Boolean value)
		{
			IvProp0("EnterKeyEnsureInputArgument");
			enterkeyensureinputargument = value;
			IvProp1("EnterKeyEnsureInputArgument");
		}
		protected void _SetContinueInputNextArgument(Boolean value)
		{
			IvProp0("ContinueInputNextArgument");
			continueinputnextargument = value;
			IvProp1("ContinueInputNextArgument");
		}
		protected void _SetRecentFileCapacity(int value)
		{
			IvProp0("RecentFileCapacity");
			recentfilecapacity = value;
			IvProp1("RecentFileCapacity");
		}
		protected void _SetUsbFileSavedDirectory(string value)
		{
			IvProp0("UsbFileSavedDirectory");
			usbfilesaveddirectory = value;
			IvProp1("UsbFileSavedDirectory");
		}
		protected void _SetTraceNetworkData(Boolean value)
		{
			IvProp0("TraceNetworkData");
			tracenetworkdata = value;
			IvProp1("TraceNetworkData");
		}
		protected void _SetLogNetworkData(Boolean value)
		{
			IvProp0("LogNetworkData");
			lognetworkdata = value;
			IvProp1("LogNetworkData");
		}
		protected void _SetLogUSBSerialDetection(Boolean value)
		{
			IvProp0("LogUSBSerialDetection");
			logusbserialdetection = value;
			IvProp1("LogUSBSerialDetection");
		}
		protected void _SetElderAppEditStyle(Boolean value)
		{
			IvProp0("ElderAppEditStyle");
			elderappeditstyle = value;
			IvProp1("ElderAppEditStyle");
		}
		protected void _SetIsAutoSave(Boolean value)
		{
			IvProp0("IsAutoSave");
			isautosave = value;
			IvProp1("IsAutoSave");
		}
		protected void _SetAutoSaveTime(int value)
		{
			IvProp0("AutoSaveTime");
			autosavetime = value;
			IvProp1("AutoSaveTime");
		}
		protected void _SetAutoBackupTime(int value)
		{
			IvProp0("AutoBackupTime");
			autobackuptime = value;
			IvProp1("AutoBackupTime");
		}
		protected void _SetIsAutoCheck(Boolean value)
		{
			IvProp0("IsAutoCheck");
			isautocheck = value;
			IvProp1("IsAutoCheck");
		}
		protected void _SetAutoCheckTime(int value)
		{
			IvProp0("AutoCheckTime");
			autochecktime = value;
			IvProp1("AutoCheckTime");
		}
		protected void _SetFirstOpenCompile(Boolean value)
		{
			IvProp0("FirstOpenCompile");
			firstopencompile = value;
			IvProp1("FirstOpenCompile");
		}
		protected void _SetFasterCompile(Boolean value)
		{
			IvProp0("FasterCompile");
			fastercompile = value;
			IvProp1("FasterCompile");
		}
		protected void _SetIsCheckCoil(Boolean value)
		{
			IvProp0("IsCheckCoil");
			ischeckcoil = value;
			IvProp1("IsCheckCoil");
		}
		protected void _SetIsCheckTimer(Boolean value)
		{
			IvProp0("IsCheckTimer");
			ischecktimer = value;
			IvProp1("IsCheckTimer");
		}
		protected void _SetIsCheckCounter(Boolean value)
		{
			IvProp0("IsCheckCounter");
			ischeckcounter = value;
			IvProp1("IsCheckCounter");
		}
		protected void _SetIsAutoDetectWhileCommunicationFailed(Boolean value)
		{
			IvProp0("IsAutoDetectWhileCommunicationFailed");
			isautodetectwhilecommunicationfailed = value;
			IvProp1("IsAutoDetectWhileCommunicationFailed");
		}
		protected void _SetAutoSaveBeforeCompile(Boolean value)
		{
			IvProp0("AutoSaveBeforeCompile");
			autosavebeforecompile = value;
			IvProp1("AutoSaveBeforeCompile");
		}
		protected void _SetMonitorElementList(Boolean value)
		{
			IvProp0("MonitorElementList");
			monitorelementlist = value;
			IvProp1("MonitorElementList");
		}
		protected void _SetCanEditWhileMonitor(Boolean value)
		{
			IvProp0("CanEditWhileMonitor");
			caneditwhilemonitor = value;
			IvProp1("CanEditWhileMonitor");
		}
		protected void _SetMouseLeftEditWhileMonitor(Boolean value)
		{
			IvProp0("MouseLeftEditWhileMonitor");
			mouselefteditwhilemonitor = value;
			IvProp1("MouseLeftEditWhileMonitor");
		}
		protected void _SetMonitorListShowComment(Boolean value)
		{
			IvProp0("MonitorListShowComment");
			monitorlistshowcomment = value;
			IvProp1("MonitorListShowComment");
		}
		protected void _SetAntiAliased(Boolean value)
		{
			IvProp0("AntiAliased");
			antialiased = value;
			IvProp1("AntiAliased");
		}
		protected void _SetCvTvCommentAsCT(Boolean value)
		{
			IvProp0("CvTvCommentAsCT");
			cvtvcommentasct = value;
			IvProp1("CvTvCommentAsCT");
		}
		protected void _SetStringCapacity(int value)
		{
			IvProp0("StringCapacity");
			stringcapacity = value;
			IvProp1("StringCapacity");
		}
		protected void _SetStringCapacityInEditor(int value)
		{
			IvProp0("StringCapacityInEditor");
			stringcapacityineditor = value;
			IvProp1("StringCapacityInEditor");
		}
		protected void _SetAppName(LangText value)
		{
			IvProp0("AppName");
			appname = value;
			IvProp1("AppName");
		}
		protected void _SetCorName(LangText value)
		{
			IvProp0("CorName");
			corname = value;
			IvProp1("CorName");
		}
		protected void _SetLayoutStyle(Enum_LayoutStyle value)
		{
			IvProp0("LayoutStyle");
			layoutstyle = value;
			IvProp1("LayoutStyle");
		}
		/// <summary>
		/// After the usual notifications, the Device property on App.MC.Pro is assigned its own
		/// current value, which runs its setter again once the flag has changed. The null check
		/// skips this when Pro is null. Load(XElement), Load(GlobalSetting) and Clone all go
		/// through this setter, so each of them triggers the reassignment as well.
		/// </summary>
		protected void _SetUseClassicModbus(bool value)
		{
			IvProp0("UseClassicModbus");
			useclassicmodbus = value;
			IvProp1("UseClassicModbus");
			if (App.MC.Pro != null)
				App.MC.Pro.Device = App.MC.Pro.Device;
		}
		protected void _SetConfirmedUSBSerial(string value)
		{
			IvProp0("ConfirmedUSBSerial");
			confirmedusbserial = value;
			IvProp1("ConfirmedUSBSerial");
		}
		/// <summary>
		/// Backs ApplyProjectIPOnOpen; only the method name differs from the property name.
		/// </summary>
		protected void _SetOpenProjectSettingIP(bool value)
		{
			IvProp0("ApplyProjectIPOnOpen");
			applyprojectiponopen = value;
			IvProp1("ApplyProjectIPOnOpen");
		}
		protected void _SetIsAutoSelectOnInstInput(Boolean value)
		{
			IvProp0("IsAutoSelectOnInstInput");
			isautoselectoninstinput = value;
			IvProp1("IsAutoSelectOnInstInput");
		}
		protected void _SetIsAutoNewLineAfterInst(Boolean value)
		{
			IvProp0("IsAutoNewLineAfterInst");
			isautonewlineafterinst = value;
			IvProp1("IsAutoNewLineAfterInst");
		}
		protected void _SetIsCheckNestedCall(Boolean value)
		{
			IvProp0("IsCheckNestedCall");
			ischecknestedcall = value;
			IvProp1("IsCheckNestedCall");
		}

		#endregion

		public void Save(mdNode xe)
		{
			mdNode Editor, Performance, Other;
			mdNode node;

			Editor = xe.AddC("Editor");
			{
				// Enums are stored as their integer values and cast back in Load. Renumbering or
				// reordering members of these enums therefore changes how existing files are read.
				Editor.SetI("ShowMode", (int)showmode);
				Editor.SetI("ShowValueMode", (int)showvaluemode);
				// CompanyStyle is written here, but Load ignores the stored number and always sets
				// Norrotor.
				Editor.SetI("CompanyStyle", (int)companystyle);
				Editor.SetI("LayoutStyle", (int)layoutstyle);
				Editor.SetB("ShowDWord", this.ShowDWord);
				Editor.SetB("EnterKeyEnsureInputArgument", this.enterkeyensureinputargument);
				Editor.SetB("ContinueInputNextArgument", this.continueinputnextargument);
			}
			Performance = xe.AddC("Performance");
			{
				Performance.SetB("IsAutoSave", isautosave);
				Performance.SetI("AutoSaveTime", autosavetime);
				Performance.SetB("IsAutoCheck", isautocheck);
				Performance.SetI("AutoCheckTime", autochecktime);
				Performance.SetB("IsCheckCoil", ischeckcoil);
				Performance.SetB("IsCheckTimer", ischecktimer);
				Performance.SetB("IsCheckCounter", ischeckcounter);
				Performance.SetB("IgnoreFusion", ignorefusion);
				Performance.SetB("FirstOpenCompile", firstopencompile);
				// Written for completeness; Load forces FasterCompile to true whatever is stored.
				Performance.SetB("FasterCompile", fastercompile);
				Performance.SetB("MonitorElementList", monitorelementlist);
				Performance.SetB("MonitorListShowComment", monitorlistshowcomment);
				Performance.SetB("AntiAliased", antialiased);
				Performance.SetB("CvTvCommentAsCT", cvtvcommentasct);
				Performance.SetB("AutoSaveBeforeCompile", autosavebeforecompile);
				Performance.SetI("StringCapacity", stringcapacity);
				Performance.SetB("IsCheckNestedCall", this.ischecknestedcall);
			}
			Other = xe.AddC("Other");
			{
				Other.SetI("RecentFileCapacity", this.recentfilecapacity);
				Other.SetB("ElderAppEditStyle", this.elderappeditstyle);
				Other.SetB("UseClassicModbus", this.useclassicmodbus);
				// The key must match the one Load reads ("OpenProjectSettingIP"), not the property
				// name ApplyProjectIPOnOpen.
				Other.SetB("OpenProjectSettingIP", this.applyprojectiponopen);

				Other.SetB("IsAutoSelectOnInstInput", this.isautoselectoninstinput);
				Other.SetB("IsAutoNewLineAfterInst", this.isautonewlineafterinst);
			}
			// Commands are written by enum name, one Command child each. An empty list still
			// writes the parent element, and Load then leaves the list empty instead of installing
			// defaults.
			node = xe.AddC("ToplineCommands");
			foreach (Enum_MUICommand item in toplinecommands)
				node.AddC("Command").SetValue(item.ToString());

			// The flag and one PreferredTimeout child per list entry go here; Load reads back only
			// the flag.
			node = xe.AddC("AutoDetect");
			{
				node.SetB("WhileCommunicationFailed", isautodetectwhilecommunicationfailed);
				foreach (CommPreferredTimeout preferred in this.preferredtimeouts)
				{
					mdNode subnode = node.AddC("PreferredTimeout");
					subnode.SetI("Baudrate", preferred.Baudrate);
					subnode.SetI("Timeout", preferred.Timeout);
				}
			}
			// The remaining values are top-level elements holding plain text. bool.ToString
			// produces "True" or "False", which bool.Parse in Load accepts.
			xe.AddC("TraceNetworkData").Value = this.TraceNetworkData.ToString();
			xe.AddC("LogNetworkData").Value = this.LogNetworkData.ToString();
			xe.AddC("LogUSBSerialDetection").Value = this.LogUSBSerialDetection.ToString();
			// Writes the text of eleminitmode.E; Load parses it back with Enum.TryParse into
			// Enum_ElementInitializeMode.
			xe.AddC("ElementInitializeMode").Value = eleminitmode.E.ToString();
			xe.AddC("InitializeExUnits").Value = this.InitializeExUnits.ToString();
			xe.AddC("ConfirmedUSBSerial").Value = this.ConfirmedUSBSerial;
			xe.AddC("ShowAllInElementList").Value = this.ShowAllInElemList.ToString();
		}
		/// <summary>
		/// Each section is optional: a missing Editor, Performance or Other element leaves all of
		/// its properties as they were. Values go through the public setters, so attached listeners
		/// receive a notification pair for every loaded property.
		/// </summary>
		public void Load(mdNode xe)
		{
			mdNode Editor, Performance, Other;
			mdNode node;

			Editor = xe.Element("Editor");
			if (Editor != null)
			{
				this.ShowMode = (Enum_ShowMode)Editor.GetI("ShowMode");
				this.ShowValueMode = (Enum_ShowValueMode)Editor.GetI("ShowValueMode");
				// The saved CompanyStyle number is ignored; every load resets the style to
				// Norrotor.
				this.CompanyStyle = Enum_CompanyStyle.Norrotor;
				this.LayoutStyle = (Enum_LayoutStyle)Editor.GetI("LayoutStyle");
				this.ShowDWord = Editor.GetB("ShowDWord");
				this.EnterKeyEnsureInputArgument = Editor.GetB("EnterKeyEnsureInputArgument");
				this.ContinueInputNextArgument = Editor.GetB("ContinueInputNextArgument");
			}
			Performance = xe.Element("Performance");
			if (Performance != null)
			{
				this.IsAutoSave = Performance.GetB("IsAutoSave");
				this.AutoSaveTime = Performance.GetI("AutoSaveTime");
				this.IsAutoCheck = Performance.GetB("IsAutoCheck");
				this.AutoCheckTime = Performance.GetI("AutoCheckTime");
				this.IsCheckCoil = Performance.GetB("IsCheckCoil");
				this.IsCheckTimer = Performance.GetB("IsCheckTimer");
				this.IsCheckCounter = Performance.GetB("IsCheckCounter");
				this.IgnoreFusion = Performance.GetB("IgnoreFusion");
				this.FirstOpenCompile = Performance.GetB("FirstOpenCompile");
				// Forced on; the stored FasterCompile value is never read.
				this.FasterCompile = true;
				this.MonitorElementList = Performance.GetB("MonitorElementList");
				this.MonitorListShowComment = Performance.GetB("MonitorListShowComment");
				this.AntiAliased = Performance.GetB("AntiAliased");
				this.CvTvCommentAsCT = Performance.GetB("CvTvCommentAsCT");
				this.AutoSaveBeforeCompile = Performance.GetB("AutoSaveBeforeCompile");
				this.StringCapacity = Performance.GetI("StringCapacity");
				this.IsCheckNestedCall = Performance.GetB("IsCheckNestedCall");
			}
			Other = xe.Element("Other");
			if (Other != null)
			{
				this.RecentFileCapacity = Other.GetI("RecentFileCapacity");
				this.ElderAppEditStyle = Other.GetB("ElderAppEditStyle");
				this.UseClassicModbus = Other.GetB("UseClassicModbus");
				this.ApplyProjectIPOnOpen = Other.GetB("OpenProjectSettingIP");

				this.IsAutoSelectOnInstInput = Other.GetB("IsAutoSelectOnInstInput");
				this.IsAutoNewLineAfterInst = Other.GetB("IsAutoNewLineAfterInst");
			}
			// The list is cleared first, then refilled in document order. Each entry is tried as
			// an enum name, then as an integer. An entry that is neither is skipped without an
			// exception, so a file holding "Open", "7", "junk" yields two commands.
			node = xe.Element("ToplineCommands");
			if (node != null)
			{
				toplinecommands.Clear();
				foreach (mdNode subnode in node.Elements())
				{
					Enum_MUICommand udv;
					int idx;
					if (Enum.TryParse(subnode.Value, out udv))
						toplinecommands.Add(udv);
					else if (int.TryParse(subnode.Value, out idx))
						toplinecommands.Add((Enum_MUICommand)idx);
				}
			}
			else
			{
				// Only an absent ToplineCommands element installs the defaults New, Open, Save and
				// Close; a present but empty one leaves the list empty.
				toplinecommands.Clear();
				toplinecommands.Add(Enum_MUICommand.New);
				toplinecommands.Add(Enum_MUICommand.Open);
				toplinecommands.Add(Enum_MUICommand.Save);
				toplinecommands.Add(Enum_MUICommand.Close);
			}

			// Only WhileCommunicationFailed is read from this element. Any PreferredTimeout
			// children are ignored, and the list is replaced by seven fixed entries from 1200 to
			// 115200 with Timeout values from 5000 down to 500. Without an AutoDetect element the
			// list is kept, so a fresh instance stays empty.
			node = xe.Element("AutoDetect");
			if (node != null)
			{
				this.IsAutoDetectWhileCommunicationFailed = node.GetB("WhileCommunicationFailed");
				this.preferredtimeouts.Clear();
				this.preferredtimeouts.Add(new CommPreferredTimeout(1200) { Timeout = 5000 });
				this.preferredtimeouts.Add(new CommPreferredTimeout(2400) { Timeout = 2500 });
				this.preferredtimeouts.Add(new CommPreferredTimeout(4800) { Timeout = 1000 });
				this.preferredtimeouts.Add(new CommPreferredTimeout(9600) { Timeout = 1000 });
				this.preferredtimeouts.Add(new CommPreferredTimeout(19200) { Timeout = 1000 });
				this.preferredtimeouts.Add(new CommPreferredTimeout(38400) { Timeout = 1000 });
				this.preferredtimeouts.Add(new CommPreferredTimeout(115200) { Timeout = 500 });
			}
			// A value bool.Parse rejects, such as "yes" or an empty element, throws
			// FormatException, which is swallowed so the current value stays. The try also covers
			// the setter, so an exception from a change handler is swallowed too.
			node = xe.Element("TraceNetworkData");
			if (node != null)
			{
				try { this.TraceNetworkData = bool.Parse(node.Value); } catch (Exception) { }
			}
			node = xe.Element("LogNetworkData");
			if (node != null)
			{
				try { this.LogNetworkData = bool.Parse(node.Value); } catch (Exception) { }
			}
			node = xe.Element("LogUSBSerialDetection");
			if (node != null)
			{
				try { this.LogUSBSerialDetection = bool.Parse(node.Value); } catch (Exception) { }
			}
			// Unknown names keep the current mode. A recognised one replaces the field directly,
			// skipping the ElemInitMode setter and its notifications.
			node = xe.Element("ElementInitializeMode");
			if (node != null)
			{
				Enum_ElementInitializeMode mode;
				if (Enum.TryParse(node.Value, out mode))
					this.eleminitmode = new ElementInitializeMode(mode);
			}
			node = xe.Element("InitializeExUnits");
			if (node != null)
			{
				try { this.InitializeExUnits = bool.Parse(node.Value); } catch (Exception) { }
			}
			// XElement.Value gives an empty string for an empty element, so an empty
			// ConfirmedUSBSerial element replaces the "null" text with "".
			node = xe.Element("ConfirmedUSBSerial");
			if (node != null)
			{
				try { this.ConfirmedUSBSerial = node.Value; } catch (Exception) { }
			}
			node = xe.Element("ShowAllInElementList");
			if (node != null)
			{
				try { this.ShowAllInElemList = bool.Parse(node.Value); } catch (Exception) { }
			}
		}
		/// <summary>
		/// The new instance starts from constructor defaults and copies this one through
		/// Load(GlobalSetting). The clone has no event handlers, but the UseClassicModbus setter
		/// still touches App.MC.Pro. Values that Load(GlobalSetting) skips keep their constructor
		/// defaults in the clone: PreferredTimeouts and ToplineCommands are empty and
		/// AutoBackupTime is 10.
		/// </summary>
		public GlobalSetting Clone()
		{
			GlobalSetting ret;
			ret = new GlobalSetting();
			ret.Load(this);
			return ret;
		}
		/// <summary>
		/// Copies through the public setters, so handlers on this instance get a Changing/Changed
		/// pair for every copied property, changed or not. Not copied: AutoBackupTime,
		/// StringCapacityInEditor, AppName, CorName, UsbFileSavedDirectory, PreferredTimeouts and
		/// ToplineCommands. Reference-typed values such as ElemInitMode are assigned as references.
		/// </summary>
		public void Load(GlobalSetting that)
		{
			this.CompanyStyle = that.CompanyStyle;
			this.LayoutStyle = that.LayoutStyle;
			this.ShowMode = that.ShowMode;
			this.ShowValueMode = that.ShowValueMode;
			this.ShowDWord = that.ShowDWord;
			this.LadMinWidth = that.LadMinWidth;
			this.LadMaxWidth = that.LadMaxWidth;
			this.LadMinHeight = that.LadMinHeight;
			this.LadMaxHeight = that.LadMaxHeight;
			this.StlMinWidth = that.StlMinWidth;
			this.StlMaxWidth = that.StlMaxWidth;
			this.StlMinHeight = that.StlMinHeight;
			this.StlMaxHeight = that.StlMaxHeight;
			this.FbdMinWidth = that.FbdMinWidth;
			this.FbdMaxWidth = that.FbdMaxWidth;
			this.FbdMinHeight = that.FbdMinHeight;
			this.FbdMaxHeight = that.FbdMaxHeight;
			this.IsAutoSave = that.IsAutoSave;
			this.AutoSaveTime = that.AutoSaveTime;
			this.IsAutoCheck = that.IsAutoCheck;
			this.AutoCheckTime = that.AutoCheckTime;
			this.IsAutoDetectWhileCommunicationFailed = that.IsAutoDetectWhileCommunicationFailed;
			this.AutoSaveBeforeCompile = that.AutoSaveBeforeCompile;
			this.FirstOpenCompile = that.FirstOpenCompile;
			this.FasterCompile = that.FasterCompile;
			this.IsCheckCoil = that.IsCheckCoil;
			this.IsCheckTimer = that.IsCheckTimer;
			this.IsCheckCounter = that.IsCheckCounter;
			// Goes through the IgnoreFusion setter, which writes the field without raising
			// notifications.
			this.IgnoreFusion = that.IgnoreFusion;
			this.RecentFileCapacity = that.RecentFileCapacity;
			this.EnterKeyEnsureInputArgument = that.EnterKeyEnsureInputArgument;
			this.ContinueInputNextArgument = that.ContinueInputNextArgument;
			this.MonitorElementList = that.MonitorElementList;
			this.CanEditWhileMonitor = that.CanEditWhileMonitor;
			this.MouseLeftEditWhileMonitor = that.MouseLeftEditWhileMonitor;
			this.MonitorListShowComment = that.MonitorListShowComment;
			this.AntiAliased = that.AntiAliased;
			this.CvTvCommentAsCT = that.CvTvCommentAsCT;
			this.StringCapacity = that.StringCapacity;
			this.IsCheckNestedCall = that.IsCheckNestedCall;
			this.TraceNetworkData = that.TraceNetworkData;
			this.LogNetworkData = that.LogNetworkData;
			this.LogUSBSerialDetection = that.LogUSBSerialDetection;
			// Assigns the same ElementInitializeMode reference that 'that' holds, and raises
			// ElemInitMode notifications here, unlike the XML load path.
			this.ElemInitMode = that.ElemInitMode;
			this.InitializeExUnits = that.InitializeExUnits;
			this.ElderAppEditStyle = that.ElderAppEditStyle;
			this.UseClassicModbus = that.UseClassicModbus;
			this.ConfirmedUSBSerial = that.ConfirmedUSBSerial;
			this.ShowAllInElemList = that.ShowAllInElemList;
			this.ApplyProjectIPOnOpen = that.ApplyProjectIPOnOpen;
			this.IsAutoSelectOnInstInput = that.IsAutoSelectOnInstInput;
			this.IsAutoNewLineAfterInst = that.IsAutoNewLineAfterInst;
		}

		#region INotifyProperty メンバ

		/// <summary>
		/// Both events are raised only through IvProp0 and IvProp1. Clone does not carry
		/// subscribers over to the new instance.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Does nothing when no handler is attached. It runs before the field is written, so a
		/// handler that reads the property through its getter still sees the old value.
		/// </summary>
		protected void IvProp0(String name)
		{
			if (PropertyChanging != null)
				PropertyChanging(this, new PropertyChangingEventArgs(name));
		}
		/// <summary>
		/// Runs after the field is written, so a handler reading the property sees the new value.
		/// Paired with IvProp0 under the same name in every notifying setter.
		/// </summary>
		protected void IvProp1(String name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		#endregion
	}
}
