/*
 * Converts a text ladder listing into an XML file from the command line. Main calls Init first,
 * which puts a virtual core and window into App, creates the shared subsystems and loads the
 * device and CPU catalogues from XML files under App.Path. Main then checks both paths, decodes
 * the input with FileInDecoder and writes the result with FileOutEncoder, passing the variable
 * table between them. Devices load before CPUs because CPU loading attaches CPUs to listed devices
 * and gives the rest a default. Every error is printed to standard output, and Main still returns
 * normally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Draverio.Common;
using Draverio.Core;

using System.Xml.Linq;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.Ladders;
using LLMCompiler;

namespace LLMLADDecoder
{
    public class Program
    {
        //这是默认空白的STDOUT流
        public static TextWriter STDOUT_writer;
        /// <summary>
        /// Captured from Console.Error at the start of Main, alongside STDOUT_writer from
        /// Console.Out.
        /// </summary>
        public static TextWriter STDERR_writer;

        /// <summary>
        /// Init assigns the same instances it places in App.MC and App.MW.
        /// </summary>
        public static VirtualMainCore? MC = null;
        public static VirtualMainWindow? MW = null;

        /// <summary>
        /// Each flag keeps its catalogue from loading twice and stays false after a failure, so a
        /// later LoadXmls call tries again.
        /// </summary>
        private static bool xmlloaded_device = false;
        private static bool xmlloaded_cpu = false;

        //PLC系列的标志位
        private const int PLC_SERIES_MASK = 0x3F;

        static void Main(string[] args)
        {
            STDOUT_writer = Console.Out;
            STDERR_writer = Console.Error;

            // Init is inside the try, so setup failures are reported in the same way as bad
            // arguments.
            try
            {
                Init();

                // Expected use is the input text file, then the output path, which must end in
                // ".xml" in any letter case; a missing output directory is created.
                if(args.Length != 2)
                {
                    throw new Exception("请确保输入参数合法（LLMLADDecoder 输入文件.txt 输出文件.xml）");
                }
                if (!File.Exists(args[0]))
                {
                    throw new Exception("请确保输入文件存在（建议用完整的绝对路径）");
                }
                if(string.IsNullOrEmpty(args[1]) || !args[1].EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                {
                    throw new Exception("请确保输出文件为xml格式（建议用完整的绝对路径）");
                }
                string? pdir = Path.GetDirectoryName(args[1]);
                if (!string.IsNullOrEmpty(pdir) && !Directory.Exists(pdir))
                {
                    Directory.CreateDirectory(pdir);
                }

                IProject? pro = null;
                // Decode fills this list from the input's variable table, and Encode writes it
                // out.
                List<IValInfo> info_tables = new List<IValInfo>();
                using (var fi = new FileInDecoder())
                {
                    pro = fi.Decode(args[0], info_tables);
                }
                using (var fo = new FileOutEncoder())
                {
                    fo.Encode(args[1], pro, info_tables);
                }

            }
            catch(Exception ex)
            {
                // Each failure is written as "ERROR!!!<message>" to standard output; the exception
                // is not rethrown, so the process ends normally.
                Console.WriteLine("ERROR!!!<{0}>", ex.Message);
            }

        }

        private static void Init()
        {
            // App.MC must be a VirtualMainCore, because FileInDecoder.Decode casts it to one to
            // set the current project.
            App.MC = MC = new VirtualMainCore();
            App.MW = MW = new VirtualMainWindow();
            // Every project made from here on gets its motion-control part (024).
            Draverio.Core.Project.MCCreator = pro => new Draverio.Core.MotionControls.ProjectMC(pro);

            //日志系统
            App.Log = new Draverio.Common.LogSystem();
            //多语言系统
            App.LS = new Draverio.Common.Langs.LangSystem(true);
            //字体系统
            App.FS = new Draverio.Common.UI.Fonts.FontSystem();
            //颜色系统
            App.RS = new Draverio.Common.UI.Colors.ColorSystem();
            //命令系统
            App.CS = new Draverio.Common.Commands.CommandSystem();
            //直接汇编系统
            App.DAS = new Draverio.Core.DirectlyAsse.DASystem();
            //直接反汇编系统
            App.DADS = new Draverio.Core.DirectlyAsse.Disassemblies.DADSystem();

            //加载xml
            LoadXmls(true, false);

        }
        //加载几个必要的xml文件
        private static void LoadXmls(bool backwork, bool unloaded_reloading = false)
        {
            //设备
            try
            {
                // If the working copy is missing, it is first copied from the Default folder. A
                // failure is logged with its stack trace, and CPU loading still runs.
                if (!xmlloaded_device)
                {
                    string xmlpath = $"{App.Path}/Xmls/Devices.xml";
                    string xmlpath_default = $"{App.Path}/Xmls/Default/Devices.xml";
                    if (!File.Exists(xmlpath))
                    {
                        File.Copy(xmlpath_default, xmlpath);
                    }
                    XDocument xmldoc = XDocument.Load(xmlpath);
                    LoadDevices(xmldoc.Root!);
                    xmlloaded_device = true;
                }
            }
            catch (Exception ex)
            {
                xmlloaded_device = false;
                App.Log.WriteDate(ex.Message);
                App.Log.WriteLine(ex.StackTrace!);
            }
            //Cpu产品
            try
            {
                // Same steps for the CPU catalogue, which needs the device list filled first.
                if (!xmlloaded_cpu)
                {
                    string xmlpath = $"{App.Path}/Xmls/Cpus.xml";
                    string xmlpath_default = $"{App.Path}/Xmls/Default/Cpus.xml";
                    if (!File.Exists(xmlpath))
                    {
                        File.Copy(xmlpath_default, xmlpath);
                    }
                    XDocument xmldoc = XDocument.Load(xmlpath);
                    LoadCpus(xmldoc.Root!);
                    xmlloaded_cpu = true;
                }
            }
            catch (Exception ex)
            {
                xmlloaded_cpu = false;
                App.Log.WriteDate(ex.Message);
                App.Log.WriteLine(ex.StackTrace!);
            }
        }
        private static void LoadDevices(XElement xe)
        {
            // Each child of the root is a catalogue whose Name selects the series for current
            // devices and the one for discontinued devices. An unknown name leaves both null.
            foreach (XElement xe1 in xe.Elements())
            {
                string catalog = xe1.GetV("Name");
                DeviceSeries series = null, u_series = null;
                switch (catalog)
                {
                    case "PLC": { series = DeviceSeries.PLC_Base_STM32; u_series = DeviceSeries.UU_PLC_Base_STM32; break; }
                    case "PLC_MultiPulse": { series = DeviceSeries.PLC_MultiPulse_STM32; u_series = DeviceSeries.UU_PLC_MultiPulse_STM32; break; }
                    case "PLC_Mini": { series = DeviceSeries.PLC_Mini_STM32; u_series = DeviceSeries.UU_PLC_Mini_STM32; break; }
                    case "PLC_Bus": { series = DeviceSeries.PLC_Bus; u_series = DeviceSeries.UU_PLC_Bus; break; }
                    case "PLC_HPM": { series = DeviceSeries.PLC_HPM; u_series = DeviceSeries.UU_PLC_HPM; break; }
                    case "AIO": { series = DeviceSeries.AIO; u_series = DeviceSeries.UU_AIO; break; }
                    case "AIO_GT": { series = DeviceSeries.AIO_GT; u_series = DeviceSeries.UU_AIO_GT; break; }
                    case "MC": { series = DeviceSeries.MC; u_series = DeviceSeries.UU_MC; break; }
                }
                foreach (var ele in xe1.Elements())
                {
                    //主设备
                    var device = new Device(null, ele, series);
                    // Used devices and their children go into Device.List with the current series;
                    // unused ones are only filed under the discontinued series.
                    DeviceSeries target = series;
                    if (device.IsUsed)
                    {
                        Device.List.Add(device);
                        device.Series = series;
                        //子设备
                        foreach (var child in device.Children)
                        {
                            child.Series = series;
                            Device.List.Add(child);
                        }
                    }
                    else
                    {
                        //停产型号
                        target = u_series;
                        device.Series = u_series;
                    }
                    if (target != null)
                    {
                        target.Devices.Add(device);
                        // Used devices whose series has any bit of PLC_SERIES_MASK set in E are
                        // also listed under DeviceSeries.PLC.
                        if (((int)target.E & PLC_SERIES_MASK) != 0 && device.IsUsed)
                        {
                            DeviceSeries.PLC.Devices.Add(device);
                        }
                        
                    }
                }

                // Every series is re-sorted after each catalogue, including ones the catalogue did
                // not touch.
                foreach (DeviceSeries ds in DeviceSeries.List)
                {
                    ds.SortDevices();
                }
            }

        }
        private static void LoadCpus(XElement xe)
        {
            // Each Cpu element lists device names under Devices/Device. Devices found by
            // Device.Get get this CPU, and a later Cpu naming the same device replaces it.
            foreach (var ele in xe.Elements("Cpu"))
            {
                DeviceCpu dc = new DeviceCpu(ele);
                DeviceCpu.List.Add(dc);
                var ele_devices = ele.Element("Devices");
                if (ele_devices != null)
                {
                    foreach (var ele_device in ele_devices.Elements("Device"))
                    {
                        Device? device = Device.Get(ele_device.Value);
                        if (device != null)
                        {
                            device.Cpu = dc;
                        }

                    }
                }
            }//读取Cpu型号
            // Devices still without a CPU get the first loaded one, or null if none loaded, and
            // the change is logged.
            foreach (Device d in Device.List)
            {
                if (d.Cpu == null)
                {
                    App.Log.WriteDate("{0}没有指定Cpu。现已指定默认Cpu。", d.Name);
                    d.Cpu = DeviceCpu.List.FirstOrDefault();
                }
            }
        }

    }
}
