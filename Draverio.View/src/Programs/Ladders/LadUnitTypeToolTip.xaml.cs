/*
 * Code-behind for a tooltip user control that only loads its XAML; the property-change override
 * adds nothing to the base behaviour.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Programs.Ladders
{
    /// <summary>
    /// LadUnitTypeToolTip.xaml 的交互逻辑
    /// </summary>
    public partial class LadUnitTypeToolTip : UserControl
    {
        public LadUnitTypeToolTip()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
        }
    }
}
