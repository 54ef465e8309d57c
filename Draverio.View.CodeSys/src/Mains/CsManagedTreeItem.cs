/*
 * Wraps one CodeSys project object (project, application, device, task, POU, folder, library and
 * the like) as a node for the shared tree control. It picks the node's kind, header text and icon
 * by testing the wrapped object against a fixed list of types. It raises header change events when
 * a wrapped POU is renamed, and it forwards double-click, Enter and rename from the tree to the
 * matching project object. Nodes sort by kind first and then by header text.
 */
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Directories;
using Draverio.Common.Programs.CodeSys.Globals;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Programs.CodeSys.Tasks;
using Draverio.Common.Programs.CodeSys.Views;
using Draverio.Common.Programs.Devices;
using Draverio.Common.UI.TreeViews;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.View.CodeSys.Mains {
	/// <summary>
	/// Holds no children of its own: the tree position comes from the attached MTreeCore view, and
	/// `Parent` is read through it.
	/// </summary>
	public class CsManagedTreeItem : ICsManagedTreeItem, IMTreeCoreDataWithView, IMTreeCoreData, INotifyPropertyChanged, IComparable<IMTreeCoreData> {
		/// <summary>
		/// Icons load once from the application's image resources and are shared by every node.
		/// </summary>
		public static ImageSource Icon_Project = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysProject.png"));
		public static ImageSource Icon_Application = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysApplication.png"));
		public static ImageSource Icon_Device = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysDevice.png"));
		public static ImageSource Icon_Library = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysLibrary.png"));
		public static ImageSource Icon_LibraryGroup = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysLibraryGroup.png"));
		public static ImageSource Icon_LibraryManager = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysLibraryManager.png"));
		public static ImageSource Icon_PlcLogic = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysPlcLogic.png"));
		public static ImageSource Icon_TaskConfiguration = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysTaskConfiguration.png"));
		public static ImageSource Icon_Task = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysTask.png"));
		public static ImageSource Icon_TaskCall = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysTaskCall.png"));
		public static ImageSource Icon_Folder = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Folder.png"));
		public static ImageSource Icon_Program = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Program.png"));
		public static ImageSource Icon_IL = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/IL.png"));
		public static ImageSource Icon_ST = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/ST.png"));
		public static ImageSource Icon_FBD = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/FBD.png"));
		public static ImageSource Icon_SFC = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/SFC.png"));
		public static ImageSource Icon_Operator = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Operator.png"));
		public static ImageSource Icon_GVL = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/GVL.png"));

		/// <summary>
		/// Freezing makes each shared bitmap read-only, which WPF needs before a Freezable can be
		/// used from more than one thread, and it saves change tracking.
		/// </summary>
		static CsManagedTreeItem() {
			Icon_Project.Freeze();
			Icon_Application.Freeze();
			Icon_Device.Freeze();
			Icon_Library.Freeze();
			Icon_LibraryGroup.Freeze();
			Icon_LibraryManager.Freeze();
			Icon_PlcLogic.Freeze();
			Icon_TaskConfiguration.Freeze();
			Icon_Task.Freeze();
			Icon_TaskCall.Freeze();
			Icon_Folder.Freeze();
			Icon_Program.Freeze();
			Icon_IL.Freeze();
			Icon_ST.Freeze();
			Icon_FBD.Freeze();
			Icon_SFC.Freeze();
			Icon_Operator.Freeze();
			Icon_GVL.Freeze();
		}

		#region property
		private object data;
		/// <summary>
		/// Setting this moves the POU rename subscription from the old object to the new one.
		/// </summary>
		public object Data { get => data; set => _SetData(value); }

		private MTreeCore view;
		public MTreeCore View { get => view; set => _SetView(value); }

		object IMTreeCoreData.Header => _GetHeader();

		ImageSource IMTreeCoreData.Icon => _GetIcon();

		object IMTreeCoreData.ToolTipPreview => null;

		object IMTreeCoreData.ToolTip => null;

		/// <summary>
		/// Null when no view is attached, the view has no parent, or the parent view holds
		/// something other than a CsManagedTreeItem.
		/// </summary>
		public CsManagedTreeItem Parent => View?.Parent?.Data is CsManagedTreeItem ? (CsManagedTreeItem)View.Parent.Data : null;
		ICsManagedTreeItem ICsManagedTreeItem.Parent => Parent;

		/// <summary>
		/// Recomputed from `Data` on each read, so it follows a replaced `Data` without any cached
		/// state.
		/// </summary>
		public Enum_CsManagedTreeItem E => _GetE();
		#endregion property

		#region get
		/// <summary>
		/// Named objects return their own name. Tasks show the group too, for example a task "Main"
		/// in group "Cyclic" becomes "Main (Cyclic)". Project and device text comes from `MC.Pro`,
		/// not from `Data`. The kinds with no name get localized labels. Anything else returns the
		/// object itself, or "&lt;null&gt;" when `Data` is null.
		/// </summary>
		protected object _GetHeader() {
			if (Data is IPou) return ((IPou)Data).Name;
			if (Data is ICsOperator) return ((ICsOperator)Data).Type.Name;
			if (Data is ICsOperatorType) return ((ICsOperatorType)Data).Name;
			if (Data is ICsFolder) return ((ICsFolder)Data).Name;
			if (Data is ICsApplication) return ((ICsApplication)Data).Name;
			if (Data is ICodeSysProject) return MC.Pro.Name;
			if (Data is ICsTask) {
				var t = (ICsTask)Data;
				return $"{t.Name} ({t.TaskGroup})";
			}
			if (Data is ICsDevice) {
				var dev = MC.Pro.Device;
				return $"Device ({dev})";
			}
			if (Data is ICsCompiledLibrary) return ((ICsCompiledLibrary)Data).NameInfo.Name;
			if (Data is CsLibraryResourcesFolder) return ((CsLibraryResourcesFolder)Data).Name;
			if (Data is CsLibraryHistoryVersionGroup) return ((CsLibraryHistoryVersionGroup)Data).Name;
			if (Data is CsLibraryHistoryVersion) return ((CsLibraryHistoryVersion)Data).NameInfo.Version;
			// Reached only when no type test above matched, so just the kind-only containers and
			// unknown objects get here.
			switch (E) {
			case Enum_CsManagedTreeItem.PlcLogic: return Draverio.Common.Properties.Resources.CodeSys_PlcLogic;
			case Enum_CsManagedTreeItem.LibraryManager: return Draverio.Common.Properties.Resources.CodeSys_LibraryManager;
			case Enum_CsManagedTreeItem.TaskConfiguration: return Draverio.Common.Properties.Resources.CodeSys_TaskConfiguration;
			default: return (Data != null) ? Data : "<null>";
			}
		}
		/// <summary>
		/// The first matching test wins, so an object that implements several of these types gets
		/// the earliest kind. For example, an ICsGlobal that is also an IPou is a GVL. Unmatched
		/// objects, and a null `Data`, fall back to Project.
		/// </summary>
		protected Enum_CsManagedTreeItem _GetE() {
			if (Data is ICodeSysProject) return Enum_CsManagedTreeItem.Project;
			if (Data is ICsGlobal) return Enum_CsManagedTreeItem.GVL;
			if (Data is IPou) return Enum_CsManagedTreeItem.Pou;
			if (Data is ICsOperator) return Enum_CsManagedTreeItem.Operator;
			if (Data is ICsFolder) return Enum_CsManagedTreeItem.Folder;
			if (Data is ICsDevice) return Enum_CsManagedTreeItem.Device;
			if (Data is ICsPlcLogic) return Enum_CsManagedTreeItem.PlcLogic;
			if (Data is ICsApplication) return Enum_CsManagedTreeItem.Application;
			if (Data is ICsTaskConfiguration) return Enum_CsManagedTreeItem.TaskConfiguration;
			if (Data is ICsTaskCall) return Enum_CsManagedTreeItem.TaskCall;
			if (Data is ICsTask) return Enum_CsManagedTreeItem.Task;
			if (Data is ICsCompiledLibrary) return Enum_CsManagedTreeItem.Library;
			if (Data is ICsLibraryManager) return Enum_CsManagedTreeItem.LibraryManager;
			if (Data is CsLibraryResourcesFolder) return Enum_CsManagedTreeItem.Folder;
			if (Data is CsLibraryHistoryVersionGroup) return Enum_CsManagedTreeItem.LibraryGroup;
			if (Data is CsLibraryHistoryVersion) return Enum_CsManagedTreeItem.Library;
			return Enum_CsManagedTreeItem.Project;
		}

		/// <summary>
		/// Relies on `E`: a Pou kind means `Data` passed the IPou test, so the cast below holds.
		/// </summary>
		protected ImageSource _GetIcon() {
			switch (E) {
			case Enum_CsManagedTreeItem.Project: return Icon_Project;
			case Enum_CsManagedTreeItem.Folder: return Icon_Folder;
			case Enum_CsManagedTreeItem.GVL: return Icon_GVL;
			case Enum_CsManagedTreeItem.Pou:
				// POUs take their icon from their programming style. Condition, ST_Auto and
				// unknown styles share the program icon, and LD shares the FBD icon.
				switch (((IPou)Data).ProgStyle) {
				case Enum_PouProgStyle.Condition: return Icon_Program;
				case Enum_PouProgStyle.ST_Auto: return Icon_Program;
				case Enum_PouProgStyle.FBD: return Icon_FBD;
				case Enum_PouProgStyle.LD: return Icon_FBD;
				case Enum_PouProgStyle.IL: return Icon_IL;
				case Enum_PouProgStyle.ST: return Icon_ST;
				default: return Icon_Program;
				}
			case Enum_CsManagedTreeItem.Operator: return Icon_Operator;
			case Enum_CsManagedTreeItem.Device: return Icon_Device;
			case Enum_CsManagedTreeItem.PlcLogic: return Icon_PlcLogic;
			case Enum_CsManagedTreeItem.Application: return Icon_Application;
			case Enum_CsManagedTreeItem.Task: return Icon_Task;
			case Enum_CsManagedTreeItem.TaskCall: return Icon_TaskCall;
			case Enum_CsManagedTreeItem.TaskConfiguration: return Icon_TaskConfiguration;
			case Enum_CsManagedTreeItem.Library: return Icon_Library;
			case Enum_CsManagedTreeItem.LibraryGroup: return Icon_LibraryGroup;
			case Enum_CsManagedTreeItem.LibraryManager: return Icon_LibraryManager;
			}
			// Only reached for kinds the switch does not name.
			return Icon_Program;
		}
		#endregion get

		#region set
		/// <summary>
		/// The old POU is unsubscribed before `data` is replaced. Without this, a renamed POU that
		/// is no longer shown would still raise header changes on this node, and repeated sets of
		/// the same POU would stack up handlers.
		/// </summary>
		protected void _SetData(object value) {
			if (data is IPou) ((IPou)data).PropertyChanged -= OnPouPropertyChanged;
			data = value;
			if (data is IPou) ((IPou)data).PropertyChanged += OnPouPropertyChanged;
			IvProp("Pou");
		}
		protected void _SetView(MTreeCore value) {
			view = value;
			IvProp(nameof(View));
		}
		#endregion set

		#region IMTreeCoreData : IMTreeCore
		bool IMTreeCoreData.CanSelectWith(IMTreeCoreData _that) => false;

		/// <summary>
		/// Root nodes, which have no parent item, cannot be dragged.
		/// </summary>
		bool IMTreeCoreData.CanDrag() => Parent != null;

		/// <summary>
		/// Rejects sources that are not tree items of this type, and refuses a drop when this node
		/// lies under the dragged node.
		/// </summary>
		bool IMTreeCoreData.CanDrop(IMTreeCoreData _that) {
			if (!(_that is CsManagedTreeItem)) return false;
			if (IsChildOf((CsManagedTreeItem)_that)) return false;
			return true;
		}
		bool IMTreeCoreData.CanDrop(string filename) => false;

		protected bool IsAncestorOf(CsManagedTreeItem that) => view?.IsAncestorOf(that?.view) ?? false;
		protected bool IsChildOf(CsManagedTreeItem that) => view?.IsChildOf(that?.view) ?? false;

		/// <summary>
		/// Only the first dragged item is checked. An empty sequence yields null, which fails the
		/// type test, so the result is false.
		/// </summary>
		bool IMTreeCoreData.CanDropRange(IEnumerable<IMTreeCoreData> thats) => ((IMTreeCoreData)this).CanDrop(thats.FirstOrDefault());

		/// <summary>
		/// A single drop is wrapped in a one-element array so both drop paths share `DropRange`.
		/// </summary>
		void IMTreeCoreData.Drop(IMTreeCoreData _that) => ((IMTreeCoreData)this).DropRange(new IMTreeCoreData[] { _that });

		void IMTreeCoreData.Drop(string filename) {
		}

		void IMTreeCoreData.DropRange(IEnumerable<IMTreeCoreData> thats) {
		}

		bool IMTreeCoreData.CanContextMenu() => true;

		/// <summary>
		/// Returns a new empty list on each call, so the context menu gets no commands from this
		/// item.
		/// </summary>
		IList<ICommand> IMTreeCoreData.GetCommands() => new List<ICommand>();
		#endregion IMTreeCore

		#region IComparable<ICsManagedTreeItem>
		/// <summary>
		/// Orders by kind enum value first, then by the header's string form. Two POUs named "A"
		/// and "B" compare as "A" before "B", and equal kind and header give 0.
		/// </summary>
		public int CompareTo(ICsManagedTreeItem that) {
			int ret;
			if ((ret = _GetE().CompareTo(that.E)) != 0) return ret;
			if ((ret = _GetHeader().ToString().CompareTo(that.Header.ToString())) != 0) return ret;
			return 0;
		}
		/// <summary>
		/// A null other sorts before this item. Objects that are not CsManagedTreeItems are ordered
		/// by their type's GUID, which groups foreign node types together without comparing their
		/// content.
		/// </summary>
		int IComparable<IMTreeCoreData>.CompareTo(IMTreeCoreData other) {
			if (other == null) return 1;
			if (!(other is ICsManagedTreeItem)) return GetType().GUID.CompareTo(other.GetType().GUID);
			return CompareTo((ICsManagedTreeItem)other);
		}
		#endregion IComparable<ICsManagedTreeItem>

		#region INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raised without a handler check per name; a listener sees nothing if no one is
		/// subscribed.
		/// </summary>
		protected void IvProp(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		#endregion INotifyPropertyChanged

		#region event
		/// <summary>
		/// Property_Name: Header
		/// </summary>
		private void OnPouPropertyChanged(object sender, PropertyChangedEventArgs e) {
			// Only a POU's Name change affects this node, because the header shows the name; other
			// POU property changes are ignored.
			if (e.PropertyName.Equals(nameof(IPou.Name))) IvProp("Header");
		}
		#endregion event

		#region IMTreeCoreDataWithView
		public virtual void IvSelect() {
		}

		/// <summary>
		/// A POU opens its `Origin` in the main tab, and the library manager opens itself. Other
		/// kinds do nothing.
		/// </summary>
		public virtual void IvDoubleClick() {
			if (Data is IPou) {
				var ipou = (IPou)Data;
				MW.MainTab.Item_Show(ipou.Origin);
			}
			if (Data is ICsLibraryManager) {
				var mng = (ICsLibraryManager)Data;
				MW.MainTab.Item_Show(mng);
			}
		}

		public virtual void IvKeyEnter() {
			// Enter behaves exactly like a double-click.
			IvDoubleClick();
		}

		/// <summary>
		/// A POU gets a name made unique among the project's POUs, with the POU itself passed in
		/// alongside its name selector. Folders rename through their own method, and other kinds
		/// ignore the request.
		/// </summary>
		public virtual void IvRename(string newname) {
			if (Data is IPou) {
				var ipou = (IPou)Data;
				ipou.Name = MC.Pro.CodeSys.Pous.GetUniqueName(newname, _pou => _pou.Name, ipou);
				return;
			}
			if (Data is ICsFolder) ((ICsFolder)Data).Rename(newname);
		}
		#endregion IMTreeCoreDataWithView
	}
}
