/*
 * Models one control entry on a wizard page; entries nest, so each item is itself a tree of items
 * configured by a list of string arguments. Argument 0 names the item, argument 1 is parsed as its
 * Enum_WizardPageItem kind, and argument 2 selects the member of the parent item's or owning
 * page's Data to bind. Arguments 3 and 5 start the per-language label and text, and arguments 7
 * and 8 name Data members that drive IsVisible and IsEnable. Load copies the kind, the arguments
 * and the whole child subtree, attaching each copy to its new parent so that bindings resolve
 * against the new owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.ComponentModel;
using Draverio.Common;
using Draverio.Common.Wizard;


namespace Draverio.Wizard
{
	public class WizardPageItem:DependencyObject, IWizardPageItem
	{
		//E:*
		private	Enum_WizardPageItem	e;

		//インスタンス変数宣言
		private	WizardPage				root;
		private	WizardPageItem			parent;
		private	List<WizardPageItem>	children;
		private	List<string>			args;

		public static string	PathCombine(string p0,string p1)
		{
			if(string.IsNullOrEmpty(p0))	return	p1;
			if(string.IsNullOrEmpty(p1))	return	p0;
			return	$"{p0}.{p1}";
		}


		#region	DependencyProperty
				//DataProperty	{{{
		public static	readonly	DependencyProperty	DataProperty	=	DependencyProperty
				.Register(
					"Data",
					typeof(object),
					typeof(WizardPageItem),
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

		private static void OnPropertyChanged_Data(DependencyObject d,DependencyPropertyChangedEventArgs e)
		{
		}
		//}}}
				//IsVisibleProperty	{{{
		public static	readonly	DependencyProperty	IsVisibleProperty	=	DependencyProperty
				.Register(
					"IsVisible",
					typeof(Boolean),
					typeof(WizardPageItem),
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
		}
		//}}}
				//IsEnableProperty	{{{
		public static	readonly	DependencyProperty	IsEnableProperty	=	DependencyProperty
				.Register(
					"IsEnable",
					typeof(Boolean),
					typeof(WizardPageItem),
					new PropertyMetadata(
						true,
						new PropertyChangedCallback(OnPropertyChanged_IsEnable)
					)
				);
		public bool	IsEnable
		{
			get{	return (bool)GetValue(IsEnableProperty);	}
			set{	SetValue(IsEnableProperty,value);	}
		}

		private static void OnPropertyChanged_IsEnable(DependencyObject d,DependencyPropertyChangedEventArgs e)
		{
		}
		//}}}
		#endregion



		//コンストラクタ:インスタンス作成時の処理
		public WizardPageItem(WizardPage _root)
		{
					//変数初期化
			root		=	_root;
			parent		=	null;
			children	=	new List<WizardPageItem>();
			args		=	new List<string>();
		}
		/// <summary>
		/// A nested item takes its owning page from its parent; a null parent leaves both the page
		/// and the parent null.
		/// </summary>
		public WizardPageItem(WizardPageItem _parent)
		{
					//変数初期化
			root		=	_parent?.Root;
			parent		=	_parent;
			children	=	new List<WizardPageItem>();
			args		=	new List<string>();
		}



		#region	IWizardPageItem
		public Enum_WizardPageItem	E
		{
			get	{	return	e;	}
			// Setting E through this property raises PropertyChanged for "E"; Load and LoadArgs
			// write the field directly and raise no notice.
			set	{	_SetE(value);	}
		}
		public WizardPage		Root
		{
			get	{	return	root;	}
		}
		IWizardPage				IWizardPageItem.Root
		{
			get	{	return	Root;	}
		}
		public WizardPageItem	Parent
		{
			get	{	return	parent;	}
		}
		IWizardPageItem			IWizardPageItem.Parent
		{
			get	{	return	Parent;	}
		}
		public IList<WizardPageItem>	Children
		{
			get	{	return	children;	}
		}
		public IList<string>			Args
		{
			get	{	return	args;	}
		}
		public string	ItemName
		{
			get
			{
				if(args.Count()<1)
					return	"Default";

				return	args[0];
			}
		}
		public string	ItemPath
		{
			get
			{
				if(parent==null)	return	ItemName;
				// An item named "port" inside an item named "net" yields "net.port".
				return	PathCombine(parent.ItemPath,ItemName);
			}
		}
		public string	ShowName
		{
			get
			{
				if(args.Count()<4)	return	string.Empty;

				// Labels start at argument 3 and are indexed by language, falling back to args[3]
				// when that language has no entry. With language 1 and five arguments this returns
				// args[4].
				if(3+Common.App.LS.Lang>=args.Count())
					return	args[3];

				return	args[3+Common.App.LS.Lang];
			}
		}
		public string	ShowText
		{
			get
			{
				if(args.Count()<6)	return	string.Empty;

				// Text follows the same scheme from argument 5: with language 1, seven arguments
				// give args[6] and six give args[5].
				if(5+Common.App.LS.Lang>=args.Count())
					return	args[5];

				return	args[5+Common.App.LS.Lang];
			}
		}
		public string	DataName
		{
			get
			{
				if(args.Count()<3)
					return	string.Empty;

				return	args[2];
			}
		}
		public string	DataPath
		{
			get
			{
				if(parent==null)	return	DataName;
				return	PathCombine(parent.DataPath,DataName);
			}
		}
		#endregion


		#region	IWizardPageItemList
				//プロパティ
		public int	Count
		{	get	{
			return	children.Count();
		}}
		public IWizardPageItem	this[int id]
		{	get	{
			if(id<0 || id>=Count)	return	null;
			return	children[id];
		}}

				//メソッド
		protected void	_SetE(Enum_WizardPageItem value)
		{
			e	=	value;
			IvProp("E");
		}
		public string	GetArg(int id)
		{
			if(id<0 || id>=args.Count())	return	string.Empty;
			return	args[id];
		}
		/// <summary>
		/// Creates a top-level item owned by the given page, which must be a WizardPage; nested
		/// copies are made through the protected overload.
		/// </summary>
		public IWizardPageItem		Clone(IWizardPage _root)
		{
			var	rt	=	new WizardPageItem((WizardPage)_root);
			rt.Load(this);
			return	rt;
		}
		protected WizardPageItem	Clone(WizardPageItem _parent)
		{
			var	rt	=	new WizardPageItem(_parent);
			rt.Load(this);
			return	rt;
		}
		public void					Load(IWizardPageItem _that)
		{
			var	that	=	(WizardPageItem)_that;

			// The kind is copied before LoadArgs runs, and LoadArgs parses it again from argument
			// 1 when that argument is present.
			e	=	that.e;
			LoadArgs(that.Args);

			children.Clear();
			// Children are cloned recursively with this item as their parent, so the copied
			// subtree binds against the new owner rather than the source.
			foreach(var child in that.Children)
				children.Add(child.Clone(this));
		}
		public void	LoadArgs(IEnumerable<string> _args)
		{
			args	=	_args.ToList();
			// If argument 1 does not parse, TryParse resets e to the enum's default value. With
			// fewer than two arguments, e keeps its previous value.
			if(args.Count()>1)	Enum.TryParse<Enum_WizardPageItem>(args[1],out e);
			// As on the page, Data binds one way to DataName on the parent item, or on the owning
			// page for a top-level item; an empty DataName binds the source's whole Data.
			Binding		db	=	new Binding((PathCombine("Data",DataName)))	{
										Source	=	parent ?? (object)root,
										Mode	=	BindingMode.OneWay,
									};
			BindingOperations.SetBinding(
				this,
				DataProperty,
				db
			);
			if(!string.IsNullOrEmpty(GetArg(7)))
			{
				// Unlike the page's visibility binding, this binding and the enable binding below
				// resolve against the parent item or the page, not against this item's own Data.
				Binding		vs	=	new Binding((PathCombine("Data",GetArg(7))))	{
										Source	=	parent ?? (object)root,
										Mode	=	BindingMode.OneWay,
									};
				BindingOperations.SetBinding(
					this,
					IsVisibleProperty,
					vs
				);
			}
			if(!string.IsNullOrEmpty(GetArg(8)))
			{
				Binding		en	=	new Binding((PathCombine("Data",GetArg(8))))	{
										Source	=	parent ?? (object)root,
										Mode	=	BindingMode.OneWay,
									};
				BindingOperations.SetBinding(
					this,
					IsEnableProperty,
					en
				);
			}
		}

		#endregion



		#region	INotify
		public event PropertyChangedEventHandler	PropertyChanged;
		protected	void	IvProp(string name)
		{
			PropertyChanged?.Invoke(this,new PropertyChangedEventArgs(name));
		}
		#endregion
	}
}
