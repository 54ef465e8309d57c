/*
 * Edits the cycle time factor of a slave's operation mode, which Core keeps as one signed integer
 * in CycleTime1Factor. A value above zero means the sync unit cycle option with TimeFactor0 as the
 * factor. Zero or below means the SYNC0 option, stored as the negation of TimeFactor1. Assigning
 * Core splits the stored value into the two exclusive option flags and factors, and every later
 * change of a flag or factor writes the combined value straight back to Core. A calculator is
 * fetched from Core whenever Core or EtherCatSlave changes, and the replaced one is disposed.
 * TimeFactor formats and applies a factor: negative divides, positive multiplies.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.MotionControls.Bus.Wrappers;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.MotionControls.Dialogs
{
    /// <summary>
    /// DC 配置对话框
    /// </summary>
    public partial class DCConfigDialog : UserControl, IDialog
    {
        /// <summary>
        /// 时间因子值。
        /// </summary>
        public static readonly int[] _G_TimeFactorValues =
        {
            -100,
            -50,
            -40,
            -30,
            -25,
            -20,
            -16,
            -10,
            -8,
            -5,
            -4,
            -3,
            -2,
            0,
            1,
            2,
            3,
            4,
            5,
            8,
            10,
            16,
            20,
            25,
            30,
            40,
            50,
            100
        };


        /// <summary>
        /// 正向递增的值
        /// </summary>
        public static readonly List<int> _G_TimeFactorValues_PositiveIncreased =
            Enumerable.Range(1, 1024).ToList();


        public DCConfigDialog()
        {
            InitializeComponent();
        }

        #region EtherCatSlave

        /// <summary>
        /// Changing the slave refreshes Calculator, since the cycle handed to GetCalculator comes
        /// from the slave's parent.
        /// </summary>
        public static readonly DependencyProperty EtherCatSlaveProperty = DependencyProperty.Register(
            "EtherCatSlave",
            typeof(IEtherCatSlave),
            typeof(DCConfigDialog),
            new PropertyMetadata(null, OnPropertyChanged_EtherCatSlave));

        /// <summary>
        /// 获取或设置从站。
        /// </summary>
        public IEtherCatSlave EtherCatSlave
        {
            get { return (IEtherCatSlave)GetValue(EtherCatSlaveProperty); }
            set { SetValue(EtherCatSlaveProperty, value); }
        }

        private static void OnPropertyChanged_EtherCatSlave(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DCConfigDialog)
                ((DCConfigDialog)d).OnEtherCatSlaveChanged(e);
        }

        protected virtual void OnEtherCatSlaveChanged(DependencyPropertyChangedEventArgs e)
        {
            // The cycle is the parent IEtherCatConfig's SyncUnitCycle, or 1000 when the slave is
            // null or its parent is not an IEtherCatConfig. With no Core the calculator becomes
            // null.
            this.Calculator = Core?.GetCalculator((EtherCatSlave?.Parent as IEtherCatConfig)?.SyncUnitCycle ?? 1000);
        }

        #endregion

        #region Core

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core",
            typeof(IOpModeWrapper),
            typeof(DCConfigDialog),
            new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// 获取或设置内核。
        /// </summary>
        public IOpModeWrapper Core
        {
            get { return (IOpModeWrapper)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DCConfigDialog)
                ((DCConfigDialog)d).OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Calculator = Core?.GetCalculator((EtherCatSlave?.Parent as IEtherCatConfig)?.SyncUnitCycle ?? 1000);

            // The order of assignments matters. Setting a flag first can write an intermediate
            // value to Core through its callback, and the factor assignment after it writes the
            // final value. For a stored -4, IsSync0 becomes true and writes the negation of the
            // old TimeFactor1, then TimeFactor1 = 4 writes -4 back.
            if (Core != null)
            {
                var factor = Core.CycleTime1Factor;
                // A stored 0 goes to the SYNC0 branch with TimeFactor1 = 0.
                if (factor > 0)
                {
                    IsSyncUnitCycle = true;
                    TimeFactor0 = factor;
                }
                else
                {
                    IsSync0 = true;
                    TimeFactor1 = -factor;
                }
            }
        }

        #endregion

        #region Calculator

        public static readonly DependencyProperty CalculatorProperty = DependencyProperty.Register(
            "Calculator",
            typeof(IOpModeCalculator),
            typeof(DCConfigDialog),
            new PropertyMetadata(null, OnPropertyChanged_Calculator));

        /// <summary>
        /// 获取或设置计算器。
        /// </summary>
        public IOpModeCalculator Calculator
        {
            get { return (IOpModeCalculator)GetValue(CalculatorProperty); }
            set { SetValue(CalculatorProperty, value); }
        }

        private static void OnPropertyChanged_Calculator(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DCConfigDialog)
                ((DCConfigDialog)d).OnCalculatorChanged(e);
        }

        protected virtual void OnCalculatorChanged(DependencyPropertyChangedEventArgs e)
        {
            // The dialog disposes each calculator it replaces, so a calculator assigned here must
            // not be used elsewhere once it is replaced.
            if (e.OldValue is IOpModeCalculator)
                ((IOpModeCalculator)e.OldValue).Dispose();
        }

        #endregion

        #region TimeFactorList

        public static readonly DependencyProperty TimeFactorListProperty = DependencyProperty.Register(
            "TimeFactorList",
            typeof(IList<TimeFactor>),
            typeof(DCConfigDialog),
            new PropertyMetadata(_G_TimeFactorValues.Select(_value => new TimeFactor(_value)).ToList(), OnPropertyChanged_TimeFactorList));

        /// <summary>
        /// 所有的时间因子
        /// </summary>
        public IList<TimeFactor> TimeFactorList
        {
            get { return (IList<TimeFactor>)GetValue(TimeFactorListProperty); }
            set { SetValue(TimeFactorListProperty, value); }
        }

        private static void OnPropertyChanged_TimeFactorList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DCConfigDialog)
                ((DCConfigDialog)d).OnTimeFactorListChanged(e);
        }

        protected virtual void OnTimeFactorListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region TimeFactorListWithoutZero

        public static readonly DependencyProperty TimeFactorListWithoutZeroProperty = DependencyProperty.Register(
            "TimeFactorListWithoutZero",
            typeof(IList<TimeFactor>),
            typeof(DCConfigDialog),
            new PropertyMetadata(_G_TimeFactorValues.Where(_value => _value != 0).Select(_value => new TimeFactor(_value)).ToList(), OnPropertyChanged_TimeFactorListWithoutZero));

        /// <summary>
        /// 除去零值时间因子
        /// </summary>
        public IList<TimeFactor> TimeFactorListWithoutZero
        {
            get { return (IList<TimeFactor>)GetValue(TimeFactorListWithoutZeroProperty); }
            set { SetValue(TimeFactorListWithoutZeroProperty, value); }
        }

        private static void OnPropertyChanged_TimeFactorListWithoutZero(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DCConfigDialog)
                ((DCConfigDialog)d).OnTimeFactorListWithoutZeroChanged(e);
        }

        protected virtual void OnTimeFactorListWithoutZeroChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region TimeFactorListPositiveIncreased

        public static readonly DependencyProperty TimeFactorListPositiveIncreasedProperty = DependencyProperty.Register(
            "TimeFactorListPositiveIncreased",
            typeof(IList<TimeFactor>),
            typeof(DCConfigDialog),
            new PropertyMetadata(_G_TimeFactorValues_PositiveIncreased.Where(_value => _value != 0).Select(_value => new TimeFactor(_value)).ToList(), OnPropertyChanged_TimeFactorListPositiveIncreased));

        /// <summary>
        /// 正向递增的时间因子
        /// </summary>
        public IList<TimeFactor> TimeFactorListPositiveIncreased
        {
            get { return (IList<TimeFactor>)GetValue(TimeFactorListPositiveIncreasedProperty); }
            set { SetValue(TimeFactorListPositiveIncreasedProperty, value); }
        }

        private static void OnPropertyChanged_TimeFactorListPositiveIncreased(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DCConfigDialog)
                ((DCConfigDialog)d).OnTimeFactorListPositiveIncreasedChanged(e);
        }

        protected virtual void OnTimeFactorListPositiveIncreasedChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region IsSyncUnitCycle

        public static readonly DependencyProperty IsSyncUnitCycleProperty = DependencyProperty.Register(
            "IsSyncUnitCycle",
            typeof(bool),
            typeof(DCConfigDialog),
            new PropertyMetadata(true, OnPropertyChanged_IsSyncUnitCycle));

        /// <summary>
        /// 获取或设置是否使用同步单元周期。
        /// </summary>
        public bool IsSyncUnitCycle
        {
            get { return (bool)GetValue(IsSyncUnitCycleProperty); }
            set { SetValue(IsSyncUnitCycleProperty, value); }
        }

        private static void OnPropertyChanged_IsSyncUnitCycle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DCConfigDialog)
                ((DCConfigDialog)d).OnIsSyncUnitCycleChanged(e);
        }

        protected virtual void OnIsSyncUnitCycleChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only a switch to true acts; setting it false leaves IsSync0 as it is, so both flags
            // can end up false.
            if (!IsSyncUnitCycle)
                return;

            // Clearing IsSync0 keeps the two options exclusive; its own callback returns at once
            // because the new value is false.
            IsSync0 = false;

            if (Core == null)
                return;

            // Only positive stored values are read back as this option by OnCoreChanged, so a
            // factor of 0 or below is replaced by 1, the first entry of the 1 to 1024 list.
            // Assigning it here already writes 1 through the TimeFactor0 callback.
            if (TimeFactor0 <= 0)
                TimeFactor0 = _G_TimeFactorValues_PositiveIncreased[0];

            Core.CycleTime1Factor = TimeFactor0;
        }

        #endregion

        #region IsSync0

        public static readonly DependencyProperty IsSync0Property = DependencyProperty.Register(
            "IsSync0",
            typeof(bool),
            typeof(DCConfigDialog),
            new PropertyMetadata(false, OnPropertyChanged_IsSync0));

        /// <summary>
        /// 获取或设置是否使用 SYNC0 信号。
        /// </summary>
        public bool IsSync0
        {
            get { return (bool)GetValue(IsSync0Property); }
            set { SetValue(IsSync0Property, value); }
        }

        private static void OnPropertyChanged_IsSync0(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DCConfigDialog)
                ((DCConfigDialog)d).OnIsSync0Changed(e);
        }

        protected virtual void OnIsSync0Changed(DependencyPropertyChangedEventArgs e)
        {
            if (!IsSync0)
                return;

            IsSyncUnitCycle = false;

            if (Core == null)
                return;

            // Stored negated, so TimeFactor1 8 writes -8, which OnCoreChanged reads back as SYNC0
            // with TimeFactor1 8. TimeFactor1 is written as it is, and 0 is stored as 0.
            Core.CycleTime1Factor = -TimeFactor1;
        }

        #endregion

        #region TimeFactor0

        public static readonly DependencyProperty TimeFactor0Property = DependencyProperty.Register(
            "TimeFactor0",
            typeof(int),
            typeof(DCConfigDialog),
            new PropertyMetadata(0, OnPropertyChanged_TimeFactor0));

        /// <summary>
        /// 获取或设置 0 号时间因子。
        /// </summary>
        public int TimeFactor0
        {
            get { return (int)GetValue(TimeFactor0Property); }
            set { SetValue(TimeFactor0Property, value); }
        }

        private static void OnPropertyChanged_TimeFactor0(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DCConfigDialog)
                ((DCConfigDialog)d).OnTimeFactor0Changed(e);
        }

        protected virtual void OnTimeFactor0Changed(DependencyPropertyChangedEventArgs e)
        {
            if (Core == null)
                return;
            // Writes only while the sync unit cycle option is active; editing TimeFactor0 under
            // SYNC0 changes the control but not Core.
            if (!IsSyncUnitCycle)
                return;

            Core.CycleTime1Factor = TimeFactor0;
        }

        #endregion

        #region TimeFactor1

        public static readonly DependencyProperty TimeFactor1Property = DependencyProperty.Register(
            "TimeFactor1",
            typeof(int),
            typeof(DCConfigDialog),
            new PropertyMetadata(0, OnPropertyChanged_TimeFactor1));

        /// <summary>
        /// 获取或设置 1 号时间因子。
        /// </summary>
        public int TimeFactor1
        {
            get { return (int)GetValue(TimeFactor1Property); }
            set { SetValue(TimeFactor1Property, value); }
        }

        private static void OnPropertyChanged_TimeFactor1(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DCConfigDialog)
                ((DCConfigDialog)d).OnTimeFactor1Changed(e);
        }

        protected virtual void OnTimeFactor1Changed(DependencyPropertyChangedEventArgs e)
        {
            if (Core == null)
                return;
            // Writes only while SYNC0 is active, negated in the same way as OnIsSync0Changed.
            if (!IsSync0)
                return;

            Core.CycleTime1Factor = -TimeFactor1;
        }

        #endregion

        #region Dialog

        public object Title
        {
            get { return Common.Properties.Resources.MC_Advanced_Setting; }
        }

        public event RoutedEventHandler Yes;

        public event RoutedEventHandler No;

        #endregion

        #region Private

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // Core has already been written during editing, so Yes only reports closing, and No
            // does not undo earlier writes.
            if (Yes != null)
                Yes(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            if (No != null)
                No(this, e);
        }

        #endregion
    }

    /// <summary>
    /// 时间因子
    /// </summary>
    public struct TimeFactor
    {
        /// <summary>
        /// 实例化新的实例。
        /// </summary>
        /// <param name="_factor">因子</param>
        public TimeFactor(int _factor)
        {
            factor = _factor;
        }

        /// <summary>
        /// A negative value means a divisor and a positive one a multiplier. A default TimeFactor
        /// holds 0, shown as "x 0".
        /// </summary>
        private int factor;

        /// <summary>
        /// 返回因子的显示文本
        /// </summary>
        public override string ToString()
        {
            // For example, -4 shows "/ 4" and 8 shows "x 8".
            if (factor < 0)
                return string.Format("/ {0}", -factor);
            else
                return string.Format("x {0}", factor);
        }

        public int Factor
        {
            get
            {
                return factor;
            }
        }

        public int Transform(int value)
        {
            // Negative factors use integer division, which truncates toward zero. Transform(1000)
            // gives 333 with -3 and 2000 with 2; a factor of 0 gives 0.
            if (factor < 0)
                return value / -factor;
            else
                return value * factor;
        }
    }
}
