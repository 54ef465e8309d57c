/*
 * A dialog that manages the PLS block images of a project. The user can import one DXF file into
 * the project, delete the selected grid rows after confirming, and either confirm or choose one
 * image to edit. Ensure and Edit both raise Yes. They differ only in EditingImage, which is null
 * after Ensure and holds the selected image after Edit, so whoever handles Yes can tell the two
 * apart. IsPlsBlockChanged is cleared whenever Project is replaced. Grid column edits set it.
 */
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Properties;
using Draverio.Common.Programs.PlsBlocks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.Dialogs.Projects.PlsBlocks
{
    /// <summary>
    /// PlsBlockDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PlsBlockDialog : UserControl, Common.Dialogs.IDialog
    {
        public PlsBlockDialog()
        {
            InitializeComponent();
        }
        #region 依赖属性
        public static readonly DependencyProperty ProjectProperty = DependencyProperty.Register(nameof(Project), typeof(IProject), typeof(PlsBlockDialog),
                                                                                                new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Project)));
        /// <summary>
        /// This property has no change callback. Only the Ensure and Edit handlers assign it.
        /// </summary>
        public static readonly DependencyProperty EditingImageProperty = DependencyProperty.Register(nameof(EditingImage), typeof(IPlsBlockImage), typeof(PlsBlockDialog),
                                                                                                     new PropertyMetadata(null));
        /// <summary>
        /// This flag starts false and records whether a grid value was edited for the current
        /// project.
        /// </summary>
        public static readonly DependencyProperty IsPlsBlockChangedProperty = DependencyProperty.Register(nameof(IsPlsBlockChanged), typeof(bool), typeof(PlsBlockDialog),
                                                                                                          new PropertyMetadata(false));
        #endregion
        #region 依赖属性的包装器
        public IProject Project
        {
            get { return (IProject)GetValue(ProjectProperty); }
            set { SetValue(ProjectProperty, value); }
        }
        private static void OnPropertyChanged_Project(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PlsBlockDialog plsblockdialog)
                plsblockdialog.OnProjectChanged(e);
        }
        protected virtual void OnProjectChanged(DependencyPropertyChangedEventArgs e)
        {
            // A newly assigned project always starts as unchanged, even if the previous project
            // had edits.
            IsPlsBlockChanged = false;
        }
        public IPlsBlockImage EditingImage
        {
            get { return (IPlsBlockImage)GetValue(EditingImageProperty); }
            set { SetValue(EditingImageProperty, value); }
        }
        public bool IsPlsBlockChanged
        {
            get { return (bool)GetValue(IsPlsBlockChangedProperty); }
            set { SetValue(IsPlsBlockChangedProperty, value); }
        }
        #endregion
        object Common.Dialogs.IDialog.Title => App.LS["Dialog.PlsBlock"];
        public event RoutedEventHandler Yes, No;
        private void BN_Import_Click(object _sender, RoutedEventArgs _e)
        {
            // The filter has the form "description|*.dxf" and allows only one file to be picked.
            var dlg = new OpenFileDialog()
            {
                Filter = string.Format("{0}|*.{1}", Common.Properties.Resources.OpenDialog_DxfFile, "dxf"),
                Multiselect = false,
            };
            var b = dlg.ShowDialog();
            // ShowDialog returns a nullable bool. Only true means a file was chosen; cancelling
            // gives false or null and the method ends without importing.
            if (b == true)
            {
                try
                {
                    // Any exception from the import is shown to the user as an error message, and
                    // the dialog stays open.
                    Project.AddPbk(dlg.FileName);
                }
                catch (Exception ex)
                {
                    App.MW.ShowUnder(ex.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                }
            }
        }
        private void BN_Delete_Click(object _sender, RoutedEventArgs _e)
        {
            // An empty but non-null selection still goes on to the confirmation prompt. The loop
            // then finds nothing to remove.
            if (DG_Images.SelectedItems == null)
                return;
            if (App.MW.ShowYesNo(Common.Properties.Resources.Message_ShallWeDeletePlsBlock) != Common.MessageBoxs.Enum_MessageBoxResult.Yes)
                return;
            // The selected items are copied into a new list before removal. This way, removals
            // that update the grid's selection cannot change the sequence being looped over. Rows
            // that are not images are skipped.
            foreach (var item in new List<IPlsBlockImage>(from _item in DG_Images.SelectedItems.Cast<object>()
                                                          where _item is IPlsBlockImage
                                                          select _item as IPlsBlockImage))
            {
                Project.RemovePbk(item);
            }
        }
        private void BN_Ensure_Click(object _sender, RoutedEventArgs _e)
        {
            // A null EditingImage marks a plain confirmation rather than a request to edit.
            EditingImage = null;
            Yes?.Invoke(this, _e);
        }
        private void BN_Edit_Click(object _sender, RoutedEventArgs _e)
        {
            // This takes the first selected image, or null if none is selected. Yes is raised
            // either way.
            EditingImage = DG_Images.SelectedItems?.FirstOrDefault(_item => _item is IPlsBlockImage) as IPlsBlockImage;
            Yes?.Invoke(this, _e);
        }
        private void BN_Help_Click(object sender, RoutedEventArgs e)
        {
        }

        private void MDataGridColumn_ValueChanged(object _sender, Common.UI.DataGrids.MDataGridControlGroupEventArgs<DependencyPropertyChangedEventArgs> _e)
        {
            // Changes whose old value is null are ignored, such as a cell getting its first value.
            // After the first real edit, the flag stays true until Project is replaced.
            if (_e.InternalEvent.OldValue == null) return;
            if (IsPlsBlockChanged) return;
            IsPlsBlockChanged = true;
        }
    }
}
