using Draverio.Common.Compile;
using System.Linq;
using System.Text;

namespace Draverio.Core.Compile
{
    /// <summary>
    /// gcc参数
    /// </summary>
    public class GccArg : IGccArg
    {
        /// <summary>
        /// 空
        /// </summary>
        public static readonly GccArg Empty = new GccArg(null, string.Empty);

        /// <summary>
        /// 编译时增加调式信息
        /// </summary>
        public static readonly GccArg G = new GccArg(null, "-g");
        /// <summary>
        /// 输出文件名
        /// </summary>
        public static readonly GccArg O = new GccArg(null, "-o");
        /// <summary>
        /// 输出二进制
        /// </summary>
        public static readonly GccArg O_Binary = new GccArg(null, "-O binary");
        /// <summary>
        /// 链接脚本
        /// </summary>
        public static readonly GccArg T = new GccArg(null, "-T");
        /// <summary>
        /// 链接脚本搜索路径
        /// </summary>
        public static readonly GccArg L = new GccArg(null, "-L");
        /// <summary>
        /// 头文件搜索路径
        /// </summary>
        public static readonly GccArg I = new GccArg(null, "-I");
        /// <summary>
        /// 静态库链接脚本
        /// </summary>
        public static readonly GccArg T_Libs = new GccArg(null, "-T libs.ld");
        /// <summary>
        /// 段链接脚本
        /// </summary>
        public static readonly GccArg T_Sections = new GccArg(null, "-T sections.ld");
        /// <summary>
        /// cortex-m3
        /// </summary>
        public static readonly GccArg Cpu_Cortex_M3 = new GccArg(null, "-mcpu=cortex-m3");
        /// <summary>
        /// cortex-m4
        /// </summary>
        public static readonly GccArg Cpu_Cortex_M4 = new GccArg(null, "-mcpu=cortex-m4");
        /// <summary>
        /// cortex-m7
        /// </summary>
        public static readonly GccArg Cpu_Cortex_M7 = new GccArg(null, "-mcpu=cortex-m7");
        /// <summary>
        /// cortex-m4
        /// </summary>
        public static readonly GccArg Fpu_Fpv4_Sp_D16 = new GccArg(null, "-mfpu=fpv4-sp-d16");
        /// <summary>
        /// cortex-m7
        /// </summary>
        public static readonly GccArg Fpu_Fpv5_D16 = new GccArg(null, "-mfpu=fpv5-d16");
        /// <summary>
        /// c编译器标准
        /// </summary>
        public static readonly GccArg Std_Gnu11 = new GccArg(null, "-std=gnu11");
        /// <summary>
        /// c++编译器标准
        /// </summary>
        public static readonly GccArg Std_Cpp11 = new GccArg(null, "-std=gnu++11");
        /// <summary>
        /// 浮点指令使用硬件指令
        /// </summary>
        public static readonly GccArg Float_Abi_Hard = new GccArg(null, "-mfloat-abi=hard");
        /// <summary>
        /// 浮点指令不使用硬件指令
        /// </summary>
        public static readonly GccArg Float_Abi_Soft = new GccArg(null, "-mfloat-abi=soft");
        /// <summary>
        /// 浮点指令在某些条件下使用硬件指令
        /// </summary>
        public static readonly GccArg Float_Abi_Softfp = new GccArg(null, "-mfloat-abi=softfp");
        /// <summary>
        /// thumb指令
        /// </summary>
        public static readonly GccArg Thumb = new GccArg(null, "-mthumb");
        /// <summary>
        /// 非对齐访问
        /// </summary>
        public static readonly GccArg Unaligned_Access = new GccArg(null, "-munaligned-access");
        /// <summary>
        /// 不使用默认启动代码
        /// </summary>
        public static readonly GccArg Nostartfiles = new GccArg(null, "-nostartfiles");
        /// <summary>
        /// 移除未使用的内存段
        /// </summary>
        public static readonly GccArg GC_Sections = new GccArg(null, "-gc-sections");
        /// <summary>
        /// nanolib
        /// </summary>
        public static readonly GccArg U_Printf_Float = new GccArg(null, "-u_printf_float");
        /// <summary>
        /// nanolib
        /// </summary>
        public static readonly GccArg Specs_Nano = new GccArg(null, "--specs=nano.specs");
        /// <summary>
        /// 链接全部内存
        /// </summary>
        public static readonly GccArg Wl_Whole_Archive = new GccArg(null, "-Wl,--whole-archive");
        /// <summary>
        /// 只链接使用的内存
        /// </summary>
        public static readonly GccArg Wl_No_Whole_Archive = new GccArg(null, "-Wl,--no-whole-archive");
        /// <summary>
        /// math
        /// </summary>
        public static readonly GccArg Lm = new GccArg(null, "-lm");
        /// <summary>
        /// ldscripts
        /// </summary>
        public static readonly GccArg Lib_Ldscripts = new GccArg(null, "-Lldscripts");
        /// <summary>
        /// lib math
        /// </summary>
        public static readonly GccArg Lib_Arm_CortexM3l_Math = new GccArg(null, "-larm_cortexM3l_math");
        /// <summary>
        /// lib math
        /// </summary>
        public static readonly GccArg Lib_Arm_CortexM4lf_Math = new GccArg(null, "-larm_cortexM4lf_math");
        /// <summary>
        /// 操作系统
        /// </summary>
        public static readonly GccArg Lib_Freertos = new GccArg(null, "-lfreertos");
        /// <summary>
        /// 开源网络库
        /// </summary>
        public static readonly GccArg Lib_Lwip = new GccArg(null, "-llwip");
        /// <summary>
        /// 将下面的参数将直接传送给链接器
        /// </summary>
        public static readonly GccArg XLinker = new GccArg(null, "-Xlinker");
        /// <summary>
        /// 优化等级2
        /// </summary>
        public static readonly GccArg O2 = new GccArg(null, "-O2");
        /// <summary>
        /// 优化等级3
        /// </summary>
        public static readonly GccArg O3 = new GccArg(null, "-O3");
        /// <summary>
        /// char类型为有符号
        /// </summary>
        public static readonly GccArg Signed_Char = new GccArg(null, "-fsigned-char");
        /// <summary>
        /// 将每个function放置到不同的段
        /// </summary>
        public static readonly GccArg Function_Sections = new GccArg(null, "-ffunction-sections");
        /// <summary>
        /// 将每个变量放置到不同的段
        /// </summary>
        public static readonly GccArg Data_Sections = new GccArg(null, "-fdata-sections");
        /// <summary>
        /// Tells gcc not to assume a hosted C library environment.
        /// </summary>
        public static readonly GccArg Freestanding = new GccArg(null, "-ffreestanding");
        /// <summary>
        /// 单精度浮点
        /// </summary>
        public static readonly GccArg Single_Precision_Constant = new GccArg(null, "-fsingle-precision-constant");
        /// <summary>
        /// 关闭异常
        /// </summary>
        public static readonly GccArg No_Exceptions = new GccArg(null, "-fno-exceptions");
        /// <summary>
        /// 关闭生成临时文件，而使用管道
        /// </summary>
        public static readonly GccArg Pipe = new GccArg(null, "-pipe");
        /// <summary>
        /// 编译器状态
        /// </summary>
        public static readonly GccArg Time = new GccArg(null, "-time");
        /// <summary>
        /// 仅生成汇编代码
        /// </summary>
        public static readonly GccArg S = new GccArg(null, "-S");
        /// <summary>
        /// make 多核编译
        /// </summary>
        public static readonly GccArg J8 = new GccArg(null, "-j8");
        /// <summary>
        /// These two are objcopy options rather than gcc ones. The first drops the .ladder section
        /// from the output, and the second keeps only that section.
        /// </summary>
        public static readonly GccArg RemoveSection_Ladder = new GccArg(null, "--remove-section=.ladder");
        public static readonly GccArg OnlySection_Ladder = new GccArg(null, "--only-section=.ladder");

