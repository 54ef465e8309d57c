/*
 * A chat question bubble with a Text property whose change hook does nothing. Each time the
 * control becomes visible it applies the app's normal LLM_ChatsAsk font entry to itself.
 */
using Draverio.Common;
using Draverio.Common.UI.Fonts;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Mains.LLM
{
    /// <summary>
    /// LLM_ChatsAsk.xaml 的交互逻辑
    /// </summary>
    public partial class LLM_ChatsAsk : UserControl
    {
        public LLM_ChatsAsk()
        {
            InitializeComponent();
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(LLM_ChatsAsk), new PropertyMetadata(string.Empty, OnPropertyChanged_Text));
        static void OnPropertyChanged_Text(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_ChatsAsk control)
                control.OnTextChanged(e);
        }
        protected virtual void OnTextChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // The font is applied on every switch to visible, not once at load, so the font entry
            // current at that moment is used. A missing entry makes the null-conditional skip
            // styling.
            if (e.Property == IsVisibleProperty && (bool)e.NewValue)
            {
                Draverio.Common.App.FS[Enum_FontUsage.LLM_ChatsAsk, Enum_FontStatus.Normal]?.Apply(this, Enum_ApplyAttribute.All);
            }
        }
    }
}
