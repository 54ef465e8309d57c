/*
 * Edits the Text of an ILadVal in a text box and shows that value's Error. The constructor binds
 * the inherited Decoration and the ToolTip to LadVal.Error. It also binds IsDropDownOpen to the
 * box's own IsFocused, so each focus change reaches OnIsDropDownOpenChanged and its popup calls.
 * Text moves both ways: switching LadVal copies the box text into the outgoing value and loads the
 * incoming value's text, and every later text change is written into the current LadVal.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using Draverio.Extensions;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.UI
{
    public class MLadValBox
        : MTextBox
    {
        //INIPRP LadVal
        public static readonly DependencyProperty LadValProperty =
            DependencyProperty.Register("LadVal", typeof(ILadVal), typeof(MLadValBox),
            new PropertyMetadata(null, OnPropertyChanged_LadVal));
        //INIPRP CanDropDownOpen
        public static readonly DependencyProperty CanDropDownOpenProperty =
            DependencyProperty.Register("CanDropDownOpen", typeof(bool), typeof(MLadValBox),
            new PropertyMetadata(true, OnPropertyChanged_CanDropDownOpen));
        //INIPRP IsDropDownOpen
        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(MLadValBox),
            new PropertyMetadata(false, OnPropertyChanged_IsDropDownOpen));

        public MLadValBox()
        {
            Binding bd;
            // Source = this resolves the path against this control rather than its DataContext, so
            // the binding follows whatever LadVal holds. Through ErrorDecorationConverter, a null
            // Error becomes enum value 0 and any error object becomes value 1.
            bd = new Binding("LadVal.Error")
            {
                Source = this,
                Mode = BindingMode.OneWay,
                Converter = new ErrorDecorationConverter(),
            };
            BindingOperations.SetBinding(this, MTextBox.DecorationProperty, bd);
            // No converter here, so the tooltip shows the Error object itself, and no tooltip
            // appears while Error is null.
            bd = new Binding("LadVal.Error")
            {
                Source = this,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(this, ToolTipProperty, bd);
            // IsDropDownOpen follows IsFocused: gaining focus sets it true and losing focus sets
            // it false, and each change fires OnIsDropDownOpenChanged. A local SetValue on
            // IsDropDownOpen replaces this OneWay binding.
            bd = new Binding("IsFocused")
            {
                Source = this,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(this, MLadValBox.IsDropDownOpenProperty, bd);
        }
        #region PRP LadVal
        /// <summary>
        /// プロパティ「LadVal」
        /// </summary>
        public ILadVal LadVal
        {
            get
            {
                return (ILadVal)this.GetValue(MLadValBox.LadValProperty);
            }
            set
            {
                this.SetValue(MLadValBox.LadValProperty, value);
            }
        }
        /// <summary>
        /// プロパティ「LadVal」が変更されたときに呼ばれる処理。
        /// </summary>
        private static void OnPropertyChanged_LadVal(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MLadValBox)
            {
                ((MLadValBox)d).OnLadValChanged(e);
            }
        }
        /// <summary>
        /// プロパティ「LadVal」が変更されたときに呼ばれる処理。
        /// </summary>
        protected virtual void OnLadValChanged(DependencyPropertyChangedEventArgs e)
        {
            // This runs after LadVal already holds the new value. The box's current text is first
            // copied into the outgoing value; if the Text setter of either value throws, the
            // exception is swallowed so the switch still completes.
            if (e.OldValue is ILadVal)
            {
                var ov = (ILadVal)e.OldValue;
                try
                {
                    ov.Text = this.Text;
                }
                catch (Exception) { }
            }
            if (e.NewValue is ILadVal)
            {
                var nv = (ILadVal)e.NewValue;
                try
                {
                    // Assigning Text raises OnTextChanged, which writes the same text back into
                    // the new value, because LadVal already points to it.
                    this.Text = nv.Text;
                }
                catch (Exception) { }
            }
        }
        #endregion
        #region PRP CanDropDownOpen
        /// <summary>
        /// プロパティ「CanDropDownOpen」
        /// </summary>
        public bool CanDropDownOpen
        {
            get
            {
                return (bool)this.GetValue(MLadValBox.CanDropDownOpenProperty);
            }
            set
            {
                this.SetValue(MLadValBox.CanDropDownOpenProperty, value);
            }
        }
        /// <summary>
        /// プロパティ「CanDropDownOpen」が変更されたときに呼ばれる処理。
        /// </summary>
        private static void OnPropertyChanged_CanDropDownOpen(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MLadValBox)
            {
                ((MLadValBox)d).OnCanDropDownOpenChanged(e);
            }
        }
        /// <summary>
        /// プロパティ「CanDropDownOpen」が変更されたときに呼ばれる処理。
        /// </summary>
        protected virtual void OnCanDropDownOpenChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region PRP IsDropDownOpen
        /// <summary>
        /// プロパティ「IsDropDownOpen」
        /// </summary>
        public bool IsDropDownOpen
        {
            get
            {
                return (bool)this.GetValue(MLadValBox.IsDropDownOpenProperty);
            }
            set
            {
                this.SetValue(MLadValBox.IsDropDownOpenProperty, value);
            }
        }
        /// <summary>
        /// プロパティ「IsDropDownOpen」が変更されたときに呼ばれる処理。
        /// </summary>
        private static void OnPropertyChanged_IsDropDownOpen(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MLadValBox)
            {
                ((MLadValBox)d).OnIsDropDownOpenChanged(e);
            }
        }
        /// <summary>
        /// プロパティ「IsDropDownOpen」が変更されたときに呼ばれる処理。
        /// </summary>
        protected virtual void OnIsDropDownOpenChanged(DependencyPropertyChangedEventArgs e)
        {
            // The popup is opened, with this box passed in, only when both flags are true; any
            // other combination closes it. Changing CanDropDownOpen alone does not reach this
            // method, so it takes effect at the next IsDropDownOpen change.
            if (this.CanDropDownOpen && this.IsDropDownOpen)
            {
                App.MW.LadValPopup_Open(this);
            }
            else
            {
                App.MW.LadValPopup_Close();
            }
        }
        #endregion

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // The base call runs first so MTextBox refreshes IsEmptyToolTipVisible; after that,
            // every text change, typed or assigned, is pushed into LadVal when one is set.
            base.OnTextChanged(e);
            if (this.LadVal != null)
            {
                this.LadVal.Text = this.Text;
            }
        }
    }

    [ValueConversion(typeof(ILadError), typeof(Enum_MTextDecoration))]
    public class ErrorDecorationConverter : IValueConverter
    {
        /// <summary>
        /// Only whether an error is present matters: null gives enum value 0, and anything else
        /// gives enum value 1, whatever its type.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int result = 0;
            if (value != null) result = 1;
            return (Enum_MTextDecoration)result;
        }
        /// <summary>
        /// The binding that uses this converter is OneWay, so it never calls this method.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
