/*
 * Holds the application's global state as static members: product and version data, references to
 * the core, main window and subsystems, collections of open editor views, startup info, and a
 * machine code derived from network adapter addresses. Other code reads and assigns these members
 * directly, so each single reference stays null until startup code sets it. LS must be set before
 * CorpoName is read, and MC before ShutdownIfBackwork runs. Closing goes through Shutdown, which
 * runs the teardown once, on the UI dispatcher when there is one; the Backwork variants only
 * forward to it when the start info calls for it. GetPCKeyCodeAsync fills PCKeyCode in the
 * background, so PCKeyCode stays null until that task finishes.
 */
using Draverio.Common.CAD;
using Draverio.Common.Commands;
using Draverio.Common.Compile;
using Draverio.Common.Compile.DirectlyAsse;
using Draverio.Common.Langs;
using Draverio.Common.Maths;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Common.UDVs.Editors;
using Draverio.Common.UDVs.Executes;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.Extensions;
using Draverio.UDVs;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Draverio.Common
{
    public class App
    {
        #region 项目基本信息

        // 项目全名、版本信息、初始化状态等
        public static string Name { get; set; } = "AlmeRo";
        /// <summary>
        /// Picks the English name when LS.Lang is 0 and the Chinese name for any other value, so LS
        /// must be assigned before this is read.
        /// </summary>
        public static string CorpoName { get { return LS.Lang == 0 ? CorpoNameEnglish : CorpoNameChinese; } }
        public static string CorpoNameEnglish { get; set; } = "Shenzhen Norrotor";
        public static string CorpoNameChinese { get; set; } = "示例科技";
        /// <summary>
        /// Version values are fixed here; only the two Ignore flags below have public setters.
        /// </summary>
        private static Version version_App = new Version() { Ver_Main = 3, Ver_Sub = 21, Ver_Modify = 9 };
        private static Version version_Iap = new Version() { Ver_Main = 3, Ver_Sub = 21, Ver_Modify = 9 };
        private static bool ignore_iap_version = false;
        private static bool ignore_upload_app_version = false;
        private static Version version_minordisasm = new Version() { Ver_Main = 3, Ver_Sub = 0, Ver_Modify = 0 };
        private static Version version_minormd5 = new Version() { Ver_Main = 3, Ver_Sub = 0, Ver_Modify = 0 };
        private static int version_dev = 201;
        private static int version_usbfile = 4096;
        private static string version_note = "Updated 2026/5/29";
        public static string StartupLanguage { get; set; } = "Chinese";
        public static Version Version_App { get { return version_App; } }
        public static Version Version_Iap { get { return version_Iap; } }
        public static bool Ignore_Iap_Version { get { return ignore_iap_version; } set { ignore_iap_version = value; } }
        public static bool Ignore_Upload_App_Version { get { return ignore_upload_app_version; } set { ignore_upload_app_version = value; } }
        public static Version Version_MinorDisasm { get { return version_minordisasm; } }
        public static Version Version_MinorMD5 { get { return version_minormd5; } }
        public static int Version_Dev { get { return version_dev; } }
        public static int Version_UsbFile { get { return version_usbfile; } }
        public static string Version_Note { get { return version_note; } }
        public static bool IsInitCompleted { get; set; } = false;

        #endregion
        #region 入口参数
        public static bool AlreadyStarter { get; set; } = true;
        /// <summary>
        /// Set only by _Shutdown, where it also guards against a second teardown.
        /// </summary>
        public static bool IsKilled { get; private set; } = false;
        #endregion
        #region 输出控件
        #region 软件本体控件
        private static IMainCore mc;
        public static IMainCore MC { get { return mc; } set { mc = value; } }

        private static IMainWindow mw;
        /// <summary>
        /// Setting a WPF Window here also registers it as Application.Current.MainWindow; other
        /// IMainWindow implementations are stored without that step.
        /// </summary>
        public static IMainWindow MW
        {
            get
            {
                return mw;
            }
            set
            {
                mw = value;
                if (MW is Window)
                    Application.Current.MainWindow = (Window)MW;
            }
        }

        private static LogSystem log;
        public static LogSystem Log { get { return log; } set { log = value; } }

        private static LangSystem ls;
        public static LangSystem LS { get { return ls; } set { ls = value; } }

        private static FontSystem fs;
        public static FontSystem FS { get { return fs; } set { fs = value; } }

        private static ColorSystem rs;
        public static ColorSystem RS { get { return rs; } set { rs = value; } }

        private static CommandSystem cs;
        public static CommandSystem CS { get { return cs; } set { cs = value; } }

        // 梯形图控件引用列表
        private static ActivableCollection<ILadView> lv = new ActivableCollection<ILadView>();
        /// <summary>
        /// The view collections are created once and exposed without a setter, so callers add and
        /// remove views rather than replace the collection; single views such as SV have setters
        /// instead.
        /// </summary>
        public static ActivableCollection<ILadView> LV { get { return lv; } }

        // FB图控件引用列表
        private static ActivableCollection<IFuncBlockView> fv = new ActivableCollection<IFuncBlockView>();
        public static ActivableCollection<IFuncBlockView> FV { get { return fv; } }

        // ST系统启用标记
        public static bool EnableSTBlock = false;

        // ST图控件引用列表
        private static ActivableCollection<IStView2> stv = new ActivableCollection<IStView2>();
        public static ActivableCollection<IStView2> STV { get { return stv; } }

        // STB控件引用列表
        private static ActivableCollection<ISTBIndepView> stbv = new ActivableCollection<ISTBIndepView>();
        public static ActivableCollection<ISTBIndepView> STBV { get { return stbv; } }

        // SFC图控件引用
        private static ISfcView sv;
        public static ISfcView SV { get { return sv; } set { sv = value; } }

        // Modbus编辑页面引用列表
        private static ActivableCollection<IModbusView> mv = new ActivableCollection<IModbusView>();
        public static ActivableCollection<IModbusView> MV { get { return mv; } }

        // 从站轴Modbus编辑页面引用列表
        private static ActivableCollection<ISDOModbusView> sdo_mv = new ActivableCollection<ISDOModbusView>();
        public static ActivableCollection<ISDOModbusView> SDO_MV { get { return sdo_mv; } }

        // CodeSys POU编辑页面引用列表
        private static ActivableCollection<IPouView> pv = new ActivableCollection<IPouView>();
        public static ActivableCollection<IPouView> PV { get { return pv; } }

        // GXWorks3梯形图AST编辑页面引用列表
        private static ActivableCollection<IGXW3LadView> gxw3lv = new ActivableCollection<IGXW3LadView>();
        public static ActivableCollection<IGXW3LadView> GXW3LV { get { return gxw3lv; } }

        // CodeSys 库管理页面引用列表
        private static ActivableCollection<ICsLibraryManagerView> cslmv = new ActivableCollection<ICsLibraryManagerView>();
        public static ActivableCollection<ICsLibraryManagerView> CsLMV { get { return cslmv; } }

        // CAD界面编辑器引用列表
        private static ActivableCollection<ICADEditor> cadeditor = new ActivableCollection<ICADEditor>();
        public static ActivableCollection<ICADEditor> CADEditor { get { return cadeditor; } }

        // UDV编辑器列表
        private static ActivableCollection<IUDVEditor> udveditor = new ActivableCollection<IUDVEditor>();
        public static ActivableCollection<IUDVEditor> UDVEditor { get { return udveditor; } }

        // UDV执行器列表
        private static ActivableCollection<IUDVExecutor> udvexec = new ActivableCollection<IUDVExecutor>();
        public static ActivableCollection<IUDVExecutor> UDVExec { get { return udvexec; } }

        // GCode输出界面引用列表
        private static ActivableCollection<IGCodeTextEditor> gcv = new ActivableCollection<IGCodeTextEditor>();
        public static ActivableCollection<IGCodeTextEditor> GCV { get { return gcv; } }

        // 图片替换规则
        public static List<ImagePatternReplaceTask> DLC_Images = new List<ImagePatternReplaceTask>();
        #endregion
        #region 编译器工具控件
        // 代码段反汇编（直接汇编）工具，应用于特定产品
        private static IDASystem das;
        public static IDASystem DAS { get { return das; } set { das = value; } }

        private static IDADSystem dads;
        public static IDADSystem DADS { get { return dads; } set { dads = value; } }
        #endregion
        #region 功能模块交互控件
        private static AppInteractionManager im;
        public static AppInteractionManager IM { get { return im; } set { im = value; } }

        private static IDraverioWaitor waitor;
        public static IDraverioWaitor Waitor { get { return waitor; } set { waitor = value; } }
        #endregion
        #region 软件启动参数
        private static CalnoRioStartInfo calnoriostartinfo;
        public static CalnoRioStartInfo CalnoRioStartInfo { get { return calnoriostartinfo; } set { calnoriostartinfo = value; } }

        private static MitarixDrawStartInfo samdrawstartinfo;
        public static MitarixDrawStartInfo MitarixDrawStartInfo { get { return samdrawstartinfo; } set { samdrawstartinfo = value; } }
        /// <summary>
        /// Uses the value system of MC.Pro, falling back to MC.HelpPro's when Pro or its VS is
        /// null; yields null when MC is null.
        /// </summary>
        public static IValSystem VS { get { return MC?.Pro?.VS ?? MC?.HelpPro?.VS; } }
        #endregion
        #region 电脑信息
        /// <summary>
        /// Directory that contains the running executable, resolved through the WinForms
        /// Application class on every read.
        /// </summary>
        public static string Path { get { return Directory.GetParent(System.Windows.Forms.Application.ExecutablePath).FullName; } }
        private static string pckeycode;
        /// <summary>
        /// Null until the task started by GetPCKeyCodeAsync completes.
        /// </summary>
        public static string PCKeyCode { get { return pckeycode; } }
        /// <summary>
        /// Returns immediately and does its work on a background task; the result only appears in
        /// PCKeyCode, and calling it again recomputes and overwrites it.
        /// </summary>
        public static void GetPCKeyCodeAsync()
        {
            Task.Factory.StartNew(() =>
            {
                // 根据网卡MAC地址生成一个机器码，用于版权问题录入
                Process p = new Process();
                StringBuilder sb = new StringBuilder();
                StringReader sr = null;
                List<byte[]> macs = new List<byte[]>();

                // 启动子进程以获取指令返回
                p.StartInfo.FileName = "ipconfig";
                // /all lists every adapter with its physical address; output is redirected so it
                // can be parsed without showing a console window.
                p.StartInfo.Arguments = "/all";
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.Start();

                // 等待子进程，并获取输出内容
                while (!p.HasExited)
                {
                    // Output is drained while the process runs and once more after it exits, so
                    // text written at the end is not lost.
                    sb.Append(p.StandardOutput.ReadToEnd());
                    Thread.Sleep(100);
                }
                sb.Append(p.StandardOutput.ReadToEnd());

                // 使用字符串阅读器统计所有MAC地址
                sr = new StringReader(sb.ToString());
                while (true)
                {
                    try
                    {
                        // 检测行是否物理地址，不是则读下一行
                        string line = sr.ReadLine();
                        // 读到空行则结束
                        if (line == null)
                            break;
                        // Only lines labelled as a physical address, in the Chinese or the English
                        // ipconfig output, are parsed.
                        if ((!line.Contains("物理地址"))
                         && (!line.Contains("Physical Address")))
                            continue;

                        // 筛选出有连字符的字符集（MAC地址的标志）
                        for (int i = 0; i < line.Length; i++)
                        {
                            // A MAC address is recognised by hyphens two and five characters after
                            // its start, as in the pattern XX-XX-XX.
                            if ((i + 5 < line.Length)
                             && (line[i + 2] == '-')
                             && (line[i + 5] == '-'))
                            {
                                List<byte> bytes = new List<byte>();
                                byte data = 0;
                                // Reads two-character chunks every three characters up to the end
                                // of the line; a chunk that is not valid hex is skipped rather
                                // than ending the address.
                                for (int j = i; j + 2 <= line.Length; j += 3)
                                {
                                    if (byte.TryParse(line.Substring(j, 2), System.Globalization.NumberStyles.HexNumber, null, out data))
                                        bytes.Add(data);
                                }
                                macs.Add(bytes.ToArray());
                                // Only the first address found on a line is taken.
                                break;
                            }
                        }
                    }
                    catch (EndOfStreamException)
                    {
                        // 如果读到末尾了仍继续读，则结束循环
                        break;
                    }
                }

                // 以8字节为基准，将所有MAC地址的字符集进行异或运算，得到一个8字节的master字符集
                byte[] master = new byte[8];
                // carrier cycles through 0 to 7 across all addresses together, so with two 6-byte
                // addresses the second starts at index 6, fills 6 and 7, then wraps and XORs into
                // 0 to 3.
                int carrier = 0;
                int temp = 0;
                StringBuilder builder = new StringBuilder();
                foreach (byte[] bytes in macs)
                    foreach (byte @byte in bytes)
                    {
                        master[carrier++] ^= @byte;
                        if (carrier >= master.Length)
                            carrier = 0;
                    }

                // 使用master字符集的每一个字节作为62进制算式的权重，输出一个62进制的新字符串，得到机器码
                for (int i = master.Length - 1; i >= 0; i--)
                {
                    // Each step appends the next master byte, from index 7 down to 0, to the
                    // remaining carry and emits base-62 digits while the carry is at least 62; at
                    // index 0 it also flushes any nonzero remainder.
                    temp <<= 8;
                    temp += master[i];
                    while ((temp >= 62) || ((temp > 0) && (i == 0)))
                    {
                        // Example: master[7]=200 gives 200%62=14 ('e') and carry 3; with
                        // master[6]=0 the carry becomes 768, giving 768%62=24 ('o') and carry 12.
                        // Digits 0-9 map to '0'-'9', 10-35 to 'a'-'z' and 36-61 to 'A'-'Z'.
                        int v62 = (int)(temp % 62);
                        temp /= 62;
                        if (v62 < 10)
                            builder.Append((char)(v62 + '0'));
                        else if (v62 < 36)
                            builder.Append((char)(v62 - 10 + 'a'));
                        else
                            builder.Append((char)(v62 - 36 + 'A'));
                    }
                }
                // Within each step digits are appended least significant first, and the string is
                // published only once it is complete.
                pckeycode = builder.ToString();
            }
            );
        }
        #endregion
        #region 软件关闭
        /// <summary>
        /// When a WPF application with a dispatcher exists, the teardown runs synchronously on its
        /// thread, where windows must be closed; otherwise it runs on the caller's thread.
        /// </summary>
        public static void Shutdown()
        {
            if (Application.Current?.Dispatcher != null)
            {
                Application.Current.Dispatcher?.Invoke(_Shutdown);
                return;
            }

            _Shutdown();
        }

        static void _Shutdown()
        {
            // Repeat calls return here, so teardown happens at most once.
            if (IsKilled)
                return;

            IsKilled = true;

            // Steps run in this order: dispose the core, close and then dispose the main window,
            // then shut down the application; each is wrapped so that a failure does not stop the
            // later steps.
            if (MC != null)
            {
                try { MC.Dispose(); }
                catch (Exception) { }
            }

            if (MW is Window)
            {
                try { ((Window)MW).Close(); }
                catch (Exception) { }
            }

            if (MW is IDisposable)
            {
                try { ((IDisposable)MW).Dispose(); }
                catch (Exception) { }
            }

            // If there is no current WPF application, the resulting exception is swallowed as
            // well.
            try
            {
                Application.Current.Shutdown();
            }
            catch (Exception) { }
        }

        public static void ShutdownIfBackwork()
        {
            // Acts only in Backwork mode and only when a MitarixDrawStartInfo was provided; MC must
            // not be null.
            if (!MC.Backwork)
                return;
            if (MitarixDrawStartInfo == null)
                return;

            // Any exception raised during shutdown is swallowed here.
            try
            {
                Shutdown();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Shuts down only when the start info's Code is among codes and ShutdownIfBackwork's own
        /// conditions also hold; an empty codes list never matches.
        /// </summary>
        public static void ShutdownIfBackworkAndHits(params MitarixDrawCode[] codes)
        {
            if (MitarixDrawStartInfo == null)
                return;
            if (!codes.Contains(MitarixDrawStartInfo.Code))
                return;

            ShutdownIfBackwork();
        }

        #endregion
        #endregion

        /// <summary>
        /// Builds two old/new image pairs from resources in the Draverio.View assembly.
        /// </summary>
        public static void DLC_Images_Load()
        {
            List<ImagePatternReplaceTask> list = new List<ImagePatternReplaceTask>();

            list.Add(new ImagePatternReplaceTask(
                new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Customlizes/p20_old.png", UriKind.RelativeOrAbsolute)),
                new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Customlizes/p20_new.png", UriKind.RelativeOrAbsolute))
                ));

            list.Add(new ImagePatternReplaceTask(
                new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Customlizes/p21_old.png", UriKind.RelativeOrAbsolute)),
                new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Customlizes/p21_new.png", UriKind.RelativeOrAbsolute))
                ));

            // The list is filled locally and then swapped in by one assignment instead of being
            // modified in place.
            DLC_Images = list;
        }
        public static bool ExportLangSystem { get; set; } = false;
    }
}
