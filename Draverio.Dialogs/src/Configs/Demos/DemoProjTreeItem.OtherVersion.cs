/*
 * Describes one node of a fixed, read-only demo project tree shown by the shared tree control.
 * Each node holds an item kind, a folder kind, a parent and a name, all set once in the
 * constructor. The tree reads Header and Icon through the interface. Header builds a dotted path
 * from the root down to this node and looks up display text under that key. Icon picks an image
 * first by folder kind, and only then by item kind. Every selection, drag, drop, rename and
 * command member of the interface refuses or does nothing, so these nodes can only be viewed.
 */
using System;
using System.Collections.Generic;
using Draverio.Common;
using Draverio.Common.UI.Contexts;
using Draverio.Common.UI.TreeViews;
using Draverio.Common.Configs.Demos;
using System.ComponentModel;
using System.IO;
using System.Windows.Media;

namespace Draverio.Dialogs.Configs.Demos
{
	/// <summary>
	/// デモプロジェクトツリー項目。
	/// </summary>
	class DemoProjTreeItem : IDemoProjTreeItem, IMTreeCoreDataWithView
	{
		// プロパティ.
		public static ImageSource Icon_Project = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Project.png"));
		/// <summary>
		/// Icons are static, so they load once and every item shares them. Each pack URI needs the
		/// Draverio.View assembly and its image resource at run time. A failed load throws when
		/// this type is first used, wrapped in a TypeInitializationException.
		/// </summary>
		public static ImageSource Icon_Folder = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Folder.png"));
		public static ImageSource Icon_LockedFolder = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/LockedFolder.png"));
		public static ImageSource Icon_ProgramFolder = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/ProgramFolder.png"));
		public static ImageSource Icon_FuncBlockFolder = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/FuncBlockFolder.png"));
		public static ImageSource Icon_ModbusFolder = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/ModbusFolder.png"));
		public static ImageSource Icon_ElemList = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/ElemList.png"));
		public static ImageSource Icon_InitList = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/InitList.png"));
		public static ImageSource Icon_MoniList = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/MoniList.png"));
		public static ImageSource Icon_Program = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Program.png"));
		public static ImageSource Icon_Network = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Network.png"));
		public static ImageSource Icon_FuncBlock = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/FuncBlock.png"));
		public static ImageSource Icon_Func = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Func.png"));
		public static ImageSource Icon_UnitFolder = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/UnitFolder.png"));
		public static ImageSource Icon_Logical = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/ProgramFolder.png"));
		public static ImageSource Icon_Compare = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Compare.png"));
		public static ImageSource Icon_Control = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Control.png"));
		public static ImageSource Icon_Communication = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Communication.png"));
		public static ImageSource Icon_Convert = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Convert.png"));
		public static ImageSource Icon_Timer = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Timer.png"));
		public static ImageSource Icon_Counter = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Counter.png"));
		public static ImageSource Icon_Date = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Date.png"));
		public static ImageSource Icon_Integer = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Integer.png"));
		public static ImageSource Icon_Interuption = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Interuption.png"));
		public static ImageSource Icon_Move = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Move.png"));
		public static ImageSource Icon_Real = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Real.png"));
		public static ImageSource Icon_Shift = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Shift.png"));
		public static ImageSource Icon_Bit = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Bit.png"));
		public static ImageSource Icon_List = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/List.png"));
		public static ImageSource Icon_String = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/String.png"));
		public static ImageSource Icon_HighCount = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/HighCounter.png"));
		public static ImageSource Icon_Pulse = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Pulse.png"));
		public static ImageSource Icon_PID = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/PID.png"));
		public static ImageSource Icon_UnitIn = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/UnitIn.png"));
		public static ImageSource Icon_UnitOut = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/UnitOut.png"));
		public static ImageSource Icon_UnitOutRect = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/UnitOutRect.png"));

