/*
 * Provides the WPF views for editing a CAN parameter model: a dialog that holds the model, a view
 * that splits the model's parameters into two lists and tracks the selected parameter and
 * sub-parameter, and converters that show indices as hex. In CANODView, setting Core rebuilds
 * CommList and ManuList and clears CurNode. A change of CurNode rebuilds SubList, and a change of
 * SubList selects its first entry as CurSubNode, so each selection step resets the step below it.
 * Selection or focus in either grid feeds CurNode. The print button serializes the model,
 * generates C sources, compiles them with tcc, runs the program on the saved data and offers the
 * resulting text file for saving.
 */
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.CAN;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Controls = System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Params.CAN
{
    /// <summary>
    /// CANDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CANDialog : UserControl, IDialogWithMaximumState
    {
        public CANDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Registered without metadata, so assigning Core raises no change callback in this class;
        /// the dialog only carries the model.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(ICANModel), typeof(CANDialog));
        public ICANModel Core
        {
            get => (ICANModel)this.GetValue(CANDialog.CoreProperty);
            set => this.SetValue(CANDialog.CoreProperty, value);
        }
        
        /// <summary>
        /// Resolved from the shared resources on every read, so it follows the resource culture at
        /// the time it is read.
        /// </summary>
        public object Title => Common.Properties.Resources.CANConfig;
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
    }
    /// <summary>
    /// CANODView.xaml 的交互逻辑
    /// </summary>
    public partial class CANODView : UserControl
    {
        public CANODView()
        {
            this.InitializeComponent();
        }

        #region Core
        /// <summary>
        /// Registered with a change callback, so a new model immediately repopulates both parameter
        /// lists.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(ICANModel), typeof(CANODView), new PropertyMetadata(null, CANODView.OnPropertyChanged_Core));
        public ICANModel Core
        {
            get => (ICANModel)this.GetValue(CANODView.CoreProperty);
            set => this.SetValue(CANODView.CoreProperty, value);
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CANODView view)
                view.OnCoreChanged(e);
        }
        /// <summary>
        /// Builds fresh lists on every Core change and skips null entries. A parameter with Index
        /// below 0x2000 goes to CommList, any other to ManuList: Index 0x1018 lands in CommList,
        /// and 0x2000 in ManuList. A null Core yields two empty lists rather than null ones.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            var comms = new System.Collections.Generic.List<ICANParam>();
            var manus = new System.Collections.Generic.List<ICANParam>();
            if (this.Core != null)
                for (int i = 0; i < this.Core.Count; i++)
                {
                    var param = this.Core[i];
                    if (param == null)
                        continue;
                    if (param.Index < 0x2000)
                        comms.Add(param);
                    else
                        manus.Add(param);
                }
            // CurNode is cleared before the lists are replaced, so the sub-list and sub-selection
            // never point into the previous model. The callback fires only if CurNode was not
            // already null, because dependency-property callbacks run only on a real change of
            // value.
            this.CurNode = null;
            this.CommList = comms;
            this.ManuList = manus;
        }
        #endregion

        #region CommList
        /// <summary>
        /// The change hook is empty; it is a virtual extension point for derived views.
        /// </summary>
        public static readonly DependencyProperty CommListProperty = DependencyProperty.Register("CommList", typeof(System.Collections.Generic.IList<ICANParam>), typeof(CANODView), new PropertyMetadata(null, CANODView.OnPropertyChanged_CommList));
        public System.Collections.Generic.IList<ICANParam> CommList
        {
            get => (System.Collections.Generic.IList<ICANParam>)this.GetValue(CANODView.CommListProperty);
            set => this.SetValue(CANODView.CommListProperty, value);
        }
        private static void OnPropertyChanged_CommList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CANODView view)
                view.OnCommListChanged(e);
        }
        protected virtual void OnCommListChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region ManuList
        public static readonly DependencyProperty ManuListProperty = DependencyProperty.Register("ManuList", typeof(System.Collections.Generic.IList<ICANParam>), typeof(CANODView), new PropertyMetadata(null, CANODView.OnPropertyChanged_ManuList));
        public System.Collections.Generic.IList<ICANParam> ManuList
        {
            get => (System.Collections.Generic.IList<ICANParam>)this.GetValue(CANODView.ManuListProperty);
            set => this.SetValue(CANODView.ManuListProperty, value);
        }
        private static void OnPropertyChanged_ManuList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CANODView view)
                view.OnManuListChanged(e);
        }
        protected virtual void OnManuListChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        
        #region CurNode
        public static readonly DependencyProperty CurNodeProperty = DependencyProperty.Register("CurNode", typeof(ICANParam), typeof(CANODView), new PropertyMetadata(null, CANODView.OnPropertyChanged_CurNode));
        public ICANParam CurNode
        {
            get => (ICANParam)this.GetValue(CANODView.CurNodeProperty);
            set => this.SetValue(CANODView.CurNodeProperty, value);
        }
        private static void OnPropertyChanged_CurNode(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CANODView view)
                view.OnCurNodeChanged(e);
        }
        /// <summary>
        /// A selected parameter is wrapped in QListFace, which serves as the sub-parameter list. A
        /// null selection gives an empty List instead of null, so bindings to SubList always have a
        /// collection.
        /// </summary>
        protected virtual void OnCurNodeChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.CurNode != null)
                this.SubList = new Common.Collection.QListFace<ICANSubParam>(this.CurNode);
            else
                this.SubList = new System.Collections.Generic.List<ICANSubParam>();
        }
        #endregion

        #region SubList
        public static readonly DependencyProperty SubListProperty = DependencyProperty.Register("SubList", typeof(System.Collections.Generic.IList<ICANSubParam>), typeof(CANODView), new PropertyMetadata(null, CANODView.OnPropertyChanged_SubList));
        public System.Collections.Generic.IList<ICANSubParam> SubList
        {
            get => (System.Collections.Generic.IList<ICANSubParam>)this.GetValue(CANODView.SubListProperty);
            set => this.SetValue(CANODView.SubListProperty, value);
        }
        private static void OnPropertyChanged_SubList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CANODView view)
                view.OnSubListChanged(e);
        }
        /// <summary>
        /// Picks the first sub-parameter, or null when SubList is empty or null, so the detail side
        /// always shows the head of the newly selected parameter.
        /// </summary>
        protected virtual void OnSubListChanged(DependencyPropertyChangedEventArgs e)
        {
            this.CurSubNode = this.SubList?.FirstOrDefault();
        }
        #endregion

        #region CurSubNode
        public static readonly DependencyProperty CurSubNodeProperty = DependencyProperty.Register("CurSubNode", typeof(ICANSubParam), typeof(CANODView), new PropertyMetadata(null, CANODView.OnPropertyChanged_CurSubNode));
        public ICANSubParam CurSubNode
        {
            get => (ICANSubParam)this.GetValue(CANODView.CurSubNodeProperty);
            set => this.SetValue(CANODView.CurSubNodeProperty, value);
        }
        private static void OnPropertyChanged_CurSubNode(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CANODView view)
                view.OnCurSubNodeChanged(e);
        }
        protected virtual void OnCurSubNodeChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Both focus and selection events set CurNode. Focusing a grid whose selection did not
        /// change therefore switches back to that grid's item after the other grid was used. An
        /// item that is not an ICANParam leaves CurNode unchanged.
        /// </summary>
        private void DG_Comms_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            if (this.DG_Comms.SelectedItem is ICANParam param)
                this.CurNode = param;
        }
        private void DG_Comms_SelectionChanged(object sender, Controls.SelectionChangedEventArgs e)
        {
            if (this.DG_Comms.SelectedItem is ICANParam param)
                this.CurNode = param;
        }
        private void DG_Manus_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            if (this.DG_Manus.SelectedItem is ICANParam param)
                this.CurNode = param;
        }
        private void DG_Manus_SelectionChanged(object sender, Controls.SelectionChangedEventArgs e)
        {
            if (this.DG_Manus.SelectedItem is ICANParam param)
                this.CurNode = param;
        }

        /// <summary>
        /// Requires a non-null Core; Save is called on it before any check. All intermediate files
        /// live in a temp folder under the application path and are overwritten on each run.
        /// </summary>
        private void BN_PrintData_Click(object sender, RoutedEventArgs e)
        {
            // The folder is App.Path\CAN\temp, created on first use.
            var dir = System.IO.Path.Combine(Common.App.Path, "CAN", "temp");
            if (!System.IO.Directory.Exists(dir))
                System.IO.Directory.CreateDirectory(dir);
            // -- 生成保存数据
            var dataPath = System.IO.Path.Combine(dir, "data.bin");
            // The model is saved to memory first and then written in one piece; File.Create
            // truncates any data.bin left from an earlier run.
            using (var dataStream = new System.IO.MemoryStream())
            {
                this.Core.Save(dataStream);
                using (var dataFile = System.IO.File.Create(dataPath))
                {
                    var buf = dataStream.ToArray();
                    dataFile.Write(buf, 0, buf.Length);
                }
            }
            // -- 生成源代码
            var hpath = System.IO.Path.Combine(dir, "p.h");
            var cpath = System.IO.Path.Combine(dir, "p.c");
            var epath = System.IO.Path.Combine(dir, "p.exe");
            System.IO.File.Delete(epath);
            this.Core.CreatePrintH(hpath);
            // The header is generated first, and its path is passed to the C generator.
            this.Core.CreatePrintC(cpath, hpath);
            // -- 运行编译
            var compiler = new System.Diagnostics.Process();
            // Builds the command line "<p.c>" -o "<p.exe>", quoting both paths so that an
            // application folder containing spaces still forms two separate arguments.
            var arg = new System.Text.StringBuilder();
            var err = new System.Text.StringBuilder();
            arg.Append('\"');
            arg.Append(cpath);
            arg.Append('\"');
            arg.Append(' ');
            arg.Append("-o ");
            arg.Append('\"');
            arg.Append(epath);
            arg.Append('\"');
            compiler.StartInfo.FileName = $"{Common.App.Path}\\Compiler\\tcc\\tcc";
            compiler.StartInfo.Arguments = arg.ToString();
            compiler.StartInfo.CreateNoWindow = true;
            // Shell execution must be off for the standard streams to be redirected.
            compiler.StartInfo.UseShellExecute = false;
            compiler.StartInfo.RedirectStandardOutput = true;
            compiler.StartInfo.RedirectStandardError = true;
            compiler.Start();
            // StandardError.ReadToEnd blocks until the compiler closes its error stream, so in
            // practice the first pass gathers the whole error text and the loop then ends.
            while (!compiler.HasExited)
            {
                System.Threading.Thread.Sleep(20);
                err.Append(compiler.StandardError.ReadToEnd());
            }
            // Success is judged by whether the output file exists, not by the exit code. An
            // executable left over from an earlier run is deleted before compiling.
            if (!System.IO.File.Exists(epath))
            {
                System.Windows.MessageBox.Show(err.ToString());
                return;
            }
            // -- 生成数据
            compiler = new System.Diagnostics.Process();
            // The generated program runs in the temp folder, so the relative argument data.bin
            // resolves to the file written above.
            compiler.StartInfo.FileName = epath;
            compiler.StartInfo.WorkingDirectory = dir;
            compiler.StartInfo.Arguments = "data.bin";
            // The old output is deleted first, so the existence check below can only succeed if
            // this run produced the file.
            System.IO.File.Delete(System.IO.Path.Combine(dir, "CAN_data_format.txt"));
            compiler.StartInfo.CreateNoWindow = true;
            compiler.StartInfo.UseShellExecute = false;
            compiler.StartInfo.RedirectStandardOutput = true;
            compiler.StartInfo.RedirectStandardError = true;
            compiler.Start();
            // Cleared so that a failure message shows only this program's error output and none of
            // the compiler's.
            err.Clear();
            while (!compiler.HasExited)
            {
                System.Threading.Thread.Sleep(20);
                err.Append(compiler.StandardError.ReadToEnd());
            }
            var txtpath = System.IO.Path.Combine(dir, "CAN_data_format.txt");
            // A missing output file counts as failure, and whatever the program wrote to stderr is
            // shown.
            if (!System.IO.File.Exists(txtpath))
            {
                System.Windows.MessageBox.Show(err.ToString());
                return;
            }
            // -- 保存文件
            var save = new Microsoft.Win32.SaveFileDialog();
            save.Filter = "txt文件|*.txt";
            if (save.ShowDialog() == true)
            {
                // The copy overwrites an existing target; FileNames[0] is the single file picked
                // in the dialog.
                System.IO.File.Copy(txtpath, save.FileNames[0], true);
                System.Windows.MessageBox.Show("打印文件生成成功！");
            }
        }
    }

    /// <summary>
    /// Shows an int as a four-digit lowercase hex string with a 0x prefix: 6656 becomes "0x1a00". A
    /// negative value becomes an empty string. A value that is not a boxed int throws at the cast.
    /// </summary>
    [System.Windows.Data.ValueConversion(typeof(int), typeof(string))]
    public class CADODIndexHex : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((int)value < 0)
                return string.Empty;
            return $"0x{(int)value:x4}";
        }
        /// <summary>
        /// Returns -1 for null, for text of two characters or fewer, or for text without a 0x or 0X
        /// prefix. A failed parse leaves idx at 0, so "0xzz" gives 0 rather than -1.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return -1;
            var str = value.ToString();
            if (str.Length <= 2)
                return -1;
            if (!str.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase))
                return -1;
            var idx = 0;
            int.TryParse(str.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out idx);
            return idx;
        }
    }
    /// <summary>
    /// Same as the index converter but pads to two digits: 5 becomes "0x05". The width is a
    /// minimum, so 300 becomes "0x12c".
    /// </summary>
    [System.Windows.Data.ValueConversion(typeof(int), typeof(string))]
    public class CADODSubIndexHex : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((int)value < 0)
                return string.Empty;
            return $"0x{(int)value:x2}";
        }
        /// <summary>
        /// Parsing follows the same rules as the index converter: -1 for missing, short or
        /// unprefixed text, and 0 when the hex digits do not parse.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return -1;
            var str = value.ToString();
            if (str.Length <= 2)
                return -1;
            if (!str.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase))
                return -1;
            var idx = 0;
            int.TryParse(str.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out idx);
            return idx;
        }
    }
}
