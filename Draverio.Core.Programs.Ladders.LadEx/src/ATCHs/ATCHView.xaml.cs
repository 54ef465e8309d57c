/*
 * Wraps an ATCH instance in a WPF user control so the host can reach it through ILadExView. The
 * Core dependency property stores the instance, and every change to it is routed to the virtual
 * OnCoreChanged hook.
 */
using Draverio.Common.Programs.Ladders;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Core.Programs.Ladders.LadExs.ATCHs
{
    /// <summary>
    /// ATCHView.xaml 的交互逻辑
    /// </summary>
    public partial class ATCHView : UserControl, Draverio.Common.Programs.Ladders.ILadExView
    {
        public ATCHView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 自身的功能块
        /// </summary>
        public ATCH Core
        {
            get { return (ATCH)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        /// <summary>
        /// Core defaults to null. The callback forwards only when the sender is an ATCHView, which
        /// includes subclasses.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(
                "Core", typeof(ATCH), typeof(ATCHView), new PropertyMetadata(null,
                (d, e) =>
                {
                    if (d is ATCHView view)
                    {
                        view.OnCoreChanged(e);
                    }
                }));

        /// <summary>
        /// Empty here. Subclasses can override it and read the old and new values from e.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        ILadEx ILadExView.Core
        {
            get
            {
                return this.Core;
            }
            set
            {
                // The cast throws InvalidCastException for any non-ATCH value. A null value passes
                // the cast and clears Core.
                this.Core = (ATCH)value;
            }
        }
    }
}
