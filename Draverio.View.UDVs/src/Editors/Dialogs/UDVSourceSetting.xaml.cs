/*
 * A WPF editor panel that turns the settings a user picks (source kind, data type, display format,
 * precision, and the source's own fields) into a chain of IUDVValue objects, and turns an existing
 * chain back into those settings. Each setting is a dependency property, and its change callback
 * feeds the next one: SourceTypeList picks SourceType, which shows one SP_ panel and rebuilds
 * DataTypeList; that picks DataType, which rebuilds ShowTypeList and retypes PlcVal. SetUDVValue
 * walks a value's wrapper chain inward to fill these properties. GetUDVValue and GetUDVValue<T>
 * build a new chain from them through GetUDVValueT0T1 and GetUDVValueShow. PlcVal is shared
 * between the two directions: it is created on demand and retyped before each build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Reflection;

using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UDVs.Plugins;
using Draverio.Common.Programs.Ladders;


using Draverio.UDVs.Objects;
using Draverio.UDVs.Interfaces;
using Draverio.UDVs.Plugins;

namespace Draverio.View.UDVs.Editors.Dialogs
{
	/// <summary>
	/// UDVSourceSetting.xaml 的交互逻辑
	/// </summary>
	public partial class UDVSourceSetting : UserControl
	{
		/// <summary>
		/// After construction SourceTypeList holds every source kind allowed by
		/// IsSourceVariableOnly, and the cascade has set SourceType to the first of them.
		/// </summary>
		public UDVSourceSetting()
		{
			this.InitializeComponent();
			// This must come after InitializeComponent. Assigning SourceTypeList starts callbacks
			// that set Visibility on the SP_ panels, and those fields are only filled in by
			// InitializeComponent.
			this.UpdateSourceTypeList();
		}
        #region IsSourceReadOnly - 设置源是否只读 - 只读时，隐藏设置器

        /// <summary>
        /// The setter-name panel keeps the visibility set in XAML until this flag changes, because
        /// the callback only runs when the value really changes.
        /// </summary>
        public static readonly DependencyProperty IsSourceReadOnlyProperty =
            DependencyProperty.Register("IsSourceReadOnly", typeof(bool), typeof(UDVSourceSetting), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsSourceReadOnly)));
        public bool IsSourceReadOnly
        {
            get { return (bool)this.GetValue(UDVSourceSetting.IsSourceReadOnlyProperty); }
            set { this.SetValue(UDVSourceSetting.IsSourceReadOnlyProperty, value); }
        }
        private static void OnPropertyChanged_IsSourceReadOnly(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnIsSourceReadOnlyChanged(e);
        }
        protected virtual void OnIsSourceReadOnlyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only the panel is hidden; SetterName keeps its value and is still copied into script
            // values built by GetUDVValueT0T1.
            this.SP_ScriptSetter.Visibility = this.IsSourceReadOnly ?
                System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
        }
        #endregion
        #region IsSourceWriteOnly - 设置源是否只写 - 只写时，隐藏获取器


        /// <summary>
        /// Same pattern as IsSourceReadOnly, but it controls the getter-name panel.
        /// </summary>
        public static readonly DependencyProperty IsSourceWriteOnlyProperty =
            DependencyProperty.Register("IsSourceWriteOnly", typeof(bool), typeof(UDVSourceSetting), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsSourceWriteOnly)));
        public bool IsSourceWriteOnly
        {
            get { return (bool)this.GetValue(UDVSourceSetting.IsSourceWriteOnlyProperty); }
            set { this.SetValue(UDVSourceSetting.IsSourceWriteOnlyProperty, value); }
        }
        private static void OnPropertyChanged_IsSourceWriteOnly(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnIsSourceWriteOnlyChanged(e);
        }
        protected virtual void OnIsSourceWriteOnlyChanged(DependencyPropertyChangedEventArgs e)
        {
            // GetterName is still kept and still written into built script values while its panel
            // is collapsed.
            this.SP_ScriptGetter.Visibility = this.IsSourceWriteOnly ?
                System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
        }
        #endregion
        #region IsSourceVariableOnly - 设置源是否只能为变量 - 此时不可选常量类型


        /// <summary>
        /// When true, UpdateSourceTypeList leaves out the Const entry, so a constant can no longer
        /// be chosen.
        /// </summary>
        public static readonly DependencyProperty IsSourceVariableOnlyProperty =
            DependencyProperty.Register("IsSourceVariableOnly", typeof(bool), typeof(UDVSourceSetting), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsSourceVariableOnly)));
        public bool IsSourceVariableOnly
        {
            get { return (bool)this.GetValue(UDVSourceSetting.IsSourceVariableOnlyProperty); }
            set { this.SetValue(UDVSourceSetting.IsSourceVariableOnlyProperty, value); }
        }
        private static void OnPropertyChanged_IsSourceVariableOnly(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnIsSourceVariableOnlyChanged(e);
        }
        protected virtual void OnIsSourceVariableOnlyChanged(DependencyPropertyChangedEventArgs e)
        {
            // This rebuilds the list. OnSourceTypeListChanged then keeps the current SourceType
            // only if the new list Contains it, and otherwise falls back to the first entry.
            this.UpdateSourceTypeList();
        }
        #endregion
        #region IsShowedAsString - 设置是否以字符方式显示 - 这会决定，何时是字符，何时是数值。

        /// <summary>
        /// This flag decides whether a Const source offers any data types, and whether any display
        /// formats are offered at all.
        /// </summary>
        public static readonly DependencyProperty IsShowedAsStringProperty =
            DependencyProperty.Register("IsShowedAsString", typeof(bool), typeof(UDVSourceSetting), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsShowedAsString)));
        public bool IsShowedAsString
        {
            get { return (bool)this.GetValue(UDVSourceSetting.IsShowedAsStringProperty); }
            set { this.SetValue(UDVSourceSetting.IsShowedAsStringProperty, value); }
        }
        private static void OnPropertyChanged_IsShowedAsString(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnIsShowedAsStringChanged(e);
        }
        protected virtual void OnIsShowedAsStringChanged(DependencyPropertyChangedEventArgs e)
        {
            // The data type list goes first because replacing it can change DataType, whose
            // callback rebuilds ShowTypeList. The explicit second call covers the case where
            // DataType stayed the same but the string flag flipped.
            this.UpdateDataTypeList();
            this.UpdateShowTypeList();
        }

        #endregion
        #region SourceTypeList - 设置、显示可选值

        /// <summary>
        /// The default array is built once, at registration, from every Enum_UDVSourceType value
        /// and is shared by all instances. The constructor replaces it right away through
        /// UpdateSourceTypeList.
        /// </summary>
        public static readonly DependencyProperty SourceTypeListProperty =
            DependencyProperty.Register("SourceTypeList", typeof(IList<UDVSourceType>), typeof(UDVSourceSetting),
                new PropertyMetadata(Enum.GetValues(typeof(Enum_UDVSourceType)).Cast<Enum_UDVSourceType>().Select((Enum_UDVSourceType e) => { return new UDVSourceType(e); }).ToArray(),
                new PropertyChangedCallback(OnPropertyChanged_SourceTypeList)));
        public IList<UDVSourceType> SourceTypeList
        {
            get { return (IList<UDVSourceType>)this.GetValue(UDVSourceSetting.SourceTypeListProperty); }
            set { this.SetValue(UDVSourceSetting.SourceTypeListProperty, value); }
        }
        private static void OnPropertyChanged_SourceTypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnSourceTypeListChanged(e);
        }
        protected virtual void OnSourceTypeListChanged(DependencyPropertyChangedEventArgs e)
        {
            // An empty list makes FirstOrDefault return null, which leaves SourceType null and
            // hides every source panel.
            if (this.SourceType == null || !this.SourceTypeList.Contains(this.SourceType))
                this.SourceType = this.SourceTypeList.FirstOrDefault();
        }
        #endregion
        #region SourceType - 源类型
        /// <summary>
        /// No callback runs for the null default, so the SP_ panels show their XAML state until the
        /// first real assignment, which the constructor triggers.
        /// </summary>
        public static readonly DependencyProperty SourceTypeProperty =
            DependencyProperty.Register("SourceType", typeof(UDVSourceType), typeof(UDVSourceSetting), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_SourceType)));
        public UDVSourceType SourceType
        {
            get { return (UDVSourceType)this.GetValue(UDVSourceSetting.SourceTypeProperty); }
            set { this.SetValue(UDVSourceSetting.SourceTypeProperty, value); }
        }
        private static void OnPropertyChanged_SourceType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnSourceTypeChanged(e);
        }
        protected virtual void OnSourceTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            // At most one of the five source panels is visible, the one matching the enum value. A
            // null SourceType, or a kind with no case here, collapses all of them.
            this.SP_ImmeText.Visibility = SourceType?.E == Enum_UDVSourceType.Const ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            this.SP_PlcValue.Visibility = SourceType?.E == Enum_UDVSourceType.PlcValue ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            this.SP_GCodeVar.Visibility = SourceType?.E == Enum_UDVSourceType.GCodeVariable ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            this.SP_Script.Visibility = SourceType?.E == Enum_UDVSourceType.Script ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            this.SP_Plugin.Visibility = SourceType?.E == Enum_UDVSourceType.PluginObjectMember ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            // Each source kind allows different data types, so the list is rebuilt here. Its
            // callback may then replace DataType and rebuild the show types again.
            this.UpdateDataTypeList();
            this.UpdateShowTypeList();
            // Plugin modules are fetched only when this source kind is entered. Reassigning the
            // same SourceType does not refresh them, because the callback does not fire.
            if (SourceType?.E == Enum_UDVSourceType.PluginObjectMember)
                this.UpdatePluginModuleList();
        }
        #endregion
        #region DataTypeList - 设置、显示可选值 - 只会生成一些内置基础类型

        /// <summary>
        /// Like SourceTypeList, the default is built once from every Enum_UDVDataType value. It is
        /// replaced as soon as a SourceType is chosen.
        /// </summary>
        public static readonly DependencyProperty DataTypeListProperty =
            DependencyProperty.Register("DataTypeList", typeof(IList<UDVDataType>), typeof(UDVSourceSetting),
                new PropertyMetadata(Enum.GetValues(typeof(Enum_UDVDataType)).Cast<Enum_UDVDataType>().Select((Enum_UDVDataType e) => { return new UDVDataType(e); }).ToArray(),
                new PropertyChangedCallback(OnPropertyChanged_DataTypeList)));
        public IList<UDVDataType> DataTypeList
        {
            get { return (IList<UDVDataType>)this.GetValue(UDVSourceSetting.DataTypeListProperty); }
            set { this.SetValue(UDVSourceSetting.DataTypeListProperty, value); }
        }
        private static void OnPropertyChanged_DataTypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnDataTypeListChanged(e);
        }
        protected virtual void OnDataTypeListChanged(DependencyPropertyChangedEventArgs e)
        {
            // When no data type applies, for example a Const shown as string, the selector panel
            // collapses.
            this.SP_DataType.Visibility = DataTypeList.Count > 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            // If the current choice is missing from the new list, the first entry is used instead.
            // An empty list sets DataType to null.
            if (DataType == null || !DataTypeList.Contains(DataType))
                this.DataType = this.DataTypeList.FirstOrDefault();
        }
        #endregion
        #region DataType - 数据类型 - 只会生成一些内置基础类型

        /// <summary>
        /// GetUDVValue switches on this value. Null falls through to the string path there.
        /// </summary>
        public static readonly DependencyProperty DataTypeProperty =
            DependencyProperty.Register("DataType", typeof(UDVDataType), typeof(UDVSourceSetting), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_DataType)));
        public UDVDataType DataType
        {
            get { return (UDVDataType)this.GetValue(UDVSourceSetting.DataTypeProperty); }
            set { this.SetValue(UDVSourceSetting.DataTypeProperty, value); }
        }
        private static void OnPropertyChanged_DataType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnDataTypeChanged(e);
        }
        protected virtual void OnDataTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null DataType leaves ShowTypeList and PlcVal.Type as they were instead of
            // resetting them.
            if (this.DataType != null)
            {
                this.UpdateShowTypeList();
                this.UpdatePlcValType();
            }
            // The precision field is offered only for the two floating types. Accuracy is still
            // copied into every UDVToString that GetUDVValueShow builds.
            this.SP_Accuracy.Visibility = DataType?.E == Enum_UDVDataType.Float ||
                DataType?.E == Enum_UDVDataType.Double ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }
        #endregion
        #region ShowTypeList - 数据在字符表示下的显示格式 - 只会生成一些内置基础类型

        /// <summary>
        /// The default lists every display format. UpdateShowTypeList soon narrows it to the four
        /// bases of the chosen width, or to nothing.
        /// </summary>
        public static readonly DependencyProperty ShowTypeListProperty =
            DependencyProperty.Register("ShowTypeList", typeof(IList<UDVShowType>), typeof(UDVSourceSetting),
                new PropertyMetadata(Enum.GetValues(typeof(Enum_UDVShowType)).Cast<Enum_UDVShowType>().Select((Enum_UDVShowType e) => { return new UDVShowType(e); }).ToArray(),
                new PropertyChangedCallback(OnPropertyChanged_ShowTypeList)));
        public IList<UDVShowType> ShowTypeList
        {
            get { return (IList<UDVShowType>)this.GetValue(UDVSourceSetting.ShowTypeListProperty); }
            set { this.SetValue(UDVSourceSetting.ShowTypeListProperty, value); }
        }
        private static void OnPropertyChanged_ShowTypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnShowTypeListChanged(e);
        }
        protected virtual void OnShowTypeListChanged(DependencyPropertyChangedEventArgs e)
        {
            // The format panel collapses when nothing applies: not shown as string, or a data type
            // other than the two unsigned ones.
            this.SP_ShowType.Visibility = ShowTypeList.Count > 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            // With an empty list ShowType becomes null, and GetUDVValueShow then formats in base
            // 10.
            if (ShowType == null || !ShowTypeList.Contains(ShowType))
                this.ShowType = this.ShowTypeList.FirstOrDefault();
        }
        #endregion
        #region ShowType - 数据在字符表示下的显示格式 - 只会生成一些内置基础类型

        /// <summary>
        /// There is no change logic. The value is read only by GetUDVValueShow, which maps both the
        /// Short and Int variant of a base to the same NumberBase.
        /// </summary>
        public static readonly DependencyProperty ShowTypeProperty =
            DependencyProperty.Register("ShowType", typeof(UDVShowType), typeof(UDVSourceSetting), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_ShowType)));
        public UDVShowType ShowType
        {
            get { return (UDVShowType)this.GetValue(UDVSourceSetting.ShowTypeProperty); }
            set { this.SetValue(UDVSourceSetting.ShowTypeProperty, value); }
        }
        private static void OnPropertyChanged_ShowType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnShowTypeChanged(e);
        }
        protected virtual void OnShowTypeChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region ImmeText - 常量设置

        /// <summary>
        /// This is the raw text of a Const source. GetUDVValueT0T1 wraps it in
        /// UDVValue&lt;string&gt; and converts it to the target type, or returns it as is when both
        /// types are string.
        /// </summary>
        public static readonly DependencyProperty ImmeTextProperty =
            DependencyProperty.Register("ImmeText", typeof(string), typeof(UDVSourceSetting), new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnPropertyChanged_ImmeText)));
        public string ImmeText
        {
            get { return (string)this.GetValue(UDVSourceSetting.ImmeTextProperty); }
            set { this.SetValue(UDVSourceSetting.ImmeTextProperty, value); }
        }
        private static void OnPropertyChanged_ImmeText(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnImmeTextChanged(e);
        }
        protected virtual void OnImmeTextChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region PlcVal - 寄存器设置

        /// <summary>
        /// This register is what the PLC panel edits. MakeSurePlcValNotNull creates it on demand,
        /// and GetUDVValueT0T1 copies only its Text into each new PLC value.
        /// </summary>
        public static readonly DependencyProperty PlcValProperty =
            DependencyProperty.Register("PlcVal", typeof(ILadVal), typeof(UDVSourceSetting), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_PlcVal)));
        public ILadVal PlcVal
        {
            get { return (ILadVal)this.GetValue(UDVSourceSetting.PlcValProperty); }
            set { this.SetValue(UDVSourceSetting.PlcValProperty, value); }
        }
        private static void OnPropertyChanged_PlcVal(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnPlcValChanged(e);
        }
        protected virtual void OnPlcValChanged(DependencyPropertyChangedEventArgs e)
        {
            // A newly assigned register is retyped at once to match the current DataType.
            this.UpdatePlcValType();
        }
        #endregion
        #region GCodeVar - Gcode变量设置

        /// <summary>
        /// The variable name is copied into a UDVGCodeValue. That value is used directly when the
        /// data type is double, and through a converter otherwise.
        /// </summary>
        public static readonly DependencyProperty GCodeVarProperty =
            DependencyProperty.Register("GCodeVar", typeof(string), typeof(UDVSourceSetting), new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnPropertyChanged_GCodeVar)));
        public string GCodeVar
        {
            get { return (string)this.GetValue(UDVSourceSetting.GCodeVarProperty); }
            set { this.SetValue(UDVSourceSetting.GCodeVarProperty, value); }
        }
        private static void OnPropertyChanged_GCodeVar(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnGCodeVarChanged(e);
        }
        protected virtual void OnGCodeVarChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region GetterName - 字符串获取器名称
        /// <summary>
        /// The getter name is copied into UDVScriptValue&lt;T0&gt;.GetterName for script sources.
        /// </summary>
        public static readonly DependencyProperty GetterNameProperty =
            DependencyProperty.Register("GetterName", typeof(string), typeof(UDVSourceSetting), new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnPropertyChanged_GetterName)));
        public string GetterName
        {
            get { return (string)this.GetValue(UDVSourceSetting.GetterNameProperty); }
            set { this.SetValue(UDVSourceSetting.GetterNameProperty, value); }
        }
        private static void OnPropertyChanged_GetterName(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnGetterNameChanged(e);
        }
        protected virtual void OnGetterNameChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region SetterName - 字符串设置器名称
        /// <summary>
        /// The setter name is copied into UDVScriptValue&lt;T0&gt;.SetterName for script sources.
        /// </summary>
        public static readonly DependencyProperty SetterNameProperty =
            DependencyProperty.Register("SetterName", typeof(string), typeof(UDVSourceSetting), new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnPropertyChanged_SetterName)));
        public string SetterName
        {
            get { return (string)this.GetValue(UDVSourceSetting.SetterNameProperty); }
            set { this.SetValue(UDVSourceSetting.SetterNameProperty, value); }
        }
        private static void OnPropertyChanged_SetterName(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnSetterNameChanged(e);
        }
        protected virtual void OnSetterNameChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion
        #region PluginModuleList - 插件模块列表

        /// <summary>
        /// The default empty list is created once at registration and shared by all instances.
        /// UpdatePluginModuleList replaces it rather than adding to it.
        /// </summary>
        public static readonly DependencyProperty PluginModuleListProperty =
            DependencyProperty.Register("PluginModuleList", typeof(IList<UDVPluginModule>), typeof(UDVSourceSetting),
                new PropertyMetadata(new List<UDVPluginModule>(), new PropertyChangedCallback(OnPropertyChanged_PluginModuleList)));
        public IList<UDVPluginModule> PluginModuleList
        {
            get { return (IList<UDVPluginModule>)this.GetValue(UDVSourceSetting.PluginModuleListProperty); }
            set { this.SetValue(UDVSourceSetting.PluginModuleListProperty, value); }
        }
        private static void OnPropertyChanged_PluginModuleList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnPluginModuleListChanged(e);
        }
        protected virtual void OnPluginModuleListChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region PluginModule - 插件模块

        /// <summary>
        /// Choosing a module rebuilds PluginObjectList, which in turn drives the object and
        /// property choices.
        /// </summary>
        public static readonly DependencyProperty PluginModuleProperty =
            DependencyProperty.Register("PluginModule", typeof(UDVPluginModule), typeof(UDVSourceSetting), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_PluginModule)));
        public UDVPluginModule PluginModule
        {
            get { return (UDVPluginModule)this.GetValue(UDVSourceSetting.PluginModuleProperty); }
            set { this.SetValue(UDVSourceSetting.PluginModuleProperty, value); }
        }
        private static void OnPropertyChanged_PluginModule(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnPluginModuleChanged(e);
        }
        protected virtual void OnPluginModuleChanged(DependencyPropertyChangedEventArgs e)
        {
            // Any null link in the chain (no module, no Module, no ExternalPlugin, or no object
            // list) makes the result null, not empty. That is why SetUDVValue reads
            // PluginObjectList with ?. .
            this.PluginObjectList = this.PluginModule?.Module?.ExternalPlugin?.GetObjects()?.Select((IPluginObject _object)=>
            {
                return new UDVPluginObject(_object);
            })?.ToList();
        }
        #endregion
        #region PluginObjectList - 插件对象列表
        /// <summary>
        /// Filled by OnPluginModuleChanged. It may be null after a module without a plugin is
        /// chosen.
        /// </summary>
        public static readonly DependencyProperty PluginObjectListProperty =
            DependencyProperty.Register("PluginObjectList", typeof(IList<UDVPluginObject>), typeof(UDVSourceSetting),
                new PropertyMetadata(new List<UDVPluginObject>(), new PropertyChangedCallback(OnPropertyChanged_PluginObjectList)));
        public IList<UDVPluginObject> PluginObjectList
        {
            get { return (IList<UDVPluginObject>)this.GetValue(UDVSourceSetting.PluginObjectListProperty); }
            set { this.SetValue(UDVSourceSetting.PluginObjectListProperty, value); }
        }
        private static void OnPropertyChanged_PluginObjectList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnPluginObjectListChanged(e);
        }
        protected virtual void OnPluginObjectListChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region PluginObject - 插件对象

        /// <summary>
        /// Choosing an object rebuilds PluginPropList from that object's public properties.
        /// </summary>
        public static readonly DependencyProperty PluginObjectProperty =
            DependencyProperty.Register("PluginObject", typeof(UDVPluginObject), typeof(UDVSourceSetting), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_PluginObject)));
        public UDVPluginObject PluginObject
        {
            get { return (UDVPluginObject)this.GetValue(UDVSourceSetting.PluginObjectProperty); }
            set { this.SetValue(UDVSourceSetting.PluginObjectProperty, value); }
        }
        private static void OnPropertyChanged_PluginObject(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnPluginObjectChanged(e);
        }
        protected virtual void OnPluginObjectChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null PluginObject is passed through to GetPublicPropertyInfos as is. Each returned
            // PropertyInfo is wrapped for display.
            this.PluginPropList = MC.Plugins.GetPublicPropertyInfos(this.PluginObject?.PluginObject).Select((PropertyInfo _prop) =>
            {
                return new UDVPluginObjectProperty(_prop);
            }).ToList();
        }
        #endregion
        #region PluginPropList - 插件对象的属性列表
        /// <summary>
        /// Filled by OnPluginObjectChanged; it lists the properties a plugin member value can point
        /// at.
        /// </summary>
        public static readonly DependencyProperty PluginPropListProperty =
            DependencyProperty.Register("PluginPropList", typeof(IList<UDVPluginObjectProperty>), typeof(UDVSourceSetting),
                new PropertyMetadata(new List<UDVPluginObjectProperty>(), new PropertyChangedCallback(OnPropertyChanged_PluginPropList)));
        public IList<UDVPluginObjectProperty> PluginPropList
        {
            get { return (IList<UDVPluginObjectProperty>)this.GetValue(UDVSourceSetting.PluginPropListProperty); }
            set { this.SetValue(UDVSourceSetting.PluginPropListProperty, value); }
        }
        private static void OnPropertyChanged_PluginPropList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnPluginPropListChanged(e);
        }
        protected virtual void OnPluginPropListChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region PluginProp - 插件对象的属性
        /// <summary>
        /// Choosing a property derives DataType from the property's CLR type.
        /// </summary>
        public static readonly DependencyProperty PluginPropProperty =
            DependencyProperty.Register("PluginProp", typeof(UDVPluginObjectProperty), typeof(UDVSourceSetting), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_PluginProp)));
        public UDVPluginObjectProperty PluginProp
        {
            get { return (UDVPluginObjectProperty)this.GetValue(UDVSourceSetting.PluginPropProperty); }
            set { this.SetValue(UDVSourceSetting.PluginPropProperty, value); }
        }
        private static void OnPropertyChanged_PluginProp(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnPluginPropChanged(e);
        }
        protected virtual void OnPluginPropChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null PluginProp yields a null PropertyInfo, and SetDataType then returns without
            // touching DataType.
            this.SetDataType(this.PluginProp?.PropertyInfo);
        }
        #endregion
        #region Accuracy - 精度
        /// <summary>
        /// The default of 4 digits after the point matches the fallback SetUDVValue uses when the
        /// value has no IUDVToString wrapper.
        /// </summary>
        public static readonly DependencyProperty AccuracyProperty =
            DependencyProperty.Register("Accuracy", typeof(int), typeof(UDVSourceSetting), new PropertyMetadata(4, new PropertyChangedCallback(OnPropertyChanged_Accuracy)));
        public int Accuracy
        {
            get { return (int)this.GetValue(UDVSourceSetting.AccuracyProperty); }
            set { this.SetValue(UDVSourceSetting.AccuracyProperty, value); }
        }
        private static void OnPropertyChanged_Accuracy(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSourceSetting @this)
                @this.OnAccuracyChanged(e);
        }
        protected virtual void OnAccuracyChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion



        /// <summary>
        /// Both SetUDVValue and GetUDVValue&lt;T&gt; call this first, so PlcVal is never null when
        /// they read or retype it. The default register comes from a UDVPlcValue&lt;ushort&gt;.
        /// </summary>
        public void MakeSurePlcValNotNull()
        {
            if (this.PlcVal == null)
                this.PlcVal = new UDVPlcValue<ushort>().PlcValue;
        }

        /// <summary>
        /// Maps DataType onto the register's type constant. BCD types keep their BCD constant, so
        /// the register itself knows the encoding.
        /// </summary>
        public void UpdatePlcValType()
        {
            // If there is no register yet, there is nothing to retype. The next
            // MakeSurePlcValNotNull assignment calls this again through OnPlcValChanged.
            if (this.PlcVal == null)
                return;
            switch (DataType?.E)
            {
                case Enum_UDVDataType.Boolean:
                    this.PlcVal.Type = UDVPlcValue.PlcValType_Bool;
                    break;
                case Enum_UDVDataType.Short:
                    this.PlcVal.Type = UDVPlcValue.PlcValType_Short;
                    break;
                case Enum_UDVDataType.Int:
                    this.PlcVal.Type = UDVPlcValue.PlcValType_Int;
                    break;
                case Enum_UDVDataType.UnsignedShort:
                    this.PlcVal.Type = UDVPlcValue.PlcValType_UnsignedShort;
                    break;
                case Enum_UDVDataType.UnsignedInt:
                    this.PlcVal.Type = UDVPlcValue.PlcValType_UnsignedInt;
                    break;
                case Enum_UDVDataType.BcdShort:
                    this.PlcVal.Type = UDVPlcValue.PlcValType_BcdShort;
                    break;
                case Enum_UDVDataType.BcdInt:
                    this.PlcVal.Type = UDVPlcValue.PlcValType_BcdInt;
                    break;
                case Enum_UDVDataType.Float:
                    this.PlcVal.Type = UDVPlcValue.PlcValType_Float;
                    break;
                // A null DataType, or one with no PLC constant (Double, Long, Char, String and
                // others), falls back to unsigned short. Example: DataType Double gives
                // PlcValType_UnsignedShort.
                default:
                    this.PlcVal.Type = UDVPlcValue.PlcValType_UnsignedShort;
                    break;
            }
        }
        /// <summary>
        /// Builds the list in the enum's declaration order and skips only Const, and only when
        /// IsSourceVariableOnly is set. Assigning it runs OnSourceTypeListChanged.
        /// </summary>
        public void UpdateSourceTypeList()
        {
            List<UDVSourceType> list = new List<UDVSourceType>();
            foreach (Enum_UDVSourceType _e in Enum.GetValues(typeof(Enum_UDVSourceType)))
            {
                if (_e == Enum_UDVSourceType.Const && IsSourceVariableOnly) 
                    continue;
                list.Add(new UDVSourceType(_e));
            }
            this.SourceTypeList = list;
        }
        /// <summary>
        /// Chooses the data types allowed for the current SourceType. Assigning DataTypeList runs
        /// OnDataTypeListChanged, which keeps or replaces DataType.
        /// </summary>
        public void UpdateDataTypeList()
        {
            switch (this.SourceType?.E)
            {
                case null:
                    this.DataTypeList = new List<UDVDataType>();
                    break;
                // A PLC register offers the seven integer, BCD and float types but not Double.
                // Boolean is not offered even though UpdatePlcValType maps it.
                case Enum_UDVSourceType.PlcValue:
                    this.DataTypeList = new List<UDVDataType>()
                    {
                        new UDVDataType(Enum_UDVDataType.UnsignedShort),
                        new UDVDataType(Enum_UDVDataType.UnsignedInt),
                        new UDVDataType(Enum_UDVDataType.Short),
                        new UDVDataType(Enum_UDVDataType.Int),
                        new UDVDataType(Enum_UDVDataType.BcdShort),
                        new UDVDataType(Enum_UDVDataType.BcdInt),
                        new UDVDataType(Enum_UDVDataType.Float),
                    };
                    break;
                // A G-code variable offers only Double, so any other requested type is reached
                // through UDVConvert<double, T0> in GetUDVValueT0T1.
                case Enum_UDVSourceType.GCodeVariable:
                    this.DataTypeList = new List<UDVDataType>()
                    {
                        new UDVDataType(Enum_UDVDataType.Double),
                    };
                    break;
                default:
                    // Covers Const, Script and PluginObjectMember. A Const shown as string gets no
                    // data type, so its text stays a string and GetUDVValue falls to its string
                    // default.
                    if (this.SourceType?.E == Enum_UDVSourceType.Const && this.IsShowedAsString)
                    {
                        this.DataTypeList = new List<UDVDataType>();
                        break;
                    }
                    // The full list: the PLC set plus Double. Byte, Long, Char, String and Boolean
                    // are absent, so SetDataType cannot select them here.
                    this.DataTypeList = new List<UDVDataType>()
                    {
                        new UDVDataType(Enum_UDVDataType.UnsignedShort),
                        new UDVDataType(Enum_UDVDataType.UnsignedInt),
                        new UDVDataType(Enum_UDVDataType.Short),
                        new UDVDataType(Enum_UDVDataType.Int),
                        new UDVDataType(Enum_UDVDataType.BcdShort),
                        new UDVDataType(Enum_UDVDataType.BcdInt),
                        new UDVDataType(Enum_UDVDataType.Float),
                        new UDVDataType(Enum_UDVDataType.Double),
                    };
                    break;
            }
        }
        /// <summary>
        /// Formats apply only when the value is shown as text. Each width gets its four number
        /// bases, matching the bases GetUDVValueShow can emit.
        /// </summary>
        public void UpdateShowTypeList()
        {
            if (!this.IsShowedAsString)
            {
                this.ShowTypeList = new List<UDVShowType>();
                return;
            }
            // Only the unsigned short and unsigned int data types get format choices. A BCD,
            // signed, floating or null DataType gets an empty list, and base 10 is then used.
            switch (this.DataType?.E)
            {
                case Enum_UDVDataType.UnsignedShort:
                    ShowTypeList = new List<UDVShowType>()
                    {
                         new UDVShowType(Enum_UDVShowType.ShortBase2),
                         new UDVShowType(Enum_UDVShowType.ShortBase8),
                         new UDVShowType(Enum_UDVShowType.ShortBase10),
                         new UDVShowType(Enum_UDVShowType.ShortBase16),
                    };
                    break;
                case Enum_UDVDataType.UnsignedInt:
                    ShowTypeList = new List<UDVShowType>()
                    {
                         new UDVShowType(Enum_UDVShowType.IntBase2),
                         new UDVShowType(Enum_UDVShowType.IntBase8),
                         new UDVShowType(Enum_UDVShowType.IntBase10),
                         new UDVShowType(Enum_UDVShowType.IntBase16),
                    };
                    break;
                default:
                    ShowTypeList = new List<UDVShowType>();
                    break;
            }
        }
        /// <summary>
        /// Called only when PluginObjectMember is selected. Each module from
        /// MC.Plugins.GetModules() is wrapped as a UDVPluginModule for the module selector.
        /// </summary>
        protected void UpdatePluginModuleList()
        {
            this.PluginModuleList = MC.Plugins.GetModules().Select((IUDVModule _module)=>{ return new UDVPluginModule(_module); }).ToList();
        }

        /// <summary>
        /// Derives DataType from the generic value type of v, after first rebuilding DataTypeList
        /// for the current SourceType so the lookup searches the right list.
        /// </summary>
        public void SetDataType(IUDVValue v, bool isbcd)
        {
            Enum_UDVDataType? enumdatatype = null;
            // Peels converters inward. It stops at a BCD wrapper, or at a converter whose source
            // is a raw UDVValue<string>, because that converter still carries the target type of a
            // Const. A null v fails every test and leaves enumdatatype null.
            while (v is IUDVConvert && !(v is IUDVBcdValue) && !((v as IUDVConvert).Source is UDVValue<string>))
                v = (v as IUDVConvert).Source;
            // The BCD flag only changes the unsigned types: ushort becomes BcdShort and uint
            // becomes BcdInt. Example: UDVPlcValue<ushort> with isbcd true selects BcdShort.
            if (v is IUDVValue<ushort>)
            {
                if (isbcd)
                    enumdatatype = Enum_UDVDataType.BcdShort;
                else
                    enumdatatype = Enum_UDVDataType.UnsignedShort;
            }
            else if (v is IUDVValue<uint>)
            {
                if (isbcd)
                    enumdatatype = Enum_UDVDataType.BcdInt;
                else
                    enumdatatype = Enum_UDVDataType.UnsignedInt;
            }
            else if (v is IUDVValue<short>)
                enumdatatype = Enum_UDVDataType.Short;
            else if (v is IUDVValue<int>)
                enumdatatype = Enum_UDVDataType.Int;
            else if (v is IUDVValue<float>)
                enumdatatype = Enum_UDVDataType.Float;
            else if (v is IUDVValue<double>)
                enumdatatype = Enum_UDVDataType.Double;
            else if (v is IUDVValue<bool>)
                enumdatatype = Enum_UDVDataType.Boolean;
            // If the derived type is not in the list for this source, FirstOrDefault returns null.
            // Example: a PLC source with an IUDVValue<double> ends with DataType null.
            this.UpdateDataTypeList();
            if (enumdatatype != null)
                DataType = this.DataTypeList.FirstOrDefault((UDVDataType _dt) =>
                {
                    return _dt.E == enumdatatype.Value;
                });
            else DataType = null;
        }
        /// <summary>
        /// Maps a plugin property's CLR type onto a data type and searches the current DataTypeList
        /// without rebuilding it. Nullable, enum and other types match no branch and clear
        /// DataType.
        /// </summary>
        public void SetDataType(PropertyInfo propinfo)
        {
            Enum_UDVDataType? enumdatatype = null;
            // A missing property leaves DataType unchanged. It does not clear it.
            if (propinfo == null)
                return;
            if (propinfo.PropertyType == typeof(bool))
                enumdatatype = Enum_UDVDataType.Boolean;
            else if (propinfo.PropertyType == typeof(byte))
                enumdatatype = Enum_UDVDataType.Byte;
            else if (propinfo.PropertyType == typeof(sbyte))
                enumdatatype = Enum_UDVDataType.SignedByte;
            else if (propinfo.PropertyType == typeof(ushort))
                enumdatatype = Enum_UDVDataType.UnsignedShort;
            else if (propinfo.PropertyType == typeof(short))
                enumdatatype = Enum_UDVDataType.Short;
            else if (propinfo.PropertyType == typeof(uint))
                enumdatatype = Enum_UDVDataType.UnsignedInt;
            else if (propinfo.PropertyType == typeof(int))
                enumdatatype = Enum_UDVDataType.Int;
            else if (propinfo.PropertyType == typeof(ulong))
                enumdatatype = Enum_UDVDataType.UnsignedLong;
            else if (propinfo.PropertyType == typeof(long))
                enumdatatype = Enum_UDVDataType.Long;
            else if (propinfo.PropertyType == typeof(float))
                enumdatatype = Enum_UDVDataType.Float;
            else if (propinfo.PropertyType == typeof(double))
                enumdatatype = Enum_UDVDataType.Double;
            else if (propinfo.PropertyType == typeof(char))
                enumdatatype = Enum_UDVDataType.Char;
            else if (propinfo.PropertyType == typeof(string))
                enumdatatype = Enum_UDVDataType.String;
            // For plugin sources the list is the full default one, so a property of type long,
            // byte, char, string or bool finds no entry and DataType becomes null.
            if (enumdatatype != null)
                DataType = this.DataTypeList.FirstOrDefault((UDVDataType _dt) =>
                {
                    return _dt.E == enumdatatype.Value;
                });
            else DataType = null;
        }
        /// <summary>
        /// Loads the editor from an existing value chain, read from the outside in: an optional
        /// UDVToString wrapper for format and precision, then converters (noting any BCD wrapper),
        /// then the raw source. Each part is written to the matching property, and the callbacks
        /// redraw the panels.
        /// </summary>
        public void SetUDVValue(IUDVValue v)
        {
            // The register must exist before a PLC source is read. It also gives a non-PLC source
            // a default register, in case the user switches to PLC later.
            MakeSurePlcValNotNull();
            // These defaults apply when the outermost wrapper is not an IUDVToString. A base other
            // than 2, 8, 10 or 16 also leaves ShortBase10 in place, even on the Int branch.
            Enum_UDVShowType enumshowtype = Enum_UDVShowType.ShortBase10;
            bool isbcd = false;
            int accuracy = 4;
            if (v is IUDVToString)
            {
                IUDVToString convert = (IUDVToString)v;
                accuracy = convert.AccuracyAfterDot;
                // The 16-bit wrappers map to the Short format family and every other type maps to
                // the Int family. UpdateShowTypeList only offers Short formats for unsigned short
                // and Int formats for unsigned int.
                if (convert is IUDVToString<ushort> || convert is IUDVToString<short>)
                {
                    switch (convert.NumberBase)
                    {
                        case 2: enumshowtype = Enum_UDVShowType.ShortBase2; break;
                        case 8: enumshowtype = Enum_UDVShowType.ShortBase8; break;
                        case 10: enumshowtype = Enum_UDVShowType.ShortBase10; break;
                        case 16: enumshowtype = Enum_UDVShowType.ShortBase16; break;
                        default:break;
                    }
                }
                else
                {
                    switch (convert.NumberBase)
                    {
                        case 2: enumshowtype = Enum_UDVShowType.IntBase2; break;
                        case 8: enumshowtype = Enum_UDVShowType.IntBase8; break;
                        case 10: enumshowtype = Enum_UDVShowType.IntBase10; break;
                        case 16: enumshowtype = Enum_UDVShowType.IntBase16; break;
                    }
                }
                // The text wrapper is dropped so that the converter walk below starts at the value
                // it formats.
                v = convert.Source;
            }
            IUDVValue typed = v;
            // typed ends as the innermost converter, or as the starting value if there were none.
            // A single BCD wrapper anywhere in the chain sets isbcd.
            while(v is IUDVConvert)
            {
                IUDVConvert convert = (IUDVConvert)v;
                if (convert is IUDVBcdValue)
                    isbcd = true;
                typed = v;
                v = convert.Source;
            }
            // The kinds are tested from most specific to least; the plain IUDVValue branch comes
            // last, so it only catches values none of the source interfaces matched.
            if (v is IUDVPlcValue)
            {
                IUDVPlcValue plcv = (IUDVPlcValue)v;
                // Each lookup runs against SourceTypeList. If the kind is missing, for example
                // Const while IsSourceVariableOnly is set, SourceType becomes null.
                SourceType = SourceTypeList.FirstOrDefault((UDVSourceType _st) => { return _st.E == Enum_UDVSourceType.PlcValue; });
                PlcVal = plcv.PlcValue;
            }
            else if (v is IUDVGCodeValue)
            {
                IUDVGCodeValue gcv = (IUDVGCodeValue)v;
                SourceType = SourceTypeList.FirstOrDefault((UDVSourceType _st) => { return _st.E == Enum_UDVSourceType.GCodeVariable; });
                GCodeVar = gcv.VariableName;
            }
            else if (v is IUDVScriptValue)
            {
                IUDVScriptValue scriptv = (IUDVScriptValue)v;
                SourceType = SourceTypeList.FirstOrDefault((UDVSourceType _st) => { return _st.E == Enum_UDVSourceType.Script; });
                GetterName = scriptv.GetterName;
                SetterName = scriptv.SetterName;
            }
            else if (v is IUDVPluginObjectMember)
            {
                IUDVPluginObjectMember plugin = (IUDVPluginObjectMember)v;
                SourceType = SourceTypeList.FirstOrDefault((UDVSourceType _st) => { return _st.E == Enum_UDVSourceType.PluginObjectMember; });
                // The order matters. Setting SourceType loads PluginModuleList, each assignment
                // here builds the list the next lookup searches, and PluginProp finally runs
                // SetDataType(PropertyInfo).
                PluginModule = PluginModuleList.FirstOrDefault((UDVPluginModule _module) =>
                {
                    return _module.Module?.ExternalPlugin == plugin.Plugin;
                });
                PluginObject = PluginObjectList?.FirstOrDefault((UDVPluginObject _object) =>
                {
                    return _object.PluginObject == plugin.PluginObject;
                });
                PluginProp = PluginPropList.FirstOrDefault((UDVPluginObjectProperty _prop) =>
                {
                    return _prop.PropertyInfo == plugin.PropertyInfo;
                });
            }
            else if (v is IUDVValue)
            {
                // Any other value is read as a constant, and its current value is stored as text.
                SourceType = SourceTypeList.FirstOrDefault((UDVSourceType _st) => { return _st.E == Enum_UDVSourceType.Const; });
                ImmeText = v.Value.ToString();
                // Switching back to the innermost converter lets SetDataType see a
                // UDVConvert<string, T> and recover T instead of string.
                v = typed;
            }
            // This runs for every source kind. For plugin members it overrides the DataType
            // already derived from the property type, basing it on the value's generic type and
            // the BCD flag.
            this.SetDataType(v, isbcd);
            this.UpdateShowTypeList();
            // The saved format is restored only if the rebuilt list contains it. Otherwise
            // ShowType is null and base 10 applies.
            ShowType = ShowTypeList.FirstOrDefault((UDVShowType _showtype) => { return _showtype.E == enumshowtype; });
            Accuracy = accuracy;
        }
        /// <summary>
        /// Picks the result type T from DataType so that T matches the stored type.
        /// GetUDVValue&lt;T&gt; then takes its identity branch and adds no extra converter.
        /// </summary>
        public IUDVValue GetUDVValue()
        {
            switch (DataType?.E)
            {
                case Enum_UDVDataType.Boolean: return GetUDVValue<bool>();
                case Enum_UDVDataType.UnsignedShort: return GetUDVValue<ushort>();
                case Enum_UDVDataType.UnsignedInt: return GetUDVValue<uint>();
                case Enum_UDVDataType.UnsignedLong: return GetUDVValue<ulong>();
                case Enum_UDVDataType.Short: return GetUDVValue<short>();
                case Enum_UDVDataType.Int: return GetUDVValue<int>();
                case Enum_UDVDataType.Long: return GetUDVValue<long>();
                // BCD values are handed out as their unsigned container type. The BCD wrapping is
                // added inside GetUDVValue<T>.
                case Enum_UDVDataType.BcdShort: return GetUDVValue<ushort>();
                case Enum_UDVDataType.BcdInt: return GetUDVValue<uint>();
                case Enum_UDVDataType.Float: return GetUDVValue<float>();
                case Enum_UDVDataType.Double: return GetUDVValue<double>();
                case Enum_UDVDataType.Char: return GetUDVValue<char>();
                case Enum_UDVDataType.String: return GetUDVValue<string>();
                // A null DataType, or one with no case here such as Byte or SignedByte, produces a
                // string-typed value.
                default: return GetUDVValue<string>();
            }
        }
        /// <summary>
        /// T is the type the caller wants back, and DataType picks the stored type T0; the pair is
        /// passed to GetUDVValueT0T1, which adds any conversion between them.
        /// </summary>
        public IUDVValue<T> GetUDVValue<T>()
        {
            // The register must exist and match DataType before a PLC value is built from its
            // Text.
            MakeSurePlcValNotNull();
            UpdatePlcValType();
            switch (DataType?.E)
            {
                case Enum_UDVDataType.Boolean: return GetUDVValueT0T1<bool, T>();
                case Enum_UDVDataType.UnsignedShort: return GetUDVValueT0T1<ushort, T>();
                case Enum_UDVDataType.UnsignedInt: return GetUDVValueT0T1<uint, T>();
                case Enum_UDVDataType.UnsignedLong: return GetUDVValueT0T1<ulong, T>();
                case Enum_UDVDataType.Short: return GetUDVValueT0T1<short, T>();
                case Enum_UDVDataType.Int: return GetUDVValueT0T1<int, T>();
                case Enum_UDVDataType.Long: return GetUDVValueT0T1<long, T>();
                case Enum_UDVDataType.BcdShort: return GetUDVValueT0T1<ushort, T>(isbcd: true);
                case Enum_UDVDataType.BcdInt: return GetUDVValueT0T1<uint, T>(isbcd: true);
                case Enum_UDVDataType.Float: return GetUDVValueT0T1<float, T>();
                case Enum_UDVDataType.Double: return GetUDVValueT0T1<double, T>();
                case Enum_UDVDataType.Char: return GetUDVValueT0T1<char, T>();
                case Enum_UDVDataType.String: return GetUDVValueT0T1<string, T>();
                default: return GetUDVValueT0T1<string, T>();
            }
        }
        /// <summary>
        /// T0 is the stored data type and T1 is the type returned. The chain is built as source,
        /// then an optional BCD wrapper, then a string formatter, an identity cast or a
        /// UDVConvert&lt;T0, T1&gt;.
        /// </summary>
        protected IUDVValue<T1> GetUDVValueT0T1<T0, T1>(bool isbcd = false)
        {
            IUDVValue<T0> v;
            switch(SourceType?.E)
            {
                case Enum_UDVSourceType.Const:
                    // Constants return early, so the BCD and conversion steps at the end never
                    // apply to them. Text to text needs no parsing.
                    if (typeof(T1) == typeof(string) && typeof(T0) == typeof(string))
                        return new UDVValue<T1>() { Value = (T1)(object)ImmeText, };
                    // A text result from a numeric constant parses ImmeText to T0 and then formats
                    // it with the chosen base and precision.
                    if (typeof(T1) == typeof(string))
                        return (IUDVValue<T1>)GetUDVValueShow<T0>(new UDVConvert<string, T0>() { Source = new UDVValue<string>() { Value = ImmeText } });
                    // A BCD constant converts the text straight to T1 and decodes it with
                    // UDVBcdValueBack<T1>. T0 is not used on this path.
                    if (isbcd)
                    {
                        return new UDVBcdValueBack<T1>()
                        {
                            Source = new UDVConvert<string, T1>()
                            {
                                Source = new UDVValue<string>() { Value = ImmeText },
                            },
                        };
                    }
                    // Any other constant is a single string-to-T1 converter over the raw text.
                    return new UDVConvert<string, T1>() { Source = new UDVValue<string>() { Value = ImmeText } };
                case Enum_UDVSourceType.PlcValue:
                    v = new UDVPlcValue<T0>()
                    {
                    };
                    // Only the register's Text is carried over. The new UDVPlcValue<T0> supplies
                    // the rest of its PlcValue.
                    if (this.PlcVal != null)
                        ((UDVPlcValue)v).PlcValue.Text = this.PlcVal.Text;
                    break;
                case Enum_UDVSourceType.GCodeVariable:
                    {
                        UDVGCodeValue gcv = new UDVGCodeValue() { VariableName = GCodeVar };
                        // G-code variables are double-valued, so only a double target uses the
                        // value as is.
                        if (typeof(T0) == typeof(double))
                            v = (IUDVValue<T0>)gcv;
                        else
                            v = new UDVConvert<double, T0>() { Source = gcv };
                    }
                    break;
                case Enum_UDVSourceType.Script:
                    v = new UDVScriptValue<T0>() { GetterName = GetterName, SetterName = SetterName };
                    break;
                case Enum_UDVSourceType.PluginObjectMember:
                    v = new UDVPluginObjectMember<T0>()
                    {
                        Plugin = PluginModule?.Module?.ExternalPlugin,
                        PluginObject = PluginObject?.PluginObject,
                        PropertyInfo = PluginProp?.PropertyInfo,
                    };
                    break;
                // With no source kind, v stays null and the steps below still wrap it. The result
                // is a wrapper with a null Source, not a null return.
                default:
                    v = null;
                    break;
            }
            // Example: DataType BcdShort with T = ushort gives UDVBcdValue<ushort> over
            // UDVPlcValue<ushort>, which the identity branch below returns directly.
            if (isbcd)
                v = new UDVBcdValue<T0>() { Source = v, };
            // Example: with the same BcdShort source and T = string, the result is
            // UDVToString<ushort> over that BCD wrapper, in the base chosen by ShowType.
            if (typeof(T1) == typeof(string))
                return (IUDVValue<T1>)GetUDVValueShow<T0>(v);
            // When the stored and requested types match, the cast only retypes the reference for
            // the compiler.
            if (typeof(T1) == typeof(T0))
                return (IUDVValue<T1>)v;
            // Different types get a single converter from T0 to T1.
            return new UDVConvert<T0, T1>() { Source = v };
        }
        /// <summary>
        /// Wraps v in a text formatter. NumberBase comes from ShowType and AccuracyAfterDot comes
        /// from Accuracy. SetUDVValue reads both back when the editor is reloaded.
        /// </summary>
        protected IUDVValue<string> GetUDVValueShow<T0>(IUDVValue<T0> v)
        {
            switch(ShowType?.E)
            {
                case Enum_UDVShowType.ShortBase2:
                case Enum_UDVShowType.IntBase2:
                    return new UDVToString<T0>() { Source = v, NumberBase = 2, AccuracyAfterDot = Accuracy, };
                case Enum_UDVShowType.ShortBase8:
                case Enum_UDVShowType.IntBase8:
                    return new UDVToString<T0>() { Source = v, NumberBase = 8, AccuracyAfterDot = Accuracy, };
                case Enum_UDVShowType.ShortBase10:
                case Enum_UDVShowType.IntBase10:
                    return new UDVToString<T0>() { Source = v, NumberBase = 10, AccuracyAfterDot = Accuracy, };
                case Enum_UDVShowType.ShortBase16:
                case Enum_UDVShowType.IntBase16:
                    return new UDVToString<T0>() { Source = v, NumberBase = 16, AccuracyAfterDot = Accuracy, };
                // A null ShowType, which happens whenever ShowTypeList is empty, formats in base
                // 10 with the current Accuracy.
                default:
                    return new UDVToString<T0>() { Source = v, NumberBase = 10, AccuracyAfterDot = Accuracy, };
            }
        }
    }
}
