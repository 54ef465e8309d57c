/*
 * Builds the tooltip text for a counter item: a heading with the call's name, then one line per
 * argument, then a closing note that turns red if any argument is faulty. Update clears the
 * TextBlock's inlines and rebuilds them each time. It runs when Core changes and again when the
 * owning hint calls it.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Draverio.Core.Programs.Ladders.LadExs.HSCSs
{
    /// <summary>
    /// HSCSHintTooltip.xaml の相互作用ロジック
    /// </summary>
    public partial class HSCSHintTooltip : UserControl
    {
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core), typeof(HSCSItem), typeof(HSCSHintTooltip), new PropertyMetadata(null, OnPropertyChanged_Core));
        public HSCSHintTooltip()
        {
            this.InitializeComponent();
        }
        public HSCSItem Core
        {
            get { return (HSCSItem)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HSCSHintTooltip) ((HSCSHintTooltip)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        public void Update()
        {
            HSCSItem d = this.Core;
            bool err = false;
            // Without an item or its Call, the method returns before clearing, so the text built
            // earlier stays in place.
            if (d == null) return;
            if (d.Call == null) return;

            this.TL_Message.Inlines.Clear();
            this.TL_Message.Inlines.Add(string.Format(Draverio.Common.Properties.Resources.Format_ArgumentsWhileHSCSCall_0CallName, d.Call.Name));
            this.TL_Message.Inlines.Add("\n");
            foreach (HSCSItemArg i in d.Args)
            {
                // An argument that lacks its ladder argument or its value is left out of the list
                // but still makes the closing note an error.
                if (i.LadArg == null || i.Val == null)
                {
                    err = true;
                    continue;
                }

                // If the ladder argument has Name A and ShowName B and the value shows C, the line
                // reads A(B)=C. If the value has Error E, it reads A(B)=C(E), with the C(E) part
                // in red.
                StringBuilder b = new StringBuilder();
                b.Append((i.LadArg).Name);
                b.Append("(");
                b.Append((i.LadArg).ShowName);
                b.Append(")=");
                this.TL_Message.Inlines.Add(b.ToString());
                b.Clear();
                b.Append(i.Val.ShowName);
                if (i.Val.Error != null)
                {
                    err = true;
                    b.Append("(");
                    b.Append(i.Val.Error);
                    b.Append(")");
                    this.TL_Message.Inlines.Add(new Run(b.ToString()) { Foreground = Brushes.Red });
                }
                else
                    this.TL_Message.Inlines.Add(b.ToString());
                this.TL_Message.Inlines.Add("\n");
            }
            if (err)
                this.TL_Message.Inlines.Add(new Run(Draverio.Common.Properties.Resources.HSCS_ErrorAndEditArguments) { Foreground = Brushes.Red });
            else
                this.TL_Message.Inlines.Add(Draverio.Common.Properties.Resources.HSCS_OkAndEditArguments);
        }
    }
}
