/*
 * Edits an IO action on a working copy: setting Core stores a clone of it in NewCore. NewCore is
 * the object whose changes drive the layout. OnNewCoreChanged moves the PropertyChanged
 * subscription from the old copy to the new one, then sets the port and mode labels and which rows
 * are visible from the action's direction (E) and its IOType. OnNewCorePropertyChanged keeps those
 * rows in step when IOType later changes on an output action. TypeList and ModeList supply the
 * choices, and the two converters map Enum_CADIOActionType values to list items or to a digital
 * flag for bindings.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using Draverio.Common.Dialogs;
using Draverio.Common.UI;
using Draverio.Core.CAD;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace Draverio.View.CAD.Dialogs
{
    /// <summary>
    /// CADIOActionDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CADIOActionDialog : UserControl, IDialog
    {
        /// <summary>
        /// 创建 CADIOActionDialog 。
        /// </summary>
        public CADIOActionDialog()
        {
            // The labels and visibility that depend on NewCore are set only once Core, and so
            // NewCore, is assigned.
            InitializeComponent();
        }

        /// <summary>
        /// 已编辑的路径项。
        /// </summary>
        public ICADIOAction Core
        {
            get { return (ICADIOAction)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// 已编辑的路径项。 的依赖属性。
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(ICADIOAction), typeof(CADIOActionDialog), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// 当 Core 更改后。
        /// </summary>
        /// <param name="d">该属性对象。</param>
        /// <param name="e">更改的数据</param>
        static private void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADIOActionDialog _d)
                _d.OnCoreChanged(e);
        }
        /// <summary>
        /// 当 Core 更改后调用。
        /// </summary>
        /// <param name="e">更改的数据</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // NewCore gets a clone rather than Core itself. If Core is null, is not an
            // ICADManuAction, or its clone is not an ICADIOAction, NewCore becomes null.
            NewCore = (Core as ICADManuAction)?.Clone() as ICADIOAction;
        }

        /// <summary>
        /// 修改后的路径项。
        /// </summary>
        public ICADIOAction NewCore
        {
            get { return (ICADIOAction)GetValue(NewCoreProperty); }
            set { SetValue(NewCoreProperty, value); }
        }
        /// <summary>
        /// 修改后的路径项。 的依赖属性。
        /// </summary>
        public static readonly DependencyProperty NewCoreProperty =
            DependencyProperty.Register("NewCore", typeof(ICADIOAction), typeof(CADIOActionDialog), new PropertyMetadata(null, OnPropertyChanged_NewCore));
        /// <summary>
        /// 当 NewCore 更改后。
        /// </summary>
        /// <param name="d">该属性对象。</param>
        /// <param name="e">更改的数据</param>
        static private void OnPropertyChanged_NewCore(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback forwards to the virtual OnNewCoreChanged, so derived dialogs can
            // extend the handling of a new working copy.
            if (d is CADIOActionDialog _d)
                _d.OnNewCoreChanged(e);
        }
        /// <summary>
        /// 当 NewCore 更改后调用。
        /// </summary>
        /// <param name="e">更改的数据</param>
        protected virtual void OnNewCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The handler is removed from the replaced copy first; otherwise changes on an object
            // the dialog no longer edits would still change this dialog's visibility.
            if (e.OldValue is ICADIOAction _oldvalue)
                _oldvalue.PropertyChanged -= OnNewCorePropertyChanged;
            // Subscribing to the new copy lets a later IOType change reach
            // OnNewCorePropertyChanged.
            if (e.NewValue is ICADIOAction _newvalue)
                _newvalue.PropertyChanged += OnNewCorePropertyChanged;
            // When NewCore is null, or E is neither Output nor Input, neither branch runs and the
            // labels keep whatever they showed before.
            if(NewCore?.E == Enum_CADManuAction.Output)
            {
                TL_Port.Text = "输出口：";
                TL_Mode.Text = "输出模式：";
                // For an output, a Digital IOType shows the mode row and hides the volume row, and
                // an Analog IOType does the reverse. Any other IOType hides both rows.
                TL_Mode.Visibility = CB_Mode.Visibility = NewCore.IOType == Enum_CADIOActionType.Digital ? Visibility.Visible : Visibility.Collapsed;
                TL_Volume.Visibility = VX_Volume.Visibility = NewCore.IOType == Enum_CADIOActionType.Analog ? Visibility.Visible : Visibility.Collapsed;
            }
            else if(NewCore?.E == Enum_CADManuAction.Input)
            {
                TL_Port.Text = "输入口：";
                TL_Mode.Text = "输入模式：";
                // For an input, the mode row is always shown and the volume row is always hidden,
                // whatever IOType is.
                TL_Mode.Visibility = CB_Mode.Visibility = Visibility.Visible;
                TL_Volume.Visibility = VX_Volume.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// IO 行为的类型列表。
        /// </summary>
        public IList<CADIOTypeItem> TypeList
        {
            get { return (IList<CADIOTypeItem>)GetValue(TypeListProperty); }
            set { SetValue(TypeListProperty, value); }
        }
        /// <summary>
        /// IO 行为的类型列表。 的依赖属性。
        /// </summary>
        public static readonly DependencyProperty TypeListProperty =
            DependencyProperty.Register("TypeList", typeof(IList<CADIOTypeItem>), typeof(CADIOActionDialog), new PropertyMetadata(new List<CADIOTypeItem>() { new CADIOTypeItem(Enum_CADIOActionType.Digital), new CADIOTypeItem(Enum_CADIOActionType.Analog), }, OnPropertyChanged_TypeList));
        /// <summary>
        /// 执行 TypeList 更改后。
        /// </summary>
        /// <param name="d">该属性对象。</param>
        /// <param name="e">更改的数据</param>
        static private void OnPropertyChanged_TypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback forwards to the virtual OnTypeListChanged, which does nothing
            // here.
            if (d is CADIOActionDialog _d)
                _d.OnTypeListChanged(e);
        }
        /// <summary>
        /// 当 TypeList 更改后调用。
        /// </summary>
        /// <param name="e">更改的数据</param>
        protected virtual void OnTypeListChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// IO 输出时的模式列表。
        /// </summary>
        public IList<CADIOModeItem> ModeList
        {
            get { return (IList<CADIOModeItem>)GetValue(ModeListProperty); }
            set { SetValue(ModeListProperty, value); }
        }
        /// <summary>
        /// IO 输出时的模式列表。 的依赖属性。
        /// </summary>
        public static readonly DependencyProperty ModeListProperty =
            DependencyProperty.Register("ModeList", typeof(IList<CADIOModeItem>), typeof(CADIOActionDialog), new PropertyMetadata(new List<CADIOModeItem>() { new CADIOModeItem(Enum_CADIOMode.RisingEdge), new CADIOModeItem(Enum_CADIOMode.High), new CADIOModeItem(Enum_CADIOMode.FallingEdge), new CADIOModeItem(Enum_CADIOMode.Low), }, OnPropertyChanged_ModeList));
        /// <summary>
        /// 执行 ModeList 更改后。
        /// </summary>
        /// <param name="d">该属性对象。</param>
        /// <param name="e">更改的数据</param>
        static private void OnPropertyChanged_ModeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback forwards to the virtual OnModeListChanged, which does nothing
            // here.
            if (d is CADIOActionDialog _d)
                _d.OnModeListChanged(e);
        }
        /// <summary>
        /// 当 ModeList 更改后调用。
        /// </summary>
        /// <param name="e">更改的数据</param>
        protected virtual void OnModeListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 对话框标题。
        /// </summary>
        public object Title { get => App.LS["Dialog.CAD.ManuAction.IO"]; }

        /// <summary>
        /// 当确认编辑时执行。
        /// </summary>
        public event RoutedEventHandler Yes;
        /// <summary>
        /// 当放弃编辑时执行。
        /// </summary>
        public event RoutedEventHandler No;

        /// <summary>
        /// 玩家按下确认键时调用。
        /// </summary>
        /// <param name="sender">调用源。</param>
        /// <param name="e">事件数据。</param>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is passed as the sender, so a handler can read NewCore from it.
            Yes?.Invoke(this, e);
        }
        /// <summary>
        /// 玩家按下取消键时调用。
        /// </summary>
        /// <param name="sender">调用源。</param>
        /// <param name="e">事件数据。</param>
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        /// <summary>
        /// 当 NewCore 的属性被修改后。
        /// </summary>
        /// <param name="sender">触发源。</param>
        /// <param name="e">属性列表。</param>
        private void OnNewCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a sender that is an ICADIOAction is handled, since its E and IOType decide the
            // layout.
            if (!(sender is ICADIOAction core))
                return;
            // Only the IOType property matters; changes to every other property are ignored.
            switch (e.PropertyName)
            {
                case "IOType":
                    // Inputs are skipped because their layout does not depend on IOType, matching
                    // the Input branch in OnNewCoreChanged.
                    if (core.E == Enum_CADManuAction.Output)
                    {
                        // This repeats the Output rule from OnNewCoreChanged, so switching Digital
                        // to Analog hides the mode row and shows the volume row immediately.
                        TL_Mode.Visibility = CB_Mode.Visibility = core.IOType == Enum_CADIOActionType.Digital ? Visibility.Visible : Visibility.Collapsed;
                        TL_Volume.Visibility = VX_Volume.Visibility = core.IOType == Enum_CADIOActionType.Analog ? Visibility.Visible : Visibility.Collapsed;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// IO 行为的类型的项。
    /// </summary>
    [ValueConversion(typeof(Enum_CADIOActionType), typeof(CADIOTypeItem))]
    public class CADIOTypeE2O : IValueConverter
    {
        /// <summary>
        /// 将值按顺序通过转换器传播到绑定目标。
        /// </summary>
        /// <param name="value">绑定源生成的值。</param>
        /// <param name="targetType">绑定目标属性的类型。</param>
        /// <param name="parameter">要使用的转换器参数。</param>
        /// <param name="culture">要用在转换器中的区域性。</param>
        /// <returns>转换后的值。</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not an Enum_CADIOActionType produces default(CADIOTypeItem).
            if (!(value is Enum_CADIOActionType _value))
                return default(CADIOTypeItem);
            // A new item is built on each call from the enum value.
            return new CADIOTypeItem(_value);
        }
        /// <summary>
        /// 将一个值从绑定目标传播到绑定源。
        /// </summary>
        /// <param name="value">绑定目标生成的值。</param>
        /// <param name="targetType">要转换成的类型。</param>
        /// <param name="parameter">要使用的转换器参数。</param>
        /// <param name="culture">要用在转换器中的区域性。</param>
        /// <returns>转换后的值。</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a CADIOTypeItem converts back to Digital.
            if (!(value is CADIOTypeItem _value))
                return Enum_CADIOActionType.Digital;
            // The item's E field carries the enum value back to the source.
            return _value.E;
        }
    }

    /// <summary>
    /// IO 行为的类型的项。
    /// </summary>
    [ValueConversion(typeof(Enum_CADIOActionType), typeof(bool))]
    public class CADIOTypeIsDigital : IValueConverter
    {
        /// <summary>
        /// 将值按顺序通过转换器传播到绑定目标。
        /// </summary>
        /// <param name="value">绑定源生成的值。</param>
        /// <param name="targetType">绑定目标属性的类型。</param>
        /// <param name="parameter">要使用的转换器参数。</param>
        /// <param name="culture">要用在转换器中的区域性。</param>
        /// <returns>转换后的值。</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Enum_CADIOActionType _value))
                return default(CADIOTypeItem);
            // Digital maps to true, and every other enum value, Analog included, maps to false.
            return _value == Enum_CADIOActionType.Digital;
        }
        /// <summary>
        /// 将一个值从绑定目标传播到绑定源。
        /// </summary>
        /// <param name="value">绑定目标生成的值。</param>
        /// <param name="targetType">要转换成的类型。</param>
        /// <param name="parameter">要使用的转换器参数。</param>
        /// <param name="culture">要用在转换器中的区域性。</param>
        /// <returns>转换后的值。</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-bool value converts back to Analog, unlike CADIOTypeE2O, which falls back to
            // Digital.
            if (!(value is bool _value))
                return Enum_CADIOActionType.Analog;
            return _value ? Enum_CADIOActionType.Digital : Enum_CADIOActionType.Analog;
        }
    }
}
