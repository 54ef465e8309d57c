/*
 * Runs a console simulation of a program file: Main calls Init, then ParseArgs, then passes the
 * one positional argument to MC.Simulation. Init sets the static members of App, fills OptionTypes
 * and calls LoadXmls. LoadXmls copies any XML under App.Path/Xmls that is missing from
 * Xmls/Default, then hands each file to a Load method that writes into static registries such as
 * ExModUnitType.List, Device.List and DeviceCpu.List. Devices.xml has to load before the files
 * that name devices, since those look devices up with Device.Get. Each section catches and logs
 * its own exceptions to App.Log, so one bad file does not stop the rest.
 */
using Draverio.Common;
using Draverio.Common.Commands;
using Draverio.Common.Files;
using Draverio.Common.Langs;
using Draverio.Common.Params;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.Core.Compile;
using Draverio.Core.DirectlyAsse;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.Elfs;
using Draverio.Core.Params;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.Values;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using LLMCompiler;

namespace LLMSimulator
{
    /// <summary>
    /// Everything here is static. Init has to run first: Usage and ParseArgs read OptionTypes,
    /// which Init fills, and the loaders called from LoadXmls use App.Log, App.LS and App.MC, which
    /// Init sets before calling it.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// 标准文件输出流
        /// </summary>
        public static TextWriter STDOUT_writer = null;
        /// <summary>
        /// 错误文件输出流
        /// </summary>
        public static TextWriter STDERR_writer = null;
        /// <summary>
        /// 主核心 (no initializer: the static constructor then leaves these WPF-typed fields alone,
        /// so the option parsing can run without WPF)
        /// </summary>
        public static VirtualMainCore MC;
        /// <summary>
        /// Init assigns this field and App.MW the same new object in one statement, right after MC
        /// and App.MC; the XML loaders that reach App.MC depend on that assignment coming first.
        /// </summary>
        public static VirtualMainWindow MW;

        /// <summary>
        /// 载入完毕核心xml？
        /// </summary>
        private static bool xmlloaded_core = false;
        /// <summary>
        /// 载入完毕语言xml？
        /// </summary>
        private static bool xmlloaded_lang = false;
        /// <summary>
        /// 载入完毕最近打开文件？
        /// </summary>
        private static bool xmlloaded_files = false;
        /// <summary>
        /// 载入完毕配置文件？
        /// </summary>
        private static bool xmlloaded_configs = false;
        /// <summary>
        /// 载入完毕设备xml？
        /// </summary>
        private static bool xmlloaded_device = false;
        /// <summary>
        /// 载入完毕中央处理器xml
        /// </summary>
        private static bool xmlloaded_cpu = false;
        /// <summary>
        /// 载入完毕中断xml
        /// </summary>
        private static bool xmlloaded_interuption = false;
        /// <summary>
        /// 载入完毕模拟量xml？
        /// </summary>
        private static bool xmlloaded_analog = false;
        /// <summary>
        /// 载入完毕TECAM xml？
        /// </summary>
        private static bool xmlloaded_tecam = false;
        /// <summary>
        /// 载入完毕模块限制xml？
        /// </summary>
        private static bool xmlloaded_modulelimit = false;
        /// <summary>
        /// 载入完毕值限制xml
        /// </summary>
        private static bool xmlloaded_valuelimit = false;

        /// <summary>
        /// 所有选项类型
        /// </summary>
        public static readonly List<OptionType> OptionTypes = new List<OptionType>();
        /// <summary>
        /// 命令行给出的选项
        /// </summary>
        public static readonly List<Option> Options = new List<Option>();

        /// <summary>
        /// 程序的入口点，这个是控制台程序。
        /// </summary>
        /// <param name="args">命令行参数</param>
        [STAThread]
        static void Main(string[] args)
        {
            // Set before Init runs, so it is already in place when Init creates its first objects.
            ExModUnit.Image_Prohibited = true;
            STDOUT_writer = Console.Out;
            STDERR_writer = Console.Error;
            // Any exception from Init, ParseArgs or the simulation ends in the catch below, which
            // prints only the message, so the process returns normally with no stack trace shown.
            try
            {
                // Init runs even for -help, because Usage lists OptionTypes, which Init fills; a
                // failure inside Init, such as a missing embedded language resource, stops the run
                // here.
                Init();

                // Help is shown only when -help is the sole argument and matches exactly, with
                // case-sensitive comparison.
                if (args.Length == 1 && args[0] == "-help")
                {
                    Usage();
                    return;
                }

                // ParseArgs may also throw, when a second positional argument is given; arguments
                // consumed as option values never count as the program file.
                string fname = ParseArgs(args);

                // An argument list holding only options, such as -i file.json, leaves fname null
                // and ends here, because the value an option takes is stored in its Args and not
                // returned.
                if (String.IsNullOrEmpty(fname))
                {
                    throw new Exception("未指定程序文件(*.json)。");
                }

                // Only the file name is passed; the parsed options stay in the static Options
                // list.
                MC.Simulation(fname);
            }
            catch (Exception ex)
            {
                Console.WriteLine("错误：{0}", ex.Message);
            }
        }

        /// <summary>
        /// Builds the shared state in a fixed order: App.MC and App.MW first, then the option
        /// table, then App.Log and App.LS, which LoadXmls needs (its catches log through App.Log
        /// and LoadLanguage sets App.LS.Lang), then the XML data, then the compile setup and the
        /// embedded error-text resource.
        /// </summary>
        static void Init()
        {
            App.MC = MC = new VirtualMainCore();
            App.MW = MW = new VirtualMainWindow();
            // Every project made from here on gets its motion-control part (024).
            Draverio.Core.Project.MCCreator = pro => new Draverio.Core.MotionControls.ProjectMC(pro);

            CreateOptionTypes();

            // App.Log has to exist before LoadXmls, since every catch there writes to it.
            App.Log = new LogSystem();
            // App.LS likewise comes before LoadXmls: the language section sets App.LS.Lang, both
            // on success and as the fallback to 1 in its catch.
            App.LS = new LangSystem(true);
            App.FS = new FontSystem();
            App.RS = new ColorSystem();
            App.CS = new CommandSystem();
            App.DAS = new DASystem();
            App.DADS = new DADSystem();
            // Returns normally even when files are missing or malformed; failures show only in the
            // log and in the xmlloaded_ flags.
            LoadXmls(true);
            // The compile setup follows LoadXmls, so LoadCompile, which ran inside it, has already
            // passed the Compile element of Core.xml to App.MC.Cpl.
            CompileSystem.ElfReader = new ElfReader();
            CompileSystem.CopyDownloadFasterDirectory();
            CompileSystem.CreateDownloadFasterDirectoryWatcher();
            // The resource is looked up by its full manifest name in the assembly that defines
            // App.LS's type. If it is absent, GetManifestResourceStream returns null, the
            // StreamReader constructor throws, and Main reports the error.
            using (StreamReader sr = new StreamReader(Assembly.GetAssembly(App.LS.GetType()).GetManifestResourceStream("Draverio.Common.Properties.langs_error.txt")))
            {
                App.LS.Load(sr.ReadToEnd());
            }
            // Runs last, once both the language index from the XML and the embedded texts are in
            // App.LS.
            App.LS.Home();
        }

