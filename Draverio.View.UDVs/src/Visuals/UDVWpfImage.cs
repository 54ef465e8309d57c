/*
 * Shows a static image whose content and layout come from an IUDVImage held in Core. Each visual
 * setting is a one-way binding made in the constructor: IsEnabled follows the root, and Source,
 * Margin, Stretch and StretchDirection follow properties of Core. The bindings use the control
 * itself as source with paths through Core, so replacing Core re-resolves them, and OnCoreChanged
 * needs no code of its own.
 */
using Draverio.Common;
using Draverio.Common.UDVs.Objects;
using Draverio.View.UDVs.Visuals;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// Wpf实现的UserData类型图片控件类
    /// </summary>
    public class UDVWpfImage : Image, IDisposable
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVImage), typeof(UDVWpfImage), new PropertyMetadata(null, OnPropertyChanged_Core));
        
        private UDVWpfRoot root;

        /// <summary>创建图片UserData显示模式对象</summary>
        public UDVWpfImage(UDVWpfRoot _root) : base()
        {
            this.root = _root;
            BindingOperations.SetBinding(this, IsEnabledProperty, new Binding("IsEnabled") { Source = root, Mode = BindingMode.OneWay });
            BindingOperations.SetBinding(this, SourceProperty, new Binding("Core.Source") { Source = this, Mode = BindingMode.OneWay });
            // The margin comes from Core.Padding, so the padding is applied around the outside of
            // the image.
            BindingOperations.SetBinding(this, MarginProperty, new Binding("Core.Padding") { Source = this, Mode = BindingMode.OneWay });
            BindingOperations.SetBinding(this, StretchProperty, new Binding("Core.Stretch") { Source = this, Mode = BindingMode.OneWay });
            BindingOperations.SetBinding(this, StretchDirectionProperty, new Binding("Core.StretchDirection") { Source = this, Mode = BindingMode.OneWay });
        }

        /// <summary>释放资源</summary>
        public void Dispose()
        {
            // Once Core is cleared, the Core paths find no source object, so the bound properties
            // return to their defaults.
            this.Core = null;
            this.root = null;
        }

        #region 属性
        /// <summary>图片控制源</summary>
        public IUDVImage Core
        {
            get { return (IUDVImage)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UDVWpfImage)) return;
            ((UDVWpfImage)d).OnCoreChanged(e);
        }
        /// <summary>
        /// Overridable hook. The base does nothing because the bindings already react to a new
        /// Core.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
    }
}
