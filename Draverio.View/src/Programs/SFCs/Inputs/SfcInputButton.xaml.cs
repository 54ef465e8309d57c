/*
 * A button that carries an SFC unit type and a pair of integer grid coordinates as dependency
 * properties. Setting UnitType rebuilds the button's tooltip, while X and Y are only stored for
 * other code to read. Each static change callback forwards to a protected virtual instance method,
 * so subclasses can react to a change by overriding it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Programs.SFCs;

namespace Draverio.View.Programs.SFCs.Inputs
{
    public partial class SfcInputButton : Button
    {
        public SfcInputButton()
        {
            // This runs before the padding line, so the local Padding set below replaces any
            // padding the XAML gives this button.
            InitializeComponent();
            // Zero padding lets the icon fill the whole button.
            Padding = new Thickness(0);
        }

        /// <summary>
        /// The default is null, so no tooltip exists until UnitType is first assigned. Assigning
        /// null after a real value still builds one, using the HLine1 fallback.
        /// </summary>
        public static readonly DependencyProperty UnitTypeProperty = DependencyProperty.Register("UnitType", typeof(ISfcType), typeof(SfcInputButton), new PropertyMetadata(null, OnPropertyChanged_UnitType));
        public ISfcType UnitType
        {
            get
            {
                return (ISfcType)GetValue(UnitTypeProperty);
            }
            set
            {
                SetValue(UnitTypeProperty, value);
            }
        }
        private static void OnPropertyChanged_UnitType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The type check only guards the cast. Every instance of this class, or of a subclass,
            // reaches the virtual handler.
            if (d is SfcInputButton)
            {
                ((SfcInputButton)d).OnUnitTypeChanged(e);
            }
        }
        protected virtual void OnUnitTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The tooltip holds an object rather than text, so the text comes from its ToString
            // when shown. A null UnitType falls back to the StepPrevious text.
            ToolTip = new SfcInputButtonTooltipCore(UnitType?.E ?? Enum_SfcType.HLine1);
        }

        /// <summary>
        /// WPF calls the change callback only when the value really differs. Setting X from 0 to 0
        /// calls nothing.
        /// </summary>
        public static readonly DependencyProperty XProperty = DependencyProperty.Register("X", typeof(Int32), typeof(SfcInputButton), new PropertyMetadata(0, OnPropertyChanged_X));
        public Int32 X
        {
            get
            {
                return (Int32)GetValue(XProperty);
            }
            set
            {
                SetValue(XProperty, value);
            }
        }
        private static void OnPropertyChanged_X(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcInputButton)
            {
                ((SfcInputButton)d).OnXChanged(e);
            }
        }
        /// <summary>
        /// Changing X does nothing beyond storing the value.
        /// </summary>
        protected virtual void OnXChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Like X, Y defaults to 0 and has no side effect when changed.
        /// </summary>
        public static readonly DependencyProperty YProperty = DependencyProperty.Register("Y", typeof(Int32), typeof(SfcInputButton), new PropertyMetadata(0, OnPropertyChanged_Y));
        public Int32 Y
        {
            get
            {
                return (Int32)GetValue(YProperty);
            }
            set
            {
                SetValue(YProperty, value);
            }
        }
        private static void OnPropertyChanged_Y(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcInputButton)
            {
                ((SfcInputButton)d).OnYChanged(e);
            }
        }
        /// <summary>
        /// Changing Y does nothing beyond storing the value.
        /// </summary>
        protected virtual void OnYChanged(DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
