/*
 * Edits a customization project held in the Core dependency property, with file and project
 * commands plus per-list button handlers. The file commands New, Open, Save, SaveAs and Close, and
 * the three custom commands, all go through one CanExecute handler and one Executed handler that
 * pick the work by comparing e.Command. Device, module and plugin entries each have a remove list
 * and a replace list on Core, edited through add, delete and move buttons. Every handler returns
 * early when Core is null, and exceptions from project operations are caught and shown in a
 * message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

namespace CustomizerTool
{
	/// <summary>
	/// MainWindow.xaml 的交互逻辑
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Custom routed commands that InitializeCommands binds on this window, so any element
		/// inside the window that raises them reaches Command_Executed.
		/// </summary>
		public static RoutedUICommand Command_Generate = new RoutedUICommand("生成定制", "Generate", typeof(MainWindow));
		public static RoutedUICommand Command_Reset = new RoutedUICommand("复原原本", "Reset", typeof(MainWindow));
		public static RoutedUICommand Command_DeleteOrigin = new RoutedUICommand("删除原本", "DeleteOrigin", typeof(MainWindow));

		public MainWindow()
		{
			InitializeComponent();
			// The bindings are added after the XAML is loaded; without them, elements using these
			// commands would stay disabled because no CanExecute handler would answer.
			InitializeCommands();
		}

		#region Core Property
		/// <summary>
		/// Registered with a null default and a change callback, so TC_Main visibility tracks every
		/// assignment to Core, including Close setting it back to null.
		/// </summary>
		public static DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(CustomizeProject), typeof(MainWindow), new PropertyMetadata(null, OnPropertyChanged_Core));
		public CustomizeProject Core
		{
			get { return (CustomizeProject)GetValue(CoreProperty); }
			set { SetValue(CoreProperty, value); }
		}
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The static callback only forwards to the instance; a non-MainWindow owner is
			// ignored.
			if (d is MainWindow) ((MainWindow)d).OnCoreChanged(e);
		}
		protected void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			// Collapses TC_Main whenever there is no project, so its editing controls cannot be
			// reached without a loaded Core.
			TC_Main.Visibility = (Core != null ? Visibility.Visible : Visibility.Collapsed);
		}
		#endregion

		#region Command
		protected void InitializeCommands()
		{
			CommandBindings.Add(new CommandBinding(ApplicationCommands.New, Command_Executed, Command_CanExecute));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, Command_Executed, Command_CanExecute));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, Command_Executed, Command_CanExecute));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.SaveAs, Command_Executed, Command_CanExecute));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, Command_Executed, Command_CanExecute));

			CommandBindings.Add(new CommandBinding(Command_Generate, Command_Executed, Command_CanExecute));
			CommandBindings.Add(new CommandBinding(Command_Reset, Command_Executed, Command_CanExecute));
			CommandBindings.Add(new CommandBinding(Command_DeleteOrigin, Command_Executed, Command_CanExecute));
		}
		/// <summary>
		/// New and Open are always enabled, while every other bound command needs a project. Any
		/// command not matched here keeps the CanExecute value the event arguments start with.
		/// </summary>
		private void Command_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (e.Command == ApplicationCommands.New) e.CanExecute = true;
			if (e.Command == ApplicationCommands.Open) e.CanExecute = true;
			if (e.Command == ApplicationCommands.Save) e.CanExecute = (Core != null);
			if (e.Command == ApplicationCommands.SaveAs) e.CanExecute = (Core != null);
			if (e.Command == ApplicationCommands.Close) e.CanExecute = (Core != null);
			if (e.Command == Command_Generate) e.CanExecute = (Core != null);
			if (e.Command == Command_Reset) e.CanExecute = (Core != null);
			if (e.Command == Command_DeleteOrigin) e.CanExecute = (Core != null);
		}
		private void Command_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Command == ApplicationCommands.New)
			{
				// Create is called before the assignment, so the visibility callback fires for a
				// project that has already been set up.
				var CoreNew = new CustomizeProject();
				CoreNew.Create();
				Core = CoreNew;
			}
			if (e.Command == ApplicationCommands.Open)
			{
				var OpenFileDialogA = new OpenFileDialog() { Filter = "xml 文件(*.xml)|*.xml", }; var Result = OpenFileDialogA.ShowDialog();
				if (Result == true)
				{
					try
					{
						// Loading goes into a fresh object, and Core is replaced only after Load
						// returns; if Load throws, the message is shown and the previous project
						// stays open.
						var CoreNew = new CustomizeProject();
						CoreNew.Load(OpenFileDialogA.FileName);
						// Storing the path lets a later Save write back to the same file without
						// asking.
						CoreNew.FileName = OpenFileDialogA.FileName;
						Core = CoreNew;
					}
					catch (Exception ExceptionT)
					{
						MessageBox.Show(ExceptionT.Message);
					}
				}
			}
			if (e.Command == ApplicationCommands.Save)
			{
				if (Core == null) return;
				// A project with a null or empty FileName asks for a path first; cancelling the
				// dialog leaves it empty, so the check below returns without saving.
				if (string.IsNullOrEmpty(Core.FileName))
				{
					var SaveFileDialogA = new SaveFileDialog() { Filter = "xml 文件(*.xml)|*.xml", }; var Result = SaveFileDialogA.ShowDialog();
					if (Result == true) Core.FileName = SaveFileDialogA.FileName;
				}
				if (string.IsNullOrEmpty(Core.FileName)) return;
				try
				{
					Core.Save(Core.FileName);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
			if (e.Command == ApplicationCommands.SaveAs)
			{
				if (Core == null) return;
				var SaveFileDialogA = new SaveFileDialog() { Filter = "xml 文件(*.xml)|*.xml", }; var Result = SaveFileDialogA.ShowDialog();
				if (Result == true)
				{
					try
					{
						// Save runs before FileName is updated, so a failing save keeps the old
						// path and the next Save still targets it.
						Core.Save(SaveFileDialogA.FileName);
						Core.FileName = SaveFileDialogA.FileName;
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message);
					}
				}
			}
			if (e.Command == ApplicationCommands.Close)
			{
				// Clearing Core collapses TC_Main through the change callback and disables every
				// command except New and Open on the next CanExecute query.
				Core = null;
			}
			if (e.Command == Command_Generate)
			{
				if (Core == null) return;
				try
				{
					// The success message appears only if Customize returns without throwing; any
					// exception shows its message instead.
					Core.Customize();
					MessageBox.Show("定制成功！");
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
			if (e.Command == Command_Reset)
			{
				if (Core == null) return;
				try
				{
					// Reset follows the same pattern as Customize: a success message on return,
					// the exception message on failure.
					Core.Reset();
					MessageBox.Show("复原成功！");
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
			if (e.Command == Command_DeleteOrigin)
			{
				if (Core == null) return;
				try
				{
					// The success text refers to deleting the restore backup; failures are
					// reported the same way as Reset.
					Core.DeleteOrigin();
					MessageBox.Show("删除复原备份成功！");
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}
		#endregion

		#region Device
		#region Remove
		// 添加
		private void BN_Device_Removes_Add_Click(object sender, RoutedEventArgs e)
		{
			// The entry is added only when the dialog returns true; cancelling or closing the
			// dialog adds nothing.
			if (Core == null) return;
			var DialogAddRemove = new AddRemoveDialog() { };
			var Result = DialogAddRemove.ShowDialog();
			if (Result == true)
			{
				var DeviceRemoveA = new DeviceRemove();
				DeviceRemoveA.OldName = DialogAddRemove.OldName;
				Core.Device_Removes.Add(DeviceRemoveA);
			}
		}
		// 删除
		private void BN_Device_Removes_Del_Click(object sender, RoutedEventArgs e)
		{
			if (Core == null) return;
			var ItemsA = DG_Device_Removes.SelectedItems;
			// SelectedItems is checked for null before it is used; an empty selection simply
			// removes nothing.
			if (ItemsA == null) return;
			// The selection is copied to a list first, so removing items from the bound collection
			// cannot change the sequence being enumerated. Cast requires every selected item to be
			// a DeviceRemove.
			var SelectedObjects = ItemsA.Cast<DeviceRemove>().ToList();
			foreach (var item in SelectedObjects) Core.Device_Removes.Remove(item);
		}
		#endregion

		#region Replace
		// 添加
		private void BN_Device_Replaces_Add_Click(object sender, RoutedEventArgs e)
		{
			if (Core == null) return;
			var DialogAddReplace = new AddReplaceDialog() { };
			var Result = DialogAddReplace.ShowDialog();
			if (Result == true)
			{
				// Both names come from the dialog as entered; no check for duplicates or empty
				// names is made here.
				var DeviceReplaceA = new DeviceReplace();
				DeviceReplaceA.OldName = DialogAddReplace.OldName;
				DeviceReplaceA.NewName = DialogAddReplace.NewName;
				Core.Device_Replaces.Add(DeviceReplaceA);
			}
		}
		// 删除
		private void BN_Device_Replaces_Del_Click(object sender, RoutedEventArgs e)
		{
			if (Core == null) return;
			var ItemsA = DG_Device_Replaces.SelectedItems;
			if (ItemsA == null) return;
			// This is the same snapshot step as the remove grid, here over DeviceReplace items.
			var SelectedObjects = ItemsA.Cast<DeviceReplace>().ToList();
			foreach (var item in SelectedObjects) Core.Device_Replaces.Remove(item);
		}
		#endregion

		#region Move
		// Replace -> Remove
		private void BN_Device_To_Remove_Click(object sender, RoutedEventArgs e)
		{
			if (Core == null) return;
			var ItemsA = DG_Device_Replaces.SelectedItems;
			if (ItemsA == null) return;
			// Each selected replace entry becomes a remove entry carrying only OldName, so its
			// NewName is discarded. The new entry is added before the old one is removed.
			var SelectedObjects = ItemsA.Cast<DeviceReplace>().ToList();
			foreach (var item in SelectedObjects)
			{
				var DeviceRemoveA = new DeviceRemove();
				DeviceRemoveA.OldName = item.OldName;
				Core.Device_Removes.Add(DeviceRemoveA);
				Core.Device_Replaces.Remove(item);
			}
		}
		// Remove -> Replace
		private void BN_Device_To_Replace_Click(object sender, RoutedEventArgs e)
		{
			if (Core == null) return;
			var ItemsA = DG_Device_Removes.SelectedItems;
			if (ItemsA == null) return;
			var SelectedObjects = ItemsA.Cast<DeviceRemove>().ToList();
			foreach (var item in SelectedObjects)
			{
				// A remove entry becomes a replace entry that maps the name to itself; for example
				// OldName "A" yields OldName "A", NewName "A" until it is edited in the grid.
				var DeviceReplaceA = new DeviceReplace();
				DeviceReplaceA.OldName = item.OldName;
				DeviceReplaceA.NewName = item.OldName;
				Core.Device_Replaces.Add(DeviceReplaceA);
				Core.Device_Removes.Remove(item);
			}
		}
		#endregion
		#endregion

		#region Module
		#region Remove
		// 添加
		private void BN_Module_Removes_Add_Click(object sender, RoutedEventArgs e)
		{
			// The module handlers repeat the device logic against Module_Removes and
			// Module_Replaces and the DG_Module_* grids.
			if (Core == null) return;
			var DialogAddRemove = new AddRemoveDialog() { };
			var Result = DialogAddRemove.ShowDialog();
			if (Result == true)
			{
				var ModuleRemoveA = new ModuleRemove();
				ModuleRemoveA.OldName = DialogAddRemove.OldName;
				Core.Module_Removes.Add(ModuleRemoveA);
			}
		}
		// 删除
		private void BN_Module_Removes_Del_Click(object sender, RoutedEventArgs e)
		{
			if (Core == null) return;
			var ItemsA = DG_Module_Removes.SelectedItems;
			if (ItemsA == null) return;
			// The snapshot is taken before removal; every selected item must be a ModuleRemove for
			// Cast to succeed.
			var SelectedObjects = ItemsA.Cast<ModuleRemove>().ToList();
			foreach (var item in SelectedObjects) Core.Module_Removes.Remove(item);
		}
		#endregion

		#region Replace

		// 添加
		private void BN_Module_Replaces_Add_Click(object sender, RoutedEventArgs e)
		{
			if (Core == null) return;
			var DialogAddReplace = new AddReplaceDialog() { };
			var Result = DialogAddReplace.ShowDialog();
			if (Result == true)
			{
				var ModuleReplaceA = new ModuleReplace();
				ModuleReplaceA.OldName = DialogAddReplace.OldName;
				ModuleReplaceA.NewName = DialogAddReplace.NewName;
				Core.Module_Replaces.Add(ModuleReplaceA);
			}
		}
		// 删除
		private void BN_Module_Replaces_Del_Click(object sender, RoutedEventArgs e)
		{
			if (Core == null) return;
			var ItemsA = DG_Module_Replaces.SelectedItems;
			if (ItemsA == null) return;
			var SelectedObjects = ItemsA.Cast<ModuleReplace>().ToList();
			foreach (var item in SelectedObjects) Core.Module_Replaces.Remove(item);
		}
		#endregion

		#region Move
		// Replace -> Remove
		private void BN_Module_To_Remove_Click(object sender, RoutedEventArgs e)
		{
			if (Core == null) return;
			var ItemsA = DG_Module_Replaces.SelectedItems;
			if (ItemsA == null) return;
			// The NewName is dropped when a module replace entry moves to the remove list.
			var SelectedObjects = ItemsA.Cast<ModuleReplace>().ToList();
			foreach (var item in SelectedObjects)
			{
				var ModuleRemoveA = new ModuleRemove();
				ModuleRemoveA.OldName = item.OldName;
				Core.Module_Removes.Add(ModuleRemoveA);
				Core.Module_Replaces.Remove(item);
			}
		}
		// Remove -> Replace
		private void BN_Module_To_Replace_Click(object sender, RoutedEventArgs e)
		{
			if (Core == null) return;
			var ItemsA = DG_Module_Removes.SelectedItems;
			if (ItemsA == null) return;
			var SelectedObjects = ItemsA.Cast<ModuleRemove>().ToList();
			foreach (var item in SelectedObjects)
			{
				var ModuleReplaceA = new ModuleReplace();
				ModuleReplaceA.OldName = item.OldName;
				// A moved module entry starts with NewName equal to OldName.
				ModuleReplaceA.NewName = item.OldName;
				Core.Module_Replaces.Add(ModuleReplaceA);
				Core.Module_Removes.Remove(item);
			}
		}
		#endregion
		#endregion

		#region Plugin
		#region Remove
		// 添加
		private void BN_Plugin_Removes_Add_Click(object sender, RoutedEventArgs e)
		{
			// The plugin handlers repeat the device logic against Plugin_Removes and
			// Plugin_Replaces and the DG_Plugin_* grids.
			if (Core == null) return;
			var DialogAddRemove = new AddRemoveDialog() { };
			var Result = DialogAddRemove.ShowDialog();
			if (Result == true)
			{
				var PluginRemoveA = new PluginRemove();
				PluginRemoveA.OldName = DialogAddRemove.OldName;
				Core.Plugin_Removes.Add(PluginRemoveA);
			}
		}
		// 删除
		private void BN_Plugin_Removes_Del_Click(object sender, RoutedEventArgs e)
		{
			if (Core == null) return;
			var ItemsA = DG_Plugin_Removes.SelectedItems;
			if (ItemsA == null) return;
			// As with the other lists, the selection is copied before anything is removed from
			// Plugin_Removes.
			var SelectedObjects = ItemsA.Cast<PluginRemove>().ToList();
			foreach (var item in SelectedObjects) Core.Plugin_Removes.Remove(item);
		}
		#endregion

		#region Replace

		// 添加
		private void BN_Plugin_Replaces_Add_Click(object sender, RoutedEventArgs e)
		{
			if (Core == null) return;
			var DialogAddReplace = new AddReplaceDialog() { };
			var Result = DialogAddReplace.ShowDialog();
			if (Result == true)
			{
				var PluginReplaceA = new PluginReplace();
				PluginReplaceA.OldName = DialogAddReplace.OldName;
				PluginReplaceA.NewName = DialogAddReplace.NewName;
				Core.Plugin_Replaces.Add(PluginReplaceA);
			}
		}
		// 删除
		private void BN_Plugin_Replaces_Del_Click(object sender, RoutedEventArgs e)
		{
			if (Core == null) return;
			var ItemsA = DG_Plugin_Replaces.SelectedItems;
			if (ItemsA == null) return;
			var SelectedObjects = ItemsA.Cast<PluginReplace>().ToList();
			foreach (var item in SelectedObjects) Core.Plugin_Replaces.Remove(item);
		}
		#endregion

		#region Move
		// Replace -> Remove
		private void BN_Plugin_To_Remove_Click(object sender, RoutedEventArgs e)
		{
			if (Core == null) return;
			var ItemsA = DG_Plugin_Replaces.SelectedItems;
			if (ItemsA == null) return;
			// Each plugin replace entry keeps only its OldName when it moves to the remove list.
			var SelectedObjects = ItemsA.Cast<PluginReplace>().ToList();
			foreach (var item in SelectedObjects)
			{
				var PluginRemoveA = new PluginRemove();
				PluginRemoveA.OldName = item.OldName;
				Core.Plugin_Removes.Add(PluginRemoveA);
				Core.Plugin_Replaces.Remove(item);
			}
		}
		// Remove -> Replace
		private void BN_Plugin_To_Replace_Click(object sender, RoutedEventArgs e)
		{
			if (Core == null) return;
			var ItemsA = DG_Plugin_Removes.SelectedItems;
			if (ItemsA == null) return;
			var SelectedObjects = ItemsA.Cast<PluginRemove>().ToList();
			foreach (var item in SelectedObjects)
			{
				var PluginReplaceA = new PluginReplace();
				PluginReplaceA.OldName = item.OldName;
				// A moved plugin entry starts as an identity mapping with NewName equal to
				// OldName.
				PluginReplaceA.NewName = item.OldName;
				Core.Plugin_Replaces.Add(PluginReplaceA);
				Core.Plugin_Removes.Remove(item);
			}
		}
		#endregion
		#endregion
	}
	#region Module
	/// <summary>
	/// Row type for the module remove grid: it holds only the name to remove, which the move
	/// handlers copy into a ModuleReplace.
	/// </summary>
	public class ModuleRemove
	{
		public string OldName { get; set; }
	}
	/// <summary>
	/// Row type for the module replace grid: it pairs the existing name with its replacement, and
	/// only OldName survives a move to the remove list.
	/// </summary>
	public class ModuleReplace
	{
		public string OldName { get; set; }
		public string NewName { get; set; }
	}
	#endregion

	#region Plugin
	/// <summary>
	/// Row type for the plugin remove grid, holding the single name read by
	/// BN_Plugin_To_Replace_Click.
	/// </summary>
	public class PluginRemove
	{
		public string OldName { get; set; }
	}
	/// <summary>
	/// Row type for the plugin replace grid, pairing OldName with NewName;
	/// BN_Plugin_To_Remove_Click reads only OldName.
	/// </summary>
	public class PluginReplace
	{
		public string OldName { get; set; }
		public string NewName { get; set; }
	}
	#endregion
}
