/*
 * A user control that holds one bindable ILibrary value, Core. Setting Core goes through the
 * static change callback to the instance's virtual OnCoreChanged. That method does nothing here,
 * so any reaction to a new library comes from elsewhere or from a subclass override.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.UI;

namespace Draverio.Dialogs.Libraries
{
    /// <summary>
    /// 预置类库的套件编辑面板
    /// </summary>
    public partial class LibraryConfigSuit : UserControl
    {
        #region 构造

        /// <summary>
        /// 构造函数
        /// </summary>
        public LibraryConfigSuit()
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
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(ILibrary), typeof(LibraryConfigSuit), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// Runs after each Core change. WPF passes the owning object as d, which is cast back so
        /// the instance hook can be reached.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LibraryConfigSuit)
            {
                ((LibraryConfigSuit)d).OnCoreChanged(e);
            }
        }
        /// <summary>
        /// Empty hook that is virtual so a derived panel can respond; e.OldValue holds the previous
        /// library and e.NewValue the new one.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            
        }
        #endregion
    }
}
