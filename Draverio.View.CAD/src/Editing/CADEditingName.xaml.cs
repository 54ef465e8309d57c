/*
 * A WPF user control with two dependency properties: Text, which defaults to an empty string, and
 * CanSelectMore, which defaults to false. Each property's change is routed from a static metadata
 * callback to a protected virtual instance method, so a derived control reacts by overriding that
 * method.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CAD.Editing
{
    /// <summary>
    /// CADEditingName.xaml 的交互逻辑
    /// </summary>
    public partial class CADEditingName : UserControl
    {
        /// <summary>
        /// The change callback in the metadata runs after every effective value change. A set to
        /// the same value does not raise it.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(CADEditingName), new PropertyMetadata(string.Empty, OnPropertyChanged_Text));
        public static readonly DependencyProperty CanSelectMoreProperty = DependencyProperty.Register("CanSelectMore", typeof(bool), typeof(CADEditingName), new PropertyMetadata(false, OnPropertyChanged_CanSelectMore));

        public CADEditingName()
        {
            // Loads the XAML-defined content of the control, so this must run before any named
            // child element is used.
            this.InitializeComponent();
        }

        #region property Text
        public string Text
        {
            get
            {
                return (string)this.GetValue(TextProperty);
            }

            set
            {
                this.SetValue(TextProperty, value);
            }
        }
        /// <summary>
        /// WPF requires metadata callbacks to be static, so the owning instance arrives as d and is
        /// cast before forwarding.
        /// </summary>
        private static void OnPropertyChanged_Text(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADEditingName)
            {
                ((CADEditingName)d).OnTextChanged(e);
            }
        }
        /// <summary>
        /// Does nothing here. An override can read e.OldValue and e.NewValue, which are strings.
        /// </summary>
        protected virtual void OnTextChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion

        #region property CanSelectMore
        public bool CanSelectMore
        {
            get
            {
                return (bool)this.GetValue(CanSelectMoreProperty);
            }

            set
            {
                this.SetValue(CanSelectMoreProperty, value);
            }
        }

        private static void OnPropertyChanged_CanSelectMore(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADEditingName)
            {
                ((CADEditingName)d).OnCanSelectMoreChanged(e);
            }
        }
        /// <summary>
        /// Does nothing here. An override can read e.NewValue as a bool.
        /// </summary>
        protected virtual void OnCanSelectMoreChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion
    }
}
