/*
 * A user control that exposes a bindable IHDLayoutParams value, Core. Each change goes through the
 * static callback to the instance's virtual OnCoreChanged. That method is empty here, so any
 * reaction to new layout parameters comes from elsewhere or from an override.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Mains;
using Draverio.Common.Printers.HelpDocs;

namespace Draverio.Dialogs.Printers.HelpDocs
{
    public partial class HDLayoutView : UserControl
    {
        #region 构造

        /// <summary>
        /// 构造函数
        /// </summary>
        public HDLayoutView()
        {
            this.InitializeComponent();
        }
        #endregion

        #region 属性

        /// <summary>
        /// 绑定属性
        /// </summary>
        public IHDLayoutParams Core { get { return (IHDLayoutParams)GetValue(CoreProperty); } set { SetValue(CoreProperty, value); } }
        /// <summary>
        /// 绑定属性
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IHDLayoutParams), typeof(HDLayoutView), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// Runs after every Core change. d is the control whose value changed, and it is cast so
        /// the instance method can be called.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HDLayoutView)
            {
                ((HDLayoutView)d).OnCoreChanged(e);
            }
        }
        /// <summary>
        /// Empty hook that a derived view can override; e holds the old and new layout parameter
        /// objects.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            
        }
        #endregion
    }
}
