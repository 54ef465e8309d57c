/*
 * Shows a UDVThemeMedia as a stack of rows, one UDVThemeControlDataView per control data. Setting
 * Media moves the Updated subscription from the old media to the new one and rebuilds the rows in
 * SP_Main from the new media's ControlDatas.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.View.UDVs.Visuals;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// 横道图形式显示UDV数据
    /// </summary>
    public partial class UDVThemePanel : UserControl
    {
        /// <summary>
        /// Media 属性
        /// </summary>
        static public readonly DependencyProperty MediaProperty = DependencyProperty.Register(
                "Media",
                typeof(UDVThemeMedia),
                typeof(UDVThemePanel),
                new PropertyMetadata(
                    null,
                    new PropertyChangedCallback(OnPropertyChanged_Media)
                    )
                );

        /// <summary>
        /// 构造
        /// </summary>
        public UDVThemePanel()
        {
            // Builds the XAML content, including SP_Main, which OnMediaChanged fills.
            InitializeComponent();
        }

        /// <summary>
        /// 路线数据信息
        /// </summary>
        public UDVThemeMedia Media
        {
            get => (UDVThemeMedia)GetValue(MediaProperty);
            set => SetValue(MediaProperty, value);
        }

        /// <summary>
        /// Media 属性 值改变事件处理。
        /// </summary>
        static private void OnPropertyChanged_Media(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only panels are handled; the property is registered on UDVThemePanel, so its change
            // callback is expected to receive one.
            if (d is UDVThemePanel)
            {
                ((UDVThemePanel)d).OnMediaChanged(e);
            }
        }
        /// <summary>
        /// Media 属性 值改变事件处理。
        /// </summary>
        protected virtual void OnMediaChanged(DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing from the old media stops it from raising events into this panel and
            // from keeping the panel referenced.
            if (e.OldValue is UDVThemeMedia)
            {
                ((UDVThemeMedia)e.OldValue).Updated -= OnMediaUpdated;
            }

            if (e.NewValue is UDVThemeMedia)
            {
                ((UDVThemeMedia)e.NewValue).Updated += OnMediaUpdated;
            }

            // Rows are rebuilt only when Media itself is replaced. When the callback runs, Media
            // already returns the new value, and setting it to null leaves the panel empty.
            SP_Main.Children.Clear();

            if (Media != null)
            {
                foreach (IUDVThemeControlData cd in Media.ControlDatas)
                {
                    // Rows follow the order of ControlDatas, so MaterialC comes first under both
                    // handled themes.
                    SP_Main.Children.Add(new UDVThemeControlDataView()
                    {
                        Core = cd
                    });
                }
            }
        }
        /// <summary>
        /// 源数据内容改变。
        /// </summary>
        private void OnMediaUpdated(object sender, EventArgs e)
        {

        }
    }
}
