/*
 * Collects the settings for a Thumb-2 ELF analysis as dependency properties: an input ELF path
 * from an open dialog, output ELF and disassembly paths from save dialogs, an IsArmFamilyInThumb2
 * flag, and a uint start and step. Each property's static callback forwards to an empty virtual
 * hook that subclasses may override. OnYesClick raises Yes so the host can read the properties
 * once the user confirms.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Test.ElfCycleFills
{
	/// <summary>
	/// ElfCycleFillsWindow.xaml 的交互逻辑
	/// </summary>
	public partial class ElfCycleFillsWindow : UserControl, Common.Dialogs.IDialog
	{
		/// <summary>
		/// Filter pairs are written as label|pattern; the three entries let the user pick .o, .a or
		/// .elf, and both ELF dialogs share this filter.
		/// </summary>
		private string elffile_filter = "o文件|*.o|a文件|*.a|elf文件|*.elf";
		/// <summary>
		/// Restricts the disassembly output save dialog to .txt files.
		/// </summary>
		private string disasmfile_filter = "文本文件|*.txt";
		public ElfCycleFillsWindow()
		{
			InitializeComponent();
		}

		#region OldElfFile

		/// <summary>
		/// The empty-string default means no input has been chosen yet; in this class only
		/// OnOldElfFileSelect sets it.
		/// </summary>
		public static readonly DependencyProperty OldElfFileProperty
			= DependencyProperty.Register(nameof(OldElfFile), typeof(string), typeof(ElfCycleFillsWindow),
				new PropertyMetadata(string.Empty, OnPropertyChanged_OldElfFile));
		public string OldElfFile
		{
			get => (string)GetValue(OldElfFileProperty);
			set => SetValue(OldElfFileProperty, value);
		}

		private static void OnPropertyChanged_OldElfFile(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ElfCycleFillsWindow window) window.OnOldElfFileChanged(e);
		}
		protected virtual void OnOldElfFileChanged(DependencyPropertyChangedEventArgs e) { }

		#endregion
		#region NewElfFile

		public static readonly DependencyProperty NewElfFileProperty
			= DependencyProperty.Register(nameof(NewElfFile), typeof(string), typeof(ElfCycleFillsWindow),
				new PropertyMetadata(string.Empty, OnPropertyChanged_NewElfFile));
		public string NewElfFile
		{
			get => (string)GetValue(NewElfFileProperty);
			set => SetValue(NewElfFileProperty, value);
		}

		private static void OnPropertyChanged_NewElfFile(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ElfCycleFillsWindow window) window.OnNewElfFileChanged(e);
		}
		protected virtual void OnNewElfFileChanged(DependencyPropertyChangedEventArgs e) { }

		#endregion
		#region NewDisasmFile

		public static readonly DependencyProperty NewDisasmFileProperty
			= DependencyProperty.Register(nameof(NewDisasmFile), typeof(string), typeof(ElfCycleFillsWindow),
				new PropertyMetadata(string.Empty, OnPropertyChanged_NewDisasmFile));
		public string NewDisasmFile
		{
			get => (string)GetValue(NewDisasmFileProperty);
			set => SetValue(NewDisasmFileProperty, value);
		}

		private static void OnPropertyChanged_NewDisasmFile(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ElfCycleFillsWindow window) window.OnNewDisasmFileChanged(e);
		}
		protected virtual void OnNewDisasmFileChanged(DependencyPropertyChangedEventArgs e) { }

		#endregion
		#region IsArmFamilyInThumb2

		/// <summary>
		/// Defaults to false; the type check in the callback means only this control type reaches
		/// the hook.
		/// </summary>
		public static readonly DependencyProperty IsArmFamilyInThumb2Property
			= DependencyProperty.Register(nameof(IsArmFamilyInThumb2), typeof(bool), typeof(ElfCycleFillsWindow),
				new PropertyMetadata(false, OnPropertyChanged_IsArmFamilyInThumb2));
		public bool IsArmFamilyInThumb2
		{
			get => (bool)GetValue(IsArmFamilyInThumb2Property);
			set => SetValue(IsArmFamilyInThumb2Property, value);
		}

		private static void OnPropertyChanged_IsArmFamilyInThumb2(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ElfCycleFillsWindow window) window.OnIsArmFamilyInThumb2Changed(e);
		}
		protected virtual void OnIsArmFamilyInThumb2Changed(DependencyPropertyChangedEventArgs e) { }

		#endregion
		#region Thumb2BinaryStart

		/// <summary>
		/// The start defaults to 0U. The U suffix is required, because PropertyMetadata rejects a
		/// default whose type differs from the registered uint, and a plain 0 is an int.
		/// </summary>
		public static readonly DependencyProperty Thumb2BinaryStartProperty
			= DependencyProperty.Register(nameof(Thumb2BinaryStart), typeof(uint), typeof(ElfCycleFillsWindow),
				new PropertyMetadata(0U, OnPropertyChanged_Thumb2BinaryStart));
		public uint Thumb2BinaryStart
		{
			get => (uint)GetValue(Thumb2BinaryStartProperty);
			set => SetValue(Thumb2BinaryStartProperty, value);
		}

		private static void OnPropertyChanged_Thumb2BinaryStart(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ElfCycleFillsWindow window) window.OnThumb2BinaryStartChanged(e);
		}
		protected virtual void OnThumb2BinaryStartChanged(DependencyPropertyChangedEventArgs e) { }

		#endregion
		#region Thumb2BinaryStep

		/// <summary>
		/// The step defaults to 1U, so an untouched window still carries a nonzero step.
		/// </summary>
		public static readonly DependencyProperty Thumb2BinaryStepProperty
			= DependencyProperty.Register(nameof(Thumb2BinaryStep), typeof(uint), typeof(ElfCycleFillsWindow),
				new PropertyMetadata(1U, OnPropertyChanged_Thumb2BinaryStep));
		public uint Thumb2BinaryStep
		{
			get => (uint)GetValue(Thumb2BinaryStepProperty);
			set => SetValue(Thumb2BinaryStepProperty, value);
		}

		private static void OnPropertyChanged_Thumb2BinaryStep(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ElfCycleFillsWindow window) window.OnThumb2BinaryStepChanged(e);
		}
		protected virtual void OnThumb2BinaryStepChanged(DependencyPropertyChangedEventArgs e) { }

		#endregion
		#region Title

		public object Title { get => "Thumb-2指令集分析工具"; }

		#endregion
		#region Yes Event

		public event RoutedEventHandler Yes;
		/// <summary>
		/// Wired from XAML; passes the original routed args on, and raises Yes only when a handler
		/// is attached.
		/// </summary>
		private void OnYesClick(object sender, RoutedEventArgs e)
		{
			Yes?.Invoke(this, e);
		}

		#endregion
		#region No Event

		public event RoutedEventHandler No;

		#endregion

		private void OnOldElfFileSelect(object sender, RoutedEventArgs e)
		{
			// An open dialog is used because the old file must already exist; the path is kept
			// only on a true result.
			var dlg = new OpenFileDialog();
			dlg.Filter = elffile_filter;
			if (dlg.ShowDialog() == true)
			{
				OldElfFile = dlg.FileName;
			}
		}
		private void OnNewElfFileSelect(object sender, RoutedEventArgs e)
		{
			// A save dialog, so the new ELF path may name a file that does not exist yet;
			// cancelling keeps the old value.
			var dlg = new SaveFileDialog();
			dlg.Filter = elffile_filter;
			if (dlg.ShowDialog() == true)
			{
				NewElfFile = dlg.FileName;
			}
		}
		private void OnNewDisasmFileSelect(object sender, RoutedEventArgs e)
		{
			// Uses the same save-dialog pattern for the disassembly text output.
			var dlg = new SaveFileDialog();
			dlg.Filter = disasmfile_filter;
			if (dlg.ShowDialog() == true)
			{
				NewDisasmFile = dlg.FileName;
			}
		}
	}
}
