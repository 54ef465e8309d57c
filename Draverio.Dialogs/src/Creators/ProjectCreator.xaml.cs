/*
 * Runs a WPF dialog in which the user picks a project type and a file path for a new project. On
 * Loaded it builds four root folders and the type collections. It then fills the types from fixed
 * assembly entries and from the loaded extensions, and applies per-type enable flags from an XML
 * file. The selection flows through a chain of dependency-property callbacks: the chosen folder
 * and the full type list give the folder list, and the search text and sort mode turn that into
 * the shown list. The first entry of the shown list becomes the selected type, whose name and
 * description fill the detail labels. The project name and file path are kept paired, and the Yes
 * and No events report the user's choice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Draverio.Common.Dialogs;
using Draverio.Common.UI;

namespace Draverio.Dialogs.Creators {
	/// <summary>
	/// ProjectCreator.xaml 的交互逻辑
	/// </summary>
	public partial class ProjectCreator : UserControl, IDialogWithSize {

		// 各种文件夹类, 可以包含子文件夹类和项目类型类, 分别是:
		// 最近使用的文件夹(Recent)
		// 模板文件夹(Template)
		// 例子文件夹(Example)
		// 在线文件夹(Online)
		private RecentFolder fd_recent;
		private TemplateFolder fd_template;
		private ExampleFolder fd_example;
		private OfflineFolder fd_offline;



		// 构造器
		public ProjectCreator () {
			// InitializeComponent must run first so the named elements (tree items, expanders,
			// text blocks) exist. The data setup waits for Loaded. WPF raises Loaded again
			// whenever the control re-enters a loaded tree, and each run rebuilds folders and
			// lists anew.
			this.InitializeComponent ();
			this.Loaded += this.ProjectCreator_Loaded;
		}

		// 加载时
		private void ProjectCreator_Loaded (object sender, RoutedEventArgs e) {
			// InitializePrimaries has to come before InitializeAssemblyResources. The metadata
			// defaults are fixed-size arrays, so calling Add on them through IList would throw
			// NotSupportedException until the observable collections are assigned.
			this.InitializePrimaries ();
			this.InitializeAssemblyResources ();
		}



		// 图标集
		public static readonly ImageSource Icon_Plc = new BitmapImage (new Uri (string.Format ("pack://application:,,,/{0};component/Images/Creators/{1}.png", "Draverio.View", "PLC")));
		public static readonly ImageSource Icon_PlcWithUDV = new BitmapImage (new Uri (string.Format ("pack://application:,,,/{0};component/Images/Creators/{1}.png", "Draverio.View", "PLCWithUDV")));
		public static readonly ImageSource Icon_Bus = new BitmapImage (new Uri (string.Format ("pack://application:,,,/{0};component/Images/Creators/{1}.png", "Draverio.View", "Bus")));
		public static readonly ImageSource Icon_BusWithUDV = new BitmapImage (new Uri (string.Format ("pack://application:,,,/{0};component/Images/Creators/{1}.png", "Draverio.View", "BusWithUDV")));
		public static readonly ImageSource Icon_MC = new BitmapImage (new Uri (string.Format ("pack://application:,,,/{0};component/Images/Creators/{1}.png", "Draverio.View", "MC")));
		public static readonly ImageSource Icon_MCWithUDV = new BitmapImage (new Uri (string.Format ("pack://application:,,,/{0};component/Images/Creators/{1}.png", "Draverio.View", "MCWithUDV")));
		public static readonly ImageSource Icon_CAD = new BitmapImage (new Uri (string.Format ("pack://application:,,,/{0};component/Images/Creators/{1}.png", "Draverio.View", "CAD")));
		public static readonly ImageSource Icon_UDV = new BitmapImage (new Uri (string.Format ("pack://application:,,,/{0};component/Images/Creators/{1}.png", "Draverio.View", "UDV")));

		// 依赖属性 : 子类型文件夹列表
		public static readonly DependencyProperty ProjectTypeFolderListProperty = DependencyProperty.Register (
			nameof (ProjectTypeFolderList),
			typeof (IList<ProjectTypeFolder>),
			typeof (ProjectCreator),
			new PropertyMetadata (new ProjectTypeFolder[ 0 ], OnPropertyChanged_ProjectTypeFolderList)
		);

		// 依赖属性 : 当前子类型列表的父文件夹
		public static readonly DependencyProperty SelectedProjectTypeFolderProperty = DependencyProperty.Register (
			nameof (SelectedProjectTypeFolder),
			typeof (ProjectTypeFolder),
			typeof (ProjectCreator),
			new PropertyMetadata (null, OnPropertyChanged_SelectedProjectTypeFolder)
		);

		// 依赖属性 : 子类型列表
		public static readonly DependencyProperty ProjectTypeListProperty = DependencyProperty.Register (
			nameof (ProjectTypeList),
			typeof (IList<ProjectType>),
			typeof (ProjectCreator),
			new PropertyMetadata (new ProjectType[ 0 ], OnPropertyChanged_ProjectTypeList)
		);

		// 依赖属性 : 适合父文件夹的项目类型列表
		public static readonly DependencyProperty ProjectTypeListInFolderProperty = DependencyProperty.Register (
			nameof (ProjectTypeListInFolder),
			typeof (IList<ProjectType>),
			typeof (ProjectCreator),
			new PropertyMetadata (new ProjectType[ 0 ], OnPropertyChanged_ProjectTypeListInFolder)
		);

		// 依赖属性 : 适合查找字符串的项目类型列表
		public static readonly DependencyProperty ProjectTypeListInSearchProperty = DependencyProperty.Register (
			nameof (ProjectTypeListInSearch),
			typeof (IList<ProjectType>),
			typeof (ProjectCreator),
			new PropertyMetadata (new ProjectType[ 0 ], OnPropertyChanged_ProjectTypeListInSearch)
		);

		// 依赖属性 : 当前子类型类
		public static readonly DependencyProperty SelectedProjectTypeProperty = DependencyProperty.Register (
			nameof (SelectedProjectType),
			typeof (ProjectType),
			typeof (ProjectCreator),
			new PropertyMetadata (null, OnPropertyChanged_SelectedProjectType)
		);

		// 依赖属性 : 项目名
		public static readonly DependencyProperty ProjectNameProperty = DependencyProperty.Register (
			nameof (ProjectName),
			typeof (string),
			typeof (ProjectCreator),
			new PropertyMetadata (string.Empty, OnPropertyChanged_ProjectName)
		);

		// 依赖属性 : 项目文件路径
		public static readonly DependencyProperty ProjectFilenameProperty = DependencyProperty.Register (
			nameof (ProjectFilename),
			typeof (string),
			typeof (ProjectCreator),
			new PropertyMetadata (string.Empty, OnPropertyChanged_ProjectFilename)
		);

		// 依赖属性 : 排序类型列表
		public static readonly DependencyProperty SortModeListProperty = DependencyProperty.Register (
			nameof (SortModeList),
			typeof (ObservableCollection<SortMode>),
			typeof (ProjectCreator),
			new PropertyMetadata (new ObservableCollection<SortMode> () {
				new SortMode (Enum_SortMode.Original),
				new SortMode (Enum_SortMode.NameIncrease),
				new SortMode (Enum_SortMode.NameDecrease),
			},
			OnPropertyChanged_SortModeList)
		);

		// 依赖属性 : 当前排序类型
		public static readonly DependencyProperty SortModeProperty = DependencyProperty.Register (
			nameof (SortMode),
			typeof (SortMode),
			typeof (ProjectCreator),
			new PropertyMetadata (null, OnPropertyChanged_SortMode)
		);

		// 依赖属性 : 是否在搜索
		public static readonly DependencyProperty IsFindingProperty = DependencyProperty.Register (
			nameof (IsFinding),
			typeof (bool),
			typeof (ProjectCreator),
			new PropertyMetadata (false, OnPropertyChanged_IsFinding)
		);

		// 依赖属性 : 当前正在查找的字符串
		public static readonly DependencyProperty FindTextProperty = DependencyProperty.Register (
			nameof (FindText),
			typeof (string),
			typeof (ProjectCreator),
			new PropertyMetadata (string.Empty, OnPropertyChanged_FindText)
		);

		// 依赖属性 : 使用简易显示 (只显示图标和名字)
		public static readonly DependencyProperty IsSimpleViewProperty = DependencyProperty.Register (
			nameof (IsSimpleView),
			typeof (bool),
			typeof (ProjectCreator),
			new PropertyMetadata (false, OnPropertyChanged_IsSimpleView)
		);

		// 依赖属性 : 项目是否需要保存
		public static readonly DependencyProperty IsTemporaryProperty = DependencyProperty.Register (
			nameof (IsTemporary),
			typeof (bool),
			typeof (ProjectCreator),
			new PropertyMetadata (true, OnPropertyChanged_IsTemporary)
		);



		// 获取标题
		public object Title => Draverio.Common.App.LS["Dialog.ProjectCreator"];

		/// <summary>
		/// The host gets a fixed 800 by 600 size through IDialogWithSize. Both members are explicit
		/// interface implementations, so they do not hide FrameworkElement.Width and Height on the
		/// control itself.
		/// </summary>
		double IDialogWithSize.Width => 800;

		double IDialogWithSize.Height => 600;

		// 获取或设置 子类型文件夹列表
		public IList<ProjectTypeFolder> ProjectTypeFolderList { get => (IList<ProjectTypeFolder>) this.GetValue (ProjectTypeFolderListProperty); set => this.SetValue (ProjectTypeFolderListProperty, value); }

		// 子类型文件夹列表改变时
		private static void OnPropertyChanged_ProjectTypeFolderList (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			// Each static callback below only forwards to the matching virtual instance method, so
			// a subclass can override the reaction. WPF calls these only when the new value
			// differs from the old one, which for lists means a different reference.
			if (d is ProjectCreator _this)
				_this.OnProjectTypeFolderListChanged (e);
		}

		// 子类型文件夹列表改变时
		protected virtual void OnProjectTypeFolderListChanged (DependencyPropertyChangedEventArgs e) {
			// Detaching from the old collection stops a replaced list from still editing the tree.
			// The rebuild afterwards clears the template node and re-adds each folder of the new
			// list.
			if (e.OldValue is INotifyCollectionChanged _value) {
				_value.CollectionChanged -= this.OnProjectTypeFolderListCollectionChanged;
			}
			if (e.NewValue is INotifyCollectionChanged _newvalue) {
				_newvalue.CollectionChanged += this.OnProjectTypeFolderListCollectionChanged;
			}
			this.InitializeTreeViews ();
		}

		// 获取或设置 当前子类型列表的父文件夹
		public ProjectTypeFolder SelectedProjectTypeFolder { get => (ProjectTypeFolder) this.GetValue (SelectedProjectTypeFolderProperty); set => this.SetValue (SelectedProjectTypeFolderProperty, value); }

		// 当前子类型列表的父文件夹改变时
		private static void OnPropertyChanged_SelectedProjectTypeFolder (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ProjectCreator _this)
				_this.OnSelectedProjectTypeFolderChanged (e);
		}

		// 当前子类型列表的父文件夹改变时
		protected virtual void OnSelectedProjectTypeFolderChanged (DependencyPropertyChangedEventArgs e) {
			// A null folder, for example from a tree item that carries no folder, makes the update
			// fall back to all enabled types.
			this.UpdateProjectTypeListInFolder ();
		}

		// 获取或设置 子类型列表
		public IList<ProjectType> ProjectTypeList { get => (IList<ProjectType>) this.GetValue (ProjectTypeListProperty); set => this.SetValue (ProjectTypeListProperty, value); }

		// 子类型列表改变时
		private static void OnPropertyChanged_ProjectTypeList (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ProjectCreator _this)
				_this.OnProjectTypeListChanged (e);
		}

		// 子类型列表改变时
		protected virtual void OnProjectTypeListChanged (DependencyPropertyChangedEventArgs e) {
			// Only a new list reference reaches here, because Add calls on the existing
			// ProjectTypeList raise no callback. After adding types, the lists are refreshed by a
			// folder selection or by explicit update calls.
			this.UpdateProjectTypeListInFolder ();
		}

		// 获取或设置 适合父文件夹的项目类型列表
		public IList<ProjectType> ProjectTypeListInFolder { get => (IList<ProjectType>)this.GetValue (ProjectTypeListInFolderProperty); set => this.SetValue (ProjectTypeListInFolderProperty, value); }

		// 适合父文件夹的项目类型列表改变时
		private static void OnPropertyChanged_ProjectTypeListInFolder (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ProjectCreator _this)
				_this.OnProjectTypeListInFolderChanged (e);
		}

		// 适合父文件夹的项目类型列表改变时
		protected virtual void OnProjectTypeListInFolderChanged (DependencyPropertyChangedEventArgs e) {
			// Each new folder list cascades into the search list, so a folder change also
			// reapplies the current search text and sort order.
			this.UpdateProjectTypeListInSearch ();
		}

		// 获取或设置 适合查找字符串的项目类型列表
		public IList<ProjectType> ProjectTypeListInSearch { get => (IList<ProjectType>) this.GetValue (ProjectTypeListInSearchProperty); set => this.SetValue (ProjectTypeListInSearchProperty, value); }

		// 适合查找字符串的项目类型列表改变时
		private static void OnPropertyChanged_ProjectTypeListInSearch (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ProjectCreator _this)
				_this.OnProjectTypeListInSearchChanged (e);
		}

		// 适合查找字符串的项目类型列表改变时
		protected virtual void OnProjectTypeListInSearchChanged (DependencyPropertyChangedEventArgs e) {
			// The tooltip follows a precedence. A non-empty list clears it, and an active search
			// with text shows the formatted no-match message. Otherwise the selected folder's own
			// empty text is used, and with no folder and no search the previous text stays.
			if (this.ProjectTypeListInSearch.Count != 0) {
				this.TL_ListEmptyToolTip.Text = string.Empty;
			} else if (this.IsFinding && !string.IsNullOrEmpty (this.FindText)) {
				this.TL_ListEmptyToolTip.Text = string.Format (Draverio.Common.Properties.Resources.TL_ListInSearch_EmptyToolTip, this.FindText);
			} else if (this.SelectedProjectTypeFolder != null) {
				this.TL_ListEmptyToolTip.Text = this.SelectedProjectTypeFolder.EmptyToolTip;
			}
			// The first shown type is selected after every list change. An empty list gives null,
			// which clears both detail labels.
			this.SelectedProjectType = this.ProjectTypeListInSearch.FirstOrDefault ();
		}

		// 获取或设置 当前子类型类
		public ProjectType SelectedProjectType { get => (ProjectType) this.GetValue (SelectedProjectTypeProperty); set => this.SetValue (SelectedProjectTypeProperty, value); }

		// 当前子类型类改变时
		private static void OnPropertyChanged_SelectedProjectType (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ProjectCreator _this)
				_this.OnSelectedProjectTypeChanged (e);
		}

		// 当前子类型类改变时
		protected virtual void OnSelectedProjectTypeChanged (DependencyPropertyChangedEventArgs e) {
			if (this.SelectedProjectType == null) {
				this.TL_ProTypeName.Text = string.Empty;
				this.TL_ProTypeDesc.Text = string.Empty;
				return;
			}
			// The localized label may be missing, in which case ?. yields null and string.Format
			// renders it as empty. With label "Type" and TypeName "PLC" the text is "Type：PLC",
			// using a full-width colon.
			string _type = Draverio.Common.App.LS["Creators.Type"]?.ToString ();
			this.TL_ProTypeName.Text = string.Format ("{0}：{1}", _type, this.SelectedProjectType.TypeName);
			this.TL_ProTypeDesc.Text = this.SelectedProjectType.Description;
		}

		// 获取或设置 项目名
		public string ProjectName { get => (string) this.GetValue (ProjectNameProperty); set => this.SetValue (ProjectNameProperty, value); }

		// 项目名改变时
		private static void OnPropertyChanged_ProjectName (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ProjectCreator _this)
				_this.OnProjectNameChanged (e);
		}

		// 项目名改变时
		protected virtual void OnProjectNameChanged (DependencyPropertyChangedEventArgs e) {
			// The file follows the typed name, in its folder and with its extension, so the
			// project is saved under the name the box shows. A name whose file exists is kept
			// free as FindNewProjectFilename keeps the proposed one ("Line1(2)", "Line1(3)"...);
			// a file chosen with Browse (the save dialog asked before overwriting it) is kept.
			if (string.IsNullOrEmpty (this.ProjectName) || string.IsNullOrEmpty (this.ProjectFilename))
				return;
			// Worked example: ProjectFilename "Projects\New Project.sr3" and the typed name
			// "Line1" give folder "Projects", extension ".sr3" and the first candidate
			// "Projects\Line1.sr3".
			var _folder = Path.GetDirectoryName (this.ProjectFilename);
			var _ext = Path.GetExtension (this.ProjectFilename);
			var _path = Path.Combine (_folder, this.ProjectName + _ext);
			// The loop stops at once when the candidate equals the current path, which happens
			// when FindNewProjectFilename or Browse set the file before the name. Otherwise each
			// existing file bumps the counter, which starts at 2 because ++_index runs before its
			// first use.
			for (var _index = 1; _path != this.ProjectFilename && File.Exists (_path);)
				_path = Path.Combine (_folder, string.Format ("{0}({1}){2}", this.ProjectName, ++_index, _ext));
			// Assigning an unchanged path raises no callback, and the filename callback does
			// nothing, so this never loops back into this method.
			this.ProjectFilename = _path;
		}

		// 获取或设置 项目文件路径
		public string ProjectFilename { get => (string) this.GetValue (ProjectFilenameProperty); set => this.SetValue (ProjectFilenameProperty, value); }

		// 项目文件路径改变时
		private static void OnPropertyChanged_ProjectFilename (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ProjectCreator _this)
				_this.OnProjectFilenameChanged (e);
		}

		// 项目文件路径改变时
		protected virtual void OnProjectFilenameChanged (DependencyPropertyChangedEventArgs e) {

		}

		// 获取或设置 排序类型列表
		public ObservableCollection<SortMode> SortModeList { get => (ObservableCollection<SortMode>)this.GetValue (SortModeListProperty); set => this.SetValue (SortModeListProperty, value); }

		// 排序类型列表改变时
		private static void OnPropertyChanged_SortModeList (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ProjectCreator _this)
				_this.OnSortModeListChanged (e);
		}

		// 排序类型列表改变时
		protected virtual void OnSortModeListChanged (DependencyPropertyChangedEventArgs e) {

		}

		// 获取或设置 当前排序类型
		public SortMode SortMode { get => (SortMode) this.GetValue (SortModeProperty); set => this.SetValue (SortModeProperty, value); }

		// 当前排序类型改变时
		private static void OnPropertyChanged_SortMode (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ProjectCreator _this)
				_this.OnSortModeChanged (e);
		}

		// 当前排序类型改变后
		protected virtual void OnSortModeChanged (DependencyPropertyChangedEventArgs e) {
			this.UpdateProjectTypeListInSearch ();
		}

		// 获取或设置 是否在搜索
		public bool IsFinding { get => (bool) this.GetValue (IsFindingProperty); set => this.SetValue (IsFindingProperty, value); }

		// 是否在搜索改变时
		private static void OnPropertyChanged_IsFinding (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ProjectCreator _this)
				_this.OnIsFindingChanged (e);
		}

		// 是否在搜索改变时
		protected virtual void OnIsFindingChanged (DependencyPropertyChangedEventArgs e) {
			// Leaving search mode empties the text. If it held text, that change already refreshes
			// the list through OnFindTextChanged; the call below refreshes once more with
			// IsFinding false, so the full folder list returns.
			if (!this.IsFinding)
				this.FindText = string.Empty;
			this.UpdateProjectTypeListInSearch ();
		}

		// 获取或设置 当前正在查找的字符串
		public string FindText { get => (string) this.GetValue (FindTextProperty); set => this.SetValue (FindTextProperty, value); }

		// 当前正在查找的字符串改变时
		private static void OnPropertyChanged_FindText (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ProjectCreator _this)
				_this.OnFindTextChanged (e);
		}

		// 当前正在查找的字符串改变时
		protected virtual void OnFindTextChanged (DependencyPropertyChangedEventArgs e) {
			this.UpdateProjectTypeListInSearch ();
		}

		// 获取或设置 使用简易显示 (只显示图标和名字)
		public bool IsSimpleView { get => (bool) this.GetValue (IsSimpleViewProperty); set => this.SetValue (IsSimpleViewProperty, value); }

		// 使用简易显示改变时
		private static void OnPropertyChanged_IsSimpleView (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ProjectCreator _this)
				_this.OnIsSimpleViewChanged (e);
		}

		// 使用简易显示改变时
		protected virtual void OnIsSimpleViewChanged (DependencyPropertyChangedEventArgs e) {
			// Assigning an empty array and then the saved list makes two reference changes, so
			// bindings on ProjectTypeListInSearch see a new value although the items are
			// unchanged. As a side effect, the selection passes through null and lands on the
			// first item again.
			IList<ProjectType> _items = this.ProjectTypeListInSearch;
			this.ProjectTypeListInSearch = new ProjectType[ 0 ];
			this.ProjectTypeListInSearch = _items;
		}

		// 获取或设置 项目是否需要保存
		public bool IsTemporary { get => (bool) this.GetValue (IsTemporaryProperty); set => this.SetValue (IsTemporaryProperty, value); }

		// 项目是否需要保存改变时
		private static void OnPropertyChanged_IsTemporary (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ProjectCreator _this)
				_this.OnIsTemporaryChanged (e);
		}

		// 项目是否需要保存改变时
		protected virtual void OnIsTemporaryChanged (DependencyPropertyChangedEventArgs e) {

		}






		// 初始化基本数据
		protected void InitializePrimaries () {
			// New folder objects are made on each Loaded. SetFolderAndBinding stores each in a
			// ProjectTypeFolderName on its root tree item, named by the folder's Key.
			this.fd_recent = new RecentFolder ();
			this.fd_template = new TemplateFolder ();
			this.fd_example = new ExampleFolder ();
			this.fd_offline = new OfflineFolder ();
			this.SetFolderAndBinding (this.TVI_Recent, this.fd_recent);
			this.SetFolderAndBinding (this.TVI_Template, this.fd_template);
			this.SetFolderAndBinding (this.TVI_Example, this.fd_example);
			this.SetFolderAndBinding (this.TVI_Offline, this.fd_offline);
			// Assigning this observable list subscribes to its CollectionChanged and clears the
			// template tree, so folders added later appear through AddTree.
			this.ProjectTypeFolderList = new ObservableCollection<ProjectTypeFolder> ();
			// Assigning ProjectTypeList recomputes ProjectTypeListInFolder at once. The next line
			// then replaces that with an empty collection, which in turn refreshes the search
			// list.
			this.ProjectTypeList = new ObservableCollection<ProjectType> ();
			this.ProjectTypeListInFolder = new ObservableCollection<ProjectType> ();
			this.ProjectTypeListInSearch = new ObservableCollection<ProjectType> ();
			// A free file name is proposed first. SortMode is then set to Original, which runs one
			// more search-list refresh.
			this.FindNewProjectFilename ();
			this.SortMode = this.SortModeList [ 0 ];
		}

		// 初始化程序集数据
		protected void InitializeAssemblyResources () {
			// The folder keys added here become tree nodes under the template item through
			// AddTree. Each type names its folder by its second argument, which matches one of
			// these keys.
			this.ProjectTypeFolderList.Add (new ProjectTypeAssemblyFolder ("PLC"));       // 添加程序集文件夹: PLC
			this.ProjectTypeList.Add (new ProjectAssemblyType ("PLC.Project", "PLC", Icon_Plc));           // 添加程序集类型
			this.ProjectTypeList.Add (new ProjectAssemblyType ("PLC.Project.Japanese", "PLC", Icon_Plc));
			this.ProjectTypeList.Add (new ProjectAssemblyType ("PLC.Project.European", "PLC", Icon_Plc));
			this.ProjectTypeList.Add (new ProjectAssemblyType ("PLC.Project.PLCOpen", "PLC", Icon_Plc));
			this.ProjectTypeList.Add (new ProjectAssemblyType ("PLC.Project.Bus", "PLC", Icon_Bus));
			this.ProjectTypeList.Add (new ProjectAssemblyType ("PLC.Project.Bus.Japanese", "PLC", Icon_Bus));
			this.ProjectTypeList.Add (new ProjectAssemblyType ("PLC.Project.Bus.European", "PLC", Icon_Bus));
			this.ProjectTypeList.Add (new ProjectAssemblyType ("PLC.Project.Bus.PLCOpen", "PLC", Icon_Bus));
			this.ProjectTypeList.Add (new ProjectAssemblyType ("PLC.Project.WithUDV", "PLC", Icon_PlcWithUDV));
			this.ProjectTypeList.Add (new ProjectAssemblyType ("PLC.Project.WithUDV.Japanese", "PLC", Icon_PlcWithUDV));
			this.ProjectTypeList.Add (new ProjectAssemblyType ("PLC.Project.WithUDV.European", "PLC", Icon_PlcWithUDV));
			this.ProjectTypeList.Add (new ProjectAssemblyType ("PLC.Project.WithUDV.PLCOpen", "PLC", Icon_PlcWithUDV));
			this.ProjectTypeList.Add (new ProjectAssemblyType ("PLC.Project.Bus.WithUDV", "PLC", Icon_BusWithUDV));
			this.ProjectTypeList.Add (new ProjectAssemblyType ("PLC.Project.Bus.WithUDV.Japanese", "PLC", Icon_BusWithUDV));
			this.ProjectTypeList.Add (new ProjectAssemblyType ("PLC.Project.Bus.WithUDV.European", "PLC", Icon_BusWithUDV));
			this.ProjectTypeList.Add (new ProjectAssemblyType ("PLC.Project.Bus.WithUDV.PLCOpen", "PLC", Icon_BusWithUDV));
			this.ProjectTypeFolderList.Add (new ProjectTypeAssemblyFolder ("MotionControl"));     // 添加程序集文件夹: MotionControl
			this.ProjectTypeList.Add (new ProjectAssemblyType ("MotionControl.Project", "MotionControl", Icon_MC));     // 添加程序集类型.
			this.ProjectTypeList.Add (new ProjectAssemblyType ("MotionControl.Project.Japanese", "MotionControl", Icon_MC));     // 添加程序集类型.
			this.ProjectTypeList.Add (new ProjectAssemblyType ("MotionControl.Project.European", "MotionControl", Icon_MC));     // 添加程序集类型.
			this.ProjectTypeList.Add (new ProjectAssemblyType ("MotionControl.Project.PLCOpen", "MotionControl", Icon_MC));     // 添加程序集类型.
			this.ProjectTypeList.Add (new ProjectAssemblyType ("MotionControl.Project.WithUDV", "MotionControl", Icon_MCWithUDV));     // 添加程序集类型.
			this.ProjectTypeList.Add (new ProjectAssemblyType ("MotionControl.Project.WithUDV.Japanese", "MotionControl", Icon_MCWithUDV));     // 添加程序集类型.
			this.ProjectTypeList.Add (new ProjectAssemblyType ("MotionControl.Project.WithUDV.European", "MotionControl", Icon_MCWithUDV));     // 添加程序集类型.
			this.ProjectTypeList.Add (new ProjectAssemblyType ("MotionControl.Project.WithUDV.PLCOpen", "MotionControl", Icon_MCWithUDV));     // 添加程序集类型.
			this.ProjectTypeFolderList.Add (new ProjectTypeAssemblyFolder ("Visualization"));     // 添加程序集文件夹: Visualization
			this.ProjectTypeList.Add (new ProjectAssemblyType ("Visualization.CAD", "Visualization", Icon_CAD));    // 添加程序集类型.
			this.ProjectTypeList.Add (new ProjectAssemblyType ("Visualization.UDV", "Visualization", Icon_UDV));    // 添加程序集类型.
			this.ProjectTypeFolderList.Add (new ProjectTypeAssemblyFolder ("Extension"));     // 添加程序集文件夹: Extension
			// One ProjectExtensionType is made per preload info of the loaded extensions, added
			// after the "Extension" folder.
			foreach (var _info in Draverio.Common.App.MC.Exts.PreloadInfos) {
				var _type = new ProjectExtensionType (_info);
				this.ProjectTypeList.Add (_type);                   // 添加扩展类型.
			}
			// Enable flags come from Xmls/ProjectTypes.xml under the application path. Without
			// that file, every type keeps its own default flag.
			var _uri = string.Format ("{0}/Xmls/ProjectTypes.xml", Draverio.Common.App.Path);
			if (File.Exists (_uri)) {
				// ToDictionary throws ArgumentException when two types share a Key, so assembly
				// keys and extension keys must all be distinct.
				var _dic = this.ProjectTypeList.ToDictionary (_projtype => _projtype.Key);
				foreach (var xe in XDocument.Load (_uri).Root.Elements ()) {
					var _name = xe.GetV ("Name");
					var _enabled = false;
					ProjectType _type = null;
					// An element counts only with a non-empty Name, an IsEnabled that
					// bool.TryParse accepts ("true" or "false", any case) and a Name equal to a
					// type Key. For example, Name="PLC.Project.Bus" with IsEnabled="false"
					// disables that type. Only ProjectAssemblyType entries take the flag, and
					// matching extension types are left as they are.
					if (!string.IsNullOrEmpty (_name) && bool.TryParse (xe.GetV ("IsEnabled"), out _enabled) && _dic.TryGetValue (_name, out _type)) {
						var _typeas = _type as ProjectAssemblyType;
						_typeas?.SetIsEnabled (_enabled);
					}
				}
				// The flags change inside the existing objects, which no property callback would
				// notice, so both lists are recomputed explicitly.
				this.UpdateProjectTypeListInFolder ();
				this.UpdateProjectTypeListInSearch ();
			}
			// If the All section was collapsed, expanding it raises EX_All_Expanded, which selects
			// the template folder and refreshes the shown list.
			this.EX_All.IsExpanded = true;
		}



		// 初始化树视图结构
		protected void InitializeTreeViews () {
			// Only the children are cleared. TVI_Template itself keeps its data context and the
			// template folder.
			this.TVI_Template.Items.Clear ();
			foreach (var _folder in this.ProjectTypeFolderList) {
				this.AddTree (_folder);
			}
		}



		// 读取树形结构里所有被包含的类型类
		protected void AddTree (ProjectTypeFolder folder) {
			( this.GetTreeDirectory (this.TVI_Template, folder.Key).DataContext as ProjectTypeFolderName ).Folder = folder;
		}

		// 删除树形结构里所有被包含的类型类
		protected void RemoveTree (ProjectTypeFolder folder) {
			// GetTreeDirectory creates any missing node along the way, so _tvi is never null here.
			// Only the leaf for the key is removed, so removing "A.B" leaves node "A" in place,
			// and the data context is dropped before removal.
			var _tvi = this.GetTreeDirectory (this.TVI_Template, folder.Key);
			if (_tvi != null)
				_tvi.DataContext = null;
			if (_tvi?.Parent is TreeViewItem _parent)
				_parent.Items.Remove (_tvi);
		}

		// 初始化树视图文件夹
		protected void SetFolderAndBinding (TreeViewItem tree, ProjectTypeFolder folder) {
			// The container carries both the folder and the name that GetTreeDirectory matches
			// nodes by. Root items take the folder's Key as that name.
			var _name = new ProjectTypeFolderName ();           // 新建文件夹属性容器.
			_name.Folder = folder;                              // 设置文件夹.
			_name.Name = folder.Key;                            // 设置属性容器的名字.
			this.SetFolderNameAndBinding (tree, _name);         // 设置文件夹和绑定属性.
		}

		// 初始化树视图文件夹
		protected void SetFolderNameAndBinding (TreeViewItem tree, ProjectTypeFolderName foldername) {
			tree.DataContext = foldername;                      // 设置文件夹属性容器.
			// The header shows Folder.Name one-way. Nodes created only as path steps have no
			// Folder, so their header stays empty until a folder with that key is assigned.
			_ = BindingOperations.SetBinding (tree, HeaderedItemsControl.HeaderProperty, new Binding ("Folder.Name") { Mode = BindingMode.OneWay });     // 设置文件夹名属性.
		}

		// 获取树形结构里的文件夹
		protected TreeViewItem GetTreeDirectory (TreeViewItem tree, string dir) {
			// Keys are dot-separated paths, walked one segment per call. For "A.B", the first call
			// finds or creates child "A" under the given item and recurses with "B", returning
			// node "B" under "A". A key without a dot stops after one step.
			var index = dir.IndexOf ('.');                                  // 获取字符串下标.
			var _name = index >= 0 ? dir.SafeSub (0, index) : dir;          // 根据索引获取名字.
			TreeViewItem tvi = null;                            // 声明子树对象.
			// The foreach cast needs every child to be a TreeViewItem. Matching uses string Equals
			// on the name and skips items whose data context is not a ProjectTypeFolderName.
			foreach (TreeViewItem item in tree.Items) {         // 遍历树形结构.
				if (item.DataContext is ProjectTypeFolderName && ( (ProjectTypeFolderName) item.DataContext ).Name.Equals (_name)) {        // 如果子树名存在.
					tvi = item;                                 // 获取文件夹.
					break;                                      // 跳出循环.
				}
			}
			// A missing node is created with a name but no folder, so this method never returns
			// null.
			if (tvi == null) {                          // 如果子树为空.
				var _item = new ProjectTypeFolderName ();       // 创建子树属性容器.
				_item.Name = _name;                             // 设置子树属性容器的名字.
				tvi = new TreeViewItem ();                  // 创建子树.
				this.SetFolderNameAndBinding (tvi, _item);      // 设置文件夹和绑定属性.
				tree.Items.Add (tvi);                       // 添加子树.
			}
			if (index >= 0) {
				return this.GetTreeDirectory (tvi, dir.SafeSub (index + 1));
			}
			return tvi;
		}

		// 更新适合父文件夹的项目类型列表
		protected void UpdateProjectTypeListInFolder () {
			// With no folder selected, the shown list is a new List of only the enabled types from
			// ProjectTypeList, in their original order.
			if (this.SelectedProjectTypeFolder == null) {
				this.ProjectTypeListInFolder = this.ProjectTypeList.Where (_projtype => _projtype.IsEnabled).ToList ();
				return;
			}
			// Otherwise the selected folder decides which types it includes, given the full type
			// list.
			this.ProjectTypeListInFolder = this.SelectedProjectTypeFolder.GetTypeIncludeds (this.ProjectTypeList);
		}

		// 更新适合查找字符串的项目类型列表
		protected void UpdateProjectTypeListInSearch () {
			IList<ProjectType> _items = this.ProjectTypeListInFolder;
			var _text = this.FindText;
			// Filtering applies only in search mode with non-empty text, keeping types whose Name
			// contains that text.
			if (this.IsFinding && !string.IsNullOrEmpty (_text)) {
				_items = _items.Where (_type => _type.Name.Contains (_text)).ToList ();
			}
			// A null SortMode or Original keeps the order as filtered. The two name sorts work on
			// a copy, so ProjectTypeListInFolder keeps its order. For example, names "Bus" and
			// "Axis" give "Axis, Bus" for increasing and "Bus, Axis" for decreasing, the latter by
			// negating the same comparison.
			switch (this.SortMode?.E) {
				case Enum_SortMode.NameIncrease: {
					var _sorted = _items.ToList ();
					_sorted.Sort ((_type0, _type1) => _type0.Name.CompareTo (_type1.Name));
					_items = _sorted;
					break;
				}
				case Enum_SortMode.NameDecrease: {
					var _sorted = _items.ToList ();
					_sorted.Sort ((_type0, _type1) => -_type0.Name.CompareTo (_type1.Name));
					_items = _sorted;
					break;
				}
			}
			// With no filter and Original order, this is the same object as
			// ProjectTypeListInFolder, so both properties can share one list.
			this.ProjectTypeListInSearch = _items;
		}



		// 寻找新的项目名
		protected void FindNewProjectFilename () {
			// The proposal starts at "New Project.sr3" in the Projects folder under the
			// application path and counts up while the file exists. If that file and "New
			// Project(2).sr3" both exist, the name becomes "New Project(3)"; since the counter is
			// incremented before use, "(1)" never appears.
			var name = "New Project";
			var path = Path.Combine (Draverio.Common.App.Path, "Projects", "New Project.sr3");
			var index = 1;
			while (File.Exists (path)) {
				name = string.Format ("New Project({0})", ++index);
				path = Path.Combine (Draverio.Common.App.Path, "Projects", name + ".sr3");
			}
			// The filename is set before the name so that OnProjectNameChanged finds its candidate
			// equal to the current path and keeps it.
			this.ProjectFilename = path;
			this.ProjectName = name;
		}



		// 当依赖属性改变时
		protected override void OnPropertyChanged (DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged (e);
			// Each time the control becomes visible, a fresh file name is proposed. The sort list
			// is replaced by a new collection with the sort back to Original, instead of the
			// single metadata default shared by the type. The shown list is forced to rebind, and
			// OnIsSimpleViewChanged ignores the default args.
			if (e.Property == IsVisibleProperty && this.IsVisible) {
				this.FindNewProjectFilename ();
				this.SortModeList = new ObservableCollection<SortMode> () {
					new SortMode (Enum_SortMode.Original),
					new SortMode (Enum_SortMode.NameIncrease),
					new SortMode (Enum_SortMode.NameDecrease),
				};
				this.SortMode = this.SortModeList [ 0 ];
				this.OnIsSimpleViewChanged (default);
			}
		}

		// 事件 : 子类型文件夹列表集合里的项目被改变
		private void OnProjectTypeFolderListCollectionChanged (object sender, NotifyCollectionChangedEventArgs e) {
			// A Reset carries no item lists, so the whole template tree is rebuilt. Otherwise
			// removed folders lose their nodes before added ones get theirs, which turns a Replace
			// or Move into a remove followed by an add.
			if (e.Action == NotifyCollectionChangedAction.Reset) {
				this.InitializeTreeViews ();
				return;
			}
			if (e.OldItems != null) {
				foreach (ProjectTypeFolder _type in e.OldItems) {
					this.RemoveTree (_type);
				}
			}
			if (e.NewItems != null) {
				foreach (ProjectTypeFolder _type in e.NewItems) {
					this.AddTree (_type);
				}
			}
		}



		// 事件 : 即将搜索
		private void UI_SearchText_FindRequest (object sender, FindRequestEventArgs e) {
			// The text is set before IsFinding, so the refresh triggered when IsFinding turns true
			// already filters by the new text. When IsFinding was already true, the text change
			// alone refreshes the list.
			this.FindText = e.Text;
			this.IsFinding = true;
		}

		// 事件 : 即将浏览
		private void BN_Brownzer_Click (object sender, RoutedEventArgs e) {
			// The save dialog is keyed by the selected type's Key, so nothing happens without a
			// selected type.
			if (this.SelectedProjectType == null) {
				return;
			}
			var _selected = false;
			var _path = Draverio.Common.App.MC.ShowSaveDialog (this.SelectedProjectType.Key, out _selected);     // 浏览
			// The path changes only when a file was actually chosen, and the name follows its file
			// name as FindNewProjectFilename pairs them. Cancelling keeps the proposed path.
			if (_selected == true) {      // 如果已选择
				this.ProjectFilename = _path;
				this.ProjectName = Path.GetFileNameWithoutExtension (_path);
			}
		}

		// 事件 : 即将确定
		public event RoutedEventHandler Yes;

		// 事件 : 确定时
		private void BN_Yes_Click (object sender, RoutedEventArgs e) {
			// The Yes and No handlers only raise their events with this control as sender. Nothing
			// is checked or created here, and the choice stays in ProjectName, ProjectFilename and
			// SelectedProjectType.
			this.Yes?.Invoke (this, e);
		}

		// 事件 : 即将取消
		public event RoutedEventHandler No;

		// 事件 : 取消时
		private void BN_No_Click (object sender, RoutedEventArgs e) {
			this.No?.Invoke (this, e);
		}



		// 事件 : 定位到最近使用的文件夹
		private void EX_Recent_Expanded (object sender, RoutedEventArgs e) {
			// The three sections act as an accordion: expanding one collapses the others, selects
			// its root item and shows that root's folder. The explicit assignment covers a root
			// that was already selected, where no SelectedItemChanged fires.
			this.EX_All.IsExpanded = false;
			this.EX_Online.IsExpanded = false;
			this.TVI_Recent.IsSelected = true;
			this.SelectedProjectTypeFolder = ( this.TVI_Recent.DataContext as ProjectTypeFolderName )?.Folder;
		}

		// 事件 : 定位到所有的文件夹
		private void EX_All_Expanded (object sender, RoutedEventArgs e) {
			this.EX_Recent.IsExpanded = false;
			this.EX_Online.IsExpanded = false;
			this.TVI_Template.IsSelected = true;
			this.SelectedProjectTypeFolder = ( this.TVI_Template.DataContext as ProjectTypeFolderName )?.Folder;
		}

		// 事件 : 定位到在线的文件夹
		private void EX_Online_Expanded (object sender, RoutedEventArgs e) {
			this.EX_Recent.IsExpanded = false;
			this.EX_All.IsExpanded = false;
			this.TVI_Offline.IsSelected = true;
			this.SelectedProjectTypeFolder = ( this.TVI_Offline.DataContext as ProjectTypeFolderName )?.Folder;
		}

		// 事件 : 定位到最近使用的文件夹
		private void TV_Recent_SelectedItemChanged (object sender, RoutedPropertyChangedEventArgs<object> e) {
			// Selection changes in a tree whose section is collapsed are ignored, so they cannot
			// replace the folder chosen in the open section. An item without a
			// ProjectTypeFolderName or without a folder yields null, which shows every enabled
			// type.
			if (!this.EX_Recent.IsExpanded) {
				return;
			}
			this.SelectedProjectTypeFolder = ( ( e.NewValue as FrameworkElement )?.DataContext as ProjectTypeFolderName )?.Folder;
		}

		// 事件 : 定位到所有文件夹
		private void TV_All_SelectedItemChanged (object sender, RoutedPropertyChangedEventArgs<object> e) {
			if (!this.EX_All.IsExpanded) {
				return;
			}
			this.SelectedProjectTypeFolder = ( ( e.NewValue as FrameworkElement )?.DataContext as ProjectTypeFolderName )?.Folder;
		}

		// 事件 : 定位到在线文件夹
		private void TV_Online_SelectedItemChanged (object sender, RoutedPropertyChangedEventArgs<object> e) {
			if (!this.EX_Online.IsExpanded) {
				return;
			}
			this.SelectedProjectTypeFolder = ( ( e.NewValue as FrameworkElement )?.DataContext as ProjectTypeFolderName )?.Folder;
		}

		// 事件 : 鼠标双击时
		private void UI_ProTypeList_MouseDoubleClick (object sender, MouseButtonEventArgs e) {
			// A left double-click on the type list confirms the same way as the Yes button,
			// passing the mouse args as the routed args.
			if (e.ChangedButton == MouseButton.Left) {
				this.Yes?.Invoke (this, e);
			}
		}

	}
}
