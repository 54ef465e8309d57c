/*
 * Keeps a number and its text in step both ways. Typed text is parsed on every change and, when
 * valid, pushed into ValueD and ValueI without rewriting the text. A value set from outside, or by
 * a step, is written back as text. The updating flag is the state they share, so neither direction
 * feeds the other. Formatting and parsing both follow IsWhole, and the text is put into its
 * canonical form once focus leaves.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Draverio.Common.UI.ValueBoxs;

namespace Draverio.Common.UI
{
    /// <summary>
    /// A text box for one number. The text is read in NBase (2, 8, 10 or 16; other bases than 10
    /// take whole numbers only) and checked against Mininum and Maxinum; a valid number sets both
    /// ValueD and ValueI, an invalid one sets Error and leaves the values. Up and Down (and the
    /// mouse wheel while focused) step the value by Step within the range.
    /// </summary>
    public class MValueBox : TextBox
    {
        /// <summary>
        /// Set while SetValues or UpdateText writes, so the callbacks and OnTextChanged this fires
        /// return at once; without it a typed value would come back through ValueD and rewrite the
        /// text under the caret.
        /// </summary>
        private bool updating;

        public MValueBox()
        {
            VerticalContentAlignment = VerticalAlignment.Center;
            UpdateText();
        }

        public static readonly DependencyProperty ValueDProperty = DependencyProperty.Register(nameof(ValueD), typeof(double), typeof(MValueBox), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPropertyChanged_ValueD));
        public double ValueD { get => (double)GetValue(ValueDProperty); set => SetValue(ValueDProperty, value); }
        private static void OnPropertyChanged_ValueD(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A value set from a binding or code also updates ValueI and the text, and is not
            // checked against Mininum and Maxinum.
            if (d is MValueBox v && !v.updating) v.SetValues((double)e.NewValue, true);
        }

        public static readonly DependencyProperty ValueIProperty = DependencyProperty.Register(nameof(ValueI), typeof(int), typeof(MValueBox), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPropertyChanged_ValueI));
        public int ValueI { get => (int)GetValue(ValueIProperty); set => SetValue(ValueIProperty, value); }
        private static void OnPropertyChanged_ValueI(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MValueBox v && !v.updating) v.SetValues((int)e.NewValue, true);
        }

        public static readonly DependencyProperty MininumProperty = DependencyProperty.Register(nameof(Mininum), typeof(double), typeof(MValueBox), new PropertyMetadata((double)int.MinValue));
        public double Mininum { get => (double)GetValue(MininumProperty); set => SetValue(MininumProperty, value); }

        public static readonly DependencyProperty MaxinumProperty = DependencyProperty.Register(nameof(Maxinum), typeof(double), typeof(MValueBox), new PropertyMetadata((double)int.MaxValue));
        public double Maxinum { get => (double)GetValue(MaxinumProperty); set => SetValue(MaxinumProperty, value); }

        public static readonly DependencyProperty StepProperty = DependencyProperty.Register(nameof(Step), typeof(double), typeof(MValueBox), new PropertyMetadata(1d));
        public double Step { get => (double)GetValue(StepProperty); set => SetValue(StepProperty, value); }

        /// <summary>
        /// Must be 2, 8, 10 or 16, the bases Convert.ToString and Convert.ToInt64 accept; any other
        /// base throws when the text is formatted.
        /// </summary>
        public static readonly DependencyProperty NBaseProperty = DependencyProperty.Register(nameof(NBase), typeof(int), typeof(MValueBox), new PropertyMetadata(10, OnPropertyChanged_Format));
        public int NBase { get => (int)GetValue(NBaseProperty); set => SetValue(NBaseProperty, value); }

        public static readonly DependencyProperty OnlyIntProperty = DependencyProperty.Register(nameof(OnlyInt), typeof(bool), typeof(MValueBox), new PropertyMetadata(false, OnPropertyChanged_Format));
        public bool OnlyInt { get => (bool)GetValue(OnlyIntProperty); set => SetValue(OnlyIntProperty, value); }

        private static void OnPropertyChanged_Format(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MValueBox v) v.UpdateText();
        }

        /// <summary>
        /// Why the text is no valid value; null while it is.
        /// </summary>
        public static readonly DependencyProperty ErrorProperty = DependencyProperty.Register(nameof(Error), typeof(MValueBoxError), typeof(MValueBox), new PropertyMetadata(null));
        public MValueBoxError Error { get => (MValueBoxError)GetValue(ErrorProperty); private set => SetValue(ErrorProperty, value); }

        private bool IsWhole { get { return OnlyInt || NBase != 10; } }

        private void SetValues(double value, bool totext)
        {
            updating = true;
            ValueD = value;
            // ValueI follows only when the value fits an int, otherwise it keeps its old value;
            // Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
            if (value >= int.MinValue && value <= int.MaxValue) ValueI = (int)Math.Round(value);
            updating = false;
            Error = null;
            if (totext) UpdateText();
        }

        private void UpdateText()
        {
            updating = true;
            // The value is truncated to long and shown in upper case: 255 in base 16 gives "FF",
            // and -1 gives sixteen F digits, which Convert.ToInt64 reads back as -1.
            if (IsWhole && NBase != 10) Text = Convert.ToString((long)ValueD, NBase).ToUpperInvariant();
            else Text = IsWhole ? ((long)ValueD).ToString(CultureInfo.InvariantCulture) : ValueD.ToString(CultureInfo.InvariantCulture);
            updating = false;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (updating) return;
            double value;
            Enum_MValueBoxError error = Parse(Text, out value);
            // Invalid text only sets Error, and the values keep the last valid number.
            if (error != Enum_MValueBoxError.Ok) { Error = new MValueBoxError(error); return; }
            // The text is not rewritten here, so typing is not disturbed.
            SetValues(value, false);
        }

        private Enum_MValueBoxError Parse(string text, out double value)
        {
            value = 0;
            // Null text counts as empty, and empty text fails as NotInt or NotDouble.
            text = text?.Trim() ?? string.Empty;
            if (IsWhole)
            {
                long l;
                // Too many digits for a long give Overflow; any other failure, such as a digit not
                // valid in the base, gives NotInt.
                try { l = Convert.ToInt64(text, NBase); }
                catch (OverflowException) { return Enum_MValueBoxError.Overflow; }
                catch (Exception) { return Enum_MValueBoxError.NotInt; }
                value = l;
            }
            else if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return Enum_MValueBoxError.NotDouble;
            // With Mininum 0 and Maxinum 100, the text "150" gives Overflow.
            if (value < Mininum || value > Maxinum) return Enum_MValueBoxError.Overflow;
            return Enum_MValueBoxError.Ok;
        }

        private void StepBy(double steps)
        {
            // With ValueD 98, Step 5 and Maxinum 100, Up gives 100, not 103.
            double value = Math.Max(Mininum, Math.Min(Maxinum, ValueD + Step * steps));
            SetValues(value, true);
            CaretIndex = Text.Length;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // Handled in the preview, so the keys step the value instead of moving the caret.
            if (e.Key == Key.Up) { StepBy(1); e.Handled = true; }
            else if (e.Key == Key.Down) { StepBy(-1); e.Handled = true; }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            // Without focus the wheel is left to the parent, so scrolling past the box leaves its
            // value alone.
            if (!IsKeyboardFocusWithin) return;
            // Each wheel event gives one step, whatever the size of its delta.
            StepBy(Math.Sign(e.Delta));
            e.Handled = true;
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            // Valid text is rewritten in canonical form, so " 007 " becomes "7"; invalid text
            // stays as typed.
            if (Error == null) UpdateText();
        }
    }
}
