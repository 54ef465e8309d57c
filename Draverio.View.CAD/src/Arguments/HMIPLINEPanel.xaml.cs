/*
 * Panel code-behind that loads its XAML and exposes Core, an HMIPLINEArgument stored in a
 * dependency property so it can take part in bindings; Core is null until set.
 */
using Draverio.Core.CAD.Arguments;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CAD.Arguments
{
    /// <summary>
    /// HMIPLINEPanel.xaml 的交互逻辑
    /// </summary>
    public partial class HMIPLINEPanel : UserControl
    {
        public HMIPLINEPanel()
        {
            InitializeComponent();
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(HMIPLINEArgument), typeof(HMIPLINEPanel),
                new PropertyMetadata(null));
        public HMIPLINEArgument Core
        {
            get => (HMIPLINEArgument)this.GetValue(CoreProperty);
            set => this.SetValue(CoreProperty, value);
        }
    }
}
