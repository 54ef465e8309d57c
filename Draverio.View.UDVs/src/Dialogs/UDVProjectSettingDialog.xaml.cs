/*
 * Edits a project's name, comment, icon and display mode. Setting Core copies its values into
 * local dependency properties, and only Apply writes them back, so closing without Apply leaves
 * the project untouched. The display mode is offered as UDVShowStatusItem wrappers around the
 * enum, whose ToString gives localized text. The constructor fills the mode list, which selects
 * its first entry. Assigning Core then replaces that choice with the entry whose enum matches the
 * project. The icon button loads an image file into ProjectIcon, and Yes/No re-raise the button
 * clicks.
 */
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.UDVs;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using Dialog = Draverio.Common.Properties.Resources;

namespace Draverio.View.UDVs.Dialogs
{
    /// <summary>
    /// UDVProjectSettingDialog.xaml 的交互逻辑
    /// </summary>
    public partial class UDVProjectSettingDialog : UserControl, IDialog
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register
            ("Core", typeof(IUDVProject), typeof(UDVProjectSettingDialog)
            , new PropertyMetadata(null, OnPropertyChanged_Core));
        public static readonly DependencyProperty ProjectNameProperty = DependencyProperty.Register
            ("ProjectName", typeof(string), typeof(UDVProjectSettingDialog)
            , new PropertyMetadata(string.Empty, OnPropertyChanged_ProjectName));
        public static readonly DependencyProperty ProjectCommentProperty = DependencyProperty.Register
            ("ProjectComment", typeof(string), typeof(UDVProjectSettingDialog)
            , new PropertyMetadata(string.Empty, OnPropertyChanged_ProjectComment));
        public static readonly DependencyProperty ProjectIconProperty = DependencyProperty.Register
            ("ProjectIcon", typeof(BitmapSource), typeof(UDVProjectSettingDialog)
            , new PropertyMetadata(null, OnPropertyChanged_ProjectIcon));
        /// <summary>
        /// The default list object is created once and shared as the default of every instance. The
        /// constructor assigns each dialog its own list.
        /// </summary>
        public static readonly DependencyProperty ShowStatusListProperty = DependencyProperty.Register
            ("ShowStatusList", typeof(IList<UDVShowStatusItem>), typeof(UDVProjectSettingDialog)
            , new PropertyMetadata(new List<UDVShowStatusItem>(), OnPropertyChanged_ShowStatusList));
        public static readonly DependencyProperty ShowStatusProperty = DependencyProperty.Register
            ("ShowStatus", typeof(UDVShowStatusItem), typeof(UDVProjectSettingDialog)
            , new PropertyMetadata(null, OnPropertyChanged_ShowStatus));

        /// <summary>
        /// ShowStatusList is set after InitializeComponent. The assignment fires
        /// OnShowStatusListChanged, which preselects the first item (Local).
        /// </summary>
        public UDVProjectSettingDialog()
        {
            InitializeComponent();
            ShowStatusList = new List<UDVShowStatusItem>()
            {
                new UDVShowStatusItem(Enum_UDVShowStatus.Local),
                new UDVShowStatusItem(Enum_UDVShowStatus.FullScreen)
            };
        }

        public object Title => App.LS["UDV.Dialogs.Project"];