		/// <summary>
		/// 種類。
		/// </summary>
		public Enum_DemoProjTreeItem E { get { return e; } }
		/// <summary>
		/// Set only by the constructor and never reassigned, so a node's kind, folder, parent and
		/// name stay fixed for its lifetime, and its Path never changes once built.
		/// </summary>
		private Enum_DemoProjTreeItem e;
		/// <summary>
		/// フォルダ。
		/// </summary>
		public Enum_DemoProjTreeFolder F { get { return f; } }
		/// <summary>
		/// Folder kinds listed in _GetIcon decide the icon outright; any other value, such as none
		/// on leaf items, leaves the choice to the item kind.
		/// </summary>
		private Enum_DemoProjTreeFolder f;
		/// <summary>
		/// 親。
		/// </summary>
		public DemoProjTreeItem Parent { get { return parent; } }
		/// <summary>
		/// A null parent marks a root node; Path and the header key start from the nearest node
		/// whose parent is null.
		/// </summary>
		private DemoProjTreeItem parent;
		/// <summary>
		/// 名前。
		/// </summary>
		public string Name { get { return name; } }
		private string name;
		/// <summary>
		/// パス。
		/// </summary>
		public string Path
		{
			get
			{
				// Recurses up through the parents and joins the names with dots, root first. For
				// example, leaf "Sub1" under folder "Sub" under "Program" under "Project" yields
				// "Project.Program.Sub.Sub1".
				if(parent == null)
				{
					return Name;
				}
				else
				{
					return string.Format("{0}.{1}", parent.Path, Name);
				}
			}
		}
		
		// インタフェース実装.
		object IMTreeCoreData.Header { get { return _GetHeader(); } }
		/// <summary>
		/// Computed on every read with nothing cached in the node; the returned images are the
		/// shared static instances, so nodes never hold their own copy.
		/// </summary>
		ImageSource IMTreeCoreData.Icon { get { return _GetIcon(); } }
		/// <summary>
		/// Returning null for both tooltip members means these nodes supply no tooltip content.
		/// </summary>
		object IMTreeCoreData.ToolTip { get { return null; } }
		object IMTreeCoreData.ToolTipPreview { get { return null; } }

		// メソッド.

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name="_e"></param>
		/// <param name="_f"></param>
		/// <param name="_parent"></param>
		/// <param name="_name"></param>
		public DemoProjTreeItem(Enum_DemoProjTreeItem _e, Enum_DemoProjTreeFolder _f, DemoProjTreeItem _parent, string _name)
		{
			// No argument is checked. A parent must already exist when its child is built, which
			// is why the view creates each folder before the items beneath it.
			this.e = _e;
			this.f = _f;
			this.parent = _parent;
			this.name = _name;
		}

		/// <summary>
		/// ヘッダ取得。
		/// </summary>
		/// <returns></returns>
		protected object _GetHeader()
		{
			// The key is the full dotted path, so two nodes with the same name stay distinct when
			// their parents differ: the folder "Main" gives "DemoTree.Project.Program.Main", and
			// the leaf "Main" inside it gives "DemoTree.Project.Program.Main.Main".
			string key = string.Format("DemoTree.{0}", this.Path);
			// The visible text comes from the App.LS lookup under that key and not from Name
			// itself. Renaming a node or moving it under a different parent changes the key it
			// needs.
			string text = App.LS[key].ToString();
			return text;
		}

