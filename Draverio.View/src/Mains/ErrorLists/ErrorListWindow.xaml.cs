/*
 * Dockable error list panel that shows build errors and warnings in a grid, jumps to their source
 * on double-click, and sends them to the LLM fix helpers. FixAllErrors sorts the listed items by
 * the kind of object that owns them. It feeds the ladder and function-block groups to their
 * helpers and starts one shared LLM_ErrorFixProgress on the project, but only when at least one
 * question was queued. SetDeepThinking stores the flag on all four helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using Draverio.Common.LLM.Gens;
using Draverio.Common.Mains.ErrorLists;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.UI;
using Draverio.LLM.Gens;
using Draverio.Common.UI.ToolBars;
using Draverio.Dock;
using Draverio.Simulate;
using Draverio.View.Mains.ValLists;
using Draverio.View.Programs.FuncBlocks;
using Draverio.View.Programs.Ladders;

namespace Draverio.View.Mains.ErrorLists {
	/// <summary>
	/// ErrorListWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class ErrorListWindow : System.Windows.Controls.UserControl ,IMDockContent ,System.ComponentModel.INotifyPropertyChanged {

		#region 静的

		/// <summary>
		/// Shared by every instance; it is frozen in the static constructor so WPF can use it from
		/// any thread.
		/// </summary>
		static public System.Windows.Media.ImageSource DockIcon;
		static public readonly System.Windows.DependencyProperty ListProperty;

		static ErrorListWindow() {
			DockIcon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Icon/ErrorList.png"));
			// The default is an empty IErrorItem array, so FixAllErrors and FixAllErrors_Checkout
			// can enumerate List before anything has been bound.
			ListProperty = System.Windows.DependencyProperty.Register(
				nameof(List) ,
				typeof(System.Collections.IList) ,
				typeof(ErrorListWindow) ,
				new System.Windows.PropertyMetadata(
					new IErrorItem[0] ,
					OnPropertyChanged_List
				)
			);
			// Freezing makes the bitmap immutable, so it can be shared safely across threads.
			DockIcon.Freeze();
		}
		#endregion

		#region コンストラクタ
		public ErrorListWindow() {
			InitializeComponent();
			InitializeContextMenu();
		}
		#endregion

		#region プロパティ

		public IList List {
			get { return (IList)GetValue(ListProperty); }
			set { SetValue(ListProperty , value); }
		}

		static private void OnPropertyChanged_List(System.Windows.DependencyObject d , System.Windows.DependencyPropertyChangedEventArgs e) {
			if(d is ErrorListWindow view) {
				view.OnListChanged(e);
			}
		}

		/// <summary>
		/// Override hook that runs after List is replaced; the base version does nothing.
		/// </summary>
		protected virtual void OnListChanged(System.Windows.DependencyPropertyChangedEventArgs e) {

		}

		/// <summary>
		/// Each helper keeps its own error grouping and deep-thinking flag. FixAllErrors gives all
		/// of them the same progress object.
		/// </summary>
		LLM_ErrorInLad llm_lad = new LLM_ErrorInLad();
		public LLM_ErrorInLad LLM_Lad => llm_lad;

		LLM_ErrorInFbk llm_fbk = new LLM_ErrorInFbk();
		public LLM_ErrorInFbk LLM_Fbk => llm_fbk;

		LLM_ErrorInModbus llm_modbus = new LLM_ErrorInModbus();
		public LLM_ErrorInModbus LLM_Modbus => llm_modbus;

		LLM_ErrorInSDOModbus llm_sdo_modbus = new LLM_ErrorInSDOModbus();
		public LLM_ErrorInSDOModbus LLM_SDO_Modbus => llm_sdo_modbus;

		object IMDockContent.Header => Draverio.Common.Properties.Resources.Window_Error;
		System.Windows.Media.ImageSource IMDockContent.Icon => DockIcon;
		#endregion

		#region 関数

		protected void InitializeContextMenu() {
			System.Windows.Controls.ContextMenu ctx = new System.Windows.Controls.ContextMenu();
			ctx.Items.Add(new System.Windows.Controls.MenuItem() {
				Command = App.MC.GetCommand(Enum_MUICommand.AI_FixError)
			});
			ctx.Items.Add(new System.Windows.Controls.MenuItem() {
				Command = App.MC.GetCommand(Enum_MUICommand.AI_FixError_DeepThinking)
			});
			ContextMenu = ctx;
		}

		/// <summary>
		/// Applies the DataGridConfigurator settings to the grid inside the UI_Excel control.
		/// </summary>
		public void ApplyConfig() {
			DataGridConfigurator conf = new DataGridConfigurator();
			conf.ApplyConfig(this.UI_Excel.UI_DataGrid);
		}

		public void SetDeepThinking(bool v) {
			llm_lad.IsDeepThinking = v;
			llm_fbk.IsDeepThinking = v;
			llm_modbus.IsDeepThinking = v;
			llm_sdo_modbus.IsDeepThinking = v;
		}

		/// <summary>
		/// The single progress object shared by the helpers collects QA_Total from each FixError
		/// call, and QA_End later counts the answers against that total.
		/// </summary>
		public void FixAllErrors() {
			LLM_ErrorFixProgress progress = new LLM_ErrorFixProgress();
			llm_lad.Progress = progress;
			llm_fbk.Progress = progress;
			llm_modbus.Progress = progress;
			llm_sdo_modbus.Progress = progress;
			List<IErrorItem> errors_lad = new List<IErrorItem>();
			List<IErrorItem> errors_fbk = new List<IErrorItem>();
			List<IErrorItem> errors_modbus = new List<IErrorItem>();
			List<IErrorItem> errors_sdo_modbus = new List<IErrorItem>();
			// Records whether any real error, not just a warning, exists, so the message shown
			// when nothing is sent can tell the two cases apart.
			bool not_warning_found = false;
			bool lls_is_work = false;
			foreach(IErrorItem item in List) {
				if(!item.IsWarning) {
					not_warning_found = true;
				}
				// An item goes only to the first non-null owner in the order Lad, Fbk, Modbus,
				// SDO_Modbus.
				if(item.Lad != null) {
					errors_lad.Add(item);
				} else
				if(item.Fbk != null) {
					errors_fbk.Add(item);
				} else
				if(item.Modbus != null) {
					errors_modbus.Add(item);
				} else
				if(item.SDO_Modbus != null) {
					errors_sdo_modbus.Add(item);
				}
			}
			LLM_Lad.SetErrors(errors_lad);
			// The OR keeps the result true once any helper has sent a question.
			lls_is_work |= LLM_Lad.FixError(LLM_Lad.Errors.Keys.ToList());
			LLM_Fbk.SetErrors(errors_fbk);
			lls_is_work |= LLM_Fbk.FixError(LLM_Fbk.Errors.Keys.ToList());
			// If nothing was sent, or nothing was counted, the progress is never started. The user
			// gets a status message instead.
			if(!lls_is_work || progress.QA_Total == 0) {
				if(not_warning_found) {
					App.MW.ShowUnder(Draverio.Common.Properties.Resources.LLM_NoFixTaskButErrorRemains);
				} else {
					App.MW.ShowUnder(Draverio.Common.Properties.Resources.LLM_NoFixTaskAndError);
				}
				return;
			}
			( App.MC.Pro as Draverio.Core.Project ).StartProgress(progress);
		}


		/// <summary>
		/// Runs once fixing is done. It reports that errors remain if any listed item is not a
		/// warning, and otherwise reports success.
		/// </summary>
		public void FixAllErrors_Checkout() {
			if(
				this.List.Cast<IErrorItem>().Any((_err => !_err.IsWarning))
			) {
				App.MW.ShowUnder(Draverio.Common.Properties.Resources.LLM_NoFixTaskButErrorRemains);
				return;
			}
			App.MW.ShowUnder(Draverio.Common.Properties.Resources.LLM_AllErrorsWereFixed);
		}


		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void IvProp(string name) {
			PropertyChanged?.Invoke(this , new System.ComponentModel.PropertyChangedEventArgs(name));
		}

		/// <summary>
		/// Raising PropertyChanged for Header makes the dock re-read the localized title after the
		/// language changes.
		/// </summary>
		public void IvLang() {
			IvProp(nameof(IMDockContent.Header));
		}
		#endregion

		#region イベント

		/// <summary>
		/// Opens the source of the selected item. Only the active ladder or function-block view is
		/// scrolled and marked, so nothing is marked if another view is in front.
		/// </summary>
		private void UI_Excel_MouseDoubleClick(object sender , System.Windows.Input.MouseButtonEventArgs e) {
			if(!( UI_Excel.UI_DataGrid.SelectedItem is IErrorItem item )) {
				return;
			}
			if(item.Lad != null) {
				App.MW.MainTab.Item_Show(item.Lad);
				if(item.Net != null) {
					// Item_Show is expected to activate the ladder; the position is marked only
					// when the active view really shows this ladder.
					if(item.Lad == App.LV?.ActivedItem?.Lad) {
						string title = Draverio.Common.Properties.Resources.Error;
						if(item.IsWarning) {
							title = Draverio.Common.Properties.Resources.Warning;
						}
						// STL values are placed by the value's ID plus one and the ID of the
						// parent STL unit. For example, a value with ID 2 in unit 7 is marked at
						// 3, 7.
						if(item.LadVal != null && item.Lad.ProgType == Enum_ProgramType.STL) {
							App.LV?.ActivedItem?.ScrollCenterAndSpot(
								item.Net ,
								item.LadVal.ID + 1 , item.LadVal.Parent.StlUnit.ID ,
								Enum_LadSpotBoardCore.Error ,
								title ,
								item.Message
							);
						} else
						if(item.LadUnit != null) {
							App.LV?.ActivedItem?.ScrollCenterAndSpot(
								item.Net ,
								item.LadUnit.X , item.LadUnit.Y ,
								Enum_LadSpotBoardCore.Error ,
								title ,
								item.Message
							);
						} else
						if(item.StlUnit != null) {
							// A whole STL unit is marked at column 0 of its row ID.
							App.LV?.ActivedItem?.ScrollCenterAndSpot(
								item.Net ,
								0 , item.StlUnit.ID ,
								Enum_LadSpotBoardCore.Error ,
								title ,
								item.Message
							);
						} else
						if(item.FbdUnit != null) {
							App.LV?.ActivedItem?.ScrollCenterAndSpot(
								item.Net ,
								item.FbdUnit.X , item.FbdUnit.Y ,
								Enum_LadSpotBoardCore.Error ,
								title ,
								item.Message
							);
						} else {
							// With no unit information, the mark goes to the top-left corner of
							// the network.
							App.LV?.ActivedItem?.ScrollCenterAndSpot(
								item.Net ,
								0 , 0 ,
								Enum_LadSpotBoardCore.Error ,
								title ,
								item.Message
							);
						}
						// Spot-highlights the ladder that owns the network, as well as the
						// scrolled-to position.
						App.LV?.ActivedItem?.SetSpotLad(item.Net.Parent);
					}
				}
			} else
			if(item.Fbk != null) {
				App.MW.MainTab.Item_Show(item.Fbk);
				// The caret moves to the error's line and column only if the active editor shows
				// this function block.
				if(item.Fbk == App.FV.ActivedItem?.Fbk) {
					App.FV.ActivedItem?.SetPosition(item.Line , item.Column);
				}
			} else
			if(item.Modbus != null) {
				// Modbus and SDO Modbus errors open the project's matching table and select the
				// entry.
				App.MW.MainTab.Item_Show(App.MC.Pro.Modbus);
				App.MW.MainTab.MbsView?.ScrollCenterAndSelect(item.Modbus);
			} else
			if(item.SDO_Modbus != null) {
				App.MW.MainTab.Item_Show(App.MC.Pro.SDOModbus);
				App.MW.MainTab.SDOMbsView?.ScrollCenterAndSelect(item.SDO_Modbus);
			}
		}
		#endregion


		protected override void OnPropertyChanged(System.Windows.DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			// The toolbar is built lazily the first time the control becomes visible. The null
			// check on Tree makes sure this happens only once.
			if(
					e.Property == IsVisibleProperty &&
					IsVisible &&
					UI_ToolBar.Tree == null
			) {
				MToolBarTree tree = new MToolBarTree();
				// One group holding a node bound to AI_FixError, with two child entries for the
				// normal and the deep-thinking fix commands.
				MToolBarTree n = tree.AddG().AddO();
				n.Command = App.MC.GetCommand(Enum_MUICommand.AI_FixError);
				n.AddO().Command = App.MC.GetCommand(Enum_MUICommand.AI_FixError);
				n.AddO().Command = App.MC.GetCommand(Enum_MUICommand.AI_FixError_DeepThinking);
				UI_ToolBar.Tree = tree;
			}
		}
	}
}
