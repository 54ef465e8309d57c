/*
 * A TextBox for numeric entry with UnitName, OnlyInt and IsError dependency properties, whose
 * changes are forwarded to protected virtual methods that do nothing here. The try-get methods
 * parse the current Text and set IsError from the result, so every read also updates the error
 * state. The SetValue overloads write a number back as text. They coexist with
 * DependencyObject.SetValue(DependencyProperty, object) because their signatures differ.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CAD.Editing
{
    /// <summary>
    /// CADEditingValueBox.xaml 的交互逻辑
    /// </summary>
    public partial class CADEditingValueBox : TextBox
    {
        public static readonly DependencyProperty UnitNameProperty = DependencyProperty.Register("UnitName", typeof(string), typeof(CADEditingValueBox), new PropertyMetadata(string.Empty, OnPropertyChanged_UnitName));
        public static readonly DependencyProperty OnlyIntProperty = DependencyProperty.Register("OnlyInt", typeof(bool), typeof(CADEditingValueBox), new PropertyMetadata(false, OnPropertyChanged_OnlyInt));
        /// <summary>
        /// Defaults to false. It is set by each TryGet call and is not reset by SetValue.
        /// </summary>
        public static readonly DependencyProperty IsErrorProperty = DependencyProperty.Register("IsError", typeof(bool), typeof(CADEditingValueBox), new PropertyMetadata(false, OnPropertyChanged_IsError));
        

        public CADEditingValueBox()
        {
            // Loads the XAML part of this TextBox and must run before use.
            this.InitializeComponent();
        }
        #region property UnitName
        public string UnitName
        {
            get
            {
                return (string)this.GetValue(UnitNameProperty);
            }

            set
            {
                this.SetValue(UnitNameProperty, value);
            }
        }
        private static void OnPropertyChanged_UnitName(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADEditingValueBox)
            {
                ((CADEditingValueBox)d).OnUnitNameChanged(e);
            }
        }
        protected virtual void OnUnitNameChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion
        #region property OnlyInt
        public bool OnlyInt
        {
            get
            {
                return (bool)this.GetValue(OnlyIntProperty);
            }

            set
            {
                this.SetValue(OnlyIntProperty, value);
            }
        }
        private static void OnPropertyChanged_OnlyInt(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADEditingValueBox)
            {
                ((CADEditingValueBox)d).OnOnlyIntChanged(e);
            }
        }
        protected virtual void OnOnlyIntChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion
        #region property IsError
        public bool IsError
        {
            get
            {
                return (bool)this.GetValue(IsErrorProperty);
            }

            set
            {
                this.SetValue(IsErrorProperty, value);
            }
        }
        /// <summary>
        /// The static metadata callback casts d and forwards, letting a derived box react through
        /// OnIsErrorChanged.
        /// </summary>
        private static void OnPropertyChanged_IsError(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADEditingValueBox)
            {
                ((CADEditingValueBox)d).OnIsErrorChanged(e);
            }
        }
        protected virtual void OnIsErrorChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion
        
        /// <summary>
        /// Parses with the current culture, so "1.5" succeeds only where the decimal separator is a
        /// dot. Empty or invalid text returns false, leaves f32 at 0 and sets IsError to true.
        /// </summary>
        public bool TryGetFloatValue(out float f32)
        {
            bool tb = float.TryParse(this.Text, out f32);
            this.IsError = !tb;
            return tb;
        }
        public bool TryGetIntValue(out int i32)
        {
            // Rejects text with a fraction: "2.0" fails, returns false with i32 at 0, and marks
            // the box as in error.
            bool tb = int.TryParse(this.Text, out i32);
            this.IsError = !tb;
            return tb;
        }
        public void SetValue(float f32)
        {
            // Formats with the current culture, so the text parses back through TryGetFloatValue
            // under the same culture. Setting Text raises the usual TextBox change notifications.
            this.Text = f32.ToString();
        }
        public void SetValue(int i32)
        {
            this.Text = i32.ToString();
        }
    }
}