		/// <summary>
		/// アイコン取得。
		/// </summary>
		/// <returns></returns>
		protected ImageSource _GetIcon()
		{
			// The folder kind is tested before the item kind, so it wins. The "Main" folder, built
			// with item kind Project and folder kind Prg, gets the program-folder icon and never
			// reaches the switch below.
			if(this.f == Enum_DemoProjTreeFolder.Project)
			{
				return DemoProjTreeItem.Icon_Project;
			}
			// Program, Prg and Net folders all share one icon.
			if(this.f == Enum_DemoProjTreeFolder.Program
				|| this.f == Enum_DemoProjTreeFolder.Prg
				|| this.f == Enum_DemoProjTreeFolder.Net)
			{
				return DemoProjTreeItem.Icon_ProgramFolder;
			}
			if(this.f == Enum_DemoProjTreeFolder.FuncBlock)
			{
				return DemoProjTreeItem.Icon_FuncBlockFolder;
			}
			if(this.f == Enum_DemoProjTreeFolder.Modbus)
			{
				return DemoProjTreeItem.Icon_ModbusFolder;
			}
			if(this.f == Enum_DemoProjTreeFolder.ElemList)
			{
				return DemoProjTreeItem.Icon_ElemList;
			}
			if(this.f == Enum_DemoProjTreeFolder.InitList)
			{
				return DemoProjTreeItem.Icon_InitList;
			}
			if(this.f == Enum_DemoProjTreeFolder.MoniList)
			{
				return DemoProjTreeItem.Icon_MoniList;
			}
			if(this.f == Enum_DemoProjTreeFolder.Unit)
			{
				return DemoProjTreeItem.Icon_UnitFolder;
			}
			// Reached only when f matches none of the folder kinds tested above.
			switch(this.e)
			{
				case Enum_DemoProjTreeItem.Prg:
				case Enum_DemoProjTreeItem.PrgItself:
					// Both program item kinds share one icon. The leaf "Main" (Prg) and the leaves
					// "Sub1" to "Sub3" (PrgItself) therefore all show Icon_Program.
					return DemoProjTreeItem.Icon_Program;
				case Enum_DemoProjTreeItem.Net:
					return DemoProjTreeItem.Icon_Network;
				case Enum_DemoProjTreeItem.FuncBlock:
					return DemoProjTreeItem.Icon_FuncBlock;
				case Enum_DemoProjTreeItem.Func:
					return DemoProjTreeItem.Icon_Func;
				default:
					// Any other item kind whose folder kind also fell through, for example Project
					// paired with none, yields a null image.
					return null;
			}
		}
		#region インタフェース実装.
		/// <summary>
		/// These nodes never allow multi-selection, drag, drop or a context menu, and the paired
		/// action members are empty bodies, so nothing the tree forwards here changes any state.
		/// </summary>
		bool IMTreeCoreData.CanSelectWith(IMTreeCoreData that) { return false; }
		bool IMTreeCoreData.CanDrag() { return false; }
		bool IMTreeCoreData.CanDrop(IMTreeCoreData that) { return false; }
		bool IMTreeCoreData.CanDrop(string filename) { return false; }
		bool IMTreeCoreData.CanDropRange(IEnumerable<IMTreeCoreData> thats) { return false; }
		void IMTreeCoreData.Drop(IMTreeCoreData that) { }
		void IMTreeCoreData.Drop(string filename) { }
		void IMTreeCoreData.DropRange(IEnumerable<IMTreeCoreData> thats) { }
		bool IMTreeCoreData.CanContextMenu() { return false; }
		/// <summary>
		/// Returns a new empty array on each call rather than null, so callers can enumerate the
		/// result without a null check.
		/// </summary>
		IList<System.Windows.Input.ICommand> IMTreeCoreData.GetCommands() { return new System.Windows.Input.ICommand[0]; }
		void IMTreeCoreData.IvSelect() { }
		void IMTreeCoreData.IvDoubleClick() { }
		void IMTreeCoreData.IvKeyEnter() { }
		void IMTreeCoreData.IvRename(string newname) { }
		/// <summary>
		/// Returning 0 makes every pair of nodes compare as equal.
		/// </summary>
		int IComparable<IMTreeCoreData>.CompareTo(IMTreeCoreData other) { return 0; }
		/// <summary>
		/// Stores whatever tree node is assigned to it; no code in this class reads the value.
		/// </summary>
		MTreeCore IMTreeCoreDataWithView.View { get; set; }
		#endregion

		#region イベント.
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// プロパティ変更通知。
		/// </summary>
		/// <param name="name"></param>
		protected void IvProp(string name)
		{
			// The event is raised only when at least one handler is attached; with no handler the
			// call does nothing.
			if(this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}
		#endregion
	}
}
