/*
 * Runs a console tool that sets up the application's shared services with a virtual core and
 * window, loads device, module and analog definitions from XML files, and then passes the
 * command-line file list to one of two tasks on the core object. Main keeps the console writers,
 * calls Init and parses the arguments. Init fills the App static slots and then calls LoadXmls,
 * which copies missing default XML files into place and hands each file to a Load* method. Those
 * methods fill static registries on Device, DeviceSeries, ExModUnit, ExModUnitType and DeviceCpu.
 * The later loaders find devices by name with Device.Get, and the per-file loaded flags stop a
 * file from being parsed twice across calls.
 */
using Draverio.Common;
using Draverio.Common.Langs;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI.Fonts;
using Draverio.Comm;
using Draverio.Common.UI.Colors;
using Draverio.Common.Params;
using Draverio.Core.Params;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Draverio.Core.Compile;
using Draverio.Common.Files;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.Values;
using Draverio.Common.Compile;
using Draverio.Extensions;
using Draverio.Common.Programs;

namespace LLMCompiler {
    /// <summary>
    /// Entry class; all of its state is static and is shared by Main, Init and the XML loaders.
    /// </summary>
    class Program {
        /// <summary>
        /// These fields hold the console output and error writers as they were when Main started.
        /// </summary>
        public static TextWriter STDOUT_writer;
        public static TextWriter STDERR_writer;

        /// <summary>
        /// Init sets these to the same instances it stores in App.MC and App.MW, and Main runs both
        /// tasks on MC.
        /// </summary>
        public static VirtualMainCore MC;
        public static VirtualMainWindow MW;

        /// <summary>
        /// Each flag is set once its file has loaded and cleared when loading throws, so a later
        /// LoadXmls call skips finished files and retries failed ones.
        /// </summary>
        static bool xmlloaded_core, xmlloaded_lang, xmlloaded_files, xmlloaded_configs;
        static bool xmlloaded_device, xmlloaded_cpu, xmlloaded_interuption, xmlloaded_analog, xmlloaded_tecam, xmlloaded_modulelimit, xmlloaded_valuelimit;


        /// <summary>
        /// Main runs on a single-threaded apartment thread, which COM-based UI components require.
        /// </summary>
        [STAThread]
        static void Main(string[] args) {
            Draverio.Core.Params.ExModUnit.Image_Prohibited = true;

            STDOUT_writer = Console.Out;
            STDERR_writer = Console.Error;

            // Any exception from Init, from argument parsing or from the task ends here; it is
            // printed to standard output and Main still returns normally.
            try {
                Init();

                // Without a -G switch the tool runs the check task.
                Options option = Options.CheckJson;

                List<string> absolute_filenames = new List<string>();
                bool filename_next = false;
                string json_filename = null;

                // Worked example: the arguments "-g a.json b.json -o out.json" give option
                // GenerateJsonSet, the file list [a.json, b.json] and json_filename out.json. Null
                // or empty arguments are skipped.
                foreach (string arg in args) {
                    if (!string.IsNullOrEmpty(arg)) {
                        // Any argument that starts with a dash is treated as a switch. Switches
                        // other than -G and -O are ignored without an error.
                        if (arg.StartsWith("-")) {
                            // ToUpper makes the switches case-insensitive, so -g and -G match.
                            switch (arg.ToUpper()) {
                            case "-G":
                                option = Options.GenerateJsonSet;
                                break;
                            case "-O":
                                // -O only marks that the next plain argument is the output name.
                                // If -O is the last argument, json_filename stays null.
                                filename_next = true;
                                break;
                            }
                        } else {
                            // Only the first plain argument after -O is taken as the name. The
                            // flag is then cleared, so every later plain argument goes to the file
                            // list.
                            if (filename_next) {
                                filename_next = false;
                                json_filename = arg;
                            } else {
                                absolute_filenames.Add(arg);
                            }
                        }
                    }
                }
                // Both tasks receive the same list and output name, and the list may be empty.
                if (option == Options.CheckJson) {
                    MC.Task_CheckJson(absolute_filenames, json_filename);
                } else if (option == Options.GenerateJsonSet) {
                    MC.Task_GenerateJsonSet(absolute_filenames, json_filename);
                }
            } catch (Exception e) {
                Console.WriteLine(e);
                Console.WriteLine(e.StackTrace);
            }
        }

        /// <summary>
        /// Fills the App static service slots and then loads the XML and language text. The order
        /// matters: LoadXmls writes its failures to App.Log and sets App.LS.Lang, so both must
        /// exist before it runs.
        /// </summary>
        private static void Init() {
            //把 Main视为应用程序的入口，需执行与App班相关的任务。暂时没有任何已经注册的方法来执行这一任务
            App.MC = MC = new VirtualMainCore();
            // The App slots and this class's fields point at the same core and window objects.
            App.MW = MW = new VirtualMainWindow();
            // Every project made from here on gets its motion-control part (024).
            Draverio.Core.Project.MCCreator = pro => new Draverio.Core.MotionControls.ProjectMC(pro);
            // The log is created here, before LoadXmls, because LoadXmls's catch blocks write to
            // it.
            App.Log = new LogSystem();
            App.LS = new LangSystem(true);
            App.FS = new FontSystem();
            App.RS = new ColorSystem();
            App.CS = new Draverio.Common.Commands.CommandSystem();

            App.DAS = new Draverio.Core.DirectlyAsse.DASystem();
            App.DADS = new Draverio.Core.DirectlyAsse.Disassemblies.DADSystem();


            // Loads every configuration XML into the static registries before the compile system
            // is set up.
            LoadXmls(true);
            Draverio.Core.Compile.CompileSystem.ElfReader = new Draverio.Core.DirectlyAsse.Elfs.ElfReader();

            Draverio.Core.Compile.CompileSystem.CopyDownloadFasterDirectory();
            Draverio.Core.Compile.CompileSystem.CreateDownloadFasterDirectoryWatcher();

            {
                // The language texts are embedded in the assembly that defines the LangSystem
                // type, so they are looked up there by their full resource names.
                var asm = System.Reflection.Assembly.GetAssembly(App.LS.GetType());
                var stream_lad = asm.GetManifestResourceStream("Draverio.Common.Properties.langs_lad.txt");
                var stream_error = asm.GetManifestResourceStream("Draverio.Common.Properties.langs_error.txt");

                // Both text blocks are loaded into the same LangSystem. If a resource name is not
                // found, the stream is null, the StreamReader constructor throws and Main prints
                // the error.
                using (var sr = new StreamReader(stream_lad)) {
                    App.LS.Load(sr.ReadToEnd());
                }
                using (var sr = new StreamReader(stream_error)) {
                    App.LS.Load(sr.ReadToEnd());
                }
            }

            // Called only after both the language index from XML and the two text resources are in
            // place.
            App.LS.Home();
        }