        /// <summary>
        /// One OptionType per member of Enum_OptionType, with its description and arguments.
        /// </summary>
        public static void CreateOptionTypes()
        {
            // Enum.GetValues returns the members sorted by their underlying values, and that is
            // the order in which Usage prints them and ParseArgs tries them.
            foreach (Enum_OptionType et in Enum.GetValues(typeof(Enum_OptionType)))
            {
                // The OptionType is added to the list before the switch fills it, so a member with
                // no case below stays in the list without Desc, ArgsCount or ArgsDesc being set
                // here.
                OptionType oType = new OptionType();
                oType.E = et;
                OptionTypes.Add(oType);
                switch (et)
                {
                    case Enum_OptionType.i:
                        oType.Desc = "设置X输入的文件(*.json)";
                        // ArgsCount tells ParseArgs how many of the following command-line
                        // arguments to attach to this option.
                        oType.ArgsCount = 1;
                        oType.ArgsDesc = new List<String> { "输入文件路径" };
                        break;

                    case Enum_OptionType.o:
                        oType.Desc = "报告所有变量结果的文件(*.json)";
                        oType.ArgsCount = 1;
                        oType.ArgsDesc = new List<String> { "输出文件路径" };
                        break;

                    case Enum_OptionType.EndTime:
                        oType.Desc = "设置仿真结束时间，如果不设置，默认在2秒后结束仿真，并打印结果报告。";
                        oType.ArgsCount = 1;
                        oType.ArgsDesc = new List<String> { "结束时间(毫秒)" };
                        break;

                    case Enum_OptionType.SnapSpan:
                        oType.Desc = "设置中间快照间隔，每次快照会将此时间的所有变量结果打印到结果报告。";
                        oType.ArgsCount = 1;
                        oType.ArgsDesc = new List<String> { "间隔时间(毫秒)" };
                        break;

                    case Enum_OptionType.SnapTotal:
                        oType.Desc = "设置中间快照总次数。如果没有设置快照间隔(SnapSpan)，会在仿真开始到结束这段时间均匀采样此次数。否则，也会依照快照间隔进行采样，但是不会超过此次数。";
                        oType.ArgsCount = 1;
                        oType.ArgsDesc = new List<String> { "总次数" };
                        break;

                    case Enum_OptionType.Show:
                        oType.Desc = "设置一类变量（例如D,M,T,C）的是否要打印到结果报告。默认只开启Y输出的打印。";
                        oType.ArgsCount = 1;
                        oType.ArgsDesc = new List<String> { "变量类型" };
                        break;

                    case Enum_OptionType.ShowAll:
                        oType.Desc = "将所有程序里出现过的变量，打印到结果报告。";
                        // With ArgsCount 0, ParseArgs never attaches a following argument to this
                        // option, so the next plain argument is treated as the program file.
                        oType.ArgsCount = 0;
                        oType.ArgsDesc = new List<String> {  };
                        break;

                }
            }
        }

        /// <summary>
        /// Collects the options of the command line into Options and returns the program file
        /// (null when none is given). Needs OptionTypes, which CreateOptionTypes fills.
        /// </summary>
        public static string ParseArgs(string[] args)
        {
            // fname holds the first plain argument; opt is the last option seen that may still be
            // waiting for values.
            string fname = null;
            Option opt = null;
            foreach (string arg in args)
            {
                // Empty strings are skipped entirely, so they neither fill an option's value nor
                // count as the program file.
                if (String.IsNullOrEmpty(arg))
                {
                    continue;
                }
                // While the current option still lacks values, the next argument is taken as a
                // value whatever it looks like, so -EndTime -5 gives EndTime the value -5 instead
                // of starting a new option.
                if (opt != null && opt.Args.Count < opt.Type.ArgsCount)
                {
                    opt.Args.Add(arg) ;
                    continue;
                }
                else if (opt != null && opt.Args.Count >= opt.Type.ArgsCount)
                {
                    // Once the option is full it is released, and this argument is then examined
                    // as an option or a file.
                    opt = null;
                }

                if (arg.StartsWith("-"))
                {
                    // Each option type whose dash-prefixed name begins the argument, compared
                    // ignoring case under the current culture, adds an Option; an argument
                    // starting with a dash that matches no type is dropped without notice.
                    foreach (OptionType oType in OptionTypes)
                    {
                        string type_str = "-" + oType.E.ToString();
                        if (arg.StartsWith(type_str, StringComparison.CurrentCultureIgnoreCase))
                        {
                            opt = new Option();
                            opt.Type = oType;
                            Options.Add(opt);
                            // A value may be attached to the option name: for -EndTime5000,
                            // type_str is -EndTime (8 characters), the argument has 12, and the
                            // remaining 5000 becomes the first value.
                            if (oType.ArgsCount > 0 && arg.Length > type_str.Length)
                            {
                                string argstr = arg.Substring(type_str.Length);
                                // A tail made only of whitespace gives an empty Args list, so the
                                // option then takes its value from the next argument.
                                if(String.IsNullOrWhiteSpace(argstr))
                                {
                                    opt.Args = new List<string>();
                                }
                                else
                                {
                                    opt.Args = new List<string> { argstr };
                                }
                            }
                            else
                            {
                                // Options given bare, or taking no values, start with an empty
                                // list; any text after the name of a zero-argument option is
                                // discarded.
                                opt.Args = new List<string>();
                            }
                        }
                    }
                }
                else
                {
                    // Only one plain argument is accepted as the program file; a second one raises
                    // an exception naming both.
                    if(String.IsNullOrEmpty(fname))
                    {
                        fname = arg;
                    }
                    else
                    {
                        throw new Exception(string.Format("已经指定程序文件\"{0}\"了，无需再指定\"{1}\"。",fname,arg));
                    }
                }
            }
            // An option left short of values at the end keeps the values it has. Options is only
            // appended to, so a second call adds to the first call's entries.
            return fname;
        }

        /// <summary>
        /// 输出用法
        /// </summary>
        static void Usage()
        {
            Console.WriteLine("Usage : ");
            Console.WriteLine("\tLLMSimulator \"程序文件.json\" [Options]");
            Console.WriteLine("Options : ");
            // Each entry is printed with a dash and its name, then its argument descriptions, then
            // its description after two tabs; ArgsDesc is iterated directly, so every entry needs
            // it set.
            foreach (OptionType oType in OptionTypes)
            {
                Console.Write("-{0}", oType.E);
                foreach (string strArg in oType.ArgsDesc)
                {
                    Console.Write(" {0}", strArg);
                }
                Console.Write("\t\t");
                Console.WriteLine(oType.Desc);
            }
        }