        /// <summary>
        /// 隶属于哪个gcc任务
        /// </summary>
        private GccTask parent;
        /// <summary>
        /// 参数文本
        /// </summary>
        private string text;

        /// <summary>
        /// 输入文件索引
        /// </summary>
        private int fi;
        /// <summary>
        /// 输出文件索引
        /// </summary>
        private int fo;
        /// <summary>
        /// 文件范围数量
        /// </summary>
        private int fn;
        /// <summary>
        /// 全部文件
        /// </summary>
        private bool fa;

        /// <summary>
        /// 使用给定参数初始化参数
        /// </summary>
        /// <param name="_parent">隶属于哪个gcc任务</param>
        /// <param name="_text">参数文本</param>
        public GccArg(GccTask _parent, string _text)
        {
            // A value of -1 for fi and fo means no file is appended, and fn defaults to one file.
            parent = _parent;
            text = _text;
            fi = -1;
            fo = -1;
            fn = 1;
            fa = false;
        }

        /// <summary>
        /// 手动释放
        /// </summary>
        public void Dispose()
        {
            // Only the task link is dropped. Text and file selection remain, so ToString
            // afterwards renders the bare text.
            parent = null;
        }
        /// <summary>
        /// 转换为该参数的命令行文本
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Every token, the text included, ends in a space, so rendered arguments can be joined
            // straight into one command line. Empty renders as a single space.
            StringBuilder b = new StringBuilder();
            b.Append(text);
            b.Append(" ");

