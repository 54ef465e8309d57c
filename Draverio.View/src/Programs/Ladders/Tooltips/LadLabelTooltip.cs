using System;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;

namespace Draverio.View.Programs.Ladders.Tooltips
{
    /// <summary>
    /// LadLabelTooltip.xaml 的交互逻辑
    /// </summary>
    public partial class LadLabelTooltip : UserControl
    {
        public LadLabelTooltip()
        {
            InitializeComponent();
        }

        public ILadVal Val
        {
            get { return (ILadVal)GetValue(ValProperty); }
            set { SetValue(ValProperty, value); }
        }
        public static readonly DependencyProperty ValProperty =
            DependencyProperty.Register("Val", typeof(ILadVal), typeof(LadLabelTooltip),
            new PropertyMetadata(null,new PropertyChangedCallback(OnPropertyChanged_Val)));
        private static void OnPropertyChanged_Val(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is LadLabelTooltip)
                ((LadLabelTooltip)d).OnValChanged(e);
        }
        /// <summary>
        /// Left empty, so a new Val does not rebuild the text lines; Update has to be called after
        /// setting it.
        /// </summary>
        protected void OnValChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public void Update()
        {
            ILadVal val = Val;
            // With no value the method returns at once, and every line keeps the text and
            // visibility from the previous call.
            if (val == null) return;
            IValError ve = val?.Error;
            IValStore vs = val?.Store;
            IValInfo vi = vs?.Parent;
            string sv = vs?.ShowValue;
            string mes = null;
            if (val.Type?.Ex == Enum_ILadValTypeEx.ShowAsString)
                if (val.IsConstString && !string.IsNullOrEmpty(sv))
                    if (sv.StartsWith("DNS:"))
                    {
                        // Only the header and the Address line stay visible, and the address shows
                        // the raw string rather than a store address.
                        TL_First.Text = Draverio.Common.Properties.Resources.LadLabelTooltip_DNS;
                        TL_Argument.Visibility = Visibility.Collapsed;
                        TL_Label.Visibility = Visibility.Collapsed;
                        TL_Address.Visibility = Visibility.Visible;
                        TL_Comment.Visibility = Visibility.Collapsed;
                        TL_Error.Visibility = Visibility.Collapsed;
                        TL_Value.Visibility = Visibility.Collapsed;
                        TL_Message.Visibility = Visibility.Collapsed;
                        TL_Address.Text = $"{Draverio.Common.Properties.Resources.LadLabelTooltip_Address}: {sv}";
                        return;
                    }
                    else if (sv.StartsWith("\"www.", StringComparison.CurrentCultureIgnoreCase) ||
                        sv.StartsWith("www.", StringComparison.CurrentCultureIgnoreCase))
                    {
                        TL_First.Text = Draverio.Common.Properties.Resources.LadLabelTooltip_WWW;
                        TL_Argument.Visibility = Visibility.Collapsed;
                        TL_Label.Visibility = Visibility.Collapsed;
                        TL_Address.Visibility = Visibility.Visible;
                        TL_Comment.Visibility = Visibility.Collapsed;
                        TL_Error.Visibility = Visibility.Collapsed;
                        TL_Value.Visibility = Visibility.Collapsed;
                        TL_Message.Visibility = Visibility.Collapsed;
                        TL_Address.Text = $"{Draverio.Common.Properties.Resources.LadLabelTooltip_Address}: {sv}";
                        return;
                    }
            // String constants take their display text from LadViewString.Instances, wrapped
            // in quotes. For example, text abc shows as "abc". Any other code using that shared
            // dictionary must lock on it in the same way.
            if (val?.Type?.Ex == Enum_ILadValTypeEx.ShowAsString)
            {
                LadViewString lvs = null;
                lock (LadViewString.Instances)
                    LadViewString.Instances.TryGetValue(val, out lvs);
                if (lvs != null)
                {
                    sv = $"\"{lvs.Text}\"";
                }
            }
            // This check runs after the string lookup, so for an undetermined local value the
            // unknown-value text replaces any quoted text. Argument values get a hint on how to
            // solve it; other locals get a message that the value cannot be read.
            if (vs?.Parent is ILadLocalVal lv && !lv.IsValueDetermined)
            {
                sv = Draverio.Common.Properties.Resources.UnknownValue;
                if (vs.Parent is ILadArgVal)
                    mes = Draverio.Common.Properties.Resources.HowToSolveUnknownValue;
                else
                    mes = Draverio.Common.Properties.Resources.CannotGetLocalVariableValue;
            }
            // An FBD input bound by a wire has no text: its Empty error is hidden. Other error kinds still show.
            IFbdVal fv = val?.FbdVal;
            if (fv?.Type?.E == Enum_IFbdValType.In)
                if (ve?.E == Enum_IValError.Empty)
                    ve = null;
            // Header priority: a constant store reads as Value and any other store as Label. With
            // no store, an error reads as Error, and nothing at all falls back to Label.
            if (vs != null && vs.IsConst)
                TL_First.Text = Draverio.Common.Properties.Resources.LadLabelTooltip_Value;
            else if (vs != null)
                TL_First.Text = Draverio.Common.Properties.Resources.LadLabelTooltip_Label;
            else if (ve != null)
                TL_First.Text = Draverio.Common.Properties.Resources.LadLabelTooltip_Error;
            else
                TL_First.Text = Draverio.Common.Properties.Resources.LadLabelTooltip_Label;
            TL_Argument.Visibility = val != null ? Visibility.Visible : Visibility.Collapsed;
            // Label and Comment lines are hidden when the store's parent info is missing or its
            // text is null or empty.
            TL_Label.Visibility = string.IsNullOrEmpty(vi?.Label) ? Visibility.Collapsed : Visibility.Visible;
            TL_Address.Visibility = vs == null ? Visibility.Collapsed : Visibility.Visible;
            TL_Comment.Visibility = string.IsNullOrEmpty(vi?.Comment) ? Visibility.Collapsed : Visibility.Visible;
            TL_Error.Visibility = ve == null ? Visibility.Collapsed : Visibility.Visible;
            // The Value line depends only on the program status, not on this value. It is shown
            // while App.MC.Pro reports Run and hidden otherwise, including when App.MC or Pro is
            // null.
            TL_Value.Visibility = App.MC?.Pro?.Status == Enum_LadStatus.Run ? Visibility.Visible : Visibility.Collapsed;
            TL_Message.Visibility = string.IsNullOrEmpty(mes) ? Visibility.Collapsed : Visibility.Visible;

            // Texts are filled even for hidden lines; a null part interpolates as empty, leaving
            // the label followed by a colon.
            TL_Argument.Text = $"{Draverio.Common.Properties.Resources.LadLabelTooltip_Argument}: {val?.Type?.FullName}";
            TL_Label.Text = $"{Draverio.Common.Properties.Resources.LadLabelTooltip_Label}: {vi?.Label}";
            TL_Address.Text = $"{Draverio.Common.Properties.Resources.LadLabelTooltip_Address}: {vs?.Address}";
            TL_Comment.Text = $"{Draverio.Common.Properties.Resources.LadLabelTooltip_Comment}: {vi?.Comment}";
            TL_Error.Text = $"{Draverio.Common.Properties.Resources.LadLabelTooltip_Error}: {ve?.Message}";
            TL_Value.Text = $"{Draverio.Common.Properties.Resources.LadLabelTooltip_Value}: {sv}";
            TL_Message.Text = mes;
        }
    }
}
