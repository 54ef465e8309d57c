/*
 * Builds a CPU device definition from an XML element. The constructor first sets default
 * properties, then reads each child element in document order. Those elements fill in the
 * platform, the compiler and linker paths, the gcc configs, the final link tasks and the version
 * bounds. They also fill per-unit-type instruction tables and source snippets keyed by output file
 * name. GenerateSource later writes build files, each made of a snippet from that table followed
 * by an embedded resource chosen by the "AssemblySource" property. DeviceFinalTask, InstRedist and
 * SourceCode hold the parsed sub-elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.IO;
using Draverio.Common;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Compile;
using Version = Draverio.Common.Version;

namespace Draverio.Core.Programs.Devices
{
    public class DeviceCpu : IDeviceCpu
    {
        private string name;
        private string downlibofile;
        private Enum_DeviceCpuPlatform platform;
        private MPropertiesCollection properties;
        private List<DeviceCpuGccConfig> ladderconfigs, finalconfigs;
        /// <summary>
        /// tranditional and onlinedownloadintranditional come from the XML, while daintranditional
        /// is only set through DAInTranditional; the Tranditional getter combines the first and the
        /// last.
        /// </summary>
        private bool tranditional, onlinedownloadintranditional, daintranditional;
        /// <summary>
        /// These bounds keep 0.0.0 and 9999.9999.9999 unless the XML has the matching element.
        /// </summary>
        private Version minoriapversion = new Version(0, 0, 0), majoriapversion = new Version(9999, 9999, 9999),
            minorupappversion = new Version(0, 0, 0), majorupappversion = new Version(9999, 9999, 9999);
        /// <summary>
        /// Null means no AppVersion element was read, and AppVersion then falls back to
        /// App.Version_Iap.
        /// </summary>
        private Version? appversion;
        private string laddergcc, finallinker;
        private List<DeviceFinalTask> finaltasks;
        /// <summary>
        /// Keyed by the Target attribute, which GenerateFile looks up by output file name such as
        /// "downc.h".
        /// </summary>
        private Dictionary<string, SourceCode> srccodes;
        private Dictionary<Enum_ILadUnitType, InstRedist> instredists;

        /// <summary>
        /// The collections are created before InitializeDefaultProperties and the loop, because the
        /// loop adds to them. Unknown element names fall through the switch and are ignored. A
        /// repeated scalar element such as MinorIapVersion overwrites the earlier value.
        /// </summary>
        public DeviceCpu(XElement xe)
        {
            finaltasks = new List<DeviceFinalTask>();
            srccodes = new Dictionary<string, SourceCode>();
            instredists = new Dictionary<Enum_ILadUnitType, InstRedist>();

            name = xe.GetV("Name");
            platform = Enum_DeviceCpuPlatform.Arm;
            properties = new MPropertiesCollection();
            ladderconfigs = new List<DeviceCpuGccConfig>();
            finalconfigs = new List<DeviceCpuGccConfig>();
            tranditional = false;

            // Defaults are set before the loop, so a Properties element is loaded after them into
            // the same collection.
            this.InitializeDefaultProperties();

            foreach (var i in xe.Elements())
            {
                var type = i.Name.LocalName;

                switch (type)
                {
                    case "Platform":
                        // When parsing fails, TryParse writes the enum's default value into
                        // platform. The Arm assigned above is then not kept.
                        Enum.TryParse<Enum_DeviceCpuPlatform>(i.Value, out platform);
                        break;
                    case "Properties":
                        this.properties.Load(i);
                        break;
                    case "CompileConfigs":
                        foreach (var j in i.Elements())
                        {
                            var subtype = j.Name.LocalName;

                            switch (subtype)
                            {
                                case "LadderGcc":
                                    // A BaseDir of "App/Compiler" or "App\Compiler" places the
                                    // trimmed text under App.Path's Compiler folder; for example,
                                    // " gcc.exe " becomes Path.Combine(App.Path, "Compiler",
                                    // "gcc.exe"). Any other or missing BaseDir keeps the trimmed
                                    // text as given.
                                    if (           j.Attribute("BaseDir")?.Value == "App/Compiler" 
                                        || j.Attribute("BaseDir")?.Value == "App\\Compiler")
                                        this.laddergcc = Path.Combine(App.Path, "Compiler", j.Value.Trim());
                                    else
                                        this.laddergcc = j.Value.Trim();
                                    break;
                                // Configs are appended, so several LadderConfigs elements add up
                                // rather than replace each other.
                                case "LadderConfigs":
                                    foreach (var k in j.Elements())
                                        this.ladderconfigs.Add(new DeviceCpuGccConfig(k));
                                    break;
                                case "FinalLinker":
                                    if (           j.Attribute("BaseDir")?.Value == "App/Compiler" 
                                        || j.Attribute("BaseDir")?.Value == "App\\Compiler")
                                        this.finallinker = Path.Combine(App.Path, "Compiler", j.Value.Trim());
                                    else
                                        this.finallinker = j.Value.Trim();
                                    break;
                                case "FinalConfigs":
                                    foreach (var k in j.Elements())
                                        this.finalconfigs.Add(new DeviceCpuGccConfig(k));
                                    break;
                                case "FinalTasks":
                                    foreach (var k in j.Elements())
                                        this.finaltasks.Add(new DeviceFinalTask(k));
                                    break;
                            }
                        }
                        break;
                    case "Tranditional":
                        // bool.TryParse already writes false on failure; the assignment keeps text
                        // such as "yes" reading as false.
                        if (!bool.TryParse(i.Value, out tranditional))
                            tranditional = false;
                        break;
                    case "OnlineDownloadInTranditional":
                        if (!bool.TryParse(i.Value, out onlinedownloadintranditional))
                            onlinedownloadintranditional = false;
                        break;
                    case "MinorIapVersion":
                        this.minoriapversion = Version.Parse(i.Value);
                        break;
                    case "MajorIapVersion":
                        this.majoriapversion = Version.Parse(i.Value);
                        break;
                    case "MinorUpAppVersion":
                        this.minorupappversion = Version.Parse(i.Value);
                        break;
                    case "MajorUpAppVersion":
                        this.majorupappversion = Version.Parse(i.Value);
                        break;
                    case "AppVersion":
                        this.appversion = Version.Parse(i.Value);
                        break;
                    case "LadderInstructionRedistributes":
                        foreach (var j in i.Elements())
                        {
                            // Children whose element name does not parse as an Enum_ILadUnitType
                            // are skipped.
                            if (Enum.TryParse<Enum_ILadUnitType>(j.Name.LocalName, out var e))
                            {
                                var redist = new InstRedist(e);

                                if (!instredists.ContainsKey(e))
                                    instredists.Add(e, redist);
                                foreach (var k in j.Elements())
                                {
                                    // Each child gives an Id and pipe-separated text. The list is
                                    // padded with nulls until index Id exists. For example, Id=2
                                    // on an empty list adds three nulls, then slot 2 becomes
                                    // ["a","b"] for text "a|b". Slots that are never filled stay
                                    // null.
                                    var id = k.GetI("Id");
                                    var rst = k.Value.Split('|').ToList();

                                    while (redist.Attributes.Count <= id)
                                        redist.Attributes.Add(null);
                                    redist.Attributes[id] = rst;
                                }
                            }
                        }
                        break;
                    case "SourceCode":
                        // Each child element's trimmed text becomes one line of the snippet; when
                        // a Target appears twice, the first one is kept.
                        string target = i.GetV("Target");
                        var src = new SourceCode(target);

                        foreach (var j in i.Elements())
                            src.Content.Add(j.Value.Trim());
                        if (!srccodes.ContainsKey(target))
                            srccodes.Add(target, src);
                        break;
                }
            }
        }

        /// <summary>
        /// Shared by all instances; nothing in this class adds to it.
        /// </summary>
        public static readonly List<DeviceCpu> List = new List<DeviceCpu>();

        public string Name
        {
            get => this.name; 
            set => this.name = value; 
        }

        public string DownlibOFile
        {
            get => this.downlibofile;
            set => this.downlibofile = value;
        }

        public Enum_DeviceCpuPlatform Platform => this.platform;

        public MPropertiesCollection Properties => this.properties;

        public IList<DeviceCpuGccConfig> LadderConfigs => this.ladderconfigs;
        IEnumerable<IDeviceCpuGccConfig> IDeviceCpu.LadderConfigs => this.LadderConfigs;

        public IList<DeviceCpuGccConfig> FinalConfigs => this.finalconfigs;
        IEnumerable<IDeviceCpuGccConfig> IDeviceCpu.FinalConfigs => this.FinalConfigs;

        /// <summary>
        /// True only when the XML flag is set and DA is not both possible and switched on. For
        /// example, with the flag true, AssemblySource ending in "RISCV32" and DAInTranditional
        /// true, it gives false; with DAInTranditional false, it gives true.
        /// </summary>
        public bool Tranditional => this.tranditional
                ? this.CanDAInTranditional && this.daintranditional
                ? false 
                : true
                : false;

        public bool OnlineDownloadInTranditional => this.onlinedownloadintranditional;

        /// <summary>
        /// Checks only the end of the "AssemblySource" property, ignoring case; the default
        /// "Draverio.Core.Compile.STM" gives false.
        /// </summary>
        public bool CanDAInTranditional
        {
            get
            {
                string asmsrc = null;

                if (this.Properties.TryGet<string>("AssemblySource", out asmsrc) && asmsrc.EndsWith("RISCV32", StringComparison.CurrentCultureIgnoreCase))
                    return true;
                return false;
            }
        }

        public bool DAInTranditional { get => this.daintranditional; set => this.daintranditional = value; }

        public Version MinorIapVersion => this.minoriapversion;

        public Version MajorIapVersion => this.majoriapversion;

        public Version MinorUpAppVersion => this.minorupappversion;

        public Version MajorUpAppVersion => this.majorupappversion;

        public Version AppVersion => this.appversion ?? App.Version_Iap;

        public string LadderGcc => this.laddergcc;

        public string FinalLinker => this.finallinker;
        
        public IList<DeviceFinalTask> FinalTasks => this.finaltasks;
        IEnumerable<IDeviceFinalTask> IDeviceCpu.FinalTasks => this.FinalTasks;

        /// <summary>
        /// Clears the collection first, so calling this after construction discards any values
        /// loaded from a Properties element.
        /// </summary>
        protected void InitializeDefaultProperties()
        {
            this.properties.Clear();

            this.properties.Set("AssemblySource", "Draverio.Core.Compile.STM");
            this.properties.Set("IapMapFile", "STM32F1_High-density_512K");
            this.properties.Set("UseVFPRegister", false);
            this.properties.Set("StartAddress", (uint)0x08060800);
            this.properties.Set("ClearEdgeAddress", (uint)0x08060810);
            this.properties.Set("RunLadderAddress", (uint)0x08060C00);
        }

        /// <summary>
        /// The five names are fixed. GenerateFile catches its own exceptions, so a failure on one
        /// file does not stop the rest.
        /// </summary>
        public void GenerateSource()
        {
            this.GenerateFile("downc.h");
            this.GenerateFile("downf.h");
            this.GenerateFile("downlib.h");
            this.GenerateFile("downlib.c");
            this.GenerateFile("downc_userempty.c");
        }

        /// <summary>
        /// Writes Dir_Build\filename, replacing any earlier file. Registered snippet lines for that
        /// name come first, then the whole embedded resource text. Any exception, such as a missing
        /// resource or an unwritable folder, is swallowed, and the caller gets no sign of it.
        /// </summary>
        protected void GenerateFile(string filename)
        {
            try
            {
                if (!Directory.Exists(CompileSystem.Dir_Build))
                    Directory.CreateDirectory(CompileSystem.Dir_Build);
                var asm = Assembly.GetExecutingAssembly();
                string tm = string.Empty;
                this.properties.TryGet<string>("AssemblySource", out tm);

                // The resource name is AssemblySource, a dot, then the file name, e.g.
                // "Draverio.Core.Compile.STM.downc.h". A missing resource makes this constructor
                // throw before the output file is opened.
                using (var r = new StreamReader(asm.GetManifestResourceStream($"{tm}.{filename}")))
                using (var w = new StreamWriter($"{CompileSystem.Dir_Build}\\{filename}", false))
                {
                    // The snippet is looked up by the bare file name, matching the Target
                    // attribute of a SourceCode element.
                    var src = this.GetSourceCode(filename);

                    if (src != null)
                        foreach (var i in src.Content)
                            w.WriteLine(i);
                    w.Write(r.ReadToEnd());
                    r.Close();
                    w.Close();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns null when no SourceCode element had this Target; GenerateFile then writes only
        /// the resource text.
        /// </summary>
        public ISourceCode GetSourceCode(string target)
        {
            SourceCode src = null;

            this.srccodes.TryGetValue(target, out src);
            return src;
        }

        /// <summary>
        /// Returns null when the XML had no element for this unit type.
        /// </summary>
        public IInstRedist GetInstRedist(Enum_ILadUnitType e)
        {
            InstRedist redist = null;

            this.instredists.TryGetValue(e, out redist);
            return redist;
        }
    }

    /// <summary>
    /// Reads one final task element: a Tool path resolved by the same BaseDir rule as LadderGcc,
    /// and a list of gcc configs. A repeated Configs element clears the list first, so the last one
    /// wins, unlike DeviceCpu's lists, which accumulate.
    /// </summary>
    public class DeviceFinalTask : IDeviceFinalTask
    {
        string tool;
        List<DeviceCpuGccConfig> configs;

        public DeviceFinalTask(XElement xe)
        {
            this.configs = new List<DeviceCpuGccConfig>();
            foreach (var i in xe.Elements())
            {
                var name = i.Name.LocalName;

                switch (name)
                {
                    case "Tool":
                        if (           i.Attribute("BaseDir")?.Value == "App/Compiler" 
                            || i.Attribute("BaseDir")?.Value == "App\\Compiler")
                            this.tool = Path.Combine(App.Path, "Compiler", i.Value.Trim());
                        else
                            this.tool = i.Value.Trim();
                        break;
                    case "Configs":
                        this.configs.Clear();
                        foreach (var j in i.Elements())
                            this.configs.Add(new DeviceCpuGccConfig(j));
                        break;
                }
            }
        }

        public string Tool => this.tool;

        public IList<DeviceCpuGccConfig> Configs => this.configs;
        IEnumerable<IDeviceCpuGccConfig> IDeviceFinalTask.Configs => this.Configs;
    }

    /// <summary>
    /// Holds, for one ladder unit type, a list indexed by attribute Id, where each slot is a list
    /// of strings or null for an Id that was never given.
    /// </summary>
    public class InstRedist : IInstRedist
    {
        private Enum_ILadUnitType e;
        private List<List<string>> attributes = new List<List<string>>();

        public InstRedist(Enum_ILadUnitType _e)
        {
            this.e = _e;
        }

        public Enum_ILadUnitType E => this.e;

        public List<List<string>> Attributes => this.attributes;

        /// <summary>
        /// Returns an empty array for a negative Id, an Id past the end, or a null slot; otherwise
        /// it returns a new array of that slot's strings. For example, with Attributes [null,
        /// ["x","y"]], Id 0 and Id 5 give empty arrays and Id 1 gives ["x","y"].
        /// </summary>
        public string[] GetAttribute(int id)
        {
            if (id < 0)
                return new string[0];
            if (id >= attributes.Count)
                return new string[0];
            if (attributes[id] == null)
                return new string[0];
            return attributes[id].ToArray();
        }
    }

    /// <summary>
    /// Lines to write ahead of an embedded resource when generating the file named by Target; the
    /// Content setter replaces the list as a whole.
    /// </summary>
    public class SourceCode : ISourceCode
    {
        private string target;
        private List<string> content;

        public SourceCode(string _target)
        {
            this.target = _target;
            this.content = new List<string>();
        }

        public string Target => this.target;

        public List<string> Content { get => this.content; set => this.content = value; }
    }
}
