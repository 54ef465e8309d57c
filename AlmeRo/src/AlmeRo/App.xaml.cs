/*
 * Starts the WPF application and holds its settings in XML files. The constructor attaches the
 * lifecycle and crash handlers, copies command-line arguments from a launching companion process
 * into the shared start info, and reads config.ini and Start.xml to set flags and the UI culture.
 * It then shows a splash screen on its own thread. App_Startup builds the shared systems in a
 * fixed order and calls LoadXmls to fill them from files under Xmls, copying a file from
 * Xmls/Default whenever it is missing or failed to load. It then opens the full window or runs the
 * headless task chosen by the start code. On exit and on unhandled exceptions SaveXmls writes the
 * settings back, using the same static loaded flags to skip any group that never loaded.
 */
namespace AlmeRo
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Windows;
	using System.Windows.Controls;
	using System.Xml.Linq;

	using Draverio;
	using Draverio.Common;
	using Draverio.Common.Comm;
	using Draverio.Common.Comm.Downloads;
	using Draverio.Common.Comm.Ports;
	using Draverio.Common.Comm.Uploads;
	using Draverio.Common.Compile.DirectlyAsse;
	using Draverio.Common.Files;
	using Draverio.Common.Langs;
	using Draverio.Common.Params;
	using Draverio.Common.Programs.CodeSys.Libraries;
	using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
	using Draverio.Common.Programs.Devices;
	using Draverio.Common.Programs.Ladders;
	using Draverio.Common.Programs.Values;
	using Draverio.Common.UI;
	using Draverio.Common.UI.Colors;
	using Draverio.Common.UI.Fonts;
	using Draverio.Common.UI.Themes;
	using Draverio.Common.UI.ToolBars;
	using Draverio.Core.CAD.Routes;
	using Draverio.Core.CodeSys.Libraries;
	using Draverio.Core.Compile;
	using Draverio.Core.DirectlyAsse;
	using Draverio.Core.Params;
	using Draverio.Core.Programs.Devices;
	using Draverio.Core.Programs.STLs;
	using Draverio.Core.Programs.Values;
	using Draverio.Dialogs;
	using Draverio.Dialogs.Configs;
	using Draverio.Dialogs.Configs.MenuBars;
	using Draverio.Dialogs.Progresses;
	using Draverio.Extensions;
	using Draverio.LLM.Agents;
	using Draverio.LLM.Models;
	using Draverio.LLM.Pythons;
	using Draverio.LLM.Stls;
	using Draverio.MarkDown.Core;
	using Draverio.Simulate;
	using Draverio.Startup;
	using Draverio.Startup.Starters;
	using Draverio.Upgrates;
	using Draverio.View;
	using Draverio.View.Images;
	using Draverio.View.Mains;
	using Draverio.View.Mains.ErrorLists;
	using Draverio.View.Mains.LLM;
	using Draverio.View.Mains.MenuBars;
	using Draverio.Wizard;


	/// <summary>
	/// App.xaml 的交互逻辑
	/// </summary>
	public partial class App : Application
	{
		/// <summary>
		/// Win32 standard-device identifiers for GetStdHandle: -10 selects standard input, -11
		/// standard output and -12 standard error.
		/// </summary>
		public const int STD_INPUT_HANDLE = -10;

		public const int STD_OUTPUT_HANDLE = -11;

		public const int STD_ERROR_HANDLE = -12;

		/// <summary>
		/// Win32 call that returns the handle of a standard device of this process.
		/// InitializeMitarixDrawRelation stores the input and output handles in the start info's
		/// HIPipe and HOPipe.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern IntPtr GetStdHandle(int nStdHandle);

		/// <summary>
		/// Splash window, created and shown with ShowDialog on its own STA thread by OpenStartup.
		/// It stays null when the start code selects a headless run, and CloseStartup sets it back
		/// to null. Every startup step that updates the splash text checks it for null first.
		/// </summary>
		private static StartupScreen screen = null;

		/// <summary>
		/// One flag per settings group, set true only after that group's XML file has loaded
		/// completely. LoadXmls skips a guarded group whose flag is already true, its recovery pass
		/// overwrites the file of any group whose flag is still false with the default copy, and
		/// SaveXmls refuses to write a group whose flag is false. A file that failed to load is
		/// therefore never replaced by half-filled state. The flags are static, so they keep their
		/// values across repeated LoadXmls calls in the same process.
		/// </summary>
		private static bool xmlloaded_core;
		private static bool xmlloaded_lang;
		private static bool xmlloaded_files;
		private static bool xmlloaded_configs;
		private static bool xmlloaded_font;
		private static bool xmlloaded_color;
		private static bool xmlloaded_theme;
		private static bool xmlloaded_hotkey;
		private static bool xmlloaded_device;
		private static bool xmlloaded_cpu;
		private static bool xmlloaded_interuption;
		private static bool xmlloaded_analog;
		private static bool xmlloaded_tecam;
		private static bool xmlloaded_codesys_libraries;
		private static bool xmlloaded_cad_manuaction;
		private static bool xmlloaded_cad_manuknife;
		private static bool xmlloaded_searchboxs;
		private static bool xmlloaded_menubar;
		private static bool xmlloaded_toolbar;
		private static bool xmlloaded_modulelimit;
		private static bool xmlloaded_valuelimit;
		private static bool xmlloaded_llm_openai;
		private static bool xmlloaded_llm_stlfixer;
		private static bool xmlloaded_llm_providers;

		/// <summary>
		/// Named mutex whose initial ownership goes only to the instance that creates it.
		/// App_Startup cleans old build output only when this instance created the mutex, so a
		/// second running instance skips the cleanup. Keeping the mutex in a static field keeps it
		/// referenced for the life of the process.
		/// </summary>
		private static Mutex cleanmutex;

		/// <summary>
		/// Set by the first Report call, so the bug reporter is started at most once per App
		/// instance even when several unhandled exceptions arrive.
		/// </summary>
		private bool isreported;

		/// <summary>
		/// Notification window that InitializeMitarixDrawRelation shows for the MitarixHmiOver
		/// start code. App_Startup closes it after the headless handling of that code.
		/// </summary>
		private MitarixDrawNotification MitarixDrawNotifi = new MitarixDrawNotification();

		/// <summary>
		/// Attaches the startup, exit and exception handlers before doing any work, then runs the
		/// early startup steps in an order that later steps depend on. InitializeComponent must
		/// fill the application resources before InitializeXamlResources reads them. LoadStartXml
		/// must set the thread culture before OpenStartup creates the splash, so the splash uses
		/// the chosen language. Any exception from these steps is shown in a message box and
		/// swallowed, so the application still reaches App_Startup with whatever state was set
		/// before the failure.
		/// </summary>
		public App()
		{
			try
			{
				this.Startup += this.App_Startup;
				this.Exit += this.App_Exit;
				this.DispatcherUnhandledException += this.App_DispatcherUnhandledException;
				AppDomain.CurrentDomain.UnhandledException += this.CurrentDomain_UnhandledException;
				AppDomain.CurrentDomain.ProcessExit += this.CurrentDomain_ProcessExit;

				// Must run before LoadStartXml, which reads the companion's language from
				// MitarixDrawStartInfo, and before OpenStartup, which reads its Code.
				this.InitializeMitarixDrawRelation();
				this.InitializeComponent();
				// Reads the merged dictionaries that InitializeComponent has just loaded from
				// App.xaml, so it cannot run earlier.
				this.InitializeXamlResources();
				LoadInitConfig();
				LoadStartXml();
				// Shows the splash unless the start code selects a headless run. Startup continues
				// on this thread while the splash runs its own message loop.
				OpenStartup();
				Draverio.Common.App.GetPCKeyCodeAsync();
				CompileSystem.MakeBuildDirectory();
				CompileSystem.CleanMonthAgo(1);
			}
			catch (Exception exc)
			{
				// The stack trace is the message text and the exception message is the caption.
				// Nothing is rethrown, so construction finishes and the Startup event still fires.
				MessageBox.Show(exc.StackTrace, exc.Message);
			}
		}

		/// <summary>
		/// Needs at least two merged dictionaries and does nothing otherwise. The first is used as
		/// the base set of styles and the second as the place for overrides. When the second has no
		/// Button style, one based on the first's Button style is added, with padding 8,2,8,2 and a
		/// margin of 2 on every side.
		/// </summary>
		protected void InitializeXamlResources()
		{
			if (Application.Current.Resources.MergedDictionaries.Count < 2)
				return;
			ResourceDictionary res0 = Application.Current.Resources.MergedDictionaries[0];
			ResourceDictionary res1 = Application.Current.Resources.MergedDictionaries[1];
			this.CreateStyleBaseOn(res0, res1, typeof(Button), (style) =>
			{
				style.Setters.Add(new Setter(Button.PaddingProperty, new Thickness(8, 2, 8, 2)));
				style.Setters.Add(new Setter(Button.MarginProperty, new Thickness(2)));
			});
		}

		/// <summary>
		/// Searches res0 and then res1 for the first key whose text contains the type's full name.
		/// An implicit style keyed by typeof(Button) matches, because a Type's text is
		/// "System.Windows.Controls.Button". In each dictionary the search stops at the first
		/// matching key, even when its value is not a Style. Nothing is added if res1 already has
		/// such a style or res0 has none. Otherwise a new Style targeting the type and based on
		/// res0's style is configured by handlestyle and added to res1 under res0's key.
		/// </summary>
		protected void CreateStyleBaseOn (ResourceDictionary res0, ResourceDictionary res1, Type type, Action<Style> handlestyle)
		{
			string fullname = type.FullName;
			object key = null;
			Style style0 = null;
			Style style1 = null;
			foreach (var x in res0.Keys)
			{
				if (x.ToString().Contains(fullname))
				{
					var v1 = res0[x];
					// A matching key that holds something other than a Style ends the search
					// without a result, even if a later key would also match.
					if (!(v1 is Style))
						break;
					key = x;
					style0 = (Style)v1;
					break;
				}
			}
			foreach (var x in res1.Keys)
			{
				if (x.ToString().Contains(fullname))
				{
					var v1 = res1[x];
					if (!(v1 is Style))
						break;
					style1 = (Style)v1;
					break;
				}
			}
			if (style1 != null)
				return;
			if (style0 == null)
				return;
			style1 = new Style();
			style1.TargetType = type;
			style1.BasedOn = style0;
			if (handlestyle != null)
				handlestyle(style1);
			// Reusing res0's key puts the derived style under the same implicit key in the later
			// dictionary. WPF gives later merged dictionaries precedence, so this style wins for
			// controls of the type, and BasedOn keeps every setter of the base style.
			res1.Add(key, style1);
		}

		/// <summary>
		/// Copies the companion's launch arguments into the shared start info and returns at once
		/// when there is none. args[0] is the start code, args[1] the language, args[2] the project
		/// name and args[3] the HMI device name. Each is read in its own try, so a missing or
		/// non-numeric argument leaves only that field unchanged. The method then picks the file
		/// App_Startup opens from LadderPath and ProjectName: WriteCode always uses the .ssr path,
		/// and the other listed codes prefer an existing .ssp file, then an existing .ssr file, and
		/// otherwise the .ssr path.
		/// </summary>
		protected void InitializeMitarixDrawRelation()
		{
            MitarixDrawStartInfo info = Draverio.Common.App.MitarixDrawStartInfo;
            if (info == null)
                return;
            // The standard handles are taken before any argument is parsed, so they are stored
            // even when every argument is missing.
            info.HIPipe = GetStdHandle(App.STD_INPUT_HANDLE);
            info.HOPipe = GetStdHandle(App.STD_OUTPUT_HANDLE);
            string[] args = StartPoint.StartArgs;
			try
			{
				// The integer is cast to the enum without a range check, so an undefined number is
				// stored as is and matches no case in the switch below.
				info.Code = (MitarixDrawCode)int.Parse(args[0]);
			}
			catch (Exception)
			{
			}
			try
			{
				info.Language = (MitarixDrawLanguage)int.Parse(args[1]);
			}
			catch (Exception)
			{
			}
			try
			{
				info.ProjectName = args[2];
			}
			catch (Exception)
			{
			}
			try
			{
				info.HMIDeviceName = args[3];
			}
			catch (Exception)
			{
			}
			// With LadderPath C:\L and ProjectName Pump these give C:\L\Pump.ssp and
			// C:\L\Pump.ssr. A missing project name leaves the part before the dot empty.
			string opennedfilename_ssp = string.Format(@"{0}\{1}.{2}", info.LadderPath, info.ProjectName, "ssp");
			string opennedfilename_ssr = string.Format(@"{0}\{1}.{2}", info.LadderPath, info.ProjectName, "ssr");
			// Start codes not listed here, such as ChangeDevice, ScreenCapture and
			// ScreenRecording, leave OpennedFilename unchanged.
			switch (info.Code)
			{
				case MitarixDrawCode.WriteCode:
					{
						Draverio.Common.App.CalnoRioStartInfo.OpennedFilename = opennedfilename_ssr;
						break;
					}
				case MitarixDrawCode.FunctionsMapping:
				case MitarixDrawCode.ReadCode:
				case MitarixDrawCode.HMIProject:
				case MitarixDrawCode.UploadProject:
				case MitarixDrawCode.MonitorProject:
				case MitarixDrawCode.ConnectHMI:
					{
						if (File.Exists(opennedfilename_ssp))
						{
							Draverio.Common.App.CalnoRioStartInfo.OpennedFilename = opennedfilename_ssp;
							break;
						}
						if (File.Exists(opennedfilename_ssr))
						{
							Draverio.Common.App.CalnoRioStartInfo.OpennedFilename = opennedfilename_ssr;
							break;
						}
						// When neither file exists the .ssr path is still chosen. For
						// MitarixHmiOver, App_Startup later creates that file with the text New.
						Draverio.Common.App.CalnoRioStartInfo.OpennedFilename = opennedfilename_ssr;
						break;
					}
				case MitarixDrawCode.MitarixHmiOver:
					{
						// This notification stays open until App_Startup finishes handling
						// MitarixHmiOver and closes it.
						MitarixDrawNotifi.Show(Draverio.Common.Properties.Resources.Wait_For_Switch_Devices);
						if (File.Exists(opennedfilename_ssp))
						{
							Draverio.Common.App.CalnoRioStartInfo.OpennedFilename = opennedfilename_ssp;
							break;
						}
						if (File.Exists(opennedfilename_ssr))
						{
							Draverio.Common.App.CalnoRioStartInfo.OpennedFilename = opennedfilename_ssr;
							break;
						}
						Draverio.Common.App.CalnoRioStartInfo.OpennedFilename = opennedfilename_ssr;
						break;
					}
			}
		}

		/// <summary>
		/// Runs ErrorItem.Initialize. App_Startup calls it after the main core and main window
		/// exist and before LoadXmls.
		/// </summary>
		private void InitStatic()
		{
			ErrorItem.Initialize();
		}

		/// <summary>
		/// Reads key=value lines from config.ini in the application folder. Each line is split at
		/// its last '=' and keys are compared case-insensitively, so "ignore_iap_version = TRUE"
		/// sets Ignore_Iap_Version to true. Lines without '=', unknown keys and values that are not
		/// true or false are skipped. A missing or unreadable file is swallowed and leaves every
		/// default in place.
		/// </summary>
		private static void LoadInitConfig()
		{
			try
			{
				string config_filename = string.Format(@"{0}\config.ini", Draverio.Common.App.Path);
				string[] lines = File.ReadAllLines(config_filename);
				foreach (string line in lines)
				{
					// Splitting at the last '=' lets the key contain '=' but not the value. With
					// "a=b=true" the key is "a=b" and the value is "true".
					int e = line.LastIndexOf('=');
					if (e < 0)
						continue;
					string prop = line.Substring(0, e).Trim();
					string value = line.Substring(e + 1).Trim();
					bool b = false;
					// Inside a case, continue moves on to the next line of the file; break ends
					// only the switch.
					switch (prop.ToUpper())
					{
						case "IGNORE_IAP_VERSION":
							{
								if (!bool.TryParse(value.ToLower(), out b))
									continue;
								Draverio.Common.App.Ignore_Iap_Version = b;
								break;
							}
						case "IGNORE_UPLOAD_APP_VERSION":
							{
								if (!bool.TryParse(value.ToLower(), out b))
									continue;
								Draverio.Common.App.Ignore_Upload_App_Version = b;
								break;
							}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Restores Start.xml from the default copy if it is missing, then reads the application
		/// and corporation names, the startup language and two flags. HiddenBuild and
		/// AlreadyStarter are true only for the text TRUE in any letter case, and false when their
		/// element is missing. The four other elements must exist; a missing one throws and ends
		/// the first try with later fields unchanged. The second try maps the language name to a
		/// culture for the resource strings and the current thread. If StartupLanguage is still
		/// null at that point, the Equals call throws and the culture stays unchanged.
		/// </summary>
		private static void LoadStartXml()
		{
			try
			{
				string path = string.Format(@"{0}/Xmls/Start.xml", Draverio.Common.App.Path);
				string path_default = string.Format(@"{0}/Xmls/Default/Start.xml", Draverio.Common.App.Path);
				if (!File.Exists(path))
				{
					File.Copy(path_default, path);
				}
				XElement xe_root = XDocument.Load(path).Root;
				XElement xe_Name = xe_root.Element("ApplicationName");
				XElement xe_CorpoNameEnglish = xe_root.Element("CorporationName");
				XElement xe_CorpoNameChinese = xe_root.Element("CorporationNameChinese");
				XElement xe_Language = xe_root.Element("Language");
				XElement xe_Hidden = xe_root.Element("HiddenBuild");
				XElement xe_AlreadyStarter = xe_root.Element("AlreadyStarter");
				Draverio.Common.App.Name = xe_Name.Value;
				Draverio.Common.App.CorpoNameEnglish = xe_CorpoNameEnglish.Value;
				Draverio.Common.App.CorpoNameChinese = xe_CorpoNameChinese.Value;
				Draverio.Common.App.StartupLanguage = xe_Language.Value;
				// A false value here makes App_Startup start the starter wizard on the splash
				// screen and move the LLM temporary paths.
				Draverio.Common.App.AlreadyStarter = xe_AlreadyStarter != null && xe_AlreadyStarter.Value.ToUpper().Equals("TRUE");
				CompileSystem.IsBuildPathHidden = xe_Hidden != null && xe_Hidden.Value.ToUpper().Equals("TRUE");
				if (Draverio.Common.App.MitarixDrawStartInfo != null)
				{
					// The enum name, for example Chinese, replaces the language from the file and
					// is compared by name in the mapping below.
					Draverio.Common.App.StartupLanguage = Draverio.Common.App.MitarixDrawStartInfo.Language.ToString();
				}
			}
			catch (Exception)
			{
			}
			try
			{
				string lang_key = "en";
				// Chinese selects zh-CN, Russian selects en-AU, Turkey selects en-BZ, and any
				// other name keeps en. Each test is independent, so the last matching line
				// decides.
				if (Draverio.Common.App.StartupLanguage.Equals("Chinese"))
					lang_key = "zh-CN";
				if (Draverio.Common.App.StartupLanguage.Equals("Russian"))
					lang_key = "en-AU";
				if (Draverio.Common.App.StartupLanguage.Equals("Turkey"))
					lang_key = "en-BZ";
				CultureInfo culture = new CultureInfo(lang_key);
				Draverio.Common.Properties.Resources.Culture = culture;
				Thread.CurrentThread.CurrentCulture = culture;
				Thread.CurrentThread.CurrentUICulture = culture;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Rewrites Start.xml from the current shared values, in the same element layout
		/// LoadStartXml reads. The booleans are written as True or False, which the loader's
		/// upper-case comparison accepts. App_Exit calls this after SaveXmls, so an AlreadyStarter
		/// value set by the starter wizard is kept for the next start. Write errors are swallowed.
		/// </summary>
		private static void SaveStartXml()
		{
			try
			{
				string path = string.Format(@"{0}/Xmls/Start.xml", Draverio.Common.App.Path);
				XDocument doc = new XDocument();
				XElement xe_root = new XElement("Root");
				XElement xe_Name = xe_root.AddC("ApplicationName");
				XElement xe_CorpoNameEnglish = xe_root.AddC("CorporationName");
				XElement xe_CorpoNameChinese = xe_root.AddC("CorporationNameChinese");
				XElement xe_Language = xe_root.AddC("Language");
				XElement xe_Hidden = xe_root.AddC("HiddenBuild");
				XElement xe_AlreadyStarter = xe_root.AddC("AlreadyStarter");
				xe_Name.Value = Draverio.Common.App.Name;
				xe_CorpoNameEnglish.Value = Draverio.Common.App.CorpoNameEnglish;
				xe_CorpoNameChinese.Value = Draverio.Common.App.CorpoNameChinese;
				xe_Language.Value = Draverio.Common.App.StartupLanguage;
				xe_Hidden.Value = CompileSystem.IsBuildPathHidden.ToString();
				xe_AlreadyStarter.Value = Draverio.Common.App.AlreadyStarter.ToString();
				doc.Add(xe_root);
				doc.Save(path);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Loads every settings group from the Xmls folder in a fixed order, each group in its own
		/// try so one broken file does not stop the rest. With backwork set, for a headless run,
		/// the UI groups are skipped: fonts, colours, themes, keys, menu bar, toolbar, CodeSys
		/// libraries and CAD actions and knives. Groups guarded by a loaded flag are read only once
		/// per process. The others, such as language, files, orders, search boxes and the download
		/// page, are read again on every call. Devices must load before CPUs, interruptions,
		/// analogs, TECAM, limits and orders, because those find devices by name through
		/// Device.Get.
		/// </summary>
		private void LoadXmls(bool backwork, bool unloaded_reloading = false)
		{

			try
			{
				string path_folder = string.Format(@"{0}/Xmls", Draverio.Common.App.Path);
				string path_folder_default = string.Format(@"{0}/Xmls/Default", Draverio.Common.App.Path);
				// Copies each file in Default that the user folder lacks, without overwriting any
				// existing file. The per-group existence checks below still cover the case where
				// this step failed.
				foreach (string filename in Directory.GetFiles(path_folder_default))
				{
					string name = Path.GetFileName(filename);
					string dest_filename = string.Format(@"{0}/{1}", path_folder, name);
					if (!File.Exists(dest_filename))
					{
						File.Copy(filename, dest_filename);
					}
				}
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				// Core.xml feeds the expansion module names, the plug-in settings and the compile
				// settings. A missing section is ignored by its loader.
				if (!App.xmlloaded_core)
				{
					string path = string.Format(@"{0}/Xmls/Core.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/Core.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XElement xe_root = XDocument.Load(path).Root;
					XElement xe_Modules = xe_root.Element("ExpansionModules");
					XElement xe_Plugins = xe_root.Element("Plugins");
					XElement xe_Compile = xe_root.Element("Compile");
					this.LoadModules(xe_Modules);
					this.LoadPlugins(xe_Plugins);
					this.LoadCompile(xe_Compile);
					// The flag is set only after all three loaders return. Any exception clears
					// it, and the recovery pass then restores the default Core.xml and loads
					// again.
					App.xmlloaded_core = true;
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_core = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				string path_Language = string.Format(@"{0}/Xmls/Language.xml", Draverio.Common.App.Path);
				// Language.xml has no default fallback and no loaded flag. A start info from the
				// companion still decides the language inside LoadLanguage.
				XDocument doc_Language = XDocument.Load(path_Language);
				XElement xe_root_Language = doc_Language.Root;
				XElement xe_Language = xe_root_Language.Element("Language");
				this.LoadLanguage(xe_Language);
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
				// 1 is the value LoadLanguage and SaveLanguage use for Chinese, so an unreadable
				// file selects Chinese.
				Draverio.Common.App.LS.Lang = 1;
			}
			// Files.xml has its own retry loop and its own flag, and is read again on every call
			// because it is not guarded here.
			this.LoadFilesXml();
			try
			{
				if (!App.xmlloaded_configs)
				{
					string path = string.Format(@"{0}/Xmls/Configs.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/Configs.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					XElement xe_root = doc.Root;
					XElement xe_CommmuicationUserInterface = xe_root.Element("CommmuicationUserInterface");
					XElement xe_PortsParams = xe_root.Element("PortsParams");
					XElement xe_IapPortsParams = xe_root.Element("IapPortsParams");
					XElement xe_IapDownloadParams = xe_root.Element("IapDownloadParams");
					XElement xe_DownloadSuperior = xe_root.Element("DownloadSuperior");
					XElement xe_Config = xe_root.Element("Config");
					XElement xe_Printer = xe_root.Element("Printer");
					XElement xe_DocumentPrinter = xe_root.Element("DocumentPrinter");
					XElement xe_NetParams = xe_root.Element("NetParams");
					XElement xe_NetAdvancedSettingParams = xe_root.Element("NetAdvancedSettingParams");
					// For a missing section, the communication UI, port, IAP port, download and
					// advanced network loaders reset their target to defaults. The download
					// superior, config, printer and network loaders leave the current values
					// unchanged.
					this.LoadCommUserInterface(xe_CommmuicationUserInterface);
					this.LoadPortParams(xe_PortsParams);
					this.LoadIapPortParams(xe_IapPortsParams);
					this.LoadPortDownloadParams(xe_IapDownloadParams);
					this.LoadDownloadSuperior(xe_DownloadSuperior);
					this.LoadConfig(xe_Config);
					this.LoadPrinter(xe_Printer);
					this.LoadHDPrinter(xe_DocumentPrinter);
					this.LoadNetParams(xe_NetParams);
					this.LoadNetAdvancedSettingParams(xe_NetAdvancedSettingParams);
					App.xmlloaded_configs = true;
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_configs = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				// Font.xml is read only for the full UI and only until it has loaded once. The
				// flag is set true before the completeness check below, which can clear it again.
				if (!backwork && !App.xmlloaded_font)
				{
					string path = string.Format(@"{0}/Xmls/Font.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/Font.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					Draverio.Common.App.FS.Load(doc.Root);
					App.xmlloaded_font = true;
					// Every usage in this list must have a font for the Normal status. One missing
					// entry clears the flag, so the recovery pass replaces Font.xml with the
					// default and loads again.
					foreach (Enum_FontUsage x in new Enum_FontUsage[]
					{
						Enum_FontUsage.Topline,
						Enum_FontUsage.MenuBar,
						Enum_FontUsage.Submenu,
						Enum_FontUsage.ToolBar,
						Enum_FontUsage.ElementTable,
						Enum_FontUsage.DataHeader,
						Enum_FontUsage.TreeView,
						Enum_FontUsage.LadUnit,
						Enum_FontUsage.StlUnit,
						Enum_FontUsage.LadComment,
						Enum_FontUsage.LadRuler,
						Enum_FontUsage.FuncBlock,
						Enum_FontUsage.DataView,
						Enum_FontUsage.LadTitle,
					})
					{
						FontUsageUnit unit = Draverio.Common.App.FS[x];
						if (unit == null)
						{
							App.xmlloaded_font = false;
							break;
						}
						// Only the Normal status is required here; other statuses of a usage may
						// be missing without failing the load.
						if (unit[Enum_FontStatus.Normal] == null)
						{
							App.xmlloaded_font = false;
							break;
						}
					}
					// Print title fonts missing from the file are created as copies of the
					// print text font, so older Font.xml files still load as complete.
					Dictionary<Enum_FontUsage, Enum_FontUsage> fonts = new Dictionary<Enum_FontUsage, Enum_FontUsage>();
					fonts[Enum_FontUsage.PrintTitle0] = Enum_FontUsage.PrintText;
					fonts[Enum_FontUsage.PrintTitle1] = Enum_FontUsage.PrintText;
					fonts[Enum_FontUsage.PrintTitle2] = Enum_FontUsage.PrintText;
					fonts[Enum_FontUsage.PrintHeaderAndTailer] = Enum_FontUsage.PrintText;
					fonts[Enum_FontUsage.PrintImageName] = Enum_FontUsage.PrintText;
					foreach (var kv in fonts)
					{
						if (Draverio.Common.App.FS[kv.Key, Enum_FontStatus.Normal] == null)
						{
							FontUnit funit = Draverio.Common.App.FS[kv.Value, Enum_FontStatus.Normal];
							Draverio.Common.App.FS.Create(kv.Key, Enum_FontStatus.Normal).Load(funit);
						}
					}
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_font = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				if (!backwork && !App.xmlloaded_color)
				{
					string path = string.Format(@"{0}/Xmls/Color.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/Color.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					Draverio.Common.App.RS.Load(doc.Root);
					App.xmlloaded_color = true;
					// Colours are checked only for the presence of a unit for each listed usage.
					// Unlike fonts, no per-status entry is required.
					foreach (Enum_ColorUsage x in new Enum_ColorUsage[]
					{
						Enum_ColorUsage.MainPage,
						Enum_ColorUsage.Topline,
						Enum_ColorUsage.MainWindowButton,
						Enum_ColorUsage.MenuBar,
						Enum_ColorUsage.Submenu,
						Enum_ColorUsage.ToolBar,
						Enum_ColorUsage.ProjTree,
						Enum_ColorUsage.LadView,
						Enum_ColorUsage.LadView_Title,
					})
					{
						ColorUsageUnit unit = Draverio.Common.App.RS[x];
						if (unit == null)
						{
							App.xmlloaded_color = false;
							break;
						}
					}
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_color = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				// The Themes folder is created before the copy, because File.Copy fails when the
				// destination folder does not exist.
				if (!backwork && !App.xmlloaded_theme)
				{
					string path_folder = string.Format(@"{0}/Xmls/Themes", Draverio.Common.App.Path);
					string path = string.Format(@"{0}/Xmls/Themes/Themes.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/Themes/Themes.xml", Draverio.Common.App.Path);
					if (!Directory.Exists(path_folder))
					{
						Directory.CreateDirectory(path_folder);
					}
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					MUITheme.Load(XDocument.Load(path).Root);
					App.xmlloaded_theme = true;
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_theme = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				// This runs on every non-backwork call, independent of the theme flag. It restores
				// any theme file or subfolder that was deleted from the user folder, while keeping
				// files the user already has.
				if (!backwork)
				{
					string path_folder = string.Format(@"{0}/Xmls/Themes", Draverio.Common.App.Path);
					string path_folder_default = string.Format(@"{0}/Xmls/Default/Themes", Draverio.Common.App.Path);
					this.MakeSureDefaultExists(path_folder, path_folder_default);
				}
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				// Key.xml assigns gestures to the application's commands.
				// HotKeyPrintImage.DrawingAll is then called after the gestures are in place.
				if (!backwork && !App.xmlloaded_hotkey)
				{
					string path = string.Format(@"{0}/Xmls/Key.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/Key.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					this.LoadKeys(doc.Root);
					// Called only after LoadKeys has finished assigning gestures, so it sees the
					// gestures from Key.xml.
					Draverio.View.Images.HotKeyPrints.HotKeyPrintImage.DrawingAll();
					App.xmlloaded_hotkey = true;
				}
				{
					// WPF's built-in Copy, Paste and Cut commands also carry the gestures
					// Ctrl+Insert, Shift+Insert and Shift+Delete. These blocks remove them from
					// the process-wide ApplicationCommands, so those keys no longer trigger the
					// clipboard commands anywhere in the application. They run on every call,
					// including headless ones.
					var copy = System.Windows.Input.ApplicationCommands.Copy;
					for (int i = 0; i < copy.InputGestures.Count; i++)
					{
						System.Windows.Input.KeyGesture g = copy.InputGestures[i] as System.Windows.Input.KeyGesture;
						if (g != null && g.Key == System.Windows.Input.Key.Insert && g.Modifiers == System.Windows.Input.ModifierKeys.Control)
						{
							// The i-- keeps the index on the gesture that moved into the removed
							// slot, so two adjacent matches are both removed.
							copy.InputGestures.RemoveAt(i--);
						}
					}
				}
				{
					var paste = System.Windows.Input.ApplicationCommands.Paste;
					for (int i = 0; i < paste.InputGestures.Count; i++)
					{
						System.Windows.Input.KeyGesture g = paste.InputGestures[i] as System.Windows.Input.KeyGesture;
						if (g != null && g.Key == System.Windows.Input.Key.Insert && g.Modifiers == System.Windows.Input.ModifierKeys.Shift)
						{
							paste.InputGestures.RemoveAt(i--);
						}
					}
				}
				{
					var cut = System.Windows.Input.ApplicationCommands.Cut;
					for (int i = 0; i < cut.InputGestures.Count; i++)
					{
						System.Windows.Input.KeyGesture g = cut.InputGestures[i] as System.Windows.Input.KeyGesture;
						if (g != null && g.Key == System.Windows.Input.Key.Delete && g.Modifiers == System.Windows.Input.ModifierKeys.Shift)
						{
							cut.InputGestures.RemoveAt(i--);
						}
					}
				}
				{
					MUICommand mcmd = Draverio.Common.App.MC.GetCommand(Enum_MUICommand.StFixingError) as MUICommand;
					if (mcmd != null)
					{
						// StFixingError is always bound to Ctrl+Period, replacing whatever Key.xml
						// assigned to it.
						System.Windows.Input.KeyGesture g = new System.Windows.Input.KeyGesture(System.Windows.Input.Key.OemPeriod, System.Windows.Input.ModifierKeys.Control);
						mcmd.InputGestures.Clear();
						mcmd.InputGestures.Add(g);
					}
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_hotkey = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				// The menu bar tree is built from MenuBar.xml and stored both as the static
				// default tree and on the main window's widget. SaveXmls later writes from the
				// static tree.
				if (!backwork && !App.xmlloaded_menubar)
				{
					string path = string.Format(@"{0}/Xmls/MenuBar.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/MenuBar.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					MenuBarTree tree = new MenuBarTree();
					this.LoadMenuBar(doc.Root, tree);
					// The static tree is the one SaveXmls and CreateDemoMenuBarTree read, so it
					// has to be the same tree the widget shows.
					Draverio.MainWindow.MenuBar_DefaultTree = tree;
					((MainWindow)Draverio.Common.App.MW).widget.MenuBar_DefaultTree = tree;
					App.xmlloaded_menubar = true;
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_menubar = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				// Each child element of the root describes one toolbar. Its element name becomes
				// the key passed to maintab.SetToolBar and is written back as that element name on
				// save.
				if (!backwork && !App.xmlloaded_toolbar)
				{
					string path = string.Format(@"{0}/Xmls/ToolBar.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/ToolBar.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					// Two toolbars with the same element name make the dictionary's Add throw.
					// That ends the toolbar load, leaves the flag false and triggers the recovery
					// pass.
					Dictionary<string, MToolBarTree> name2trees = this.LoadToolBars(doc.Root);
					foreach (KeyValuePair<string, MToolBarTree> kv in name2trees)
					{
						((MainWindow)Draverio.Common.App.MW).maintab.SetToolBar(kv.Key, kv.Value);
					}
					App.xmlloaded_toolbar = true;
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_toolbar = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				// Device definitions are loaded before every other device-related group, because
				// those groups find devices by name.
				if (!App.xmlloaded_device)
				{
					string path = string.Format(@"{0}/Xmls/Devices.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/Devices.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					this.LoadDevices(doc.Root);
					App.xmlloaded_device = true;
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_device = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				// The device order has no loaded flag, so it is read again on every call. Its
				// loader clears and refills the ordered list each time.
				string path = string.Format(@"{0}/Xmls/Devices_Order.xml", Draverio.Common.App.Path);
				string path_default = string.Format(@"{0}/Xmls/Default/Devices_Order.xml", Draverio.Common.App.Path);
				if (!File.Exists(path))
				{
					File.Copy(path_default, path);
				}
				XDocument doc = XDocument.Load(path);
				this.LoadDevicesOrder(doc.Root);
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				// Each Cpu element creates one CPU. Any device that is still without a CPU
				// afterwards is given the first CPU defined.
				if (!App.xmlloaded_cpu)
				{
					string path = string.Format(@"{0}/Xmls/Cpus.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/Cpus.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					this.LoadCpus(doc.Root);
					App.xmlloaded_cpu = true;
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_cpu = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				if (!App.xmlloaded_interuption)
				{
					string path = string.Format(@"{0}/Xmls/Interruptions.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/Interruptions.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					this.LoadInterruptions(doc.Root);
					App.xmlloaded_interuption = true;
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_interuption = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				if (!App.xmlloaded_analog)
				{
					string path = string.Format(@"{0}/Xmls/Analogs.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/Analogs.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					this.LoadAnalogs(doc.Root);
					App.xmlloaded_analog = true;
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_analog = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				if (!App.xmlloaded_tecam)
				{
					string path = string.Format(@"{0}/Xmls/TECAM.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/TECAM.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					this.LoadTECAM(doc.Root);
					App.xmlloaded_tecam = true;
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_tecam = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				// CodeSys libraries and the CAD groups below have no skip check, so they are read
				// on every non-backwork call. Their flags only allow SaveXmls to write them back,
				// and the recovery pass does not cover them.
				if (!backwork)
				{
					string path = string.Format(@"{0}/Xmls/CodeSys_Libraries.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/CodeSys_Libraries.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					this.LoadCodeSysLibraries(doc.Root);
					App.xmlloaded_codesys_libraries = true;
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_codesys_libraries = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				if (!backwork)
				{
					string path = string.Format(@"{0}/Xmls/CAD_ManuActions.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/CAD_ManuActions.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					this.LoadCADManuActions(doc.Root);
					App.xmlloaded_cad_manuaction = true;
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_cad_manuaction = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				if (!backwork)
				{
					string path = string.Format(@"{0}/Xmls/CAD_ManuKnifes.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/CAD_ManuKnifes.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					this.LoadCADManuKnifes(doc.Root);
					App.xmlloaded_cad_manuknife = true;
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_cad_manuknife = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				// Recent search entries are read on every call. The flag here only allows SaveXmls
				// to write them back.
				string path = string.Format(@"{0}/Xmls/SearchBoxs.xml", Draverio.Common.App.Path);
				string path_default = string.Format(@"{0}/Xmls/Default/SearchBoxs.xml", Draverio.Common.App.Path);
				if (!File.Exists(path))
				{
					File.Copy(path_default, path);
				}
				XDocument doc = XDocument.Load(path);
				MSearchTextBox.LoadRecents(doc.Root);
				App.xmlloaded_searchboxs = true;
			}
			catch (Exception exc)
			{
				App.xmlloaded_searchboxs = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				// DownloadWebPage.xml has no default copy. When it is missing or broken the error
				// is only logged, and the upgrade page settings keep their previous values.
				string path = string.Format(@"{0}/Xmls/DownloadWebPage.xml", Draverio.Common.App.Path);
				XDocument doc = XDocument.Load(path);
				this.LoadDownloadWebPageInfo(doc.Root);
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				// One file holds both the module limits per device and the plug-in allowances. The
				// flag covers both, so a failure in either reloads both from the default.
				if (!App.xmlloaded_modulelimit)
				{
					string path = string.Format(@"{0}/Xmls/ModuleLimits.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/ModuleLimits.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					this.LoadModuleLimits(doc.Root);
					// Runs after LoadModuleLimits on the same root, reading its AllowPlugins
					// elements.
					this.LoadAllowPlugins(doc.Root);
					App.xmlloaded_modulelimit = true;
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_modulelimit = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				if (!App.xmlloaded_valuelimit)
				{
					string path = string.Format(@"{0}/Xmls/ValueLimits.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/ValueLimits.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					this.LoadValueLimits(doc.Root);
					App.xmlloaded_valuelimit = true;
				}
			}
			catch (Exception exc)
			{
				App.xmlloaded_valuelimit = false;
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				string path = string.Format(@"{0}/Xmls/Modules_Order.xml", Draverio.Common.App.Path);
				string path_default = string.Format(@"{0}/Xmls/Default/Modules_Order.xml", Draverio.Common.App.Path);
				if (!File.Exists(path))
				{
					File.Copy(path_default, path);
				}
				XDocument doc = XDocument.Load(path);
				this.LoadModulesOrder(doc.Root);
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				string path = string.Format(@"{0}/Xmls/Plugins_Order.xml", Draverio.Common.App.Path);
				string path_default = string.Format(@"{0}/Xmls/Default/Plugins_Order.xml", Draverio.Common.App.Path);
				if (!File.Exists(path))
				{
					File.Copy(path_default, path);
				}
				XDocument doc = XDocument.Load(path);
				this.LoadPluginsOrder(doc.Root);
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				// The flag is not cleared in the catch. After a failure it is still false, which
				// makes the finally block reset the roles.
				if (!App.xmlloaded_llm_openai)
				{
					string path = string.Format(@"{0}/Xmls/LLM_OpenAI.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/LLM_OpenAI.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					XElement xe_root = doc.Root;
					LLM_Python.OpenAILoadXml(xe_root);
					// Only the presence of a Debugging element matters, not its content. Removing
					// the element does not turn debugging output off again within the same
					// process.
					if (xe_root.Element("Debugging") != null)
					{
						LLM_ChatsQAWidgets.IsEnabledDebuggingOutput = true;
					}
					App.xmlloaded_llm_openai = true;
				}
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			finally
			{
				// Runs on success, failure and when the group is skipped. The roles are reset
				// whenever this group has not loaded successfully in this process.
				if (!App.xmlloaded_llm_openai)
				{
					LLM_Python.OpenAIResetRoles();
				}
			}
			try
			{
				// LLM_STLFixer.xml and LLM_Providers.xml are outside the recovery pass. After a
				// failure they are retried on the next LoadXmls call, because their flags stay
				// false.
				if (!App.xmlloaded_llm_stlfixer)
				{
					string path = string.Format(@"{0}/Xmls/LLM_STLFixer.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/LLM_STLFixer.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					this.LoadLLM_STLFixer(doc.Root);
					App.xmlloaded_llm_stlfixer = true;
				}
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}

			try
			{
				// Provider definitions are loaded in one call to LLM_Provider.LoadAll from the
				// file's root element.
				if (!App.xmlloaded_llm_providers)
				{
					string path = string.Format(@"{0}/Xmls/LLM_Providers.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/LLM_Providers.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					LLM_Provider.LoadAll(doc.Root);
					App.xmlloaded_llm_providers = true;
				}
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			// Recovery pass. For each group whose flag is still false, the user's file is
			// overwritten with its default copy and LoadXmls runs once more with
			// unloaded_reloading set to true. That second call skips this block, so there is at
			// most one extra level of recursion. Font, colour, theme, key, menu bar and toolbar are
			// only reset when not in backwork, because backwork never loads them and their flags
			// stay false.
			if (!unloaded_reloading)
			{
				bool reload_xml = false;
				if (!App.xmlloaded_core)
				{
					reload_xml = true;
					try
					{
						string path = string.Format(@"{0}/Xmls/Core.xml", Draverio.Common.App.Path);
						string path_default = string.Format(@"{0}/Xmls/Default/Core.xml", Draverio.Common.App.Path);
						File.Copy(path_default, path, true);
					}
					catch (Exception) { }
				}
				if (!App.xmlloaded_configs)
				{
					reload_xml = true;
					try
					{
						string path = string.Format(@"{0}/Xmls/Configs.xml", Draverio.Common.App.Path);
						string path_default = string.Format(@"{0}/Xmls/Default/Configs.xml", Draverio.Common.App.Path);
						File.Copy(path_default, path, true);
					}
					catch (Exception) { }
				}
				if (!App.xmlloaded_font && !backwork)
				{
					reload_xml = true;
					try
					{
						string path = string.Format(@"{0}/Xmls/Font.xml", Draverio.Common.App.Path);
						string path_default = string.Format(@"{0}/Xmls/Default/Font.xml", Draverio.Common.App.Path);
						File.Copy(path_default, path, true);
					}
					catch (Exception) { }
				}
				if (!App.xmlloaded_color && !backwork)
				{
					reload_xml = true;
					try
					{
						string path = string.Format(@"{0}/Xmls/Color.xml", Draverio.Common.App.Path);
						string path_default = string.Format(@"{0}/Xmls/Default/Color.xml", Draverio.Common.App.Path);
						File.Copy(path_default, path, true);
					}
					catch (Exception) { }
				}
				if (!App.xmlloaded_theme && !backwork)
				{
					reload_xml = true;
					try
					{
						string path_folder = string.Format(@"{0}/Xmls/Themes", Draverio.Common.App.Path);
						string path = string.Format(@"{0}/Xmls/Themes/Themes.xml", Draverio.Common.App.Path);
						string path_default = string.Format(@"{0}/Xmls/Default/Themes/Themes.xml", Draverio.Common.App.Path);
						if (!Directory.Exists(path_folder))
						{
							Directory.CreateDirectory(path_folder);
						}
						File.Copy(path_default, path, true);
					}
					catch (Exception) { }
				}
				if (!App.xmlloaded_hotkey && !backwork)
				{
					reload_xml = true;
					try
					{
						string path = string.Format(@"{0}/Xmls/Key.xml", Draverio.Common.App.Path);
						string path_default = string.Format(@"{0}/Xmls/Default/Key.xml", Draverio.Common.App.Path);
						File.Copy(path_default, path, true);
					}
					catch (Exception) { }
				}
				if (!App.xmlloaded_menubar && !backwork)
				{
					reload_xml = true;
					try
					{
						string path = string.Format(@"{0}/Xmls/MenuBar.xml", Draverio.Common.App.Path);
						string path_default = string.Format(@"{0}/Xmls/Default/MenuBar.xml", Draverio.Common.App.Path);
						File.Copy(path_default, path, true);
					}
					catch (Exception) { }
				}
				if (!App.xmlloaded_toolbar && !backwork)
				{
					reload_xml = true;
					try
					{
						string path = string.Format(@"{0}/Xmls/ToolBar.xml", Draverio.Common.App.Path);
						string path_default = string.Format(@"{0}/Xmls/Default/ToolBar.xml", Draverio.Common.App.Path);
						File.Copy(path_default, path, true);
					}
					catch (Exception) { }
				}
				if (!App.xmlloaded_device)
				{
					reload_xml = true;
					try
					{
						string path = string.Format(@"{0}/Xmls/Devices.xml", Draverio.Common.App.Path);
						string path_default = string.Format(@"{0}/Xmls/Default/Devices.xml", Draverio.Common.App.Path);
						File.Copy(path_default, path, true);
					}
					catch (Exception) { }
				}
				if (!App.xmlloaded_cpu)
				{
					reload_xml = true;
					try
					{
						string path = string.Format(@"{0}/Xmls/Cpus.xml", Draverio.Common.App.Path);
						string path_default = string.Format(@"{0}/Xmls/Default/Cpus.xml", Draverio.Common.App.Path);
						File.Copy(path_default, path, true);
					}
					catch (Exception) { }
				}
				if (!App.xmlloaded_interuption)
				{
					reload_xml = true;
					try
					{
						string path = string.Format(@"{0}/Xmls/Interruptions.xml", Draverio.Common.App.Path);
						string path_default = string.Format(@"{0}/Xmls/Default/Interruptions.xml", Draverio.Common.App.Path);
						File.Copy(path_default, path, true);
					}
					catch (Exception) { }
				}
				if (!App.xmlloaded_analog)
				{
					reload_xml = true;
					try
					{
						string path = string.Format(@"{0}/Xmls/Analogs.xml", Draverio.Common.App.Path);
						string path_default = string.Format(@"{0}/Xmls/Default/Analogs.xml", Draverio.Common.App.Path);
						File.Copy(path_default, path, true);
					}
					catch (Exception) { }
				}
				if (!App.xmlloaded_tecam)
				{
					reload_xml = true;
					try
					{
						string path = string.Format(@"{0}/Xmls/TECAM.xml", Draverio.Common.App.Path);
						string path_default = string.Format(@"{0}/Xmls/Default/TECAM.xml", Draverio.Common.App.Path);
						File.Copy(path_default, path, true);
					}
					catch (Exception) { }
				}
				if (!App.xmlloaded_modulelimit)
				{
					reload_xml = true;
					try
					{
						string path = string.Format(@"{0}/Xmls/ModuleLimits.xml", Draverio.Common.App.Path);
						string path_default = string.Format(@"{0}/Xmls/Default/ModuleLimits.xml", Draverio.Common.App.Path);
						File.Copy(path_default, path, true);
					}
					catch (Exception) { }
				}
				if (!App.xmlloaded_valuelimit)
				{
					reload_xml = true;
					try
					{
						string path = string.Format(@"{0}/Xmls/ValueLimits.xml", Draverio.Common.App.Path);
						string path_default = string.Format(@"{0}/Xmls/Default/ValueLimits.xml", Draverio.Common.App.Path);
						File.Copy(path_default, path, true);
					}
					catch (Exception) { }
				}
				// If devices failed, every group that depends on devices is marked unloaded. The
				// second pass then rebuilds CPUs, interruptions, analogs, TECAM and both limit
				// groups against the fresh devices. Their files were not overwritten above unless
				// they failed themselves.
				if (!App.xmlloaded_device)
				{
					App.xmlloaded_cpu = false;
					App.xmlloaded_interuption = false;
					App.xmlloaded_analog = false;
					App.xmlloaded_tecam = false;
					App.xmlloaded_modulelimit = false;
					App.xmlloaded_valuelimit = false;
				}
				// The nested call does the download superior reload and the theme notices itself,
				// so returning here keeps them from running twice.
				if (reload_xml)
				{
					this.LoadXmls(backwork, true);
					return;
				}
			}
			{
				// Reloaded on every call, after the configs group has set the download superior
				// defaults. The null-conditional access covers a main core that is not built yet.
				DownloadSuperiorSystem downsuper = Draverio.Common.App.MC?.DownSuper as DownloadSuperiorSystem;
				if (downsuper != null)
				{
					downsuper.LoadAll();
				}
			}
			// Only the full main window has these trees. The headless virtual window skips the
			// theme notices.
			if (Draverio.Common.App.MW is Draverio.MainWindow)
			{
				((MainWindow)Draverio.Common.App.MW).projtree.NoticeThemeChanged();
				((MainWindow)Draverio.Common.App.MW).helptree.NoticeThemeChanged();
				((MainWindow)Draverio.Common.App.MW).poustree.NoticeThemeChanged();
				((MainWindow)Draverio.Common.App.MW).csdevicetree.NoticeThemeChanged();
				((MainWindow)Draverio.Common.App.MW).cstoolboxtree.NoticeThemeChanged();
			}
		}

		/// <summary>
		/// Writes settings back in the same layouts LoadXmls reads. Files and Language are written
		/// first. Language is written even if it never loaded, while Files checks its own flag.
		/// Every other group throws, and so only logs, when its loaded flag is false, which leaves
		/// the file on disk untouched. Device data, limits, orders, core and LLM files are not
		/// written here. App_Exit and both unhandled-exception handlers call this method.
		/// </summary>
		public void SaveXmls()
		{

			this.SaveFilesXml();
			try
			{
				string path = string.Format(@"{0}/Xmls/Language.xml", Draverio.Common.App.Path);
				XDocument doc = new XDocument();
				XElement xe_root = new XElement("Root");
				XElement xe_Language = new XElement("Language");
				this.SaveLanguage(xe_Language);
				xe_root.Add(xe_Language);
				doc.Add(xe_root);
				doc.Save(path);
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				// Throwing here skips to the catch, which only logs, so a group that never loaded
				// keeps its file on disk.
				if (!App.xmlloaded_configs)
				{
					throw new Exception(string.Format(Draverio.Common.Properties.Resources.Format_XmlNotCompleted_0Name, "Configs"));
				}
				string path = string.Format(@"{0}/Xmls/Configs.xml", Draverio.Common.App.Path);
				XDocument doc = new XDocument();
				XElement xe_root = new XElement("Root");
				XElement xe_CommmuicationUserInterface = xe_root.AddC("CommmuicationUserInterface");
				XElement xe_PortsParams = xe_root.AddC("PortsParams");
				XElement xe_IapPortsParams = xe_root.AddC("IapPortsParams");
				XElement xe_IapDownloadParams = xe_root.AddC("IapDownloadParams");
				XElement xe_DownloadSuperior = xe_root.AddC("DownloadSuperior");
				XElement xe_Config = xe_root.AddC("Config");
				XElement xe_Printer = xe_root.AddC("Printer");
				XElement xe_DocumentPrinter = xe_root.AddC("DocumentPrinter");
				XElement xe_NetParams = xe_root.AddC("NetParams");
				XElement xe_NetAdvancedSettingParams = xe_root.AddC("NetAdvancedSettingParams");
				this.SaveCommUserInterface(xe_CommmuicationUserInterface);
				this.SavePortParams(xe_PortsParams);
				this.SaveIapPortParams(xe_IapPortsParams);
				this.SavePortDownloadParams(xe_IapDownloadParams);
				this.SaveDownloadSuperior(xe_DownloadSuperior);
				this.SaveConfig(xe_Config);
				this.SavePrinter(xe_Printer);
				this.SaveHDPrinter(xe_DocumentPrinter);
				this.SaveNetParams(xe_NetParams);
				this.SaveNetAdvancedSettingParams(xe_NetAdvancedSettingParams);
				doc.Add(xe_root);
				doc.Save(path);
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				if (!App.xmlloaded_font)
				{
					throw new Exception(string.Format(Draverio.Common.Properties.Resources.Format_XmlNotCompleted_0Name, "Font"));
				}
				string path = string.Format(@"{0}/Xmls/Font.xml", Draverio.Common.App.Path);
				XDocument doc = new XDocument();
				XElement xe_root = new XElement("Root");
				Draverio.Common.App.FS.Save(xe_root);
				doc.Add(xe_root);
				doc.Save(path);
				// ApplyFonts is given the path of the file just saved, so it must come after the
				// Save.
				MUITheme.ApplyFonts(path);
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				if (!App.xmlloaded_color)
				{
					throw new Exception(string.Format(Draverio.Common.Properties.Resources.Format_XmlNotCompleted_0Name, "Color"));
				}
				string path = string.Format(@"{0}/Xmls/Color.xml", Draverio.Common.App.Path);
				XDocument doc = new XDocument();
				XElement xe_root = new XElement("Root");
				Draverio.Common.App.RS.Save(xe_root);
				doc.Add(xe_root);
				doc.Save(path);
				MUITheme.ApplyColors(path);
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				if (!App.xmlloaded_theme)
				{
					throw new Exception(string.Format(Draverio.Common.Properties.Resources.Format_XmlNotCompleted_0Name, "Theme"));
				}
				string path = string.Format(@"{0}/Xmls/Themes/Themes.xml", Draverio.Common.App.Path);
				XDocument doc = new XDocument();
				XElement xe_root = new XElement("Root");
				MUITheme.Save(xe_root);
				doc.Add(xe_root);
				doc.Save(path);
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				if (!App.xmlloaded_hotkey)
				{
					throw new Exception(string.Format(Draverio.Common.Properties.Resources.Format_XmlNotCompleted_0Name, "Key"));
				}
				string path = string.Format(@"{0}/Xmls/Key.xml", Draverio.Common.App.Path);
				XDocument doc = new XDocument();
				XElement xe_root = new XElement("Root");
				this.SaveKeys(xe_root);
				doc.Add(xe_root);
				doc.Save(path);
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				if (!App.xmlloaded_menubar)
				{
					throw new Exception(string.Format(Draverio.Common.Properties.Resources.Format_XmlNotCompleted_0Name, "MenuBar"));
				}
				// The menu bar is written from the static default tree, which LoadXmls or
				// ApplyDemoMenuBarTree set.
				if (Draverio.MainWindow.MenuBar_DefaultTree == null)
				{
					throw new Exception("找不到菜单栏的默认布局树");
				}
				string path = string.Format(@"{0}/Xmls/MenuBar.xml", Draverio.Common.App.Path);
				XDocument doc = new XDocument();
				XElement xe_root = new XElement("Tree");
				this.SaveMenuBar(xe_root, Draverio.MainWindow.MenuBar_DefaultTree);
				doc.Add(xe_root);
				doc.Save(path);
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				if (!App.xmlloaded_toolbar)
				{
					throw new Exception(string.Format(Draverio.Common.Properties.Resources.Format_XmlNotCompleted_0Name, "ToolBar"));
				}
				// In a headless run the toolbar flag is always false, so the throw above runs
				// before this cast to the full main window.
				Dictionary<string, MToolBarTree> name2trees = ((MainWindow)Draverio.Common.App.MW).maintab.GetToolBars();
				string path = string.Format(@"{0}/Xmls/ToolBar.xml", Draverio.Common.App.Path);
				XDocument doc = new XDocument();
				XElement xe_root = new XElement("Root");
				this.SaveToolBars(xe_root, name2trees);
				doc.Add(xe_root);
				doc.Save(path);
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				if (!App.xmlloaded_codesys_libraries)
				{
					throw new Exception(string.Format(Draverio.Common.Properties.Resources.Format_XmlNotCompleted_0Name, "CodeSys_Libraries"));
				}
				string path = string.Format(@"{0}/Xmls/CodeSys_Libraries.xml", Draverio.Common.App.Path);
				XDocument doc = new XDocument();
				XElement xe_root = new XElement("Root");
				this.SaveCodeSysLibraries(xe_root);
				doc.Add(xe_root);
				doc.Save(path);
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				if (!App.xmlloaded_cad_manuaction)
				{
					throw new Exception(string.Format(Draverio.Common.Properties.Resources.Format_XmlNotCompleted_0Name, "CAD_ManuActions"));
				}
				string path = string.Format(@"{0}/Xmls/CAD_ManuActions.xml", Draverio.Common.App.Path);
				XDocument doc = new XDocument();
				XElement xe_root = new XElement("Root");
				this.SaveCADManuActions(xe_root);
				doc.Add(xe_root);
				doc.Save(path);
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				if (!App.xmlloaded_cad_manuknife)
				{
					throw new Exception(string.Format(Draverio.Common.Properties.Resources.Format_XmlNotCompleted_0Name, "CAD_ManuKnifes"));
				}
				string path = string.Format(@"{0}/Xmls/CAD_ManuKnifes.xml", Draverio.Common.App.Path);
				XDocument doc = new XDocument();
				XElement xe_root = new XElement("Root");
				this.SaveCADManuKnifes(xe_root);
				doc.Add(xe_root);
				doc.Save(path);
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
			try
			{
				if (!App.xmlloaded_searchboxs)
				{
					throw new Exception(string.Format(Draverio.Common.Properties.Resources.Format_XmlNotCompleted_0Name, "SearchBoxs"));
				}
				string path = string.Format(@"{0}/Xmls/SearchBoxs.xml", Draverio.Common.App.Path);
				XDocument doc = new XDocument();
				XElement xe_root = new XElement("Root");
				MSearchTextBox.SaveRecents(xe_root);
				doc.Add(xe_root);
				doc.Save(path);
			}
			catch (Exception exc)
			{
				Draverio.Common.App.Log.WriteDate(exc.Message);
				Draverio.Common.App.Log.WriteLine(exc.StackTrace);
			}
		}

		/// <summary>
		/// Recursively copies every file and subfolder of dir_default into dir_now, and never
		/// overwrites an existing file. Default/Themes/Dark/a.xml is copied to Themes/Dark/a.xml
		/// only if that file is missing. dir_now itself must already exist, while the subfolders
		/// below it are created as needed.
		/// </summary>
		private void MakeSureDefaultExists(string dir_now, string dir_default)
		{
			string[] files_default = Directory.GetFiles(dir_default);
			foreach (string filename_default in files_default)
			{
				string name_default = Path.GetFileName(filename_default);
				string filename = Path.Combine(dir_now, name_default);
				if (!File.Exists(filename))
				{
					File.Copy(filename_default, filename);
				}
			}
			// Each subfolder is created before the recursive call, because the copies inside the
			// call need the destination folder to exist.
			string[] dirs_default = Directory.GetDirectories(dir_default);
			foreach (string dirname_default in dirs_default)
			{
				string name_default = Path.GetFileName(dirname_default);
				string dirname = Path.Combine(dir_now, name_default);
				if (!Directory.Exists(dirname))
				{
					Directory.CreateDirectory(dirname);
				}
				this.MakeSureDefaultExists(dirname, dirname_default);
			}
		}

		/// <summary>
		/// Sets LS.Lang from the language name in Language.xml. English, Chinese, Russian and
		/// Turkey map to 0, 1, 2 and 3, the same numbers SaveLanguage and the starter wizard use.
		/// An unknown or missing name leaves Lang unchanged.
		/// </summary>
		private void LoadLanguage(XElement xe)
		{
			// A start info from the companion decides the language regardless of the file. The
			// file's element is not read at all in that case.
			if (Draverio.Common.App.MitarixDrawStartInfo != null)
			{
				switch (Draverio.Common.App.MitarixDrawStartInfo.Language)
				{
					case MitarixDrawLanguage.English:
						Draverio.Common.App.LS.Lang = 0;
						break;
					case MitarixDrawLanguage.Chinese:
						Draverio.Common.App.LS.Lang = 1;
						break;
					case MitarixDrawLanguage.Russian:
						Draverio.Common.App.LS.Lang = 2;
						break;
					case MitarixDrawLanguage.Turkey:
						Draverio.Common.App.LS.Lang = 3;
						break;
				}
				return;
			}
			switch (xe?.Value)
			{
				case "English":
					Draverio.Common.App.LS.Lang = 0;
					break;
				case "Chinese":
					Draverio.Common.App.LS.Lang = 1;
					break;
				case "Russian":
					Draverio.Common.App.LS.Lang = 2;
					break;
				case "Turkey":
					Draverio.Common.App.LS.Lang = 3;
					break;
				default: break;
			}
		}

		/// <summary>
		/// Updates module types that already exist in ExModUnitType.List; it never creates new
		/// ones. A Device child renames one type and sets its IsUsed flag, which defaults to true
		/// when the attribute is absent. An InPlcDevice child gives module types a different name
		/// inside each device listed under PlcDevices. Children with unknown type names are
		/// skipped.
		/// </summary>
		private void LoadModules(XElement xe)
		{
			if (xe == null)
				return;
			foreach (XElement xc in xe.Elements())
			{
				string name = xc.Name.LocalName;
				switch (name)
				{
					// Type must be the name of an Enum_IExModUnitType value. If it is not, or no
					// listed type has that value, the child is ignored.
					case "Device":
						{
							string prop_type = xc.GetV("Type");
							string prop_name = xc.GetV("Name");
							bool prop_canasplugin = xc.GetB("IsUsed", true);
							if (!Enum.TryParse(prop_type, out Enum_IExModUnitType et))
								break;
							ExModUnitType modtyp = ExModUnitType.List.FirstOrDefault((_et) => _et.E == et);
							if (modtyp == null)
								break;
							modtyp.Name = prop_name;
							modtyp.IsUsed = prop_canasplugin;
							break;
						}
					// PlcDevices lists device names and ModDevices lists modules with their names.
					// The two lists are combined as a cross product.
					case "InPlcDevice":
						{
							XElement xe_PlcDevices = xc.Element("PlcDevices");
							XElement xe_ModDevices = xc.Element("ModDevices");
							List<string> devices = new List<string>();
							if (xe_PlcDevices != null)
							{
								devices.AddRange(xe_PlcDevices.Elements().Select((_xc) => _xc.Value));
							}
							if (xe_ModDevices != null)
							{
								foreach (XElement xe_ModDev in xe_ModDevices.Elements())
								{
									string prop_type = xe_ModDev.GetV("Type");
									string prop_name = xe_ModDev.GetV("Name");
									if (Enum.TryParse(prop_type, out Enum_IExModUnitType et))
									{
										ExModUnitType modtyp = ExModUnitType.List.FirstOrDefault((_et) => _et.E == et);
										if (modtyp != null)
										{
											foreach (string devname in devices)
											{
												// Every listed device gets the same name for this
												// module. With devices A and B and a module named X,
												// both A and B map the module to X.
												modtyp.NameInDevices.Add(devname, prop_name);
											}
										}
									}
								}
							}
							break;
						}
				}
			}
		}

		/// <summary>
		/// Each Limit element pairs a list of module types with a list of device names. Every
		/// listed device gets a new DeviceModuleList holding those modules, which replaces any
		/// earlier limitation. A device named in two Limit blocks therefore keeps only the last
		/// one. Unknown module names and unknown device names are skipped.
		/// </summary>
		private void LoadModuleLimits(XElement xe)
		{
			if (xe == null)
				return;
			foreach (XElement xc in xe.Elements("Limit"))
			{
				XElement xe_modules = xc.Element("Modules");
				XElement xe_devices = xc.Element("Devices");
				if (xe_modules == null || xe_devices == null)
					continue;
				List<IExModUnitType> modules = new List<IExModUnitType>();
				foreach (XElement xe_module in xe_modules.Elements())
				{
					if (Enum.TryParse(xe_module.Value, out Enum_IExModUnitType et))
					{
						ExModUnitType modtyp = ExModUnitType.List.FirstOrDefault((_et) => _et.E == et);
						if (modtyp != null)
						{
							modules.Add(modtyp);
						}
					}
				}
				foreach (XElement xe_device in xe_devices.Elements())
				{
					Device dev = Device.Get(xe_device.Value);
					if (dev == null)
					{
						continue;
					}
					DeviceModuleList modlst = new DeviceModuleList(dev);
					foreach (IExModUnitType mod in modules)
					{
						modlst.ModuleTypes.Add(mod);
					}
					// Each device gets its own list object, while the module type objects in it
					// are shared between devices.
					dev.ModuleLimitation = modlst;
				}
			}
		}

		/// <summary>
		/// Each child of Values expands to one limit per index from Start up to but not including
		/// Start+Count. Start=100, Count=3, DataType=short and Minimum=-5 give limits for indices
		/// 100, 101 and 102, each ranging from -5 to short.MaxValue. A missing or unknown Base
		/// skips the child, and a DataType other than ushort or short produces no limits. The
		/// limits are appended to each listed device's ValueLimits without clearing them, and the
		/// same limit objects are shared by all those devices.
		/// </summary>
		private void LoadValueLimits(XElement xe)
		{
			if (xe == null)
				return;
			foreach (XElement xe_limit in xe.Elements("Limit"))
			{
				XElement xe_values = xe_limit.Element("Values");
				XElement xe_devices = xe_limit.Element("Devices");
				if (xe_values == null || xe_devices == null)
					continue;
				List<IValLimit> limits = new List<IValLimit>();
				foreach (XElement xc in xe_values.Elements())
				{
					ValBaseType bast = null;
					int start = 0;
					int count = 0;
					string datatype = null;
					foreach (XAttribute xa in xc.Attributes())
					{
						string name = xa.Name.LocalName;
						switch (name)
						{
							case "Base":
								{
									Enum_IValBaseType eb;
									if (!Enum.TryParse(xa.Value, out eb))
										break;
									bast = ValBaseType.Get(eb);
									break;
								}
							case "Start":
								{
									// A Start or Count that does not parse becomes 0, because
									// TryParse writes 0 on failure. A Count of 0 produces no
									// limits.
									int.TryParse(xa.Value, out start);
									break;
								}
							case "Count":
								{
									int.TryParse(xa.Value, out count);
									break;
								}
							case "DataType":
								{
									datatype = xa.Value;
									break;
								}
						}
					}
					if (bast == null)
						continue;
					if (datatype == "ushort")
					{
						ushort min = 0, max = ushort.MaxValue;
						foreach (XAttribute xa in xc.Attributes())
						{
							string name = xa.Name.LocalName;
							switch (name)
							{
								case "Minimum":
									{
										// A Minimum or Maximum that does not parse becomes 0,
										// because TryParse writes 0 on failure, replacing the
										// default set above.
										ushort.TryParse(xa.Value, out min);
										break;
									}
								case "Maximum":
									{
										ushort.TryParse(xa.Value, out max);
										break;
									}
							}
						}
						// Each index gets its own limit object with the same base type and range.
						for (int i = start; i < start + count; i++)
						{
							ValLimit<ushort> lim = new ValLimit<ushort>();
							lim.Bas = bast;
							lim.Idx = i;
							lim.Minimum = min;
							lim.Maximum = max;
							limits.Add(lim);
						}
					}
					else if (datatype == "short")
					{
						short min = short.MinValue, max = short.MaxValue;
						foreach (XAttribute xa in xc.Attributes())
						{
							string name = xa.Name.LocalName;
							switch (name)
							{
								case "Minimum":
									{
										short.TryParse(xa.Value, out min);
										break;
									}
								case "Maximum":
									{
										short.TryParse(xa.Value, out max);
										break;
									}
							}
						}
						for (int i = start; i < start + count; i++)
						{
							ValLimit<short> lim = new ValLimit<short>();
							lim.Bas = bast;
							lim.Idx = i;
							lim.Minimum = min;
							lim.Maximum = max;
							limits.Add(lim);
						}
					}
				}
				// Devices not found by name are skipped. The same limit objects go to every listed
				// device.
				foreach (XElement xe_device in xe_devices.Elements())
				{
					Device dev = Device.Get(xe_device.Value);
					if (dev == null)
					{
						continue;
					}
					foreach (IValLimit valLimit in limits)
					{
						dev.ValueLimits.Add(valLimit);
					}
				}
			}
		}

		/// <summary>
		/// Each AllowPlugins element lets the listed devices take plug-ins, with Capacity as their
		/// capacity. Without a Capacity element the capacity is 2; a Capacity that does not parse
		/// becomes 0 through TryParse. A device in several elements keeps the capacity of the last
		/// one.
		/// </summary>
		private void LoadAllowPlugins(XElement xe)
		{
			if (xe == null)
				return;
			foreach (XElement xc in xe.Elements("AllowPlugins"))
			{
				XElement xe_Capacity = xc.Element("Capacity");
				XElement xe_Devices = xc.Element("Devices");
				// The default of 2 is used only when the Capacity element is missing.
				int cap = 2;
				if (xe_Capacity != null)
				{
					int.TryParse(xe_Capacity.Value, out cap);
				}
				foreach (XElement xe_device in xe_Devices.Elements())
				{
					Device dev = Device.Get(xe_device.Value);
					if (dev != null)
					{
						dev.AllowPlugins = true;
						dev.PluginCapacity = cap;
					}
				}
			}
		}

		/// <summary>
		/// Updates existing module types from the Plugins section of Core.xml. CanAsPlugin comes
		/// from the IsUsed attribute, true when absent, and PluginName from Name. Unknown types are
		/// skipped.
		/// </summary>
		private void LoadPlugins(XElement xe)
		{
			if (xe == null)
				return;
			foreach (XElement xc in xe.Elements())
			{
				string prop_type = xc.GetV("Type");
				string prop_name = xc.GetV("Name");
				bool prop_canasplugin = xc.GetB("IsUsed", true);
				if (!Enum.TryParse(prop_type, out Enum_IExModUnitType et))
					continue;
				ExModUnitType modtyp = ExModUnitType.List.FirstOrDefault((_et) => _et.E == et);
				if (modtyp == null)
					continue;
				modtyp.CanAsPlugin = prop_canasplugin;
				modtyp.PluginName = prop_name;
			}
		}

		/// <summary>
		/// Replaces the whole recent-file list with the File entries in the order they appear in
		/// the file.
		/// </summary>
		private void LoadRecents(XElement xe)
		{
			if (xe == null)
				return;
			IMainCore core = Draverio.Common.App.MC;
			core.Recents.Clear();
			foreach (XElement xc in xe.Elements("File"))
			{
				DatedFile rec = new DatedFile();
				rec.Load(xc);
				core.Recents.Add(rec);
			}
		}

		/// <summary>
		/// Replaces the backup list. Entries with an empty name or a file that no longer exists are
		/// dropped, so the next SaveFilesXml omits them as well.
		/// </summary>
		private void LoadBackups(XElement xe)
		{
			if (xe == null)
				return;
			IMainCore core = Draverio.Common.App.MC;
			core.Backups.Clear();
			foreach (XElement xc in xe.Elements("File"))
			{
				DatedFile rec = new DatedFile();
				rec.Load(xc);
				// DatedFile.Load runs before this check, so an entry is read in full even when it
				// is then discarded.
				if (string.IsNullOrEmpty(rec.Filename))
					continue;
				if (!File.Exists(rec.Filename))
					continue;
				core.Backups.Add(rec);
			}
		}

		private void LoadCompile(XElement xe)
		{
			if (xe == null)
				return;
			Draverio.Common.App.MC.Cpl.Load(xe);
		}

		/// <summary>
		/// After loading, recomputes the initialisation switches that also depend on general
		/// settings. User registers are initialised in code only when the download selection
		/// includes Initialize and the element init mode is Program. Extension units are
		/// initialised only when InitializeExUnits is on and the mode is Program. LoadConfig
		/// repeats the same formulas; it runs later in LoadXmls, so its values are the ones that
		/// remain.
		/// </summary>
		private void LoadCommUserInterface(XElement xe)
		{
			if (xe == null)
				Draverio.Common.App.MC.Com.UICore.Reset();
			else
				Draverio.Common.App.MC.Com.UICore.Load(xe);
			// Both inputs have to be loaded for a correct result. GS may still hold earlier or
			// default values here, which is why LoadConfig computes this again.
			bool exun = ((Draverio.Common.App.MC.Com.UICore.DownloadSelect & Enum_DownloadSelect.Initialize) != 0)
				&& Draverio.Common.App.MC.GS.ElemInitMode.E == Enum_ElementInitializeMode.Program;
			Stl.InitUserRegistersEnabled = exun;
			DASystem.ElementInitializeInMain = exun;
			bool exunit = Draverio.Common.App.MC.GS.InitializeExUnits && Draverio.Common.App.MC.GS.ElemInitMode.E == Enum_ElementInitializeMode.Program;
			Stl.InitExUnitsEnabled = exunit;
			DASystem.ExUnitInitializeIsMain = exunit;
		}

		/// <summary>
		/// A missing section resets the port parameters to their defaults instead of keeping
		/// earlier values. The next three loaders do the same.
		/// </summary>
		private void LoadPortParams(XElement xe)
		{
			if (xe == null)
				Draverio.Common.App.MC.Com.PortParams.Reset();
			else
				Draverio.Common.App.MC.Com.PortParams.Load(xe);
		}

		private void LoadIapPortParams(XElement xe)
		{
			if (xe == null)
				Draverio.Common.App.MC.Com.IapPortParams.Reset();
			else
				Draverio.Common.App.MC.Com.IapPortParams.Load(xe);
		}

		private void LoadPortDownloadParams(XElement xe)
		{
			if (xe == null)
				Draverio.Common.App.MC.Com.PortDownloadParams.Reset();
			else
				Draverio.Common.App.MC.Com.PortDownloadParams.Load(xe);
		}

		private void LoadNetAdvancedSettingParams(XElement xe)
		{
			if (xe == null)
				Draverio.Common.App.MC.Com.NetAdvancedParams.Reset();
			else
				Draverio.Common.App.MC.Com.NetAdvancedParams.Load(xe);
		}

		/// <summary>
		/// Replaces the download superior's default port parameters and targets from the Configs
		/// section. Port entries are keyed by the PortName read from Params, so a later entry for
		/// the same port replaces an earlier one. Target names go through Enum.Parse and
		/// DefaultIapDevice through int.Parse, which throw on bad text. That ends the load before
		/// LoadAll, and LoadXmls then marks the configs group as failed. Without a section or a
		/// download superior, nothing changes.
		/// </summary>
		private void LoadDownloadSuperior(XElement xe)
		{
			if (xe == null)
				return;
			DownloadSuperiorSystem downsuper = Draverio.Common.App.MC?.DownSuper as DownloadSuperiorSystem;
			if (downsuper == null)
				return;
			downsuper.DefaultPortParams.Clear();
			downsuper.DefaultTargets.Clear();
			foreach (XElement xc in xe.Elements("Port"))
			{
				XElement xe_params = xc.Element("Params");
				if (xe_params != null)
				{
					string portname = xe_params.GetV("PortName");
					IPortParams ps = new Draverio.Comm.Ports.PortParams();
					ps.Load(xe_params);
					// A duplicate port name overwrites the earlier entry instead of throwing as
					// Dictionary.Add would.
					if (downsuper.DefaultPortParams.ContainsKey(portname))
					{
						downsuper.DefaultPortParams[portname] = ps;
					}
					else
					{
						downsuper.DefaultPortParams.Add(portname, ps);
					}
				}
			}
			foreach (XElement xc in xe.Elements("Target"))
			{
				// An unknown target name throws here. The rest of this section is then not
				// applied, and the configs flag becomes false in LoadXmls.
				Enum_DownloadTarget et = (Enum_DownloadTarget)Enum.Parse(typeof(Enum_DownloadTarget), xc.Value);
				downsuper.DefaultTargets.Add(et);
			}
			{
				var xe_c = xe.Element("DefaultPlcIconText");
				if (xe_c != null)
				{
					downsuper.DefaultPlcIconText = xe_c.Value;
				}
			}
			{
				var xe_c = xe.Element("DefaultExtIconText");
				if (xe_c != null)
				{
					downsuper.DefaultExtIconText = xe_c.Value;
				}
			}
			{
				var xe_c = xe.Element("DefaultIapDevice");
				if (xe_c != null)
				{
					// A value that is not an integer throws. Without the element, the current
					// device code is kept.
					downsuper.DefaultIapDeviceCode = int.Parse(xe_c.Value);
				}
				downsuper.LoadAll();
			}
		}

		/// <summary>
		/// Loads the general settings when present, then recomputes the switches derived from them.
		/// Direct machine binary creation is on when FasterCompile is set and the open project's
		/// CPU is not marked Tranditional. With no project, device or CPU, the != true test counts
		/// as not traditional, so FasterCompile alone decides. The initialisation switches follow
		/// the same rules as in LoadCommUserInterface.
		/// </summary>
		private void LoadConfig(XElement xe)
		{
			if (xe != null)
				Draverio.Common.App.MC.GS.Load(xe);
			// Evaluated with the project open at this moment. At startup there is usually none, so
			// only FasterCompile decides.
			bool div = Draverio.Common.App.MC.GS.FasterCompile
				&& Draverio.Common.App.MC.Pro?.Device?.Cpu?.Tranditional != true;
			DASystem.DirectlyCreateMachineBinary = div;
			bool exun = ((Draverio.Common.App.MC.Com.UICore.DownloadSelect & Enum_DownloadSelect.Initialize) != 0)
				&& Draverio.Common.App.MC.GS.ElemInitMode.E == Enum_ElementInitializeMode.Program;
			Stl.InitUserRegistersEnabled = exun;
			DASystem.ElementInitializeInMain = exun;
			bool exunit = Draverio.Common.App.MC.GS.InitializeExUnits && Draverio.Common.App.MC.GS.ElemInitMode.E == Enum_ElementInitializeMode.Program;
			Stl.InitExUnitsEnabled = exunit;
			DASystem.ExUnitInitializeIsMain = exunit;
		}

		private void LoadPrinter(XElement xe)
		{
			if (xe == null)
				return;
			Draverio.Common.App.MC.PrinterPage?.Load(xe);
		}

		private void LoadHDPrinter(XElement xe)
		{
			if (xe == null)
				return;
			Draverio.Common.App.MC.HDParams?.Load(xe);
		}

		private void LoadNetParams(XElement xe)
		{
			if (xe == null)
				return;
			Draverio.Common.App.MC.Com.NetParams.Load(xe);
		}

		/// <summary>
		/// Each child assigns one gesture to one command. Command may be an enum name or a number,
		/// so "12" selects the command whose value is 12. Key and Modifiers are integers cast to
		/// the WPF key enums. The command's existing gestures are replaced by this one gesture.
		/// Commands that the main core does not know are skipped.
		/// </summary>
		public void LoadKeys(XElement xe)
		{
			foreach (XElement xc in xe.Elements())
			{
				string prop_command = xc.GetV("Command");
				Enum_MUICommand command = 0;
				int command_value = 0;
				// A name is tried first and a number second. Text that is neither skips the child.
				if (!Enum.TryParse(prop_command, out command))
				{
					if (!int.TryParse(prop_command, out command_value))
						continue;
					command = (Enum_MUICommand)command_value;
				}
				// GetI reads the attribute as an integer. The value is cast without checking that
				// it names a defined key.
				System.Windows.Input.Key prop_key = (System.Windows.Input.Key)xc.GetI("Key");
				System.Windows.Input.ModifierKeys prop_mkeys = (System.Windows.Input.ModifierKeys)xc.GetI("Modifiers");
				IMCommand mcmd = Draverio.Common.App.MC.GetCommand(command);
				if (mcmd != null)
				{
					// The KeyGesture is built before the old gestures are cleared. A combination
					// WPF rejects, such as a plain letter without modifiers, throws here and
					// leaves the command's previous gesture in place.
					try
					{
						System.Windows.Input.KeyGesture g = new System.Windows.Input.KeyGesture(prop_key, prop_mkeys);
						mcmd.InputGestures.Clear();
						mcmd.InputGestures.Add(g);
					}
					catch (Exception) { }
				}
			}
		}

		/// <summary>
		/// Reads one menu bar node and its subtree. The E, Command and AltKey attributes set the
		/// node, and each Tree child is added through AddS and read recursively. An attribute value
		/// that does not parse leaves that property unchanged. SaveMenuBar writes the same layout,
		/// which lets CreateDemoMenuBarTree and ApplyDemoMenuBarTree copy trees through XML.
		/// </summary>
		public void LoadMenuBar(XElement xe, MenuBarTree tree)
		{
			foreach (XAttribute xa in xe.Attributes())
			{
				string name = xa.Name.LocalName;
				switch (name)
				{
					case "E":
						{
							Enum_MenuBarTreeStatus eo = 0;
							if (!Enum.TryParse(xa.Value, out eo))
								break;
							tree.E = eo;
							break;
						}
					case "Command":
						{
							Enum_MUICommand ec = 0;
							if (!Enum.TryParse(xa.Value, out ec))
								break;
							// The command is resolved through the main core, so MC must exist
							// before the menu bar is loaded. A command it does not know sets
							// Command to whatever GetCommand returns for it.
							tree.Command = Draverio.Common.App.MC.GetCommand(ec);
							break;
						}
					case "AltKey":
						{
							tree.AltModeKey = xa.Value;
							break;
						}
				}
			}
			foreach (XElement xc in xe.Elements())
			{
				string name = xc.Name.LocalName;
				switch (name)
				{
					case "Tree":
						{
							// The child is created with the status its own E attribute names.
							Enum.TryParse(xc.Attribute("E")?.Value, out Enum_MenuBarTreeStatus status);
							MenuBarTree subtree = tree.AddS(status);
							this.LoadMenuBar(xc, subtree);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Same layout as the MenuBarTree overload, read into the demo tree type.
		/// CreateDemoMenuBarTree uses it to copy the live menu bar into a separate editable tree.
		/// </summary>
		private void LoadMenuBar(XElement xe, DemoMenuBarTree tree)
		{
			foreach (XAttribute xa in xe.Attributes())
			{
				string name = xa.Name.LocalName;
				switch (name)
				{
					case "E":
						{
							Enum_DemoMenuBarTreeStatus eo = 0;
							if (!Enum.TryParse(xa.Value, out eo))
								break;
							tree.E = eo;
							break;
						}
					case "Command":
						{
							Enum_MUICommand ec = 0;
							if (!Enum.TryParse(xa.Value, out ec))
								break;
							tree.Command = Draverio.Common.App.MC.GetCommand(ec);
							break;
						}
					case "AltKey":
						{
							tree.AltModeKey = xa.Value;
							break;
						}
				}
			}
			foreach (XElement xc in xe.Elements())
			{
				string name = xc.Name.LocalName;
				switch (name)
				{
					case "Tree":
						{
							Enum.TryParse(xc.Attribute("E")?.Value, out Enum_DemoMenuBarTreeStatus status);
							DemoMenuBarTree subtree = tree.AddS(status);
							this.LoadMenuBar(xc, subtree);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Returns one toolbar tree per child of the root, keyed by the child's element name. A
		/// duplicate element name makes Add throw.
		/// </summary>
		private Dictionary<string, MToolBarTree> LoadToolBars(XElement xe)
		{
			Dictionary<string, MToolBarTree> name2trees = new Dictionary<string, MToolBarTree>();
			foreach (XElement xc in xe.Elements())
			{
				string name = xc.Name.LocalName;
				MToolBarTree tree = new MToolBarTree();
				this.LoadToolBar(xc, tree);
				// Dictionary.Add throws on a duplicate name. That abandons the whole toolbar load
				// and leaves the toolbar flag false.
				name2trees.Add(name, tree);
			}
			return name2trees;
		}

		/// <summary>
		/// Reads a toolbar node: E, Command, Name and IsShowName attributes, then each Tree child
		/// recursively through AddO. Values that do not parse leave the property unchanged.
		/// </summary>
		private void LoadToolBar(XElement xe, MToolBarTree tree)
		{
			foreach (XAttribute xa in xe.Attributes())
			{
				string name = xa.Name.LocalName;
				switch (name)
				{
					case "E":
						{
							Enum_MToolBarTree eo = 0;
							if (!Enum.TryParse(xa.Value, out eo))
								break;
							tree.E = eo;
							break;
						}
					case "Command":
						{
							Enum_MUICommand ec = 0;
							if (!Enum.TryParse(xa.Value, out ec))
								break;
							tree.Command = Draverio.Common.App.MC.GetCommand(ec);
							break;
						}
					case "Name":
						{
							// Name is a key resolved through the language system. SaveToolBar
							// writes it back with GetPath, so it should be a key the language
							// system knows.
							tree.Name = Draverio.Common.App.LS[xa.Value];
							break;
						}
					case "IsShowName":
						{
							bool b = false;
							if (!bool.TryParse(xa.Value, out b))
								break;
							tree.IsShowName = b;
							break;
						}
				}
			}
			foreach (XElement xc in xe.Elements())
			{
				string name = xc.Name.LocalName;
				switch (name)
				{
					case "Tree":
						{
							MToolBarTree subtree = tree.AddO();
							this.LoadToolBar(xc, subtree);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Each child of the root names a device series through its Name attribute and holds one
		/// element per device. A device marked IsUsed goes into Device.List with its children and
		/// into its series. An unused device goes only into the matching UU_ series. Used devices
		/// in a series whose enum value has any of its low six bits set are also added to
		/// DeviceSeries.PLC. An unknown series name leaves both series null, so its devices join no
		/// series, though used ones still enter Device.List.
		/// </summary>
		private void LoadDevices(XElement xe)
		{
			foreach (XElement xc in xe.Elements())
			{
				string prop_name = xc.GetV("Name");
				DeviceSeries serser = null;
				DeviceSeries unirser = null;
				switch (prop_name)
				{
					case "PLC":
						{
							serser = DeviceSeries.PLC_Base_STM32;
							unirser = DeviceSeries.UU_PLC_Base_STM32;
							break;
						}
					case "PLC_MultiPulse":
						{
							serser = DeviceSeries.PLC_MultiPulse_STM32;
							unirser = DeviceSeries.UU_PLC_MultiPulse_STM32;
							break;
						}
					case "PLC_Mini":
						{
							serser = DeviceSeries.PLC_Mini_STM32;
							unirser = DeviceSeries.UU_PLC_Mini_STM32;
							break;
						}
					case "PLC_Bus":
						{
							serser = DeviceSeries.PLC_Bus;
							unirser = DeviceSeries.UU_PLC_Bus;
							break;
						}
					case "PLC_HPM":
						{
							serser = DeviceSeries.PLC_HPM;
							unirser = DeviceSeries.UU_PLC_HPM;
							break;
						}
					case "AIO":
						{
							serser = DeviceSeries.AIO;
							unirser = DeviceSeries.UU_AIO;
							break;
						}
					case "AIO_GT":
						{
							serser = DeviceSeries.AIO_GT;
							unirser = DeviceSeries.UU_AIO_GT;
							break;
						}
					case "MC":
						{
							serser = DeviceSeries.MC;
							unirser = DeviceSeries.UU_MC;
							break;
						}
				}
				foreach (XElement xe_macro in xc.Elements())
				{
					// The device is built from its own XML element with the series passed in. Its
					// children come from the same element.
					Device macro = new Device(null, xe_macro, serser);
					DeviceSeries ser = serser;

					// Only used devices and their children are findable through Device.List and so
					// through Device.Get, which the later loaders use.
					if (macro.IsUsed)
					{
						Device.List.Add(macro);
						macro.Series = serser;
						foreach (Device micro in macro.Children)
						{
							micro.Series = serser;
							Device.List.Add(micro);
						}
					}
					else
					{
						// An unused device still joins a series, the UU_ one, but stays out of
						// Device.List.
						ser = unirser;
						macro.Series = unirser;
					}

					if (ser != null)
					{
						ser.Devices.Add(macro);
						// The test masks the series enum value with 0x3F. Any non-zero result adds
						// used devices to the general PLC series as well.
						if (((int)ser.E & 0x3F) != 0 && macro.IsUsed)
						{
							DeviceSeries.PLC.Devices.Add(macro);
						}
					}
				}
				// Every series is sorted again after each series element, so the lists are in
				// order whichever element comes last.
				foreach (var sr in DeviceSeries.List)
				{
					sr.SortDevices();
				}
			}
		}

		/// <summary>
		/// Replaces the ordered device list with the names from Devices_Order.xml in file order.
		/// Names that are unknown or belong to unused devices are dropped. IsOrdered becomes true
		/// even when the file lists nothing.
		/// </summary>
		private void LoadDevicesOrder(XElement xe)
		{
			List<string> orderlst = xe.Elements("Device").Select((_xc) => _xc.Value).ToList();
			Device.IsOrdered = true;
			Device.OrderedList.Clear();
			// Device.Get resolves each name against Device.List, so this must run after
			// LoadDevices.
			Device.OrderedList.AddRange(orderlst.Select((name) => Device.Get(name))
				.Where((dev) => dev != null && dev.IsUsed));
			foreach (var sr in DeviceSeries.List)
			{
				sr.SortDevices();
			}
		}

		/// <summary>
		/// Replaces the ordered module type list with the Module names in file order, keeping only
		/// known and used types, and marks modules as ordered.
		/// </summary>
		private void LoadModulesOrder(XElement xe)
		{
			List<string> orderlst = xe.Elements("Module").Select((_xc) => _xc.Value).ToList();
			ExModUnit.IsOrdered = true;
			ExModUnit.OrderedTypes.Clear();
			ExModUnit.OrderedTypes.AddRange(orderlst.Select((name) => ExModUnitType.Get(name))
				.Where((mod) => mod != null && mod.IsUsed));
		}

		/// <summary>
		/// Replaces the ordered plug-in type list with the Plugin names in file order, keeping only
		/// known and used types, and marks plug-ins as ordered.
		/// </summary>
		private void LoadPluginsOrder(XElement xe)
		{
			List<string> orderlst = xe.Elements("Plugin").Select((_xc) => _xc.Value).ToList();
			ExModUnit.IsPluginOrdered = true;
			ExModUnit.OrderedPluginTypes.Clear();
			ExModUnit.OrderedPluginTypes.AddRange(orderlst.Select((name) => ExModUnitType.GetPluginType(name))
				.Where((mod) => mod != null && mod.IsUsed));
			// Called after the ordered list is rebuilt, so whatever depends on it sees the new
			// order.
			ExModUnit.Invalidate_G_Types_Plugins();
		}

		private void LoadLLM_STLFixer(XElement xe)
		{
			LLM_StlFixer.LoadXml(xe);
		}

		/// <summary>
		/// Each Cpu element creates one CPU and assigns it to every device it lists. A device
		/// listed under two CPUs keeps the later one. Any device left without a CPU gets the first
		/// CPU in the list and a log line. If the file defines no CPU at all, FirstOrDefault gives
		/// null.
		/// </summary>
		private void LoadCpus(XElement xe)
		{
			foreach (XElement xc in xe.Elements("Cpu"))
			{
				DeviceCpu cpu = new DeviceCpu(xc);
				DeviceCpu.List.Add(cpu);
				XElement xe_devs = xc.Element("Devices");
				if (xe_devs != null)
				{
					foreach (XElement xe_dev in xe_devs.Elements("Device"))
					{
						Device dev = Device.Get(xe_dev.Value);
						if (dev != null)
						{
							dev.Cpu = cpu;
						}
					}
				}
			}
			foreach (Device dev in Device.List)
			{
				if (dev.Cpu == null)
				{
					Draverio.Common.App.Log.WriteDate("{0}没有指定Cpu。现已指定默认Cpu。", dev.Name);
					// The first CPU in DeviceCpu.List becomes the default. That list is appended
					// to and never cleared here, so it follows the order CPUs were added.
					dev.Cpu = DeviceCpu.List.FirstOrDefault();
				}
			}
		}

		/// <summary>
		/// Each child defines a set of interruptions and the devices that use it. Every listed
		/// device's interruptions are cleared and replaced by the set, so a device in two groups
		/// keeps the last. The same interruption objects are shared by all devices of a group.
		/// </summary>
		private void LoadInterruptions(XElement xe)
		{
			foreach (XElement xc in xe.Elements())
			{
				XElement xe_devs = xc.Element("Devices");
				List<DeviceInterruption> ints = new List<DeviceInterruption>();
				foreach (XElement xe_inter in xc.Elements("Interruption"))
				{
					DeviceInterruption inter = new DeviceInterruption(xe_inter);
					ints.Add(inter);
				}
				if (xe_devs != null)
				{
					foreach (XElement xe_dev in xe_devs.Elements("Device"))
					{
						Device dev = Device.Get(xe_dev.Value);
						if (dev != null)
						{
							// Clearing first makes the last group that names a device decide that
							// device's interruptions.
							dev.Interruptions.Clear();
							foreach (DeviceInterruption inter in ints)
							{
								dev.Interruptions.Add(inter);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs three passes over the root's children. The first builds input and output channel
		/// templates per device, the second sets input digit-editability and the third output
		/// digit-editability. The editability passes look up the templates from the first pass, so
		/// the order of elements in the file does not matter. Each list's modes and samples are
		/// read once into a template with index -1 and then shared by every channel built from it.
		/// </summary>
		private void LoadAnalogs(XElement xe)
		{
			foreach (XElement xc in xe.Elements())
			{
				switch (xc.Name.LocalName)
				{
					case "AnalogInputs":
						{
							foreach (XElement xe_anaset in xc.Elements("AnalogInputList"))
							{
								XElement xe_devs = xe_anaset.Element("Devices");
								XElement xe_modes = xe_anaset.Element("List");
								XElement xe_samples = xe_anaset.Element("Samples");
								// This template only collects modes and samples. Devices receive
								// new templates carrying real channel indices.
								AnaInTemplate template = new AnaInTemplate(-1);
								if (xe_modes != null)
								{
									foreach (XElement xe_mode in xe_modes.Elements())
									{
										AnaInMode mode = new AnaInMode(xe_mode);
										template.Modes.Add(mode);
									}
								}
								if (xe_samples != null)
								{
									foreach (XElement xe_sample in xe_samples.Elements())
									{
										AnaInSample sample = new AnaInSample(xe_sample);
										template.Samples.Add(sample);
									}
								}
								if (xe_devs != null)
								{
									foreach (XElement xe_dev in xe_devs.Elements())
									{
										Device dev = Device.Get(xe_dev.Value);
										if (dev != null)
										{
											int start = xe_dev.GetI("Start", 0);
											// Without Count, inputs run from Start up to channel
											// 11. Start=8 covers channels 8 to 11; no attributes
											// cover 0 to 11.
											int count = xe_dev.GetI("Count", 12 - start);
											for (int i = start; i < start + count; i++)
											{
												AnaInTemplate ntemp = new AnaInTemplate(i);
												// The device's list is padded with nulls up to index
												// i, so a Start of 8 on an empty list leaves
												// channels 0 to 7 null.
												while (dev.AnaIns.Count() <= i)
												{
													dev.AnaIns.Add(null);
												}
												dev.AnaIns[i] = ntemp;
												ntemp.Modes.Clear();
												ntemp.Samples.Clear();
												foreach (AnaInMode mode in template.Modes)
												{
													ntemp.Modes.Add(mode);
												}
												foreach (AnaInSample sample in template.Samples)
												{
													ntemp.Samples.Add(sample);
												}
											}
										}
									}
								}
							}
							break;
						}
					case "AnalogOutputs":
						{
							foreach (XElement xe_anaset in xc.Elements("AnalogOutputList"))
							{
								XElement xe_devs = xe_anaset.Element("Devices");
								XElement xe_modes = xe_anaset.Element("List");
								AnaOutTemplate template = new AnaOutTemplate(-1);
								if (xe_modes != null)
								{
									foreach (XElement xe_mode in xe_modes.Elements())
									{
										AnaOutMode mode = new AnaOutMode(xe_mode);
										template.Modes.Add(mode);
									}
								}
								if (xe_devs != null)
								{
									foreach (XElement xe_dev in xe_devs.Elements())
									{
										Device dev = Device.Get(xe_dev.Value);
										if (dev != null)
										{
											int start = xe_dev.GetI("Start", 0);
											// Outputs default to channels Start up to 3. Start=2
											// with no Count covers channels 2 and 3.
											int count = xe_dev.GetI("Count", 4 - start);
											for (int i = start; i < start + count; i++)
											{
												AnaOutTemplate ntemp = new AnaOutTemplate(i);
												while (dev.AnaOuts.Count() <= i)
												{
													dev.AnaOuts.Add(null);
												}
												dev.AnaOuts[i] = ntemp;
												ntemp.Modes.Clear();
												foreach (AnaOutMode mode in template.Modes)
												{
													ntemp.Modes.Add(mode);
												}
											}
										}
									}
								}
							}
							break;
						}
				}
			}
			// A second pass over the same children, so every template from the first pass exists
			// before editability is applied.
			foreach (XElement xc in xe.Elements())
			{
				switch (xc.Name.LocalName)
				{
					case "AnalogInputDigitalEditables":
						{
							foreach (XElement xc_editable in xc.Elements())
							{
								XElement xe_devs = xc_editable.Element("Devices");
								bool editable = false;
								int? mode_start = null;
								int? mode_count = null;
								// The element name selects the value. Enable means editable, and
								// Disable or any other name means not editable.
								switch (xc_editable.Name.LocalName)
								{
									case "Enable":
										editable = true;
										break;
									case "Disable":
										editable = false;
										break;
								}
								foreach (XAttribute xa in xc_editable.Attributes())
								{
									switch (xa.Name.LocalName)
									{
										case "ModeStart":
											try
											{
												mode_start = int.Parse(xa.Value);
											}
											catch (Exception) { }
											break;
										case "ModeCount":
											try
											{
												mode_count = int.Parse(xa.Value);
											}
											catch (Exception) { }
											break;
									}
								}
								if (xe_devs != null)
								{
									foreach (XElement xe_dev in xe_devs.Elements())
									{
										Device dev = Device.Get(xe_dev.Value);
										if (dev != null)
										{
											int start = xe_dev.GetI("Start", 0);
											int count = xe_dev.GetI("Count", 12 - start);
											// Indices below 0 are skipped and the loop stops at
											// the end of the device's list. Padded channels, which
											// are null, are passed over.
											for (int i = start; i < start + count; i++)
											{
												if (i < 0)
													continue;
												if (i >= dev.AnaIns.Count)
													break;
												AnaInTemplate tmp = dev.AnaIns[i] as AnaInTemplate;
												if (tmp != null)
												{
													// Per-mode editability needs both ModeStart and
													// ModeCount; otherwise the whole channel's flag is
													// set. ModeStart=2 and ModeCount=2 on an empty list
													// give true, true, value, value, because missing
													// entries are padded with true.
													if (mode_start.HasValue && mode_count.HasValue)
													{
														for (int j = mode_start.Value; j < mode_start.Value + mode_count.Value; j++)
														{
															while (tmp.DigitEditableOfModes.Count <= j)
															{
																tmp.DigitEditableOfModes.Add(true);
															}
															tmp.DigitEditableOfModes[j] = editable;
														}
													}
													else
													{
														tmp.DigitEditable = editable;
													}
												}
											}
										}
									}
								}
							}
							break;
						}
				}
			}
			// The third pass mirrors the second for outputs, on the AnalogOutputDigitalEditables
			// element.
			foreach (XElement xc in xe.Elements())
			{
				switch (xc.Name.LocalName)
				{
					case "AnalogOutputDigitalEditables":
						{
							foreach (XElement xc_editable in xc.Elements())
							{
								XElement xe_devs = xc_editable.Element("Devices");
								bool editable = false;
								int? mode_start = null;
								int? mode_count = null;
								switch (xc_editable.Name.LocalName)
								{
									case "Enable":
										editable = true;
										break;
									case "Disable":
										editable = false;
										break;
								}
								foreach (XAttribute xa in xc_editable.Attributes())
								{
									switch (xa.Name.LocalName)
									{
										case "ModeStart":
											try
											{
												mode_start = int.Parse(xa.Value);
											}
											catch (Exception) { }
											break;
										case "ModeCount":
											try
											{
												mode_count = int.Parse(xa.Value);
											}
											catch (Exception) { }
											break;
									}
								}
								if (xe_devs != null)
								{
									foreach (XElement xe_dev in xe_devs.Elements())
									{
										Device dev = Device.Get(xe_dev.Value);
										if (dev != null)
										{
											int start = xe_dev.GetI("Start", 0);
											int count = xe_dev.GetI("Count", 12 - start);
											for (int i = start; i < start + count; i++)
											{
												if (i < 0)
													continue;
												if (i >= dev.AnaOuts.Count)
													break;
												AnaOutTemplate tmp = dev.AnaOuts[i] as AnaOutTemplate;
												if (tmp != null)
												{
													if (mode_start.HasValue && mode_count.HasValue)
													{
														for (int j = mode_start.Value; j < mode_start.Value + mode_count.Value; j++)
														{
															while (tmp.DigitEditableOfModes.Count <= j)
															{
																tmp.DigitEditableOfModes.Add(true);
															}
															tmp.DigitEditableOfModes[j] = editable;
														}
													}
													else
													{
														tmp.DigitEditable = editable;
													}
												}
											}
										}
									}
								}
							}
							break;
						}
				}
			}
		}

		/// <summary>
		/// Each child gives a TECAM X position index range, From and To, and a list of fixed signal
		/// names. Every listed device loads these values through TECAMAbility.Load. The
		/// TECAM_XPosIndex, TECAM_FixSignalList and Devices elements are all read directly without
		/// null checks.
		/// </summary>
		private void LoadTECAM(XElement xe)
		{
			foreach (XElement xc in xe.Elements())
			{
				XElement xe_devs = xc.Element("Devices");
				XElement xe_XPosindex = xc.Element("TECAM_XPosIndex");
				XElement xe_FixSignalList = xc.Element("TECAM_FixSignalList");
				DeviceTECAMAbility ab = new DeviceTECAMAbility();
				ab.XPosIndex_CV0 = xe_XPosindex.GetI("From");
				ab.XPosIndex_CV1 = xe_XPosindex.GetI("To");
				ab.FixSignalList.Clear();
				foreach (XElement xe_x1 in xe_FixSignalList.Elements())
				{
					ab.FixSignalList.Add(xe_x1.Value);
				}
				foreach (XElement xe_dev in xe_devs.Elements())
				{
					Device dev = Device.Get(xe_dev.Value);
					if (dev != null)
					{
						dev.TECAMAbility.Load(ab);
					}
				}
			}
		}

		/// <summary>
		/// Library elements fill the name-to-directory map, where the first entry for a name wins.
		/// Folder elements are read breadth-first through two parallel lists that grow while the
		/// loop walks them. Each nested Folder is appended with its new object and handled later in
		/// the same loop. Only top-level folders are added to CsLibs.Folders; nested ones are
		/// attached through Subs. RebuildGuidAndFolders runs once at the end.
		/// </summary>
		private void LoadCodeSysLibraries(XElement xe)
		{
			List<XElement> xfolders = new List<XElement>();
			List<CsLibraryResourcesFolder> folders = new List<CsLibraryResourcesFolder>();
			foreach (XElement xc in xe.Elements("Library"))
			{
				string name = xc.GetV("Name");
				string dir = xc.GetV("Directory");
				// An existing name is kept and a later Library element with the same name is
				// ignored.
				if (!Draverio.Common.App.MC.CsLibs.FileDirOfLibs.ContainsKey(name))
				{
					Draverio.Common.App.MC.CsLibs.FileDirOfLibs.Add(name, dir);
				}
			}
			foreach (XElement xc in xe.Elements("Folder"))
			{
				CsLibraryResourcesFolder folder = new CsLibraryResourcesFolder();
				xfolders.Add(xc);
				folders.Add(folder);
				Draverio.Common.App.MC.CsLibs.Folders.Add(folder);
			}
			// Count() is read again on each iteration, so folders appended inside the loop are
			// also processed.
			for (int i = 0; i < xfolders.Count(); i++)
			{
				XElement xc = xfolders[i];
				CsLibraryResourcesFolder folder = folders[i];
				folder.Name = xc.GetV("Name");
				// A missing or malformed Guid throws. That ends this load and leaves the CodeSys
				// flag false, so SaveXmls does not write the file.
				folder.Guid = new Guid(xc.GetV("Guid"));
				foreach (var xc2 in xc.Elements("Folder"))
				{
					CsLibraryResourcesFolder sub = new CsLibraryResourcesFolder();
					xfolders.Add(xc2);
					folders.Add(sub);
					folder.Subs.Add(sub);
				}
				foreach (var xc2 in xc.Elements("VersionGroup"))
				{
					CsLibraryHistoryVersionGroup vg = new CsLibraryHistoryVersionGroup();
					vg.Name = xc2.GetV("Name");
					vg.Company = xc2.GetV("Company");
					folder.Libs.Add(vg);
					foreach (var xc3 in xc2.Elements("Version"))
					{
						CsLibraryHistoryVersion ver = new CsLibraryHistoryVersion();
						CsLibraryNameInfo nameinfo = default(CsLibraryNameInfo);
						nameinfo.Name = xc3.GetV("Name");
						nameinfo.Namespace = xc3.GetV("Namespace");
						nameinfo.Company = xc3.GetV("Company");
						nameinfo.Version = xc3.GetV("Version");
						ver.NameInfo = nameinfo;
						ver.Filename = xc3.GetV("Directory");
						vg.Versions.Add(ver);
					}
				}
			}
			// Called after the whole tree is built, so it sees every folder, library group and
			// version.
			Draverio.Common.App.MC.CsLibs.RebuildGuidAndFolders();
		}

		/// <summary>
		/// Resets the action list to the Empty sentinel followed by each loaded action that is a
		/// complex action. SaveCADManuActions skips the sentinel, so it is not written to the file.
		/// </summary>
		private void LoadCADManuActions(XElement xe)
		{
			Draverio.Common.App.MC.CADMAM.Actions.Clear();
			Draverio.Common.App.MC.CADMAM.Actions.Add(Draverio.Common.App.MC.CADMAM.Empty);
			foreach (XElement xc in xe.Elements())
			{
				var act = CADManuAction.Load(xc);
				// Loaded elements of other action kinds are dropped.
				if (act is CADComplexAction)
					Draverio.Common.App.MC.CADMAM.Actions.Add(act);
			}
		}

		/// <summary>
		/// Resets the knife list to the None sentinel followed by every loaded knife. The sentinel
		/// is skipped again on save.
		/// </summary>
		private void LoadCADManuKnifes(XElement xe)
		{
			Draverio.Common.App.MC.CADMKM.Knifes.Clear();
			Draverio.Common.App.MC.CADMKM.Knifes.Add(Draverio.Common.App.MC.CADMKM.None);
			foreach (XElement xc in xe.Elements())
			{
				var knife = CADManuKnife.Load(xc);
				Draverio.Common.App.MC.CADMKM.Knifes.Add(knife);
			}
		}

		/// <summary>
		/// Sets the upgrade download page URL and the element paths used to find the download link
		/// and the version. A Path element's class attribute selects which list it replaces, and
		/// its child elements become the new list. A Path without a class attribute throws, ending
		/// the load.
		/// </summary>
		private void LoadDownloadWebPageInfo(XElement xe)
		{
			foreach (XElement xc in xe.Elements())
			{
				string name = xc.Name.LocalName;
				switch (name)
				{
					case "Url":
						Upgrater.DownloadPageUrl = xc.Value;
						break;
					case "Path":
						// Class values other than download and version are ignored.
						switch (xc.Attribute("class").Value)
						{
							case "download":
								Upgrater.DownloadPath.Clear();
								Upgrater.DownloadPath.AddRange(xc.Elements());
								break;
							case "version":
								Upgrater.VersionPath.Clear();
								Upgrater.VersionPath.AddRange(xc.Elements());
								break;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Inverse of LoadLanguage: 0 to 3 are written as English, Chinese, Russian and Turkey. Any
		/// other value leaves the element empty.
		/// </summary>
		private void SaveLanguage(XElement xe)
		{
			if (Draverio.Common.App.LS.Lang == 0)
				xe.Value = "English";
			if (Draverio.Common.App.LS.Lang == 1)
				xe.Value = "Chinese";
			if (Draverio.Common.App.LS.Lang == 2)
				xe.Value = "Russian";
			if (Draverio.Common.App.LS.Lang == 3)
				xe.Value = "Turkey";
		}

		/// <summary>
		/// Writes every module type as a Device element with its enum name as Type and its Name,
		/// the form LoadModules reads. IsUsed is not written, so reading it back gives true.
		/// </summary>
		private void SaveModules(XElement xe)
		{
			if (xe == null)
				return;
			foreach (var et in ExModUnitType.List)
			{
				XElement xc = new XElement("Device");
				xc.SetV("Type", et.E.ToString());
				xc.SetV("Name", et.Name);
				xe.Add(xc);
			}
		}

		/// <summary>
		/// Writes only the types that can be plug-ins, with their plug-in names. LoadPlugins reads
		/// an absent IsUsed as true, so these types stay plug-ins.
		/// </summary>
		private void SavePlugins(XElement xe)
		{
			if (xe == null)
				return;
			foreach (var et in ExModUnitType.List)
			{
				if (et.CanAsPlugin)
				{
					XElement xc = new XElement("Device");
					xc.SetV("Type", et.E.ToString());
					xc.SetV("Name", et.PluginName);
					xe.Add(xc);
				}
			}
		}

		/// <summary>
		/// Tries up to five times to read the recent and backup lists from Files.xml, restoring it
		/// from the default copy if missing. An IOException, for example while another process has
		/// the file open, waits a random 100 to 599 ms before the next try; other exceptions retry
		/// at once. The flag is cleared first, so after five failures SaveFilesXml will not
		/// overwrite the file.
		/// </summary>
		public void LoadFilesXml()
		{
			App.xmlloaded_files = false;
			for (int i = 0; i < 5; i++)
			{
				try
				{
					string path = string.Format(@"{0}/Xmls/Files.xml", Draverio.Common.App.Path);
					string path_default = string.Format(@"{0}/Xmls/Default/Files.xml", Draverio.Common.App.Path);
					if (!File.Exists(path))
					{
						File.Copy(path_default, path);
					}
					XDocument doc = XDocument.Load(path);
					XElement xe_root = doc.Root;
					XElement xe_Recents = xe_root.Element("Recents");
					XElement xe_Backups = xe_root.Element("Backups");
					this.LoadRecents(xe_Recents);
					this.LoadBackups(xe_Backups);
					App.xmlloaded_files = true;
				}
				catch (IOException ioe)
				{
					Draverio.Common.App.Log.WriteDate(ioe.Message);
					Draverio.Common.App.Log.WriteLine(ioe.StackTrace);
					// Random.Next is never negative, so Next() % 500 is 0 to 499 and the wait is
					// 100 to 599 ms.
					Thread.Sleep(new Random().Next() % 500 + 100);
					continue;
				}
				catch (Exception exc)
				{
					Draverio.Common.App.Log.WriteDate(exc.Message);
					Draverio.Common.App.Log.WriteLine(exc.StackTrace);
					// Other failures are retried immediately without waiting.
					continue;
				}
				break;
			}
		}

		/// <summary>
		/// Writes the recent and backup lists to Files.xml, with up to five attempts when
		/// IOException occurs and the same random wait as LoadFilesXml. Any other exception,
		/// including the one for a file that never loaded, is logged once with no retry.
		/// </summary>
		public void SaveFilesXml()
		{
			for (int i = 0; i < 5; i++)
			{
				try
				{
					if (!App.xmlloaded_files)
					{
						throw new Exception(string.Format(Draverio.Common.Properties.Resources.Format_XmlNotCompleted_0Name, "Files"));
					}
					string path = string.Format(@"{0}/Xmls/Files.xml", Draverio.Common.App.Path);
					XDocument doc = new XDocument();
					XElement xe_root = new XElement("Root");
					XElement xe_Recents = xe_root.AddC("Recents");
					XElement xe_Backups = xe_root.AddC("Backups");
					this.SaveRecents(xe_Recents);
					this.SaveBackups(xe_Backups);
					doc.Add(xe_root);
					xe_root.Save(path);
				}
				catch (IOException ioe)
				{
					Draverio.Common.App.Log.WriteDate(ioe.Message);
					Draverio.Common.App.Log.WriteLine(ioe.StackTrace);
					Thread.Sleep(new Random().Next() % 500 + 100);
					continue;
				}
				catch (Exception exc)
				{
					// After logging, execution falls through to the break below, so only
					// IOException leads to another attempt.
					Draverio.Common.App.Log.WriteDate(exc.Message);
					Draverio.Common.App.Log.WriteLine(exc.StackTrace);
				}
				break;
			}
		}

		/// <summary>
		/// Writes one File element per recent entry in list order, which is the order LoadRecents
		/// restores.
		/// </summary>
		private void SaveRecents(XElement xe)
		{
			if (xe == null)
				return;
			foreach (DatedFile rec in Draverio.Common.App.MC.Recents)
			{
				XElement xc = new XElement("File");
				rec.Save(xc);
				xe.Add(xc);
			}
		}

		private void SaveBackups(XElement xe)
		{
			if (xe == null)
				return;
			foreach (DatedFile rec in Draverio.Common.App.MC.Backups)
			{
				XElement xc = new XElement("File");
				rec.Save(xc);
				xe.Add(xc);
			}
		}

		private void SaveCompile(XElement xe)
		{
			if (xe == null)
				return;
			Draverio.Common.App.MC.Cpl.Save(xe);
		}

		/// <summary>
		/// These savers have no null check. SaveXmls always passes elements it has just created.
		/// </summary>
		private void SaveCommUserInterface(XElement xe)
		{
			Draverio.Common.App.MC.Com.UICore.Save(xe);
		}

		private void SavePortParams(XElement xe)
		{
			Draverio.Common.App.MC.Com.PortParams.Save(xe);
		}

		private void SaveIapPortParams(XElement xe)
		{
			Draverio.Common.App.MC.Com.IapPortParams.Save(xe);
		}

		private void SavePortDownloadParams(XElement xe)
		{
			Draverio.Common.App.MC.Com.PortDownloadParams.Save(xe);
		}

		/// <summary>
		/// Writes the download superior's default ports, targets, icon texts and IAP device code.
		/// Targets are written with SetValue, which gives their enum names for
		/// LoadDownloadSuperior's Enum.Parse. Nothing is written without a download superior.
		/// </summary>
		private void SaveDownloadSuperior(XElement xe)
		{
			if (xe == null)
				return;
			Draverio.Common.Comm.Downloads.IDownloadSuperiorSystem downsuper = Draverio.Common.App.MC?.DownSuper;
			if (downsuper == null)
				return;
			foreach (var kv in downsuper.DefaultPortParams)
			{
				XElement xc = xe.AddC("Port");
				XElement xe_params = xc.AddC("Params");
				xc.SetV("PortName", kv.Key);
				kv.Value.Save(xe_params);
			}
			foreach (var kv in downsuper.DefaultTargets)
			{
				XElement xc = xe.AddC("Target");
				xc.SetValue(kv);
			}
			{
				XElement xe_c = xe.AddC("DefaultPlcIconText");
				xe_c.SetValue(downsuper.DefaultPlcIconText);
			}
			{
				XElement xe_c = xe.AddC("DefaultExtIconText");
				xe_c.SetValue(downsuper.DefaultExtIconText);
			}
			{
				XElement xe_c = xe.AddC("DefaultIapDevice");
				xe_c.SetValue(downsuper.DefaultIapDeviceCode);
			}
		}

		private void SaveConfig(XElement xe)
		{
			if (xe == null)
				return;
			Draverio.Common.App.MC.GS.Save(xe);
		}

		private void SavePrinter(XElement xe)
		{
			if (xe == null)
				return;
			if (Draverio.Common.App.MC.PrinterPage == null)
				return;
			Draverio.Common.App.MC.PrinterPage.Save(xe);
		}

		private void SaveHDPrinter(XElement xe)
		{
			if (xe == null)
				return;
			if (Draverio.Common.App.MC.HDParams == null)
				return;
			Draverio.Common.App.MC.HDParams.Save(xe);
		}

		private void SaveNetParams(XElement xe)
		{
			if (xe == null)
				return;
			Draverio.Common.App.MC.Com.NetParams.Save(xe);
		}

		private void SaveNetAdvancedSettingParams(XElement xe)
		{
			if (xe == null)
				return;
			Draverio.Common.App.MC.Com.NetAdvancedParams.Save(xe);
		}

		/// <summary>
		/// Writes one Usage element per font usage, with a Status child for each status that has a
		/// font.
		/// </summary>
		private void SaveFonts(XElement xe)
		{
			foreach (FontUsageUnit ufont in Draverio.Common.App.FS.UnitOfUsages)
			{
				XElement xe_usage = xe.AddC("Usage");
				xe_usage.SetV("Usage", ufont.Usage.E.ToString());
				foreach (FontUnit ustatus in ufont.UnitExists)
				{
					XElement xe_status = xe_usage.AddC("Status");
					xe_status.SetV("Status", ustatus.Status.E.ToString());
					ustatus.Save(xe_status);
				}
			}
		}

		private void SaveColors(XElement xe)
		{
			foreach (ColorUsageUnit ucolor in Draverio.Common.App.RS.UnitOfUsages)
			{
				XElement xe_usage = xe.AddC("Usage");
				xe_usage.SetV("Usage", ucolor.Usage.E.ToString());
				foreach (ColorUnit ustatus in ucolor.UnitExists)
				{
					XElement xe_status = xe_usage.AddC("Status");
					xe_status.SetV("Status", ustatus.Status.E.ToString());
					ustatus.Save(xe_status);
				}
			}
			// Custom colours are written as plain integers, one CustomColor element each.
			if (Draverio.Common.App.RS.CustomColors != null)
			{
				foreach (int color in Draverio.Common.App.RS.CustomColors)
				{
					XElement xe_color = xe.AddC("CustomColor");
					xe_color.SetValue(color);
				}
			}
		}

		/// <summary>
		/// Writes the first key gesture of each command as Command, Modifiers and Key, with the
		/// enum name and two integers. That is the form LoadKeys reads. Mouse gestures are ignored,
		/// and commands without a key gesture are not written.
		/// </summary>
		public void SaveKeys(XElement xe)
		{
			foreach (IMCommand mcmd in Draverio.Common.App.MC.GetCommands())
			{
				System.Windows.Input.KeyGesture prop_kg = null;
				foreach (System.Windows.Input.InputGesture prop_ig in mcmd.InputGestures)
				{
					// Non-key gestures are passed over; the loop stops at the first KeyGesture.
					if (prop_ig is System.Windows.Input.KeyGesture)
						prop_kg = (System.Windows.Input.KeyGesture)prop_ig;
					if (prop_kg != null)
						break;
				}
				if (prop_kg != null)
				{
					XElement xe_kg = xe.AddC("KeyGesture");
					xe_kg.SetV("Command", mcmd.E.ToString());
					xe_kg.SetI("Modifiers", (int)prop_kg.Modifiers);
					xe_kg.SetI("Key", (int)prop_kg.Key);
				}
			}
		}

		/// <summary>
		/// Writes one menu node and its children in the layout LoadMenuBar reads. E is always
		/// written, Command only when it resolves to a known command, and AltKey only when
		/// non-empty.
		/// </summary>
		public void SaveMenuBar(XElement xe, MenuBarTree tree)
		{
			IMCommand mcmd = null;
			if (tree.Command != null)
				mcmd = MCommand.Get(tree.Command);
			xe.SetV("E", tree.E.ToString());
			if (mcmd != null)
				xe.SetV("Command", mcmd.E.ToString());
			if (!string.IsNullOrEmpty(tree.AltModeKey))
				xe.SetV("AltKey", tree.AltModeKey);
			// The plug-ins' commands are listed at each start (MainWindowWidget.ListPluginCommands), not saved.
			foreach (MenuBarTree subtree in tree.Children.Where(_tree => MCommand.Get(_tree.Command)?.E != Enum_MUICommand.UDV_ExecutePlugin))
			{
				XElement xc = xe.AddC("Tree");
				this.SaveMenuBar(xc, subtree);
			}
		}

		/// <summary>
		/// Demo-tree version of the writer without the plug-in filter. ApplyDemoMenuBarTree uses it
		/// to turn an edited demo tree back into XML.
		/// </summary>
		private void SaveMenuBar(XElement xe, DemoMenuBarTree tree)
		{
			IMCommand mcmd = null;
			if (tree.Command != null)
				mcmd = MCommand.Get(tree.Command);
			xe.SetV("E", tree.E.ToString());
			if (mcmd != null)
				xe.SetV("Command", mcmd.E.ToString());
			if (!string.IsNullOrEmpty(tree.AltModeKey))
				xe.SetV("AltKey", tree.AltModeKey);
			foreach (DemoMenuBarTree subtree in tree.Children)
			{
				XElement xc = xe.AddC("Tree");
				this.SaveMenuBar(xc, subtree);
			}
		}

		/// <summary>
		/// Each toolbar becomes an element named by its dictionary key. Keys must therefore be
		/// valid XML names, since creating an XName from an invalid one throws.
		/// </summary>
		private void SaveToolBars(XElement xe, Dictionary<string, MToolBarTree> name2trees)
		{
			foreach (var kv in name2trees)
			{
				XElement xc = xe.AddC(kv.Key);
				this.SaveToolBar(xc, kv.Value);
			}
		}

		/// <summary>
		/// Writes a toolbar node in the layout LoadToolBar reads. IsShowName and Name are written
		/// only when the name is shown, so after reload a hidden name leaves the node's default
		/// Name.
		/// </summary>
		private void SaveToolBar(XElement xe, MToolBarTree tree)
		{
			IMCommand mcmd = null;
			if (tree.Command != null)
				mcmd = MCommand.Get(tree.Command);
			xe.SetV("E", tree.E.ToString());
			if (mcmd != null)
				xe.SetV("Command", mcmd.E.ToString());
			// Without this attribute, LoadToolBar leaves IsShowName at the new tree's default.
			if (tree.IsShowName)
			{
				xe.SetV("IsShowName", "true");
				if (tree.Name != null)
				{
					xe.SetV("Name", tree.Name.GetPath());
				}
			}
			foreach (MToolBarTree subtree in tree.Children)
			{
				XElement xc = xe.AddC("Tree");
				this.SaveToolBar(xc, subtree);
			}
		}

		/// <summary>
		/// Mirrors LoadCodeSysLibraries. The two parallel lists grow while the loop walks them, so
		/// nested folders are written breadth-first under their parent's element.
		/// </summary>
		private void SaveCodeSysLibraries(XElement xe)
		{
			List<XElement> xfolders = new List<XElement>();
			List<CsLibraryResourcesFolder> folders = new List<CsLibraryResourcesFolder>();
			foreach (var kv in Draverio.Common.App.MC.CsLibs.FileDirOfLibs)
			{
				XElement xc = xe.AddC("Library");
				xc.SetV("Name", kv.Key);
				xc.SetV("Directory", kv.Value);
			}
			foreach (var folder in Draverio.Common.App.MC.CsLibs.Folders)
			{
				XElement xc = xe.AddC("Folder");
				xfolders.Add(xc);
				folders.Add(folder);
			}
			for (int i = 0; i < xfolders.Count(); i++)
			{
				XElement xc = xfolders[i];
				CsLibraryResourcesFolder folder = folders[i];
				xc.SetV("Name", folder.Name);
				xc.SetV("Guid", folder.Guid.ToString());
				foreach (var folder2 in folder.Subs)
				{
					XElement xc2 = xc.AddC("Folder");
					xfolders.Add(xc2);
					folders.Add(folder2);
				}
				foreach (var group in folder.Libs)
				{
					XElement xc2 = xc.AddC("VersionGroup");
					xc2.SetV("Name", group.Name);
					xc2.SetV("Company", group.Company);
					foreach (var ver in group.Versions)
					{
						XElement xc3 = xc2.AddC("Version");
						xc3.SetV("Name", ver.NameInfo.Name);
						xc3.SetV("Namespace", ver.NameInfo.Namespace);
						xc3.SetV("Company", ver.NameInfo.Company);
						xc3.SetV("Version", ver.NameInfo.Version);
						xc3.SetV("Directory", ver.Filename);
					}
				}
			}
		}

		/// <summary>
		/// Writes every action except the Empty sentinel, each under its own element name XName.
		/// </summary>
		private void SaveCADManuActions(XElement xe)
		{
			foreach (CADManuAction action in Draverio.Common.App.MC.CADMAM.Actions)
			{
				if (action == Draverio.Common.App.MC.CADMAM.Empty)
					continue;
				XElement xc = xe.AddC(action.XName);
				action.Save(xc);
			}
		}

		private void SaveCADManuKnifes(XElement xe)
		{
			foreach (CADManuKnife knife in Draverio.Common.App.MC.CADMKM.Knifes)
			{
				if (knife == Draverio.Common.App.MC.CADMKM.None)
					continue;
				XElement xc = xe.AddC(knife.XName);
				knife.Save(xc);
			}
		}

		/// <summary>
		/// Shows the splash only for interactive starts, meaning no start info or a start code
		/// outside this list. The splash gets its own thread so its ShowDialog loop keeps redrawing
		/// while startup work blocks the main thread. The screen field is assigned on that thread.
		/// </summary>
		public static void OpenStartup()
		{
			bool b = false;
			switch (Draverio.Common.App.MitarixDrawStartInfo?.Code)
			{
				case MitarixDrawCode.WriteCode:
				case MitarixDrawCode.ConnectHMI:
				case MitarixDrawCode.HMIProject:
				case MitarixDrawCode.UploadProject:
				case MitarixDrawCode.MitarixHmiOver:
				case MitarixDrawCode.ChangeDevice:
				case MitarixDrawCode.FunctionsMapping:
				case MitarixDrawCode.ScreenCapture:
				case MitarixDrawCode.ScreenRecording:
					{
						b = true;
						break;
					}
			}
			if (b)
				return;
			// The field is set from the new thread, so right after Start returns it may still be
			// null. Later users all check it for null.
			Thread thread = new Thread(() =>
			{
				screen = new StartupScreen();
				screen.WindowStartupLocation = WindowStartupLocation.CenterScreen;
				screen.ShowDialog();
			});
			// WPF windows need a single-threaded apartment, so the thread must be STA before it
			// starts.
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
		}

		/// <summary>
		/// Closes the splash from a background task after a 500 ms pause. The close goes through
		/// the splash's own dispatcher, because the window belongs to the splash thread. The field
		/// is cleared afterwards.
		/// </summary>
		public static void CloseStartup()
		{
			System.Threading.Tasks.Task.Factory.StartNew(() =>
			{
				Thread.Sleep(500);
				screen?.Dispatcher?.Invoke(() =>
				{
					screen?.Close();
				});
				screen = null;
			});
		}

		/// <summary>
		/// Runs once the app instance id is known: immediately during App_Startup when it already
		/// is, or later through the AppIdDetermined event. It only acts when the build path is
		/// hidden.
		/// </summary>
		private void DoAfterAppIdDetermined()
		{

			if (CompileSystem.IsBuildPathHidden)
			{
				// Each instance gets its own hidden build folder. AppID 3 gives
				// %APPDATA%\Norrotor\Building\Building_3.
				CompileSystem.Dir_Build_Hidden = Path.Combine(string.Format(@"{0}\Norrotor\Building",
					Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)),
					string.Format("Building_{0}", Draverio.Common.App.IM.AppID));
				CompileSystem.Dir_Build_Hidden_Independent = true;
				CompileSystem.MakeBuildDirectory();
			}
		}

		/// <summary>
		/// Makes sure the help documents folder exists, unpacking Documents.rar when needed. When
		/// the archive is present, it holds newer contents: the existing folder is deleted and
		/// extracted again. If that delete fails, the method returns and keeps both the old folder
		/// and the archive. With no folder and no archive, or when neither Documents nor
		/// Documents_Eng exists afterwards, the user is told and the application shuts down. The
		/// archive is deleted after use, so later starts skip extraction.
		/// </summary>
		protected void MakeSureDocuments()
		{
			string filename_folder = Path.Combine(Draverio.Common.App.Path, "Documents");
			string filename_archive = Path.Combine(Draverio.Common.App.Path, "Documents.rar");
			string filename_folder_default = Path.Combine(Draverio.Common.App.Path, "Documents_Eng");
			// A folder and an archive together mean the archive should replace the folder.
			if (Directory.Exists(filename_folder) && File.Exists(filename_archive))
			{
				try
				{
					Directory.Delete(filename_folder, true);
				}
				catch (Exception)
				{
					return;
				}
			}
			// Extraction progress is shown on the splash when there is one.
			if (!Directory.Exists(filename_folder))
			{
				if (!File.Exists(filename_archive))
				{
					MessageBox.Show(string.Format(Draverio.Common.Properties.Resources.InitializeDocumentFailed_CannotFoundZipFile,
						filename_archive));
					Draverio.Common.App.Shutdown();
					return;
				}
				// Unpacks into the application folder. Each progress message from
				// FileHelper.Unarchive goes to the splash's sub-message.
				FileHelper.Unarchive(filename_archive, Draverio.Common.App.Path, 60000, "x", (submessage) =>
				{
					if (screen != null)
					{
						screen.View.SubMessage = submessage;
					}
				});
			}
			// Documents_Eng also counts as a valid documents folder, so a failed extraction is
			// tolerated when it exists.
			if (!Directory.Exists(filename_folder) && !Directory.Exists(filename_folder_default))
			{
				MessageBox.Show(Draverio.Common.Properties.Resources.InitializeDocumentFailed);
				Draverio.Common.App.Shutdown();
				return;
			}
			// Deleting the archive stops the next start from extracting it again. A failed delete
			// is ignored and just repeats the extraction next time.
			if (File.Exists(filename_archive))
			{
				try
				{
					File.Delete(filename_archive);
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Same steps as MakeSureDocuments for the Extern_Pic folder and Extern_Pic.rar, but
		/// without a fallback folder. If the folder is still missing after extraction, the
		/// application shuts down.
		/// </summary>
		protected void MakeSurePics()
		{
			string filename_folder = Path.Combine(Draverio.Common.App.Path, "Extern_Pic");
			string filename_archive = Path.Combine(Draverio.Common.App.Path, "Extern_Pic.rar");
			if (Directory.Exists(filename_folder) && File.Exists(filename_archive))
			{
				try
				{
					Directory.Delete(filename_folder, true);
				}
				catch (Exception)
				{
					return;
				}
			}
			if (!Directory.Exists(filename_folder))
			{
				if (!File.Exists(filename_archive))
				{
					MessageBox.Show(string.Format(Draverio.Common.Properties.Resources.InitializePicsFailed_CannotFoundZipFile,
						filename_archive));
					Draverio.Common.App.Shutdown();
					return;
				}
				FileHelper.Unarchive(filename_archive, Draverio.Common.App.Path, 60000, "x", (submessage) =>
				{
					if (screen != null)
					{
						screen.View.SubMessage = submessage;
					}
				});
			}
			if (!Directory.Exists(filename_folder))
			{
				MessageBox.Show(Draverio.Common.Properties.Resources.InitializePicsFailed);
				Draverio.Common.App.Shutdown();
				return;
			}
			if (File.Exists(filename_archive))
			{
				try
				{
					File.Delete(filename_archive);
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Copies the live menu bar into a new demo tree by writing it to XML and reading it back.
		/// Edits to the demo tree do not touch the live tree. Plug-in command entries are left out
		/// by SaveMenuBar.
		/// </summary>
		public DemoMenuBarTree CreateDemoMenuBarTree()
		{
			MenuBarTree tree0 = ((MainWindow)Draverio.Common.App.MW).widget.MenuBar_DefaultTree;
			DemoMenuBarTree tree1 = new DemoMenuBarTree();
			XElement xe = new XElement("Tree");
			this.SaveMenuBar(xe, tree0);
			this.LoadMenuBar(xe, tree1);
			return tree1;
		}

		/// <summary>
		/// Builds a new live menu bar tree from the edited demo tree through the same XML round
		/// trip, then makes it the current default.
		/// </summary>
		public void ApplyDemoMenuBarTree(DemoMenuBarTree tree0)
		{
			MenuBarTree tree1 = new MenuBarTree();
			XElement xe = new XElement("Tree");
			this.SaveMenuBar(xe, tree0);
			this.LoadMenuBar(xe, tree1);
			// The static tree that the menu bar's save and export write follows the applied one.
			Draverio.MainWindow.MenuBar_DefaultTree = tree1;
			((MainWindow)Draverio.Common.App.MW).widget.MenuBar_DefaultTree = tree1;
		}

		/// <summary>
		/// Builds the running application in a fixed order, updating the splash text before each
		/// step. Start codes in the list below mean a headless run: a virtual main window, no
		/// icons, dock, help, plug-ins or UI XML groups, and a task chosen by the code near the
		/// end. The log comes first because later steps write to it. Language, font and colour
		/// systems come before the main core, and the core before the window, because each later
		/// part uses the earlier ones. LoadXmls runs after both exist, since its loaders write into
		/// them. Last, the first running instance deletes build output older than two days.
		/// </summary>
		private void App_Startup(object sender, StartupEventArgs e)
		{
			bool needResra = false;
			switch (Draverio.Common.App.MitarixDrawStartInfo?.Code)
			{
				case MitarixDrawCode.WriteCode:
				case MitarixDrawCode.ConnectHMI:
				case MitarixDrawCode.HMIProject:
				case MitarixDrawCode.UploadProject:
				case MitarixDrawCode.MitarixHmiOver:
				case MitarixDrawCode.ChangeDevice:
				case MitarixDrawCode.FunctionsMapping:
				case MitarixDrawCode.ScreenCapture:
				case MitarixDrawCode.ScreenRecording:
					{
						needResra = true;
						break;
					}
			}

			try
			{
				// The log does not exist yet, so a failure here can only be shown in a message
				// box.
				if (screen != null) { screen.View.Message = Draverio.Common.Properties.Resources.Startup_LoadingLogSystem; }
				Draverio.Common.App.Log = new LogSystem();
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.StackTrace, exc.Message);
			}

			// Message box icons are set up only for the interactive window.
			if (!needResra) { MMessageBox.InitializeIcons(); }

			if (Draverio.Common.App.MitarixDrawStartInfo != null)
			{
				Draverio.Common.App.Log.WriteLine("Version={0}", Draverio.Common.App.MitarixDrawStartInfo.Version);
				Draverio.Common.App.Log.WriteLine("Code={0}", Draverio.Common.App.MitarixDrawStartInfo.Code);
				Draverio.Common.App.Log.WriteLine("Language={0}", Draverio.Common.App.MitarixDrawStartInfo.Language);
				Draverio.Common.App.Log.WriteLine("ProjectName={0}", Draverio.Common.App.MitarixDrawStartInfo.ProjectName);
				Draverio.Common.App.Log.WriteLine("HMIDeviceName={0}", Draverio.Common.App.MitarixDrawStartInfo.HMIDeviceName);
			}
			if (screen != null)
			{
				screen.View.Message = Draverio.Common.Properties.Resources.Startup_LoadingLangSystem;
			}
			// The headless flag is passed in, so the language system knows it is in a headless
			// run.
			Draverio.Common.App.LS = new LangSystem(needResra);
			// When ExportLangSystem is set, every language entry is written to langs_en.csv in the
			// application folder.
			if (Draverio.Common.App.ExportLangSystem)
			{
				string filename_export = Path.Combine(Draverio.Common.App.Path, "langs_en.csv");
				Draverio.Common.App.LS.ExportCsv(filename_export);
			}
			if (screen != null)
			{
				screen.View.Message = Draverio.Common.Properties.Resources.Startup_LoadingFontSystem;
			}
			Draverio.Common.App.FS = new FontSystem();
			if (screen != null)
			{
				screen.View.Message = Draverio.Common.Properties.Resources.Startup_LoadingColorSystem;
			}
			MMDTable.InitializeResources();
			Draverio.Common.App.RS = new ColorSystem();
			Draverio.Common.App.CS = new Draverio.Common.Commands.CommandSystem();
			if (screen != null)
			{
				screen.View.Message = Draverio.Common.Properties.Resources.Startup_LoadingMainCore;
			}
			Draverio.Common.App.MC = new MainCore(needResra);
			if (screen != null)
			{
				screen.View.Message = Draverio.Common.Properties.Resources.Startup_LoadingMainWindow;
			}
			// Headless runs get a VirtualMainWindow. Later casts to MainWindow are all inside
			// checks for the interactive case.
			IMainWindow mw = needResra ? new VirtualMainWindow() : new MainWindow();
			Draverio.Common.App.MW = mw;

			(Draverio.Common.App.MC.DownRunner as DownloadRunner).HookWin32Event();

			if (screen != null)
			{
				screen.View.Message = Draverio.Common.Properties.Resources.Startup_OptimizeCompileProcess;
			}
			Draverio.Common.App.DAS = new DASystem();
			Draverio.Common.App.DADS = new Draverio.Core.DirectlyAsse.Disassemblies.DADSystem();

			if (!needResra)
			{
				if (screen != null)
				{
					screen.View.Message = Draverio.Common.Properties.Resources.Startup_AppInteraction;
				}
				// The handler is attached before checking IsAppIdLegal, so the hidden build folder
				// is set up either now or when the id arrives later.
				Draverio.Common.App.IM = new AppInteractionManager();
				Draverio.Common.App.IM.AppIdDetermined += this.OnAppIdDetermined;
				if (Draverio.Common.App.IM.IsAppIdLegal)
				{
					this.DoAfterAppIdDetermined();
				}
			}
			if (screen != null)
			{
				screen.View.Message = Draverio.Common.Properties.Resources.Startup_InitStatic;
			}
			this.InitStatic();
			if (screen != null)
			{
				screen.View.Message = Draverio.Common.Properties.Resources.Startup_LoadingXml;
			}
			// The headless flag becomes LoadXmls's backwork argument, so headless runs skip the UI
			// groups.
			this.LoadXmls(needResra);
			CompileSystem.CheckoutRTOS(CompileSystem.NDS_Gloss_RTOS);
			LLM_Python.OPENAI_roles_updateLanguage();
			// Only before the starter wizard has ever completed, as recorded by AlreadyStarter.
			if (!needResra && !Draverio.Common.App.AlreadyStarter)
			{
				LLM_Agent.ChangeTemporyPaths();
			}
			LLM_Agent.KillRemainAgents();
			// The wizard runs on the splash screen, so it needs one. StarterWizard_Finished
			// applies the user's choices.
			if (!needResra && !Draverio.Common.App.AlreadyStarter && screen != null)
			{
				screen.Wizard.Finished += this.StarterWizard_Finished;
				screen.BeginStarter();
			}
			if (screen != null)
			{
				screen.View.Message = Draverio.Common.Properties.Resources.Startup_InitializeDock;
			}
			// Dock, layout, help, pictures, fonts and colours and the compiler checks below apply
			// only to the interactive window.
			if (!needResra)
			{
				((MainWindow)Draverio.Common.App.MW).InitializeDock();
				((MainWindow)Draverio.Common.App.MW).LayoutStyleChange();
			}
			if (screen != null)
			{
				screen.View.Message = Draverio.Common.Properties.Resources.Startup_InitializeEvent;
			}
			((MainCore)Draverio.Common.App.MC).InitializeEvent();
			if (screen != null)
			{
				screen.View.Message = Draverio.Common.Properties.Resources.Startup_InitializeHelpDocument;
			}
			if (!needResra)
			{
				this.MakeSureDocuments();
			}
			if (!needResra)
			{
				((MainCore)Draverio.Common.App.MC).CreateHelperProject();
			}
			if (!needResra)
			{
				((MainWindow)Draverio.Common.App.MW).InitializeHelp();
			}
			if (screen != null)
			{
				screen.View.Message = Draverio.Common.Properties.Resources.Startup_InitializePicsLibrary;
			}
			if (!needResra)
			{
				this.MakeSurePics();
			}
			if (screen != null)
			{
				screen.View.Message = Draverio.Common.Properties.Resources.Startup_Resize;
			}
			if (!needResra)
			{
				((MainWindow)Draverio.Common.App.MW).ApplyFontAndColor();
			}
			if (screen != null)
			{
				screen.View.Message = Draverio.Common.Properties.Resources.Startup_InitializeAssemblyTools;
			}
			if (!needResra)
			{
				CompileSystem.MakeSystemVariable();
				CompileSystem.CheckCompiler();
			}
			if (screen != null)
			{
				screen.View.Message = Draverio.Common.Properties.Resources.Startup_StartLoadingPlugins;
			}
			if (!needResra)
			{
				((MainCore)Draverio.Common.App.MC).UDVPluginLoadingStart();
				((MainCore)Draverio.Common.App.MC).ExtensionLoadingStart();
				((MainCore)Draverio.Common.App.MC).CheckUpgrade();
				((MainCore)Draverio.Common.App.MC).CreateCAD();

			}
			if (screen != null)
			{
				screen.View.Message = Draverio.Common.Properties.Resources.Startup_ShowingMainWindow;
			}
			// The topline settings are read only for the interactive window. The Show that follows
			// uses an as-cast, so a main window that is not a WPF Window is not shown.
			if (!needResra)
			{
				((MainWindow)Draverio.Common.App.MW).widget.LoadToplineSetting();
			}
			(Draverio.Common.App.MW as Window)?.Show();
			if (!needResra)
			{
				if (Draverio.Common.App.MC.GS.MonitorListShowComment)
					Draverio.Common.App.MW.ValMoni.ShowCommentColumn();
				else
					Draverio.Common.App.MW.ValMoni.HideCommentColumn();
				// A remote close request wins. Otherwise the file chosen from the start info is
				// opened, and with none, the backup is reloaded.
				if (Draverio.Common.App.IM.RemoteCommand2Close)
				{
					((MainCore)Draverio.Common.App.MC).DelayExit();
				}
				else if (!string.IsNullOrEmpty(Draverio.Common.App.CalnoRioStartInfo?.OpennedFilename))
				{
					((MainCore)Draverio.Common.App.MC).DelayOpen(Draverio.Common.App.CalnoRioStartInfo.OpennedFilename);
				}
				else
				{
					((MainCore)Draverio.Common.App.MC).BackupReload();
				}
			}
			// The ELF reader and the download directory watcher are set up in both interactive and
			// headless runs. IsInitCompleted is set right after them.
			CompileSystem.ElfReader = new Draverio.Core.DirectlyAsse.Elfs.ElfReader();
			CompileSystem.CopyDownloadFasterDirectory();
			CompileSystem.CreateDownloadFasterDirectoryWatcher();
			Draverio.Common.App.IsInitCompleted = true;
			// Headless task for the companion's start code. Communication is forced to USB first.
			// ChangeDevice has no case here and only keeps the process running.
			if (needResra && Draverio.Common.App.MitarixDrawStartInfo != null)
			{
				ProgressScheduleDialog prsdlg = ((MainCore)Draverio.Common.App.MC).schedialog;
				ICommSystem comu = Draverio.Common.App.MC.Com;
				// Both the UI setting and the active way are set. The active way comes from the
				// list of ways and may be null if there is no USB way.
				comu.UICore.Way = Enum_CommWay.Usb;
				comu.Way = comu.Ways.FirstOrDefault((_way) => _way.E == Enum_CommWay.Usb);
				switch (Draverio.Common.App.MitarixDrawStartInfo.Code)
				{
					// Creates the chosen project file with the text New if it does not exist,
					// closes the waiting notification and ends the run.
					case MitarixDrawCode.MitarixHmiOver:
						{
							if (!File.Exists(Draverio.Common.App.CalnoRioStartInfo.OpennedFilename))
							{
								File.WriteAllText(Draverio.Common.App.CalnoRioStartInfo.OpennedFilename, "New");
							}
							MitarixDrawNotifi.Close();
							Draverio.Common.App.ShutdownIfBackwork();
							break;
						}
					// Always overwrites the chosen .ssr file with the text New, then ends the run.
					case MitarixDrawCode.WriteCode:
						{
							File.WriteAllText(Draverio.Common.App.CalnoRioStartInfo.OpennedFilename, "New");
							Draverio.Common.App.ShutdownIfBackwork();
							break;
						}
					case MitarixDrawCode.FunctionsMapping:
					case MitarixDrawCode.UploadProject:
						{
							Draverio.Common.App.MW.DialogEnterAsync(prsdlg);
							prsdlg.Append(Enum_ProgressStatus.Message, "正在打开文件...");
							Draverio.Common.App.MC.OpenProject(Draverio.Common.App.CalnoRioStartInfo.OpennedFilename);
							break;
						}
					// Loads dafuncs.map from the application folder into the function map before
					// opening the project.
					case MitarixDrawCode.HMIProject:
						{
							Draverio.Common.App.MW.DialogEnterAsync(prsdlg);
							prsdlg.Append(Enum_ProgressStatus.Message, "正在打开文件...");
							string filename_dafuncmap = string.Format(@"{0}\dafuncs.map", Draverio.Common.App.Path);
							Draverio.Common.App.DAS.FuncMap.LoadFile(filename_dafuncmap);
							Draverio.Common.App.MC.OpenProject(Draverio.Common.App.CalnoRioStartInfo.OpennedFilename);
							break;
						}
					// Starts an upload from the PLC over USB with device auto-detection switched
					// off, so a failed link is not followed by a search for another device.
					case MitarixDrawCode.ConnectHMI:
						{
							Draverio.Common.App.MC.Com.UICore.Way = Enum_CommWay.Usb;
							Draverio.Common.App.MC.Com.Way = comu.Ways.FirstOrDefault((_way) => _way.E == Enum_CommWay.Usb);
							var uprunner = ((MainCore)Draverio.Common.App.MC).uprunner;
							uprunner.EnumTarget = Enum_UploadTarget.PLC;
							uprunner.AutoDetectWhileCommFailed = false;
							uprunner.Start();
							break;
						}
					case MitarixDrawCode.ScreenCapture:
						{
							((MainCore)Draverio.Common.App.MC).UsbSwitcher.SwitchHmi();
							break;
						}
					case MitarixDrawCode.ScreenRecording:
						{
							((MainCore)Draverio.Common.App.MC).UsbSwitcher.SwitchPlc();
							break;
						}
				}
			}

			bool createnew;
			// createnew is true only for the process that created the named mutex. That process
			// cleans old build output; the others skip it.
			cleanmutex = new Mutex(true, "AlmeRoOldFileClean", out createnew);
			string dir = string.Empty;
			dir = string.Format(@"{0}\Norrotor\Building", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
			// The non-short-circuit & evaluates both sides, so the mutex test runs even when the
			// folder is missing.
			if (Directory.Exists(dir) & createnew)
			{
				DateTime nowTime = DateTime.Now;
				string[] mF = Directory.GetFiles(dir);
				string[] mD = Directory.GetDirectories(dir);
				foreach (string path in mF)
				{
					FileInfo fileInfo = new FileInfo(path);
					// Works only on the direct entries of the Building folder, comparing each
					// last-write time with the current time minus two days. A file last written 49
					// hours ago is deleted; one written 47 hours ago is kept. Delete failures are
					// logged and skipped.
					if (fileInfo.LastWriteTime < nowTime.AddDays(-2))
					{
						try
						{
							fileInfo.Delete();
						}
						catch
						{
							Draverio.Common.App.Log.Write("Clean File Error : {0}", path);
						}

					}
				}
				foreach (string path in mD)
				{
					DirectoryInfo directoryInfo = new DirectoryInfo(path);
					if (directoryInfo.LastWriteTime < nowTime.AddDays(-2))
					{
						try
						{
							directoryInfo.Delete(true);
						}
						catch
						{
							Draverio.Common.App.Log.Write("Clean File Error : {0}", path);
						}
					}
				}
			}
		}

		/// <summary>
		/// Marks the starter wizard as done so SaveStartXml records it, then applies the user's
		/// choices on the UI dispatcher. Unlisted languages give Lang 1, the Chinese number used by
		/// LoadLanguage. The theme defaults to Dark and is found by English name, and nothing
		/// changes when no theme matches. The two menu bar choices each set GS.LayoutStyle and
		/// reapply the layout; other choices leave it. The habit choice sets ElderAppEditStyle.
		/// </summary>
		private void StarterWizard_Finished(object sender, RoutedEventArgs e)
		{
			StarterWizard wiz = sender as StarterWizard;
			Draverio.Common.App.AlreadyStarter = true;
			if (screen != null)
			{
				screen.EndStarter();
			}
			if (wiz != null)
			{
				SelectedLanguage elang = wiz.GetSelectedLanguage();
				SelectedTheme etheme = wiz.GetSelectedTheme();
				SelectedMenuBarStyle emenubar = wiz.GetSelectedMenuBarStyle();
				SelectedHabitStyle ehabit = wiz.GetSelectedHabitStyle();
				Application.Current.Dispatcher.Invoke(() =>
				{
					// 1 is the Chinese value, so Chinese and any language not listed both give 1.
					int n = 1;
					switch (elang)
					{
						case SelectedLanguage.English: n = 0; break;
						case SelectedLanguage.Russian: n = 2; break;
						case SelectedLanguage.Turkey: n = 3; break;
					}
					Draverio.Common.App.LS.Lang = n;
					string theme_name = "Dark";
					switch (etheme)
					{
						case SelectedTheme.Light: theme_name = "Light"; break;
						case SelectedTheme.Blue: theme_name = "Blue"; break;
					}
					// Theme names are compared with EnglishName exactly, including letter case.
					var theme = MUITheme.ThemeList.FirstOrDefault((_theme) => _theme.EnglishName == theme_name);
					if (theme != null)
					{
						MUITheme.SetNow(theme);
					}
					switch (emenubar)
					{
						case SelectedMenuBarStyle.Traditional:
							Draverio.Common.App.MC.GS.LayoutStyle = Enum_LayoutStyle.Tranditional;
							((MainWindow)Draverio.Common.App.MW).LayoutStyleChange();
							break;
						case SelectedMenuBarStyle.ExTab:
							Draverio.Common.App.MC.GS.LayoutStyle = Enum_LayoutStyle.Siemens;
							((MainWindow)Draverio.Common.App.MW).LayoutStyleChange();
							break;
					}
					Draverio.Common.App.MC.GS.ElderAppEditStyle = ehabit == SelectedHabitStyle.Elder;
				});
			}
		}

		/// <summary>
		/// Shuts down in a fixed order. Other instances are notified first and the extension is
		/// released. The download watcher is stopped and the RTOS copy made if its entries were
		/// reloaded. The dock is closed, then the download superior, topline settings, XML settings
		/// and Start.xml are saved. Build output is cleaned next, and the log is closed only after
		/// every step that may write to it.
		/// </summary>
		private void App_Exit(object sender, ExitEventArgs e)
		{

			// IM is null in headless runs, so the notice is only posted by interactive instances.
			Draverio.Common.App.IM?.Post(AppInteractionMessage.Types.CloseApp);

			if (Draverio.Common.App.MW is Draverio.MainWindow)
			{
				((MainWindow)Draverio.Common.App.MW).Extension = null;
			}
			// Extensions exist only outside backwork, so they are released only there.
			if (!Draverio.Common.App.MC.Backwork)
			{
				((ExtensionManager)Draverio.Common.App.MC.Exts).Current = null;
				((ExtensionManager)Draverio.Common.App.MC.Exts).CurrentPreloadInfo = null;
			}
			CompileSystem.DisposeDownloadFasterDirectoryWatcher();
			// The RTOS copy is made only when its entries were reloaded during this run.
			if (CompileSystem.NDS_IQR_Entries_Reloaded)
			{
				CompileSystem.DumplicateRTOS(CompileSystem.NDS_Gloss_RTOS);
			}

			if (Draverio.Common.App.MW is Draverio.MainWindow)
			{
				Draverio.Common.App.MW.CloseDock();
			}

			Draverio.Common.App.MC.DownSuper.SaveAll();
			
			if (Draverio.Common.App.MW is Draverio.MainWindow)
			{
				((MainWindow)Draverio.Common.App.MW).widget.SaveToplineSetting();
			}
			// SaveXmls runs before SaveStartXml, and both before the log is closed, so their
			// errors still reach the log.
			this.SaveXmls();
			SaveStartXml();
			CompileSystem.CleanBuild();
			Draverio.Common.App.Log.WriteDate("Exited.");
			// Closing the log is the last logging step; only Shutdown follows.
			Draverio.Common.App.Log.Close();
			Draverio.Common.App.Shutdown();
		}

		private void OnAppIdDetermined(object sender, RoutedEventArgs e)
		{
			this.DoAfterAppIdDetermined();
		}

		/// <summary>
		/// Handles exceptions raised on the UI thread. TargetInvocationException wrappers are
		/// removed first. An ObjectDisposedException about a safe handle is marked handled and
		/// otherwise ignored. For anything else the error is logged with its Data entries when the
		/// log and core exist, or shown in a message box when they do not. A backup of the project
		/// is saved, the bug reporter is started and the settings are written. Handled is left
		/// false, so WPF still ends the application.
		/// </summary>
		private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
		{
			Exception exce = e.Exception;
			exce = GetRealException(exce);
			// Ignored exceptions return here, before any logging, backup or report.
			if (IgnoreAndContinueRunning(e, exce)) return;
			// Early in startup the log or the core may not exist, so only a message box is
			// possible.
			if (Draverio.Common.App.Log == null || Draverio.Common.App.MC == null)
			{
				MessageBox.Show(exce.StackTrace, exce.Message);
			}
			else
			{
				Draverio.Common.App.Log.WriteDate(exce.Message);
				Draverio.Common.App.Log.WriteDate(exce.StackTrace);
				foreach (object x in exce.Data.Keys) { Draverio.Common.App.Log.WriteLine("{0} = {1}", x, exce.Data[x]); }
				Draverio.Common.App.MC.SaveBackup();
			}
			Report(exce);
			// Settings are saved after the report is started, even when the log could not be
			// written.
			SaveXmls();
		}

		/// <summary>
		/// Handles exceptions from any thread that nothing caught. ExceptionObject may not be an
		/// Exception, in which case only its type name is shown or logged and no report is made.
		/// The reporter is started only when the log and core exist. The settings are saved in
		/// every case before the runtime ends the process.
		/// </summary>
		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			Exception exce = e.ExceptionObject as Exception;
			if (exce != null) { exce = GetRealException(exce); }
			if (Draverio.Common.App.Log == null || Draverio.Common.App.MC == null)
			{
				if (exce != null) { MessageBox.Show(exce.StackTrace, exce.Message); }
				else { MessageBox.Show(e.ExceptionObject.GetType().FullName, e.ExceptionObject.GetType().ToString()); }
			}
			else
			{
				if (exce != null)
				{
					Draverio.Common.App.Log.WriteDate(exce.Message);
					Draverio.Common.App.Log.WriteDate(exce.StackTrace);
					foreach (object x in exce.Data.Keys) { Draverio.Common.App.Log.WriteLine("{0} = {1}", x, exce.Data[x]); }
					Report(exce);
				}
				else
				{
					Draverio.Common.App.Log.WriteDate(e.ExceptionObject.GetType().ToString());
					Draverio.Common.App.Log.WriteDate(e.ExceptionObject.GetType().FullName);
				}
				Draverio.Common.App.MC.SaveBackup();
			}
			SaveXmls();
		}

		/// <summary>
		/// Disposes the LLM agent when the process ends and clears the static reference.
		/// </summary>
		private void CurrentDomain_ProcessExit(object sender, EventArgs e)
		{
			LLM_Agent.Instance?.Dispose();
			LLM_Agent.Instance = null;
		}

		/// <summary>
		/// Unwraps nested TargetInvocationExceptions recursively. Three wrappers around an
		/// IOException give the IOException. A wrapper without an inner exception is returned as it
		/// is.
		/// </summary>
		private Exception GetRealException(Exception exce)
		{
			if (exce is System.Reflection.TargetInvocationException && exce.InnerException != null)
			{
				return this.GetRealException(exce.InnerException);
			}
			return exce;
		}

		/// <summary>
		/// Only an ObjectDisposedException whose message contains "Safe handle" is marked handled,
		/// so the application keeps running. Every other exception is left to the caller.
		/// </summary>
		private bool IgnoreAndContinueRunning(System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e, Exception exce)
		{
			if (exce is ObjectDisposedException && exce.Message.Contains("Safe handle"))
			{
				e.Handled = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Starts the bug reporter executable from the application folder, once per App instance.
		/// It receives the exception message and the stack trace as two quoted arguments.
		/// </summary>
		public void Report(Exception exce)
		{
			if (this.isreported)
				return;
			this.isreported = true;
			System.Diagnostics.Process prc = new System.Diagnostics.Process();
			prc.StartInfo.FileName = string.Format("{0}", Path.Combine(Draverio.Common.App.Path, "DraverioBugReporter.exe"));
			// Each part is quoted separately so spaces, quotes and backslashes arrive as two whole
			// arguments.
			prc.StartInfo.Arguments = string.Format("{0} {1}", QuoteArgument(exce.Message), QuoteArgument(exce.StackTrace));
			prc.Start();
		}

		/// <summary>
		/// Quotes one argument by the usual Windows command-line rules. A null value gives an empty
		/// quoted argument "".
		/// </summary>
		private static string QuoteArgument(string value)
		{
			if (value == null)
				return "\"\"";
			// Backslashes before a quote are doubled and the quote is escaped. The text a\"b
			// becomes a\\\"b, which a Windows argument parser reads back as a\"b.
			string escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
			// Trailing backslashes are doubled because the closing quote follows them. C:\dir\
			// becomes C:\dir\\ and then "C:\dir\\", which is read back as C:\dir\.
			escaped = Regex.Replace(escaped, @"(\\+)$", @"$1$1");
			return "\"" + escaped + "\"";
		}

		/// <summary>
		/// Calls ForceClose on the interactive main window. When MW is null, the null-conditional
		/// call does nothing.
		/// </summary>
		private void ForceCloseMainWindow()
		{
			((MainWindow)Draverio.Common.App.MW)?.ForceClose();
		}
	}
}
