/*
 * Lets the user choose one operation on a monitored expression and enter a value for it. Assigning
 * ExpressionObject fills the Expression and DataType text, and assigning MonitorObject fills
 * CurrentValue. Four Is flags select the operation and are kept mutually exclusive: setting any
 * one to true sets the other three to false. Each Is flag has a Can gate, and switching a gate to
 * false clears its flag. Preparing a value is the initial choice, and the Yes and No buttons only
 * raise events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Monitors;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Libraries;
using Draverio.Common.Commands;
using Draverio.Common.Dialogs;

namespace Draverio.Dialogs.CodeSys
{
    /// <summary>
    /// MonitorExpressionOperationDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorExpressionOperationDialog : UserControl, IDialog
    {
        /// <summary>
        /// ExpressionObject and MonitorObject are the inputs. Expression, DataType and CurrentValue
        /// are text derived from them in the change hooks, but each can still be set on its own.
        /// </summary>
        public static readonly DependencyProperty ExpressionObjectProperty = DependencyProperty.Register(
            nameof(ExpressionObject), typeof(IStExpr), typeof(MonitorExpressionOperationDialog), new PropertyMetadata(default(IStExpr), OnPropertyChanged_ExpressionObject)  );
        public static readonly DependencyProperty MonitorObjectProperty = DependencyProperty.Register(
            nameof(MonitorObject), typeof(ICsMonitorObject), typeof(MonitorExpressionOperationDialog), new PropertyMetadata(default(ICsMonitorObject), OnPropertyChanged_MonitorObject)  );
        public static readonly DependencyProperty ExpressionProperty = DependencyProperty.Register(
            nameof(Expression), typeof(string), typeof(MonitorExpressionOperationDialog), new PropertyMetadata(default(string), OnPropertyChanged_Expression)  );
        public static readonly DependencyProperty DataTypeProperty = DependencyProperty.Register(
            nameof(DataType), typeof(string), typeof(MonitorExpressionOperationDialog), new PropertyMetadata(default(string), OnPropertyChanged_DataType)  );
        public static readonly DependencyProperty CurrentValueProperty = DependencyProperty.Register(
            nameof(CurrentValue), typeof(string), typeof(MonitorExpressionOperationDialog), new PropertyMetadata(default(string), OnPropertyChanged_CurrentValue)  );

        /// <summary>
        /// The defaults make prepare the only enabled and selected operation: CanPrepareValue and
        /// IsPrepareValue start true, and every other Can and Is flag starts false. Default values
        /// raise no change callbacks, so the exclusivity hooks do not run for this initial state.
        /// </summary>
        public static readonly DependencyProperty CanPrepareValueProperty = DependencyProperty.Register(
            nameof(CanPrepareValue), typeof(bool), typeof(MonitorExpressionOperationDialog), new PropertyMetadata(true, OnPropertyChanged_CanPrepareValue)  );
        public static readonly DependencyProperty IsPrepareValueProperty = DependencyProperty.Register(
            nameof(IsPrepareValue), typeof(bool), typeof(MonitorExpressionOperationDialog), new PropertyMetadata(true, OnPropertyChanged_IsPrepareValue)  );
        public static readonly DependencyProperty CanRemoveValueProperty = DependencyProperty.Register(
            nameof(CanRemoveValue), typeof(bool), typeof(MonitorExpressionOperationDialog), new PropertyMetadata(false, OnPropertyChanged_CanRemoveValue)  );
        public static readonly DependencyProperty IsRemoveValueProperty = DependencyProperty.Register(
            nameof(IsRemoveValue), typeof(bool), typeof(MonitorExpressionOperationDialog), new PropertyMetadata(false, OnPropertyChanged_IsRemoveValue)  );
        public static readonly DependencyProperty CanUnforceWithoutModifyProperty = DependencyProperty.Register(
            nameof(CanUnforceWithoutModify), typeof(bool), typeof(MonitorExpressionOperationDialog), new PropertyMetadata(false, OnPropertyChanged_CanUnforceWithoutModify)  );
        public static readonly DependencyProperty IsUnforceWithoutModifyProperty = DependencyProperty.Register(
            nameof(IsUnforceWithoutModify), typeof(bool), typeof(MonitorExpressionOperationDialog), new PropertyMetadata(false, OnPropertyChanged_IsUnforceWithoutModify)  );
        public static readonly DependencyProperty CanUnforceAndRepairProperty = DependencyProperty.Register(
            nameof(CanUnforceAndRepair), typeof(bool), typeof(MonitorExpressionOperationDialog), new PropertyMetadata(false, OnPropertyChanged_CanUnforceAndRepair)  );
        public static readonly DependencyProperty IsUnforceAndRepairProperty = DependencyProperty.Register(
            nameof(IsUnforceAndRepair), typeof(bool), typeof(MonitorExpressionOperationDialog), new PropertyMetadata(false, OnPropertyChanged_IsUnforceAndRepair)  );

        /// <summary>
        /// ValueForPrepare holds the text of the value to prepare. Nothing in this class parses it
        /// or checks it against DataType.
        /// </summary>
        public static readonly DependencyProperty ValueForPrepareProperty = DependencyProperty.Register(
            nameof(ValueForPrepare), typeof(string), typeof(MonitorExpressionOperationDialog), new PropertyMetadata(default(string), OnPropertyChanged_ValueForPrepare)  );



        public MonitorExpressionOperationDialog()
        {
            InitializeComponent();
        }



        public IStExpr ExpressionObject
        {
            get => (IStExpr)GetValue(ExpressionObjectProperty);
            set => SetValue(ExpressionObjectProperty, value);
        }
        /// <summary>
        /// Every static callback here follows the same pattern. WPF passes the changed object as a
        /// DependencyObject, the pattern match recovers the dialog, and the protected virtual hook
        /// does the work. A subclass can override a hook and call the base to keep its behavior.
        /// </summary>
        private static void OnPropertyChanged_ExpressionObject(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorExpressionOperationDialog t)
            {
                t.OnExpressionObjectChanged(e);
            }
        }
        protected virtual void OnExpressionObjectChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null ExpressionObject yields null for both Expression and DataType. A non-null
            // expression whose Type or Type.DataType is null still gets its Expression text, but
            // DataType becomes null.
            Expression = ExpressionObject?.ToString();
            DataType = ExpressionObject?.Type?.DataType?.ToString();
        }
        public ICsMonitorObject MonitorObject
        {
            get => (ICsMonitorObject)GetValue(MonitorObjectProperty);
            set => SetValue(MonitorObjectProperty, value);
        }
        private static void OnPropertyChanged_MonitorObject(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorExpressionOperationDialog t)
            {
                t.OnMonitorObjectChanged(e);
            }
        }
        protected virtual void OnMonitorObjectChanged(DependencyPropertyChangedEventArgs e)
        {
            // CurrentValue is a copy of ShowValue taken when MonitorObject is assigned. This hook
            // does not run again when the same object's ShowValue changes later; it runs only when
            // a different object, or null, is assigned.
            CurrentValue = MonitorObject?.ShowValue;
        }
        public string Expression
        {
            get => (string)GetValue(ExpressionProperty);
            set => SetValue(ExpressionProperty, value);
        }
        private static void OnPropertyChanged_Expression(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorExpressionOperationDialog t)
            {
                t.OnExpressionChanged(e);
            }
        }
        protected virtual void OnExpressionChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public string DataType
        {
            get => (string)GetValue(DataTypeProperty);
            set => SetValue(DataTypeProperty, value);
        }
        private static void OnPropertyChanged_DataType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorExpressionOperationDialog t)
            {
                t.OnDataTypeChanged(e);
            }
        }
        protected virtual void OnDataTypeChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// CurrentValue is display text only, and nothing in this class writes it back to
        /// MonitorObject.
        /// </summary>
        public string CurrentValue
        {
            get => (string)GetValue(CurrentValueProperty);
            set => SetValue(CurrentValueProperty, value);
        }
        private static void OnPropertyChanged_CurrentValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorExpressionOperationDialog t)
            {
                t.OnCurrentValueChanged(e);
            }
        }
        protected virtual void OnCurrentValueChanged(DependencyPropertyChangedEventArgs e)
        {
        }



        public bool CanPrepareValue
        {
            get => (bool)GetValue(CanPrepareValueProperty);
            set => SetValue(CanPrepareValueProperty, value);
        }
        private static void OnPropertyChanged_CanPrepareValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorExpressionOperationDialog t)
            {
                t.OnCanPrepareValueChanged(e);
            }
        }
        /// <summary>
        /// A gate acts only when it changes. Turning CanPrepareValue false clears IsPrepareValue,
        /// but turning it true again does not reselect it, and this hook does not revert an
        /// IsPrepareValue that is set while the gate is already false.
        /// </summary>
        protected virtual void OnCanPrepareValueChanged(DependencyPropertyChangedEventArgs e)
        {
            if (!CanPrepareValue)
            {
                IsPrepareValue = false;
            }
        }
        public bool IsPrepareValue
        {
            get => (bool)GetValue(IsPrepareValueProperty);
            set => SetValue(IsPrepareValueProperty, value);
        }
        private static void OnPropertyChanged_IsPrepareValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorExpressionOperationDialog t)
            {
                t.OnIsPrepareValueChanged(e);
            }
        }
        protected virtual void OnIsPrepareValueChanged(DependencyPropertyChangedEventArgs e)
        {
            // 如果为强制准备，则将其他为真状态关闭。
            if (IsPrepareValue)
            {
                // The chained assignment runs the setters right to left, IsRemoveValue first, and
                // each receives the literal false. WPF calls a change callback only when the value
                // actually differs, so flags that are already false raise nothing. A flag that
                // drops from true reaches a hook that acts only on true, so the clearing never
                // cascades back.
                IsUnforceWithoutModify =
                IsUnforceAndRepair =
                IsRemoveValue = false;
            }
        }
        public bool CanRemoveValue
        {
            get => (bool)GetValue(CanRemoveValueProperty);
            set => SetValue(CanRemoveValueProperty, value);
        }
        private static void OnPropertyChanged_CanRemoveValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorExpressionOperationDialog t)
            {
                t.OnCanRemoveValueChanged(e);
            }
        }
        /// <summary>
        /// Like the other gates, this one only clears. No hook in this class ever sets an Is flag
        /// to true, so a selection comes from outside through the property setters or bindings.
        /// </summary>
        protected virtual void OnCanRemoveValueChanged(DependencyPropertyChangedEventArgs e)
        {
            if (!CanRemoveValue)
            {
                IsRemoveValue = false;
            }
        }
        public bool IsRemoveValue
        {
            get => (bool)GetValue(IsRemoveValueProperty);
            set => SetValue(IsRemoveValueProperty, value);
        }
        private static void OnPropertyChanged_IsRemoveValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorExpressionOperationDialog t)
            {
                t.OnIsRemoveValueChanged(e);
            }
        }
        protected virtual void OnIsRemoveValueChanged(DependencyPropertyChangedEventArgs e)
        {
            // 如果是要移除强制值，则需要将其他互斥的状态给关闭。
            if (IsRemoveValue)
            {
                // Worked case from the defaults: IsPrepareValue is true and the others are false.
                // Setting IsRemoveValue true lands here. IsPrepareValue goes from true to false,
                // and its hook runs but skips its branch. The two unforce flags were already false
                // and raise no callback. Remove is left as the single selected operation.
                IsUnforceWithoutModify =
                IsUnforceAndRepair =
                IsPrepareValue = false;
            }
        }



        public bool CanUnforceWithoutModify
        {
            get => (bool)GetValue(CanUnforceWithoutModifyProperty);
            set => SetValue(CanUnforceWithoutModifyProperty, value);
        }
        private static void OnPropertyChanged_CanUnforceWithoutModify(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorExpressionOperationDialog t)
            {
                t.OnCanUnforceWithoutModifyChanged(e);
            }
        }
        /// <summary>
        /// Turning this gate off clears IsUnforceWithoutModify. If that flag was true, its hook
        /// then sees false and changes nothing else.
        /// </summary>
        protected virtual void OnCanUnforceWithoutModifyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (!CanUnforceWithoutModify)
            {
                IsUnforceWithoutModify = false;
            }
        }
        public bool IsUnforceWithoutModify
        {
            get => (bool)GetValue(IsUnforceWithoutModifyProperty);
            set => SetValue(IsUnforceWithoutModifyProperty, value);
        }
        private static void OnPropertyChanged_IsUnforceWithoutModify(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorExpressionOperationDialog t)
            {
                t.OnIsUnforceWithoutModifyChanged(e);
            }
        }
        protected virtual void OnIsUnforceWithoutModifyChanged(DependencyPropertyChangedEventArgs e)
        {
            // This flag follows the same exclusivity as the other three, with the siblings cleared
            // in a different order. The order only decides which hooks run first, and each of
            // those hooks sees false and does nothing.
            if (IsUnforceWithoutModify)
            {
                IsRemoveValue =
                IsUnforceAndRepair =
                IsPrepareValue = false;
            }
        }
        public bool CanUnforceAndRepair
        {
            get => (bool)GetValue(CanUnforceAndRepairProperty);
            set => SetValue(CanUnforceAndRepairProperty, value);
        }
        private static void OnPropertyChanged_CanUnforceAndRepair(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorExpressionOperationDialog t)
            {
                t.OnCanUnforceAndRepairChanged(e);
            }
        }
        protected virtual void OnCanUnforceAndRepairChanged(DependencyPropertyChangedEventArgs e)
        {
            if (!CanUnforceAndRepair)
            {
                IsUnforceAndRepair = false;
            }
        }
        public bool IsUnforceAndRepair
        {
            get => (bool)GetValue(IsUnforceAndRepairProperty);
            set => SetValue(IsUnforceAndRepairProperty, value);
        }
        private static void OnPropertyChanged_IsUnforceAndRepair(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorExpressionOperationDialog t)
            {
                t.OnIsUnforceAndRepairChanged(e);
            }
        }
        /// <summary>
        /// After any single change through these setters, at most one of the four flags is true.
        /// All four false is also reachable, for example by setting IsPrepareValue false directly
        /// or by turning off the gate of the selected operation.
        /// </summary>
        protected virtual void OnIsUnforceAndRepairChanged(DependencyPropertyChangedEventArgs e)
        {
            if (IsUnforceAndRepair)
            {
                IsRemoveValue =
                IsUnforceWithoutModify =
                IsPrepareValue = false;
            }
        }





        public string ValueForPrepare
        {
            get => (string)GetValue(ValueForPrepareProperty);
            set => SetValue(ValueForPrepareProperty, value);
        }
        private static void OnPropertyChanged_ValueForPrepare(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorExpressionOperationDialog t)
            {
                t.OnValueForPrepareChanged(e);
            }
        }
        protected virtual void OnValueForPrepareChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Title is read from App.LS with a fixed key on every access.
        /// </summary>
        public object Title => App.LS["Dialog.CodeSys.PrepareValue"];
        /// <summary>
        /// Both events carry the dialog as sender and the button's original event arguments. No
        /// selection or value travels in the event itself, so a handler has to read the Is flags
        /// and ValueForPrepare from the sender.
        /// </summary>
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }
    }
}
