/*
 * Wraps either a named folder or an IGFile as a node for an MTreeCore tree. It supplies the header
 * text, icon and sort order, and it refuses selection with other items, dragging, dropping and
 * context menus. The isfolder flag set by CreateFolder or Create decides the kind, and Header,
 * Icon and CompareTo read that flag together with foldername or gfile. The property setters raise
 * PropertyChanged so bound views refresh. A double-click or Enter hands the item to the assigned
 * selector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.TreeViews;
using Draverio.Common.MotionControls;
using Draverio.Common.MotionControls.GCode;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;

namespace Draverio.View.UDVs.Visuals
{
	public class GCodeTreeItem : IMTreeCoreDataWithView, INotifyPropertyChanged, IComparable<IMTreeCoreData>
	{
		private UDVRouteSimulateSelector selector;
		private bool isfolder;
		private string foldername;
		private IGFile gfile;
		private MTreeCore view;
		/// <summary>
		/// Only isfolder and foldername are set and gfile stays null, so Header shows the folder
		/// name and CompareTo never reads gfile for this item.
		/// </summary>
		public static GCodeTreeItem CreateFolder(string foldername)
		{
			return new GCodeTreeItem()
			{
				isfolder = true,
				foldername = foldername,
			};
		}
		/// <summary>
		/// CompareTo reads gfile.Name of every non-folder item, so the IGFile passed here must be
		/// non-null for the item to be sorted against other files.
		/// </summary>
		public static GCodeTreeItem Create(IGFile gfile)
		{
			return new GCodeTreeItem()
			{
				isfolder = false,
				gfile = gfile,
			};
		}
		public UDVRouteSimulateSelector Selector
		{
			get
			{
				return selector;
			}
			set
			{
				selector = value;
				IvProp(nameof(Selector));
			}
		}
		public bool IsFolder
		{
			get
			{
				return isfolder;
			}
			set
			{
				isfolder = value;
				IvProp(nameof(IsFolder));
			}
		}
		public string FolderName
		{
			get
			{
				return foldername;
			}
			set
			{
				foldername = value;
				IvProp(nameof(FolderName));
			}
		}
		public IGFile GFile
		{
			get
			{
				return gfile;
			}
			set
			{
				gfile = value;
				IvProp(nameof(GFile));
			}
		}
		public MTreeCore View
		{
			get
			{
				return view;
			}
			set
			{
				view = value;
				IvProp(nameof(View));
			}
		}
		/// <summary>
		/// Shared by all items and loaded once from the Draverio.View assembly.
		/// </summary>
		public static ImageSource Icon_Folder = new BitmapImage(new Uri(
			$"pack://application:,,,/Draverio.View;component/Images/Tree/Folder.png"
		));
		public static ImageSource Icon_GCode = new BitmapImage(new Uri(
			$"pack://application:,,,/Draverio.View;component/Images/MC/GCode.png"
		));
		/// <summary>
		/// A file item without a gfile gets a null header through the null-conditional.
		/// </summary>
		object IMTreeCoreData.Header => isfolder ? (object)foldername : gfile?.Name;
		ImageSource IMTreeCoreData.Icon => isfolder ? Icon_Folder : Icon_GCode;
		object IMTreeCoreData.ToolTipPreview => null;
		object IMTreeCoreData.ToolTip => null;
		bool IMTreeCoreData.CanSelectWith(IMTreeCoreData _that)
		{
			return false;
		}
		bool IMTreeCoreData.CanDrag()
		{
			return false;
		}
		bool IMTreeCoreData.CanDrop(IMTreeCoreData _that)
		{
			return false;
		}
		bool IMTreeCoreData.CanDrop(string filename)
		{
			return false;
		}
		bool IMTreeCoreData.CanDropRange(IEnumerable<IMTreeCoreData> thats)
		{
			return false;
		}
		void IMTreeCoreData.Drop(IMTreeCoreData _that) { }
		void IMTreeCoreData.Drop(string filename) { }
		void IMTreeCoreData.DropRange(IEnumerable<IMTreeCoreData> thats) { }
		bool IMTreeCoreData.CanContextMenu()
		{
			return false;
		}
		IList<ICommand> IMTreeCoreData.GetCommands()
		{
			return new List<ICommand>();
		}
		/// <summary>
		/// Orders by kind first and then by name. Because false sorts before true, files come
		/// before folders: a file compared with a folder gives false.CompareTo(true) = -1. Two
		/// folders compare foldername, and two files compare gfile.Name, both with
		/// string.CompareTo, which is culture-sensitive.
		/// </summary>
		public int CompareTo(GCodeTreeItem that)
		{
			int result = 0;
			result = isfolder.CompareTo(that.isfolder);
			if(result != 0)
				return result;
			if(isfolder)
			{
				result = foldername.CompareTo(that.foldername);
				if(result != 0)
					return result;
			}
			if (!isfolder)
			{
				result = gfile.Name.CompareTo(that.gfile.Name);
				if (result != 0)
					return result;
			}
			return 0;
		}
		/// <summary>
		/// A null other counts as smaller, so this item returns 1.
		/// </summary>
		int IComparable<IMTreeCoreData>.CompareTo(IMTreeCoreData other)
		{
			if (other == null)
				return 1;
			if(!(other is GCodeTreeItem that))
				return GetType().GUID.CompareTo(other.GetType().GUID);
			return CompareTo(that);
		}
		public event PropertyChangedEventHandler PropertyChanged;
		protected void IvProp(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
		protected void IvPropDispatcher(string name)
		{
			// Raises the event on the dispatcher of Draverio.Common.App.MW and blocks until it has
			// run.
			Draverio.Common.App.MW.Dispatcher.Invoke(() =>
			{
				IvProp(name);
			});
		}
		public void IvSelect()
		{

		}
		/// <summary>
		/// Does nothing when no selector has been assigned.
		/// </summary>
		public void IvDoubleClick()
		{
			selector?.Select(this);
		}
		public void IvKeyEnter()
		{
			// Enter behaves exactly as a double-click.
			IvDoubleClick();
		}
		public void IvRename(string newname)
		{

		}
	}
}
