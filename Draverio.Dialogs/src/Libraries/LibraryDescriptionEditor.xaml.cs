/*
 * A user control that exposes one bindable ILibrary value, Core. A change goes through the static
 * callback to the instance's virtual OnICoreChanged, which is empty here. Any response to a new
 * library therefore comes from elsewhere or from a subclass override.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;

namespace Draverio.Dialogs.Libraries
{
    /// <summary>
    /// 类库的描述编辑面板
    /// </summary>
    public partial class LibraryDescriptionEditor : UserControl
    {
        #region 构造

        /// <summary>
        /// 构造函数
        /// </summary>
        public LibraryDescriptionEditor()
        {
            this.InitializeComponent();
        }
        #endregion

        #region 属性

        /// <summary>
        /// 绑定属性
        /// </summary>
        public ILibrary Core { get { return (ILibrary)GetValue(CoreProperty); } set { SetValue(CoreProperty, value); } }
        /// <summary>
        /// 绑定属性
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(ILibrary), typeof(LibraryDescriptionEditor), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// Called by WPF after every Core change, with the owner as d. The type check keeps the
        /// cast from failing if d is not this control type.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LibraryDescriptionEditor)
            {
                ((LibraryDescriptionEditor)d).OnICoreChanged(e);
            }
        }
        /// <summary>
        /// Left empty and virtual, so a subclass can act on e.NewValue when the library is
        /// replaced.
        /// </summary>
        protected virtual void OnICoreChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion
    }
}
