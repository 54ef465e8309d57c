/*
 * A WPF user control that lets the user pick an XML configuration file and choose which of its
 * sections to import. Each time it becomes visible, it clears the path and rebuilds the type list
 * with a single AppConfig entry. Choosing a file sets FilePath, whose change callback runs
 * Check_FilePath to parse the file and rebuild the list with one item per recognized section.
 * IsChecked reports whether the current file yielded any item, and the select-all and clear
 * buttons set IsImport on the items of SelectedType.
 */
using Microsoft.Win32;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Dialogs.Imports;
using Draverio.Dialogs.Configs.Imports;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Draverio.Dialogs.Configs.Views
{
	/// <summary>
	/// ConfigImportDialog.xaml 的交互逻辑
	/// </summary>
	public partial class ConfigImportDialog : UserControl , IDialog , IDialogWithMaxSize , IDisposable
	{
		//************************************
		// Constructor
		//************************************
		public ConfigImportDialog()
		{
			InitializeComponent();
		}
		public void Dispose()
		{
			
		}

		//************************************
		// Properties
		//************************************
		public static readonly DependencyProperty ConfigTypeListProperty = DependencyProperty.Register("ConfigTypeList", typeof(IEnumerable<IImportType>), typeof(ConfigImportDialog), new PropertyMetadata(new IImportType[0], OnPropertyChanged_ConfigTypeList));
		public IEnumerable<IImportType> ConfigTypeList
		{
			get { return (IEnumerable<IImportType>)GetValue(ConfigTypeListProperty); }
			set { SetValue(ConfigTypeListProperty, value); }
		}
		private static void OnPropertyChanged_ConfigTypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ConfigImportDialog view)
				view.OnConfigTypeListChanged(e);
		}
		/// <summary>
		/// Runs whenever a new list is assigned, so each rebuild selects its first entry, or null
		/// when the list is empty or null.
		/// </summary>
		protected virtual void OnConfigTypeListChanged(DependencyPropertyChangedEventArgs e)
		{
			SelectedType = ConfigTypeList?.FirstOrDefault();
		}

		public static readonly DependencyProperty SelectedTypeProperty = DependencyProperty.Register("SelectedType", typeof(IImportType), typeof(ConfigImportDialog), new PropertyMetadata(null, OnPropertyChanged_SelectedType));
		public IImportType SelectedType
		{
			get { return (IImportType)GetValue(SelectedTypeProperty); }
			set { SetValue(SelectedTypeProperty, value); }
		}
		private static void OnPropertyChanged_SelectedType(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ConfigImportDialog view)
				view.OnSelectedTypeChanged(e);
		}
		protected virtual void OnSelectedTypeChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// Starts at AppConfig; InitializeTypeList uses it to pick the matching entry and writes
		/// the value back once one is found.
		/// </summary>
		public static readonly DependencyProperty SelectedTypePreviewProperty = DependencyProperty.Register("SelectedTypePreview", typeof(Enum_ImportType), typeof(ConfigImportDialog), new PropertyMetadata(Enum_ImportType.AppConfig, OnPropertyChanged_SelectedTypeProview));
		public Enum_ImportType SelectedTypePreview
		{
			get { return (Enum_ImportType)GetValue(SelectedTypePreviewProperty); }
			set { SetValue(SelectedTypePreviewProperty, value); }
		}
		private static void OnPropertyChanged_SelectedTypeProview(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ConfigImportDialog view)
				view.OnSelectedTypePreviewChanged(e);
		}
		protected virtual void OnSelectedTypePreviewChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		public static readonly DependencyProperty FilePathProperty = DependencyProperty.Register("FilePath", typeof(string), typeof(ConfigImportDialog), new PropertyMetadata(null, OnPropertyChanged_FilePath));
		public string FilePath
		{
			get { return (string)GetValue(FilePathProperty); }
			set { SetValue(FilePathProperty, value); }
		}
		private static void OnPropertyChanged_FilePath(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ConfigImportDialog view)
				view.OnFilePathChanged(e);
		}
		/// <summary>
		/// Every new path, including null, is checked at once; assigning the same path again raises
		/// no change and so causes no rescan.
		/// </summary>
		protected virtual void OnFilePathChanged(DependencyPropertyChangedEventArgs e)
		{
			Check_FilePath();
		}

		public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(ConfigImportDialog), new PropertyMetadata(false, OnPropertyChanged_IsChecked));
		public bool IsChecked
		{
			get { return (bool)GetValue(IsCheckedProperty); }
			set { SetValue(IsCheckedProperty, value); }
		}
		private static void OnPropertyChanged_IsChecked(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ConfigImportDialog view)
				view.OnIsCheckedChanged(e);
		}
		protected virtual void OnIsCheckedChanged(DependencyPropertyChangedEventArgs e)
		{

		}

		public object Title { get { return App.LS["Dialog.Import"]; } }
		#region Function
		//************************************
		// Method
		//************************************
		/// <summary>
		/// 构建数据
		/// </summary>
		private void InitializeTypeList()
		{
			List<ConfigImportType> _typeList = new List<ConfigImportType>();
			ConfigImportType _type = new ConfigImportType(Enum_ImportType.AppConfig);
			_typeList.Add(_type);

			// Clearing the path runs Check_FilePath, where File.Exists(null) is false, so
			// IsChecked is already false before the next line.
			FilePath = null;
			IsChecked = false;
			// This assignment makes OnConfigTypeListChanged select the first entry; the next line
			// then replaces that choice with the entry matching SelectedTypePreview, which may be
			// null.
			ConfigTypeList = _typeList;
			SelectedType = ConfigTypeList.FirstOrDefault(_t => _t.E == SelectedTypePreview);
			if (SelectedType != null)
				SelectedTypePreview = SelectedType.E;
		}
		private void Check_FilePath()
		{
			try
			{
				// A null, empty or missing path ends here with IsChecked false and the previous
				// type list left in place.
				if(!File.Exists(FilePath))
				{
					IsChecked = false;
					return;
				}
				XDocument _doc;
				// DTDs are ignored and no resolver is set, so loading fetches no external
				// entities.
				using (XmlReader _reader = XmlReader.Create(FilePath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
					_doc = XDocument.Load(_reader);
				// A fresh list replaces the old one on every successful check, so items from a
				// previously chosen file do not linger.
				List<ConfigImportType> _typeList = new List<ConfigImportType>();
				ConfigImportType _type = new ConfigImportType(Enum_ImportType.AppConfig);
				_typeList.Add(_type);
				// Only direct children of the root are examined, matched by exact element name.
				// For example, a root holding Colors, Keys and an unknown element yields two
				// items, Color and Key, and a repeated name adds a repeated item.
				foreach(XElement _e in _doc.Root.Elements())
				{
					switch(_e.Name.ToString())
					{
						case "Colors":
							_type.Items.Add(new ConfigImportItem(Enum_ImportItem.Color, _type));
							break;
						case "Fonts":
							_type.Items.Add(new ConfigImportItem(Enum_ImportItem.Font, _type));
							break;
						case "Keys":
							_type.Items.Add(new ConfigImportItem(Enum_ImportItem.Key, _type));
							break;
						case "MenuBars":
							_type.Items.Add(new ConfigImportItem(Enum_ImportItem.MenuBar, _type));
							break;
					}
				}
				ConfigTypeList = _typeList;
				// True only when at least one recognized section was found, so a well-formed file
				// with none leaves the dialog unchecked.
				IsChecked = _type.Items.Count > 0;
			}
			catch(Exception)
			{
				// A malformed or unreadable file, or any other failure while loading, marks the
				// file as unchecked. The type list keeps whatever it held before the failure.
				IsChecked = false;
			}
		}
		#endregion
		#region Event
		//************************************
		// Event
		//************************************
		public event RoutedEventHandler Yes;
		public event RoutedEventHandler No;
		#endregion

		#region > Routed Event

		#region - BN_Yes_Click
		private void BN_Yes_Click(object sender, RoutedEventArgs e)
		{
			Yes?.Invoke(this, e);
		}
		#endregion
		#region - BN_No_Click
		private void BN_No_Click(object sender, RoutedEventArgs e)
		{
			No?.Invoke(this, e);
		}
		#endregion
		#region - BN_SelectAll_Click
		private void BN_SelectAll_Click(object sender, RoutedEventArgs e)
		{
			// Does nothing when no type is selected, such as after an empty list was assigned.
			if (SelectedType == null)
				return;
			foreach (IImportItem _item in SelectedType.Items)
				_item.IsImport = true;
		}
		#endregion
		#region - BN_Clear_Click
		private void BN_Clear_Click(object sender, RoutedEventArgs e)
		{
			if (SelectedType == null)
				return;
			foreach (IImportItem _item in SelectedType.Items)
				_item.IsImport = false;
		}
		#endregion

		#region - BN_File_Click
		private void BN_File_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog _dlg = new OpenFileDialog();

			// Only AppConfig sets a filter and turns off multiple selection; other types open the
			// dialog with its defaults.
			switch(SelectedType.E)
			{
				case Enum_ImportType.AppConfig:
					_dlg.Filter = string.Format("{0}|*.xml", ".xml");
					_dlg.Multiselect = false;
					break;
			}
			if (_dlg.ShowDialog() == true)
			{
				FilePath = _dlg.FileName;
			}
		}
		#endregion
		#endregion

		#region > On
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			// Fires on each hidden-to-visible transition, so every showing of the dialog starts
			// over from a cleared path and the default type list.
			if (e.Property == IsVisibleProperty && (bool)e.OldValue == false && (bool)e.NewValue == true)
			{
				InitializeTypeList();
			}
		}
		#endregion

		/// <summary>
		/// Explicit implementations that hand the control's own MaxWidth and MaxHeight to the
		/// dialog host.
		/// </summary>
		double IDialogWithMaxSize.MaxWidth { get { return this.MaxWidth; } }
		double IDialogWithMaxSize.MaxHeight { get { return this.MaxHeight; } }
	}
}
