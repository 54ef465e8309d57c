/*
 * Presents download choices as two groups of checkboxes backed by the flag properties EnumSelect
 * and EnumConfig. DownloadSelect and DownloadConfig wrap each flag as checkbox content that shows
 * a localized label. The constructor builds the boxes from the two static lists, then paints them
 * from the current flag values. Data flows both ways: checking or unchecking a box sets or clears
 * its bit, and every property change repaints the boxes and applies dependency rules, which may
 * set the property again and re-enter the same callback. Buttons only raise events for a host to
 * handle.
 */
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Downloads;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.Dialogs.Projects.Comm
{
	/// <summary>
	/// Wraps one selection flag so a CheckBox can hold it as Content; the handlers read E back to
	/// learn which bit to change.
	/// </summary>
	public class DownloadSelect
	{
		/// <summary>
		/// Shared by every DownloadView; its order is the order the boxes appear in, and
		/// UpdateCheckBoxsContent looks items up here by E.
		/// </summary>
		public static readonly List<DownloadSelect> List = new List<DownloadSelect>()
		{
			new DownloadSelect(Enum_DownloadSelect.Program),
			new DownloadSelect(Enum_DownloadSelect.Comment),
			new DownloadSelect(Enum_DownloadSelect.Initialize),
			new DownloadSelect(Enum_DownloadSelect.Config),
			new DownloadSelect(Enum_DownloadSelect.OnlineDownload)
		};

		private Enum_DownloadSelect e;

		public DownloadSelect(Enum_DownloadSelect _e)
		{
			e = _e;
		}

		public override string ToString()
		{
			// The resource key is "DownloadView_" plus the enum name, e.g. "DownloadView_Program"; a
			// missing key returns null and the box shows no text.
			return Draverio.Common.Properties.Resources.ResourceManager.GetString(string.Format("DownloadView_{0}", e), Draverio.Common.Properties.Resources.Culture);
		}

		public Enum_DownloadSelect E
		{
			get => e;
		}
	}

	public class DownloadConfig
	{
		/// <summary>
		/// Same role as DownloadSelect.List, for configuration flags.
		/// </summary>
		public static readonly List<DownloadConfig> List = new List<DownloadConfig>()
		{
			new DownloadConfig(Enum_DownloadConfig.BackWork),
			new DownloadConfig(Enum_DownloadConfig.AutoClose),
			new DownloadConfig(Enum_DownloadConfig.HintRunToStop),
			new DownloadConfig(Enum_DownloadConfig.HintStopToRun),
			new DownloadConfig(Enum_DownloadConfig.WriteRealTime),
			new DownloadConfig(Enum_DownloadConfig.NotClearHolding),
			new DownloadConfig(Enum_DownloadConfig.DataInitialize)
		};

		private Enum_DownloadConfig e;

		public DownloadConfig(Enum_DownloadConfig _e)
		{
			e = _e;
		}

		public override string ToString()
		{
			// Uses the same key prefix as DownloadSelect, e.g. "DownloadView_BackWork".
			return Draverio.Common.Properties.Resources.ResourceManager.GetString(string.Format("DownloadView_{0}", e), Draverio.Common.Properties.Resources.Culture);
		}

		public Enum_DownloadConfig E
		{
			get => e;
		}
	}


	/// <summary>
	/// DownloadView.xaml 的交互逻辑
	/// </summary>
	public partial class DownloadView
		: UserControl
	{
		/// <summary>
		/// The default turns on every selection flag, so OnlineDownload is set and its "not" checkbox starts
		/// unchecked.
		/// </summary>
		public static readonly DependencyProperty EnumSelectProperty = DependencyProperty.Register("EnumSelect", typeof(Enum_DownloadSelect), typeof(DownloadView), new PropertyMetadata(Enum_DownloadSelect.Program | Enum_DownloadSelect.Comment | Enum_DownloadSelect.Initialize | Enum_DownloadSelect.Config | Enum_DownloadSelect.OnlineDownload, OnPropertyChanged_EnumSelect));
		/// <summary>
		/// Defaults to BackWork alone, so AutoClose and both hints start cleared and disabled, and
		/// DataInitialize is clear, which shows its inverted box as checked.
		/// </summary>
		public static readonly DependencyProperty EnumConfigProperty = DependencyProperty.Register("EnumConfig", typeof(Enum_DownloadConfig), typeof(DownloadView), new PropertyMetadata(Enum_DownloadConfig.BackWork, OnPropertyChanged_EnumConfig));
		public static readonly DependencyProperty CommWayProperty = DependencyProperty.Register("CommWay", typeof(Enum_CommWay), typeof(DownloadView), new PropertyMetadata(Enum_CommWay.Serial, OnPropertyChanged_CommWay));

		/// <summary>
		/// Checkboxes for selection flags; the OnlineDownload box is also kept here even though it is
		/// placed in SP_Setting.
		/// </summary>
		private List<CheckBox> ck_datas;

		/// <summary>
		/// Checkboxes for configuration flags; the DataInitialize box is also kept here even though
		/// it is placed in SP_Data.
		/// </summary>
		private List<CheckBox> ck_configs;

		/// <summary>
		/// A default value never invokes a change callback, so the constructor builds the boxes and
		/// paints them from the defaults itself.
		/// </summary>
		public DownloadView()
		{
			// The lists exist before InitializeComponent so that the change callbacks, which
			// iterate them, do not find them null if a property changes during initialization.
			this.ck_datas = new List<CheckBox>();

			this.ck_configs = new List<CheckBox>();

			this.InitializeComponent();

			// Boxes must exist before the two updates, or those updates would have nothing to
			// paint; SP_Data and SP_Setting come from InitializeComponent.
			this.InitializeCheckBoxs();
			this.UpdateDataCheckBoxs();
			this.UpdateConfigCheckBoxs();
		}

		#region 属性

		public Enum_DownloadSelect EnumSelect
		{
			get => (Enum_DownloadSelect)GetValue(EnumSelectProperty);
			set => SetValue(EnumSelectProperty, value);
		}

		public Enum_DownloadConfig EnumConfig
		{
			get => (Enum_DownloadConfig)GetValue(EnumConfigProperty);
			set => SetValue(EnumConfigProperty, value);
		}

		public Enum_CommWay CommWay
		{
			get => (Enum_CommWay)GetValue(CommWayProperty);
			set => SetValue(CommWayProperty, value);
		}

		#endregion

		#region 属性更改

		/// <summary>
		/// Forwards to the virtual instance method so subclasses can extend the reaction; the same
		/// pattern serves EnumConfig and CommWay.
		/// </summary>
		private static void OnPropertyChanged_EnumSelect(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DownloadView)
			{
				((DownloadView)d).OnEnumSelectChanged(e);
			}
		}

		protected virtual void OnEnumSelectChanged(DependencyPropertyChangedEventArgs e)
		{
			// Repaints first with the value as received; the rule steps below may then change
			// EnumSelect, which re-enters this method and repaints again.
			this.UpdateDataCheckBoxs();

			// While OnlineDownload is cleared, Program is forced on, so Program cannot be off unless OnlineDownload is
			// set.
			if (0 == (this.EnumSelect & Enum_DownloadSelect.OnlineDownload))
			{
				// Example: Comment alone becomes Program | Comment; the nested call finds Program
				// set and changes nothing more.
				this.EnumSelect |= Enum_DownloadSelect.Program;
			}

			// Comment and Initialize depend on Program and are dropped whenever Program is off.
			if (0 == (this.EnumSelect & Enum_DownloadSelect.Program))
			{
				// Example: OnlineDownload | Comment | Initialize becomes OnlineDownload alone, and
				// the nested repaint disables both dependent boxes.
				this.EnumSelect &= ~(Enum_DownloadSelect.Comment | Enum_DownloadSelect.Initialize);
			}
		}

		private static void OnPropertyChanged_EnumConfig(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DownloadView)
			{
				((DownloadView)d).OnEnumConfigChanged(e);
			}
		}

		protected virtual void OnEnumConfigChanged(DependencyPropertyChangedEventArgs e)
		{
			this.UpdateConfigCheckBoxs();

			// BackWork excludes AutoClose and the run/stop hints; setting it clears them.
			if (0 != (this.EnumConfig & Enum_DownloadConfig.BackWork))
			{
				// Example: BackWork | AutoClose becomes BackWork; the nested call finds nothing
				// left to clear and only repaints.
				this.EnumConfig &= ~(Enum_DownloadConfig.AutoClose | Enum_DownloadConfig.HintRunToStop | Enum_DownloadConfig.HintStopToRun);
			}
		}

		private static void OnPropertyChanged_CommWay(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DownloadView)
			{
				((DownloadView)d).OnCommWayChanged(e);
			}
		}

		/// <summary>
		/// Has an empty body, so a CommWay change has no effect on this control unless a subclass
		/// overrides it.
		/// </summary>
		protected virtual void OnCommWayChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		#region 用户控件

		/// <summary>
		/// Sets each Content to null and back to the matching list item so the box redraws and
		/// calls ToString again, picking up text for the current Resources.Culture; assigning the
		/// same object directly would not count as a change.
		/// </summary>
		private void UpdateCheckBoxsContent()
		{
			foreach (var ck in this.ck_datas)
			{
				var ds = (DownloadSelect)ck.Content;

				ck.Content = null;

				ck.Content = DownloadSelect.List.FirstOrDefault(a => a.E == ds.E);
			}

			foreach (var ck in this.ck_configs)
			{
				var ds = (DownloadConfig)ck.Content;

				ck.Content = null;

				ck.Content = DownloadConfig.List.FirstOrDefault(a => a.E == ds.E);
			}
		}

		/// <summary>
		/// Order fixes the layout: selection boxes except OnlineDownload go to SP_Data, configuration boxes
		/// except DataInitialize to SP_Setting, then OnlineDownload is added to SP_Setting and DataInitialize
		/// to SP_Data.
		/// </summary>
		private void InitializeCheckBoxs()
		{
			// First pass: every selection flag except OnlineDownload, placed in SP_Data.
			foreach (var ds in DownloadSelect.List)
			{
				if (ds.E == Enum_DownloadSelect.OnlineDownload)
				{
					continue;
				}

				var ck = new CheckBox();

				ck.Content = ds;
				ck.Margin = new Thickness(0.0, 1.0, 8.0, 1.0);

				// Handlers are attached while IsChecked is still unset, so none runs while the
				// boxes are being built.
				ck.Checked += this.OnDataCheckBoxChecked;
				ck.Unchecked += this.OnDataCheckBoxUnchecked;

				this.ck_datas.Add(ck);

				this.SP_Data.Children.Add(ck);
			}

			foreach (var ds in DownloadConfig.List)
			{
				if (ds.E == Enum_DownloadConfig.DataInitialize)
				{
					continue;
				}

				var ck = new CheckBox();

				ck.Content = ds;
				ck.Margin = new Thickness(0.0, 2.0, 4.0, 2.0);
				ck.HorizontalAlignment = HorizontalAlignment.Left;
				ck.Checked += this.OnConfigCheckBoxChecked;
				ck.Unchecked += this.OnConfigCheckBoxUnchecked;

				this.ck_configs.Add(ck);

				this.SP_Setting.Children.Add(ck);
			}

			// Third pass adds OnlineDownload to SP_Setting after the configuration boxes, yet
			// registers it in ck_datas so the data handlers and updates treat it as a selection
			// flag.
			foreach (var ds in DownloadSelect.List)
			{
				if (ds.E != Enum_DownloadSelect.OnlineDownload)
				{
					continue;
				}

				var ck = new CheckBox();

				ck.Content = ds;
				ck.Margin = new Thickness(0.0, 1.0, 8.0, 1.0);

				ck.Checked += this.OnDataCheckBoxChecked;
				ck.Unchecked += this.OnDataCheckBoxUnchecked;

				this.ck_datas.Add(ck);

				this.SP_Setting.Children.Add(ck);
			}

			// Fourth pass puts DataInitialize into SP_Data after the selection boxes, still
			// registered as a configuration box.
			foreach (var ds in DownloadConfig.List)
			{
				if (ds.E == Enum_DownloadConfig.DataInitialize)
				{
					var ck = new CheckBox();

					ck.Content = ds;
					ck.Margin = new Thickness(0.0, 2.0, 4.0, 2.0);
					ck.HorizontalAlignment = HorizontalAlignment.Left;
					ck.Checked += this.OnConfigCheckBoxChecked;
					ck.Unchecked += this.OnConfigCheckBoxUnchecked;

					this.ck_configs.Add(ck);

					this.SP_Data.Children.Add(ck);
				}
			}
		}

		/// <summary>
		/// Derives each box's IsChecked and IsEnabled from EnumSelect alone. Setting IsChecked
		/// raises Checked or Unchecked, whose handlers write back the bit it already has, and WPF
		/// ignores a dependency property set to an unchanged value, so this does not loop.
		/// </summary>
		private void UpdateDataCheckBoxs()
		{
			foreach (var ck in this.ck_datas)
			{
				if (ck.Content is DownloadSelect)
				{
					var ds = (DownloadSelect)ck.Content;

					if (ds.E == Enum_DownloadSelect.OnlineDownload)
					{
						// OnlineDownload and DataInitialize are inverted: the box is checked when the flag
						// is clear.
						ck.IsChecked = 0 == (ds.E & this.EnumSelect);
					}
					else
					{
						// Example: with Program | Config, the Program and Config boxes are
						// checked, while Comment and Initialize are unchecked but enabled.
						ck.IsChecked = 0 != (ds.E & this.EnumSelect);
					}

					switch (ds.E)
					{
						case Enum_DownloadSelect.Program:
							// Program can be changed only while OnlineDownload is set; otherwise it stays
							// forced on.
							ck.IsEnabled = (0 != (this.EnumSelect & Enum_DownloadSelect.OnlineDownload));
							break;

						case Enum_DownloadSelect.Initialize:
						case Enum_DownloadSelect.Comment:
							// Comment and Initialize follow Program, matching the rule enforced in
							// OnEnumSelectChanged.
							ck.IsEnabled = (0 != (this.EnumSelect & Enum_DownloadSelect.Program));
							break;

						case Enum_DownloadSelect.OnlineDownload:
							ck.IsEnabled = true;
							break;

						default:
							ck.IsEnabled = true;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Same scheme as UpdateDataCheckBoxs, for EnumConfig, with DataInitialize as the inverted
		/// box.
		/// </summary>
		private void UpdateConfigCheckBoxs()
		{
			foreach (var ck in this.ck_configs)
			{
				if (ck.Content is DownloadConfig)
				{
					var ds = (DownloadConfig)ck.Content;

					if (ds.E == Enum_DownloadConfig.DataInitialize)
					{
						ck.IsChecked = 0 == (ds.E & this.EnumConfig);
					}
					else
					{
						ck.IsChecked = 0 != (ds.E & this.EnumConfig);
					}

					switch (ds.E)
					{
						case Enum_DownloadConfig.AutoClose:
						case Enum_DownloadConfig.HintRunToStop:
						case Enum_DownloadConfig.HintStopToRun:
							// These options are locked while BackWork is set, because BackWork
							// clears them.
							ck.IsEnabled = (0 == (this.EnumConfig & Enum_DownloadConfig.BackWork));
							break;

						default:
							ck.IsEnabled = true;
							break;
					}
				}
			}
		}

		#endregion

		#region 监视

		/// <summary>
		/// Each time the control becomes visible the labels are rebuilt, so a culture change made
		/// while it was hidden shows up.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.Property == UserControl.IsVisibleProperty)
			{
				if (this.IsVisible)
				{
					this.UpdateCheckBoxsContent();
				}
			}
		}

		#endregion

		#region 事件

		/// <summary>
		/// Each event is raised with this control as sender and the clicking button's routed args;
		/// with no subscriber a click does nothing.
		/// </summary>
		public event RoutedEventHandler InitSetting;

		public event RoutedEventHandler MemoryAccessment;

		public event RoutedEventHandler Setting;

		#endregion

		#region 事件调用

		private void BN_Ini_Click(object sender, RoutedEventArgs e)
		{
			this.InitSetting?.Invoke(this, e);
		}

		private void BN_Mem_Click(object sender, RoutedEventArgs e)
		{
			this.MemoryAccessment?.Invoke(this, e);
		}

		private void BN_Set_Click(object sender, RoutedEventArgs e)
		{
			this.Setting?.Invoke(this, e);
		}

		/// <summary>
		/// One handler serves all selection boxes; the DownloadSelect in Content says which bit to
		/// change, and the new value then passes through the rules in OnEnumSelectChanged.
		/// </summary>
		private void OnDataCheckBoxChecked(object sender, RoutedEventArgs e)
		{
			if (sender is CheckBox)
			{
				var ck = (CheckBox)sender;

				if (ck.Content is DownloadSelect)
				{
					var ds = (DownloadSelect)ck.Content;

					// Inverted flag: checking the OnlineDownload box clears OnlineDownload, unchecking it sets it.
					if (ds.E == Enum_DownloadSelect.OnlineDownload)
					{
						// Example: with EnumSelect = OnlineDownload | Config, checking the box
						// gives Config, and the rules then add Program.
						this.EnumSelect &= ~ds.E;
					}
					else
					{
						this.EnumSelect |= ds.E;
					}
				}
			}
		}

		/// <summary>
		/// Reverse of OnDataCheckBoxChecked: unchecking OnlineDownload sets that flag, which
		/// unlocks the Program box on the repaint.
		/// </summary>
		private void OnDataCheckBoxUnchecked(object sender, RoutedEventArgs e)
		{
			if (sender is CheckBox)
			{
				var ck = (CheckBox)sender;

				if (ck.Content is DownloadSelect)
				{
					var ds = (DownloadSelect)ck.Content;

					if (ds.E == Enum_DownloadSelect.OnlineDownload)
					{
						this.EnumSelect |= ds.E;
					}
					else
					{
						this.EnumSelect &= ~ds.E;
					}
				}
			}
		}

		/// <summary>
		/// Mirrors OnDataCheckBoxChecked for configuration boxes; a bit set here still passes
		/// through the BackWork rule, so checking BackWork clears AutoClose and both hints.
		/// </summary>
		private void OnConfigCheckBoxChecked(object sender, RoutedEventArgs e)
		{
			if (sender is CheckBox)
			{
				var ck = (CheckBox)sender;

				if (ck.Content is DownloadConfig)
				{
					var ds = (DownloadConfig)ck.Content;

					// Inverted flag: checking DataInitialize clears the bit.
					if (ds.E == Enum_DownloadConfig.DataInitialize)
					{
						this.EnumConfig &= ~ds.E;
					}
					else
					{
						this.EnumConfig |= ds.E;
					}
				}
			}
		}

		private void OnConfigCheckBoxUnchecked(object sender, RoutedEventArgs e)
		{
			if (sender is CheckBox)
			{
				var ck = (CheckBox)sender;

				if (ck.Content is DownloadConfig)
				{
					var ds = (DownloadConfig)ck.Content;

					if (ds.E == Enum_DownloadConfig.DataInitialize)
					{
						// Unchecking DataInitialize sets its bit.
						this.EnumConfig |= ds.E;
					}
					else
					{
						this.EnumConfig &= ~ds.E;
					}
				}
			}
		}

		#endregion
	}
}