        /// <summary>
        /// Each file is handled in its own try block, so a missing or malformed file is logged and
        /// the remaining files still load. A file that exists under Xmls/Default but not under Xmls
        /// is copied first; after that the copy in Xmls is the one read, so local edits are kept.
        /// </summary>
        static void LoadXmls(bool backwork, bool unloaded_reloading = false) {
            try {
                // This first pass copies every default file that is missing from Xmls and never
                // overwrites an existing file. An error here, such as a missing Default folder, is
                // logged and loading continues.
                string fold_to = string.Format("{0}/Xmls", App.Path);
                foreach (var f in Directory.GetFiles(string.Format("{0}/Xmls/Default", App.Path))) {
                    var fn = Path.GetFileName(f);
                    var fl = string.Format("{0}/{1}", fold_to, fn);
                    if (!File.Exists(fl)) {
                        File.Copy(f, fl);
                    }
                }
            } catch (Exception err) {
                App.Log.WriteDate(err.Message);
                App.Log.WriteLine(err.StackTrace);
            }

            try {
                // Core.xml holds three sections: expansion modules, plugins and compile settings.
                // Each of their loaders returns at once if its section is missing.
                if (!xmlloaded_core) {
                    string filename = string.Format("{0}/Xmls/Core.xml", App.Path);
                    string filename_default = string.Format("{0}/Xmls/Default/Core.xml", App.Path);
                    if (!File.Exists(filename)) {
                        File.Copy(filename_default, filename);
                    }
                    XElement root = XDocument.Load(filename).Root;
                    XElement xe_modules = root.Element("ExpansionModules");
                    XElement xe_plugins = root.Element("Plugins");
                    XElement xe_compile = root.Element("Compile");
                    LoadModules(xe_modules);
                    LoadPlugins(xe_plugins);
                    LoadCompile(xe_compile);

                    // The flag is set only after all three loaders finish, so a throw in any of
                    // them leaves it false and a later call retries the file.
                    xmlloaded_core = true;
                }
            } catch (Exception err) {
                xmlloaded_core = false;

                App.Log.WriteDate(err.Message);
                App.Log.WriteLine(err.StackTrace);
            }
            try {
                #region Lang
                // Language.xml has no default-copy step and no loaded flag, so it is read on every
                // call. A missing file throws and falls through to the catch below.
                LoadLanguage(XDocument.Load(string.Format("{0}/Xmls/Language.xml", App.Path)).Root.Element("Language"));
                #endregion
            } catch (Exception err) {
                App.Log.WriteDate(err.Message);
                App.Log.WriteLine(err.StackTrace);

                // On failure the language index falls back to 1, the value LoadLanguage uses for
                // Chinese.
                App.LS.Lang = 1;
            }
            try {
                if (!xmlloaded_configs) {
                    string filename = string.Format("{0}/Xmls/Configs.xml", App.Path);
                    string filename_default = string.Format("{0}/Xmls/Default/Configs.xml", App.Path);
                    if (!File.Exists(filename)) {
                        File.Copy(filename_default, filename);
                    }
                    XElement root = XDocument.Load(filename).Root;
                    XElement xe_commuicationuserinterface = root.Element("CommmuicationUserInterface");
                    XElement xe_portsparams = root.Element("PortsParams");
                    XElement xe_iapportsparams = root.Element("IapPortsParams");
                    XElement xe_iapdownloadparams = root.Element("IapDownloadParams");
                    XElement xe_downloadsuperior = root.Element("DownloadSuperior");
                    XElement xe_configs = root.Element("Config");
                    XElement xe_printer = root.Element("Printer");
                    XElement xe_documentprinter = root.Element("DocumentPrinter");
                    XElement xe_netparams = root.Element("NetParams");
                    XElement xe_netadvancedsettingparams = root.Element("NetAdvancedSettingParams");

                    // LoadConfig runs even when the Config element is absent, so the check flags
                    // it forces are applied in every case.
                    LoadConfig(xe_configs);

                    xmlloaded_configs = true;
                }
            } catch (Exception err) {
                xmlloaded_configs = false;

                App.Log.WriteDate(err.Message);
                App.Log.WriteLine(err.StackTrace);
            }
            try {
                // Devices.xml fills Device.List and the device series. The files read after it
                // name devices and resolve them with Device.Get, so this block must come first.
                if (!xmlloaded_device) {
                    string filename = string.Format("{0}/Xmls/Devices.xml", App.Path);
                    string filename_default = string.Format("{0}/Xmls/Default/Devices.xml", App.Path);
                    if (!File.Exists(filename)) {
                        File.Copy(filename_default, filename);
                    }

                    LoadDevices(XDocument.Load(filename).Root);

                    xmlloaded_device = true;
                }
            } catch (Exception err) {
                xmlloaded_device = false;

                App.Log.WriteDate(err.Message);
                App.Log.WriteLine(err.StackTrace);
            }
            try {
                // The order files have no loaded flag: they are re-read on each call and rebuild
                // their ordered lists from scratch.
                string filename = string.Format("{0}/Xmls/Devices_Order.xml", App.Path);
                string filename_default = string.Format("{0}/Xmls/Default/Devices_Order.xml", App.Path);
                if (!File.Exists(filename)) {
                    File.Copy(filename_default, filename);
                }

                LoadDevicesOrder(XDocument.Load(filename).Root);
            } catch (Exception err) {
                App.Log.WriteDate(err.Message);
                App.Log.WriteLine(err.StackTrace);
            }
            try {
                // Cpus.xml comes after Devices.xml because LoadCpus also gives every device in
                // Device.List a fallback CPU.
                if (!xmlloaded_cpu) {
                    string filename = string.Format("{0}/Xmls/Cpus.xml", App.Path);
                    string filename_default = string.Format("{0}/Xmls/Default/Cpus.xml", App.Path);
                    if (!File.Exists(filename)) {
                        File.Copy(filename_default, filename);
                    }

                    LoadCpus(XDocument.Load(filename).Root);

                    xmlloaded_cpu = true;
                }
            } catch (Exception err) {
                xmlloaded_cpu = false;

                App.Log.WriteDate(err.Message);
                App.Log.WriteLine(err.StackTrace);
            }
            try {
                // Interruption groups replace each listed device's interruption list, so
                // re-running this block is harmless for the devices it names.
                if (!xmlloaded_interuption) {
                    string filename = string.Format("{0}/Xmls/Interruptions.xml", App.Path);
                    string filename_default = string.Format("{0}/Xmls/Default/Interruptions.xml", App.Path);
                    if (!File.Exists(filename)) {
                        File.Copy(filename_default, filename);
                    }

                    LoadInterruptions(XDocument.Load(filename).Root);

                    xmlloaded_interuption = true;
                }
            } catch (Exception err) {
                xmlloaded_interuption = false;

                App.Log.WriteDate(err.Message);
                App.Log.WriteLine(err.StackTrace);
            }
            try {
                // Analog templates are attached to devices already loaded from Devices.xml.
                if (!xmlloaded_analog) {
                    string filename = string.Format("{0}/Xmls/Analogs.xml", App.Path);
                    string filename_default = string.Format("{0}/Xmls/Default/Analogs.xml", App.Path);
                    if (!File.Exists(filename)) {
                        File.Copy(filename_default, filename);
                    }

                    LoadAnalogs(XDocument.Load(filename).Root);

                    xmlloaded_analog = true;
                }
            } catch (Exception err) {
                xmlloaded_analog = false;

                App.Log.WriteDate(err.Message);
                App.Log.WriteLine(err.StackTrace);
            }
            try {
                // The TECAM abilities are loaded onto devices found by name.
                if (!xmlloaded_tecam) {
                    string filename = string.Format("{0}/Xmls/TECAM.xml", App.Path);
                    string filename_default = string.Format("{0}/Xmls/Default/TECAM.xml", App.Path);
                    if (!File.Exists(filename)) {
                        File.Copy(filename_default, filename);
                    }

                    LoadTECAM(XDocument.Load(filename).Root);

                    xmlloaded_tecam = true;
                }
            } catch (Exception err) {
                xmlloaded_tecam = false;

                App.Log.WriteDate(err.Message);
                App.Log.WriteLine(err.StackTrace);
            }
            try {
                // ModuleLimits.xml is parsed once, and the same root feeds two loaders: one reads
                // the Limit elements and the other reads the AllowPlugins elements.
                if (!xmlloaded_modulelimit) {
                    string filename = string.Format("{0}/Xmls/ModuleLimits.xml", App.Path);
                    string filename_default = string.Format("{0}/Xmls/Default/ModuleLimits.xml", App.Path);
                    if (!File.Exists(filename)) {
                        File.Copy(filename_default, filename);
                    }

                    XDocument doc = XDocument.Load(filename);
                    LoadModuleLimits(doc.Root);
                    LoadAllowPlugins(doc.Root);

                    xmlloaded_modulelimit = true;
                }
            } catch (Exception err) {
                xmlloaded_modulelimit = false;

                App.Log.WriteDate(err.Message);
                App.Log.WriteLine(err.StackTrace);
            }
            try {
                // ValueLimits.Add appends, so this flag also stops the same limits from being
                // added twice to a device.
                if (!xmlloaded_valuelimit) {
                    string filename = string.Format("{0}/Xmls/ValueLimits.xml", App.Path);
                    string filename_default = string.Format("{0}/Xmls/Default/ValueLimits.xml", App.Path);
                    if (!File.Exists(filename)) {
                        File.Copy(filename_default, filename);
                    }

                    LoadValueLimits(XDocument.Load(filename).Root);

                    xmlloaded_valuelimit = true;
                }
            } catch (Exception err) {
                xmlloaded_valuelimit = false;

                App.Log.WriteDate(err.Message);
                App.Log.WriteLine(err.StackTrace);
            }
            try {
                // Modules_Order.xml runs after Core.xml, whose Device entries set IsUsed on the
                // module types that this order list filters on.
                string filename = string.Format("{0}/Xmls/Modules_Order.xml", App.Path);
                string filename_default = string.Format("{0}/Xmls/Default/Modules_Order.xml", App.Path);
                if (!File.Exists(filename)) {
                    File.Copy(filename_default, filename);
                }

                LoadModulesOrder(XDocument.Load(filename).Root);
            } catch (Exception err) {
                App.Log.WriteDate(err.Message);
                App.Log.WriteLine(err.StackTrace);
            }
            try {
                // The plugin order is filtered by IsUsed after Core.xml has set plugin and module
                // flags.
                string filename = string.Format("{0}/Xmls/Plugins_Order.xml", App.Path);
                string filename_default = string.Format("{0}/Xmls/Default/Plugins_Order.xml", App.Path);
                if (!File.Exists(filename)) {
                    File.Copy(filename_default, filename);
                }

                LoadPluginsOrder(XDocument.Load(filename).Root);
            } catch (Exception err) {
                App.Log.WriteDate(err.Message);
                App.Log.WriteLine(err.StackTrace);
            }
        }

