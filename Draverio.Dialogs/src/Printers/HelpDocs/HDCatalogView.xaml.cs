/*
 * A user control that carries a bindable IHDCatalogParams value, Core. A change goes through the
 * static callback to a virtual OnCoreChanged that does nothing here, so reacting to new catalog
 * parameters is left to an override or to other code.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Mains;
using Draverio.Common.Printers.HelpDocs;

namespace Draverio.Dialogs.Printers.HelpDocs
{
    public partial class HDCatalogView : UserControl
    {
        #region 构造

        /// <summary>
        /// 构造函数
        /// </summary>
        public HDCatalogView()
        {
            this.InitializeComponent();
        }
        #endregion

        #region 属性

        public IHDCatalogParams Core { get { return (IHDCatalogParams)GetValue(CoreProperty); } set { SetValue(CoreProperty, value); } }
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IHDCatalogParams), typeof(HDCatalogView), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// WPF calls this after each change, passing the owner as d, and the call is forwarded to
        /// the instance hook.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HDCatalogView)
            {
                ((HDCatalogView)d).OnCoreChanged(e);
            }
        }
        /// <summary>
        /// Empty and virtual, so a subclass can handle the replaced parameters found in e.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            
        }
        #endregion
    }
}
