/*
 * A user control that keeps a Data value and a Filename string as bindable properties; their
 * change hooks do nothing. Its one action opens a save-file dialog limited to .csv files and, when
 * the user confirms, writes the chosen path into Filename. Whatever is bound to Filename then sees
 * the new value.
 */
using Draverio.Common.UDVs.Objects;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.GCodes
{
    /// <summary> Filename </summary>
    public partial class UDVThemeFilename : UserControl
    {
        #region Constructor

        public UDVThemeFilename()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties
        
        #region Data

        /// <summary> Register method </summary>
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(IUDVThemeControlData), typeof(UDVThemeFilename),
                new PropertyMetadata(null, OnPropertyChanged_Data));

        /// <summary> Data </summary>
        public IUDVThemeControlData Data
        {
            // Nothing in this control reads Data; it is only exposed for binding.
            get { return (IUDVThemeControlData)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        /// <summary> Property changed from visual dependency method caller </summary>
        private static void OnPropertyChanged_Data(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVThemeFilename)
            {
                var item = d as UDVThemeFilename;
                item.OnDataChanged(e);
            }
        }

        /// <summary> Data property changed method </summary>
        protected void OnDataChanged(DependencyPropertyChangedEventArgs e)
        { }

        #endregion

        #region Filename

        /// <summary> Register method </summary>
        public static readonly DependencyProperty FilenameProperty =
            DependencyProperty.Register("Filename", typeof(string), typeof(UDVThemeFilename),
                new PropertyMetadata(string.Empty, OnPropertyChanged_Filename));

        /// <summary> Filename </summary>
        public string Filename
        {
            // Starts as an empty string and is changed here only by the save dialog.
            get { return (string)GetValue(FilenameProperty); }
            set { SetValue(FilenameProperty, value); }
        }

        /// <summary> Property changed from visual dependency method caller </summary>
        private static void OnPropertyChanged_Filename(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVThemeFilename)
            {
                var item = d as UDVThemeFilename;
                item.OnFilenameChanged(e);
            }
        }

        /// <summary> Filename property changed method </summary>
        protected void OnFilenameChanged(DependencyPropertyChangedEventArgs e)
        { }

        #endregion

        #endregion

        #region Methods

        #region File Dialog
        
        /// <summary>
        /// The dialog only returns a path and does not create or write the file. ShowDialog returns
        /// a nullable bool, so both false and null count as cancel and leave Filename unchanged.
        /// </summary>
        private void OnSaveFileDialogOpen(object sender, RoutedEventArgs e)
        {
            var dialog = new SaveFileDialog();
            // The text before the bar is what the user sees, and the part after it is the pattern
            // that limits the listed files to .csv.
            dialog.Filter = "csv file(*.csv)|*.csv";
            if (dialog.ShowDialog() == true)
            {
                Filename = dialog.FileName;
            }
        }
        
        #endregion
        
        #endregion
    }
}
