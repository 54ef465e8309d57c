/*
 * Shows an export dialog that builds one filename row per control data item whenever Media is set,
 * but only when the media is an IUDVThemeMedia. Each row starts with the item's last export
 * filename, and GetUDVDataExportInfos reads the rows back as (data, filename) pairs. The Yes and
 * No buttons only re-raise their clicks as events, so the host decides what confirming or
 * cancelling does.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.Dialogs.GCodes
{
    /// <summary>
    /// GMediaExportDialog.xaml 的交互逻辑
    /// </summary>
    public partial class GMediaExportDialog : UserControl, IDialog
    {
        /// <summary>
        /// Registered with a null default and a change callback, so the rows are rebuilt only when
        /// a different media value is assigned.
        /// </summary>
        public static readonly DependencyProperty MediaProperty = DependencyProperty.Register
            ("Media", typeof(IGExecutionMedia), typeof(GMediaExportDialog), new PropertyMetadata(null, OnPropertyChanged_Media));
        
        public GMediaExportDialog()
        {
            InitializeComponent();
        }

        public IGExecutionMedia Media
        {
            get { return (IGExecutionMedia)GetValue(MediaProperty); }
            set { SetValue(MediaProperty, value); }
        }
        /// <summary>
        /// The callback is static, as WPF requires, so it checks the owner type and hands off to
        /// the instance method.
        /// </summary>
        private static void OnPropertyChanged_Media(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GMediaExportDialog)
            {
                ((GMediaExportDialog)d).OnMediaChanged(e);
            }
        }
        protected void OnMediaChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null media or any media that is not theme media falls to the else branch and hides
            // the panel.
            if (Media is IUDVThemeMedia)
            {
                // The local variable hides the property, so this.Media is needed to read the
                // dependency property value.
                IUDVThemeMedia Media = (IUDVThemeMedia)this.Media;
                // Clearing first keeps rows from an earlier media from adding up with the new
                // ones.
                SP_UDVTheme.Children.Clear();
                foreach (IUDVThemeControlData Dat in Media.ControlDatas)
                {
                    UDVThemeFilename Fil = new UDVThemeFilename();
                    Fil.Data = Dat;
                    Fil.Filename = Dat.LastExportFilename;
                    SP_UDVTheme.Children.Add(Fil);
                }
                SP_UDVTheme.Visibility = Visibility.Visible;
            }
            else
            {
                SP_UDVTheme.Visibility = Visibility.Collapsed;
            }
        }
        public IList<Tuple<IUDVThemeControlData, String>> GetUDVDataExportInfos()
        {
            List<Tuple<IUDVThemeControlData, String>> Lst = new List<Tuple<IUDVThemeControlData, string>>();
            // The foreach casts every panel child to UDVThemeFilename, so the pairs come back in
            // ControlDatas order with any filenames the user edited.
            foreach (UDVThemeFilename UDV in SP_UDVTheme.Children)
            {
                Lst.Add(Tuple.Create<IUDVThemeControlData, String>(UDV.Data, UDV.Filename));
            }
            return Lst;
        }
        public object Title { get { return App.LS["Dialog.GCode.Media.Export"]; } }
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber the click does nothing, and handlers get the dialog as sender
            // rather than the button.
            if (Yes != null)
            {
                Yes(this, e);
            }
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            if (No != null)
            {
                No(this, e);
            }
        }
    }
}
