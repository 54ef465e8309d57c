/*
 * A WPF control for editing where a boolean value comes from: a constant, a PLC variable, a
 * comparison of two operands, a privilege limit, a script getter/setter pair, or a bool property
 * of a plugin object. The chosen SourceType decides which input panel is visible. SetUDVValue
 * loads an existing IUDVValue<bool> into the dependency properties and child editors, and
 * GetUDVValue builds a new value object of the chosen kind from them. Plugin selection is a
 * cascade: choosing the plugin kind refreshes the module list, a module fills the object list, and
 * an object fills the bool-property list. Every dependency property forwards its change through a
 * static callback to a protected virtual instance handler.
 */
using static Draverio.Common.App;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UDVs.Plugins;
using Draverio.Common.UI;
using Draverio.UDVs.Interfaces;
using Draverio.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVBoolSourceSetting.xaml 的交互逻辑
    /// </summary>
    public partial class UDVBoolSourceSetting : UserControl
    {
        //-----------------------------------------------------------------------------------------
        // Property
        //-----------------------------------------------------------------------------------------
        //-----------------------------
        public static readonly DependencyProperty
            IsSourceReadOnlyProperty = DependencyProperty.Register(
                "IsSourceReadOnly",
                typeof(bool),
                typeof(UDVBoolSourceSetting),
                new PropertyMetadata(
                    false,
                    OnPropertyChanged_IsSourceReadOnly));
        /// <summary>
        /// When true, hides the script setter panel so that only the getter part of a script source
        /// can be edited.
        /// </summary>
        public bool
            IsSourceReadOnly
        {
            get { return (bool)GetValue(IsSourceReadOnlyProperty); }
            set { SetValue(IsSourceReadOnlyProperty, value); }
        }
		private static void
            OnPropertyChanged_IsSourceReadOnly(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {
            if(d is UDVBoolSourceSetting)
                ((UDVBoolSourceSetting)d).OnIsSourceReadOnlyChanged(e);
        }
        /// <summary>
        /// Subclasses that override this without calling base lose the hiding of the script setter
        /// panel.
        /// </summary>
        protected virtual void
            OnIsSourceReadOnlyChanged(
                DependencyPropertyChangedEventArgs e)
        {
            // Only the setter panel reacts to this flag; the other panels follow SourceType.
            SP_ScriptSetter.Visibility = IsSourceReadOnly? Visibility.Collapsed : Visibility.Visible;
        }
        //-----------------------------
        public static readonly DependencyProperty
            SourceTypeListProperty = DependencyProperty.Register(
                "SourceTypeList",
                typeof(IList<UDVBoolSourceType>),
                typeof(UDVBoolSourceSetting),
                new PropertyMetadata(
                    Enum.GetValues(typeof(Enum_UDVBoolSourceType))
                    .Cast<Enum_UDVBoolSourceType>()
                    .Select(e => new UDVBoolSourceType(e))
                    .ToArray(),
                    OnPropertyChanged_SourceTypeList));
        /// <summary>
        /// Defaults to one UDVBoolSourceType per enum member, built once in the metadata and shared
        /// by every instance until replaced. WPF does not run the change callback for a default
        /// value, so SourceType stays null until something sets it.
        /// </summary>
        public IList<UDVBoolSourceType>
            SourceTypeList
        {
            get { return (IList<UDVBoolSourceType>)GetValue(SourceTypeListProperty); }
            set { SetValue(SourceTypeListProperty, value); }
        }
		private static void
            OnPropertyChanged_SourceTypeList(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {
            if(d is UDVBoolSourceSetting)
                ((UDVBoolSourceSetting)d).OnSourceTypeListChanged(e);
        }
        protected virtual void
            OnSourceTypeListChanged(
                DependencyPropertyChangedEventArgs e)
        {
            // Replacing the list resets the selection to its first entry, or to null when the list
            // is empty, which collapses every source panel. The list must not be null, because
            // FirstOrDefault is called on it directly.
            SourceType = SourceTypeList.FirstOrDefault();
        }
        //-----------------------------
        public static readonly DependencyProperty
            SourceTypeProperty = DependencyProperty.Register(
                "SourceType",
                typeof(UDVBoolSourceType),
                typeof(UDVBoolSourceSetting),
                new PropertyMetadata(
                    null,
                    OnPropertyChanged_SourceType));
        /// <summary>
        /// The selected source kind. It drives panel visibility and decides which branch
        /// GetUDVValue takes.
        /// </summary>
        public UDVBoolSourceType
            SourceType
        {
            get { return (UDVBoolSourceType)GetValue(SourceTypeProperty); }
            set { SetValue(SourceTypeProperty, value); }
        }
		private static void
            OnPropertyChanged_SourceType(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {
            if(d is UDVBoolSourceSetting)
                ((UDVBoolSourceSetting)d).OnSourceTypeChanged(e);
        }
        /// <summary>
        /// Each panel is visible only when SourceType.E matches its kind, so a null SourceType
        /// collapses them all. Switching to the plugin kind also rebuilds PluginModuleList, which
        /// starts the module, object and property cascade from fresh data.
        /// </summary>
        protected virtual void
            OnSourceTypeChanged(
                DependencyPropertyChangedEventArgs e)
        {
            // 输入框
            SP_ImmeBool.Visibility = (SourceType?.E == Enum_UDVBoolSourceType.Const) ?
                                Visibility.Visible : Visibility.Collapsed;
            // 变量框
            SP_PlcValue.Visibility = (SourceType?.E == Enum_UDVBoolSourceType.PlcValue) ?
                                Visibility.Visible : Visibility.Collapsed;
            // 比较框
            SP_Compare.Visibility = (SourceType?.E == Enum_UDVBoolSourceType.Compare) ?
                                Visibility.Visible : Visibility.Collapsed;
            // 权限框
            SP_Privilige.Visibility = (SourceType?.E == Enum_UDVBoolSourceType.Privilige) ?
                                Visibility.Visible : Visibility.Collapsed;
            // This checkbox follows the type's CanPasswordReleasePrivilige flag rather than E. A
            // null SourceType gives false, so the checkbox is collapsed.
            CK_PasswordRelease.Visibility = ( SourceType?.CanPasswordReleasePrivilige ?? false) ?
                                Visibility.Visible : Visibility.Collapsed;
            // 脚本框
            SP_Script.Visibility = (SourceType?.E == Enum_UDVBoolSourceType.Script) ?
                                Visibility.Visible : Visibility.Collapsed;
            // 插件框
            SP_Plugin.Visibility = (SourceType?.E == Enum_UDVBoolSourceType.PluginObjectMember) ?
                                Visibility.Visible : Visibility.Collapsed;
            // 插件刷新
            if(SourceType?.E == Enum_UDVBoolSourceType.PluginObjectMember)
                UpdatePluginModuleList();
        }
        //-----------------------------
        public static readonly DependencyProperty
            CompareTypeListProperty = DependencyProperty.Register(
                "CompareTypeList",
                typeof(IList<UDVCompareType>),
                typeof(UDVBoolSourceSetting),
                new PropertyMetadata(
                    Enum.GetValues(typeof(Enum_UDVComparsion))
                    .Cast<Enum_UDVComparsion>()
                    .Select(e => new UDVCompareType(e))
                    .ToArray(),
                    OnPropertyChanged_CompareTypeList));
        /// <summary>
        /// Defaults to one UDVCompareType per comparison enum member. Like SourceTypeList, the
        /// default array is shared by every instance.
        /// </summary>
        public IList<UDVCompareType>
            CompareTypeList
        {
            get { return (IList<UDVCompareType>)GetValue(CompareTypeListProperty); }
            set { SetValue(CompareTypeListProperty, value); }
        }
		private static void
            OnPropertyChanged_CompareTypeList(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {
            if(d is UDVBoolSourceSetting)
                ((UDVBoolSourceSetting)d).OnCompareTypeListChanged(e);
        }
        protected virtual void
            OnCompareTypeListChanged(
                DependencyPropertyChangedEventArgs e)
        {
            // A new list resets the operator to its first entry. An empty list leaves CompareType
            // null, and GetUDVComparsion then fails when it reads CompareType.E.
            CompareType = CompareTypeList.FirstOrDefault();
        }
        //-----------------------------
        public static readonly DependencyProperty
            CompareTypeProperty = DependencyProperty.Register(
                "CompareType",
                typeof(UDVCompareType),
                typeof(UDVBoolSourceSetting),
                new PropertyMetadata(
                    null,
                    OnPropertyChanged_CompareType));
        /// <summary>
        /// The operator that GetUDVComparsion copies into the comparison it builds. It does not
        /// affect visibility.
        /// </summary>
        public UDVCompareType
            CompareType
        {
            get { return (UDVCompareType)GetValue(CompareTypeProperty); }
            set { SetValue(CompareTypeProperty, value); }
        }
		private static void
            OnPropertyChanged_CompareType(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {
            if(d is UDVBoolSourceSetting)
                ((UDVBoolSourceSetting)d).OnCompareTypeChanged(e);
        }
        /// <summary>
        /// Empty hook. A change of operator needs no UI update here.
        /// </summary>
        protected virtual void
            OnCompareTypeChanged(
                DependencyPropertyChangedEventArgs e)
        {
        }
        //-----------------------------
        public static readonly DependencyProperty
            ImmeBoolProperty = DependencyProperty.Register(
                "ImmeBool",
                typeof(bool),
                typeof(UDVBoolSourceSetting),
                new PropertyMetadata(
                    true,
                    OnPropertyChanged_ImmeBool));
        /// <summary>
        /// The value used by the constant source kind. It defaults to true, so a fresh control set
        /// to Const produces true.
        /// </summary>
        public bool
            ImmeBool
        {
            get { return (bool)GetValue(ImmeBoolProperty); }
            set { SetValue(ImmeBoolProperty, value); }
        }
		private static void
            OnPropertyChanged_ImmeBool(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {
            if(d is UDVBoolSourceSetting)
                ((UDVBoolSourceSetting)d).OnImmeBoolChanged(e);
        }
        protected virtual void
            OnImmeBoolChanged(
                DependencyPropertyChangedEventArgs e)
        {
        }
        //-----------------------------
        public static readonly DependencyProperty
            PlcValProperty = DependencyProperty.Register(
                "PlcVal",
                typeof(Draverio.Common.Programs.Ladders.ILadVal),
                typeof(UDVBoolSourceSetting),
                new PropertyMetadata(
                    null,
                    OnPropertyChanged_PlcVal));
        /// <summary>
        /// Only its Text is copied in and out, so the ladder value object held here is never shared
        /// with the loaded or returned values. MakeSurePlcValNotNull supplies one when it is
        /// missing.
        /// </summary>
        public Draverio.Common.Programs.Ladders.ILadVal
            PlcVal
        {
            get { return (Draverio.Common.Programs.Ladders.ILadVal)GetValue(PlcValProperty); }
            set { SetValue(PlcValProperty, value); }
        }
		private static void
            OnPropertyChanged_PlcVal(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {
            if(d is UDVBoolSourceSetting)
                ((UDVBoolSourceSetting)d).OnPlcValChanged(e);
        }
        protected virtual void
            OnPlcValChanged(
                DependencyPropertyChangedEventArgs e)
        {
        }
        //-----------------------------
        public static readonly DependencyProperty
            PasswordReleasePriviligeProperty = DependencyProperty.Register(
                "PasswordReleasePrivilige",
                typeof(bool),
                typeof(UDVBoolSourceSetting),
                new PropertyMetadata(
                    false,
                    OnPropertyChanged_PasswordReleasePrivilige));
        /// <summary>
        /// Copied to and from the CanPasswordRelease flag of a privilege limit.
        /// </summary>
        public bool
            PasswordReleasePrivilige
        {
            get { return (bool)GetValue(PasswordReleasePriviligeProperty); }
            set { SetValue(PasswordReleasePriviligeProperty, value); }
        }
		private static void
            OnPropertyChanged_PasswordReleasePrivilige(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {
            if(d is UDVBoolSourceSetting)
                ((UDVBoolSourceSetting)d).OnPasswordReleasePriviligeChanged(e);
        }
        protected virtual void
            OnPasswordReleasePriviligeChanged(
                DependencyPropertyChangedEventArgs e)
        {
        }
        //-----------------------------
        public static readonly DependencyProperty
            GetterNameProperty = DependencyProperty.Register(
                "GetterName",
                typeof(string),
                typeof(UDVBoolSourceSetting),
                new PropertyMetadata(
                    string.Empty,
                    OnPropertyChanged_GetterName));
        /// <summary>
        /// Script getter name, defaulting to an empty string. It is only read when SourceType is
        /// the script kind.
        /// </summary>
        public string
            GetterName
        {
            get { return (string)GetValue(GetterNameProperty); }
            set { SetValue(GetterNameProperty, value); }
        }
		private static void
            OnPropertyChanged_GetterName(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {
            if(d is UDVBoolSourceSetting)
                ((UDVBoolSourceSetting)d).OnGetterNameChanged(e);
        }
        protected virtual void
            OnGetterNameChanged(
                DependencyPropertyChangedEventArgs e)
        {
        }
        //-----------------------------
        public static readonly DependencyProperty
            SetterNameProperty = DependencyProperty.Register(
                "SetterName",
                typeof(string),
                typeof(UDVBoolSourceSetting),
                new PropertyMetadata(
                    string.Empty,
                    OnPropertyChanged_SetterName));
        /// <summary>
        /// Script setter name, paired with GetterName. Its panel can be hidden through
        /// IsSourceReadOnly.
        /// </summary>
        public string
            SetterName
        {
            get { return (string)GetValue(SetterNameProperty); }
            set { SetValue(SetterNameProperty, value); }
        }
		private static void
            OnPropertyChanged_SetterName(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {
            if(d is UDVBoolSourceSetting)
                ((UDVBoolSourceSetting)d).OnSetterNameChanged(e);
        }
        protected virtual void
            OnSetterNameChanged(
                DependencyPropertyChangedEventArgs e)
        {
        }
        //-----------------------------
        public static readonly DependencyProperty
            PluginModuleListProperty = DependencyProperty.Register(
                "PluginModuleList",
                typeof(IList<UDVPluginModule>),
                typeof(UDVBoolSourceSetting),
                new PropertyMetadata(
                    new List<UDVPluginModule>(),
                    OnPropertyChanged_PluginModuleList));
        /// <summary>
        /// The default is a single empty List created once in the metadata and shared by every
        /// instance. UpdatePluginModuleList replaces the list instead of adding to it.
        /// </summary>
        public IList<UDVPluginModule>
            PluginModuleList
        {
            get { return (IList<UDVPluginModule>)GetValue(PluginModuleListProperty); }
            set { SetValue(PluginModuleListProperty, value); }
        }
		private static void
            OnPropertyChanged_PluginModuleList(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {
            if(d is UDVBoolSourceSetting)
                ((UDVBoolSourceSetting)d).OnPluginModuleListChanged(e);
        }
        protected virtual void
            OnPluginModuleListChanged(
                DependencyPropertyChangedEventArgs e)
        {
        }
        //-----------------------------
        public static readonly DependencyProperty
            PluginModuleProperty = DependencyProperty.Register(
                "PluginModule",
                typeof(UDVPluginModule),
                typeof(UDVBoolSourceSetting),
                new PropertyMetadata(
                    null,
                    OnPropertyChanged_PluginModule));
        public UDVPluginModule
            PluginModule
        {
            get { return (UDVPluginModule)GetValue(PluginModuleProperty); }
            set { SetValue(PluginModuleProperty, value); }
        }
		private static void
            OnPropertyChanged_PluginModule(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {
            if(d is UDVBoolSourceSetting)
                ((UDVBoolSourceSetting)d).OnPluginModuleChanged(e);
        }
        protected virtual void
            OnPluginModuleChanged(
                DependencyPropertyChangedEventArgs e)
        {
            // Null propagation means that any missing link (no module, no ExternalPlugin, or
            // GetObjects returning null) sets the list to null rather than to an empty list.
            // SetUDVValue reads it with ?. for that reason. Assigning the list does not change
            // PluginObject.
            this.PluginObjectList = PluginModule?.Module?.ExternalPlugin?.GetObjects()?.Select(_object => new UDVPluginObject(_object))?.ToList();
        }
        //-----------------------------
        public static readonly DependencyProperty
            PluginObjectListProperty = DependencyProperty.Register(
                "PluginObjectList",
                typeof(IList<UDVPluginObject>),
                typeof(UDVBoolSourceSetting),
                new PropertyMetadata(
                    new List<UDVPluginObject>(),
                    OnPropertyChanged_PluginObjectList));
        /// <summary>
        /// Fed only by OnPluginModuleChanged. Each plugin object is wrapped in a new
        /// UDVPluginObject.
        /// </summary>
        public IList<UDVPluginObject>
            PluginObjectList
        {
            get { return (IList<UDVPluginObject>)GetValue(PluginObjectListProperty); }
            set { SetValue(PluginObjectListProperty, value); }
        }
		private static void
            OnPropertyChanged_PluginObjectList(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {
            if(d is UDVBoolSourceSetting)
                ((UDVBoolSourceSetting)d).OnPluginObjectListChanged(e);
        }
        protected virtual void
            OnPluginObjectListChanged(
                DependencyPropertyChangedEventArgs e)
        {
        }
        //-----------------------------
        public static readonly DependencyProperty
            PluginObjectProperty = DependencyProperty.Register(
                "PluginObject",
                typeof(UDVPluginObject),
                typeof(UDVBoolSourceSetting),
                new PropertyMetadata(
                    null,
                    OnPropertyChanged_PluginObject));
        /// <summary>
        /// Selecting an object rebuilds PluginPropList from that object's properties.
        /// </summary>
        public UDVPluginObject
            PluginObject
        {
            get { return (UDVPluginObject)GetValue(PluginObjectProperty); }
            set { SetValue(PluginObjectProperty, value); }
        }
		private static void
            OnPropertyChanged_PluginObject(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {
            if(d is UDVBoolSourceSetting)
                ((UDVBoolSourceSetting)d).OnPluginObjectChanged(e);
        }
        protected virtual void
            OnPluginObjectChanged(
                DependencyPropertyChangedEventArgs e)
        {
            // Passes the selected plugin object, or null when there is none, to
            // MC.Plugins.GetPublicPropertyInfos. Only properties whose type is exactly bool are
            // offered. A bool? or int property is left out.
            this.PluginPropList = MC.Plugins.GetPublicPropertyInfos(PluginObject?.PluginObject)
                .Where      (_prop => _prop.PropertyType == typeof(bool))
                .Select     (_prop => new UDVPluginObjectProperty(_prop))
                .ToList     ();
        }
        //-----------------------------
        public static readonly DependencyProperty
            PluginPropListProperty = DependencyProperty.Register(
                "PluginPropList",
                typeof(IList<UDVPluginObjectProperty>),
                typeof(UDVBoolSourceSetting),
                new PropertyMetadata(
                    new List<UDVPluginObjectProperty>(),
                    OnPropertyChanged_PluginPropList));
        /// <summary>
        /// Always assigned a list built by ToList in OnPluginObjectChanged, so lookups on it need
        /// no null check.
        /// </summary>
        public IList<UDVPluginObjectProperty>
            PluginPropList
        {
            get { return (IList<UDVPluginObjectProperty>)GetValue(PluginPropListProperty); }
            set { SetValue(PluginPropListProperty, value); }
        }
		private static void
            OnPropertyChanged_PluginPropList(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {
            if(d is UDVBoolSourceSetting)
                ((UDVBoolSourceSetting)d).OnPluginPropListChanged(e);
        }
        protected virtual void
            OnPluginPropListChanged(
                DependencyPropertyChangedEventArgs e)
        {
        }
        //-----------------------------
        public static readonly DependencyProperty
            PluginPropProperty = DependencyProperty.Register(
                "PluginProp",
                typeof(UDVPluginObjectProperty),
                typeof(UDVBoolSourceSetting),
                new PropertyMetadata(
                    null,
                    OnPropertyChanged_PluginProp));
        /// <summary>
        /// The property that GetUDVValue stores as PropertyInfo in a plugin member value.
        /// </summary>
        public UDVPluginObjectProperty
            PluginProp
        {
            get { return (UDVPluginObjectProperty)GetValue(PluginPropProperty); }
            set { SetValue(PluginPropProperty, value); }
        }
		private static void
            OnPropertyChanged_PluginProp(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {
            if(d is UDVBoolSourceSetting)
                ((UDVBoolSourceSetting)d).OnPluginPropChanged(e);
        }
        protected virtual void
            OnPluginPropChanged(
                DependencyPropertyChangedEventArgs e)
        {
        }

        //-----------------------------------------------------------------------------------------
        // Constructor/Finalizer
        //-----------------------------------------------------------------------------------------
        public
            UDVBoolSourceSetting()
        {
            // Builds the XAML tree that provides the named elements (the SP_ panels,
            // CK_PasswordRelease, UI_Compare0/1) used by the handlers and by Set/GetUDVValue.
            InitializeComponent();
        }

        //-----------------------------------------------------------------------------------------
        // Function
        //-----------------------------------------------------------------------------------------
        protected void
            UpdatePluginModuleList()
        {
            // Creates new UDVPluginModule wrappers on every call. For that reason SetUDVValue
            // matches modules by ExternalPlugin and not by wrapper identity.
            PluginModuleList = MC.Plugins.GetModules().Select(_module => new UDVPluginModule(_module)).ToList();
        }
        public void
            MakeSurePlcValNotNull()
        {
            // Both SetUDVValue and GetUDVValue call this first, so their PlcVal.Text copies always
            // have a target.
            if(PlcVal == null)
            {
                var plc1 = new UDVPlcValue<bool>();
                // Borrows the ladder value from a default UDVPlcValue<bool>, so PlcVal starts in
                // whatever state that type gives it.
                PlcVal = plc1.PlcValue;
            }
        }
        public void
            SetUDVValue(
                IUDVValue<bool> v)
        {
            // Runs before the branches because the PLC branch writes PlcVal.Text.
            MakeSurePlcValNotNull();
            // The interface tests run in order, and the first match wins. A value that is both
            // IUDVPlcValue and IUDVComparsion loads as a PLC variable. A value that matches none
            // loads as a constant through v.Value, so a null v fails in that last branch.
            if(v is IUDVPlcValue)
            {
                var plc = (IUDVPlcValue)v;
                // Setting SourceType first switches the visible panel before the fields are
                // filled. If the list has no entry of this kind, SourceType becomes null and every
                // panel collapses, but the fields below are still written.
                SourceType = SourceTypeList.FirstOrDefault(_st => _st.E == Enum_UDVBoolSourceType.PlcValue);
                // 变量
                PlcVal.Text = plc.PlcValue.Text;
            }
            else if(v is IUDVComparsion)
            {
                var cmp = (IUDVComparsion)v;
                SourceType = SourceTypeList.FirstOrDefault(_st => _st.E == Enum_UDVBoolSourceType.Compare);
                // 比较
                UI_Compare0.SetUDVValue(cmp.Operand0);
                // The two operand editors load their own operands. The data type each one ends up
                // with later decides the comparison type that GetUDVValue builds.
                UI_Compare1.SetUDVValue(cmp.Operand1);
                // Matches the operator by enum value. If the list has no such entry, CompareType
                // becomes null.
                CompareType = CompareTypeList.FirstOrDefault(_ct => _ct.E == cmp.Operator);
            }
            else if(v is IUDVPriviligeLimit)
            {
                var pr = (IUDVPriviligeLimit)v;
                SourceType = SourceTypeList.FirstOrDefault(_st => _st.E == Enum_UDVBoolSourceType.Privilige);
                // 权限
                foreach(var chk in SP_PriviligeLevels.Children)
                    ((CheckBox)chk).IsChecked = false;
                // Every checkbox was cleared just above, so levels missing from Alloweds end up
                // unchecked. Levels are 1-based: level n checks child n-1. This assumes every
                // child of SP_PriviligeLevels is a CheckBox, since the cast fails otherwise.
                foreach(var value in pr.Alloweds)
                {
                    if(value <= 0)
                        continue;
                    // Out-of-range levels are skipped silently. For example, with 5 checkboxes,
                    // Alloweds {0, 2, 7} checks only the second box (child 1).
                    if(value-1 >= SP_PriviligeLevels.Children.Count)
                        continue;
                    ((CheckBox)SP_PriviligeLevels.Children[value-1]).IsChecked = true;
                }
                // Stored in the dependency property; the checkbox is presumably bound to it.
                PasswordReleasePrivilige = pr.CanPasswordRelease;
            }
            else if(v is IUDVScriptValue)
            {
                var script = (IUDVScriptValue)v;
                SourceType = SourceTypeList.FirstOrDefault(_st => _st.E == Enum_UDVBoolSourceType.Script);
                // 脚本
                GetterName = script.GetterName;
                // Only the two names are kept. No check is made that the named scripts exist.
                SetterName = script.SetterName;
            }
            else if(v is IUDVPluginObjectMember)
            {
                var pom = (IUDVPluginObjectMember)v;
                // If SourceType changes to the plugin kind, OnSourceTypeChanged rebuilds
                // PluginModuleList before the lookup below. If SourceType already holds this
                // entry, no change is raised and the current list is used as it is. The next three
                // assignments must stay in this order, because each one rebuilds the list that the
                // next one searches.
                SourceType = SourceTypeList.FirstOrDefault(_st => _st.E == Enum_UDVBoolSourceType.PluginObjectMember);
                // 插件对象属性
                PluginModule = PluginModuleList.FirstOrDefault(_module => _module.Module?.ExternalPlugin == pom.Plugin);
                // PluginObjectList can be null after a module change (see OnPluginModuleChanged),
                // hence the ?. here.
                PluginObject = PluginObjectList?.FirstOrDefault(_object => _object.PluginObject == pom.PluginObject);
                // If the stored property is not an exactly-bool public property of the selected
                // object, PluginProp becomes null.
                PluginProp = PluginPropList.FirstOrDefault(_prop => _prop.PropertyInfo == pom.PropertyInfo);
            }
            else
            {
                SourceType = SourceTypeList.FirstOrDefault(_st => _st.E == Enum_UDVBoolSourceType.Const);
                // The fallback for any value that is not one of the special kinds: only its
                // current Value is kept, so a constant is produced.
                ImmeBool = v.Value;
            }
        }
        public IUDVValue<bool>
            GetUDVValue()
        {
            // Ensures PlcVal exists so the PLC branch can read PlcVal.Text.
            MakeSurePlcValNotNull();
            // A null SourceType matches no case and falls through to the constant false at the
            // end.
            switch(SourceType?.E)
            {
            case Enum_UDVBoolSourceType.Const:
                // 输入框
                return new UDVValue<bool> {
                    Value = ImmeBool,
                };
            case Enum_UDVBoolSourceType.PlcValue:
                // A new UDVPlcValue gets a copy of the variable text, so later edits in this
                // control do not change the returned value.
                var plc = new UDVPlcValue<bool>();
                plc.PlcValue.Text = PlcVal.Text;
                // 变量框
                return plc;
            case Enum_UDVBoolSourceType.Compare:
                // 比较框
                var type0 = UI_Compare0.DataType?.E;
                var type1 = UI_Compare1.DataType?.E;
                // Picks the CLR type for the comparison. With no operand type the default is Int.
                // With only one, that type is used. With both, UDVDataType.ConvertIfOperands
                // merges them. For example, left Short and right unset gives Short, so
                // GetUDVComparsion<short> is called.
                var type = (!type0.HasValue && !type1.HasValue) ? Enum_UDVDataType.Int :
                           (!type0.HasValue) ? type1.Value :
                           (!type1.HasValue) ? type0.Value :
                           UDVDataType.ConvertIfOperands(type0.Value, type1.Value);
                // The BCD kinds use the same unsigned types as their plain counterparts (BcdShort
                // is compared as ushort, BcdInt as uint). Any other data type yields a constant
                // false instead of a comparison.
                switch(type)
                {
                case Enum_UDVDataType.Boolean: return GetUDVComparsion<bool>();
                case Enum_UDVDataType.BcdShort: return GetUDVComparsion<ushort>();
                case Enum_UDVDataType.UnsignedShort: return GetUDVComparsion<ushort>();
                case Enum_UDVDataType.BcdInt: return GetUDVComparsion<uint>();
                case Enum_UDVDataType.UnsignedInt: return GetUDVComparsion<uint>();
                case Enum_UDVDataType.Short: return GetUDVComparsion<short>();
                case Enum_UDVDataType.Int: return GetUDVComparsion<int>();
                case Enum_UDVDataType.Float: return GetUDVComparsion<float>();
                case Enum_UDVDataType.Double: return GetUDVComparsion<double>();
                default: return new UDVValue<bool>{ Value = false, };
                }
            case Enum_UDVBoolSourceType.Privilige:
                // 权限框
                var pr = new UDVPriviligeLimit();
                // Mirrors SetUDVValue: checked child i becomes level i+1. With children 0 and 2
                // checked, Alloweds becomes {1, 3}. IsChecked == true leaves out indeterminate
                // boxes.
                pr.CanPasswordRelease = PasswordReleasePrivilige;
                for(int i = 0; i < SP_PriviligeLevels.Children.Count; i++)
                    if(((CheckBox)SP_PriviligeLevels.Children[i]).IsChecked == true)
                        pr.Alloweds.Add(i + 1);
                return pr;
            case Enum_UDVBoolSourceType.Script:
                // 脚本框
                return new UDVScriptValue<bool> {
                    GetterName = GetterName,
                    SetterName = SetterName,
                };
            // A missing module, object or property selection produces null members instead of
            // failing here.
            case Enum_UDVBoolSourceType.PluginObjectMember:
                // 插件对象属性框
                return new UDVPluginObjectMember<bool> {
                    Plugin = PluginModule?.Module?.ExternalPlugin,
                    PluginObject = PluginObject?.PluginObject,
                    PropertyInfo = PluginProp?.PropertyInfo,
                };
            }
            // Reached only when SourceType is null or holds a kind that no case handles.
            return new UDVValue<bool> {
                Value = false,
            };
        }
        /// <summary>
        /// Each operand editor is asked for its value as T, which must support
        /// IComparable&lt;T&gt;. The operator comes from CompareType.E, so CompareType must not be
        /// null at this point.
        /// </summary>
        public IUDVComparsion<T>
            GetUDVComparsion<T>()
            where T : IComparable<T>
        {
            var cmp = new UDVComparsion<T>();
            cmp.Operand0 = UI_Compare0.GetUDVValue<T>();
            cmp.Operand1 = UI_Compare1.GetUDVValue<T>();
            // A null CompareType, which an empty CompareTypeList leaves behind, throws a
            // NullReferenceException here.
            cmp.Operator = CompareType.E;
            return cmp;
        }
    }
}
