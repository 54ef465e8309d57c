/*
 * Models one node of a wizard's page tree, described by a list of string arguments and holding its
 * own items and child pages. Argument 0 names the page, and argument 1 names the member of the
 * parent's Data (or the core's Data) that this page binds to. Later entries hold per-language
 * display names, and a non-empty argument 4 names a member of the page's own Data that drives
 * IsVisible. Page and data paths are built by joining names with dots up the parent chain. The
 * class also feeds a tree view: it supplies a header and icon, refuses drag, drop and context
 * menus, and finds neighbouring pages through the attached tree node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.TreeViews;
using Draverio.Common.Wizard;


namespace Draverio.Wizard
{
	public class WizardPage:DependencyObject, IWizardPage, IMTreeCoreDataWithView, INotifyPropertyChanged
	{
		//Icon_*:アイコンの宣言
		public static	ImageSource	Icon_Default;
		public static	ImageSource	Icon_Ok;
		public static	ImageSource	Icon_Error;



		#region	DependencyProperty
				//DataProperty	{{{
		public static	readonly	DependencyProperty	DataProperty	=	DependencyProperty
				.Register(
					"Data",
					typeof(object),
					typeof(WizardPage),
					new PropertyMetadata(
						null,
						new PropertyChangedCallback(OnPropertyChanged_Data)
					)
				);
		public object	Data
		{
			get{	return GetValue(DataProperty);	}
			set{	SetValue(DataProperty,value);	}
		}
		private static void	OnPropertyChanged_Data(DependencyObject d,DependencyPropertyChangedEventArgs e)
		{
			if(d is WizardPage)
				((WizardPage)d)
					.OnDataChanged(e);
		}
		protected void	OnDataChanged(DependencyPropertyChangedEventArgs e)
		{
		}
		//}}}
				//IsVisibleProperty	{{{
		public static	readonly	DependencyProperty	IsVisibleProperty	=	DependencyProperty
				.Register(
					"IsVisible",
					typeof(Boolean),
					typeof(WizardPage),
					new PropertyMetadata(
						true,
						new PropertyChangedCallback(OnPropertyChanged_IsVisible)
					)
				);
		public bool	IsVisible
		{
			get{	return (bool)GetValue(IsVisibleProperty);	}
			set{	SetValue(IsVisibleProperty,value);	}
		}
		private static void OnPropertyChanged_IsVisible(DependencyObject d,DependencyPropertyChangedEventArgs e)
		{
			if(d is WizardPage)
				((WizardPage)d)
					.OnIsVisibleChanged(e);
		}
		protected	virtual	void	OnIsVisibleChanged(DependencyPropertyChangedEventArgs e)
		{
			// Forwards visibility changes to the owning core so that listeners of
			// PagePropertyChanged see them; a page without a core reports nothing.
			root?.IvPageProp(this,e);
		}
		//}}}
		#endregion



		//コンストラクタ:インスタンス作成時の処理
		static WizardPage()
		{
			Icon_Default	=	new BitmapImage(
									new Uri(
										$"pack://application:,,,/Draverio.Wizard;component/Images/TreeIcon_Default.png"
									)
								);
			Icon_Ok			=	new BitmapImage(
									new Uri(
										$"pack://application:,,,/Draverio.Wizard;component/Images/TreeIcon_Ok.png"
									)
								);
			Icon_Error		=	new BitmapImage(
									new Uri(
										$"pack://application:,,,/Draverio.Wizard;component/Images/TreeIcon_Error.png"
									)
								);
			// Freezing makes the shared images immutable, so every page and any thread can use the
			// same instances.
			Icon_Default.Freeze();
			Icon_Ok.Freeze();
			Icon_Error.Freeze();
		}


		//インスタンス変数宣言
		protected	WizardCore				root;
		protected	WizardPage				parent;
		protected	int						id;
		protected	List<WizardPage>		children;
		protected	List<WizardPageItem>	items;
		protected	List<string>			args;


		#region	プロパティ
		public WizardCore	Root
		{	get { return root; }	}
		public WizardPage	Parent
		{	get { return parent; }	}
		public int			ID
		{
			get	{	return id;	}
			set	{	id	=	value;	}
		}
		IWizardPage	IWizardPage.Parent	{	get	{	return	Parent;	}	}
		public IList<WizardPage>		Children
		{
			get	{	return	children;	}
		}
		public IList<WizardPageItem>	Items
		{
			get	{	return	items;	}
		}
		public IList<string>			Args
		{
			get	{	return	args;	}
		}

		public string	PageName
		{
			get
			{
				if(args.Count()<1)
					return	"Default";

				return	args[0];
			}
		}
		public string	PagePath
		{
			get
			{
				// A page named "b" under a page named "a" yields "a.b"; a page without a parent
				// yields just its own name.
				if(parent==null)	return	PageName;
				return	PathCombine(parent.PagePath,PageName);
			}
		}
		public string	DataName
		{
			get
			{
				if(args.Count()<2)
					return	string.Empty;

				return	args[1];
			}
		}
		public string	DataPath
		{
			get
			{
				// PathCombine drops empty data names, so a page without argument 1 has the same
				// data path as its parent.
				if(parent==null)	return	DataName;
				return	PathCombine(parent.DataPath,DataName);
			}
		}
		public string	ShowName
		{
			get
			{
				if(args.Count()<3)
					return	"Default";


				// Display names start at argument 2 and are indexed by the current language, and
				// the first name is used when that language has no entry. With language 1, four
				// arguments give args[3], while three arguments give args[2].
				if(2+Common.App.LS.Lang>=args.Count())
					return	args[2];

				return	args[2+Common.App.LS.Lang];
			}
		}
		public int		ItemsCount
		{
			get
			{
				return	items.Count();
			}
		}
		#endregion


		/// <summary>
		/// Joins two path parts with a dot, dropping an empty side so that no stray dot appears:
		/// ("", "b") gives "b", and ("a", "b") gives "a.b".
		/// </summary>
		public static string	PathCombine(string p0,string p1)
		{
			if(string.IsNullOrEmpty(p0))	return	p1;
			if(string.IsNullOrEmpty(p1))	return	p0;
			return	$"{p0}.{p1}";
		}
		/// <summary>
		/// Removes and returns the first segment of a dotted path and leaves the remainder in p:
		/// "a.b.c" returns "a" and leaves "b.c". A path with no dot is returned whole, and p
		/// becomes empty.
		/// </summary>
		public static string	PathFirst(ref string p)
		{
			int slash	=	p.IndexOf('.');
			if(slash<0)
			{
				string	rt	=	p;
				p	=	string.Empty;
				return	rt;
			}
			else
			{
				string	rt	=	p.SafeSub(0,slash);
				p	=	p.SafeSub(slash+1);
				return	rt;
			}
		}
		public WizardPage(WizardCore _root)
		{
					//変数初期化
			root		=	_root;
			parent		=	null;
			children	=	new List<WizardPage>();
			items		=	new List<WizardPageItem>();
			args		=	new List<string>();
		}
		/// <summary>
		/// Takes its core from the parent; a null parent leaves both core and parent null.
		/// </summary>
		public WizardPage(WizardPage _parent)
		{
					//変数初期化
			root		=	_parent?.Root;
			parent		=	_parent;
			children	=	new List<WizardPage>();
			items		=	new List<WizardPageItem>();
			args		=	new List<string>();
		}
		#region	IWizardPage
				//プロパティ
		public int	Count
		{	get	{
			return	children.Count();
		}}
		public IWizardPage	this[int id]
		{	get	{
			// An index out of range returns null rather than throwing.
			if(id<0 || id>=Count)	return	null;
			return	children[id];
		}}
		public IWizardPage	this[string path]
		{	get	{
				//Pathが捨ててあるならこのページ
			if(string.IsNullOrEmpty(path))	return	this;

				//子検索
			string		root	=	PathFirst(ref path);
			IWizardPage	found;
			foreach(var child in children)
				if(child.PageName.Equals(root))
					if((found=child[path])!=null)
						return	found;

				//なけりゃ null
			return	null;
		}}


				//メソッド
		public string			GetArg(int id)
		{
			if(id<0 || id>=args.Count())	return	string.Empty;
			return	args[id];
		}
		public IWizardPageItem	GetItem(int id)
		{
			if(id<0 || id>=items.Count())	return	null;
			return	items[id];
		}


				//メソッド
		public IWizardPage	Clone()
		{
			return	Clone(null);
		}
		public IWizardPage	Clone(IWizardPage _parent)
		{
			// Only arguments and items are copied: the clone starts with no children and an ID of
			// 0. A clone made without a parent keeps this page's core.
			var	rt	=	_parent==null ? new WizardPage(root) : new WizardPage((WizardPage)_parent);
			rt.Load(this);
			return	rt;
		}
		public void Load(IWizardPage _that)
		{
			var	that	=	(WizardPage)_that;

			LoadArgs(that.Args);
			LoadItems(that);
		}
		public void LoadArgs(IEnumerable<string> _args)
		{
			// ToList stores a new list, so later changes to the source sequence do not reach this
			// page. The arguments must be set before the bindings below, because DataName and
			// GetArg read them.
			args	=	_args.ToList();
			// Binds Data one way to the member named by DataName on the parent page, or on the
			// core for a top-level page. For example, DataName "Net" binds to Source.Data.Net; an
			// empty DataName gives the path "Data", so the page shows its source's whole data.
			Binding	db		=	new Binding((PathCombine("Data",DataName)))	{
										Source	=	parent ?? (object)root,
										Mode	=	BindingMode.OneWay,
									};
			BindingOperations.SetBinding(
				this,
				DataProperty,
				db
			);
			if(!string.IsNullOrEmpty(GetArg(4)))	{
				// This binding's source is this page, so argument 4 names a member of the page's
				// own Data rather than the parent's.
				Binding	vs	=	new Binding((PathCombine("Data",GetArg(4))))	{
									Source	=	this,
									Mode	=	BindingMode.OneWay,
								};
				BindingOperations.SetBinding(
					this,
					IsVisibleProperty,
					vs
				);
			}
		}
		internal	void	LoadItems(WizardPage that)
		{
			// Replaces the items with copies owned by this page, so the copied items bind against
			// this page instead of the source page.
			items.Clear();
			foreach(var itm in that.Items)
				items.Add((WizardPageItem)itm.Clone(this));
		}
		#endregion



		#region	IMTreeCoreData
		private	MTreeCore		treecore;
		public	MTreeCore		TreeCore
		{
			get	{	return	treecore;	}
			set	{	treecore	=	value;	}
		}
		MTreeCore		IMTreeCoreDataWithView.View
		{
			get	{	return	TreeCore;	}
			set	{	TreeCore	=	value;	}
		}
		object			IMTreeCoreData.Header
		{
			get	{	return	ShowName;	}
		}
		ImageSource		IMTreeCoreData.Icon
		{
			// Always the default icon, whatever the page's state.
			get	{	return	Icon_Default;	}
		}
		object			IMTreeCoreData.ToolTipPreview
		{
			get	{	return	null;	}
		}
		object			IMTreeCoreData.ToolTip
		{
			get	{	return	null;	}
		}
		bool	IMTreeCoreData.CanSelectWith(IMTreeCoreData that)
		{
			return	false;
		}
		bool	IMTreeCoreData.CanDrag()
		{
			return	false;
		}
		bool	IMTreeCoreData.CanDrop(IMTreeCoreData that)
		{
			return	false;
		}
		bool	IMTreeCoreData.CanDrop(string filename)
		{
			return	false;
		}
		bool	IMTreeCoreData.CanDropRange(IEnumerable<IMTreeCoreData> thats)
		{
			return	false;
		}
		void		IMTreeCoreData.Drop(IMTreeCoreData that)
		{
		}
		void		IMTreeCoreData.Drop(string filename)
		{
		}
		void		IMTreeCoreData.DropRange(IEnumerable<IMTreeCoreData> thats)
		{
		}

		bool		IMTreeCoreData.CanContextMenu()
		{
			return	false;
		}
		IList<ICommand>		IMTreeCoreData.GetCommands()
		{
			return	new ICommand[]{};
		}

		void			IMTreeCoreData.IvSelect()
		{
		}
		void			IMTreeCoreData.IvDoubleClick()
		{
		}
		void			IMTreeCoreData.IvKeyEnter()
		{
		}
		void			IMTreeCoreData.IvRename(string newname)
		{
		}
		#endregion
		#region	IComparable<IMTreeCoreData>
		/// <summary>
		/// Pages under the same parent sort by ID, and pages under different parents sort by their
		/// parents' order. When this page has no parent but the other does, the result is 0. Null,
		/// or anything that is not a WizardPage, sorts before this page.
		/// </summary>
		public int	CompareTo(IMTreeCoreData other)
		{
			if(other==null)	return	1;
			if(!(other is WizardPage))	return	1;
			var	that	=	(WizardPage)other;
			if(parent==that.Parent)
				return	ID.CompareTo(that.ID);
			else
			{
				if(parent==null)	return	0;
				if(that.Parent==null)	return	1;
				return	parent.CompareTo(that.Parent);
			}
		}
		#endregion



				//メソッド
		public WizardPage	GetNext()
		{
			// Steps to the next node in the attached tree and returns its page. The result is null
			// when no tree node is attached, no node comes back, or the node's data is not a
			// WizardPage.
			return	treecore?.GetNext()?.Data as WizardPage;
		}
		public WizardPage	GetPrevious()
		{
			return	treecore?.GetPrevious()?.Data as WizardPage;
		}



		#region	INotify
		public event PropertyChangedEventHandler	PropertyChanged;
		protected	void	IvProp(string name)
		{
			PropertyChanged?.Invoke(this,new PropertyChangedEventArgs(name));
		}
		#endregion
	}
}