        /// <summary>
        /// 读取文件数据
        /// </summary>
        static void LoadXmls(bool backwork, bool unloaded_reloading = false)
        {
            // Seeds Xmls from Xmls/Default: any default file with no file of the same name in Xmls
            // is copied there, and existing copies are never overwritten, so edits to them
            // persist. A missing Default folder makes GetFiles throw, which is logged, and the
            // sections below still run.
            try
            {
                String xmldir = string.Format("{0}/Xmls", App.Path);
                foreach (String fname in Directory.GetFiles(string.Format("{0}/Xmls/Default", App.Path)))
                {
                    String nm_temp = Path.GetFileName(fname); ////获取xml修订备份文件的名字
                    String fn_temp = string.Format("{0}/{1}", xmldir, nm_temp);
                    if (!File.Exists(fn_temp))
                    {
                        File.Copy(fname, fn_temp);
                    }
                }
            }
            catch (Exception ex)
            {
                App.Log.WriteDate(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
            try
            {
                // Core.xml feeds three loaders in turn, and the flag is set only if all three
                // finish. A missing Core.xml is first copied from Default, and File.Copy throws
                // into the catch if that default is missing too.
                if (!xmlloaded_core)
                {
                    String coreurl = string.Format("{0}/Xmls/Core.xml", App.Path);
                    String coredefaulturl = string.Format("{0}/Xmls/Default/Core.xml", App.Path);
                    if (!File.Exists(coreurl))
                    {
                        File.Copy(coredefaulturl, coreurl);
                    }
                    XElement xcore = XDocument.Load(coreurl).Root;
                    XElement xmodules = xcore.Element("ExpansionModules");
                    XElement xplugins = xcore.Element("Plugins");
                    XElement xcompile = xcore.Element("Compile");
                    // LoadModules and LoadPlugins configure entries already in ExModUnitType.List;
                    // the module-limit and order sections later look those same entries up.
                    LoadModules(xmodules);
                    LoadPlugins(xplugins);
                    LoadCompile(xcompile);
                    xmlloaded_core = true;
                }
            }
            catch (Exception ex)
            {
                xmlloaded_core = false;
                App.Log.WriteDate(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
            // Language has no flag and is read on every call. When Language.xml cannot be loaded,
            // the catch sets App.LS.Lang to 1, even if App.MitarixDrawStartInfo is set, because
            // the file is read before LoadLanguage checks it. A file with no Language element
            // passes null instead, which leaves Lang unchanged.
            try
            {
                XElement xlang = XDocument.Load(string.Format("{0}/Xmls/Language.xml", App.Path)).Root.Element("Language");
                LoadLanguage(xlang);
            }
            catch (Exception ex)
            {
                App.Log.WriteDate(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
                App.LS.Lang = 1;
            }
            try
            {
                // Configs.xml is handled like Core.xml: copied from Default when missing, then
                // loaded once; the Config element goes to LoadConfig, which does nothing when it
                // is absent.
                if (!xmlloaded_configs)
                {
                    String configurl = string.Format("{0}/Xmls/Configs.xml", App.Path);
                    String configdefaulturl = string.Format("{0}/Xmls/Default/Configs.xml", App.Path);
                    if (!File.Exists(configurl))
                    {
                        File.Copy(configdefaulturl, configurl);
                    }
                    XElement cfg = XDocument.Load(configurl).Root;
                    XElement cmui = cfg.Element("CommmuicationUserInterface");
                    XElement cpp = cfg.Element("PortsParams");
                    XElement cipp = cfg.Element("IapPortsParams");
                    XElement cidp = cfg.Element("IapDownloadParams");
                    XElement cds = cfg.Element("DownloadSuperior");
                    XElement cc = cfg.Element("Config");
                    XElement cp = cfg.Element("Printer");
                    XElement cdp = cfg.Element("DocumentPrinter");
                    XElement np = cfg.Element("NetParams");
                    XElement nasp = cfg.Element("NetAdvancedSettingParams");
                    LoadConfig(cc);
                    xmlloaded_configs = true;
                }
            }
            catch (Exception ex)
            {
                xmlloaded_configs = false;
                App.Log.WriteDate(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
            try
            {
                // Devices.xml must load before the sections below that name devices. Those
                // sections resolve names through Device.Get and skip any name it returns null for,
                // so if this section fails their settings are not applied.
                if (!xmlloaded_device)
                {
                    String devicesurl = string.Format("{0}/Xmls/Devices.xml", App.Path);
                    String devicesdefaulturl = string.Format("{0}/Xmls/Default/Devices.xml", App.Path);
                    if (!File.Exists(devicesurl))
                    {
                        File.Copy(devicesdefaulturl, devicesurl);
                    }
                    XElement dvs = XDocument.Load(devicesurl).Root;
                    LoadDevices(dvs);
                    xmlloaded_device = true;
                }
            }
            catch (Exception ex)
            {
                xmlloaded_device = false;
                App.Log.WriteDate(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
            // The device order has no flag, so it is rebuilt on every call; it comes after
            // Devices.xml because it keeps only names Device.Get resolves to devices marked
            // IsUsed.
            try
            {
                String devicesordersurl = string.Format("{0}/Xmls/Devices_Order.xml", App.Path);
                String devicesordersdefaulturl = string.Format("{0}/Xmls/Default/Devices_Order.xml", App.Path);
                if (!File.Exists(devicesordersurl))
                {
                    File.Copy(devicesordersdefaulturl, devicesordersurl);
                }
                XElement dos = XDocument.Load(devicesordersurl).Root;
                LoadDevicesOrder(dos);
            }
            catch (Exception ex)
            {
                App.Log.WriteDate(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
            try
            {
                // Cpus.xml follows the devices because LoadCpus assigns a Cpu to each device it
                // names and then to every remaining entry of Device.List.
                if (!xmlloaded_cpu)
                {
                    String cpusurl = string.Format("{0}/Xmls/Cpus.xml", App.Path);
                    String cpusdefaulturl = string.Format("{0}/Xmls/Default/Cpus.xml", App.Path);
                    if (!File.Exists(cpusurl))
                    {
                        File.Copy(cpusdefaulturl, cpusurl);
                    }
                    XElement cpu = XDocument.Load(cpusurl).Root;
                    LoadCpus(cpu);
                    xmlloaded_cpu = true;
                }
            }
            catch (Exception ex)
            {
                xmlloaded_cpu = false;
                App.Log.WriteDate(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
            try
            {
                // Interruption groups are applied to devices by name, so this section also depends
                // on the device section.
                if (!xmlloaded_interuption)
                {
                    String interruptionsurl = string.Format("{0}/Xmls/Interruptions.xml", App.Path);
                    String interruptionsdefaulturl = string.Format("{0}/Xmls/Default/Interruptions.xml", App.Path);
                    if (!File.Exists(interruptionsurl))
                    {
                        File.Copy(interruptionsdefaulturl, interruptionsurl);
                    }
                    XElement itps = XDocument.Load(interruptionsurl).Root;
                    LoadInterruptions(itps);
                    xmlloaded_interuption = true;
                }
            }
            catch (Exception ex)
            {
                xmlloaded_interuption = false;
                App.Log.WriteDate(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
            try
            {
                // Analogs.xml likewise depends on the device section, because its templates are
                // stored on devices found by name.
                if (!xmlloaded_analog)
                {
                    String analogsurl = string.Format("{0}/Xmls/Analogs.xml", App.Path);
                    String analogsdefaulturl = string.Format("{0}/Xmls/Default/Analogs.xml", App.Path);
                    if (!File.Exists(analogsurl))
                    {
                        File.Copy(analogsdefaulturl, analogsurl);
                    }
                    XElement ans = XDocument.Load(analogsurl).Root;
                    LoadAnalogs(ans);
                    xmlloaded_analog = true;
                }
            }
            catch (Exception ex)
            {
                xmlloaded_analog = false;
                App.Log.WriteDate(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
            try
            {
                // A TECAM group that lacks Devices or TECAM_FixSignalList throws inside LoadTECAM,
                // lands in this catch and leaves the flag cleared; groups before it have already
                // been applied.
                if (!xmlloaded_tecam)
                {
                    String tecamsurl = string.Format("{0}/Xmls/TECAM.xml", App.Path);
                    String tecamsdefaulturl = string.Format("{0}/Xmls/Default/TECAM.xml", App.Path);
                    if (!File.Exists(tecamsurl))
                    {
                        File.Copy(tecamsdefaulturl, tecamsurl);
                    }
                    XElement ans = XDocument.Load(tecamsurl).Root;
                    LoadTECAM(ans);
                    xmlloaded_tecam = true;
                }
            }
            catch (Exception ex)
            {
                xmlloaded_tecam = false;
                App.Log.WriteDate(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
            try
            {
                // One document feeds two loaders: its Limit elements go to LoadModuleLimits and
                // its AllowPlugins elements to LoadAllowPlugins. Both need the device and module
                // data already loaded.
                if (!xmlloaded_modulelimit)
                {
                    String modulelim_urls = string.Format("{0}/Xmls/ModuleLimits.xml", App.Path);
                    String modulelim_defurls = string.Format("{0}/Xmls/Default/ModuleLimits.xml", App.Path);
                    if (!File.Exists(modulelim_urls))
                    {
                        File.Copy(modulelim_defurls, modulelim_urls);
                    }
                    XDocument xdoc = XDocument.Load(modulelim_urls);
                    LoadModuleLimits(xdoc.Root);
                    LoadAllowPlugins(xdoc.Root);
                    xmlloaded_modulelimit = true;
                }
            }
            catch (Exception ex)
            {
                xmlloaded_modulelimit = false;
                App.Log.WriteDate(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
            try
            {
                // ValueLimits.xml appends limits to devices; once the section has succeeded, the
                // flag keeps a later call from appending the same limits again.
                if (!xmlloaded_valuelimit)
                {
                    String valuelim_urls = string.Format("{0}/Xmls/ValueLimits.xml", App.Path);
                    String valuelim_defurls = string.Format("{0}/Xmls/Default/ValueLimits.xml", App.Path);
                    if (!File.Exists(valuelim_urls))
                    {
                        File.Copy(valuelim_defurls, valuelim_urls);
                    }
                    XDocument xdoc = XDocument.Load(valuelim_urls);
                    LoadValueLimits(xdoc.Root);
                    xmlloaded_valuelimit = true;
                }
            }
            catch (Exception ex)
            {
                xmlloaded_valuelimit = false;
                App.Log.WriteDate(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
            try
            {
                // Module order, like device order, has no flag and is rebuilt on each call; it
                // keeps only types marked IsUsed, which LoadModules set from Core.xml.
                String modules_ordersurl = string.Format("{0}/Xmls/Modules_Order.xml", App.Path);
                String modules_ordersdefaulturl = string.Format("{0}/Xmls/Default/Modules_Order.xml", App.Path);
                if (!File.Exists(modules_ordersurl))
                {
                    File.Copy(modules_ordersdefaulturl, modules_ordersurl);
                }
                XElement dos = XDocument.Load(modules_ordersurl).Root;
                LoadModulesOrder(dos);
            }
            catch (Exception ex)
            {
                App.Log.WriteDate(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
            try
            {
                // The plugin order is rebuilt last, from names resolved by
                // ExModUnitType.GetPluginType.
                String plugins_ordersurl = string.Format("{0}/Xmls/Plugins_Order.xml", App.Path);
                String plugins_ordersdefaulturl = string.Format("{0}/Xmls/Default/Plugins_Order.xml", App.Path);
                if (!File.Exists(plugins_ordersurl))
                {
                    File.Copy(plugins_ordersdefaulturl, plugins_ordersurl);
                }
                XElement dos = XDocument.Load(plugins_ordersurl).Root;
                LoadPluginsOrder(dos);
            }
            catch (Exception ex)
            {
                App.Log.WriteDate(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
        }

        static void LoadLanguage(XElement xe)
        {
            // Start info, when present, takes precedence over the file. The method returns even if
            // its Language matches none of the four cases, leaving Lang as it was.
            if (App.MitarixDrawStartInfo != null)
            {
                switch (App.MitarixDrawStartInfo.Language)
                {
                    case MitarixDrawLanguage.en_us:
                        App.LS.Lang = 0;
                        break;
                    case MitarixDrawLanguage.zh_cn:
                        App.LS.Lang = 1;
                        break;
                    case MitarixDrawLanguage.ru_ru:
                        App.LS.Lang = 2;
                        break;
                    case MitarixDrawLanguage.tr_tr:
                        App.LS.Lang = 3;
                        break;
                }
                return;
            }
            // Without start info, the element text is compared exactly and with case-sensitive
            // matching: English 0, Chinese 1, Russian 2, Turkey 3. Any other text, or a null
            // element, leaves Lang unchanged.
            string v = xe?.Value;
            if (v == "English") App.LS.Lang = 0;
            else if (v == "Chinese") App.LS.Lang = 1;
            else if (v == "Russian") App.LS.Lang = 2;
            else if (v == "Turkey") App.LS.Lang = 3;
        }

        /// <summary>
        /// Applies the ExpansionModules element of Core.xml to the entries that already exist in
        /// ExModUnitType.List; it never creates types, and children other than Device and
        /// InPlcDevice are ignored.
        /// </summary>
        static void LoadModules(XElement xe)
        {
            if (xe == null)
            {
                return;
            }
            foreach (XElement xc in xe.Elements())
            {
                switch (xc.Name.LocalName)
                {
                    case "Device":
                        String type, name;
                        Boolean isusd;
                        Enum_IExModUnitType eumType;
                        type = xc.GetV("Type");
                        name = xc.GetV("Name");
                        isusd = xc.GetB("IsUsed");
                        // Enum.TryParse also accepts a plain number or a comma-separated list of
                        // names. A Type that parses is therefore applied only if an entry with
                        // that E exists in ExModUnitType.List.
                        if (!Enum_IExModUnitType.TryParse(type, out eumType)) continue;
                        ExModUnitType et = ExModUnitType.List.FirstOrDefault((_et) => _et.E == eumType);
                        if (et == null) continue;
                        // Name and IsUsed overwrite the entry's values, so a later Device element
                        // with the same Type wins.
                        et.Name = name;
                        et.IsUsed = isusd;
                        break;
                    case "InPlcDevice":
                        var xPlcs = xc.Element("PlcDevices");
                        var xMods = xc.Element("ModDevices");
                        // names collects the text of each child of PlcDevices. Every module entry
                        // is then recorded under each of those names, so an element with
                        // ModDevices but no PlcDevices records nothing.
                        List<String> names = new List<string>();
                        if (xPlcs != null)
                        {
                            names.AddRange(xPlcs.Elements().Select(_xc => _xc.Value));
                        }
                        if(xMods != null)
                        {
                            foreach (XElement xm in xMods.Elements())
                            {
                                type = xm.GetV("Type");
                                String nameInDev = xm.GetV("Name");
                                Enum_IExModUnitType eType;
                                if (Enum_IExModUnitType.TryParse(type, out eType))
                                {
                                    ExModUnitType exmodType = ExModUnitType.List.FirstOrDefault((_et) => _et.E == eType);
                                    if (exmodType != null)
                                    {
                                        foreach (String devname in names)
                                        {
                                            // Example: a PlcDevices listing two names and a
                                            // ModDevices with one module give that module's
                                            // NameInDevices two additions, one per name, both
                                            // holding the same nameInDev.
                                            exmodType.NameInDevices.Add(devname, nameInDev);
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
        /// For each Limit, builds the list of module types named under Modules and gives each
        /// device named under Devices its own DeviceModuleList holding them. A Limit missing either
        /// child is skipped. Names that fail to parse or match no entry are left out, and a Limit
        /// whose list ends up empty still assigns an empty DeviceModuleList.
        /// </summary>
        static void LoadModuleLimits(XElement xe)
        {
            if (xe == null)
            {
                return;
            }
            foreach (XElement xLimit in xe.Elements("Limit"))
            {
                var xMods = xLimit.Element("Modules");
                var xDevs = xLimit.Element("Devices");
                if (xMods == null || xDevs == null) continue;
                List<IExModUnitType> mods = new List<IExModUnitType>();
                foreach (XElement xMod in xMods.Elements())
                {
                    Enum_IExModUnitType eType;
                    if (Enum_IExModUnitType.TryParse(xMod.Value, out eType))
                    {
                        ExModUnitType exType = ExModUnitType.List.FirstOrDefault(_et => _et.E == eType);
                        if (exType != null)
                        {
                            mods.Add(exType);
                        }
                    }
                }

                foreach (XElement xDev in xDevs.Elements())
                {
                    Device dev = Device.Get(xDev.Value);
                    if (dev != null)
                    {
                        DeviceModuleList devMods = new DeviceModuleList(dev);
                        foreach (IExModUnitType exType in mods)
                        {
                            devMods.ModuleTypes.Add(exType);
                        }
                        // Assignment replaces any earlier limitation, so a device named in two
                        // Limit elements keeps only the later one.
                        dev.ModuleLimitation = devMods;
                    }
                }
            }
        }

        /// <summary>
        /// Expands each child of Values into one limit object per index, then appends all of them
        /// to each device named under Devices; a Limit missing Values or Devices is skipped.
        /// </summary>
        static void LoadValueLimits(XElement xe)
        {
            if (xe == null)
            {
                return;
            }
            foreach (XElement xLimit in xe.Elements("Limit"))
            {
                var xMods = xLimit.Element("Values");
                var xDevs = xLimit.Element("Devices");
                if (xMods == null || xDevs == null) continue;
                List<IValLimit> mods = new List<IValLimit>();
                foreach (XElement xMod in xMods.Elements())
                {
                    ValBaseType iVbasT = null;
                    String attrName,valType;
                    // Start and Count default to 0, so an entry without Count yields no limits;
                    // Int32.TryParse writes 0 when it fails, which has the same effect.
                    int valStart = 0, valCount = 0;
                    valType = null;
                    foreach (XAttribute xa in xMod.Attributes())
                    {
                        attrName = xa.Name.LocalName;
                        switch (attrName)
                        {
                            case "Base":
                                Enum_IValBaseType eVbasT;
                                // A Base that does not parse leaves iVbasT null, because continue
                                // only moves on to the next attribute, and the entry is then
                                // dropped.
                                if (!Enum_IValBaseType.TryParse(xa.Value, out eVbasT)) continue;
                                iVbasT = ValBaseType.Get(eVbasT);
                                break;
                            case "Start":
                                Int32.TryParse(xa.Value, out valStart);
                                break;
                            case "Count":
                                Int32.TryParse(xa.Value, out valCount);
                                break;
                            case "DataType":
                                valType = xa.Value;
                                break;
                        }
                    }
                    // Only entries with a Base and a DataType of exactly ushort or short produce
                    // limits; any other DataType adds nothing.
                    if(iVbasT != null)
                    {
                        if(valType == "ushort")
                        {
                            // The bounds default to the full ushort range when Minimum or Maximum
                            // is absent.
                            ushort limmin = 0, limmax = 0xffff;
                            foreach (XAttribute xa in xMod.Attributes())
                            {
                                attrName = xa.Name.LocalName;
                                switch (attrName)
                                {
                                    case "Minimum":
                                        UInt16.TryParse(xa.Value, out limmin);
                                        break;
                                    case "Maximum":
                                        UInt16.TryParse(xa.Value, out limmax);
                                        break;
                                }
                            }
                            // Example: Start 100, Count 3, Minimum 0 and Maximum 1000 produce
                            // three ValLimit<ushort> objects with Idx 100, 101 and 102, each
                            // bounded from 0 to 1000.
                            for(int i = valStart; i < valStart + valCount; i++)
                            {
                                ValLimit<ushort> lim = new ValLimit<ushort>();
                                lim.Bas = iVbasT;
                                lim.Idx = i;
                                lim.Minimum = limmin;
                                lim.Maximum = limmax;
                                mods.Add(lim);
                            }
                        }
                        else if (valType == "short")
                        {
                            // Same as the ushort case but with signed 16-bit bounds, defaulting to
                            // -32768 and 32767.
                            short limmin = -0x8000, limmax = 0x7fff;
                            foreach (XAttribute xa in xMod.Attributes())
                            {
                                attrName = xa.Name.LocalName;
                                switch (attrName)
                                {
                                    case "Minimum":
                                        Int16.TryParse(xa.Value, out limmin);
                                        break;
                                    case "Maximum":
                                        Int16.TryParse(xa.Value, out limmax);
                                        break;
                                }
                            }
                            for (int i = valStart; i < valStart + valCount; i++)
                            {
                                ValLimit<short> lim = new ValLimit<short>();
                                lim.Bas = iVbasT;
                                lim.Idx = i;
                                lim.Minimum = limmin;
                                lim.Maximum = limmax;
                                mods.Add(lim);
                            }
                        }
                    }
                }

                foreach (XElement xDev in xDevs.Elements())
                {
                    Device dev = Device.Get(xDev.Value);
                    if (dev != null)
                    {
                        // Limits are appended, not replaced, and every device in this Limit shares
                        // the same limit objects; a device named in two Limits collects both sets.
                        foreach (IValLimit ilim in mods)
                        {
                            dev.ValueLimits.Add(ilim);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks each device named under an AllowPlugins element as accepting plugins and gives it
        /// that element's capacity.
        /// </summary>
        static void LoadAllowPlugins(XElement xe)
        {
            if (xe == null)
            {
                return;
            }

            foreach (XElement xLimit in xe.Elements("AllowPlugins"))
            {
                var xCap = xLimit.Element("Capacity");
                var xDevs = xLimit.Element("Devices");
                // The default holds only when Capacity is absent; a Capacity that fails to parse
                // gives 0, because TryParse writes 0 on failure.
                int cap = 2;//默认插槽容量为2
                if (xCap != null)
                {
                    Int32.TryParse(xCap.Value, out cap);
                }

                // Devices is required here. Without it this line throws, and the caller's catch
                // clears xmlloaded_modulelimit, so LoadModuleLimits also runs again on the next
                // LoadXmls call.
                foreach (XElement xDev in xDevs.Elements())
                {
                    Device dev = Device.Get(xDev.Value);
                    if (dev != null)
                    {
                        dev.AllowPlugins = true;
                        dev.PluginCapacity = cap;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the Plugins element of Core.xml. For each child whose Type matches an entry of
        /// ExModUnitType.List, IsUsed sets that entry's CanAsPlugin and Name sets its PluginName;
        /// unmatched or unparsable types are skipped.
        /// </summary>
        static void LoadPlugins(XElement xe)
        {
            if(xe == null)
            {
                return;
            }
            foreach (XElement xc in xe.Elements())
            {
                String type, name;
                Boolean isusd;
                Enum_IExModUnitType eumType;
                type = xc.GetV("Type");
                name = xc.GetV("Name");
                isusd = xc.GetB("IsUsed");
                if (!Enum_IExModUnitType.TryParse(type, out eumType)) continue;
                ExModUnitType et = ExModUnitType.List.FirstOrDefault((_et) => _et.E == eumType);
                if (et == null) continue;
                et.CanAsPlugin = isusd;
                et.PluginName = name;
            }
        }

        /// <summary>
        /// Replaces App.MC's Recents with one DatedFile per File child; a null element keeps the
        /// current list instead of clearing it.
        /// </summary>
        static void LoadRecents(XElement xe)
        {
            if(xe == null)
            {
                return;
            }
            IMainCore mc = App.MC;
            mc.Recents.Clear();
            foreach(XElement xc in xe.Elements("File"))
            {
                DatedFile df = new DatedFile();
                df.Load(xc);
                mc.Recents.Add(df);
            }
        }

        /// <summary>
        /// Works like LoadRecents for Backups, except that entries whose file name is empty or no
        /// longer exists on disk are left out.
        /// </summary>
        static void LoadBackups(XElement xe)
        {
            if(xe == null)
            {
                return;
            }
            IMainCore mc = App.MC;
            mc.Backups.Clear();
            foreach(XElement xc in xe.Elements("File"))
            {
                DatedFile df = new DatedFile();
                df.Load(xc);
                if (!String.IsNullOrEmpty(df.Filename) && File.Exists(df.Filename))
                {
                    mc.Backups.Add(df);
                }
            }
        }

        static void LoadCompile(XElement xe)
        {
            if(xe == null)
            {
                return;
            }
            // App.MC must already be set, which Init does before it calls LoadXmls.
            App.MC.Cpl.Load(xe);
        }

        static void LoadConfig(XElement xe)
        {
            if(xe != null)
            {
                // The Config element of Configs.xml is passed on unchanged; a missing element
                // leaves App.MC.GS as it was.
                App.MC.GS.Load(xe);
            }
        }

        /// <summary>
        /// Builds the device registry from Devices.xml. Each top-level child is a group whose Name
        /// selects a pair of series, one for devices marked IsUsed and one for the others, and each
        /// child of the group becomes a Device.
        /// </summary>
        static void LoadDevices(XElement xe)
        {
            foreach(XElement xc1 in xe.Elements())
            {
                String plcName = xc1.GetV("Name");
                DeviceSeries dsUsd = null;
                DeviceSeries dsUus = null;
                // A group Name not listed here leaves both series null: its devices marked IsUsed
                // still enter Device.List, but no series holds them.
                switch (plcName)
                {
                    case "PLC":
                        dsUsd = DeviceSeries.PLC_Base_STM32;
                        dsUus = DeviceSeries.UU_PLC_Base_STM32;
                        break;
                    case "PLC_MultiPulse":
                        dsUsd = DeviceSeries.PLC_MultiPulse_STM32;
                        dsUus = DeviceSeries.UU_PLC_MultiPulse_STM32;
                        break;
                    case "PLC_Mini":
                        dsUsd = DeviceSeries.PLC_Mini_STM32;
                        dsUus = DeviceSeries.UU_PLC_Mini_STM32;
                        break;
                    case "PLC_Bus":
                        dsUsd = DeviceSeries.PLC_Bus;
                        dsUus = DeviceSeries.UU_PLC_Bus;
                        break;
                    case "PLC_HPM":
                        dsUsd = DeviceSeries.PLC_HPM;
                        dsUus = DeviceSeries.UU_PLC_HPM;
                        break;
                    case "AIO":
                        dsUsd = DeviceSeries.AIO;
                        dsUus = DeviceSeries.UU_AIO;
                        break;
                    case "AIO_GT":
                        dsUsd = DeviceSeries.AIO_GT;
                        dsUus = DeviceSeries.UU_AIO_GT;
                        break;
                    case "MC":
                        dsUsd = DeviceSeries.MC;
                        dsUus = DeviceSeries.UU_MC;
                        break;
                }
                foreach (XElement xc2 in xc1.Elements())
                {
                    // Each device is built with the IsUsed series; only devices not marked IsUsed
                    // are then moved to the other one.
                    var dev = new Device(null, xc2, dsUsd);
                    DeviceSeries dsDev = dsUsd;
                    // Devices marked IsUsed and their children go into Device.List, the list
                    // LoadCpus walks later; children get the same series but are not added to that
                    // series' own Devices list.
                    if (dev.IsUsed)
                    {
                        Device.List.Add(dev);
                        dev.Series = dsUsd;
                        foreach (Device ds in dev.Children)
                        {
                            ds.Series = dsUsd;
                            Device.List.Add(ds);
                        }
                    }
                    else
                    {
                        // Devices not marked IsUsed are kept only in their series, never in
                        // Device.List.
                        dsDev = dsUus;
                        dev.Series = dsUus;
                    }
                    if (dsDev != null)
                    {
                        dsDev.Devices.Add(dev);
                        // When E of the series and Enum_DeviceSeries.PLC share a set bit, a device
                        // marked IsUsed is also listed in DeviceSeries.PLC.
                        if ((dsDev.E & Enum_DeviceSeries.PLC) != 0 && dev.IsUsed)
                        {
                            DeviceSeries.PLC.Devices.Add(dev);
                        }
                    }
                }
                // This loop sits inside the group loop, so every series is re-sorted after each
                // group; the order that remains is the one from the last pass.
                foreach (IDeviceSeries ids in DeviceSeries.List)
                {
                    ((DeviceSeries)ids).SortDevices();
                }
            }
        }

        /// <summary>
        /// Rebuilds Device.OrderedList in file order from the Device names in Devices_Order.xml,
        /// keeping only names Device.Get resolves to devices marked IsUsed. IsOrdered is set even
        /// if the file lists nothing, and every series is re-sorted afterwards.
        /// </summary>
        static void LoadDevicesOrder(XElement xe)
        {
            List<string> devlist = xe.Elements("Device").Select(_xc => _xc.Value).ToList();
            Device.IsOrdered = true;
            Device.OrderedList.Clear();
            Device.OrderedList.AddRange(devlist.Select((name) => Device.Get(name)).Where((dev) => dev != null && dev.IsUsed));
            foreach (IDeviceSeries ids in DeviceSeries.List)
            {
                ((DeviceSeries)ids).SortDevices();
            }
        }

        /// <summary>
        /// Follows the same pattern for module types: names resolve through ExModUnitType.Get, only
        /// types marked IsUsed are kept, and ExModUnit.IsOrdered is set.
        /// </summary>
        static void LoadModulesOrder(XElement xe)
        {
            List<string> modlist = xe.Elements("Module").Select(_xc => _xc.Value).ToList();
            ExModUnit.IsOrdered = true;
            ExModUnit.OrderedTypes.Clear();
            ExModUnit.OrderedTypes.AddRange(modlist.Select((name) => ExModUnitType.Get(name)).Where((mod) => mod != null && mod.IsUsed));
        }

        /// <summary>
        /// Builds the plugin order the same way, filtering on IsUsed rather than CanAsPlugin, and
        /// calls ExModUnit.Invalidate_G_Types_Plugins once the list is in place.
        /// </summary>
        static void LoadPluginsOrder(XElement xe)
        {
            List<string> modlist = xe.Elements("Plugin").Select(_xc => _xc.Value).ToList();
            ExModUnit.IsPluginOrdered = true;
            ExModUnit.OrderedPluginTypes.Clear();
            ExModUnit.OrderedPluginTypes.AddRange(modlist.Select((name) => ExModUnitType.GetPluginType(name)).Where((mod) => mod != null && mod.IsUsed));
            ExModUnit.Invalidate_G_Types_Plugins();
        }

        /// <summary>
        /// Creates one DeviceCpu per Cpu element, appends it to DeviceCpu.List in file order, and
        /// assigns it to each device its Devices child names; a device named by two Cpus ends up
        /// with the later one.
        /// </summary>
        static void LoadCpus(XElement xe)
        {
            foreach (XElement xCpu in xe.Elements("Cpu"))
            {
                DeviceCpu cpu = new DeviceCpu(xCpu);
                DeviceCpu.List.Add(cpu);
                var xDevs = xCpu.Element("Devices");
                if (xDevs != null)
                {
                    foreach (XElement xDev in xDevs.Elements("Device"))
                    {
                        Device dev = Device.Get(xDev.Value);
                        if (dev != null)
                        {
                            dev.Cpu = cpu;
                        }
                    }
                }
            }
            //指定默认CPU
            foreach (Device dev in Device.List)
            {
                // Any device in Device.List still without a Cpu gets the first entry of
                // DeviceCpu.List, with a log line. If Cpus.xml had no Cpu elements, FirstOrDefault
                // yields null and the device stays without one, but the line is still logged.
                if(dev.Cpu == null)
                {
                    App.Log.WriteDate("{0}没有指定Cpu。现已指定默认Cpu。", dev.Name);
                    dev.Cpu = DeviceCpu.List.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Each child of the root is a group; its Interruption elements become DeviceInterruption
        /// objects that all devices named by the group share.
        /// </summary>
        static void LoadInterruptions(XElement xe)
        {
            foreach(XElement xItp in xe.Elements())
            {
                XElement xDevs = xItp.Element("Devices");
                List<DeviceInterruption> itps = new List<DeviceInterruption>();
                foreach(XElement xIt in xItp.Elements("Interruption"))
                {
                    DeviceInterruption itp = new DeviceInterruption(xIt);
                    itps.Add(itp);
                }
                if (xDevs != null)
                {
                    foreach (XElement xDev in xDevs.Elements("Device"))
                    {
                        Device dev = Device.Get(xDev.Value);
                        if (dev != null)
                        {
                            // Because the list is cleared before adding, a device named in two
                            // groups keeps only the later group's interruptions.
                            dev.Interruptions.Clear();
                            foreach(DeviceInterruption itp in itps)
                            {
                                dev.Interruptions.Add(itp);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works in two passes over the root's children. The first builds analog input and output
        /// templates per channel. The second sets digit-editable flags on those templates, so it
        /// runs only after all of them exist, whatever order the sections have in the file.
        /// </summary>
        static void LoadAnalogs(XElement xe)
        {
            foreach (XElement xItp in xe.Elements())
            {
                switch (xItp.Name.LocalName)
                {
                    case "AnalogInputs":
                        foreach (XElement xAiList in xItp.Elements("AnalogInputList"))
                        {
                            XElement xDevices = xAiList.Element("Devices"),
                                xList = xAiList.Element("List"),
                                xSamples = xAiList.Element("Samples");
                            // temp, with index -1, only gathers the modes and samples of one list;
                            // devices get fresh per-channel templates that share those mode and
                            // sample objects.
                            AnaInTemplate temp = new AnaInTemplate(-1);
                            if (xList != null)
                            {
                                foreach (XElement xMode in xList.Elements())
                                {
                                    AnaInMode mode = new AnaInMode(xMode);
                                    temp.Modes.Add(mode);
                                }
                            }
                            if (xSamples != null)
                            {
                                foreach (XElement xSample in xSamples.Elements())
                                {
                                    AnaInSample sample = new AnaInSample(xSample);
                                    temp.Samples.Add(sample);
                                }
                            }
                            if (xDevices != null)
                            {
                                foreach (XElement xDevName in xDevices.Elements())
                                {
                                    Device dev = Device.Get(xDevName.Value);
                                    if (dev == null) continue;
                                    // The second argument to GetI for Count is 12 - cs; with Start
                                    // 4 it is 8, which covers channels 4 through 11.
                                    int cs = xDevName.GetI("Start"), cc = xDevName.GetI("Count", 12 - cs);
                                    for (int i = cs; i < cs + cc; i++)
                                    {
                                        var ait = new AnaInTemplate(i);
                                        // AnaIns is padded with nulls until index i exists;
                                        // channels that no list covers stay null.
                                        while (dev.AnaIns.Count() <= i)
                                        {
                                            dev.AnaIns.Add(null);
                                        }
                                        // A later list naming the same device and channel replaces
                                        // this template.
                                        dev.AnaIns[i] = ait;
                                        ait.Modes.Clear();
                                        ait.Samples.Clear();
                                        foreach (var mode in temp.Modes)
                                        {
                                            ait.Modes.Add(mode);
                                        }
                                        foreach (var sample in temp.Samples)
                                        {
                                            ait.Samples.Add(sample);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case "AnalogOutputs":
                        foreach (XElement xAiList in xItp.Elements("AnalogOutputList"))
                        {
                            XElement xDevices = xAiList.Element("Devices"),
                                xList = xAiList.Element("List");
                            AnaOutTemplate temp = new AnaOutTemplate(-1);
                            if (xList != null)
                            {
                                foreach (XElement xMode in xList.Elements())
                                {
                                    AnaOutMode mode = new AnaOutMode(xMode);
                                    temp.Modes.Add(mode);
                                }
                            }
                            if (xDevices != null)
                            {
                                foreach (XElement xDevName in xDevices.Elements())
                                {
                                    Device dev = Device.Get(xDevName.Value);
                                    if (dev == null) continue;
                                    // Outputs use 4 - cs in place of 12 - cs, so Start 1 gives 3
                                    // and covers channels 1 to 3; output lists carry no samples.
                                    int cs = xDevName.GetI("Start"), cc = xDevName.GetI("Count", 4 - cs);
                                    for (int i = cs; i < cs + cc; i++)
                                    {
                                        var ait = new AnaOutTemplate(i);
                                        while (dev.AnaOuts.Count() <= i)
                                        {
                                            dev.AnaOuts.Add(null);
                                        }
                                        dev.AnaOuts[i] = ait;
                                        ait.Modes.Clear();
                                        foreach (var mode in temp.Modes)
                                        {
                                            ait.Modes.Add(mode);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
            }

            // Second pass: flags are applied only to templates the first pass created.
            foreach (XElement xItp in xe.Elements())
            {
                switch (xItp.Name.LocalName)
                {
                    case "AnalogInputDigitalEditables":
                        foreach (XElement xDeList in xItp.Elements())
                        {
                            XElement xDevices = xDeList.Element("Devices");
                            Boolean deValue = false;
                            Int32? deModeStart = null, deModeCount = null;
                            // Enable sets true and Disable sets false; any other element name also
                            // applies false, the initial value.
                            switch (xDeList.Name.LocalName)
                            {
                                case "Enable":
                                    deValue = true;
                                    break;
                                case "Disable":
                                    deValue = false;
                                    break;
                            }
                            foreach (XAttribute xa in xDeList.Attributes())
                            {
                                switch (xa.Name.LocalName)
                                {
                                    case "ModeStart":
                                        // A value that Int32.Parse rejects is swallowed and leaves
                                        // the bound null, which switches this element to the
                                        // whole-channel flag.
                                        try { deModeStart = Int32.Parse(xa.Value); } catch (Exception) { }
                                        break;
                                    case "ModeCount":
                                        try { deModeCount = Int32.Parse(xa.Value); } catch (Exception) { }
                                        break;
                                }
                            }
                            if (xDevices != null)
                            {
                                foreach (XElement xDevName in xDevices.Elements())
                                {
                                    Device dev = Device.Get(xDevName.Value);
                                    if (dev == null) continue;
                                    int cs = xDevName.GetI("Start"), cc = xDevName.GetI("Count", 12 - cs);
                                    for (int i = cs; i < cs + cc; i++)
                                    {
                                        // Channels past the end of AnaIns, null, or not an
                                        // AnaInTemplate are skipped.
                                        var ait = i >= 0 && i < dev.AnaIns.Count ? dev.AnaIns[i] as AnaInTemplate : null;
                                        if (ait == null) continue;
                                        // Per-mode flags need both ModeStart and ModeCount;
                                        // otherwise the flag is set for the whole channel.
                                        if(deModeStart != null && deModeCount != null)
                                        {
                                            for (int j = deModeStart.Value; j < deModeStart.Value + deModeCount.Value; j++)
                                            {
                                                // The list is padded with true, so modes below
                                                // ModeStart read as true: a Disable with ModeStart 2
                                                // and ModeCount 2 on an empty list gives true, true,
                                                // false, false.
                                                while (ait.DigitEditableOfModes.Count <= j)
                                                {
                                                    ait.DigitEditableOfModes.Add(true);
                                                }
                                                ait.DigitEditableOfModes[j] = deValue;
                                            }
                                        }
                                        else
                                        {
                                            ait.DigitEditable = deValue;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case "AnalogOutputDigitalEditables":
                        foreach (XElement xDeList in xItp.Elements())
                        {
                            XElement xDevices = xDeList.Element("Devices");
                            Boolean deValue = false;
                            Int32? deModeStart = null, deModeCount = null;
                            switch (xDeList.Name.LocalName)
                            {
                                case "Enable":
                                    deValue = true;
                                    break;
                                case "Disable":
                                    deValue = false;
                                    break;
                            }
                            foreach (XAttribute xa in xDeList.Attributes())
                            {
                                switch (xa.Name.LocalName)
                                {
                                    case "ModeStart":
                                        try { deModeStart = Int32.Parse(xa.Value); } catch (Exception) { }
                                        break;
                                    case "ModeCount":
                                        try { deModeCount = Int32.Parse(xa.Value); } catch (Exception) { }
                                        break;
                                }
                            }
                            if (xDevices != null)
                            {
                                foreach (XElement xDevName in xDevices.Elements())
                                {
                                    Device dev = Device.Get(xDevName.Value);
                                    if (dev == null) continue;
                                    // Outputs also pass 12 - cs here; channels beyond AnaOuts or
                                    // without a template are skipped by the check below, so only
                                    // channels from the output pass are touched.
                                    int cs = xDevName.GetI("Start"), cc = xDevName.GetI("Count", 12 - cs);
                                    for (int i = cs; i < cs + cc; i++)
                                    {
                                        var ait = i >= 0 && i < dev.AnaOuts.Count ? dev.AnaOuts[i] as AnaOutTemplate : null;
                                        if (ait == null) continue;
                                        if (deModeStart != null && deModeCount != null)
                                        {
                                            for (int j = deModeStart.Value; j < deModeStart.Value + deModeCount.Value; j++)
                                            {
                                                while (ait.DigitEditableOfModes.Count <= j)
                                                {
                                                    ait.DigitEditableOfModes.Add(true);
                                                }
                                                ait.DigitEditableOfModes[j] = deValue;
                                            }
                                        }
                                        else
                                        {
                                            ait.DigitEditable = deValue;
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
        /// For each child of the root, builds one DeviceTECAMAbility from the From and To of
        /// TECAM_XPosIndex and the text of each TECAM_FixSignalList child, then passes that same
        /// object to TECAMAbility.Load of every device the group names.
        /// </summary>
        static void LoadTECAM(XElement xe)
        {
            foreach (XElement xItp in xe.Elements())
            {
                XElement xDevices = xItp.Element("Devices"),
                    xPosIndex = xItp.Element("TECAM_XPosIndex"),
                    xFxs = xItp.Element("TECAM_FixSignalList");
                DeviceTECAMAbility infos = new DeviceTECAMAbility();
                infos.XPosIndex_CV0 = xPosIndex.GetI("From");
                infos.XPosIndex_CV1 = xPosIndex.GetI("To");
                infos.FixSignalList.Clear();
                // TECAM_FixSignalList is required: Elements on a missing one throws, and LoadXmls
                // logs it and clears xmlloaded_tecam.
                foreach(XElement xe1 in xFxs.Elements())
                {
                    infos.FixSignalList.Add(xe1.Value);
                }
                // Devices is required as well; names that Device.Get does not resolve are skipped,
                // and groups already processed keep their settings if a later group throws.
                foreach (XElement xDevName in xDevices.Elements())
                {
                    Device dev = Device.Get(xDevName.Value);
                    if (dev == null) continue;
                    dev.TECAMAbility.Load(infos);
                }
            }
        }


    }
}
