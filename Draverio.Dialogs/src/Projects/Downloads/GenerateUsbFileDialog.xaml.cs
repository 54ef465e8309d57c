/*
 * Hosts the USB-file generation prompt as an IDialog whose Yes and No buttons raise matching
 * events for the host to handle. While it is visible it keeps a working directory in
 * SavedDirectory, loaded from MC.GS.UsbFileSavedDirectory when the control is shown and written
 * back when it is hidden. The browse button updates that directory from a save picker. The load
 * button updates it from an open picker and hands the chosen file to MC.OpenProject.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Microsoft.Win32;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using static Draverio.Common.App;

namespace Draverio.Dialogs.Projects.Downloads {
    public partial class GenerateUsbFileDialog: UserControl, IDialog {
        public string SavedDirectory {
            get { return (string)GetValue(SavedDirectoryProperty); }
            set { SetValue(SavedDirectoryProperty, value); }
        }
        /// <summary>
        /// Default is empty, which makes the pickers open without a preset folder until a directory
        /// is loaded or chosen.
        /// </summary>
        public static readonly DependencyProperty SavedDirectoryProperty = DependencyProperty.Register("SavedDirectory", typeof(string), typeof(GenerateUsbFileDialog),
            new PropertyMetadata(string.Empty, OnPropertyChanged_SavedDirectory));
        private static void OnPropertyChanged_SavedDirectory(DependencyObject d, DependencyPropertyChangedEventArgs e) { if(d is GenerateUsbFileDialog) (d as GenerateUsbFileDialog).OnSavedDirectoryChanged(e); }
        /// <summary>
        /// Empty virtual hooks like this one let subclasses react to a property change; the static
        /// callback above forwards to it only for instances of this class.
        /// </summary>
        protected virtual void OnSavedDirectoryChanged(DependencyPropertyChangedEventArgs e) { }

        public string FileNameWithoutDirectory {
            get { return (string)GetValue(FileNameWithoutDirectoryProperty); }
            set { SetValue(FileNameWithoutDirectoryProperty, value); }
        }
        /// <summary>
        /// Only the bare file name is stored here; the browse handler joins it with SavedDirectory
        /// to prefill the picker.
        /// </summary>
        public static readonly DependencyProperty FileNameWithoutDirectoryProperty = DependencyProperty.Register("FileNameWithoutDirectory", typeof(string), typeof(GenerateUsbFileDialog),
            new PropertyMetadata("down.bin", OnPropertyChanged_FileNameWithoutDirectory));
        private static void OnPropertyChanged_FileNameWithoutDirectory(DependencyObject d, DependencyPropertyChangedEventArgs e) { if(d is GenerateUsbFileDialog) (d as GenerateUsbFileDialog).OnFileNameWithoutDirectoryChanged(e); }
        protected virtual void OnFileNameWithoutDirectoryChanged(DependencyPropertyChangedEventArgs e) { }

        public bool HasAppBinary {
            get { return (bool)GetValue(HasAppBinaryProperty); }
            set { SetValue(HasAppBinaryProperty, value); }
        }
        public static readonly DependencyProperty HasAppBinaryProperty = DependencyProperty.Register("HasAppBinary", typeof(bool), typeof(GenerateUsbFileDialog),
            new PropertyMetadata(true, OnPropertyChanged_HasAppBinary));
        private static void OnPropertyChanged_HasAppBinary(DependencyObject d, DependencyPropertyChangedEventArgs e) { if(d is GenerateUsbFileDialog) (d as GenerateUsbFileDialog).OnHasAppBinaryChanged(e); }
        protected virtual void OnHasAppBinaryChanged(DependencyPropertyChangedEventArgs e) { }

        public bool NotClearHolding {
            get { return (bool)GetValue(NotClearHoldingProperty); }
            set { SetValue(NotClearHoldingProperty, value); }
        }
        public static readonly DependencyProperty NotClearHoldingProperty = DependencyProperty.Register("NotClearHolding", typeof(bool), typeof(GenerateUsbFileDialog),
            new PropertyMetadata(true, OnPropertyChanged_NotClearHolding));
        private static void OnPropertyChanged_NotClearHolding(DependencyObject d, DependencyPropertyChangedEventArgs e) { if(d is GenerateUsbFileDialog) (d as GenerateUsbFileDialog).OnNotClearHoldingChanged(e); }
        protected virtual void OnNotClearHoldingChanged(DependencyPropertyChangedEventArgs e) { }

        //========================================================

        public GenerateUsbFileDialog() {
            InitializeComponent();
        }

        public object Title { get { return App.LS["Dialog.GenerateUsbFile"]; } }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        
        /// <summary>
        /// Raises with this control as sender rather than the button, so handlers receive the
        /// dialog itself.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e) {
            if(Yes != null) Yes(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e) {
            if(No != null) No(this, e);
        }

        /// <summary>
        /// Only the directory of the chosen path is kept; the file-name part the user types is not
        /// stored back into FileNameWithoutDirectory.
        /// </summary>
        private void BN_Dir_Click(object sender, RoutedEventArgs e) {
            SaveFileDialog dialog = new SaveFileDialog();
            // With an existing SavedDirectory such as D:\out and the default name, the picker is
            // prefilled with D:\out\down.bin.
            if(!string.IsNullOrEmpty(SavedDirectory) && !string.IsNullOrEmpty(FileNameWithoutDirectory) && Directory.Exists(SavedDirectory))
                    dialog.FileName = System.IO.Path.Combine(SavedDirectory, FileNameWithoutDirectory);
            else if(!string.IsNullOrEmpty(FileNameWithoutDirectory)) {
                    dialog.FileName = FileNameWithoutDirectory;
                    // Clearing the directory when it is missing or empty means InitialDirectory
                    // below is null, so the picker uses its own default folder. If the name is
                    // empty, neither branch runs and the directory is passed through unchecked.
                    SavedDirectory = null;
                }
            dialog.InitialDirectory = SavedDirectory;
            dialog.Filter = "Binary File(*.bin)|*.bin";
            // ShowDialog returns a nullable bool, so the comparison with true also treats a null
            // result as cancel, leaving SavedDirectory untouched.
            if(dialog.ShowDialog() == true) SavedDirectory = System.IO.Path.GetDirectoryName(dialog.FileName);
        }

        private void BN_Load_Click(object sender, RoutedEventArgs e) {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = SavedDirectory;
            dialog.Filter = "Binary File(*.bin)|*.bin";
            if(dialog.ShowDialog() == true) {
                string file = dialog.FileName;
                SavedDirectory = System.IO.Path.GetDirectoryName(file);
                // The directory is saved before the project is opened, so it is kept even if
                // opening the file fails.
                MC.OpenProject(file);
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            // Each show reloads the directory from settings, overwriting anything set while
            // hidden, and each hide persists it. Picker choices therefore survive between showings
            // of the dialog.
            if(e.Property == IsVisibleProperty) {
                    if(IsVisible)
                        SavedDirectory = MC.GS.UsbFileSavedDirectory;
                    else
                        MC.GS.UsbFileSavedDirectory = SavedDirectory;
                }
        }
    }
}