        //XML


        static void LoadLanguage(XElement xe) {
            // A start-info object on App overrides the XML. When it is present the file value is
            // never read, and a language outside the four listed returns with Lang unchanged.
            if (App.MitarixDrawStartInfo != null) {
                switch (App.MitarixDrawStartInfo.Language) {
                default: return;
                case MitarixDrawLanguage.English:
                    App.LS.Lang = 0;
                    return;
                case MitarixDrawLanguage.Chinese:
                    App.LS.Lang = 1;
                    return;
                case MitarixDrawLanguage.Russian:
                    App.LS.Lang = 2;
                    return;
                case MitarixDrawLanguage.Turkey:
                    App.LS.Lang = 3;
                    return;
                }
            }

            // Without start info, the element text picks the index: English 0, Chinese 1, Russian
            // 2, Turkey 3. A null element or any other text leaves Lang unchanged.
            string s = xe?.Value;
            switch (s) {
            case "English":
                App.LS.Lang = 0;
                break;
            case "Chinese":
                App.LS.Lang = 1;
                break;
            case "Russian":
                App.LS.Lang = 2;
                break;
            case "Turkey":
                App.LS.Lang = 3;
                break;
            }
        }

        /// <summary>
        /// Applies the ExpansionModules section of Core.xml to the existing entries of
        /// ExModUnitType.List; it never adds new types.
        /// </summary>
        static void LoadModules(XElement xe) {
            if (xe == null) return;
            // Child elements other than Device and InPlcDevice are skipped.
            foreach (XElement ae in xe.Elements()) {
                string func = ae.Name.LocalName;
                switch (func) {
                case "Device":
                    // Type must parse as an Enum_IExModUnitType name. Unknown types, and types
                    // with no entry in ExModUnitType.List, are skipped silently. IsUsed defaults
                    // to true when the attribute is absent.
                    string smodunit = ae.GetV("Type");
                    string name = ae.GetV("Name");
                    bool isused = ae.GetB("IsUsed", true);
                    Enum_IExModUnitType modtype;
                    if (Enum.TryParse(smodunit, out modtype)) {
                        var et = ExModUnitType.List.FirstOrDefault(_et => _et.E == modtype);
                        if (et != null) {
                            et.Name = name;
                            et.IsUsed = isused;
                        }
                    }
                    break;
                // InPlcDevice gives module types another name on given PLCs: each listed module
                // type gets one NameInDevices entry per listed PLC. Example: PLCs A and B with
                // module X named x2 add (A, x2) and (B, x2) to X.
                case "InPlcDevice":
                    XElement xe_plcs = ae.Element("PlcDevices");
                    XElement xe_mos = ae.Element("ModDevices");
                    List<string> plcs = new List<string>();
                    // Without a PlcDevices list, plcs stays empty and no names are added.
                    if (xe_plcs != null) {
                        plcs.AddRange(xe_plcs.Elements().Select(_xc => _xc.Value));
                    }
                    if (xe_mos != null) {
                        foreach (XElement _xc in xe_mos.Elements()) {
                            string stype = _xc.GetV("Type");
                            string iuname = _xc.GetV("Name");
                            Enum_IExModUnitType type;
                            if (Enum.TryParse(stype, out type)) {
                                var et = ExModUnitType.List.FirstOrDefault(_et => _et.E == type);
                                if (et != null) {
                                    foreach (var plc in plcs) {
                                        et.NameInDevices.Add(plc, iuname);
                                    }
                                }
                            }
                        }
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Each Limit element pairs a list of module types with a list of devices. Both child
        /// elements are required, otherwise the Limit element is skipped.
        /// </summary>
        static void LoadModuleLimits(XElement xe) {
            if (xe == null) return;
            foreach (var xe_lim in xe.Elements("Limit")) {
                var xe_mods = xe_lim.Element("Modules");
                var xe_devs = xe_lim.Element("Devices");
                if (xe_mods != null && xe_devs != null) {
                    List<IExModUnitType> modtypes = new List<IExModUnitType>();

                    #region 获得实例
                    // Module names that do not parse or are unknown are dropped, so the limitation
                    // may hold fewer types than listed, or none at all.
                    foreach (var _xc in xe_mods.Elements()) {
                        Enum_IExModUnitType modtype;
                        if (Enum.TryParse(_xc.Value, out modtype)) {
                            var et = ExModUnitType.List.FirstOrDefault(_et => _et.E == modtype);
                            if (et != null) {
                                modtypes.Add(et);
                            }
                        }
                    }
                    #endregion

                    #region 导入
                    // Each device gets a new DeviceModuleList. A device named in two Limit
                    // elements keeps only the later list, because the property is replaced and not
                    // merged.
                    foreach (var _xc in xe_devs.Elements()) {
                        Device dev = Device.Get(_xc.Value);
                        if (dev != null) {
                            DeviceModuleList tct = new DeviceModuleList(dev);
                            foreach (var modtype in modtypes) {
                                tct.ModuleTypes.Add(modtype);
                            }
                            dev.ModuleLimitation = tct;
                        }
                    }
                    #endregion
                }
            }
        }
        /// <summary>
        /// Turns each Values child into one limit per index and appends those limits to every
        /// listed device.
        /// </summary>
        static void LoadValueLimits(XElement xe) {
            if (xe == null) return;
            foreach (var xe_lim in xe.Elements("Limit")) {
                var xe_vals = xe_lim.Element("Values");
                var xe_devs = xe_lim.Element("Devices");
                if (xe_vals != null && xe_devs != null) {
                    List<IValLimit> vallims = new List<IValLimit>();
                    foreach (var xe_val in xe_vals.Elements()) {
                        ValBaseType valbastype = null;
                        int idx_start = 0;
                        int idx_count = 0;
                        string datatype = null;
                        // Attributes are read in any order. Start and Count default to 0, so a
                        // missing Count adds no limits.
                        foreach (var xa in xe_val.Attributes()) {
                            switch (xa.Name.LocalName) {
                            case "Base":
                                Enum_IValBaseType _valbastype;
                                // An unknown Base moves on to the next attribute and leaves
                                // valbastype null, so the whole Values child adds nothing.
                                if (!Enum.TryParse(xa.Value, out _valbastype)) continue;
                                valbastype = ValBaseType.Get(_valbastype);
                                break;
                            case "Start":
                                // int.TryParse writes 0 when it fails, so a bad Start or Count
                                // acts like 0.
                                int.TryParse(xa.Value, out idx_start);
                                break;
                            case "Count":
                                int.TryParse(xa.Value, out idx_count);
                                break;
                            case "DataType":
                                datatype = xa.Value;
                                break;
                            }
                        }
                        if (valbastype != null) {
                            // Only the ushort and short data types produce limits; any other
                            // DataType, or none, adds nothing.
                            if (datatype == "ushort") {
                                // The defaults span the full ushort range. A Minimum or Maximum
                                // that is present but does not parse becomes 0, because TryParse
                                // writes the default value when it fails.
                                ushort min = 0;
                                ushort max = 65535;
                                foreach (var xa in xe_val.Attributes()) {
                                    switch (xa.Name.LocalName) {
                                    case "Minimum":
                                        ushort.TryParse(xa.Value, out min);
                                        break;
                                    case "Maximum":
                                        ushort.TryParse(xa.Value, out max);
                                        break;
                                    }
                                }
                                // Example: Start 10 and Count 3 give limits at indices 10, 11 and
                                // 12, each with the same bounds.
                                for (int i = idx_start; i < idx_start + idx_count; i++) {
                                    ValLimit<ushort> vallim = new ValLimit<ushort>();
                                    vallim.Bas = valbastype;
                                    vallim.Idx = i;
                                    vallim.Minimum = min;
                                    vallim.Maximum = max;
                                    vallims.Add(vallim);
                                }
                            } else if (datatype == "short") {
                                // The full short range is the default. As above, a bound that does
                                // not parse becomes 0 rather than the default.
                                short min = -32768;
                                short max = 32767;
                                foreach (var xa in xe_val.Attributes()) {
                                    switch (xa.Name.LocalName) {
                                    case "Minimum":
                                        short.TryParse(xa.Value, out min);
                                        break;
                                    case "Maximum":
                                        short.TryParse(xa.Value, out max);
                                        break;
                                    }
                                }
                                for (int i = idx_start; i < idx_start + idx_count; i++) {
                                    ValLimit<short> vallim = new ValLimit<short>();
                                    vallim.Bas = valbastype;
                                    vallim.Idx = i;
                                    vallim.Minimum = min;
                                    vallim.Maximum = max;
                                    vallims.Add(vallim);
                                }
                            }
                        }
                    }
                    #region 导入
                    // The same limit objects are added to every listed device, and each further
                    // Limit element keeps appending.
                    foreach (var _xc in xe_devs.Elements()) {
                        Device dev = Device.Get(_xc.Value);
                        if (dev != null) {
                            foreach (var vallim in vallims) {
                                dev.ValueLimits.Add(vallim);
                            }
                        }
                    }
                    #endregion
                }
            }
        }
        /// <summary>
        /// Marks each listed device as accepting plugins, with a capacity of 2 unless Capacity
        /// gives another value. A Capacity that does not parse yields 0, because TryParse writes 0
        /// when it fails.
        /// </summary>
        static void LoadAllowPlugins(XElement xe) {
            if (xe == null) return;
            foreach (var xe_lim in xe.Elements("AllowPlugins")) {
                var xe_cap = xe_lim.Element("Capacity");
                var xe_devs = xe_lim.Element("Devices");
                int capacity = 2;
                if (xe_cap != null) {
                    int.TryParse(xe_cap.Value, out capacity);
                }
                foreach (var _xc in xe_devs.Elements()) {
                    Device dev = Device.Get(_xc.Value);
                    // Device names that Device.Get cannot resolve are skipped.
                    if (dev != null) {
                        dev.AllowPlugins = true;
                        dev.PluginCapacity = capacity;
                    }
                }
            }
        }
        /// <summary>
        /// Each child of Plugins names a module type that may serve as a plugin. IsUsed, which
        /// defaults to true, becomes CanAsPlugin, and Name becomes PluginName. Unknown types are
        /// skipped.
        /// </summary>
        static void LoadPlugins(XElement xe) {
            if (xe == null) return;
            foreach (XElement ae in xe.Elements()) {
                string smodunit = ae.GetV("Type");
                string name = ae.GetV("Name");
                bool isused = ae.GetB("IsUsed", true);
                Enum_IExModUnitType modtype;
                if (Enum.TryParse(smodunit, out modtype)) {
                    var et = ExModUnitType.List.FirstOrDefault(_et => _et.E == modtype);
                    if (et != null) {
                        et.CanAsPlugin = isused;
                        et.PluginName = name;
                    }
                }
            }
        }


        /// <summary>
        /// Replaces the core's recent-file list with one DatedFile per File element, without
        /// checking that the files exist.
        /// </summary>
        static void LoadRecents(XElement xe) {
            if (xe == null) return;
            var core = App.MC;

            core.Recents.Clear();
            foreach (XElement ae in xe.Elements("File")) {
                DatedFile file = new DatedFile();
                file.Load(ae);
                core.Recents.Add(file);
            }
        }
        /// <summary>
        /// Works like LoadRecents but keeps only entries whose file name is set and exists on disk.
        /// </summary>
        static void LoadBackups(XElement xe) {
            if (xe == null) return;
            var core = App.MC;

            core.Backups.Clear();
            foreach (XElement ae in xe.Elements("File")) {
                DatedFile file = new DatedFile();
                file.Load(ae);
                if (!string.IsNullOrEmpty(file.Filename) && File.Exists(file.Filename)) {
                    core.Backups.Add(file);
                }
            }
        }
        /// <summary>
        /// Hands the Compile section of Core.xml to the core's compile settings object.
        /// </summary>
        static void LoadCompile(XElement xe) {
            if (xe == null) return;
            var core = App.MC;
            core.Cpl.Load(xe);
        }
        /// <summary>
        /// Loads the general settings when the section exists, then forces the coil, timer and
        /// counter check flags on, whatever the file said.
        /// </summary>
        static void LoadConfig(XElement xe) {
            if (xe != null)
                App.MC.GS.Load(xe);
            var core = App.MC;


            core.GS.IsCheckCoil = true;
            core.GS.IsCheckTimer = true;
            core.GS.IsCheckCounter = true;
        }
        /// <summary>
        /// Each child of the root is a series group chosen by its Name attribute, and each of its
        /// children becomes a Device. Devices in use go into Device.List and their series. Devices
        /// not in use go only into the matching UU_ series.
        /// </summary>
        static void LoadDevices(XElement xe) {
            foreach (XElement ae in xe.Elements()) {
                string fullname = ae.GetV("Name");
                DeviceSeries series = null;
                DeviceSeries usedseries = null;

                // A Name that is not in this list leaves both series null: devices in use still
                // join Device.List but join no series.
                switch (fullname) {
                case "PLC":
                    series = DeviceSeries.PLC_Base_STM32;
                    usedseries = DeviceSeries.UU_PLC_Base_STM32;
                    break;
                case "PLC_MultiPulse":
                    series = DeviceSeries.PLC_MultiPulse_STM32;
                    usedseries = DeviceSeries.UU_PLC_MultiPulse_STM32;
                    break;
                case "PLC_Mini":
                    series = DeviceSeries.PLC_Mini_STM32;
                    usedseries = DeviceSeries.UU_PLC_Mini_STM32;
                    break;
                case "PLC_Bus":
                    series = DeviceSeries.PLC_Bus;
                    usedseries = DeviceSeries.UU_PLC_Bus;
                    break;
                case "PLC_HPM":
                    series = DeviceSeries.PLC_HPM;
                    usedseries = DeviceSeries.UU_PLC_HPM;
                    break;
                case "AIO":
                    series = DeviceSeries.AIO;
                    usedseries = DeviceSeries.UU_AIO;
                    break;
                case "AIO_GT":
                    series = DeviceSeries.AIO_GT;
                    usedseries = DeviceSeries.UU_AIO_GT;
                    break;
                case "MC":
                    series = DeviceSeries.MC;
                    usedseries = DeviceSeries.UU_MC;
                    break;
                }

                foreach (XElement _xc in ae.Elements()) {
                    // The device is built with the in-use series. If it turns out not to be used,
                    // its Series is switched to the UU_ series below.
                    Device dev = new Device(null, _xc, series);
                    DeviceSeries devseries = series;
                    if (dev.IsUsed) {
                        Device.List.Add(dev);

                        dev.Series = series;
                        // Children of a device in use join Device.List with the parent's series
                        // but are not added to any series' device list.
                        foreach (var child in dev.Children) {
                            child.Series = series;
                            Device.List.Add(child);
                        }
                    } else {
                        devseries = usedseries;
                        dev.Series = usedseries;
                    }

                    if (devseries != null) {
                        devseries.Devices.Add(dev);

                        // Series whose enum value has the PLC bit also feed the combined
                        // DeviceSeries.PLC list, but only with devices in use.
                        if ((devseries.E & Enum_DeviceSeries.PLC) != 0 && dev.IsUsed) {
                            DeviceSeries.PLC.Devices.Add(dev);
                        }
                    }
                }

                // Every series is re-sorted after each group, so each sort also sees the devices
                // from groups read earlier.
                foreach (DeviceSeries device_serie in DeviceSeries.List) {
                    device_serie.SortDevices();
                }
            }
        }
        /// <summary>
        /// Builds Device.OrderedList from the Device elements in file order. Names that Device.Get
        /// cannot resolve and devices not in use are dropped; then IsOrdered is set and every
        /// series is re-sorted. Example: names A, Z, B with Z unknown give [A, B].
        /// </summary>
        static void LoadDevicesOrder(XElement xe) {
            List<string> idxs = xe.Elements("Device").Select(_xc => _xc.Value).ToList();

            Device.IsOrdered = true;
            Device.OrderedList.Clear();
            Device.OrderedList.AddRange(
                idxs.Select(name => Device.Get(name))
                    .Where(dev => dev != null && dev.IsUsed)
            );

            foreach (DeviceSeries device_serie in DeviceSeries.List) {
                device_serie.SortDevices();
            }
        }
        /// <summary>
        /// Follows the same pattern for module types: the list is rebuilt in file order from
        /// ExModUnitType.Get and keeps only known types that are in use. Core.xml's Device entries
        /// may have switched some of them off.
        /// </summary>
        static void LoadModulesOrder(XElement xe) {
            List<string> idxs = xe.Elements("Module").Select(_xc => _xc.Value).ToList();

            ExModUnit.IsOrdered = true;
            ExModUnit.OrderedTypes.Clear();
            ExModUnit.OrderedTypes.AddRange(
                idxs.Select(name => ExModUnitType.Get(name))
                    .Where(mod => mod != null && mod.IsUsed)
            );
        }
        /// <summary>
        /// Rebuilds the plugin order from GetPluginType lookups, keeping known types that are in
        /// use, and calls Invalidate_G_Types_Plugins only after the new list is in place.
        /// </summary>
        static void LoadPluginsOrder(XElement xe) {
            List<string> idxs = xe.Elements("Plugin").Select(_xc => _xc.Value).ToList();

            ExModUnit.IsPluginOrdered = true;
            ExModUnit.OrderedPluginTypes.Clear();
            ExModUnit.OrderedPluginTypes.AddRange(
                idxs.Select(name => ExModUnitType.GetPluginType(name))
                    .Where(mod => mod != null && mod.IsUsed)
            );

            ExModUnit.Invalidate_G_Types_Plugins();
        }
        /// <summary>
        /// Creates one DeviceCpu per Cpu element and assigns it to each listed device. A device
        /// listed under two CPUs keeps the later one.
        /// </summary>
        static void LoadCpus(XElement xe) {
            foreach (XElement ae in xe.Elements("Cpu")) {
                DeviceCpu cpu = new DeviceCpu(ae);
                DeviceCpu.List.Add(cpu);
                XElement xe_devices = ae.Element("Devices");
                if (xe_devices != null) {
                    foreach (XElement _xc in xe_devices.Elements("Device")) {
                        Device dev = Device.Get(_xc.Value);
                        if (dev != null) {
                            dev.Cpu = cpu;
                        }
                    }
                }
            }

            // Any device in Device.List that still has no CPU gets the first CPU read, and a log
            // line is written. If no Cpu element was read, the device's CPU stays null.
            foreach (var dev in Device.List) {
                if (dev.Cpu == null) {
                    App.Log.WriteDate("{0}没有指定Cpu。现已指定默认Cpu。", dev.Name);
                    dev.Cpu = DeviceCpu.List.FirstOrDefault();
                }
            }
        }
        /// <summary>
        /// Each child group builds a list of interruptions and gives it to every listed device,
        /// replacing that device's earlier list. All devices in a group share the same
        /// DeviceInterruption objects, and a device named in two groups ends with the later group's
        /// list.
        /// </summary>
        static void LoadInterruptions(XElement xe) {
            foreach (XElement ae in xe.Elements()) {
                XElement xe_devices = ae.Element("Devices");
                List<DeviceInterruption> ints = new List<DeviceInterruption>();
                foreach (XElement _xc in ae.Elements("Interruption")) {
                    DeviceInterruption dv_int = new DeviceInterruption(_xc);
                    ints.Add(dv_int);
                }

                if (xe_devices != null) {
                    foreach (XElement _xe in xe_devices.Elements("Device")) {
                        Device dev = Device.Get(_xe.Value);

                        if (dev != null) {
                            dev.Interruptions.Clear();
                            foreach (DeviceInterruption dv_int in ints) {
                                dev.Interruptions.Add(dv_int);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs two passes over the root. The first pass creates analog channel templates on
        /// devices, and the second sets digit-editable flags on them, so the flags reach the
        /// channels whatever the element order in the file.
        /// </summary>
        static void LoadAnalogs(XElement xe) {
            foreach (XElement ae in xe.Elements()) {
                switch (ae.Name.LocalName) {
                case "AnalogInputs":
                    foreach (XElement _xc in ae.Elements("AnalogInputList")) {
                        XElement xe_devices = _xc.Element("Devices");
                        XElement xe_modes = _xc.Element("List");
                        XElement xe_samples = _xc.Element("Samples");

                        // tabin, built with index -1, only collects the modes and samples. Each
                        // channel gets its own template, which takes them over.
                        AnaInTemplate tabin = new AnaInTemplate(-1);
                        if (xe_modes != null) {
                            foreach (var xemode in xe_modes.Elements()) {
                                AnaInMode anaInMode = new AnaInMode(xemode);
                                tabin.Modes.Add(anaInMode);
                            }
                        }

                        if (xe_samples != null) {
                            foreach (var xemode in xe_samples.Elements()) {
                                AnaInSample ain_sample = new AnaInSample(xemode);
                                tabin.Samples.Add(ain_sample);
                            }
                        }

                        if (xe_devices != null) {
                            foreach (XElement xedevice in xe_devices.Elements()) {
                                Device dev = Device.Get(xedevice.Value);
                                if (dev != null) {
                                    int istart = xedevice.GetI("Start", 0);
                                    // Count defaults to filling up to channel 11: Start 4 with no
                                    // Count gives channels 4 to 11, which is 12 - 4 = 8 channels.
                                    int icount = xedevice.GetI("Count", 12 - istart);
                                    for (int i = istart; i < istart + icount; i++) {
                                        AnaInTemplate tabtmp = new AnaInTemplate(i);

                                        // The channel list is padded with nulls until index i
                                        // exists. For example, a device with 2 entries and Start 5
                                        // gets nulls at 2 to 4 before channel 5 is set.
                                        while (dev.AnaIns.Count() <= i) {
                                            dev.AnaIns.Add(null);
                                        }
                                        // An earlier template at the same index is replaced, so a
                                        // later AnalogInputList that names the device wins for
                                        // those channels.
                                        dev.AnaIns[i] = tabtmp;
                                        tabtmp.Modes.Clear();
                                        tabtmp.Samples.Clear();
                                        // The mode and sample objects themselves are shared by
                                        // every channel and device of this list; only the template
                                        // is new.
                                        foreach (AnaInMode mode in tabin.Modes) {
                                            tabtmp.Modes.Add(mode);
                                        }
                                        foreach (AnaInSample sample in tabin.Samples) {
                                            tabtmp.Samples.Add(sample);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case "AnalogOutputs":
                    foreach (XElement _xc in ae.Elements("AnalogOutputList")) {
                        XElement xe_devices = _xc.Element("Devices");
                        XElement xe_list = _xc.Element("List");

                        AnaOutTemplate tabin = new AnaOutTemplate(-1);
                        if (xe_list != null) {
                            foreach (var xemode in xe_list.Elements()) {
                                AnaOutMode mode = new AnaOutMode(xemode);
                                tabin.Modes.Add(mode);
                            }
                        }

                        if (xe_devices != null) {
                            foreach (XElement xedevice in xe_devices.Elements()) {
                                Device dev = Device.Get(xedevice.Value);
                                if (dev != null) {
                                    int istart = xedevice.GetI("Start", 0);
                                    // Output channels default to stopping below 4: Start 1 with no
                                    // Count gives channels 1 to 3.
                                    int icount = xedevice.GetI("Count", 4 - istart);
                                    for (int i = istart; i < istart + icount; i++) {
                                        AnaOutTemplate tabtmp = new AnaOutTemplate(i);

                                        while (dev.AnaOuts.Count() <= i) {
                                            dev.AnaOuts.Add(null);
                                        }
                                        dev.AnaOuts[i] = tabtmp;
                                        tabtmp.Modes.Clear();
                                        foreach (AnaOutMode mode in tabin.Modes) {
                                            tabtmp.Modes.Add(mode);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                }
            }

            // The second pass only touches templates created above and never adds channels.
            foreach (XElement ae in xe.Elements()) {
                switch (ae.Name.LocalName) {
                case "AnalogInputDigitalEditables":
                    foreach (XElement _xc in ae.Elements()) {
                        XElement xe_devices = _xc.Element("Devices");
                        bool isEditable = false;
                        int? startModeIndex = null, countMode = null;
                        // Only an element named Enable turns editing on; Disable or any other name
                        // sets false.
                        switch (_xc.Name.LocalName) {
                        case "Enable":
                            isEditable = true;
                            break;
                        case "Disable":
                            isEditable = false;
                            break;
                        }
                        // int.Parse throws on bad text. The catch moves on to the next attribute
                        // and leaves that value null.
                        foreach (var xeAttribute in _xc.Attributes()) {
                            switch (xeAttribute.Name.LocalName) {
                            case "ModeStart":
                                try {
                                    startModeIndex = int.Parse(xeAttribute.Value);
                                } catch (Exception) {
                                    continue;
                                }
                                break;
                            case "ModeCount":
                                try {
                                    countMode = int.Parse(xeAttribute.Value);
                                } catch (Exception) {
                                    continue;
                                }
                                break;
                            }
                        }
                        if (xe_devices != null) {
                            foreach (XElement xedevice in xe_devices.Elements()) {
                                Device dev = Device.Get(xedevice.Value);
                                if (dev != null) {
                                    int istart = xedevice.GetI("Start", 0);
                                    // The default count matches the analog input layout and
                                    // reaches up to channel 11.
                                    int icount = xedevice.GetI("Count", 12 - istart);
                                    for (int i = istart; i < istart + icount; i++) {
                                        // Negative indices are skipped, and the loop stops at the
                                        // end of the device's list, so ranges past the existing
                                        // channels are cut short. Null padding entries fail the
                                        // type test and are left alone.
                                        if (i < 0) continue;
                                        if (i >= dev.AnaIns.Count) break;
                                        if (dev.AnaIns[i] is AnaInTemplate tabin) {
                                            // With both ModeStart and ModeCount present, the flag
                                            // is set per mode; otherwise the whole channel gets
                                            // it.
                                            if (startModeIndex != null && countMode != null) {
                                                for (
                                                    int j = startModeIndex.Value;
                                                    j < startModeIndex.Value + countMode.Value;
                                                    j++) {
                                                    // Example: ModeStart 2 and ModeCount 3 on an empty
                                                    // list pad entries 0 to 4 with true, then set
                                                    // entries 2, 3 and 4 to the element's value.
                                                    while (tabin.DigitEditableOfModes.Count <= j) {
                                                        tabin.DigitEditableOfModes.Add(true);
                                                    }
                                                    tabin.DigitEditableOfModes[j] = isEditable;
                                                }
                                            } else {
                                                tabin.DigitEditable = isEditable;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                // The same rules as for inputs, applied to AnaOuts.
                case "AnalogOutputDigitalEditables":
                    foreach (XElement _xc in ae.Elements()) {
                        XElement xe_devices = _xc.Element("Devices");
                        bool isEditable = false;
                        int? startModeIndex = null, countMode = null;
                        switch (_xc.Name.LocalName) {
                        case "Enable":
                            isEditable = true;
                            break;
                        case "Disable":
                            isEditable = false;
                            break;
                        }
                        foreach (var xeAttribute in _xc.Attributes()) {
                            switch (xeAttribute.Name.LocalName) {
                            case "ModeStart":
                                try {
                                    startModeIndex = int.Parse(xeAttribute.Value);
                                } catch (Exception) {
                                    continue;
                                }
                                break;
                            case "ModeCount":
                                try {
                                    countMode = int.Parse(xeAttribute.Value);
                                } catch (Exception) {
                                    continue;
                                }
                                break;
                            }
                        }
                        if (xe_devices != null) {
                            foreach (XElement xedevice in xe_devices.Elements()) {
                                Device dev = Device.Get(xedevice.Value);
                                if (dev != null) {
                                    int istart = xedevice.GetI("Start", 0);
                                    // The default count here also reaches channel 11, while
                                    // outputs are created only up to channel 3 by default. The
                                    // bound check below stops at the end of the list.
                                    int icount = xedevice.GetI("Count", 12 - istart);
                                    for (int i = istart; i < istart + icount; i++) {
                                        if (i < 0) continue;
                                        if (i >= dev.AnaOuts.Count) break;
                                        if (dev.AnaOuts[i] is AnaOutTemplate tabin) {
                                            if (startModeIndex != null && countMode != null) {
                                                for (
                                                    int j = startModeIndex.Value;
                                                    j < startModeIndex.Value + countMode.Value;
                                                    j++) {
                                                    while (tabin.DigitEditableOfModes.Count <= j) {
                                                        tabin.DigitEditableOfModes.Add(true);
                                                    }
                                                    tabin.DigitEditableOfModes[j] = isEditable;
                                                }
                                            } else {
                                                tabin.DigitEditable = isEditable;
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
        /// <summary>
        /// Each group builds one DeviceTECAMAbility from its XPosIndex range and its fixed signal
        /// list, then calls Load with it on the ability of every listed device.
        /// </summary>
        static void LoadTECAM(XElement xe) {
            foreach (XElement ae in xe.Elements()) {
                XElement xe_devices = ae.Element("Devices");
                XElement xe_tecam_xposindex = ae.Element("TECAM_XPosIndex");
                XElement xe_tecam_fixsignallist = ae.Element("TECAM_FixSignalList");

                DeviceTECAMAbility ability = new DeviceTECAMAbility();
                // The From and To attributes set the two XPosIndex bounds.
                ability.XPosIndex_CV0 = xe_tecam_xposindex.GetI("From");
                ability.XPosIndex_CV1 = xe_tecam_xposindex.GetI("To");
                ability.FixSignalList.Clear();
                // The signal list is cleared first, then filled with the element texts in file
                // order.
                foreach (var _xc in xe_tecam_fixsignallist.Elements()) {
                    ability.FixSignalList.Add(_xc.Value);
                }

                foreach (var _xe in xe_devices.Elements()) {
                    Device dev = Device.Get(_xe.Value);
                    if (dev != null) {
                        dev.TECAMAbility.Load(ability);
                    }
                }
            }
        }

        /// <summary>
        /// Chosen by Main's argument parsing; CheckJson is used unless -G is given.
        /// </summary>
        private enum Options {
            CheckJson,
            GenerateJsonSet,
        }
    }
}