            // Files are appended only when the argument belongs to a task and the range
            // fi..fi+fn-1 fits in SourceFiles. For example, fi=2 and fn=3 emit SourceFiles[2], [3]
            // and [4], which needs at least five files. With fa set the whole list is emitted, but
            // the same range check still has to pass first.
            if (parent != null && fi >= 0 && fi + fn - 1 < parent.SourceFiles.Count())
            {
                if (fa)
                {
                    foreach (string s in parent.SourceFiles)
                    {
                        b.Append(string.Format("\"{0}\" ", s));
                    }
                }
                else
                {
                    for (int i = fi; i < fi + fn; i++)
                    {
                        b.Append(string.Format("\"{0}\" ", parent.SourceFiles[i]));
                    }
                }
            }

            // Outputs follow the same rule against TargetFiles. Both blocks emit if fi and fo are
            // both set, inputs first. Input and Output reset the other index to -1, so only one
            // side appears.
            if (parent != null && fo >= 0 && fo + fn - 1 < parent.TargetFiles.Count())
            {
                if (fa)
                {
                    foreach (string s in parent.TargetFiles)
                    {
                        b.Append(string.Format("\"{0}\" ", s));
                    }
                }
                else
                {
                    for (int o = fo; o < fo + fn; o++)
                    {
                        b.Append(string.Format("\"{0}\" ", parent.TargetFiles[o]));
                    }
                }
            }

            return b.ToString();
        }

        /// <summary>
        /// 隶属于哪个gcc任务
        /// </summary>
        public GccTask Parent
        {
            get { return parent; }
            set { parent = value; }
        }
        /// <summary>
        /// 隶属于哪个gcc任务
        /// </summary>
        IGccTask IGccArg.Parent
        {
            // The setter casts, so assigning an IGccTask that is not a GccTask throws
            // InvalidCastException.
            get { return Parent; }
            set { Parent = (GccTask)value; }
        }
        /// <summary>
        /// 参数文本
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        /// <summary>
        /// 输入文件的索引
        /// </summary>
        public int FI
        {
            get { return fi; }
            set { fi = value; }
        }
        /// <summary>
        /// 输出文件的索引
        /// </summary>
        public int FO
        {
            get { return fo; }
            set { fo = value; }
        }
        /// <summary>
        /// 文件范围数量
        /// </summary>
        public int FN
        {
            get { return fn; }
            set { fn = value; }
        }
        /// <summary>
        /// 全部文件
        /// </summary>
        public bool FA
        {
            get { return fa; }
            set { fa = value; }
        }

        /// <summary>
        /// 复制自身
        /// </summary>
        /// <param name="_parent">归属于哪个任务</param>
        /// <returns></returns>
        public IGccArg Clone(IGccTask _parent)
        {
            // The file selection is copied, so the same argument can be reused under another task.
            // The cast throws InvalidCastException if the task is not a GccTask.
            return new GccArg((GccTask)_parent, text) { FI = FI, FO = FO, FN = FN, FA = FA };
        }
        /// <summary>
        /// 输入文件
        /// </summary>
        /// <param name="_fi"></param>
        /// <returns></returns>
        public IGccArg Input(int _fi)
        {
            // This returns a new argument with the same parent and leaves this one unchanged, so
            // the shared static instances stay unbound. On a static instance the parent is null,
            // and no file is rendered until Parent is set or the argument is cloned into a task.
            return new GccArg(parent, text) { FI = _fi, FO = -1, FN = 1, FA = false };
        }
        /// <summary>
        /// 输入文件
        /// </summary>
        /// <param name="_fi"></param>
        /// <param name="_fn"></param>
        /// <returns></returns>
        public IGccArg Input(int _fi, int _fn)
        {
            // _fn counts files from _fi. A range that runs past SourceFiles renders no input files
            // at all, not a partial list.
            return new GccArg(parent, text) { FI = _fi, FO = -1, FN = _fn, FA = false };
        }
        /// <summary>
        /// 输出结果
        /// </summary>
        /// <param name="_fo"></param>
        /// <returns></returns>
        public IGccArg Output(int _fo)
        {
            return new GccArg(parent, text) { FI = -1, FO = _fo, FN = 1, FA = false };
        }
        /// <summary>
        /// 输出文件
        /// </summary>
        /// <param name="_fo"></param>
        /// <param name="_fn"></param>
        /// <returns></returns>
        public IGccArg Output(int _fo, int _fn)
        {
            return new GccArg(parent, text) { FI = -1, FO = _fo, FN = _fn, FA = false };
        }
    }
}
