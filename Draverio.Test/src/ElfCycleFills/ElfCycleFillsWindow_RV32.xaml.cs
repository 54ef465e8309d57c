/*
 * RISC-V32 variant of the ELF analysis settings dialog. It holds the same three file paths, chosen
 * through open and save dialogs, plus an AsmFamily selection and the list it is chosen from. All
 * are dependency properties whose static callbacks forward to empty virtual hooks. OnYesClick
 * raises Yes so the host can read the properties after the user confirms.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Test.ElfCycleFills
{
	/// <summary>
	/// ElfCycleFillsWindow_RV32.xaml 的交互逻辑
	/// </summary>
	public partial class ElfCycleFillsWindow_RV32 : UserControl, Common.Dialogs.IDialog
	{
		/// <summary>
		/// Shared by the old and new ELF dialogs, so both offer .o, .a and .elf.
		/// </summary>
		private string elffile_filter = "o文件|*.o|a文件|*.a|elf文件|*.elf";
		/// <summary>
		/// Restricts the disassembly output dialog to .txt files.
		/// </summary>
		private string disasmfile_filter = "文本文件|*.txt";
		public ElfCycleFillsWindow_RV32()
		{
			InitializeComponent();
		}

		#region OldElfFile

		public static readonly DependencyProperty OldElfFileProperty
			= DependencyProperty.Register(nameof(OldElfFile), typeof(string), typeof(ElfCycleFillsWindow_RV32),
				new PropertyMetadata(string.Empty, OnPropertyChanged_OldElfFile));
		public string OldElfFile
		{
			get => (string)GetValue(OldElfFileProperty);
			set => SetValue(OldElfFileProperty, value);
		}

		/// <summary>
		/// The type check keeps the callback from calling a hook on any other DependencyObject.
		/// </summary>
		private static void OnPropertyChanged_OldElfFile(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ElfCycleFillsWindow_RV32 window) window.OnOldElfFileChanged(e);
		}
		protected virtual void OnOldElfFileChanged(DependencyPropertyChangedEventArgs e) { }

		#endregion
		#region NewElfFile

		public static readonly DependencyProperty NewElfFileProperty
			= DependencyProperty.Register(nameof(NewElfFile), typeof(string), typeof(ElfCycleFillsWindow_RV32),
				new PropertyMetadata(string.Empty, OnPropertyChanged_NewElfFile));
		public string NewElfFile
		{
			get => (string)GetValue(NewElfFileProperty);
			set => SetValue(NewElfFileProperty, value);
		}

		private static void OnPropertyChanged_NewElfFile(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ElfCycleFillsWindow_RV32 window) window.OnNewElfFileChanged(e);
		}
		protected virtual void OnNewElfFileChanged(DependencyPropertyChangedEventArgs e) { }

		#endregion
		#region NewDisasmFile
		
		/// <summary>
		/// Empty by default; in this class only OnNewDisasmFileSelect sets it, from a save dialog
		/// limited to .txt.
		/// </summary>
		public static readonly DependencyProperty NewDisasmFileProperty
			= DependencyProperty.Register(nameof(NewDisasmFile), typeof(string), typeof(ElfCycleFillsWindow_RV32),
				new PropertyMetadata(string.Empty, OnPropertyChanged_NewDisasmFile));
		public string NewDisasmFile
		{
			get => (string)GetValue(NewDisasmFileProperty);
			set => SetValue(NewDisasmFileProperty, value);
		}
		
		private static void OnPropertyChanged_NewDisasmFile(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ElfCycleFillsWindow_RV32 window) window.OnNewDisasmFileChanged(e);
		}
		protected virtual void OnNewDisasmFileChanged(DependencyPropertyChangedEventArgs e) { }

		#endregion
		#region AsmFamily

		/// <summary>
		/// The default LWGP must be an Enum_RV32_AsmFamily value, since PropertyMetadata rejects a
		/// default of any other type.
		/// </summary>
		public static readonly DependencyProperty AsmFamilyProperty
			= DependencyProperty.Register(nameof(AsmFamily), typeof(Enum_RV32_AsmFamily), typeof(ElfCycleFillsWindow_RV32),
				new PropertyMetadata(Enum_RV32_AsmFamily.LWGP, OnPropertyChanged_AsmFamily));
		public Enum_RV32_AsmFamily AsmFamily
		{
			get => (Enum_RV32_AsmFamily)GetValue(AsmFamilyProperty);
			set => SetValue(AsmFamilyProperty, value);
		}

		private static void OnPropertyChanged_AsmFamily(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ElfCycleFillsWindow_RV32 window) window.OnAsmFamilyChanged(e);
		}
		protected virtual void OnAsmFamilyChanged(DependencyPropertyChangedEventArgs e) { }

		#endregion
		#region AsmFamilyList

		/// <summary>
		/// The default is an array of every Enum_RV32_AsmFamily member in ascending value order,
		/// built once when the static field initializes. Because it lives in the metadata, that one
		/// array is shared by every instance that does not set its own list.
		/// </summary>
		public static readonly DependencyProperty AsmFamilyListProperty
			= DependencyProperty.Register(nameof(AsmFamilyList), typeof(IEnumerable<Enum_RV32_AsmFamily>), typeof(ElfCycleFillsWindow_RV32),
				new PropertyMetadata(Enum.GetValues(typeof(Enum_RV32_AsmFamily)).Cast<Enum_RV32_AsmFamily>().ToArray(), OnPropertyChanged_AsmFamilyList));
		public IEnumerable<Enum_RV32_AsmFamily> AsmFamilyList
		{
			get => (IEnumerable<Enum_RV32_AsmFamily>)GetValue(AsmFamilyListProperty);
			set => SetValue(AsmFamilyListProperty, value);
		}
		
		private static void OnPropertyChanged_AsmFamilyList(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ElfCycleFillsWindow_RV32 window) window.OnAsmFamilyListChanged(e);
		}
		protected virtual void OnAsmFamilyListChanged(DependencyPropertyChangedEventArgs e) { }

		#endregion
		#region Title

		public object Title { get => "RISC-V32指令集分析工具"; }

		#endregion
		#region Yes Event

		public event RoutedEventHandler Yes;
		/// <summary>
		/// Raises Yes with the click's routed args, and does nothing when no handler is attached.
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
			// Open dialog for the existing input; cancelling leaves OldElfFile unchanged.
			var dlg = new OpenFileDialog();
			dlg.Filter = elffile_filter;
			if (dlg.ShowDialog() == true)
			{
				OldElfFile = dlg.FileName;
			}
		}
		private void OnNewElfFileSelect(object sender, RoutedEventArgs e)
		{
			// A save dialog lets the output ELF name a file that need not exist yet; only a true
			// result updates the path.
			var dlg = new SaveFileDialog();
			dlg.Filter = elffile_filter;
			if (dlg.ShowDialog() == true)
			{
				NewElfFile = dlg.FileName;
			}
		}
		private void OnNewDisasmFileSelect(object sender, RoutedEventArgs e)
		{
			// Uses the same save-dialog pattern for the disassembly text path.
			var dlg = new SaveFileDialog();
			dlg.Filter = disasmfile_filter;
			if (dlg.ShowDialog() == true)
			{
				NewDisasmFile = dlg.FileName;
			}
		}
	}
}
