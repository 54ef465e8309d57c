/*
 * Shows a remap core's holding start and corrects edits to it, staying in sync with the core
 * through its PropertyChanging and PropertyChanged events. Assigning Core moves the event
 * subscriptions from the old core to the new one and fills in the labels and the header. When
 * HStart changes, the Changing handler keeps the previous value. The Changed handler then checks
 * the new value against the core's valid spaces, snapping it to a nearby space or restoring the
 * old value when it does not fit.
 */
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Translators.XD.Remap
{
    /// <summary>
    /// XDValueRemapWidget.xaml 的交互逻辑
    /// </summary>
    public partial class XDValueRemapWidget : UserControl
    {
        // from OnPropertyChanging to OnPropertyChanged
        private int old_hstart;
        /// <summary>
        /// Set around the widget's own HStart corrections so that the nested Changing and Changed
        /// events neither overwrite old_hstart nor re-run the check.
        /// </summary>
        private bool ignore_core_prop_event;

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(XDValueRemapCore), typeof(XDValueRemapWidget), new PropertyMetadata(null, OnPropertyChanged_Core));

        public XDValueRemapWidget()
        {
            InitializeComponent();
        }

        public XDValueRemapCore Core { get { return (XDValueRemapCore)GetValue(CoreProperty); }  set { SetValue(CoreProperty, value); } }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is XDValueRemapWidget)    ((XDValueRemapWidget)d).OnCoreChanged(e);
        }
		/// <summary>
		/// Unsubscribing from the old core first stops a replaced core from driving this widget.
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // remove last event connection for when new value come...
            if (e.OldValue is XDValueRemapCore)
            {
                XDValueRemapCore vcore = (XDValueRemapCore)e.OldValue;
                vcore.PropertyChanging -= OnCorePropertyChanging;
                vcore.PropertyChanged -= OnCorePropertyChanged;
            }

            // connect new header lines
            if (e.NewValue is XDValueRemapCore)
            {
                XDValueRemapCore vcore = (XDValueRemapCore)e.NewValue;
                vcore.PropertyChanging += OnCorePropertyChanging;
                vcore.PropertyChanged += OnCorePropertyChanged;

                // apply values
                TL_OldStart.Text = string.Format("{0}({1}):", Draverio.Common.Properties.Resources.XDValueRemapDialog_OldStart, vcore.GetHoldingType());
                TL_OldCount.Text = string.Format("{0}:", Draverio.Common.Properties.Resources.XDValueRemapDialog_OldCount);
                TL_NewStart.Text = string.Format("{0}({1}):", Draverio.Common.Properties.Resources.XDValueRemapDialog_NewStart, vcore.GetNorrotorType());
                TL_NewCount.Text = string.Format("{0}:", Draverio.Common.Properties.Resources.XDValueRemapDialog_NewCount);

                // The header text is looked up by a resource key built from the base name, for
                // example XDValueRemapDialog_D for base D.
                GB_Main.Header = Draverio.Common.Properties.Resources.ResourceManager.GetString("XDValueRemapDialog_" + vcore.Bas.ToString());
            }
        }

        private void OnCorePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (ignore_core_prop_event) { return; }

            XDValueRemapCore rcore = sender as XDValueRemapCore;
            if (rcore == null)
            {
                return;
            }
            if (e.PropertyName == "HStart")
            {
                old_hstart = rcore.HStart;
            }
        }

        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ignore_core_prop_event) { return; }

            XDValueRemapCore rcore = sender as XDValueRemapCore;
            if (rcore == null)
            {
                return;
            }

            if (e.PropertyName == "HStart")
            {
                /// check if the newer one is valid
                bool clar = false;
                // ValidSpaces is read as flat (start, length) pairs; the new start fits when the
                // whole block from HStart to HStart + HCount lies inside one pair.
                for (int i = 0; i + 1 < rcore.ValidSpaces.Count; i+=2)
                {
                    int sb = rcore.ValidSpaces[i];
                    int sc = rcore.ValidSpaces[i + 1];
                    if (sb <= rcore.HStart && rcore.HStart + rcore.HCount <= sb + sc)
                    {
                        clar = true;
                        break;
                    }
                }
                /// no need to deal with; keep as is...
                if (clar)
                {
                    return;
                }

                /// get a near value if its not avail
                int ar = -1;

                /// guess its old value present...
                if (old_hstart > rcore.HStart)
                {
                    for (int i = rcore.ValidSpaces.Count - 2; i >= 0; i-=2)
                    {
                        int sb = rcore.ValidSpaces[i];
                        int sc = rcore.ValidSpaces[i + 1];
                        if (sb + sc <= rcore.HStart + rcore.HCount)
                        {
                            ar = sb + sc - rcore.HCount;
                            break;
                        }
                    }
                }
                else
                {
                    // Moving up or unchanged: take the first space that starts at or after HStart;
                    // with the same spaces, old 5 and new 20 give 50.
                    for (int i = 0; i + 1 < rcore.ValidSpaces.Count; i += 2)
                    {
                        int sb = rcore.ValidSpaces[i];
                        int sc = rcore.ValidSpaces[i + 1];
                        if (sb >= rcore.HStart)
                        {
                            ar = sb;
                            break;
                        }
                    }
                }

                /// set last fitable value
                if (ar >= 0)
                {
                    // The flag brackets the assignment because setting HStart raises the same
                    // events synchronously.
                    ignore_core_prop_event = true;
                    rcore.HStart = ar;
                    ignore_core_prop_event = false;
                    return;
                }

                /// still use old value
                ignore_core_prop_event = true;
                rcore.HStart = old_hstart;
                ignore_core_prop_event = false;
            }
        }
    }
}
