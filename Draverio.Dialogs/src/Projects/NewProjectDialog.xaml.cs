/*
 * Collects the settings for a new project in WPF dependency properties and raises Yes or No when
 * the matching button is clicked. Selections cascade: replacing SeriesList selects its first
 * series, which in turn selects that series' first device, and replacing ProgTypeList selects its
 * first program type. Each time the control becomes visible, the program-type list is rebuilt and
 * the series cascade is rerun, so the dialog reopens with the first entries chosen. The path
 * button fills ProjectName and FilePath from a save-file dialog. ProgramTypeItem wraps a program
 * type and supplies its resource text through ToString.
 */
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// NewProjectDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class NewProjectDialog : UserControl, IDialog
    {
        public NewProjectDialog()
        {
            InitializeComponent();
        }

        #region DependencyProperty

        #region SeriesList

        /// <summary>
        /// The callback fires only when a different collection is assigned; adding or removing
        /// items in the current collection does not reset the selection.
        /// </summary>
        public ObservableCollection<IDeviceSeries> SeriesList { get { return (ObservableCollection<IDeviceSeries>)GetValue(SeriesListProperty); } set { SetValue(SeriesListProperty, value); } }

        /// <summary>
        /// The default is an empty collection, so unless a list is assigned the cascade leaves
        /// SelectedSeries and Device null.
        /// </summary>
        public static readonly DependencyProperty SeriesListProperty = DependencyProperty.Register("SeriesList", typeof(ObservableCollection<IDeviceSeries>), typeof(NewProjectDialog), new PropertyMetadata(new ObservableCollection<IDeviceSeries>(), OnPropertyChanged_SeriesList));

        private static void OnPropertyChanged_SeriesList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Forwards to the virtual instance handler, which derived classes can override; the
            // same pattern is used for every property below.
            if (d is NewProjectDialog) ((NewProjectDialog)d).OnSeriesListChanged(e);
        }

        protected virtual void OnSeriesListChanged(DependencyPropertyChangedEventArgs e)
        {
            // Picks the first series, or null for an empty list. If that series is already the
            // current SelectedSeries, WPF sees no value change, so OnSelectedSeriesChanged does
            // not run and Device keeps its current value.
            this.SelectedSeries = this.SeriesList.FirstOrDefault();
        }
        
        #endregion SeriesList

        #region SelectedSeries

        public IDeviceSeries SelectedSeries { get { return (IDeviceSeries)GetValue(SelectedSeriesProperty); } set { SetValue(SelectedSeriesProperty, value); } }

        public static readonly DependencyProperty SelectedSeriesProperty = DependencyProperty.Register("SelectedSeries", typeof(IDeviceSeries), typeof(NewProjectDialog), new PropertyMetadata(null, OnPropertyChanged_SelectedSeries));

        private static void OnPropertyChanged_SelectedSeries(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NewProjectDialog) ((NewProjectDialog)d).OnSelectedSeriesChanged(e);
        }

        protected virtual void OnSelectedSeriesChanged(DependencyPropertyChangedEventArgs e)
        {
            // The null-conditional chain gives a null Device when no series is selected or the
            // series has no device list; otherwise it gives the first device, or null if that list
            // is empty.
            this.Device = this.SelectedSeries?.Devices?.FirstOrDefault();
        }
        
        #endregion SelectedSeries

        #region Device

        /// <summary>
        /// Set by the series cascade but also writable directly; its change handler does nothing.
        /// </summary>
        public IDevice Device { get { return (IDevice)GetValue(DeviceProperty); } set { SetValue(DeviceProperty, value); } }

        public static readonly DependencyProperty DeviceProperty = DependencyProperty.Register("Device", typeof(IDevice), typeof(NewProjectDialog), new PropertyMetadata(null, OnPropertyChanged_Device));

        private static void OnPropertyChanged_Device(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NewProjectDialog) ((NewProjectDialog)d).OnIDeviceChanged(e);
        }

        protected virtual void OnIDeviceChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        
        #endregion Device

        #region ProgTypeList

        public ObservableCollection<ProgramTypeItem> ProgTypeList { get { return (ObservableCollection<ProgramTypeItem>)GetValue(ProgTypeListProperty); } set { SetValue(ProgTypeListProperty, value); } }

        public static readonly DependencyProperty ProgTypeListProperty = DependencyProperty.Register("ProgTypeList", typeof(ObservableCollection<ProgramTypeItem>), typeof(NewProjectDialog), new PropertyMetadata(new ObservableCollection<ProgramTypeItem>(), OnPropertyChanged_ProgTypeList));

        private static void OnPropertyChanged_ProgTypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NewProjectDialog) ((NewProjectDialog)d).OnProgTypeListChanged(e);
        }

        protected virtual void OnProgTypeListChanged(DependencyPropertyChangedEventArgs e)
        {
            // Selects the first program type, or null when the list is null or empty; on each show
            // this yields the Ladder item, because the list built in OnPropertyChanged starts with
            // it.
            this.ProgType = this.ProgTypeList?.FirstOrDefault();
        }
        
        #endregion ProgTypeList

        #region ProgType

        /// <summary>
        /// ProgramTypeItem does not override Equals, so each new item counts as a change even when
        /// it wraps the same type, and ProgType is replaced on every show.
        /// </summary>
        public ProgramTypeItem ProgType { get { return (ProgramTypeItem)GetValue(ProgTypeProperty); } set { SetValue(ProgTypeProperty, value); } }

        public static readonly DependencyProperty ProgTypeProperty = DependencyProperty.Register("ProgType", typeof(ProgramTypeItem), typeof(NewProjectDialog), new PropertyMetadata(null, OnPropertyChanged_ProgType));

        private static void OnPropertyChanged_ProgType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NewProjectDialog) ((NewProjectDialog)d).OnProgTypeChanged(e);
        }

        protected virtual void OnProgTypeChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        
        #endregion ProgType

        #region IsFile

        /// <summary>
        /// IsFile, IsPassword and IsUDV are plain flags whose change handlers are empty, so setting
        /// them runs no code in this class.
        /// </summary>
        public bool IsFile { get { return (bool)GetValue(IsFileProperty); } set { SetValue(IsFileProperty, value); } }

        public static readonly DependencyProperty IsFileProperty = DependencyProperty.Register("IsFile", typeof(bool), typeof(NewProjectDialog), new PropertyMetadata(false, OnPropertyChanged_IsFile));

        private static void OnPropertyChanged_IsFile(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NewProjectDialog) ((NewProjectDialog)d).OnIsFileChanged(e);
        }

        protected virtual void OnIsFileChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        
        #endregion IsFile

        #region IsPassword

        public bool IsPassword { get { return (bool)GetValue(IsPasswordProperty); } set { SetValue(IsPasswordProperty, value); } }

        public static readonly DependencyProperty IsPasswordProperty = DependencyProperty.Register("IsPassword", typeof(bool), typeof(NewProjectDialog), new PropertyMetadata(false, OnPropertyChanged_IsPassword));

        private static void OnPropertyChanged_IsPassword(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NewProjectDialog) ((NewProjectDialog)d).OnIsPasswordChanged(e);
        }

        protected virtual void OnIsPasswordChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        
        #endregion IsPassword

        #region ProjectName

        /// <summary>
        /// Starts empty and is overwritten by BN_Path_Click with the chosen file name stripped of
        /// its extension.
        /// </summary>
        public string ProjectName { get { return (string)GetValue(ProjectNameProperty); } set { SetValue(ProjectNameProperty, value); } }

        public static readonly DependencyProperty ProjectNameProperty = DependencyProperty.Register("ProjectName", typeof(string), typeof(NewProjectDialog), new PropertyMetadata(string.Empty, OnPropertyChanged_ProjectName));

        private static void OnPropertyChanged_ProjectName(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NewProjectDialog) ((NewProjectDialog)d).OnProjectNameChanged(e);
        }

        protected virtual void OnProjectNameChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        
        #endregion ProjectName

        #region FilePath

        /// <summary>
        /// Holds only the directory of the chosen file; the file-name part is kept in ProjectName.
        /// </summary>
        public string FilePath { get { return (string)GetValue(FilePathProperty); } set { SetValue(FilePathProperty, value); } }

        public static readonly DependencyProperty FilePathProperty = DependencyProperty.Register("FilePath", typeof(string), typeof(NewProjectDialog), new PropertyMetadata(string.Empty, OnPropertyChanged_FilePath));

        private static void OnPropertyChanged_FilePath(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NewProjectDialog) ((NewProjectDialog)d).OnFilePathChanged(e);
        }

        protected virtual void OnFilePathChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        
        #endregion FilePath

        #region Password

        /// <summary>
        /// Password and PasswordRetry default to a new MD5String; nothing in this class compares
        /// them or reacts when they change.
        /// </summary>
        public MD5String Password { get { return (MD5String)GetValue(PasswordProperty); } set { SetValue(PasswordProperty, value); } }

        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(MD5String), typeof(NewProjectDialog), new PropertyMetadata(new MD5String(), OnPropertyChanged_Password));

        private static void OnPropertyChanged_Password(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NewProjectDialog) ((NewProjectDialog)d).OnPasswordChanged(e);
        }

        protected virtual void OnPasswordChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        
        #endregion Password

        #region PasswordRetry

        public MD5String PasswordRetry { get { return (MD5String)GetValue(PasswordRetryProperty); } set { SetValue(PasswordRetryProperty, value); } }

        public static readonly DependencyProperty PasswordRetryProperty = DependencyProperty.Register("PasswordRetry", typeof(MD5String), typeof(NewProjectDialog), new PropertyMetadata(new MD5String(), OnPropertyChanged_PasswordRetry));

        private static void OnPropertyChanged_PasswordRetry(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NewProjectDialog) ((NewProjectDialog)d).OnPasswordRetryChanged(e);
        }

        protected virtual void OnPasswordRetryChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        
        #endregion PasswordRetry

        #region IsUDV

        public bool IsUDV { get { return (bool)GetValue(IsUDVProperty); } set { SetValue(IsUDVProperty, value); } }

        public static readonly DependencyProperty IsUDVProperty = DependencyProperty.Register("IsUDV", typeof(bool), typeof(NewProjectDialog), new PropertyMetadata(false, OnPropertyChanged_IsUDV));

        private static void OnPropertyChanged_IsUDV(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NewProjectDialog) ((NewProjectDialog)d).OnIsUDVChanged(e);
        }

        protected virtual void OnIsUDVChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        
        #endregion IsUDV

        #endregion DependencyProperty

        #region IDialog メンバー

        /// <summary>
        /// Title for the IDialog host, looked up in App.LS under the key Dialog.New.
        /// </summary>
        public object Title { get { return App.LS["Dialog.New"]; } }

        #endregion

        /// <summary>
        /// Yes and No are raised with this control as sender and the button's event args; nothing
        /// is validated before Yes is raised.
        /// </summary>
        public event RoutedEventHandler Yes;

        public event RoutedEventHandler No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }

        private void BN_Path_Click(object sender, RoutedEventArgs e)
        {
            var Dialog = new SaveFileDialog();
            // The filter shows only .sr3 files, with the label text taken from the shared
            // resources.
            Dialog.Filter = $"{Draverio.Common.Properties.Resources.OpenDialog_ProjectFile}|*.sr3";
            // ShowDialog returns bool?, so comparing with true treats both false and null as a
            // cancel; on cancel neither property changes.
            if (Dialog.ShowDialog() == true)
            {
                // Splits the chosen path into two properties: for example, D:\plc\pump.sr3 gives
                // ProjectName pump and FilePath D:\plc.
                string path = Dialog.FileName;
                this.ProjectName = Path.GetFileNameWithoutExtension(path);
                this.FilePath = Path.GetDirectoryName(path);
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The base call keeps WPF's normal change handling; the block below reacts only when
            // IsVisible turns true, that is when the control is shown, not when it is hidden.
            base.OnPropertyChanged(e);

            if (e.Property == UserControl.IsVisibleProperty && IsVisible)
            {
                // A fresh collection is needed for the ProgTypeList callback to fire. Only four
                // types are offered, even though ProgramTypeItem also has a label for CodeSys.
                ProgTypeList = new ObservableCollection<ProgramTypeItem>
                {
                    new ProgramTypeItem(Enum_ProgramType.Ladder)
                    , new ProgramTypeItem(Enum_ProgramType.Stl)
                    , new ProgramTypeItem(Enum_ProgramType.Fbd)
                    , new ProgramTypeItem(Enum_ProgramType.Sfc)
                };

                // The series handler ignores its argument, so default args are enough to rerun the
                // first-series selection against the current SeriesList.
                OnSeriesListChanged(default(DependencyPropertyChangedEventArgs));
            }
        }
    }

    /// <summary>
    /// Holds one program type fixed at construction and maps it to its resource text for display.
    /// </summary>
    public class ProgramTypeItem
    {
        private Enum_ProgramType e;

        public ProgramTypeItem(Enum_ProgramType _e)
        {
            e = _e;
        }

        public override string ToString()
        {
            // Each listed type returns its own resource string; any other value falls back to
            // object.ToString, which yields the class's full type name.
            switch (e)
            {
                case Enum_ProgramType.Ladder:
                    return Draverio.Common.Properties.Resources.NewDialog_Lad;
                case Enum_ProgramType.Stl:
                    return Draverio.Common.Properties.Resources.NewDialog_Stl;
                case Enum_ProgramType.Fbd:
                    return Draverio.Common.Properties.Resources.NewDialog_Fbd;
                case Enum_ProgramType.Sfc:
                    return Draverio.Common.Properties.Resources.NewDialog_Sfc;
                case Enum_ProgramType.CodeSys:
                    return Draverio.Common.Properties.Resources.NewDialog_CodeSys;
                default:
                    return base.ToString();
            }
        }

        /// <summary>
        /// Returns the type passed to the constructor.
        /// </summary>
        public Enum_ProgramType E { get { return e; } }
    }
}
