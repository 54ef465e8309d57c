using System.Windows;


namespace OpenCNC.Controls
{
    /// <summary>
    /// A button of the editor's program list; its content is the GProgramContext it opens. The
    /// program being edited shows bold.
    /// </summary>
    public class GProgButton : OpButton
    {
        /// <summary>
        /// 正在编辑
        /// </summary>
        public bool IsEditing
        {
            get { return (bool)GetValue(IsEditingProperty); }
            set { SetValue(IsEditingProperty, value); }
        }
        /// <summary>
        /// 正在编辑
        /// </summary>
        public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register("IsEditing", typeof(bool), typeof(GProgButton), new PropertyMetadata(false, OnPropertyChanged_IsEditing));

        static void OnPropertyChanged_IsEditing(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((GProgButton)d).FontWeight = (bool)e.NewValue ? FontWeights.Bold : FontWeights.Normal;
        }
    }
}
