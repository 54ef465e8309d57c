/*
 * Code-behind for the ZRNR instruction's view: it holds the bound instruction in the Core
 * dependency property and exposes it to ILadExView callers through an explicit interface property.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs;

namespace Draverio.Core.Programs.Ladders.LadExs.ZRNRs
{
    /// <summary>指令 本原归零指令 的界面</summary>
    public partial class ZRNRView : UserControl, ILadExView
    {
        /// <summary>指定了指令</summary>
        public ZRNR Core { get { return (ZRNR)GetValue(CoreProperty); } set { SetValue(CoreProperty, value); } }
        /// <summary>指定了指令</summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(ZRNR), typeof(ZRNRView), new PropertyMetadata(null,
                new PropertyChangedCallback(OnPropertyChanged_Core)));
        /// <summary>
        /// Routes every change to the virtual OnCoreChanged, which does nothing here and can be
        /// overridden.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is ZRNRView) { ((ZRNRView)d).OnCoreChanged(e); } }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) { }
        /// <summary>
        /// Setting through the interface casts to ZRNR, so any other ILadEx throws
        /// InvalidCastException.
        /// </summary>
        ILadEx ILadExView.Core { get { return Core; } set { Core = (ZRNR)value; } }

        ////
        // 基础功能定义流

        /// <summary>构造</summary>
        public ZRNRView() { InitializeComponent(); }
    }
}
