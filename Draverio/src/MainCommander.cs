/*
 * Decides whether each user-interface command is currently allowed (CanExecute) and carries it out
 * (Execute). Both methods cast the shared App.MC and App.MW singletons to MainCore and MainWindow
 * and switch on the command's Enum_MUICommand value. Execute calls CanExecute first and does
 * nothing when it returns false. Many actions run other commands through nested Execute calls, and
 * each nested call is checked again. Long actions such as download, simulation and style changes
 * pick their follow-up by setting Pro.ProgEndToDo or ProgEndNext before compiling. The private
 * lasteditscreens list is filled on entering UDV debug and read back by UDVExitDebugForce; the
 * Gather helpers seed Find and Replace from the editor selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Comm.Uploads;
using Draverio.Common.Dialogs.Exports;
using Draverio.Common.Dialogs.Imports;
using Draverio.Common.Files;
using Draverio.Common.Mains.HelpTrees;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.Mains.ValLists.ValElems;
using Draverio.Common.Mains.ValLists.ValInits;
using Draverio.Common.Mains.ValLists.ValMonis;
using Draverio.Common.MessageBoxs;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.Printers;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Simulate;
using Draverio.Common.Threads;
using Draverio.Common.UDVs;
using Draverio.Common.UI;
using Draverio.Common.UI.Focus;
using Draverio.Common.Wizard;
using Draverio.Core;
using Draverio.Core.Params;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STs;
using Draverio.Core.Programs.Values;
using Draverio.Dialogs.Configs;
using Draverio.Dialogs.Configs.Views;
using Draverio.Dialogs.Creators;
using Draverio.Dialogs.Projects;
using Draverio.Dialogs.Projects.Detects;
using Draverio.Dialogs.Projects.STs;
using Draverio.Dialogs.Toplines;
using Draverio.Dock;
using Draverio.Extensions;
using Draverio.Extensions.Interfaces;
using Draverio.Files.SR3;
using Draverio.MarkDown.ImageRedraws;
using Draverio.Test.CodeStatics;
using Draverio.Test.DisasmBinaries;
using Draverio.Test.ElfCycleFills;
using Draverio.Test.InitAuxs;
using Draverio.UDVs;
using Draverio.UDVs.Alerts;
using Draverio.UDVs.Histories;
using Draverio.UDVs.Plugins;
using Draverio.View.Mains.Compares;
using Draverio.View.Mains.Printers;
using Draverio.View.Programs.STs;
using Draverio.View.UDVs.Alerts.Dialogs;
using Draverio.Wizard.Core;




namespace Draverio
{
	/// <summary>
	/// Command call here!
	/// </summary>
	public class MainCommander : IMCommander
	{



		/// <summary>
		/// 检查命令
		/// </summary>
		/// <param name="cmd"></param>
		/// <returns></returns>
		public bool CanExecute(IMCommand cmd)
		{
			// Returns false for a null command, for any command the switch does not list, and
			// whenever evaluating the rules throws. Otherwise the answer comes from two global
			// gates followed by one rule per command group.
			MainCore mc = (MainCore)App.MC;
			MainWindow mw = (MainWindow)App.MW;

			// Execute relies on this: a null command makes CanExecute return false, so Execute
			// returns before it reads cmd.E.
			if (cmd == null) {
				
				return false;
			}

			// Every rule below runs inside this try. A null dereference in a rule, for example on
			// a comparison panel that does not exist yet, disables the command instead of raising
			// an error.
			try {
				#region 通用闸门

				// While MitarixDraw start info is set, new or recent projects are blocked everywhere
				// except in the multi-value wizard view.
				if (cmd.E == Enum_MUICommand.NewProj || cmd.E == Enum_MUICommand.RecentProjects)
					if (App.MW.MainViewState != Enum_MainViewState.ValMultiWizard && App.MitarixDrawStartInfo != null)
						return false;


				// While either transfer runner is busy, project lifecycle, compile, upload and
				// download commands are refused. This gate runs before the per-command rules, so
				// those rules cannot override it.
				if (mc.DownRunner.IsFree == false || mc.UpRunner.IsFree == false) {
					switch (cmd.E) {
						case Enum_MUICommand.NewProj:
						case Enum_MUICommand.OpenProj:
						case Enum_MUICommand.CloseProj:
						case Enum_MUICommand.Compile:
						case Enum_MUICommand.LibPack:
						case Enum_MUICommand.UploadPro:
						case Enum_MUICommand.Download:
						case Enum_MUICommand.DownloadSuperiorSystem:
						case Enum_MUICommand.DetectSuperiorSystem:
							return false;
						default:
							break;
					}
				}

				#endregion


				// This relies on the numeric order of Enum_MUICommand. Every value from MenuFile
				// through MenuHelp counts as a top-level menu and is always enabled, so a new
				// value placed inside that range becomes enabled unconditionally.
				if (cmd.E >= Enum_MUICommand.MenuFile && cmd.E <= Enum_MUICommand.MenuHelp)
					return true;


				// Each case returns its own answer. A case that only breaks, such as zoom outside
				// the editor views, falls through to the final return false.
				switch (cmd.E) {
					case Enum_MUICommand.NewProj:
					case Enum_MUICommand.OpenProj:
					case Enum_MUICommand.RecentProjects:
						// A non-null Progress on the open project blocks the command. The
						// null-conditional lets these commands stay enabled when no project is
						// open at all.
						if (mc.Pro?.Progress != null)
							return false;

						// While the window holds a FullExecutedEXT value, commands that would
						// replace or save the project are disabled.
						if (mw.FullExecutedEXT != null)
							return false;

						return true;

					case Enum_MUICommand.SaveProj:
					case Enum_MUICommand.SaveAsProj:
						// Saving needs an open project and is refused in single-use mode. In that
						// mode CloseProj also shuts the application down.
						if (mc.Pro == null)
							return false;

						if (mw.IsSingleUsed == true)
							return false;

						if (mw.FullExecutedEXT != null)
							return false;

						return true;

					case Enum_MUICommand.CloseProj:
						// In the multi-value wizard view, closing depends only on mc.CAD being
						// present, not on mc.Pro.
						if (mw.MainViewState == Enum_MainViewState.ValMultiWizard) {
							if (mc.CAD == null)
								return false;

							return true;
						}

						if (mc.Pro == null)
							return false;

						if (mc.Pro.Progress != null)
							return false;

						if (mw.FullExecutedEXT != null)
							return false;

						return true;



					case Enum_MUICommand.AnnounceLad:
					case Enum_MUICommand.AnnounceFbk:
					case Enum_MUICommand.AnnounceStb:
					case Enum_MUICommand.AnnounceStlSub:
					case Enum_MUICommand.AnnounceStlMain:
					case Enum_MUICommand.AnnounceDevAll:
					case Enum_MUICommand.AnnounceDevMain:
						// The announce commands only need some view to have focus. Any focus
						// target other than Undefined enables them.
						if (mw.GetFocusView() == Enum_GlobalFocusTarget.Undefined)
							return false;

						return true;


					case Enum_MUICommand.Import:
					case Enum_MUICommand.ImportLad:
					case Enum_MUICommand.ImportPlane:
					case Enum_MUICommand.ImportVar:
					case Enum_MUICommand.ImportAux:
					case Enum_MUICommand.ImportInit:
					case Enum_MUICommand.ImportWord:
					case Enum_MUICommand.ImportSource:
					case Enum_MUICommand.ImportLib:
					case Enum_MUICommand.ImportConf:
						// Import, export and print all share the same four conditions: a project,
						// no running Progress, not single-use, and no FullExecutedEXT.
						if (mc.Pro == null)
							return false;

						if (mc.Pro.Progress != null)
							return false;

						if (mw.IsSingleUsed == true)
							return false;

						if (mw.FullExecutedEXT != null)
							return false;

						return true;


					case Enum_MUICommand.Export:
					case Enum_MUICommand.ExportLad:
					case Enum_MUICommand.ExportPlane:
					case Enum_MUICommand.ExportVar:
					case Enum_MUICommand.ExportAux:
					case Enum_MUICommand.ExportInit:
					case Enum_MUICommand.ExportWord:
					case Enum_MUICommand.ExportSource:
					case Enum_MUICommand.ExportConf:
						if (mc.Pro == null)
							return false;

						if (mc.Pro.Progress != null)
							return false;

						if (mw.IsSingleUsed == true)
							return false;

						if (mw.FullExecutedEXT != null)
							return false;

						return true;


					//
					//	打印
					//
					case Enum_MUICommand.PrintPreview:
					case Enum_MUICommand.PrintPanel:
						if (mc.Pro == null)
							return false;

						if (mc.Pro.Progress != null)
							return false;

						if (mw.IsSingleUsed == true)
							return false;

						if (mw.FullExecutedEXT != null)
							return false;

						return true;

					case Enum_MUICommand.PrintSetting:
						return true;


					// Parameter, device and authority editing is also blocked while the project
					// reports IsLoading.
					case Enum_MUICommand.ParamPro:
					case Enum_MUICommand.DeviceChange:
					case Enum_MUICommand.ParamAuth:
						if (mc.Pro == null)
							return false;

						if (mw.IsSingleUsed == true)
							return false;

						if (mc.Pro.IsLoading == true)
							return false;

						if (mw.FullExecutedEXT != null)
							return false;

						return true;


					//
					//	下载
					//
					case Enum_MUICommand.Download:
					case Enum_MUICommand.DownloadSuperiorSystem:
						{
							// The runner checks here repeat the global gate, so a direct call gets
							// the same answer.
							if (mc.Pro == null)
								return false;

							if (mc.Pro.Progress != null)
								return false;

							if (mc.DownRunner.IsFree == false)
								return false;

							if (mc.UpRunner.IsFree == false)
								return false;

							// In single-use mode the superior-system download is always refused. A
							// plain download needs the license attributes to contain
							// DownloadAuthorized.
							if (mw.IsSingleUsed == true) {
								if (cmd.E == Enum_MUICommand.DownloadSuperiorSystem)
									return false;

								if (mc.Pro.LicenseAttributes.ContainsKey("DownloadAuthorized") == false)
									return false;

								string item = null;
								int count = 0;
								// DownloadRemains must exist, parse as an Int32 and be above zero.
								// For example "3" enables the command, while "0", "-1", "abc" or a
								// missing key disable it.
								if (mc.Pro.LicenseAttributes.TryGetValue("DownloadRemains", out item) == false ||
									Int32.TryParse(item, out count) == false ||
									count <= 0)
									return false;
							}

							return true;
						}

					case Enum_MUICommand.DetectSuperiorSystem:
						if (mc.Pro == null)
							return false;

						if (mc.Pro.Progress != null)
							return false;

						return true;

					//
					//	通信   
					//
					case Enum_MUICommand.UploadPro:
						// Upload does not need an open project. It does need the communication
						// runner to be Idle and both transfer runners to be free.
						if (mc.Pro?.Progress != null)
							return false;

						if (App.MC.ComRunner.E != Enum_ICommRunner.Idle)
							return false;

						if (mc.DownRunner.IsFree == false)
							return false;

						if (mc.UpRunner.IsFree == false)
							return false;

						return true;


					//
					//	编译
					//
					case Enum_MUICommand.Compile:
					case Enum_MUICommand.LibPack:
						if (mc.Pro == null)
							return false;

						if (mc.Pro.Progress != null)
							return false;

						return true;


					//
					//	监控
					//
					case Enum_MUICommand.MonitorHMI:
						// Monitoring is refused while simulating, while either runner is busy, and
						// while the download or upload dialog is on screen. A dialog that was
						// never created counts as not visible.
						if (mc.Pro == null)
							return false;

						if (mc.Pro.Progress != null)
							return false;

						if (mc.Pro.ProjectStatus == Enum_ProjectStatus.Simulate)
							return false;

						if (mc.DownRunner.IsFree == false)
							return false;

						if (mc.UpRunner.IsFree == false)
							return false;

						if (mc.downloaddialog?.IsVisible ?? false)
							return false;

						if (mc.uploaddialog?.IsVisible ?? false)
							return false;

						return true;

					case Enum_MUICommand.EnterMonitor:
						if (mc.Pro == null)
							return false;

						// The edit-while-monitoring toggle is enabled for every project status
						// except Normal.
						if (mc.Pro.ProjectStatus == Enum_ProjectStatus.Normal)
							return false;

						return true;


					case Enum_MUICommand.DownloadPLC:
					case Enum_MUICommand.DownloadHMI:
					case Enum_MUICommand.DeviceReset:
					case Enum_MUICommand.DetectCommDevice:
					case Enum_MUICommand.DetectIpNetworkDevice:
					case Enum_MUICommand.ResetFactory:
					case Enum_MUICommand.UploadProject:
					case Enum_MUICommand.UploadPlanes:
					case Enum_MUICommand.UsbSwitchHmi:
					case Enum_MUICommand.UsbSwitchPlc:
						// The communication object is treated as an IMThread. While its thread is
						// alive these direct device operations are disabled. Only factory reset
						// also needs an open project.
						if (((IMThread)mc.Com).IsAlive)
							return false;

						if (mc.DownRunner.IsFree == false)
							return false;

						if (mc.UpRunner.IsFree == false)
							return false;

						if (cmd.E == Enum_MUICommand.ResetFactory && mc.Pro == null)
							return false;

						return true;

					case Enum_MUICommand.DeviceTest:
						if (mc.Pro == null)
							return false;

						if (mw.IsMonitor == false)
							return false;

						return true;


					case Enum_MUICommand.WizardAuthorityLimitsCfg:
						if (mc.Pro == null)
							return false;

						return true;

					case Enum_MUICommand.ImportPlsBlk:
						if (mc.Pro == null)
							return false;

						return true;

					case Enum_MUICommand.CommTest:
						// The connection test is enabled only while the communication object
						// reports it is not connected.
						return !mc.Com.IsConnected;

					case Enum_MUICommand.SetConfig:
						return true;

					case Enum_MUICommand.SetParams:
						if (mc.Pro == null)
							return false;

						if (mc.Pro.IsLoading == true)
							return false;

						return true;


					//
					//	语言
					//
					case Enum_MUICommand.LanguageEnglish:
					case Enum_MUICommand.LanguageSimplifiedChinese:
					case Enum_MUICommand.LanguageRussian:
					case Enum_MUICommand.LanguageTurkey:
						return true;


					//
					//	设置
					//
					case Enum_MUICommand.CompanyStyleToggleNorrotor:
					case Enum_MUICommand.CompanyStyleToggleSiemens:
					case Enum_MUICommand.CompanyStyleToggleMitsubishi:
					case Enum_MUICommand.CompanyStyleToggleCoDeSys:
						// The toggle for the style that is already active is disabled, so every
						// enabled toggle is a real change. Each toggle is also refused while an
						// open project has a running Progress.
						if (mc.GS.CompanyStyle == Enum_CompanyStyle.Norrotor && cmd.E == Enum_MUICommand.CompanyStyleToggleNorrotor)
							return false;
			
						if (mc.GS.CompanyStyle == Enum_CompanyStyle.Siemens && cmd.E == Enum_MUICommand.CompanyStyleToggleSiemens)
							return false;

						if (mc.GS.CompanyStyle == Enum_CompanyStyle.Mitsubishi && cmd.E == Enum_MUICommand.CompanyStyleToggleMitsubishi)
							return false;
							
						if (mc.GS.CompanyStyle == Enum_CompanyStyle.CoDeSys && cmd.E == Enum_MUICommand.CompanyStyleToggleCoDeSys)
							return false;

						if (mc.Pro != null && mc.Pro.Progress != null)
							return false;

						return true;


					case Enum_MUICommand.ProjectLayoutSiemens:
					case Enum_MUICommand.ProjectLayoutNorrotor:
						return true;


					//
					//	帮助
					//
					case Enum_MUICommand.HelperHome:
						return true;

					case Enum_MUICommand.HelperSite:
						return true;

					case Enum_MUICommand.About:
						return true;


					case Enum_MUICommand.ToplineMenu:
					case Enum_MUICommand.CloseCurrentDocument:
					case Enum_MUICommand.CloseAllDocuments:
					case Enum_MUICommand.ToplineSettings:
					case Enum_MUICommand.CloseAllButThisDocument:
						return true;

					case Enum_MUICommand.HelpHome:
						// Help navigation needs the Help main view. Back and Next also ask the
						// help tab whether its history allows that direction.
						return mw.MainViewState == Enum_MainViewState.Help;

					case Enum_MUICommand.HelpBack:
						if (mw.MainViewState != Enum_MainViewState.Help)
							return false;

						return mw.MainTab.Help_CanBack();

					case Enum_MUICommand.HelpNext:
						if (mw.MainViewState != Enum_MainViewState.Help)
							return false;

						return mw.MainTab.Help_CanNext();

					case Enum_MUICommand.HelpPrint:
						return mw.MainViewState == Enum_MainViewState.Help;


					//
					//	缩放
					//
					case Enum_MUICommand.Scaling:
					case Enum_MUICommand.Descaling:
						// Zoom is allowed only in the editor views listed here. For any other view
						// the break leaves the switch and reaches return false.
						if (mw.MainViewState == Enum_MainViewState.Ladder)
							return true;

						if (mw.MainViewState == Enum_MainViewState.Fbk)
							return true;

						if (mw.MainViewState == Enum_MainViewState.Stl)
							return true;

						if (mw.MainViewState == Enum_MainViewState.Sts)
							return true;
						
						if (mw.MainViewState == Enum_MainViewState.GXWorks3)
							return true;
							
						break;
						
					case Enum_MUICommand.FullSize:
						return true;


					case Enum_MUICommand.ShowValue:
					case Enum_MUICommand.ShowValueToggleUntruly:
					case Enum_MUICommand.ShowValueToggleFalsy:
					case Enum_MUICommand.ShowValueToggleTruly:
						if (mc.Pro == null)
							return false;

						return true;

					case Enum_MUICommand.LadLabelApply:
					case Enum_MUICommand.LadLabelListCheck:
					case Enum_MUICommand.ShowUsed:
						if (mc.Pro == null)
							return false;

						return true;

					case Enum_MUICommand.AddProjectFolder:
					case Enum_MUICommand.OpenProjectFolder:
					case Enum_MUICommand.OpenLadder:
					case Enum_MUICommand.OpenModbus:
						if (mc.Pro == null)
							return false;

						return true;


					//
					//	工程树新建
					//
					case Enum_MUICommand.AddLadder:
					case Enum_MUICommand.AddFuncBlock:
					case Enum_MUICommand.AddFunction:
					case Enum_MUICommand.AddModbus:
					case Enum_MUICommand.AddSDOModbus:
					case Enum_MUICommand.AddValtable:
					case Enum_MUICommand.AddInittable:
					case Enum_MUICommand.AddMonitable:
					case Enum_MUICommand.AddValMulti:
						if (mc.Pro == null)
							return false;

						return true;


					//
					//	工程树删除
					//
					case Enum_MUICommand.DeleteLadder:
					case Enum_MUICommand.DeleteFuncBlock:
					case Enum_MUICommand.DeleteModbus:
					case Enum_MUICommand.DeleteSDOModbus:
					case Enum_MUICommand.DeleteValtable:
					case Enum_MUICommand.DeleteInittable:
					case Enum_MUICommand.DeleteMonitable:
					case Enum_MUICommand.DeleteWatch:
						if (mc.Pro == null)
							return false;

						return true;


					case Enum_MUICommand.FirstDoc:
						if (mw.maintab == null)
							return false;

						return true;

					case Enum_MUICommand.LastDoc:
						if (mw.maintab == null)
							return false;

						return true;


					//
					//	Modbus
					//
					case Enum_MUICommand.WatchModValueJump:
					case Enum_MUICommand.WatchModCommentJump:
					case Enum_MUICommand.WatchModUnlock:
					case Enum_MUICommand.WatchModLock:
					case Enum_MUICommand.WatchModValuelize:
					case Enum_MUICommand.WatchModCommentize:
					case Enum_MUICommand.WatchModValueDown:
						if (App.MC.Pro == null)
							return false;

						if (App.MV == null)
							return false;

						// Modbus watch commands leave the decision to the active Modbus view's
						// IvCanExecute. No active view gives false.
						return App.MV.ActivedItem?.IvCanExecute(cmd) ?? false;


					//
					//	工具栏
					//
					case Enum_MUICommand.ToolbarProjectHelp:
					case Enum_MUICommand.ToolbarProjectExplorer:
					case Enum_MUICommand.ToolbarValElem:
					case Enum_MUICommand.ToolbarValInit:
					case Enum_MUICommand.ToolbarNetwork:
					case Enum_MUICommand.ToolbarValMoni:
					case Enum_MUICommand.ToolbarLad:
					case Enum_MUICommand.ToolbarVPC:
					case Enum_MUICommand.ToolbarProjectCompare:
					case Enum_MUICommand.ToolbarMonitor:
					case Enum_MUICommand.ToolbarDebug:
					case Enum_MUICommand.ToolbarStandard:
						if (App.MC.Pro == null)
							return false;

						return true;

					case Enum_MUICommand.ToolFind:
					case Enum_MUICommand.ToolReplace:
						if (App.MC.Pro == null)
							return false;

						return true;


					case Enum_MUICommand.NumeralHex:
					case Enum_MUICommand.NumeralFormatBIN:
					case Enum_MUICommand.NumeralFormat:
						if (App.MC.Pro == null)
							return false;

						// Number-format toggles change the ladder display, so they are enabled
						// only in the Ladder main view.
						return App.MW.MainViewState == Enum_MainViewState.Ladder;


					//
					//	变量表
					//
					case Enum_MUICommand.ValElemAdd:
					case Enum_MUICommand.ValElemWizard:
					case Enum_MUICommand.SearchAddress:
					case Enum_MUICommand.WatchUsedElementOnlyToggle:
					case Enum_MUICommand.WatchCommentElementOnlyToggle:
						return App.MC.Pro != null;

					case Enum_MUICommand.ValElemDelete:
						{
							if (App.MC.Pro == null)
								return false;

							// Only a table on the User tab can be deleted. A missing tab or the
							// System tab disables deletion.
							IValElemTabItem elemTab = App.MW.GetValElemTabItem();
							return elemTab != null && elemTab.E == Enum_ValElemTabItem.User;
						}

					case Enum_MUICommand.WatchCmdWizard:
					case Enum_MUICommand.WatchMatWizard:
						{
							if (App.MC.Pro == null)
								return false;

							// The wizards are refused only on the System tab. With no element tab
							// at all they stay enabled.
							IValElemTabItem elemTab = App.MW.GetValElemTabItem();
							if (elemTab != null && elemTab.E == Enum_ValElemTabItem.System)
								return false;

							return true;
						}

					case Enum_MUICommand.ValElemDelete2:
						{
							if (App.MC.Pro == null)
								return false;

							IValElemTabItem elemTab = App.MW.GetValElemTabItem();
							if (elemTab == null || elemTab.E != Enum_ValElemTabItem.User)
								return false;

							// Deleting rows needs a User tab and at least one selected element.
							if (App.MW.GetSelectedValElemItems().Count() == 0)
								return false;

							return true;
						}


					//
					//	初始化表
					//
					case Enum_MUICommand.ValInitAdd:
					case Enum_MUICommand.ValInitApply:
					case Enum_MUICommand.ValInitWizard:
					case Enum_MUICommand.ValInitLoad:
					case Enum_MUICommand.ValInitSearchAddress:
						return App.MC.Pro != null;

					case Enum_MUICommand.ValInitDelete2:
						if (App.MC.Pro == null)
							return false;

						if (App.MW.GetSelectedValInitItems().Count() == 0)
							return false;

						return true;

					case Enum_MUICommand.ValInitDelete:
						{
							if (App.MC.Pro == null)
								return false;

							IValInitTabItem initTab = App.MW.GetValInitTabItem();
							return initTab != null && initTab.E == Enum_ValInitTabItem.User;
						}


					//
					//	监控表
					//
					case Enum_MUICommand.ValMoniAdd:
					case Enum_MUICommand.ValMoniMonitor:
					case Enum_MUICommand.WatchMonCntWizard:
					case Enum_MUICommand.WatchMonMatWizard:
					case Enum_MUICommand.WatchMonCmdWizard:
					case Enum_MUICommand.ValMoniSearchAddress:
					case Enum_MUICommand.ValMoniDeleteCell:
					case Enum_MUICommand.ValMoniDeleteAll:
						return App.MC.Pro != null;

					case Enum_MUICommand.ValMoniDelete2:
						if (App.MC.Pro == null)
							return false;

						if (App.MW.GetSelectedValMoniItems().Count() == 0)
							return false;

						return true;

					case Enum_MUICommand.ValMoniDelete:
						{
							if (App.MC.Pro == null)
								return false;

							IValMoniTabItem moniTab = App.MW.GetValMoniTabItem();
							return moniTab != null && moniTab.E == Enum_ValMoniTabItem.User;
						}

					case Enum_MUICommand.StatusWatchMonitor:
					case Enum_MUICommand.StatusWatchForceOn:
						// Writing values needs the project's ladder status to be Monitor.
						// StatusWatchMonitor additionally needs a selected monitor row.
						return App.MC.Pro != null && App.MC.Pro.Status == Enum_LadStatus.Monitor && App.MW.GetSelectedValMoniItems().Count() > 0;

					case Enum_MUICommand.WatchValmaTableWrite:
					case Enum_MUICommand.WatchForceOn:
						return App.MC.Pro != null && App.MC.Pro.Status == Enum_LadStatus.Monitor;

					case Enum_MUICommand.StatusWatchSet:
					case Enum_MUICommand.StatusWatchReset:
						if (App.MC.Pro == null || App.MC.Pro.Status != Enum_LadStatus.Monitor)
							return false;

						// Set and Reset need at least one selected row whose base type is an input
						// or output point.
						if (App.MW.GetSelectedValMoniItems().Count(_item =>
							_item.Store?.Bas?.E == Enum_IValBaseType.InputPoint || _item.Store?.Bas?.E == Enum_IValBaseType.OutputPoint) <= 0)
							return false;

						// They also need no selected row to be a bit-word. For example, one
						// output-point row plus one bit-word row gives a count of 1, so the
						// command is disabled.
						return App.MW.GetSelectedValMoniItems().Count(_item => _item.Store.IsBitWord) < 1;


					case Enum_MUICommand.WatchDelValma:
					case Enum_MUICommand.WatchDel:
						if (App.MC.Pro == null)
							return false;

						// Watch deletion needs an open, non-main ladder in the Ladder view.
						// WatchDel further needs selected argument items.
						if (App.MW.MainViewState != Enum_MainViewState.Ladder)
							return false;

						if (App.LV.ActivedItem == null)
							return false;

						if (App.LV.ActivedItem.Lad == null)
							return false;

						if (App.LV.ActivedItem.Lad.IsMain)
							return false;

						if (cmd.E == Enum_MUICommand.WatchDel && App.MW.GetSelectedLadArgItems().Count() == 0)
							return false;

						return true;


					//
					//	比较
					//
					case Enum_MUICommand.CompareWindow:
					case Enum_MUICommand.Compare:
					case Enum_MUICommand.CompareProject:
						return App.MC.Pro != null;

					case Enum_MUICommand.CompareResetLooking:
					case Enum_MUICommand.CompareCloseProject:
						// These are enabled as soon as a Comparer exists on the main window.
						return mw.Comparer != null;

					case Enum_MUICommand.CompareCopySelectedToLeft:
						// Copying to the left needs a comparison core and a selected program or
						// function-block difference.
						if (mw.compare.Core == null)
							return false;

						if (mw.compare.SelectedProgramDifference != null)
							return true;

						if (mw.compare.SelectedFuncBlockDifference != null)
							return true;

						return false;

					case Enum_MUICommand.CompareNeedleToPre:
						if (mw.compare.Core == null)
							return false;

						// Program differences are checked before function-block ones. With list
						// [A, B, C], looking at A disables Previous, and looking at C disables
						// Next.
						if (mw.compare.ProgramLooking != null)
							return mw.compare.ProgramLooking != mw.compare.ProgramDifferenceList.FirstOrDefault();

						if (mw.compare.FuncBlockLooking != null)
							return mw.compare.FuncBlockLooking != mw.compare.FuncBlockDifferenceList.FirstOrDefault();

						return false;

					case Enum_MUICommand.CompareNeedleToNext:
						if (mw.compare.Core == null)
							return false;

						if (mw.compare.ProgramLooking != null)
							return mw.compare.ProgramLooking != mw.compare.ProgramDifferenceList.LastOrDefault();

						if (mw.compare.FuncBlockLooking != null)
							return mw.compare.FuncBlockLooking != mw.compare.FuncBlockDifferenceList.LastOrDefault();

						return false;


					// Dock
					case Enum_MUICommand.DockWindowWorkSpace:
					case Enum_MUICommand.DockWindowToolbox:
					case Enum_MUICommand.DockWindowLongLine:
					case Enum_MUICommand.DockWindowOptions:
						// Dock window commands ask the root dock panel. No root panel gives false.
						return MDockPanel.RootPanel?.CanExecute(cmd) ?? false;

					case Enum_MUICommand.FloatTab:
					case Enum_MUICommand.DockTab:
					case Enum_MUICommand.CloseFloatTab:
					case Enum_MUICommand.AutoHideTab:
						// Tab docking commands need a tab that the main tab control recorded as
						// ExecutedItem.
						if (App.MW.MainTab.ExecutedItem == null)
							return false;

						return true;


					//
					//	模拟
					//
					case Enum_MUICommand.SimStart:
						// Simulation states gate each command. Start is enabled unless the
						// simulator is Ready, and Step only when Ready.
						return App.MC.Pro != null && App.MC.Sim.Status != Enum_SimulateStatus.Ready;

					case Enum_MUICommand.SimStep:
						return App.MC.Pro != null && App.MC.Sim.Status == Enum_SimulateStatus.Ready;

					case Enum_MUICommand.SimEnd:
						// End is enabled unless the simulator is Stopped. Pause and the stepping
						// commands need it to be Paused.
						return App.MC.Pro != null && App.MC.Sim.Status != Enum_SimulateStatus.Stopped;

					case Enum_MUICommand.SimPause:
					case Enum_MUICommand.SimStepFace:
					case Enum_MUICommand.SimStepEnter:
					case Enum_MUICommand.SimJump:
						return App.MC.Pro != null && App.MC.Sim.Status == Enum_SimulateStatus.Paused;


					//
					//	CoDeSys
					//
					case Enum_MUICommand.HelperCodesysLib0:
					case Enum_MUICommand.HelperCodesysLib1:
					case Enum_MUICommand.HelperCodesysLib2:
						if (App.MC.Pro == null)
							return false;

						// These library helpers need a project whose CodeSys member is set, with
						// the Plc main view active.
						if (App.MC.Pro.CodeSys == null)
							return false;

						if (App.MW.MainViewState != Enum_MainViewState.Plc)
							return false;

						return true;
					
					case Enum_MUICommand.LadCsbarInstanceCreate:
					case Enum_MUICommand.LadCsbarLocalCreate:
					case Enum_MUICommand.LadCsbarGlobalCreate:
						if (App.MC.Pro == null)
							return false;

						if (App.MC.Pro.CodeSys == null)
							return false;

						if (App.MW.MainViewState != Enum_MainViewState.Plc)
							return false;

						// Creating bar entries further needs the active library view to have a
						// library loaded.
						if (App.CsLMV.ActivedItem?.Library == null)
							return false;

						return true;


					//
					//	Gxworks
					//
					case Enum_MUICommand.GotoLine:
						return mc.GXW3Pro != null;


					//
					//	UDV
					//
					case Enum_MUICommand.UDVCreate:
						return true;
					
					case Enum_MUICommand.UDVRemove:
						return mc.UDV != null;

					case Enum_MUICommand.UDVCreateScreen:
					case Enum_MUICommand.UDVCreateWindow:
					case Enum_MUICommand.UDVHistory:
					case Enum_MUICommand.UDVAlertBit:
					case Enum_MUICommand.UDVAlertComparision:
					case Enum_MUICommand.UDVAlertDisable:
						return mc.UDV != null && mc.UDV.Status != Enum_UDVProjectStatus.Execution;

					case Enum_MUICommand.UDVImport:
						return true;

					case Enum_MUICommand.UDVPlugin:
						return true;

					case Enum_MUICommand.UDVEnterDebug:
						return mc.UDV != null && mc.UDV.Status != Enum_UDVProjectStatus.Execution;

					case Enum_MUICommand.UDVExitDebug:
						return mc.UDV != null && mc.UDV.Status == Enum_UDVProjectStatus.Execution;

					case Enum_MUICommand.UDVEnterSimulation:
						// Entering UDV simulation needs a UDV that is not executing and not
						// independent, plus an open project that is not in Monitor status.
						return mc.UDV != null && mc.UDV.Status != Enum_UDVProjectStatus.Execution && mc.UDV.Independent == false
							&& mc.Pro != null && mc.Pro.Status != Enum_LadStatus.Monitor;

					case Enum_MUICommand.UDVEnterDebugRunning:
						return mc.UDV != null && mc.UDV.Status != Enum_UDVProjectStatus.Execution
							&& mc.Pro != null && mc.Pro.Status != Enum_LadStatus.Monitor;

					case Enum_MUICommand.UDVSetting:
						return mc.UDV != null;


					case Enum_MUICommand.UDVDeviceCreateAxis:
					case Enum_MUICommand.UDVDeviceToggleEcat:
					case Enum_MUICommand.UDVDeviceAddEcatDevice:
					case Enum_MUICommand.UDVDeviceToggleEcatAtEvery:
						// Device and axis commands are enabled only when the project's device
						// reports IsMC. A missing project or device gives false.
						return mc.Pro?.Device?.IsMC ?? false;


					case Enum_MUICommand.StatusStepError:
						return mc.Pro != null;
					
					case Enum_MUICommand.GotoVisualizationDesigner:
						{
							// This walks up from the keyboard-focused element to find an StEditor.
							// A context menu lives in its own popup visual tree, so its
							// PlacementTarget is checked to reach the editor it was opened on.
							System.Windows.DependencyObject i = Keyboard.FocusedElement as System.Windows.DependencyObject;
							StEditor j = null;
							while (i != null) {
								if (i is StEditor) {
									j = i as StEditor;
									break;
								} else if (i is ContextMenu) {
									// If the context menu's PlacementTarget is not an StEditor,
									// the walk continues from the menu's own visual parent.
									var menu = (ContextMenu)i;
									if (menu.PlacementTarget is StEditor) {
										j = menu.PlacementTarget as StEditor;
										break;
									}
								}
								
								i = VisualTreeHelper.GetParent(i);
							}
							
							// The command is enabled only when the found editor's Core is an ISTB.
							// No editor gives false.
							return j?.Core is ISTB;
						}


					//
					//	单元测试
					//
					case Enum_MUICommand.UnitTestCodeStatics:
						return true;
						
					case Enum_MUICommand.UnitTestInitAuxes:
						return App.MC.Pro != null;
					
					case Enum_MUICommand.UnitTestElfCycleFills:
						return true;
						
					case Enum_MUICommand.UnitTestMarkdownRedraw:
						return true;
						
					case Enum_MUICommand.UnitTestDisassembleBin:
						return App.MC.Pro != null;
				}
				// Any command not matched above is disabled.
				return false;
			}
			catch (Exception) {
				// Exceptions thrown by any rule are swallowed here and the command counts as
				// unavailable.
				return false;
			}
		}





		/// <summary>
		/// 执行命令
		/// </summary>
		/// <param name="cmd"></param>
		public void Execute(IMCommand cmd)
		{
			// Execute dispatches by cmd.E after the availability check. Cases that start other
			// commands call Execute or App.MC.Execute again.
			MainCore mc = (MainCore)App.MC;
			MainWindow mw = (MainWindow)App.MW;

			// Direct and nested calls both pass this check. For example, SaveAs calling Save is
			// dropped if Save is unavailable at that moment.
			if (CanExecute(cmd) == false)
				return;

			switch (cmd.E) {

				//
				//	工程文件
				//
				case Enum_MUICommand.NewProj:
					// The project is closed first and the creation step is handed over as a
					// delegate.
					App.MC.CloseProject(delegate {
						// The creator dialog is built on first use and cached on MainCore for
						// later calls.
						if (mc.projcreator == null)
							mc.projcreator = new ProjectCreator();
							
						mw.DialogEnter(mc.projcreator);
					});
					break;


				//
				//	选择打开文件夹进行工程文件的打开
				//
				case Enum_MUICommand.OpenProj:
					// The user is offered a save first; the open dialog and everything after it
					// run inside the delegate passed to QuestSave.
					App.MC.QuestSave(() => {
						bool isok = false;
						//调用打开界面
						string filename = mc.ShowOpenProjectDialog(out isok);
						// Each extension preload entry is preloaded and its assembly loaded in
						// order. Its creators' file extensions are then compared
						// case-insensitively with the end of the chosen file name.
						if (isok == true) {
							//插件的打开方式
							foreach (var info in mc.Exts.PreloadInfos) {
								//预装载插件
								info.Preload();
								// Preloading happens for every entry visited, even one whose
								// creators end up matching nothing.
								info.LoadAssembly();
								
								foreach (var creator in info.Creators)
									foreach (string extension in creator.GetProjectFileExtensions()) {
										if (filename.EndsWith(extension, StringComparison.CurrentCultureIgnoreCase))
										{
											// The first creator whose OpenFile returns non-null
											// becomes the current extension. The return then
											// leaves the delegate, so the normal project open
											// below is skipped.
											IExtension e = creator.OpenFile(filename);
											if (e != null)
											{
												((ExtensionManager)mc.Exts).CurrentPreloadInfo = info;
												((ExtensionManager)mc.Exts).Current = e;
												mw.Extension = e;
												return;
											}
										}
									}
							}
							
							//非插件时，先关闭当前项目再打开
							if (mc.Pro != null) {
								// With a project already open, the open is registered as the
								// close's follow-up. CloseProj then runs through Execute, so its
								// checks and monitor handling apply first.
								mc.SetCloseToDo(() => {
									mc.OpenProject(filename);
								});
								Execute(mc.GetCommand(Enum_MUICommand.CloseProj));
								return;
							}

							mc.OpenProject(filename);

						} else {
							// On cancel the comparison preparation is cleared. Compare sets both
							// values before it reaches the same file dialog.
							mc.CmpPro = null;
							mc.IsComparePrepare = false;
						}
					});
					break;


				case Enum_MUICommand.RecentProjects:
					// The recent list is rebound and its selection cleared before the dialog
					// opens, so no earlier pick stays selected.
					mc.recentdialog.ItemsSource = mc.Recents;
					mc.recentdialog.SelectedItem = null;
					mw.DialogEnter(mc.recentdialog);
					break;


				//
				//	保存
				//
				case Enum_MUICommand.SaveProj:
					{
						// An empty file name, or one that AssertProjectFileName rejects, sends the
						// user to SaveAs. SaveAs assigns a new name and comes back here.
						if (String.IsNullOrEmpty(mc.Pro.Filename) == true || mc.AssertProjectFileName(mc.Pro.Filename) == false) {
							Execute(mc.GetCommand(Enum_MUICommand.SaveAsProj));
							return;
						}

						//保存格式
						if (mc.Pro.IsSaveAsSR3Format() == true) {
							// A fresh SR3Saver is created for each save in that format. For other
							// formats the saver is set to null, so none from an earlier save or
							// compile is reused.
							mc.Pro.SR3Saver = new SR3Saver(false);
						} else {
							mc.Pro.SR3Saver = null;
						}

						//保存选项
						Enum_ProjectSaveAttribute attr = mc.Pro.SaveAttribute;
						// Each line clears one bit with AND-NOT and keeps the rest. For example,
						// if SaveAttribute is X|SaveLicense, attr becomes X.
						attr &= ~Enum_ProjectSaveAttribute.SaveLicense;				//不保存许可文件
						attr &= ~Enum_ProjectSaveAttribute.SaveAsCopy;				//不另存为
						attr &= ~Enum_ProjectSaveAttribute.SaveAsOtherCopy;			//不另存为其它格式

						// The recent list is updated after the synchronous save, using the file
						// name that was just saved.
						mc.Pro.SaveSync(attr);
						mc.SetRecent();
					}
					break;


				//
				//	另存为
				//
				case Enum_MUICommand.SaveAsProj:
					{bool isok = false;
					//调用另存为界面
					string filename = mc.ShowSaveProjectDialog(out isok);
					// Cancelling the dialog leaves the project and its file name unchanged.
					if (isok == false)
						break;

					//在保存前移除最近打开项目
					if (string.IsNullOrEmpty(mc.Pro.Filename) == false) {
						// The old file name is removed from Recents (case-insensitive) before the
						// rename. The following Save then records only the new name.
						DatedFile recent = mc.Recents.FirstOrDefault(_recent => _recent.Filename.Equals(mc.Pro.Filename, StringComparison.CurrentCultureIgnoreCase));
						if (recent != null)
							mc.Recents.Remove(recent);
					}

					// SaveProj is re-entered with the new name, so format selection and flag
					// handling happen in one place.
					mc.Pro.Filename = filename;
					Execute(mc.GetCommand(Enum_MUICommand.SaveProj));}
					break;


				//
				//	关闭项目
				//
				case Enum_MUICommand.CloseProj:
					// Any open comparison is closed and its compared project disposed before the
					// main project goes.
					Execute(mc.GetCommand(Enum_MUICommand.CompareCloseProject));
		
					// In Monitor status the close is not done directly. ExitMonitor is set as the
					// follow-up and monitoring is finalized.
					if (mc.Pro.ProjectStatus == Enum_ProjectStatus.Monitor) {
						mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.ExitMonitor;
						mc.Pro.MonitorFinalize();
					} else {
						mc.CloseProject();
					}

					// In single-use mode the application shuts down right after close starts, in
					// both branches.
					if (mw.IsSingleUsed == true) {
						App.Shutdown();
					}

					break;


				//
				//	程序
				//
				case Enum_MUICommand.ParamPro:
					{
						if (mc.Pro == null)
							break;
					
						/////     参数       /////
						mc.MakeSureParamsDialog();
						var paramsdialog = mc.paramsdialog;
						// The dialog edits a clone of the project parameters. The same clone is
						// also put in ExModUnitType.ProParams, so code reading that static value
						// sees the copy being edited.
						var copy = mc.Pro.Para.Clone();
						ExModUnitType.ProParams = copy;
						paramsdialog.Core = copy;
						// Opens the dialog on its password tab. SetParams uses the same setup
						// without this step.
						mc.paramsdialog.TabToPassword();
						paramsdialog.IsDownload = false;
						mw.DialogEnter(paramsdialog);
					}
					break;


				case Enum_MUICommand.DeviceChange:
					if (mc.Pro == null)
						break;
						
					// Device change is delegated to ModifyFolder with a null argument.
					mc.ModifyFolder(null);
					break;
					

				//
				//	档案
				//
				case Enum_MUICommand.ParamAuth:
					if (mc.Pro == null)
						break;
						
					/////     授权       /////
					mw.DialogEnter(mc.authdialog);
					break;


				//////     导出       /////
				case Enum_MUICommand.Export:
					mw.DialogEnter(mc.exportdialog);
					break;


				case Enum_MUICommand.ExportLad:
				case Enum_MUICommand.ExportPlane:
				case Enum_MUICommand.ExportVar:
				case Enum_MUICommand.ExportAux:
				case Enum_MUICommand.ExportInit:
				case Enum_MUICommand.ExportWord:
				case Enum_MUICommand.ExportSource:
					// Each specific export command presets one type in the shared export dialog.
					// The generic Export case opens the dialog without setting a type.
					if (cmd.E == Enum_MUICommand.ExportWord)
						mc.exportdialog.SelectedTypePreview = Enum_ExportType.Word;

					if (cmd.E == Enum_MUICommand.ExportLad)
						mc.exportdialog.SelectedTypePreview = Enum_ExportType.Ladder;

					if (cmd.E == Enum_MUICommand.ExportVar)
						mc.exportdialog.SelectedTypePreview = Enum_ExportType.Variable;

					if (cmd.E == Enum_MUICommand.ExportAux)
						mc.exportdialog.SelectedTypePreview = Enum_ExportType.Auxiliary;

					if (cmd.E == Enum_MUICommand.ExportInit)
						mc.exportdialog.SelectedTypePreview = Enum_ExportType.Initialize;

					if (cmd.E == Enum_MUICommand.ExportPlane)
						mc.exportdialog.SelectedTypePreview = Enum_ExportType.Plane;

					if (cmd.E == Enum_MUICommand.ExportSource)
						mc.exportdialog.SelectedTypePreview = Enum_ExportType.Source;
					
					mw.DialogEnter(mc.exportdialog);
					break;


				case Enum_MUICommand.ExportConf:
					// A new configuration export dialog is created each time instead of reusing a
					// cached one.
					mc.configexportdialog = new ConfigExportDialog();

					mw.DialogEnter(mc.configexportdialog);
					break;


				//
				//	导入
				//
				case Enum_MUICommand.Import:
					mw.DialogEnter(mc.importdialog);
					break;


				case Enum_MUICommand.ImportLad:
				case Enum_MUICommand.ImportPlane:
				case Enum_MUICommand.ImportVar:
				case Enum_MUICommand.ImportAux:
				case Enum_MUICommand.ImportInit:
				case Enum_MUICommand.ImportWord:
				case Enum_MUICommand.ImportSource:
					// ImportLad has no matching assignment below, so the import dialog keeps
					// whatever preview type it had last.
					if (cmd.E == Enum_MUICommand.ImportPlane)
						mc.importdialog.SelectedTypePreview = Enum_ImportType.Plane;

					if (cmd.E == Enum_MUICommand.ImportVar)
						mc.importdialog.SelectedTypePreview = Enum_ImportType.Variable;

					if (cmd.E == Enum_MUICommand.ImportAux)
						mc.importdialog.SelectedTypePreview = Enum_ImportType.Auxiliary;

					if (cmd.E == Enum_MUICommand.ImportInit)
						mc.importdialog.SelectedTypePreview = Enum_ImportType.Initialize;

					if (cmd.E == Enum_MUICommand.ImportWord)
						mc.importdialog.SelectedTypePreview = Enum_ImportType.Word;

					if (cmd.E == Enum_MUICommand.ImportSource)
						mc.importdialog.SelectedTypePreview = Enum_ImportType.Source;

					mw.DialogEnter(mc.importdialog);
					break;


				case Enum_MUICommand.ImportLib:
					{OpenFileDialog dialog = new OpenFileDialog();
					// The filter holds one entry: the localized library label with the ssl
					// pattern.
					dialog.Filter = String.Format("{0}|*.{1}", Common.Properties.Resources.OpenDialog_LibraryFile, "ssl");

					// ShowDialog returns a nullable bool. Anything but true, including closing the
					// window, counts as cancel.
					bool? r = dialog.ShowDialog();
					if (r != true)
						break;
						
					App.MC.Pro.ImportLibrary(dialog.FileName);}

					break;


				case Enum_MUICommand.ImportConf:
					mc.configimportdialog = new ConfigImportDialog();

					mw.DialogEnter(mc.configimportdialog);
					break;


				case Enum_MUICommand.ImportPlsBlk:
					mc.plsblkdialog.Project = mc.Pro;
					mc.plsblkdialog.EditingImage = null;
					mw.DialogEnter(mc.plsblkdialog);
					break;


				//
				//	打印
				//
				case Enum_MUICommand.PrintPreview:
					// While the preview view is active, this command prints that preview directly
					// instead of opening printer selection.
					if (App.MW.MainViewState == Enum_MainViewState.Preview)
					{
						App.MW.MainTab.Preview_Print();
						break;
					}
					
					mw.DialogEnter(mc.printerselectdialog);
					break;


				case Enum_MUICommand.PrintPanel:
					{
						// A null printing document ends the command quietly.
						var doc = mc.GetPrintingDocument();
						if (doc == null)
							break;

						// The first preview tab is reused by swapping its Document. A new preview
						// tab is created only when none exists.
						IPrinterPreviewTabItem tab = mw.MainTab.Preview_First();
						if (tab == null)
						{
							tab = new PrinterPreviewTabItem(doc);
							App.MW.MainTab.Item_Show(tab);
							break;
						}

						tab.Document = doc;
					}
					break;

				case Enum_MUICommand.PrintSetting:
					// The page dialog edits the shared PrinterPage object itself, not a copy.
					mc.printerpagedialog.Core = mc.PrinterPage;
					App.MW.DialogEnter(mc.printerpagedialog);
					break;


				//
				//	编译下载
				//
				case Enum_MUICommand.Download:
					// Download while monitoring only finalizes the monitor session, with
					// EnterSimulation set as the follow-up.
					if (mc.Pro.ProjectStatus == Enum_ProjectStatus.Monitor)
					{
						mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.EnterSimulation;
						mc.Pro.MonitorFinalize();
						break;
					}

					// A download dialog that is already visible stops a second start.
					if (mc.downloaddialog != null && mc.downloaddialog.IsVisible == true)
						break;

					// When start info is present, its code is set to DownloadPrepare before any
					// checks below.
					if (App.MitarixDrawStartInfo != null)
						App.MitarixDrawStartInfo.Code = MitarixDrawCode.DownloadPrepare;

					if (mc.Pro == null || mc.Pro.Progress != null)
						break;

					//
					//	保存格式
					//
					if (mc.Pro.IsSaveAsSR3Format() == true)
					{
						mc.Pro.SR3Saver = new SR3Saver(false);
						// DownloadSelect is a bit set. When the SaveComment bit is clear (AND
						// gives 0), the saver is told to leave comments out.
						if ((mc.com.UICore.DownloadSelect & DownloadSelect.SaveComment) == 0)
							mc.Pro.SR3Saver.DontSaveComment();
					}
					else
					{
						mc.Pro.SR3Saver = null;
					}

					// Download itself is not started here. The compile runs, and the
					// WriteDataSimulateDownload follow-up set first decides what happens after it.
					// Compile, superior-system download, detection and simulation start use the
					// same pattern with different follow-ups.
					mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.WriteDataSimulateDownload;
					mc.Pro.Compile();
					break;


				//
				//	上载
				//
				case Enum_MUICommand.UploadPro:
					if (App.MitarixDrawStartInfo != null)
						App.MitarixDrawStartInfo.Code = MitarixDrawCode.DownloadPrepare;
						
					// Upload stops while the communication runner is not Idle or when the upload
					// dialog has not been created.
					if (App.MC.ComRunner.E != Enum_ICommRunner.Idle)
						break;

					if (mc.uploaddialog == null)
						break;

					// IsComparing is copied before the visibility check, so a CompareProject
					// request marks an upload dialog that is already visible.
					mc.uploaddialog.IsComparing = mc.IsCompareUpload;
					if (mc.uploaddialog.IsVisible == true)
						break;

					mw.DialogEnter(mc.uploaddialog);
					break;


				//
				//	编译
				//
				case Enum_MUICommand.Compile:
					if (App.MitarixDrawStartInfo != null)
						App.MitarixDrawStartInfo.Code = MitarixDrawCode.DownloadPrepare;

					if (mc.Pro == null || mc.Pro.Progress != null)
						break;

					//
					//	保存格式
					//
					if (mc.Pro.IsSaveAsSR3Format() == true)
					{
						mc.Pro.SR3Saver = new SR3Saver(false);
					}
					else
					{
						mc.Pro.SR3Saver = null;
					}

					mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.None;
					mc.Pro.Compile();
					break;


				case Enum_MUICommand.LibPack:
					if (mc.Pro == null || mc.Pro.Progress != null)
						break;

					mc.libpackdialog.Core = mc.Pro.PresavedLibrary;
					mw.DialogEnter(mc.libpackdialog);
					break;


				//
				//	监控
				//
				case Enum_MUICommand.MonitorHMI:
					if (mc.Pro == null || mc.Pro.Progress != null)
						break;

					if (mc.Pro.ProjectStatus == Enum_ProjectStatus.Monitor)
					{
						mc.Pro.MonitorFinalize();
						break;
					}

					mc.Pro.MonitorPrepare();
					break;


				case Enum_MUICommand.EnterMonitor:
					// Both edit-while-monitoring flags move together. They are cleared only when
					// both are true; any other mix, for example true/false, sets both to true.
					if (mc.GS.CanEditWhileMonitor && mc.GS.MouseLeftEditWhileMonitor)
					{
						mc.GS.CanEditWhileMonitor = false;
						mc.GS.MouseLeftEditWhileMonitor = false;
					}
					else
					{
						mc.GS.CanEditWhileMonitor = true;
						mc.GS.MouseLeftEditWhileMonitor = true;
					}
					// Toggle commands are refreshed so their checked state shows the new flags.
					mc.InvalidateToggleCommands();
					break;


				//
				//	下载
				//
				case Enum_MUICommand.DownloadPLC:
					// The controller, indicator and factory-reset cases share one DownloadRunner
					// instance. Each sets its target and the auto-detect setting, then starts it;
					// the busy gate in CanExecute stops overlapping runs.
					DownloadRunner downRunnerHMI = (DownloadRunner)mc.DownRunner;
					downRunnerHMI.EnumTarget = Enum_DownloadTarget.Controller;
					downRunnerHMI.AutoDetectWhileCommFailed = mc.GS.IsAutoDetectWhileCommunicationFailed;
					downRunnerHMI.Start();
					break;


				case Enum_MUICommand.DownloadHMI:
					DownloadRunner downRunnerPLC = (DownloadRunner)mc.DownRunner;
					downRunnerPLC.EnumTarget = Enum_DownloadTarget.Indicator;
					downRunnerPLC.AutoDetectWhileCommFailed = mc.GS.IsAutoDetectWhileCommunicationFailed;
					downRunnerPLC.Start();
					break;


				case Enum_MUICommand.ResetFactory:
					// Factory reset asks for confirmation; any answer other than Yes stops it.
					if (App.MW.ShowYesNo(Common.Properties.Resources.Quest_ResetFactory) != Enum_MessageBoxResult.Yes)
						break;

					DownloadRunner downRunner = (DownloadRunner)mc.DownRunner;
					downRunner.EnumTarget = Enum_DownloadTarget.FactoryReset;
					downRunner.AutoDetectWhileCommFailed = mc.GS.IsAutoDetectWhileCommunicationFailed;
					downRunner.Start();
					break;


				//
				//	上载
				//
				case Enum_MUICommand.UploadProject:
					// Both upload cases share one UploadRunner and differ only in EnumTarget.
					UploadRunner mlRemote = (UploadRunner)mc.UpRunner;
					mlRemote.EnumTarget = Enum_UploadTarget.DeviceRemote;
					mlRemote.AutoDetectWhileCommFailed = mc.GS.IsAutoDetectWhileCommunicationFailed;
					mlRemote.Start();
					break;


				case Enum_MUICommand.UploadPlanes:
					UploadRunner mlPlanes = (UploadRunner)mc.UpRunner;
					mlPlanes.EnumTarget = Enum_UploadTarget.DevicePlaneRemote;
					mlPlanes.AutoDetectWhileCommFailed = mc.GS.IsAutoDetectWhileCommunicationFailed;
					mlPlanes.Start();
					break;


				case Enum_MUICommand.DownloadSuperiorSystem:
					if (mc.Pro == null || mc.Pro.Progress != null)
						break;

					if (mc.Pro.IsSaveAsSR3Format() == true)
					{
						mc.Pro.SR3Saver = new SR3Saver(false);
					}
					else
					{
						mc.Pro.SR3Saver = null;
					}

					// The superior-system download also runs as a compile follow-up.
					mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.DownloadSuperiorSystem;
					mc.Pro.Compile();
					break;


				case Enum_MUICommand.DetectSuperiorSystem:
					if (mc.Pro == null || mc.Pro.Progress != null)
						break;

					if (mc.Pro.IsSaveAsSR3Format() == true)
					{
						mc.Pro.SR3Saver = new SR3Saver(false);
					}
					else
					{
						mc.Pro.SR3Saver = null;
					}

					//iddo为编译完后做的事情
					mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.PrepareSrc;
					// Detection compiles with PrepareSrc as the follow-up step.
					mc.Pro.Compile();
					break;


				//
				//	通信
				//
				case Enum_MUICommand.DeviceReset:
					// The result of the tester's Test call selects either the success message or
					// the error message.
					if (((CommTestor)mc.ComTestor).Test() == true)
						App.MW.ShowMsgBox(Common.Properties.Resources.Message_CommunicateSuccess);
					else
						App.MW.ShowError(Common.Properties.Resources.Message_CommunicateFailed);

					break;

				case Enum_MUICommand.DetectCommDevice:
					// Detection runs on the shared superior-system object before the dialog is
					// shown.
					DownloadSuperiorSystem superior = (DownloadSuperiorSystem)mc.DownSuper;

					superior.DetectConnect();

					// Core is set to null and then to the same object, so the dialog sees a new
					// value on every open.
					mc.commdetectdialog.Core = null;
					mc.commdetectdialog.Core = superior;
					App.MW.DialogEnter(mc.commdetectdialog);
					break;

				case Enum_MUICommand.DetectIpNetworkDevice:
					// The network result dialog is created on first use and bound to the download
					// runner.
					if (mc.netdevresdialog == null)
						mc.netdevresdialog = new DetectNetworkResultDialog();

					mc.netdevresdialog.Runner = mc.downrunner;
					// The dialog gets a clone of the runner's network parameters, not the live
					// object.
					mc.netdevresdialog.Params = mc.downrunner.Com.NetParams.Clone();
					mc.netdevresdialog.FindAddressFamily();
					App.MW.DialogEnter(mc.netdevresdialog);
					break;


				case Enum_MUICommand.UsbSwitchPlc:
					mc.UsbSwitcher.SwitchPlc();
					break;

				case Enum_MUICommand.UsbSwitchHmi:
					mc.UsbSwitcher.SwitchHmi();
					break;


				case Enum_MUICommand.DeviceTest:
					// The communication debug dock is created if missing, then shown.
					mw.DockCreateIfNotExists(Enum_DockOption.ComDbg, mw.comdbg);
					mw.DockShow(Enum_DockOption.ComDbg);
					break;


				//
				//	认证
				//
				case Enum_MUICommand.WizardAuthorityLimitsCfg:
					{
						// Each plane is cloned into a new list, so the dialog edits copies of the
						// project's planes.
						mc.planedialog.Items = mc.Pro.Planes.Select(_plane => _plane.Clone()).ToList();
						mw.DialogEnter(mc.planedialog);
					}
					break;


				case Enum_MUICommand.CommTest:
					mw.DialogEnter(mc.commtestdialog);
					break;


				//
				//	设置
				//
				case Enum_MUICommand.SetConfig:
					// The settings dialog is created on first use. Each open gives it a fresh
					// clone of the global settings and a rebuilt menu tree.
					if (mc.configdialog == null)
						mc.configdialog = new AppConfigDialog();

					mc.configdialog.Core = mc.GS.Clone();
					mc.configdialog.MenuBarTree = ((AlmeRo.App)Application.Current).CreateDemoMenuBarTree();
					mc.configdialog.ResetFontAndColor();
					
					// Lang values 0, 1 and 2 select the dialog language. Value 3, set by
					// LanguageTurkey, matches none of these, so no language setter is called.
					if (App.LS.Lang == 0)
						mc.configdialog.SetEnglish();

					if (App.LS.Lang == 1)
						mc.configdialog.SetSimplifyChinese();

					if (App.LS.Lang == 2)
						mc.configdialog.SetRussian();

					mc.configdialog.LoadThemes();

					mw.DialogEnter(mc.configdialog);
					break;

				case Enum_MUICommand.SetParams:
					{
						mc.MakeSureParamsDialog();
						var dialog = mc.paramsdialog;
						var cloneParams = mc.Pro.Para.Clone();
						ExModUnitType.ProParams = cloneParams;
						dialog.Core = cloneParams;
						mc.paramsdialog.IsDownload = false;
						mw.DialogEnter(mc.paramsdialog);
					}
					break;


				//
				//	语言
				//
				case Enum_MUICommand.LanguageEnglish:
				case Enum_MUICommand.LanguageSimplifiedChinese:
				case Enum_MUICommand.LanguageRussian:
				case Enum_MUICommand.LanguageTurkey:
					// Language index mapping: English 0, simplified Chinese 1, Russian 2, Turkey
					// 3.
					int le = 0;
					if (cmd.E == Enum_MUICommand.LanguageSimplifiedChinese)
						le = 1;
						
					if (cmd.E == Enum_MUICommand.LanguageRussian)
						le = 2;

					if (cmd.E == Enum_MUICommand.LanguageTurkey)
						le = 3;
				
					// After the language index changes, every command refreshes its text through
					// IvLang, and then the system register comments do the same.
					App.LS.Lang = le;
					
					foreach (var command in mc.GetCommands()) {
						if (command is MUICommand)
							((MUICommand)command).IvLang();
						else if (command is MCommand)
							((MCommand)command).IvLang();
					}
					
					((ValSystem)App.VS).SystemRegistersCommentIvLang(null);

					// One status-bar message is shown for the chosen index.
					if (le == 0) mw.ShowUnder("Switch language to English.");
					if (le == 1) mw.ShowUnder("切换语言为 中文");
					if (le == 2) mw.ShowUnder("Switch language to Russian.");
					if (le == 3) mw.ShowUnder("Switch language to Turkey.");
					break;


				//
				//	公司样式
				//
				case Enum_MUICommand.CompanyStyleToggleNorrotor:
				case Enum_MUICommand.CompanyStyleToggleSiemens:
				case Enum_MUICommand.CompanyStyleToggleMitsubishi:
				case Enum_MUICommand.CompanyStyleToggleCoDeSys:

				{	Action<Enum_MUICommand> action = e => {
						// The action stores the chosen style in the global settings and announces
						// it. When the open project's kind does not match the new style, a second
						// note is shown.
						switch (e) {
							case (Enum_MUICommand.CompanyStyleToggleNorrotor):
								mc.GS.CompanyStyle = Enum_CompanyStyle.Norrotor;
								mw.ShowUnder(Common.Properties.Resources.Message_SwitchCompanyStyleToNorrotor);

								if (mc.Pro != null && mc.Pro.CodeSys != null)
									mw.ShowUnder(Common.Properties.Resources.Message_OpeningProjectIsCoDeSys);

								break;

							case (Enum_MUICommand.CompanyStyleToggleSiemens):
								mc.GS.CompanyStyle = Enum_CompanyStyle.Siemens;
								mw.ShowUnder(Common.Properties.Resources.Message_SwitchCompanyStyleToSiemens);

								if (mc.Pro != null && mc.Pro.CodeSys != null)
									mw.ShowUnder(Common.Properties.Resources.Message_OpeningProjectIsCoDeSys);
								
								break;

							case (Enum_MUICommand.CompanyStyleToggleMitsubishi):
								mc.GS.CompanyStyle = Enum_CompanyStyle.Mitsubishi;
								mw.ShowUnder(Common.Properties.Resources.Message_SwitchCompanyStyleToMITSUBISHI);

								if (mc.Pro != null && mc.Pro.CodeSys != null)
									mw.ShowUnder(Common.Properties.Resources.Message_OpeningProjectIsCoDeSys);

								break;

							case (Enum_MUICommand.CompanyStyleToggleCoDeSys):
								mc.GS.CompanyStyle = Enum_CompanyStyle.CoDeSys;
								mw.ShowUnder(Common.Properties.Resources.Message_SwitchCompanyStyleToCoDeSys);

								// This last case reports the opposite condition from the first
								// three.
								if (mc.Pro != null && mc.Pro.CodeSys == null)
									mw.ShowUnder(Common.Properties.Resources.Message_OpeningProjectIsNotCoDeSys);
								break;
						}
					};

					// With a project open, the user must confirm, because the style is applied
					// only after a successful recompile.
					if (mc.Pro != null) {
						if (App.MW.ShowYesNo(Common.Properties.Resources.Message_ChangeProjectCauseCompanyStyle) != Enum_MessageBoxResult.Yes)
							break;

						//切换到三菱样式时，所有网络都要启用
						if (cmd.E == Enum_MUICommand.CompanyStyleToggleMitsubishi) {
							// For this toggle every ladder network must be enabled. The scan only
							// records whether any network has IsUsed false; the unit callback does
							// nothing.
							bool unused = false;
							mc.Pro.ForEachLadUnit(
								_unit => {},
								_net => {
									if (_net.IsUsed == false)
										unused = true;
								}
							);

							// If the user declines to enable all networks, Execute returns at once
							// and the style stays as it was.
							if (unused) {
								if (App.MW.ShowYesNo(Common.Properties.Resources.Message_UsedAllNetworkInMITSUBISHI) != Enum_MessageBoxResult.Yes)
									return;

								mc.Pro.ForEachLadUnit(
								_unit => { },
								_net => {
									_net.IsUsed = true;
								}
							);
							}
						}

						//编译
						mc.Pro.ProgEndNext = () => {
							// This callback runs after the compile. On failure it reports and
							// stops; on success it applies the style and then runs the three
							// restyle steps in the order shown.
							if (mc.Pro.IsCompileSuccessed == false) {
								mw.ShowUnder(Common.Properties.Resources.Message_CompileFailedToSwitchCompanyStyle);
								return;
							}
							
							action(cmd.E);

							mc.ProjectOtherCorpoFinalize();
							mc.ProjectOtherCorpoStylelizePreview();
							mc.ProjectOtherCorpoStylelize();
						};
						// The compile is invalidated first so a full compile runs, without the
						// automatic save.
						mc.Pro.InvalidateCompile();
						mc.Pro.CompileWithoutAutoSave();
						break;
					}

					// Without a project the style is applied directly, with no compile.
					action(cmd.E);
					break;}


				//
				//	布局样式
				//
				case Enum_MUICommand.ProjectLayoutNorrotor:
				case Enum_MUICommand.ProjectLayoutSiemens:

				{
					// The layout defaults to the first style and message; the other command
					// replaces both before they are applied.
					var layout = Enum_LayoutStyle.Siemens;
					string msg = Common.Properties.Resources.Message_SwitchLayoutStyleToSiemens;

					if (cmd.E == Enum_MUICommand.ProjectLayoutNorrotor)
					{
						layout = Enum_LayoutStyle.Norrotor;
						msg = Common.Properties.Resources.Message_SwitchLayoutStyleToTranditional;
					}

					mc.GS.LayoutStyle = layout;
					mw.LayoutStyleChange();
					mw.ShowUnder(msg);}
					break;


				//
				//	缩放
				//
				case Enum_MUICommand.Scaling:
					// Zoom moves in steps of 0.05, clamped to the range 0.5 to 2. For example,
					// 1.98 becomes min(2.03, 2) = 2.
					App.MW.Scale = Math.Min(App.MW.Scale + 0.05, 2d);
					break;

				case Enum_MUICommand.Descaling:
					// For example, 0.52 becomes max(0.47, 0.5) = 0.5.
					App.MW.Scale = Math.Max(App.MW.Scale - 0.05, 0.5);
					break;

				case Enum_MUICommand.FullSize:
					// Flips the full-screen maximize state.
					mw.IsFullScreenMaximize = !mw.IsFullScreenMaximize;
					break;


				//
				//	显示值
				//
				case Enum_MUICommand.ShowValue:
					//ShowValueMode
					if (mc.Pro.ShowValueMode == Enum_ShowValueMode.Falsy)
						mc.Pro.ShowValueMode = Enum_ShowValueMode.Untruly;

					else if (mc.Pro.ShowValueMode == Enum_ShowValueMode.Untruly)
						mc.Pro.ShowValueMode = Enum_ShowValueMode.Truly;

					else if (mc.Pro.ShowValueMode == Enum_ShowValueMode.Truly)
						mc.Pro.ShowValueMode = Enum_ShowValueMode.Falsy;

					// The chain above cycles Falsy, then Untruly, then Truly, then back to Falsy.
					// Any other mode is left unchanged. The result is copied to the global
					// settings and every ladder view is redrawn.
					mc.gs.ShowValueMode = mc.Pro.ShowValueMode;

					App.LV.ForEach(_lv => _lv.Update());
					break;

				case Enum_MUICommand.ShowValueToggleUntruly:
					//ShowValueMode
					mc.gs.ShowValueMode = mc.Pro.ShowValueMode = Enum_ShowValueMode.Untruly;

					// Each direct toggle sets the mode on the project and in the global settings
					// in one chained assignment, then redraws the ladder views.
					App.LV.ForEach(_lv => _lv.Update());
					break;

				case Enum_MUICommand.ShowValueToggleFalsy:
					//ShowValueMode
					mc.gs.ShowValueMode = mc.Pro.ShowValueMode = Enum_ShowValueMode.Falsy;

					App.LV.ForEach(_lv => _lv.Update());
					break;

				case Enum_MUICommand.ShowValueToggleTruly:
					//ShowValueMode
					mc.gs.ShowValueMode = mc.Pro.ShowValueMode = Enum_ShowValueMode.Truly;

					App.LV.ForEach(_lv => _lv.Update());
					break;


				case Enum_MUICommand.LadLabelApply:
					mc.Pro.ApplyAllLabel();
					break;

				case Enum_MUICommand.LadLabelListCheck:
					mc.Pro.CreateUndefinedLabelList();
					break;


				case Enum_MUICommand.ShowUsed:
					// XOR flips the NIName flag only. For example, HexNumber becomes
					// HexNumber|NIName, and a second call returns it to HexNumber.
					mc.Pro.ShowMode ^= Enum_ShowMode.NIName;
					mc.GS.ShowMode = mc.Pro.ShowMode;
					App.LV.ForEach(_lv => _lv.Update());
					App.SV.Update();
					break;


				//
				//	工具栏
				//
				case Enum_MUICommand.ToolbarProjectExplorer:
					mw.DockShow(Enum_DockOption.ProjTree);
					break;

				case Enum_MUICommand.ToolbarValElem:
					mw.DockShow(Enum_DockOption.ValElem);
					break;

				case Enum_MUICommand.ToolbarValInit:
					mw.DockShow(Enum_DockOption.ValInit);
					break;

				case Enum_MUICommand.ToolbarValMoni:
					mw.DockShow(Enum_DockOption.ValMoni);
					break;

				case Enum_MUICommand.ToolbarNetwork:
					mw.DockShow(Enum_DockOption.Net);
					break;

				case Enum_MUICommand.ToolbarLad:
					mw.DockShow(Enum_DockOption.Lad);
					break;

				case Enum_MUICommand.ToolbarVPC:
					mw.MainTab.Item_Show(mc.Pro.VPS);
					break;

				case Enum_MUICommand.ToolbarProjectCompare:
					App.MW.DockShow(Enum_DockOption.Compare);
					break;

				case Enum_MUICommand.ToolbarMonitor:
					mw.DockShow(Enum_DockOption.Monitor);
					break;

				case Enum_MUICommand.ToolbarDebug:
					mw.DockShow(Enum_DockOption.Debug);
					break;

				case Enum_MUICommand.ToolbarStandard:
					mw.DockShow(Enum_DockOption.Standard);
					break;


				//
				//	查找替换
				//
				case Enum_MUICommand.ToolFind:
					// The editor selection is loaded into the find box before the panel is shown.
					// An empty selection leaves the box unchanged.
					GatherFindItem();
					mw.DockShow(Enum_DockOption.Find);
					break;

				case Enum_MUICommand.ToolReplace:
					GatherReplaceItem();
					mw.DockShow(Enum_DockOption.Replace);
					break;


				//
				//	工程树新建
				//
				case Enum_MUICommand.AddLadder:
					{var sbrEntry = mw.GetProjTreeSelectedItem();
					// The new ladder's dotted folder name is built from the selected tree folder.
					// A selection that is not a subroutine folder starts from the root entry,
					// which gives an empty name.
					var bkrEntry = mw.GetProjTreeSbrEntry();
					var folders = new List<IProjTreeItem>();
					var folderBuilder = new StringBuilder();

					//点击的是根
					if (sbrEntry == null || sbrEntry.E != Enum_ProjTreeItem.Folder || sbrEntry.F != Enum_ProjTreeFolder.USRsbrs)
						sbrEntry = bkrEntry;

					//逐个级联地添加
					while (sbrEntry != null && sbrEntry != bkrEntry) {
						// Folders are collected from the selection upward. The walk stops at the
						// root entry or at a parent whose Data is not a tree item.
						folders.Add(sbrEntry);

						if (sbrEntry.View?.Parent?.Data is IProjTreeItem)
							sbrEntry = (IProjTreeItem)sbrEntry.View?.Parent?.Data;
						else
							break;
					}

					// The upward list is joined in reverse. For example, root > Motion > Axis
					// yields [Axis, Motion], which becomes "Motion.Axis".
					for (int i = folders.Count - 1; i >= 0; i--) {
						folderBuilder.Append(folders[i].Header.ToString());
						if (i > 0)
							folderBuilder.Append(".");
					}
					string foldername = folderBuilder.ToString();

					// After the ladder is added, its tree node is found by Path under the root
					// entry, selected, scrolled into view and opened for renaming.
					var lad = mc.Pro.AddLad(foldername);
					var itemTreeView = bkrEntry.View[lad.Path];

					itemTreeView.Root.SelectedItem = itemTreeView.Data;
					itemTreeView.Root.ScrollIntoView(itemTreeView);
					itemTreeView.Root.Rename();}
					break;


				case Enum_MUICommand.AddFuncBlock:
					{var fbkEntry = mw.GetProjTreeSelectedItem();
					var fccEntry = mw.GetProjTreeFbkEntry();
					var folders = new List<IProjTreeItem>();
					var folderBuilder = new StringBuilder();

					//点击的是根
					if (fbkEntry == null || fbkEntry.E != Enum_ProjTreeItem.Folder || fbkEntry.F != Enum_ProjTreeFolder.FCCs)
						fbkEntry = fccEntry;

					//逐个级联地添加
					while (fbkEntry != null && fbkEntry != fccEntry) {
						folders.Add(fbkEntry);

						if (fbkEntry.View?.Parent?.Data is IProjTreeItem)
							fbkEntry = (IProjTreeItem)fbkEntry.View?.Parent?.Data;
						else
							break;
					}

					for (int i = folders.Count - 1; i >= 0; i--) {
						folderBuilder.Append(folders[i].Header.ToString());
						if (i > 0)
							folderBuilder.Append(".");
					}
					string foldername = folderBuilder.ToString();

					// The function block is built the same way as the ladder above, with the FCCs
					// folder and the function-block root entry.
					var fbk = mc.Pro.AddFbk(foldername);
					var itemTreeView = fccEntry.View[fbk.Path];

					itemTreeView.Root.SelectedItem = itemTreeView.Data;
					itemTreeView.Root.ScrollIntoView(itemTreeView);

					itemTreeView.Root.Rename();}
					break;


				case Enum_MUICommand.AddFunction:
					{
						var sdialog = mc.stattrsdialog;
						var ss1131 = mc.Pro as Project;
						// The new ST wraps a fresh Lad of the project. Its Name and FunctionName
						// are made unique against the existing Sts before the dialog opens in
						// IsNew mode.
						var st = new St(new Lad(ss1131, false));

						st.Name = ss1131.Sts.GetUniqueName(st.Name, _st => _st.Name, st); 
						st.FunctionName = ss1131.Sts.GetUniqueName(st.FunctionName, _st => _st.FunctionName, st); 

						sdialog.IsNew = true;
						sdialog.Core = st;
						mw.DialogEnter(sdialog);
					}
					break;


				case Enum_MUICommand.AddModbus:
					// Clearing Core makes the dialog start with no existing Modbus entry.
					mc.modbusdialog.Core = null;
					App.MW.DialogEnter(mc.modbusdialog);
					break;

				case Enum_MUICommand.AddSDOModbus:
					mc.sdomodbusdialog.Core = null;
					App.MW.DialogEnter(mc.sdomodbusdialog);
					break;


				case Enum_MUICommand.AddValtable:
					// Adding a table shows its dock first and then creates the table, both through
					// App.MC.Execute.
					App.MC.Execute(Enum_MUICommand.ToolbarValElem);
					App.MC.Execute(Enum_MUICommand.ValElemAdd);
					break;

				case Enum_MUICommand.AddInittable:
					App.MC.Execute(Enum_MUICommand.ToolbarValInit);
					App.MC.Execute(Enum_MUICommand.ValInitAdd);
					break;

				case Enum_MUICommand.AddMonitable:
					App.MC.Execute(Enum_MUICommand.ToolbarValMoni);
					App.MC.Execute(Enum_MUICommand.ValMoniAdd);
					break;

				case Enum_MUICommand.AddValMulti:
					App.MC.Execute(Enum_MUICommand.ToolbarVPC);
					// Opens the VPC tab and then starts the ValMulti wizard.
					App.MC.WS.Start(Enum_IWizardSystem.ValMulti);
					break;


				//
				//	工程树删除
				//
				case Enum_MUICommand.DeleteLadder:
					// Deletion acts on the active ladder in the Ladder view. Without one, only a
					// hint is shown.
					if (App.MW.MainViewState != Enum_MainViewState.Ladder || App.LV.ActivedItem?.Lad == null)
					{
						App.MW.ShowUnder(Common.Properties.Resources.Message_OpenSubRoutineToDelete);
						break;
					}

					// The main routine is refused with a warning, and deletion needs a Yes.
					if (App.LV.ActivedItem.Lad.IsMain == true)
					{
						App.MW.ShowUnder(Common.Properties.Resources.Message_CannotDeleteMainRoutine, Enum_MessageBoxIcon.Warning);
						break;
					}

					if (App.MW.ShowYesNo(Common.Properties.Resources.Message_DeleteNeverRecovery) != Enum_MessageBoxResult.Yes)
						break;

					App.MC.Pro.RemoveLad(App.LV.ActivedItem.Lad);
					break;

				case Enum_MUICommand.DeleteFuncBlock:
					// Function-block deletion works the same way; library blocks are refused.
					if (App.MW.MainViewState != Enum_MainViewState.Fbk || App.FV.ActivedItem?.Fbk == null)
					{
						App.MW.ShowUnder(Common.Properties.Resources.Message_OpenFuncBlockToDelete);
						break;
					}

					if (App.FV.ActivedItem.Fbk.IsLib == true)
					{
						App.MW.ShowUnder(Common.Properties.Resources.Message_CannotDeleteLibraryFunction, Enum_MessageBoxIcon.Warning);
						break;
					}

					if (App.MW.ShowYesNo(Common.Properties.Resources.Message_DeleteNeverRecovery) != Enum_MessageBoxResult.Yes)
						break;

					App.MC.Pro.RemoveFbk(App.FV.ActivedItem.Fbk);
					break;

				case Enum_MUICommand.DeleteModbus:
					// Modbus deletion removes the item selected in the Modbus view after
					// confirmation.
					if (App.MW.MainViewState != Enum_MainViewState.Mbs || App.MW.MainTab.MbsView?.SelectedItem == null)
					{
						App.MW.ShowUnder(Common.Properties.Resources.Message_OpenModbusToDelete);
						break;
					}

					if (App.MW.ShowYesNo(Common.Properties.Resources.Message_DeleteNeverRecovery) != Enum_MessageBoxResult.Yes)
						break;

					App.MC.Pro.Modbus.Remove(App.MW.MainTab.MbsView.SelectedItem);
					break;


				case Enum_MUICommand.DeleteSDOModbus:
					if (App.MW.MainViewState != Enum_MainViewState.Sdo || App.MW.MainTab.SDOMbsView?.SelectedItem == null)
					{
						App.MW.ShowUnder(Common.Properties.Resources.Message_OpenModbusToDelete);
						break;
					}

					if (App.MW.ShowYesNo(Common.Properties.Resources.Message_DeleteNeverRecovery) != Enum_MessageBoxResult.Yes)
						break;

					App.MC.Pro.SDOModbus.Remove(App.MW.MainTab.SDOMbsView.SelectedItem);
					break;


				case Enum_MUICommand.DeleteValtable:
					// No open element tab gives only a hint. Otherwise the element dock is shown
					// before any refusal or deletion.
					IValElemTabItem elemTab = App.MW.GetValElemTabItem();

					if (elemTab == null)
					{
						App.MW.ShowUnder(Common.Properties.Resources.Message_OpenElemListToDelete);
						break;
					}

					App.MC.Execute(Enum_MUICommand.ToolbarValElem);

					// Base and system tables are recognized by comparing the tab's ToString with
					// the localized resource names.
					if (elemTab.ToString().Equals(Common.Properties.Resources.ValElemTab_Base) || elemTab.ToString().Equals(Common.Properties.Resources.ValElemTab_System))
					{
						App.MW.ShowUnder(string.Format(Common.Properties.Resources.Format_CannotDeleteTable_0Name, elemTab.ToString()), Enum_MessageBoxIcon.Warning);
						break;
					}

					// Actual removal and its confirmation are left to ValElemDelete.
					App.MC.Execute(Enum_MUICommand.ValElemDelete);
					break;


				case Enum_MUICommand.DeleteInittable:
					IValInitTabItem initTab = App.MW.GetValInitTabItem();

					if (initTab == null)
					{
						App.MW.ShowUnder(Common.Properties.Resources.Message_OpenInitListToDelete);
						break;
					}

					App.MC.Execute(Enum_MUICommand.ToolbarValInit);

					if (initTab.ToString().Equals(Common.Properties.Resources.ValInitTab_Default))
					{
						App.MW.ShowUnder(string.Format(Common.Properties.Resources.Format_CannotDeleteTable_0Name, initTab.ToString()), Enum_MessageBoxIcon.Warning);
						break;
					}

					App.MC.Execute(Enum_MUICommand.ValInitDelete);
					break;


				case Enum_MUICommand.DeleteMonitable:
					IValMoniTabItem moniTab = App.MW.GetValMoniTabItem();

					if (moniTab == null)
					{
						App.MW.ShowUnder(Common.Properties.Resources.Message_OpenMoniListToDelete);
						break;
					}

					App.MC.Execute(Enum_MUICommand.ToolbarValMoni);

					if (moniTab.ToString().Equals(Common.Properties.Resources.ValMoniTab_Default))
					{
						App.MW.ShowUnder(string.Format(Common.Properties.Resources.Format_CannotDeleteTable_0Name, moniTab.ToString()), Enum_MessageBoxIcon.Warning);
						break;
					}

					App.MC.Execute(Enum_MUICommand.ValMoniDelete);
					break;


				//
				//	监控
				//
				case Enum_MUICommand.DeleteWatch:
					IEnumerable<IValPathItem> valPathItems = App.MW.GetSelectedValPathItems();

					App.MC.Execute(Enum_MUICommand.ToolbarVPC);

					// The selection is read before the VPC tab is shown. A null or empty selection
					// gives a hint instead.
					if (valPathItems == null || valPathItems.Count() == 0)
					{
						App.MW.ShowUnder(Common.Properties.Resources.Message_SelectValuePathAndDelete);
						break;
					}

					App.MW.RemoveValPathItems(valPathItems);
					break;


				//
				//	标签页
				//
				case Enum_MUICommand.FirstDoc:
					// Despite its name, this moves to the previous tab. For example, index 3 shows
					// index 2; index 0 or -1 stays put.
					var firstIndex = mw.maintab.Items.IndexOf(mw.maintab.SelectedItem);
					if (firstIndex <= 0)
						break;

					mw.MainTab.Item_Show(mw.maintab.Items[firstIndex - 1]);
					break;


				case Enum_MUICommand.LastDoc:
					// This moves to the next tab. Nothing happens when no tab is selected or the
					// last one is.
					var lastIndex = mw.maintab.Items.IndexOf(mw.maintab.SelectedItem);
					if (lastIndex < 0 || lastIndex + 1 >= mw.maintab.Items.Count())
						break;

					mw.MainTab.Item_Show(mw.maintab.Items[lastIndex + 1]);
					break;


				//
				//	Modbus
				//
				case Enum_MUICommand.WatchModValueJump:
				case Enum_MUICommand.WatchModCommentJump:
				case Enum_MUICommand.WatchModUnlock:
				case Enum_MUICommand.WatchModLock:
				case Enum_MUICommand.WatchModValuelize:
				case Enum_MUICommand.WatchModCommentize:
				case Enum_MUICommand.WatchModValueDown:
					ActivableCollection<IModbusView> modbusViews = App.MV;

					// A missing view collection or active view returns from Execute; otherwise the
					// active view runs the command.
					if (modbusViews == null)						return;
					IModbusView modbusView = modbusViews.ActivedItem;

					if (modbusView == null)							return;
					modbusView.IvExecute(cmd);
					break;


				//
				//	数值显示
				//
				case Enum_MUICommand.NumeralHex:
				case Enum_MUICommand.NumeralFormatBIN:
				case Enum_MUICommand.NumeralFormat:
					// Each numeral command XORs its own flag, so several formats can be on at
					// once.
					if (cmd.E == Enum_MUICommand.NumeralHex)
						mc.Pro.ShowMode ^= Enum_ShowMode.HexNumber;

					if (cmd.E == Enum_MUICommand.NumeralFormatBIN)
						mc.Pro.ShowMode ^= Enum_ShowMode.BinNumer;

					if (cmd.E == Enum_MUICommand.NumeralFormat)
						mc.Pro.ShowMode ^= Enum_ShowMode.MiNumber;

					// The mode is copied to the global settings and both ladder and other views
					// are redrawn.
					mc.GS.ShowMode = mc.Pro.ShowMode;

					App.LV.ForEach(_lv => _lv.Update());
					App.SV.Update();
					break;


				//
				//	变量表
				//
				case Enum_MUICommand.ValElemAdd:
					// Creates a new element table in the project's element set.
					mc.Pro.VES.Create();
					break;

				case Enum_MUICommand.ValElemDelete:
					IValElemTabItem tabTmp = mw.GetValElemTabItem();
					// The confirmation names the tab's OldList, and that list is what gets
					// removed.
					if (mw.ShowYesNo(String.Format(Common.Properties.Resources.Format_QuestDelete_0Prop_1Name, Common.Properties.Resources.Table, tabTmp.OldList.Name)) != Enum_MessageBoxResult.Yes)
						break;

					mc.Pro.VES.Remove(tabTmp.OldList);
					break;

				case Enum_MUICommand.WatchCmdWizard:
					mw.Execute(cmd);
					break;

				case Enum_MUICommand.WatchMatWizard:
					// The multi-add dialog is given the variable base list and the data-type list
					// before it opens.
					mc.valmultiadddialog.BaseList = ValBaseType.ListVar;
					mc.valmultiadddialog.DataTypeSource = ValDataType.List;
					mw.DialogEnter(mc.valmultiadddialog);
					break;

				case Enum_MUICommand.ValElemDelete2:
					IValElemTabItem elemTabItem = mw.GetValElemTabItem();
					IEnumerable<IValElemItem> selectItems = mw.GetSelectedValElemItems();

					// Only the selected rows are removed, through the current tab.
					elemTabItem.Remove(selectItems);
					break;

				case Enum_MUICommand.ValElemWizard:
					mc.WS.Start(Enum_IWizardSystem.ValElem);
					break;

				case Enum_MUICommand.SearchAddress:
					mc.searchdialog.E = Enum_SearchDialog.SearchAddress;
					mw.DialogEnter(mc.searchdialog);
					break;

				case Enum_MUICommand.WatchUsedElementOnlyToggle:
					mw.valelem.SwitchShowUsedElementOnly();
					break;

				case Enum_MUICommand.WatchCommentElementOnlyToggle:
					mw.valelem.SwitchShowCommentElementOnly();
					break;


				//
				//	初始化表
				//
				case Enum_MUICommand.ValInitAdd:
					mc.Pro.VIS.Create();
					break;

				case Enum_MUICommand.ValInitDelete:
					IValInitTabItem incTabItem1 = mw.GetValInitTabItem();
					if (mw.ShowYesNo(String.Format(Common.Properties.Resources.Format_QuestDelete_0Prop_1Name, Common.Properties.Resources.Table, incTabItem1.OldList.Name)) != Enum_MessageBoxResult.Yes)
						break;

					mc.Pro.VIS.Remove(incTabItem1.OldList);
					break;

				case Enum_MUICommand.ValInitApply:
					mw.Execute(cmd);
					break;

				case Enum_MUICommand.ValInitDelete2:
					IValInitTabItem incTabItem2 = mw.GetValInitTabItem();
					IEnumerable<IValInitItem> selectInits = mw.GetSelectedValInitItems();

					incTabItem2.Remove(selectInits);
					break;

				case Enum_MUICommand.ValInitWizard:
					mc.WS.Start(Enum_IWizardSystem.ValInit);
					break;

				case Enum_MUICommand.ValInitLoad:
					// The load dialog works on the project's whole initialization set.
					mc.viplcloaddialog.Core = mc.Pro.VIS;
					mw.DialogEnter(mc.viplcloaddialog);
					break;

				case Enum_MUICommand.ValInitSearchAddress:
					mc.searchdialog.E = Enum_SearchDialog.ValInitSearchAddress;
					mw.DialogEnter(mc.searchdialog);
					break;


				//
				//	变量监控
				//
				case Enum_MUICommand.ValMoniAdd:
					mc.Pro.VMS.Create();
					break;

				case Enum_MUICommand.ValMoniDelete:
					IValMoniTabItem tabTmp2 = mw.GetValMoniTabItem();
					// A missing tab, or any answer other than Yes, cancels.
					if (tabTmp2 == null || mw.ShowYesNo(String.Format(Common.Properties.Resources.Format_QuestDelete_0Prop_1Name, Common.Properties.Resources.Table, tabTmp2.OldList.Name)) != Enum_MessageBoxResult.Yes)
						break;

					mc.Pro.VMS.Remove(tabTmp2.OldList);
					break;

				case Enum_MUICommand.ValMoniDeleteAll:
					if (mw.ShowYesNo(Common.Properties.Resources.Message_QuestDeleteAllTables) != Enum_MessageBoxResult.Yes)
						break;

					//除第一个表清空保留外，其它都删除
					var src = mc.Pro.VMS;
					// The tables are copied to an array first, so removing from the set does not
					// disturb the loop.
					IValMoniList[] dests = new QListFace<IValMoniList>(src).ToArray();

					// The first table is emptied and kept, and every other one is removed. For
					// example, three tables leave one empty table; zero tables do nothing.
					foreach (IValMoniList item in dests.ToArray()) {
						if (item == dests[0]) {
							item.Clear();
							continue;
						}

						src.Remove(item);
					}
					break;

				case Enum_MUICommand.ValMoniDeleteCell:
					IValMoniTabItem tabTmp3 = mw.GetValMoniTabItem();

					if (tabTmp3 == null || mw.ShowYesNo(Common.Properties.Resources.Message_QuestClearTable) != Enum_MessageBoxResult.Yes)
						break;

					// This clears every row of the current monitor table, not just one cell.
					tabTmp3.OldList?.Clear();
					break;

				case Enum_MUICommand.ValMoniMonitor:
					mw.Execute(cmd);
					break;

				case Enum_MUICommand.ValMoniDelete2:
					IValMoniTabItem incTabItem3 = mw.GetValMoniTabItem();

					IEnumerable<IValMoniItem> selectMonis = mw.GetSelectedValMoniItems();

					incTabItem3.Remove(selectMonis);
					break;

				case Enum_MUICommand.WatchMonCmdWizard:
					mc.WS.Start(Enum_IWizardSystem.ValMoni);
					break;

				case Enum_MUICommand.WatchMonMatWizard:
					var moniMatParams = new Dictionary<string, object>();
					// The Mode parameter is the bit mode entry. FirstOrDefault gives null if that
					// mode is not in the list.
					moniMatParams.Add("Mode", ValMoniMode.List.FirstOrDefault(_mode => _mode.E == Enum_ValMoniMode.Bit));

					mc.WS.Start(Enum_IWizardSystem.ValMoni, moniMatParams);
					break;

				case Enum_MUICommand.WatchMonCntWizard:
					var moniCntParams = new Dictionary<string, object>();
					// The counter wizard uses word mode and sets IsMulti to true.
					moniCntParams.Add("Mode", ValMoniMode.List.FirstOrDefault(_mode => _mode.E == Enum_ValMoniMode.Word));
					moniCntParams.Add("IsMulti", true);

					mc.WS.Start(Enum_IWizardSystem.ValMoni, moniCntParams);
					break;

				case Enum_MUICommand.ValMoniSearchAddress:
					mc.searchdialog.E = Enum_SearchDialog.ValMoniSearchAddress;
					mw.DialogEnter(mc.searchdialog);
					break;


				//
				//	监控写入
				//
				case Enum_MUICommand.StatusWatchMonitor:
					// Each selected monitor row writes its own value.
					foreach (var item in mw.GetSelectedValMoniItems())
					{
						item.Write();
					}
					break;

				case Enum_MUICommand.WatchValmaTableWrite:
					IValMoniTabItem cmdValmaWrite = mw.GetValMoniTabItem();
					if (cmdValmaWrite?.OldList == null) {
						break;
					}

					// A copy of the table's rows is iterated, so changes made while writing do not
					// affect the loop.
					foreach (IValMoniItem wait in new QListFace<IValMoniItem>(cmdValmaWrite.OldList).ToArray()) {
						wait.Write();
					}
					break;

				case Enum_MUICommand.StatusWatchSet:
					// Only input and output points are written, with true here and false in Reset.
					// Other rows and rows without a store are skipped.
					foreach (var item in mw.GetSelectedValMoniItems())
					{
						if (item.Store == null || item.Store.Bas == null)
							continue;

						if (item.Store.Bas.E == Enum_IValBaseType.InputPoint || item.Store.Bas.E == Enum_IValBaseType.OutputPoint)
							mc.ComRunner.Write(item.Store, true);
					}
					break;

				case Enum_MUICommand.StatusWatchReset:
					foreach (var item in mw.GetSelectedValMoniItems())
					{
						if (item.Store == null || item.Store.Bas == null)
							continue;

						if (item.Store.Bas.E == Enum_IValBaseType.InputPoint || item.Store.Bas.E == Enum_IValBaseType.OutputPoint)
							mc.ComRunner.Write(item.Store, false);
					}
					break;

				// ForceOn unlocks only the selected point rows; WatchForceOn unlocks all of them.
				case Enum_MUICommand.StatusWatchForceOn:
					foreach (var item in mw.GetSelectedValMoniItems())
					{
						if (item.Store == null || item.Store.Bas == null)
							continue;

						if (item.Store.Bas.E == Enum_IValBaseType.InputPoint || item.Store.Bas.E == Enum_IValBaseType.OutputPoint)
							mc.ComRunner.Unlock(item.Store);
					}
					break;

				case Enum_MUICommand.WatchForceOn:
					mc.ComRunner.UnlockAll();
					break;

				case Enum_MUICommand.WatchDelValma:
					mw.Execute(cmd);
					break;

				case Enum_MUICommand.WatchDel:
					mw.Execute(cmd);
					break;


				//
				//	Dock
				//
				case Enum_MUICommand.DockWindowWorkSpace:
				case Enum_MUICommand.DockWindowToolbox:
				case Enum_MUICommand.DockWindowLongLine:
				case Enum_MUICommand.DockWindowOptions:
					// Dock window commands go to the root dock panel when it exists.
					MDockPanel.RootPanel?.Execute(cmd);
					break;


				case Enum_MUICommand.FloatTab:
					{object itemTab = App.MW.MainTab.ExecutedItem;

					// Floating removes the tab, marks it as floating, then shows it again, so it
					// opens in floating form. DockTab closes the floating host and shows the tab
					// again.
					if (itemTab == null)
						break;

					App.MW.MainTab.Item_Remove(itemTab);
					App.MW.MainTab.Floating_Set(itemTab);
					App.MW.MainTab.Item_Show(itemTab);}
					break;

				case Enum_MUICommand.DockTab:
					{object itemTab = App.MW.MainTab.ExecutedItem;

					if (itemTab == null)
						break;

					App.MW.MainTab.Floating_Close(itemTab);
					App.MW.MainTab.Item_Show(itemTab);}
					break;


				//
				//	模拟
				//
				case Enum_MUICommand.SimStart:
					// Highlight spots in the ladder views are closed first.
					App.LV?.ForEach(_lv => _lv.CloseSpot());

					// When the simulator is not running, a compile starts and SimulateStart is its
					// follow-up.
					if (mc.Sim.IsAlive == false)
					{
						if (mc.Pro == null || mc.Pro.Progress != null)
							break;

						if (mc.Pro.IsSaveAsSR3Format() == true)
						{
							mc.Pro.SR3Saver = new SR3Saver(false);
						}
						else
						{
							mc.Pro.SR3Saver = null;
						}

						//compile
						mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.SimulateStart;
						mc.Pro.Compile();
						break;
					}

					// A running simulator is resumed only from Paused. Any other running state is
					// left alone.
					if (mc.Sim.Status == Enum_SimulateStatus.Paused)
						mc.Sim.Resume();

					break;

				case Enum_MUICommand.SimStep:
					// A single step runs only from Ready.
					if (mc.Sim.Status == Enum_SimulateStatus.Ready)
						mc.Sim.StepEnter();

					break;

				case Enum_MUICommand.SimEnd:
					App.LV?.ForEach(_lv => _lv.CloseSpot());

					// End does nothing if no simulation is running. Otherwise it clears the
					// follow-up and finalizes the simulation.
					if (mc.Sim.IsAlive == false)
						break;
					
					mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.None;
					mc.Pro.SimulateFinalize();
					break;

				case Enum_MUICommand.SimStepEnter:
					mc.Sim.StepEnter();
					break;

				case Enum_MUICommand.SimStepFace:
					mc.Sim.StepFace();
					break;

				case Enum_MUICommand.SimJump:
					mc.Sim.JumpOut();
					break;

				case Enum_MUICommand.SimPause:
					// Pausing is delegated to MainCore.
					mc.GotoSimulatePause();
					break;


				//
				//	指令帮助
				//
				case Enum_MUICommand.HelperHome:
					{var vm = App.LV?.ActivedItem?.Lad;
					// The help topic comes from the selected unit of the active ladder.
					var u = vm?.Select?.Selected;

					//	Gxw3 project use tbEditor
					if (App.MC.GXW3Pro != null) {
						// When a GXW3Pro project is loaded, the selected unit comes from its
						// ladder that wraps the same Lad.
						u = App.MC.GXW3Pro.Lads.FirstOrDefault(_gxwlad => _gxwlad.Lad == vm)?.SelectedUnit;
					}

					var u_help = u?.Type?.HelpUrl;

					// help tab
					IHelpPage helpTab = App.MW.MainTab.Help_First();
					// The first help tab is reused, or the home page is created. The help tree is
					// then shown and navigated home before any topic.
					if (helpTab == null)
						helpTab = App.MW.GetHelpHomePage();


					App.MW.DockShow(Enum_DockOption.HelpTree);
					App.MW.MainTab.Item_Show(helpTab);
					App.MW.MainTab.Help_Home();

					// With no HelpUrl, the help stays on its home page.
					if (String.IsNullOrEmpty(u_help))
						break;

					// Language 1 uses the Documents folder and every other language uses
					// Documents_Eng. For example, HelpUrl "a.html" with language 0 becomes
					// App.Path\Documents_Eng\Inst\a.html.
					if (App.LS.Lang == 1)
						u_help = $"{App.Path}\\Documents\\Inst\\{u_help}";
					else
						u_help = $"{App.Path}\\Documents_Eng\\Inst\\{u_help}";


					App.MW.MainTab.Help_Enter(u_help);}
					break;


				case Enum_MUICommand.About:
					mw.DialogEnter(mc.aboutdialog);
					break;


				case Enum_MUICommand.HelperSite:
					// A hidden cmd.exe with redirected input receives a start command for the site
					// followed by exit. The shell opens the page with its default handler.
					System.Diagnostics.Process p = null;
					p = new System.Diagnostics.Process();
					p.StartInfo.FileName = $"cmd.exe";
					p.StartInfo.UseShellExecute = false;
					p.StartInfo.RedirectStandardInput = true;
					p.StartInfo.CreateNoWindow = true;
					p.Start();

					p.StandardInput.WriteLine($"start www.plc-vendor.example/index.html");
					p.StandardInput.WriteLine($"exit");
					break;


				//
				//	帮助
				//
				case Enum_MUICommand.HelpBack:
					App.MW.MainTab.Help_Back();
					break;

				case Enum_MUICommand.HelpNext:
					App.MW.MainTab.Help_Next();
					break;

				case Enum_MUICommand.HelpHome:
					App.MW.MainTab.Help_Home();
					break;


				case Enum_MUICommand.HelpPrint:
					// The help tree is cloned only on the first print. The layout and catalog
					// parameters are refreshed on every open.
					if (mc.hdprintdialog.Tree == null)
						mc.hdprintdialog.Tree = mw.helptree.Tree.Clone();
					mc.hdprintdialog.LayoutParams = mc.HDParams.Layout;
					mc.hdprintdialog.CatalogParams = mc.HDParams.Catalog;
					mw.DialogEnter(mc.hdprintdialog);
					break;


				//
				//	顶栏
				//
				case Enum_MUICommand.ToplineMenu:
					mw.widget.ShowToplineContextMenu();
					break;

				case Enum_MUICommand.ToplineSettings:
					// The left list offers every used command that is not a group. The right list
					// holds the commands currently on the top line, each looked up through
					// MCommand.Get.
					mc.topsetdialog.LeftList = new ObservableCollection<ToplineCommand>(mc.GetCommands().Where(_cmd => _cmd.IsUsed && !_cmd.IsGroup).Select(_cmd => new ToplineCommand(_cmd)));
					mc.topsetdialog.RightList = new ObservableCollection<ToplineCommand>(mw.widget.GetToplineCommands().Select(_cmd => new ToplineCommand(MCommand.Get(_cmd))));

					mw.DialogEnter(mc.topsetdialog);
					break;


				//
				//	比较
				//
				case Enum_MUICommand.CompareWindow:
					mw.DockShow(Enum_DockOption.Compare);
					break;

				case Enum_MUICommand.Compare:
					{mc.CmpPro = mc.Pro;
					// The current project becomes the comparison base and preparation is flagged.
					// Opening the chosen file then starts the comparison.
					mc.IsComparePrepare = true;

					App.MC.QuestSave(() => {
						bool isok = false;

						//调用打开界面
						string filename = mc.ShowOpenProjectDialog(out isok);

						// The current project's modified flag is cleared after the file dialog,
						// whatever the user chose.
						if (mc.Pro != null)
							mc.Pro.IsModified = false;


						if (isok == true) {
							//begin to compare after open.
							mw.projtree.Cmp_SaveFolders();
							// The tree's folder state is saved before the second project opens.
							mc.OpenProject(filename);
						} else {
							// On cancel the comparison base and flag are reset.
							mc.CmpPro = null;
							mc.IsComparePrepare = false;
						}
					});}
					break;

				case Enum_MUICommand.CompareProject:
					// Comparison against the device goes through UploadPro, which reads
					// IsCompareUpload into the upload dialog.
					mc.CmpPro = mc.Pro;
					mc.IsCompareUpload = true;

					Execute(mc.GetCommand(Enum_MUICommand.UploadPro));
					break;


				case Enum_MUICommand.CompareResetLooking:
					mw.compare.ProgramLooking = null;
					mw.compare.FuncBlockLooking = null;
					break;

				case Enum_MUICommand.CompareCopySelectedToLeft:
					// The selected difference becomes the one being looked at, for whichever
					// series is selected.
					if (mw.compare.SelectedSeries?.E == Enum_CompareSeries.Program && mw.compare.SelectedProgramDifference != null)
						mw.compare.ProgramLooking = mw.compare.SelectedProgramDifference;

					if (mw.compare.SelectedSeries?.E == Enum_CompareSeries.FuncBlock && mw.compare.SelectedFuncBlockDifference != null)
						mw.compare.FuncBlockLooking = mw.compare.SelectedFuncBlockDifference;
					break;

				case Enum_MUICommand.CompareNeedleToPre:
					if (mw.compare.ProgramLooking != null) {
						// Program and function-block positions move independently, and both move
						// when both are set. Index 2 moves to 1; index 0 stays.
						int programIndex = mw.compare.ProgramDifferenceList.IndexOf(mw.compare.ProgramLooking);
						if (programIndex - 1 >= 0)
							mw.compare.ProgramLooking = mw.compare.ProgramDifferenceList[programIndex - 1];
					}

					if (mw.compare.FuncBlockLooking != null) {
						int funcBlockIndex = mw.compare.FuncBlockDifferenceList.IndexOf(mw.compare.FuncBlockLooking);
						if (funcBlockIndex - 1 >= 0)
							mw.compare.FuncBlockLooking = mw.compare.FuncBlockDifferenceList[funcBlockIndex - 1];
					}
					break;

				case Enum_MUICommand.CompareNeedleToNext:
					if (mw.compare.ProgramLooking != null) {
						// If the item is not found, IndexOf returns -1, and -1 + 1 = 0 is below
						// Count, so this jumps to the first difference.
						int programIndex = mw.compare.ProgramDifferenceList.IndexOf(mw.compare.ProgramLooking);
						if (programIndex + 1 < mw.compare.ProgramDifferenceList.Count)
							mw.compare.ProgramLooking = mw.compare.ProgramDifferenceList[programIndex + 1];
					}

					if (mw.compare.FuncBlockLooking != null) {
						int funcBlockIndex = mw.compare.FuncBlockDifferenceList.IndexOf(mw.compare.FuncBlockLooking);
						if (funcBlockIndex + 1 < mw.compare.FuncBlockDifferenceList.Count)
							mw.compare.FuncBlockLooking = mw.compare.FuncBlockDifferenceList[funcBlockIndex + 1];
					}
					break;

				case Enum_MUICommand.CompareCloseProject:
					// Clears both comparer references, then disposes the compared project and
					// drops it.
					mw.Comparer = null;
					mc.ProComparer = null;
					// The null-conditional lets this run when no comparison was ever opened, as
					// CloseProj does every time.
					mc.CmpPro?.Dispose();
					mc.CmpPro = null;
					break;


				//
				//	CoDeSys 库
				//
				case Enum_MUICommand.HelperCodesysLib0:
					mw.DialogEnter(mc.cslibdialog0);
					break;

				case Enum_MUICommand.HelperCodesysLib2:
					mw.DialogEnter(mc.cslibdialog2);
					break;


				//
				//	ST 错误修复
				//
				case Enum_MUICommand.StatusStepError:
					// Every ladder and STB view runs its code-back step before any error lookup.
					App.LV.ForEach(_lv => _lv.StbCodeBack());
					App.STBV.ForEach(_stbv => _stbv.CodeBack());

					foreach (var view in App.LV)
					{
						ISTB stb = null;
						// The first ladder view that reports an error under the mouse, has an ST
						// block and has at least one scheme for it opens the dialog. Execute then
						// returns, so later views are not checked.
						var err = view.StbMouseHitError(out stb);

						if (stb == null || err == null)
							continue;

						var schemes = stb.GetFixingSchemes(err).ToList();
						if (schemes.Count == 0)
							continue;

						if (mc.stfixdialog == null)
							mc.stfixdialog = new StErrorFixingDialog();

						mc.stfixdialog.Schemes = schemes;
						mw.DialogEnter(mc.stfixdialog);
						return;
					}
					break;


				//
				//	定位
				//
				case Enum_MUICommand.GotoVisualizationDesigner:
					{System.Windows.DependencyObject k = Keyboard.FocusedElement as System.Windows.DependencyObject;
					// Finds the editor the same way CanExecute does, from focus or from a context
					// menu's target.
					StEditor editor = null;
					while (k != null) {
						if (k is StEditor) {
							editor = k as StEditor;
							break;
						} else if (k is ContextMenu) {
							var menu = (ContextMenu)k;
							if (menu.PlacementTarget is StEditor) {
								editor = menu.PlacementTarget as StEditor;
								break;
							}
						}
						
						k = VisualTreeHelper.GetParent(k);
					}
					
					// The ST block is shown in a main tab and the editor is marked IsShowedInTab.
					if (editor?.Core is ISTB)
					{
						ISTB stb = editor.Core as ISTB;
						mw.MainTab.Item_Show(stb);
						editor.IsShowedInTab = true;
					}}
					break;


				//
				//	单元测试
				//
				case Enum_MUICommand.UnitTestCodeStatics:
					// Each test window is created new on every use.
					mw.DialogEnter(new CodeStaticsWindow());
					break;

				case Enum_MUICommand.UnitTestInitAuxes:
					mw.DialogEnter(new InitAuxWindow());
					break;

				case Enum_MUICommand.UnitTestElfCycleFills:
					mw.DialogEnter(new ElfCycleFillsWindow());
					break;

				case Enum_MUICommand.UnitTestMarkdownRedraw:
					mw.DialogEnter(new MMDRedrawViewer());
					break;

				case Enum_MUICommand.UnitTestDisassembleBin:
					// The disassembly window gets the device name; it is null when no project or
					// device exists.
					mw.DialogEnter(new DisasmBinaryWindow() { DeviceName = App.MC.Pro?.Device?.Name});
					break;


				//
				//	Gxworks
				//
				case Enum_MUICommand.GotoLine:
					// Opens the cached goto dialog.
					mw.DialogEnter(mc.gotodialog);
					break;


				//
				//	UDV
				//
				case Enum_MUICommand.UDVCreate:
					{
						string udvfile = null;
						bool independent = false;

						// Cancel aborts creation. Yes asks for an existing udv file. No, or
						// cancelling the file dialog, leaves udvfile null.
						Enum_MessageBoxResult result = mw.ShowMsgBox(Common.Properties.Resources.Quest_ImportExistedUDV, Enum_MessageBoxButton.YesNoCancel);
						if (result == Enum_MessageBoxResult.Cancel)
							break;

						if (result == Enum_MessageBoxResult.Yes) {
							OpenFileDialog dialog = new OpenFileDialog();
							dialog.Filter = String.Format("{0}|*.{1}", Common.Properties.Resources.OpenDialog_UDVProject, "udv");
							if (dialog.ShowDialog() == true)
								udvfile = dialog.FileName;
						}

						// Without a project the UDV is always independent. Otherwise answering No
						// to the question makes it independent.
						if (mc.Pro == null)
							independent = true;
						else if (mw.ShowMsgBox(Common.Properties.Resources.Quest_IndependentUDV, Enum_MessageBoxButton.YesNo) == Enum_MessageBoxResult.No)
							independent = true;

						mc.UDVProjectCreate(udvfile, independent);
					}
					break;

				case Enum_MUICommand.UDVRemove:
					if (mc.UDV == null)
						break;

					// An independent UDV is removed by closing the whole project.
					if (mc.UDV.Independent) {
						mc.CloseProject();
						break;
					}

					mc.UDVProjectRemove();
					break;

				case Enum_MUICommand.UDVCreateScreen:
					if (mc.UDV == null)
						break;

					// Screen and window creation share one dialog. A unique id is allocated from 0
					// and NewName is cleared before a unique name is allocated.
					mc.udvscreendialog.Core = new UDVScreen(mc.UDV as UDVProject);
					mc.udvscreendialog.IsNew = true;
					mc.udvscreendialog.AllocUniqueId(0);
					mc.udvscreendialog.NewName = String.Empty;
					mc.udvscreendialog.AllocUniqueName();
					mw.DialogEnter(mc.udvscreendialog);
					break;

				case Enum_MUICommand.UDVCreateWindow:
					if (mc.UDV == null)
						break;

					mc.udvscreendialog.Core = new UDVWindow(mc.UDV as UDVProject);
					mc.udvscreendialog.IsNew = true;
					mc.udvscreendialog.AllocUniqueId(0);
					mc.udvscreendialog.NewName = String.Empty;
					mc.udvscreendialog.AllocUniqueName();
					mw.DialogEnter(mc.udvscreendialog);
					break;

				case Enum_MUICommand.UDVHistory:
					if (mc.UDV == null)
						break;

					// History and the three alert kinds each start a new object with OldCore
					// cleared. The alert dialogs are created on first use.
					mc.udvhistorydialog.OldCore = null;
					mc.udvhistorydialog.Core = new UDVHistory();
					mw.DialogEnter(mc.udvhistorydialog);
					break;

				case Enum_MUICommand.UDVAlertBit:
					if (mc.UDV == null)
						break;

					if (mc.udvbitalertdialog == null)
						mc.udvbitalertdialog = new UDVBitAlertDialog();

					mc.udvbitalertdialog.OldCore = null;
					mc.udvbitalertdialog.Core = new UDVBitAlert();
					mc.udvbitalertdialog.IsNew = true;
					mw.DialogEnter(mc.udvbitalertdialog);
					break;

				case Enum_MUICommand.UDVAlertComparision:
					if (mc.UDV == null)
						break;

					if (mc.udvcmpalertdialog == null)
						mc.udvcmpalertdialog = new UDVCmpAlertDialog();

					mc.udvcmpalertdialog.OldCore = null;
					mc.udvcmpalertdialog.Core = new UDVCmpAlert();
					mc.udvcmpalertdialog.IsNew = true;
					mw.DialogEnter(mc.udvcmpalertdialog);
					break;

				case Enum_MUICommand.UDVAlertDisable:
					if (mc.UDV == null)
						break;

					if (mc.udvdisalertdialog == null)
						mc.udvdisalertdialog = new UDVDisAlertDialog();

					mc.udvdisalertdialog.OldCore = null;
					mc.udvdisalertdialog.Core = new UDVDisAlert();
					mc.udvdisalertdialog.IsNew = true;
					mw.DialogEnter(mc.udvdisalertdialog);
					break;

				case Enum_MUICommand.UDVImport:
					{
						OpenFileDialog dialog = new OpenFileDialog();
						// The filter offers two entries, udv files and sr3 files.
						dialog.Filter = String.Format("{0}|*.{1}|{2}|*.{3}", Common.Properties.Resources.OpenDialog_UDVFile, "udv", Common.Properties.Resources.OpenDialog_SR3File, "sr3");
						if (dialog.ShowDialog() != true)
							break;

						mc.UDVImportAsPlugin(dialog.FileName);
					}
					break;

				case Enum_MUICommand.UDVPlugin:
					// Only a UDVPluginCommand carries a plugin; any other command object with this
					// value is ignored.
					if (cmd is UDVPluginCommand == false)
						break;

					mc.UDVExecutePlugin(((UDVPluginCommand)cmd).Plugin);
					break;

				case Enum_MUICommand.UDVEnterDebug:
					if (mc.UDV == null || mc.UDV.Status == Enum_UDVProjectStatus.Execution)
						break;

					// The open UDV screen tabs are remembered so UDVExitDebugForce can reopen
					// them. Status becomes Execution, the screens close and the execution view
					// opens.
					lasteditscreens = App.MW.MainTab.VisibleItems.Where(item => item is IUDVScreen).Cast<IUDVScreen>().ToList();
					mc.UDV.Status = Enum_UDVProjectStatus.Execution;
					App.MW.MainTab.Item_Remove(item => item is IUDVScreen);
					App.MW.MainTab.Item_Show(mc.UDV.Execution);

					// Full screen is entered only when the UDV's ShowStatus is FullScreen.
					if (mc.UDV.ShowStatus != Enum_UDVShowStatus.FullScreen)
						break;

					mw.FullExecutedUDV = mc.UDV;
					mw.IsFullScreenMaximize = true;
					break;

				case Enum_MUICommand.UDVExitDebug:
					{
						if (mc.UDV == null || mc.UDV.Status != Enum_UDVProjectStatus.Execution)
							break;

						// Simulating means a project is open and the simulator is not Stopped.
						// Monitoring counts only when not simulating, so at most one flag is true.
						bool simulating = mc.Pro != null && mc.Sim.Status != Enum_SimulateStatus.Stopped;
						bool monitoring = mc.Pro != null && mc.Pro.ProjectStatus == Enum_ProjectStatus.Monitor && simulating == false;
						// While either is active, the stop dialog decides what to halt. Otherwise
						// the exit is forced at once.
						if (simulating || monitoring) {
							mc.udvstopdialog.IsSimulating = simulating;
							mc.udvstopdialog.IsMonitoring = monitoring;
							mc.udvstopdialog.IsStopSimulating = simulating;
							mc.udvstopdialog.IsStopMonitoring = monitoring;
							mw.DialogEnter(mc.udvstopdialog);
							break;
						}

						UDVExitDebugForce();
					}
					break;

				case Enum_MUICommand.UDVEnterSimulation:
					// Debug is entered first, then simulation or monitoring starts. Each nested
					// call passes its own availability check.
					Execute(mc.GetCommand(Enum_MUICommand.UDVEnterDebug));
					Execute(mc.GetCommand(Enum_MUICommand.SimStart));
					break;

				case Enum_MUICommand.UDVEnterDebugRunning:
					Execute(mc.GetCommand(Enum_MUICommand.UDVEnterDebug));
					Execute(mc.GetCommand(Enum_MUICommand.MonitorHMI));
					break;

				case Enum_MUICommand.UDVSetting:
					App.MC.UDVProjectSetting(App.MC.UDV);
					break;


				//
				//	运动控制
				//
				case Enum_MUICommand.UDVDeviceCreateAxis:
					// The new axis opens in a main tab right after it is created.
					var axis = App.MC.Pro.MC.LAC.Create();
					App.MW.MainTab.Item_Show(axis);
					break;

				case Enum_MUICommand.UDVDeviceAddEcatDevice:
					App.MC.ShowEtherCATAddDeviceDialog();
					break;

				case Enum_MUICommand.UDVDeviceToggleEcat:
					if (mc.Pro?.MC?.LBC?.EtherCat == null)
						break;

					IConfigBase ethercat = mc.Pro.MC.LBC.EtherCat;
					// EtherCAT enable is flipped and the toggle commands are refreshed so their
					// state matches.
					ethercat.IsEnable = !ethercat.IsEnable;
					mc.InvalidateToggleCommands();
					break;
			}

		}



		/// <summary>
		/// UDV执行强退
		/// </summary>
		public void UDVExitDebugForce()
		{
			// Undoes UDVEnterDebug: leaves full screen if it was entered, removes the execution
			// tab and reopens the remembered screens in their saved order. If UDVEnterDebug never
			// ran, the remembered list is empty and no screen reopens.
			MainCore mc = (MainCore)App.MC;
			MainWindow mw = (MainWindow)App.MW;

			//退出全屏
			if (mw.FullExecutedUDV != null)
			{
				// Full screen is left only when this UDV had entered it.
				mw.FullExecutedUDV = null;
				mw.IsFullScreenMaximize = false;
			}

			//先关闭联锁组件
			mw.MainTab.Item_Remove(mc.UDV.Execution);

			foreach (var euscreen in lasteditscreens)
			{
				//后打开编辑组件
				mw.MainTab.Item_Show(euscreen);
			}

			// Returning to Normality re-enables the editing commands that CanExecute blocks during
			// Execution.
			mc.UDV.Status = Enum_UDVProjectStatus.Normality;
		}

		/// <summary>
		/// 获取选中的字符串
		/// </summary>
		/// <returns></returns>
		public void GatherFindItem()
		{
			// An empty or null selection returns without touching the find box.
			MainWindow mw = (MainWindow)App.MW;

			//编辑区选中字符串
			string selectedwordlize = GatherSelectedWordlizeItem();
			if (String.IsNullOrEmpty(selectedwordlize) == true)
				return;

			mw.find.FindTextSet(selectedwordlize);
			mw.find.FindTextSelectAll();
		}

		/// <summary>
		/// 获取选中的字符串
		/// </summary>
		/// <returns></returns>
		public void GatherReplaceItem()
		{
			// Works like GatherFindItem but fills the replace panel.
			MainWindow mw = (MainWindow)App.MW;

			//编辑区选中字符串
			string selectedwordlize = GatherSelectedWordlizeItem();
			if (String.IsNullOrEmpty(selectedwordlize) == true)
				return;

			mw.replace.FindTextSet(selectedwordlize);
			mw.replace.FindTextSelectAll();
		}

		/// <summary>
		/// 获取选中的字符串
		/// </summary>
		/// <returns></returns>
		public string GatherSelectedWordlizeItem()
		{
			//第一优先级，GXWorks3支路的选择
			if (App.GXW3LV.ActivedItem?.Core != null) {
				// Picks the selection text by priority: the active GXW3 ladder first, then the
				// active ladder's open text input, its ladder unit, STL unit and FBD unit. If none
				// applies, it returns an empty string.
				return App.GXW3LV.ActivedItem.Core.GetSelectedText();
			}



			//第二优先级，梯形图的选择
			if (App.LV.ActivedItem?.Lad != null) {
				// Only ladder selections are considered past this point.
				ILad lad = App.LV.ActivedItem.Lad;




				//编辑字符
				string valueinput = String.Empty;
				// Text still being typed wins. GetAndCloseInputing also ends that input while
				// returning its value.
				if (App.LV.ActivedItem.GetAndCloseInputing(out valueinput))
					return valueinput;


				//梯形图单元字符
				if (lad.Select.Selected != null) {
					ILadUnit unit = lad.Select.Selected as ILadUnit;

					// A unit with exactly one operand returns that operand's ShowName. Otherwise
					// lines and comments give an empty string, and other units give their type
					// name.
					if (unit.Count == 1)
						return unit[0].ShowName;

					if (unit.IsHLine)
						return String.Empty;

					if (unit.IsVLine)
						return String.Empty;

					if (unit.Type?.E == Enum_ILadUnitType.Comment)
						return String.Empty;

					return unit.Type.Name;
				}

				//属性单元字符
				if (lad.Select.SelectedStl != null) {
					IStlUnit unit = lad.Select.SelectedStl as IStlUnit;

					// An STL unit uses the same one-operand rule, and otherwise its type name.
					if (unit.Count == 1)
						return unit[0].ShowName;

					return unit.Type.Name;
				}

				//功能块单元字符
				if (lad.Select.SelectedFbd != null) {
					// FBD comments and data-attribute units give an empty string. Otherwise the
					// first operand with a non-empty ShowName is returned.
					IFbdUnit unit = lad.Select.SelectedFbd as IFbdUnit;

					//不取注释
					if (unit.Type?.E == Enum_IFbdUnitType.Comment)
						return String.Empty;

					//不取资料框属性
					if (unit.Type?.E == Enum_IFbdUnitType.DataBorderAttribute)
						return String.Empty;

					if (unit.Type?.E == Enum_IFbdUnitType.DataDataAttribute)
						return String.Empty;

					for (int i = 0; i < unit.Count; i++) {
						IFbdVal val = unit[i];

						if (string.IsNullOrEmpty(val.ShowName) == false)
							return val.ShowName;
					}

					// An FBD unit with no named operand gives an empty string.
					return String.Empty;
				}
			}
			// No active ladder, or no selection in it, gives an empty string.
			return String.Empty;
		}



		//缓存的编辑画面
		private List<IUDVScreen> lasteditscreens = new List<IUDVScreen>();
	}
}
