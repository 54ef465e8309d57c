/*
 * Dialog shell that holds a device name and an output text-file path as dependency properties for
 * XAML binding. The file button fills OutputFileName from a save dialog, and the Yes and No
 * buttons only raise the matching events, so the host reads the properties afterwards. No other
 * work is done here.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Test.DisasmBinaries
{
	/// <summary>
	/// DisasmBinaryWindow.xaml 的交互逻辑
	/// </summary>
	public partial class DisasmBinaryWindow : UserControl, Common.Dialogs.IDialog
	{
		public DisasmBinaryWindow()
		{
			InitializeComponent();
		}

		#region DeviceName

		/// <summary>
		/// The default is the empty string; the static callback forwards changes to the virtual
		/// hook so that subclasses can react.
		/// </summary>
		public static readonly DependencyProperty DeviceNameProperty
			= DependencyProperty.Register(nameof(DeviceName), typeof(string), typeof(DisasmBinaryWindow),
				new PropertyMetadata(string.Empty, OnPropertyChanged_DeviceName));
		public string DeviceName
		{
			get => (string)GetValue(DeviceNameProperty);
			set => SetValue(DeviceNameProperty, value);
		}

		private static void OnPropertyChanged_DeviceName(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DisasmBinaryWindow window) window.OnDeviceNameChanged(e);
		}
		protected virtual void OnDeviceNameChanged(DependencyPropertyChangedEventArgs e) { }

		#endregion
		#region OutputFileName

		/// <summary>
		/// Empty until the user chooses a file; any change also reaches OnOutputFileNameChanged,
		/// which does nothing here.
		/// </summary>
		public static readonly DependencyProperty OutputFileNameProperty
			= DependencyProperty.Register(nameof(OutputFileName), typeof(string), typeof(DisasmBinaryWindow),
				new PropertyMetadata(string.Empty, OnPropertyChanged_OutputFileName));
		public string OutputFileName
		{
			get => (string)GetValue(OutputFileNameProperty);
			set => SetValue(OutputFileNameProperty, value);
		}

		private static void OnPropertyChanged_OutputFileName(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DisasmBinaryWindow window) window.OnOutputFileNameChanged(e);
		}
		protected virtual void OnOutputFileNameChanged(DependencyPropertyChangedEventArgs e) { }

		#endregion
		#region Title

		public object Title { get => "反汇编底层程序"; }

		#endregion
		#region Yes Event

		public event RoutedEventHandler Yes;
		private void BN_Yes_Click(object sender, RoutedEventArgs e)
		{
			Yes?.Invoke(this, e);
		}

		#endregion
		#region No Event

		public event RoutedEventHandler No;
		private void BN_No_Click(object sender, RoutedEventArgs e)
		{
			No?.Invoke(this, e);
		}

		#endregion

		private void BN_File_Click(object sender, RoutedEventArgs e)
		{
			var dlg = new SaveFileDialog();
			dlg.Filter = "文本文件|*.txt";
			// ShowDialog returns a nullable bool, and only true updates the path, so cancelling
			// keeps the previous value.
			if (dlg.ShowDialog() == true)
			{
				OutputFileName = dlg.FileName;
			}
		}
	}
}
