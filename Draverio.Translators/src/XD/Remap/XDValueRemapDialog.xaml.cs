/*
 * WPF dialog that shows one XDValueRemapWidget for each device kind (M, D, S, C, T) of the current
 * project that has something to map. It turns the widgets' settings into XDValueRemap entries.
 * Setting Project rebuilds the widgets through the dependency-property callback. Remap reads each
 * widget's core at the moment it is called, and Yes/No pass the two button clicks on to the host.
 */
using Draverio.Common.Dialogs;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.Translators.XD.Remap
{
    /// <summary>
    /// XDValueRemapDialog.xaml 的交互逻辑
    /// </summary>
    public partial class XDValueRemapDialog : UserControl, IDialog
    {
        #region Project
        public static readonly DependencyProperty ProjectProperty = DependencyProperty.Register
            ("Project", typeof(XDProject), typeof(XDValueRemapDialog), new PropertyMetadata(null, OnPropertyChanged_Project));

        public XDProject Project
        {
            get { return (XDProject)GetValue(ProjectProperty); }
            set { SetValue(ProjectProperty, value); }
        }

        /// <summary>
        /// The static callback required by the dependency-property system forwards to the instance,
        /// so subclasses can override OnProjectChanged.
        /// </summary>
        private static void OnPropertyChanged_Project(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is XDValueRemapDialog)
                ((XDValueRemapDialog)d).OnProjectChanged(e);
        }

        protected virtual void OnProjectChanged(DependencyPropertyChangedEventArgs e)
        {
            this.ResetWidgets();
        }

        #endregion

        /// <summary>
        /// Holds one entry per kind shown, kept in step with SP_Main's children.
        /// </summary>
        List<XDValueRemapWidget> widgets = new List<XDValueRemapWidget>();

        public XDValueRemapDialog()
        {
            InitializeComponent();
        }

        public object Title
        {
            get
            {
                return "寄存器映射确认";
            }
        }

        protected void ResetWidgets()
        {
            XDProject x = this.Project;
            // Setting Project to null returns here and leaves the previous widgets in place.
            if (x == null) return;

            // Old widgets lose their cores before they are dropped, so they no longer hold the
            // previous project's data.
            foreach (var y in widgets)
            {
                y.Core = null;
            }
            widgets.Clear();
            SP_Main.Children.Clear();
            foreach (Enum_XDValue e in new Enum_XDValue[]
            {
                    Enum_XDValue.M,
                    Enum_XDValue.D,
                    Enum_XDValue.S,
                    Enum_XDValue.C,
                    Enum_XDValue.T
            })
            {
                XDValueRemapCore core = new XDValueRemapCore(x, e);
                // Kinds with HCount 0 get no widget, so HasWidgets returns false when no kind has
                // anything to map.
                if (core.HCount != 0)
                {
                    XDValueRemapWidget w = new XDValueRemapWidget();
                    w.Core = core;
                    widgets.Add(w);
                    SP_Main.Children.Add(w);
                }
            }
        }

        /// <summary>
        /// 获取各个类型是否需要设置的记录
        /// </summary>
        /// <returns></returns>
        public bool HasWidgets()
        {
            return widgets.Count > 0;
        }

        public void Remap(XDValueRemapSystem remap_sys)
        {
            // Without a project nothing is passed to remap_sys.
            if (this.Project == null) return;
            List<XDValueRemap> xdvrmaps = new List<XDValueRemap>();
            foreach (var w in this.widgets)
            {
                var core = w.Core;
                if (core != null)
                {
                    // The source kind and start come from GetHoldingType and HOStart, the target
                    // kind and start from GetNorrotorType().E and HStart. HCount serves as both
                    // counts, so the source and target blocks always have equal length.
                    XDValueRemap xdvrmap = new XDValueRemap(core.GetHoldingType(), core.HOStart, core.HCount, core.GetNorrotorType().E, core.HStart, core.HCount);
                    xdvrmaps.Add(xdvrmap);
                }
            }
            remap_sys.AddRemaps(xdvrmaps);
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        /// <summary>
        /// Raised with this dialog as sender; nothing happens when no handler is attached.
        /// </summary>
        protected void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }

        protected void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }


    }
}
