/*
 * Edits the states of a multi-status object. Loading reads the condition of each entry in the
 * object's Styles, sorts the set into value compare, bit control, free or auto mode, and fills
 * that mode's editor rows. Saving turns the rows back into conditions and writes them to the
 * styles and to a triggers group, followed by one else entry. ConditionType and ConditionNumber
 * drive the rest: a type change converts the old mode's rows into ConditionList and then sizes the
 * new mode's rows, and a number change resizes the current rows. Loading follows a switch to a
 * multi-status Core or becoming visible; saving follows a switch away or hiding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Automation;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System.Collections.ObjectModel;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVMultiStatusSetting.xaml 的交互逻辑
    /// </summary>
    public partial class UDVMultiStatusSetting : UserControl
    {
        /// <summary>
        /// The object last passed through LoadCore. Saving on hide writes to it rather than to
        /// Core, which may already name another object by then.
        /// </summary>
        private IUDVObject _shownCore;

        /// <summary>
        /// The metadata defaults of the three list properties are single List instances shared by
        /// every instance of this control. Each instance therefore gets its own observable
        /// collections here, before any load fills them.
        /// </summary>
        public UDVMultiStatusSetting()
        {
            InitializeComponent();

            // Placeholder getter; LoadCore replaces it before any mode reads it.
            Getter = new UDVPlcValue<short>();
            ConditionList = new ObservableCollection<IUDVValue<Boolean>>();
            ValueCompareList = new ObservableCollection<UDVValueCompare>();
            BitControlList = new ObservableCollection<UDVBitControl>();
        }


        #region 依赖属性定义

        /// <summary>
        /// Assigning a new object saves the previous one and loads the new one, through
        /// OnCoreChanged.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core", typeof(IUDVObject), typeof(UDVMultiStatusSetting), new PropertyMetadata(
                null,
                OnPropertyChanged_Core));

        public static readonly DependencyProperty ConditionTypeProperty = DependencyProperty.Register(
            "ConditionType", typeof(Enum_UDVConditionType), typeof(UDVMultiStatusSetting), new PropertyMetadata(
                Enum_UDVConditionType.None,
                OnPropertyChanged_ConditionType));

        /// <summary>
        /// The committed row count for the current mode. ConditionNumberPrepare and AutoNumber are
        /// the values being edited, and both feed into it.
        /// </summary>
        public static readonly DependencyProperty ConditionNumberProperty = DependencyProperty.Register(
            "ConditionNumber", typeof(Int32), typeof(UDVMultiStatusSetting), new PropertyMetadata(
                0,
                OnPropertyChanged_ConditionNumber));

        /// <summary>
        /// Edited count for the row-based modes. It is copied into ConditionNumber at once, unless
        /// VX_Number has keyboard focus; then the copy waits until focus leaves.
        /// </summary>
        public static readonly DependencyProperty ConditionNumberPrepareProperty = DependencyProperty.Register(
            "ConditionNumberPrepare", typeof(Int32), typeof(UDVMultiStatusSetting), new PropertyMetadata(
                0,
                OnPropertyChanged_ConditionNumberPrepare));

        /// <summary>
        /// Conditions in style order, without the else entry. RealizeConditionList or LoadCore
        /// fills it, and SaveCore writes it out.
        /// </summary>
        public static readonly DependencyProperty ConditionListProperty = DependencyProperty.Register(
            "ConditionList", typeof(IList<IUDVValue<Boolean>>), typeof(UDVMultiStatusSetting), new PropertyMetadata(
                new List<IUDVValue<Boolean>>(),
                OnPropertyChanged_ConditionList));

        /// <summary>
        /// Editor rows for value compare mode; each yields one condition through GetCondition,
        /// using the shared Getter as the tested operand.
        /// </summary>
        public static readonly DependencyProperty ValueCompareListProperty = DependencyProperty.Register(
            "ValueCompareList", typeof(IList<UDVValueCompare>), typeof(UDVMultiStatusSetting), new PropertyMetadata(
                new List<UDVValueCompare>(),
                OnPropertyChanged_ValueCompareList));

        /// <summary>
        /// Editor rows for bit control mode; each yields its condition without the Getter.
        /// </summary>
        public static readonly DependencyProperty BitControlListProperty = DependencyProperty.Register(
            "BitControlList", typeof(IList<UDVBitControl>), typeof(UDVMultiStatusSetting), new PropertyMetadata(
                new List<UDVBitControl>(),
                OnPropertyChanged_BitControlList));

        /// <summary>
        /// The operand tested by every value-compare row; only value compare mode shows its editor.
        /// </summary>
        public static readonly DependencyProperty GetterProperty = DependencyProperty.Register(
            "Getter", typeof(IUDVValue), typeof(UDVMultiStatusSetting), new PropertyMetadata(
                null,
                OnPropertyChanged_Getter));

        /// <summary>
        /// Edited frame count for auto mode. RealizeConditionList also reads it as the number of
        /// frames to build.
        /// </summary>
        public static readonly DependencyProperty AutoNumberProperty = DependencyProperty.Register(
            "AutoNumber", typeof(Int32), typeof(UDVMultiStatusSetting), new PropertyMetadata(
                0,
                OnPropertyChanged_AutoNumber));

        /// <summary>
        /// Auto period in hundredths of the animation's TimeSpan: the default 10 becomes TimeSpan
        /// 1000, and loading divides by 100 again.
        /// </summary>
        public static readonly DependencyProperty AutoFrequencyProperty = DependencyProperty.Register(
            "AutoFrequency", typeof(Int32), typeof(UDVMultiStatusSetting), new PropertyMetadata(
                10,
                OnPropertyChanged_AutoFrequency));

        #endregion


        #region 依赖属性定义对应的CLR属性


        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        /// <summary>
        /// Static callbacks such as this one forward to a virtual instance handler that a subclass
        /// can override.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiStatusSetting)
            {
                ((UDVMultiStatusSetting)d).OnCoreChanged(e);
            }
        }

        /// <summary>
        /// Only objects carrying the MultiStatus flag are handled. The old object is saved before
        /// the new one is loaded, because LoadCore replaces the rows that SaveCore reads. Setting
        /// Visibility can flip IsVisible, and OnPropertyChanged answers that with its own load or
        /// save.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IUDVObject &&((IUDVObject)e.OldValue).Flags.HasFlag(Enum_UDVFlag.MultiStatus))
            {
                SaveCore((IUDVObject)e.OldValue);

                Visibility = Visibility.Collapsed;
            }
            // A new object without the flag is not loaded. The control is collapsed only if the
            // old object had the flag.
            if (e.NewValue is IUDVObject && ((IUDVObject)e.NewValue).Flags.HasFlag(Enum_UDVFlag.MultiStatus))
            {
                LoadCore();

                Visibility = Visibility.Visible;
            }
        }



        public Enum_UDVConditionType ConditionType
        {
            get { return (Enum_UDVConditionType)GetValue(ConditionTypeProperty); }
            set { SetValue(ConditionTypeProperty, value); }
        }

        private static void OnPropertyChanged_ConditionType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiStatusSetting)
            {
                ((UDVMultiStatusSetting)d).OnConditionTypeChanged(e);
            }
        }

        /// <summary>
        /// Setting IsChecked raises the radio buttons' Checked handlers, which assign the same
        /// ConditionType again. An unchanged value raises no callback, so this does not recurse.
        /// </summary>
        protected virtual void OnConditionTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            RB_0.IsChecked = ConditionType == Enum_UDVConditionType.ValueCompare;
            RB_1.IsChecked = ConditionType == Enum_UDVConditionType.BitControl;
            RB_2.IsChecked = ConditionType == Enum_UDVConditionType.Free;
            RB_3.IsChecked = ConditionType == Enum_UDVConditionType.Auto;

            DG_0.Visibility = ConditionType == Enum_UDVConditionType.ValueCompare ? Visibility.Visible : Visibility.Collapsed;
            DG_1.Visibility = ConditionType == Enum_UDVConditionType.BitControl ? Visibility.Visible : Visibility.Collapsed;
            SP_2.Visibility = ConditionType == Enum_UDVConditionType.Free ? Visibility.Visible : Visibility.Collapsed;

            // The getter box applies only to value compare; in auto mode the status group gives
            // way to SP_Auto.
            GB_Getter.Visibility = ConditionType == Enum_UDVConditionType.ValueCompare ? Visibility.Visible : Visibility.Collapsed;
            GB_Status.Visibility = ConditionType == Enum_UDVConditionType.Auto ? Visibility.Collapsed : Visibility.Visible;
            SP_Auto.Visibility = ConditionType == Enum_UDVConditionType.Auto ? Visibility.Visible : Visibility.Collapsed;

            // Order matters: the old mode's rows are turned into ConditionList first. This lets
            // FillFeatureList, when entering free mode, display those conditions and name them
            // from the old rows. Example: leaving bit control with three rows fills ConditionList
            // with three bit conditions, and free mode then shows them as three status editors.
            RealizeConditionList((Enum_UDVConditionType)e.OldValue);
            FillFeatureList((Enum_UDVConditionType)e.OldValue);
        }



        public Int32 ConditionNumber
        {
            get { return (Int32)GetValue(ConditionNumberProperty); }
            set { SetValue(ConditionNumberProperty, value); }
        }

        private static void OnPropertyChanged_ConditionNumber(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiStatusSetting)
            {
                ((UDVMultiStatusSetting)d).OnConditionNumberChanged(e);
            }
        }

        /// <summary>
        /// Mirrors the committed count into both edit values. Their callbacks write the same number
        /// back, which changes nothing, so the chain stops. The rows are then resized with the
        /// current type passed as the previous one, so free-mode names fall back only to style and
        /// trigger names.
        /// </summary>
        protected virtual void OnConditionNumberChanged(DependencyPropertyChangedEventArgs e)
        {
            ConditionNumberPrepare = ConditionNumber;
            AutoNumber = ConditionNumber;

            FillFeatureList(ConditionType);
        }

        
        public Int32 ConditionNumberPrepare
        {
            get { return (Int32)GetValue(ConditionNumberPrepareProperty); }
            set { SetValue(ConditionNumberPrepareProperty, value); }
        }

        private static void OnPropertyChanged_ConditionNumberPrepare(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiStatusSetting)
            {
                ((UDVMultiStatusSetting)d).OnConditionNumberPrepareChanged(e);
            }
        }

        /// <summary>
        /// While VX_Number has keyboard focus the edit is held back and VX_Number_LostKeyboardFocus
        /// commits it; otherwise it takes effect at once.
        /// </summary>
        protected virtual void OnConditionNumberPrepareChanged(DependencyPropertyChangedEventArgs e)
        {
            if (VX_Number.IsKeyboardFocused)
            {
                return;
            }

            ConditionNumber = ConditionNumberPrepare;
        }
        


        public IList<IUDVValue<Boolean>> ConditionList
        {
            get { return (IList<IUDVValue<Boolean>>)GetValue(ConditionListProperty); }
            set { SetValue(ConditionListProperty, value); }
        }

        private static void OnPropertyChanged_ConditionList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiStatusSetting)
            {
                ((UDVMultiStatusSetting)d).OnConditionListChanged(e);
            }
        }

        /// <summary>
        /// No reaction to a list being replaced. FillFeatureList, RealizeConditionList and LoadCore
        /// edit the lists in place.
        /// </summary>
        protected virtual void OnConditionListChanged(DependencyPropertyChangedEventArgs e)
        {
        }



        public IList<UDVValueCompare> ValueCompareList
        {
            get { return (IList<UDVValueCompare>)GetValue(ValueCompareListProperty); }
            set { SetValue(ValueCompareListProperty, value); }
        }

        private static void OnPropertyChanged_ValueCompareList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiStatusSetting)
            {
                ((UDVMultiStatusSetting)d).OnValueCompareListChanged(e);
            }
        }

        protected virtual void OnValueCompareListChanged(DependencyPropertyChangedEventArgs e)
        {
        }



        public IList<UDVBitControl> BitControlList
        {
            get { return (IList<UDVBitControl>)GetValue(BitControlListProperty); }
            set { SetValue(BitControlListProperty, value); }
        }

        private static void OnPropertyChanged_BitControlList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiStatusSetting)
            {
                ((UDVMultiStatusSetting)d).OnBitControlListChanged(e);
            }
        }

        protected virtual void OnBitControlListChanged(DependencyPropertyChangedEventArgs e)
        {
        }



        public IUDVValue Getter
        {
            get { return (IUDVValue)GetValue(GetterProperty); }
            set { SetValue(GetterProperty, value); }
        }

        private static void OnPropertyChanged_Getter(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiStatusSetting)
            {
                ((UDVMultiStatusSetting)d).OnGetterChanged(e);
            }
        }

        protected virtual void OnGetterChanged(DependencyPropertyChangedEventArgs e)
        {
        }


        public Int32 AutoNumber
        {
            get { return (Int32)GetValue(AutoNumberProperty); }
            set { SetValue(AutoNumberProperty, value); }
        }

        private static void OnPropertyChanged_AutoNumber(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiStatusSetting)
            {
                ((UDVMultiStatusSetting)d).OnAutoNumberChanged(e);
            }
        }

        /// <summary>
        /// Same rule as ConditionNumberPrepare: while VX_Auto_Number has focus, the commit waits
        /// for VX_Auto_Number_LostKeyboardFocus.
        /// </summary>
        protected virtual void OnAutoNumberChanged(DependencyPropertyChangedEventArgs e)
        {
            if (VX_Auto_Number.IsKeyboardFocused)
            {
                return;
            }

            ConditionNumber = AutoNumber;
        }

        
        public Int32 AutoFrequency
        {
            get { return (Int32)GetValue(AutoFrequencyProperty); }
            set { SetValue(AutoFrequencyProperty, value); }
        }

        private static void OnPropertyChanged_AutoFrequency(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiStatusSetting)
            {
                ((UDVMultiStatusSetting)d).OnAutoFrequencyChanged(e);
            }
        }

        protected virtual void OnAutoFrequencyChanged(DependencyPropertyChangedEventArgs e)
        {
        }


        #endregion

        #region 用户自定义逻辑

        /// <summary>
        /// Grows or trims the current mode's rows to ConditionNumber. Rows are added and removed
        /// only at the end, so existing rows keep their settings. previouscondtype matters only in
        /// free mode, where it picks fallback names.
        /// </summary>
        protected void FillFeatureList(Enum_UDVConditionType previouscondtype)
        {
            switch (ConditionType)
            {
                case Enum_UDVConditionType.ValueCompare:
                    // Each new row is derived through Step from the current last row and, once
                    // more than two rows exist, from the row before it, with 3 as the third
                    // argument. Example: with two rows compare_0 stays null and only row 1 is
                    // passed; with three rows, rows 1 and 2 are passed.
                    while (ValueCompareList.Count < ConditionNumber)
                    {
                        UDVValueCompare compare_0 = null;
                        var compare_2 = ValueCompareList.LastOrDefault();

                        var compare_1 = new UDVValueCompare();

                        if (ValueCompareList.Count > 2)
                        {
                            compare_0 = ValueCompareList[ValueCompareList.Count - 2];
                        }

                        // The new row takes its value type from Getter before Step runs.
                        compare_1.SetValueType(Getter);
                        compare_1.Step(compare_0, compare_2, 3);
                        ValueCompareList.Add(compare_1);
                    }
                    while (ValueCompareList.Count > ConditionNumber)
                    {
                        ValueCompareList.RemoveAt(ValueCompareList.Count - 1);
                    }

                    break;

                case Enum_UDVConditionType.BitControl:
                    // Grows the same way as value compare, but passes 1 to Step and skips getter
                    // typing.
                    while (BitControlList.Count < ConditionNumber)
                    {
                        UDVBitControl bitcontrol_0 = null;
                        var bitcontrol_2 = BitControlList.LastOrDefault();

                        var bitcontrol_1 = new UDVBitControl();

                        if (BitControlList.Count > 2)
                        {
                            bitcontrol_0 = BitControlList[BitControlList.Count - 2];
                        }

                        bitcontrol_1.Step(bitcontrol_0, bitcontrol_2, 1);
                        BitControlList.Add(bitcontrol_1);
                    }
                    while (BitControlList.Count > ConditionNumber)
                    {
                        BitControlList.RemoveAt(BitControlList.Count - 1);
                    }

                    break;

                case Enum_UDVConditionType.Free:
                    while (ConditionList.Count < ConditionNumber)
                    {
                        // New free rows start as the constant false, so an added state holds no
                        // real condition until it is edited.
                        var bool_0 = new UDVValue<Boolean>() { Value = false, };

                        ConditionList.Add(bool_0);
                    }
                    while (ConditionList.Count > ConditionNumber)
                    {
                        ConditionList.RemoveAt(ConditionList.Count - 1);
                    }

                    // Rebuilds the status editors so they show the resized ConditionList.
                    SP_2_Reset(previouscondtype);

                    break;
                
                // Auto mode keeps no rows; RealizeConditionList builds its conditions from
                // AutoNumber when they are needed.
                case Enum_UDVConditionType.Auto:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Replaces ConditionList with conditions built from the given mode's rows; for None the
        /// list is left as it is. OnConditionTypeChanged passes the old mode, and SaveCore passes
        /// the current one.
        /// </summary>
        protected void RealizeConditionList(Enum_UDVConditionType previouscondtype)
        {
            switch (previouscondtype)
            {
                case Enum_UDVConditionType.ValueCompare:
                    ConditionList.Clear();

                    foreach (var compare in ValueCompareList)
                    {
                        ConditionList.Add(compare.GetCondition(Getter));
                    }
                    break;

                case Enum_UDVConditionType.BitControl:
                    ConditionList.Clear();

                    foreach (var compare in BitControlList)
                    {
                        ConditionList.Add(compare.GetCondition());
                    }
                    break;

                case Enum_UDVConditionType.Free:
                    ConditionList.Clear();

                    // Free mode reads back from the status editors rather than from ConditionList,
                    // so edits made in them are picked up.
                    foreach (UDVStatusSetting compare in SP_2.Children)
                    {
                        if (compare.Visibility != Visibility.Visible) continue;
                        ConditionList.Add(compare.GetCondition());
                    }
                    break;

                case Enum_UDVConditionType.Auto:
                    // One repeating animated counter is shared by all frame conditions. Example:
                    // AutoNumber 4 and AutoFrequency 10 give a counter from 0 to 3 with TimeSpan
                    // 1000, plus four conditions that are true when the counter equals 0, 1, 2 and
                    // 3 in turn. With AutoNumber 0, To is -1 and no condition is added.
                    var animvalue = new UDVAnimValue<Int32>()
                    {
                        Repeat = true,
                        From = 0,
                        To = AutoNumber - 1,
                        Step = 1,
                        TimeSpan = AutoFrequency * 100,
                    };

                    ConditionList.Clear();

                    for (int i = 0; i < AutoNumber; i++)
                    {
                        var compare = new UDVComparsion<Int32>();

                        compare.Operand0 = animvalue;
                        compare.Operand1 = new UDVValue<Int32>() { Value = i };
                        compare.Operator = Enum_UDVComparsion.Equal;

                        ConditionList.Add(compare);
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Shows one UDVStatusSetting per entry of ConditionList in SP_2. Does nothing outside free
        /// mode, or when Core has no styles or no triggers group (taken from Core itself or from
        /// its Content).
        /// </summary>
        protected void SP_2_Reset(Enum_UDVConditionType previouscondtype)
        {
            if (ConditionType != Enum_UDVConditionType.Free)
            {
                return;
            }

            var core = Core;
            if (core == null) return;
            var styles = core.Styles;
            if (styles == null) return;
            var triggers_ = core is IUDVTriggersGroup ? (IUDVTriggersGroup)core :
                            core is IUDVContentControl && ((IUDVContentControl)core).Content is IUDVTriggersGroup ? (IUDVTriggersGroup)((IUDVContentControl)core).Content :
                            null;
            if (triggers_ == null) return;

            // Controls are only added and never removed. Extra ones are collapsed, and
            // RealizeConditionList skips them when it walks SP_2.Children.
            while (SP_2.Children.Count < ConditionList.Count)
            {
                var child_1 = new UDVStatusSetting();

                SP_2.Children.Add(child_1);
            }

            for (int i = 0; i < SP_2.Children.Count; i++)
            {
                var setting = SP_2.Children[i] as UDVStatusSetting;

                if (i >= ConditionList.Count)
                {
                    setting.Visibility = Visibility.Collapsed;
                    continue;
                }
                else
                {
                    //首先，沿用样式名
                    //接着，沿用触发器名
                    //最后，沿用项目名
                    if (i < styles.Count)
                    {
                        setting.StatusName = styles[i].Name;
                    }
                    else if (i < triggers_.Count)
                    {
                        setting.StatusName = triggers_[i].Name;
                    }
                    else if (previouscondtype == Enum_UDVConditionType.ValueCompare && i < ValueCompareList.Count)
                    {
                        setting.StatusName = ValueCompareList[i].Name;
                    }
                    else if (previouscondtype == Enum_UDVConditionType.BitControl && i < BitControlList.Count)
                    {
                        setting.StatusName = BitControlList[i].Name;
                    }

                    // Each visible editor receives the condition at its index. If none of the name
                    // sources reaches that index, the editor keeps the name it had before.
                    setting.SetCondition(ConditionList[i]);
                    setting.Visibility = Visibility.Visible;
                }
            }
        }
        
        /// <summary>
        /// Resets Getter and records _shownCore before the checks, so a later hide saves to this
        /// object even if loading stops early. Returns without touching the mode when Core lacks
        /// styles or a triggers group.
        /// </summary>
        public void LoadCore()
        {
            Getter = new UDVValue<Int16>();
            _shownCore = Core;

            var core = Core;
            if (core == null) return;
            var styles = core.Styles;
            if (styles == null) return;
            var triggers_ = core is IUDVTriggersGroup ? (IUDVTriggersGroup)core :
                            core is IUDVContentControl && ((IUDVContentControl)core).Content is IUDVTriggersGroup ? (IUDVTriggersGroup)((IUDVContentControl)core).Content :
                            null;
            if (triggers_ == null) return;

            var getlist = new List<IUDVValue>();
            var compares = new List<UDVValueCompare>();
            var bitcontrols = new List<UDVBitControl>();
            var auto = false;
            var conditiontype = Enum_UDVConditionType.None;
            //至此，所有数据清空

            for (int i = 0; i < styles.Count; i++)
            {
                // Each style except the last is classified. A boolean PLC value is a bit row; an
                // Equal comparison against a PLC value is a value row; a comparison on an animated
                // value marks auto mode; a two-part expression on one operand is a value row with
                // a range. Anything else makes the mode free.
                var condition_1 = styles[i].Condition;

                // The last style is the else entry only if its condition equals the constant true.
                // Otherwise it is a real state, and the whole set is treated as free.
                if (i == styles.Count - 1)
                {
                    //如果是else，则无情况，类型保留为None或根据探测到的情况确定不是Free时确定的类型
                    var bool_2 = new UDVValue<Boolean>() { Value = true, };
                    if (condition_1 != null && condition_1.Equals(bool_2))
                    {
                        break;
                    }
                    else
                    {
                        conditiontype = Enum_UDVConditionType.Free;
                        break;
                    }
                }
                if (condition_1 is IUDVPlcValue<Boolean>)
                {
                    var value_0 = (IUDVPlcValue<Boolean>)condition_1;

                    var control = new UDVBitControl();

                    control.PlcValue.Text = value_0.PlcValue.Text;

                    bitcontrols.Add(control);
                }
                else if (condition_1 is IUDVComparsion)
                {
                    var value_0 = (IUDVComparsion)condition_1;

                    if (value_0.Operand0 != null && value_0.Operand1 is IUDVPlcValue)
                    {
                        //If it is the type of value compare
                        var op_0 = value_0.Operand0;
                        var op_1 = value_0.Operand1 as IUDVPlcValue;

                        if (value_0.Operator != Enum_UDVComparsion.Equal ||
                            op_0 == null || op_1 == null)
                        {
                            conditiontype = Enum_UDVConditionType.Free;
                            break;
                        }

                        // Contains works by equality, so rows testing the same operand add it only
                        // once; a second distinct operand makes the mode free below.
                        if (!getlist.Contains(op_0))
                        {
                            getlist.Add(op_0);
                        }

                        var compare = new UDVValueCompare();

                        compare.SetValueType(op_0);

                        // A single Equal comparison becomes a row whose minimum and maximum are
                        // the same value.
                        compare.Mininum.Text = op_1.PlcValue.Text;
                        compare.Maxinum.Text = op_1.PlcValue.Text;

                        compares.Add(compare);
                    }
                    else if (value_0.Operand0 is IUDVAnimValue &&
                        value_0.Operand1 != null)
                    {
                        //If it is the type of auto indicator
                        var value = value_0.Operand0 as IUDVAnimValue;

                        // Only the operand is recorded, with no row; the frame count is later
                        // taken from the animation's range.
                        auto = true;

                        if (!getlist.Contains(value))
                        {
                            getlist.Add(value);
                        }
                    }
                    else
                    {
                        conditiontype = Enum_UDVConditionType.Free;
                        break;
                    }
                }
                else if (condition_1 is IUDVExpression<Boolean>)
                {
                    var value_0 = (IUDVExpression<Boolean>)condition_1;
                    
                    var value_1 = value_0[0] as IUDVComparsion;
                    var value_2 = value_0[1] as IUDVComparsion;

                    var op_0 = value_1 == null ? null : value_1.Operand0;
                    var op_1 = (value_1 == null ? null : value_1.Operand1) as IUDVPlcValue;
                    var op_2 = value_2 == null ? null : value_2.Operand0;
                    var op_3 = (value_2 == null ? null : value_2.Operand1) as IUDVPlcValue;

                    // Example: NotLess 10 and NotGreator 20 on the same operand give a value row
                    // with minimum 10 and maximum 20. Swapped operators, a third part, or
                    // different operands on the two sides make the mode free.
                    if (value_0.Count != 2 ||
                        value_1 == null || value_2 == null ||
                        value_1.Operator != Enum_UDVComparsion.NotLess ||
                        value_2.Operator != Enum_UDVComparsion.NotGreator ||
                        op_0 == null || op_2 == null ||
                        op_1 == null || op_3 == null ||
                        !op_0.Equals(op_2))
                    {
                        conditiontype = Enum_UDVConditionType.Free;
                        break;
                    }

                    if (!getlist.Contains(op_0))
                    {
                        getlist.Add(op_0);
                    }

                    var compare = new UDVValueCompare();  //第三种情况，按照数值比较的情况分析

                    compare.SetValueType(op_0);

                    compare.Mininum.Text = op_1.PlcValue.Text;
                    compare.Maxinum.Text = op_3.PlcValue.Text;

                    compares.Add(compare);
                }
                else
                {
                    conditiontype = Enum_UDVConditionType.Free;
                    break;
                }
                //至此，如果数据还是属于明确的类型，那么继续判断，否则，类型设定为Free

                if (getlist.Count() > 1)
                {
                    // Mixing is not allowed: more than one tested operand, bit rows together with
                    // value rows, or auto together with either makes the mode free.
                    conditiontype = Enum_UDVConditionType.Free;
                    break;
                }
                if (bitcontrols.Count() > 0 && compares.Count() > 0)
                {
                    conditiontype = Enum_UDVConditionType.Free;
                    break;
                }
                if (auto && bitcontrols.Count() > 0)
                {
                    conditiontype = Enum_UDVConditionType.Free;
                    break;
                }
                if (auto && compares.Count() > 0)
                {
                    conditiontype = Enum_UDVConditionType.Free;
                    break;
                }
                
                //至此，如果都没有出错，那么循环执行，将所有数据加载至UI中
            }
            
            //至此，循环退出，如果没有超出类型的错误，那么：
            if (conditiontype == Enum_UDVConditionType.None)
            {
                // With no conflict the mode follows what was found, checking auto first. A core
                // with only an else style, or with no styles, stays None.
                if (auto)
                {
                    conditiontype = Enum_UDVConditionType.Auto;
                }
                else if (compares.Count() > 0)
                {
                    conditiontype = Enum_UDVConditionType.ValueCompare;
                }
                else if (bitcontrols.Count() > 0)
                {
                    conditiontype = Enum_UDVConditionType.BitControl;
                }
            }

            // Resetting to None and 0 first makes the assignments below differ from the current
            // values. Their callbacks therefore run even when the loaded object has the same mode
            // and count as the one shown before. Setting the real type then trims that mode's rows
            // to count 0, clearing them before they are refilled.
            ConditionType = Enum_UDVConditionType.None;
            ConditionNumber = 0;

            ConditionType = conditiontype;
            
            switch (ConditionType)
            {
                case Enum_UDVConditionType.ValueCompare:
                    // The single operand collected during classification becomes the getter and is
                    // shown in UI_Getter. Setting ConditionNumber to the row count afterwards adds
                    // no rows, because the list already has that length.
                    Getter = getlist.FirstOrDefault();
                    UI_Getter.SetUDVValue(Getter);

                    ValueCompareList.Clear();
                    foreach (var l in compares)
                    {
                        ValueCompareList.Add(l);
                    }

                    ConditionNumber = ValueCompareList.Count;
                    break;

                case Enum_UDVConditionType.BitControl:
                    // Each bit row holds its own PLC value, so the getter is reset to an empty PLC
                    // value.
                    Getter = new UDVPlcValue<Int16>();
                    UI_Getter.SetUDVValue(Getter);

                    BitControlList.Clear();
                    foreach (var l in bitcontrols)
                    {
                        BitControlList.Add(l);
                    }

                    ConditionNumber = BitControlList.Count;
                    break;

                case Enum_UDVConditionType.Free:
                    Getter = new UDVPlcValue<Int16>();
                    UI_Getter.SetUDVValue(Getter);

                    ConditionList.Clear();
                    // Every style condition is kept as written, except a final constant true,
                    // which is the else entry.
                    for (int i = 0; i < styles.Count; i++)
                    {
                        var condition_1 = styles[i].Condition;

                        if (i == styles.Count - 1 && condition_1 != null && condition_1.Equals(new UDVValue<Boolean>() { Value = true, }))
                        {
                            break;
                        }

                        ConditionList.Add(condition_1);
                    }

                    ConditionNumber = ConditionList.Count;
                    break;

                case Enum_UDVConditionType.Auto:
                    // getlist[0] is the animated value, since auto is chosen only when no other
                    // operand was collected. Example: TimeSpan 1000 and To 3 give AutoFrequency 10
                    // and four frames, and ConditionNumber 4 also sets AutoNumber. Integer
                    // division turns TimeSpan 1050 into 10 as well. If the value is not an Int32
                    // animation, the count stays 0.
                    var autoindicator_0 = (IUDVAnimValue)getlist[0];
                    AutoFrequency = autoindicator_0.TimeSpan / 100;
                    if (autoindicator_0 is IUDVAnimValue<Int32>)
                    {
                        var autoindicator_1 = (IUDVAnimValue<Int32>)autoindicator_0;

                        ConditionNumber = autoindicator_1.To + 1;
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Writes the current mode back to core, or to Core when none is given. Afterwards styles
        /// and triggers each hold ConditionList.Count + 1 entries: one per condition plus the else
        /// entry. Returns without writing when there are no styles, or when there is no triggers
        /// group and core is not a content control.
        /// </summary>
        public void SaveCore(IUDVObject core = null)
        {
            if (core == null)
            {
                core = Core;
            }

            if (core == null) return;
            var styles = core.Styles;
            if (styles == null) return;
            var triggers = core is IUDVTriggersGroup ? (IUDVTriggersGroup)core :
                            core is IUDVContentControl && ((IUDVContentControl)core).Content is IUDVTriggersGroup ? (IUDVTriggersGroup)((IUDVContentControl)core).Content :
                            null;
            if (triggers == null)
            {
                if (!(core is IUDVContentControl)) return;

                var control = (IUDVContentControl)core;
                
                // A content control without a triggers group gets a new empty one as its Content,
                // which the loops below fill.
                triggers = new UDVTriggersGroup();
                control.Content = triggers;
            }

            // The getter is read back from its editor first, because value-compare conditions are
            // built from it.
            Getter = UI_Getter.GetUDVValue();   //保存Getter

            // Passes the current mode, whereas the type-change path passes the old one.
            RealizeConditionList(ConditionType);
            
            // New styles are loaded from the current last style. Example: two styles and three
            // conditions add two styles, for four in all.
            while (styles.Count <= ConditionList.Count)
            {
                var style_temp = styles[styles.Count - 1];

                var style_1 = new UDVStyle();

                if (style_temp != null)
                {
                    style_1.Load(style_temp);
                }

                styles.Add(style_1);
            }
            // Extra styles are removed from the end until the count is conditions plus one.
            while (styles.Count > ConditionList.Count + 1)
            {
                var style_1 = styles[styles.Count - 1];

                styles.Remove(style_1);
            }

            // Triggers are sized the same way. When none exist, the first gets a fresh value: an
            // image for ImageOnly objects, otherwise a text of its index. Each later trigger is
            // loaded from the last one. Example: no triggers and two conditions give three
            // triggers, all derived from the first, whose text is 0.
            while (triggers.Count <= ConditionList.Count)
            {
                var trigger_temp = triggers.Count > 0 ? triggers[triggers.Count - 1] : null;

                var trigger_1 = new UDVTrigger();

                if (trigger_temp != null)
                {
                    trigger_1.Load(trigger_temp);
                }
                else
                {
                    if (core.Flags.HasFlag(Enum_UDVFlag.ImageOnly))
                    {
                        trigger_1.Value = new UDVImage();
                    }
                    else
                    {
                        trigger_1.Value = UDVText.CreateWithText((triggers.Count).ToString());
                    }
                }

                triggers.Add(trigger_1);
            }
            while (triggers.Count > ConditionList.Count + 1)
            {
                var trigger_1 = triggers[triggers.Count - 1];

                triggers.Remove(trigger_1);
            }
            
            // Each style and its trigger get the same condition object, and both are named from
            // the row at that index in the current mode.
            for (int i = 0; i < ConditionList.Count; i++)
            {
                var condition_1 = ConditionList[i];
                var style_1 = styles[i];
                var trigger_1 = triggers[i];

                style_1.Condition = condition_1;
                trigger_1.Condition = condition_1;

                if (ConditionType == Enum_UDVConditionType.ValueCompare && i < ValueCompareList.Count)
                {
                    var compare_1 = ValueCompareList[i];

                    style_1.Name = compare_1.Name;
                    trigger_1.Name = compare_1.Name;
                }
                if (ConditionType == Enum_UDVConditionType.BitControl && i < BitControlList.Count)
                {
                    var control_1 = BitControlList[i];

                    style_1.Name = control_1.Name;
                    trigger_1.Name = control_1.Name;
                }
                if (ConditionType == Enum_UDVConditionType.Free && i < SP_2.Children.Count)
                {
                    var control_1 = SP_2.Children[i] as UDVStatusSetting;

                    style_1.Name = control_1.StatusName;
                    trigger_1.Name = control_1.StatusName;
                }
                if (ConditionType == Enum_UDVConditionType.Auto)
                {
                    // Auto frames are named from their index with a fixed format, giving one name
                    // per frame in order.
                    var name_1 = string.Format("帧 {0}", i);

                    style_1.Name = name_1;
                    trigger_1.Name = name_1;
                }
            }

            // The entry after the last condition becomes the else entry, and its style and trigger
            // share one constant true condition.
            var bool_0 = new UDVValue<Boolean>() { Value = true, };
            var style_else = styles[ConditionList.Count];
            var trigger_else = triggers[ConditionList.Count];

            style_else.Name = "else";
            style_else.Condition = bool_0;

            trigger_else.Name = "else";
            trigger_else.Condition = bool_0;
        }

        #endregion

        /// <summary>
        /// Becoming visible loads Core; being hidden saves to _shownCore, the object that was
        /// loaded, since Core may already have changed.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == IsVisibleProperty)
            {
                if (IsVisible)
                {
                    LoadCore();
                }
                else
                {
                    SaveCore(_shownCore);
                }
            }
        }

        /// <summary>
        /// Each radio button selects a mode. Checking the one that already matches ConditionType
        /// assigns an unchanged value and triggers nothing.
        /// </summary>
        private void RB_0_Checked(object sender, RoutedEventArgs e)
        {
            this.ConditionType = Enum_UDVConditionType.ValueCompare;
        }

        private void RB_1_Checked(object sender, RoutedEventArgs e)
        {
            this.ConditionType = Enum_UDVConditionType.BitControl;
        }

        private void RB_2_Checked(object sender, RoutedEventArgs e)
        {
            this.ConditionType = Enum_UDVConditionType.Free;
        }

        private void RB_3_Checked(object sender, RoutedEventArgs e)
        {
            this.ConditionType = Enum_UDVConditionType.Auto;
        }

        /// <summary>
        /// Commits the number typed while the box had focus, which OnConditionNumberPrepareChanged
        /// held back.
        /// </summary>
        private void VX_Number_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.ConditionNumber = this.ConditionNumberPrepare;
        }

        /// <summary>
        /// Commits the frame count held back by OnAutoNumberChanged while VX_Auto_Number had focus.
        /// </summary>
        private void VX_Auto_Number_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.ConditionNumber = this.AutoNumber;
        }

    }
}
