using Draverio.Common;
using Draverio.Common.Properties;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.Dialogs.Applications
{
    public partial class AboutDialog : UserControl, Common.Dialogs.IDialog
    {
        /// <summary>
        /// [构造函数]
        /// </summary>
        public AboutDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The title text is looked up in the localized string table under the Dialog.About key.
        /// </summary>
        public object Title { get => App.LS["Dialog.About"]; }

        /// <summary>
        /// “确认”事件句柄，负责响应用户按下“确认”按钮后产生的事件
        /// </summary>
        public event RoutedEventHandler Yes;
        /// <summary>
        /// "取消"事件句柄，负责响应用户按下”取消“按钮后产生的事件
        /// </summary>
        public event RoutedEventHandler No;


        /// <summary>
        /// 执行1次“确认”事件触发操作
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }

        /// <summary>
        /// 依赖属性重写函数。
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // -1. 调用父类同名函数
            base.OnPropertyChanged(e);
            // 0. 不关心的依赖属性
            if (e.Property != IsVisibleProperty)
            {
                // Other property changes need nothing beyond the base handling.
                return;
            }
            // 1. 可见时更新内容
            if (!(bool)e.OldValue && (bool)e.NewValue)
            {
                // Clearing first keeps repeated showings from stacking a second copy of the
                // content.
                this.UI_Doc.Blocks.Clear();
                Hyperlink _Corpo = new Hyperlink(new Run() { Text = App.Name }) { NavigateUri = new Uri(@"http://www.vendor.example") };
                this.UI_Doc.Blocks.Add(new Paragraph(_Corpo));
                Run _Run = new Run() { Text = "版权所有" };
                Hyperlink _Link = new Hyperlink(new Run() { Text = App.CorpoName }) { NavigateUri = new Uri(@"http://www.vendor.example") };
                Paragraph _Paragraph = new Paragraph();
                _Paragraph.Inlines.Add(_Run);
                _Paragraph.Inlines.Add(_Link);
                this.UI_Doc.Blocks.Add(_Paragraph);
                // The version is prefixed with V, so a version that prints as 2.1 shows as V2.1.
                this.UI_Doc.Blocks.Add(new Paragraph(new Run() { Text=("V" + App.Version_App.ToString()) }));
                this.UI_Doc.Blocks.Add(new Paragraph(new Run() { Text = App.Version_Note }));
                this.UI_Doc.Blocks.Add(new Paragraph(new Run() { Text = Draverio.Common.Properties.Resources.Message_WarningAboutCopyright_0 }));
                this.UI_Doc.Blocks.Add(new Paragraph(new Run() { Text = Draverio.Common.Properties.Resources.Message_WarningAboutCopyright_1 }));
            }
        }
    }
}
