/*
 * Describes one processor core kind, chosen at construction or by Load, and derives everything
 * core-specific from it: the embedded resource folder for source templates, the math library name
 * and the C extern declarations for the register areas. GenerateSource copies five embedded
 * template files into the build directory, reading them from the folder that AssemblySource
 * selects. Save and Load persist the core kind and DownlibOFile to an XElement. Setting
 * DownlibOFile, including during Load, raises PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System.Reflection;
using System.ComponentModel;
using Draverio.Common.Compile;

namespace Draverio.Core.Compile
{
    /// <summary>
    /// 芯片内核コンテキスト
    /// </summary>
    public class CortexContext : ICortexContext, INotifyPropertyChanged
    {
        /// <summary>
        /// Every derived property reads this field on each access, so a value replaced by Load
        /// takes effect immediately without any refresh.
        /// </summary>
        private Enum_Cortex e;
        /// <summary>
        /// 下位プログラムO出力時ファイル名編集情報
        /// </summary>
        private string downlibofile;

        // オ`バ`ライド関数区

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CortexContext(Enum_Cortex _e)
        {
            e = _e;
        }

        // メソッド区

        /// <summary>
        /// 内核Á
        /// </summary>
        public Enum_Cortex E
        {
            get { return e; }
        }

        /// <summary>
        /// ヤン表茻C^的リソ`ス_名
        /// </summary>
        public string AssemblySource
        {
            get
            {
                // Only M7 uses the "RT" folder; M3, M4 and any other value share "STM", so for M7
                // the template "downlib.c" is read from "Draverio.Core.Compile.RT.downlib.c".
                if (e == Enum_Cortex.M7)
                {
                    return "Draverio.Core.Compile.RT";
                }
                else
                {
                    return "Draverio.Core.Compile.STM";
                }
            }
        }
        /// <summary>
        /// 演算Zファイル_名
        /// </summary>
        public string MathLibFile
        {
            get
            {
                switch (e)
                {
                    case Enum_Cortex.M3: return "arm_cortexM3l_math";
                    case Enum_Cortex.M4: return "arm_cortexM4lf_math";
                    case Enum_Cortex.M7: return "arm_cortexM7lfdp_math";
                    // Any core value not listed above falls back to the M3 library name.
                    default: return "arm_cortexM3l_math";
                }
            }
        }
        /// <summary>
        /// 下位プログラムのビルド出力時ファイル名涓螭蚩冥
        /// </summary>
        public string DownlibOFile
        {
            get { return downlibofile; }
            set { _SetDownlibOFile(value); }
        }
        /// <summary>
        /// The setter goes through here so every assignment also notifies listeners; the event is
        /// raised even when the new value equals the old one.
        /// </summary>
        protected void _SetDownlibOFile(string value)
        {
            downlibofile = value;
            IvProp("DownlibOFile");
        }
        /// <summary>
        /// プロファイル育足
        /// </summary>
        /// <param name="xe">プロジェクト定x匹寻Xモ`ド</param>
        public void Save(XElement xe)
        {
            // The enum is stored by name so that Load can parse it back with Enum.TryParse.
            xe.SetV("Cortex", E.ToString());
            xe.SetV("DownlibOFile", DownlibOFile);
        }

        /// <summary>
        /// プロファイル取W
        /// </summary>
        /// <param name="xe">プロジェクト定x匹寻Xモ`ド</param>
        public void Load(XElement xe)
        {
            // The TryParse result is ignored; on a failed parse the out argument leaves e at the
            // enum's default value rather than the previous core.
            Enum.TryParse(xe.GetV("Cortex"), out e);
            // Assigning through the property rather than the field raises PropertyChanged for
            // DownlibOFile during loading.
            DownlibOFile = xe.GetV("DownlibOFile");
        }

        /// <summary>
        /// ビルド用ファイル群を生成する
        /// </summary>
        public void GenerateSource()
        {
            // Files are generated one after another, so if a later resource is missing, the files
            // written before it stay in the build directory.
            GenerateFile("downc.h");
            GenerateFile("downf.h");
            GenerateFile("downlib.h");
            GenerateFile("downlib.c");
            GenerateFile("downc_userempty.c");
        }

        /// <summary>
        /// ファイルを生成する
        /// </summary>
        /// <param name="filename">互证iやファイル名</param>
        protected void GenerateFile(string filename)
        {
            if (!Directory.Exists(CompileSystem.Dir_Build))
            {
                Directory.CreateDirectory(CompileSystem.Dir_Build);
            }
            // The resource name joins the folder and file name, e.g.
            // "Draverio.Core.Compile.STM.downlib.c"; an unknown name gives a null stream and the
            // reader constructor throws.
            StreamReader reader = new StreamReader(
                Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format("{0}.{1}", AssemblySource, filename))
            );
            // The false argument makes each generation overwrite any existing file of the same
            // name; the path is joined with a backslash.
            StreamWriter writer = new StreamWriter(string.Format("{0}\\{1}", CompileSystem.Dir_Build, filename), false);
            writer.Write(reader.ReadToEnd());
            reader.Close();
            writer.Close();

        }

        /// <summary>
        /// I域レジスタのc源文字列录
        /// </summary>
        public string[] GetRegisterExterns()
        {
            List<string> list = new List<string>();
            // The bit areas differ by core: M7 declares byte arrays, the other cores declare
            // 32-bit pointers under the same names.
            if (e == Enum_Cortex.M7)
            {
                list.Add("extern uint8_t XBit[];");
                list.Add("extern uint8_t YBit[];");
                list.Add("extern uint8_t MBit[];");
                list.Add("extern uint8_t CBit[];");
                list.Add("extern uint8_t TBit[];");
                list.Add("extern uint8_t SBit[];");
                list.Add("extern uint8_t EXBit[];");
                list.Add("extern uint8_t EYBit[];");
            }
            else
            {
                list.Add("extern uint32_t* XBit;");
                list.Add("extern uint32_t* YBit;");
                list.Add("extern uint32_t* MBit;");
                list.Add("extern uint32_t* CBit;");
                list.Add("extern uint32_t* TBit;");
                list.Add("extern uint32_t* SBit;");
                list.Add("extern uint32_t* EXBit;");
                list.Add("extern uint32_t* EYBit;");
            }
            
            // The word areas are declared identically for every core.
            list.Add("extern int16_t AIWord[];");
            list.Add("extern int16_t AOWord[];");
            list.Add("extern int16_t EAIWord[];");
            list.Add("extern int16_t EAOWord[];");
            list.Add("extern int16_t DWord[];");
            list.Add("extern int16_t VWord[];");
            list.Add("extern int16_t ZWord[];");
            list.Add("extern int16_t TVWord[];");
            list.Add("extern int16_t CVWord[];");
            // This is the only 32-bit word area; all the others are 16-bit.
            list.Add("extern int32_t CVDoubleWord[];");

            // The result always has 18 lines: eight bit areas followed by ten word areas.
            return list.ToArray();
        }

        /// <summary>
        /// プロパティ`涓螭扦蛏辘膜
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// プロパティ`涓螭~K知
        /// </summary>
        /// <param name="name">プロパティ`名</param>
        public void IvProp(string name)
        {
            // The check skips raising the event when no handler is subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