        public IUDVProject Core
        {
            get => (IUDVProject)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVProjectSettingDialog obj) obj.OnCoreChanged(e);
        }
        /// <summary>
        /// A null Core is ignored, so setting Core back to null keeps the values last copied in.
        /// </summary>
        private void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if(Core != null)
            {
                ProjectName = Core.Name;
                ProjectComment = Core.Comment;
                ProjectIcon = Core.Icon;
                // The lookup compares enum values. If Core.ShowStatus matches no list entry,
                // FirstOrDefault yields null and nothing is selected.
                ShowStatus = ShowStatusList.FirstOrDefault((_showstatus) => _showstatus.E == Core.ShowStatus);
            }
        }

        public string ProjectName
        {
            get => (string)GetValue(ProjectNameProperty);
            set => SetValue(ProjectNameProperty, value);
        }
        private static void OnPropertyChanged_ProjectName(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVProjectSettingDialog obj) obj.OnProjectNameChanged(e);
        }
        private void OnProjectNameChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public string ProjectComment
        {
            get => (string)GetValue(ProjectCommentProperty);
            set => SetValue(ProjectCommentProperty, value);
        }
        private static void OnPropertyChanged_ProjectComment(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVProjectSettingDialog obj) obj.OnProjectCommentChanged(e);
        }
        private void OnProjectCommentChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public BitmapSource ProjectIcon
        {
            get => (BitmapSource)GetValue(ProjectIconProperty);
            set => SetValue(ProjectIconProperty, value);
        }
        private static void OnPropertyChanged_ProjectIcon(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVProjectSettingDialog obj) obj.OnProjectIconChanged(e);
        }
        private void OnProjectIconChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public IList<UDVShowStatusItem> ShowStatusList
        {
            get => (IList<UDVShowStatusItem>)GetValue(ShowStatusListProperty);
            // Only this class or a subclass can replace the list. Each replacement runs
            // OnShowStatusListChanged and resets the selection.
            protected set => SetValue(ShowStatusListProperty, value);
        }
        private static void OnPropertyChanged_ShowStatusList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVProjectSettingDialog obj) obj.OnShowStatusListChanged(e);
        }
        /// <summary>
        /// For the constructor's list this selects the Local wrapper. An empty list gives null.
        /// </summary>
        private void OnShowStatusListChanged(DependencyPropertyChangedEventArgs e)
        {
            ShowStatus = ShowStatusList.FirstOrDefault();
        }

        public UDVShowStatusItem ShowStatus
        {
            get => (UDVShowStatusItem)GetValue(ShowStatusProperty);
            set => SetValue(ShowStatusProperty, value);
        }
        private static void OnPropertyChanged_ShowStatus(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVProjectSettingDialog obj) obj.OnShowStatusChanged(e);
        }
        private void OnShowStatusChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Nothing reaches the project before this call, and a null Core makes it a no-op. Name,
        /// comment and icon are copied as they are, including null or empty values.
        /// </summary>
        public void Apply()
        {
            if(Core != null)
            {
                Core.Name = ProjectName;
                Core.Comment = ProjectComment;
                Core.Icon = ProjectIcon;
                // Only the enum inside the selected wrapper is stored, not the wrapper.
                Core.ShowStatus = ShowStatus.E;
            }
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        private void BN_IconFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            // The format gives the resource label followed by the extensions. For a label "Images"
            // it yields "Images|*.gif;*.ico;*.jpe*;*.jpg;*.png;*.tif;*.bmp;*.wmp", and "jpe*"
            // matches any extension starting with jpe.
            ofd.Filter = string.Format
                ("{0}|*.{1};*.{2};*.{3};*.{4};*.{5};*.{6};*.{7};*.{8}"
                , Dialog.MC_Image_File
                ,"gif","ico","jpe*","jpg","png","tif","bmp","wmp");
            // ShowDialog returns bool?, so both false and null count as cancel and leave
            // ProjectIcon unchanged.
            if (ofd.ShowDialog() != true) return;

            // BitmapFrame.Create decodes the stream of the chosen file into a bitmap frame.
            ProjectIcon = BitmapFrame.Create(ofd.OpenFile());
        }
    }

    /// <summary>
    /// Wraps one display-mode enum value; the field is set only in the constructor. ToString
    /// supplies the display text from App.LS, and E gives the raw value that Apply stores.
    /// </summary>
    public class UDVShowStatusItem
    {
        private Enum_UDVShowStatus e;

        public UDVShowStatusItem(Enum_UDVShowStatus _e)
        {
            e = _e;
        }

        public Enum_UDVShowStatus E
        {
            get => e;
        }

        public override string ToString()
        {
            // The key is built from the enum name, for example "UDV.ShowStatus.Local". A lookup
            // that returns null gives null text.
            return App.LS["UDV.ShowStatus." + e.ToString()]?.ToString();
        }
    }
}
