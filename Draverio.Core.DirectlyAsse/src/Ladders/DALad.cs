/*
 * Wraps one Lad ladder program, turns each of its nets into a DALadBlock tree, and holds the
 * contexts, disassembly entries, address tables and machine programs that go with it. Build must
 * run before Blocks holds anything: it clears the list and rebuilds it in net order, passing this
 * object to DALadBlock.Build. DebugPrint writes through ExeCtx, so ExeCtx must be set before it is
 * called. After Dispose the block list and Lad are null, so a later Build would throw.
 */
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.Machines;
using Draverio.Core.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.Ladders {
    /// <summary>
    /// 一つのLadを構築する
    /// </summary>
    public partial class DALad
        : IDisposable
    {
        #region 字段及属性

        /// <summary>
        /// Set only by the constructor; Build reads its Nets, and Dispose sets it to null.
        /// </summary>
        Lad lad;    // LADのrootボッコの情報
        /// <summary>
        /// Holds one entry per net of lad, in the same order, once Build has run.
        /// </summary>
        List<DALadBlock> blocks;    // 全てのボッコ情報
        DALadExeContext exectx;     // 実行用環境配置
        DALadArgContext argctx;     // 変数やコードの所存位置配置
        DADMemoryStream disasmdata;     // 逆アルに用いるメモリストリーム
        DADEntry initentry;
        DADEntry callentry;
        /// <summary>
        /// These tables are exposed as IList, so callers can change their contents, not just read
        /// them.
        /// </summary>
        List<int> wordzoneindics;   // 整体領域を示すテーブル
        List<int> comaddrindics;    // COM領域を示すテーブル
        List<KeyValuePair<int, uint>> comaddrdies;  // 逆アルCOM領域の目的地
        uint globaladdress;     // 全ての幅庁に有りアドレスを参照するため、hubプログラムから連写置いた_Lad_globalのアドレス
        uint globalsize;    // 同逆和、データ大きさ。
        DAMachineCodeProgram initmachineprogram;    // 適用環境構築初期化プログラム
        DAMachineCodeProgram inithubmachineprogram;
        DAMachineCodeProgram machineprogram;        // 実行部プログラム
        IDAOtherASMData otherasm_init;
        IDAOtherASMData otherasm_inithub;
        IDAOtherASMData otherasm_exec;

        /// <summary>LADのrootボッコの情報</summary>
        public Lad Lad {
            get { return this.lad; }
        }
        
        /// <summary>
        /// Returns the live list, not a copy, so a later Build or Dispose changes what a caller
        /// holding it sees.
        /// </summary>
        public IList<DALadBlock> Blocks {
            get { return this.blocks; }
        }

        /// <summary>実行用環境配置</summary>
        public DALadExeContext ExeCtx {
            get { return this.exectx; }
            set { this.exectx = value; }
        }

        /// <summary>変数やコードの所存位置配置</summary>
        public DALadArgContext ArgCtx {
            get { return this.argctx; }
            set { this.argctx = value; }
        }

        /// <summary>逆アルに用いるメモリストリーム</summary>
        public DADMemoryStream DisasmData {
            get { return this.disasmdata; }
            set { this.disasmdata = value; }
        }

        /// <summary>バイナリ上場出された逆アル結果</summary>
        public DADEntry InitEntry {
            get { return this.initentry; }
            set { this.initentry = value; }
        }

        /// <summary>バイナリ上場出された逆アル結果</summary>
        public DADEntry CallEntry {
            get { return this.callentry; }
            set { this.callentry = value; }
        }

        /// <summary>整体領域を示すテーブル</summary>
        public IList<int> WordZoneIndics {
            get { return this.wordzoneindics; }
        }

        /// <summary>COM領域を示すテーブル</summary>
        public IList<int> ComAddrIndics {
            get { return this.comaddrindics; }
        }

        /// <summary>逆アルcom領域の目的地</summary>
        public IList<KeyValuePair<int, uint>> ComAddrDies {
            get { return this.comaddrdies; }
        }

        /// <summary>
        /// 全ての幅庁に有りアドレスを参照するため、hubプログラムから連写置いた_Lad_globalのアドレス
        /// </summary>
        public uint GlobalAddress {
            get { return this.globaladdress; }
        }

        /// <summary>同逆和、データ大きさ。</summary>
        public uint GlobalSize {
            get { return this.globalsize; }
        }

        /// <summary>適用環境構築初期化プログラム</summary>
        public DAMachineCodeProgram InitMachineProgram {
            get { return this.initmachineprogram; }
        }

        /// <summary>適用環境構築初期化プログラム</summary>
        public DAMachineCodeProgram InitHubMachineProgram {
            get { return this.inithubmachineprogram; }
        }

        /// <summary>実行部プログラム</summary>
        public DAMachineCodeProgram MachineProgram {
            get { return this.machineprogram; }
        }

        public IDAOtherASMData OtherASM_Init { get { return this.otherasm_init; } }
        public IDAOtherASMData OtherASM_InitHub { get { return this.otherasm_inithub; } }
        public IDAOtherASMData OtherASM_Exec { get { return this.otherasm_exec; } }

        #endregion


        #region 调试控件

        /// <summary>
        /// Walks depth-first in pre-order, printing a node before its children. A block with a
        /// DAUnit prints E, One, ThumbIndex and ThumbCount; any other block prints E and its child
        /// count. Recursion goes one call deeper for each level of the tree.
        /// </summary>
        public void DebugPrint(DALadBlock block) {
            if (block.DAUnit != null) {
                this.exectx.DebugWriteLine("{0} {1} {2} {3}"
                    , block.E, block.One, block.DAUnit.ThumbIndex, block.DAUnit.ThumbCount);
            } else {
                this.exectx.DebugWriteLine("{0} {1}", block.E, block.Items.Count());
            }
            foreach (var child in block.Items) {
                this.DebugPrint(child);
            }
        }

        #endregion
        
        /// <summary>
        /// The block list starts empty; the contexts, entries and tables keep their default values
        /// until set.
        /// </summary>
        public DALad(Lad _lad) {
            this.lad = _lad;
            this.blocks = new List<DALadBlock>();
        }

        /// <summary>
        /// Clearing before nulling empties the list for any caller still holding it through Blocks.
        /// </summary>
        public void Dispose() {
            if (this.blocks != null) this.blocks.Clear();
            this.lad = null;
            this.blocks = null;
        }

        #region 构建

        /// <summary>
        /// 构建DALad
        /// </summary>
        public void Build() {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // Clearing first makes a repeated Build replace the blocks rather than append a second
            // copy.
            this.blocks.Clear();
            foreach (var net in this.lad.Nets) {
                // Passing this lets each block reach the owner's contexts and tables while it is
                // built.
                var block = DALadBlock.Build(this, net);
                this.blocks.Add(block);
            }
            // Elapsed time is read before Stop, while the watch is still running, and is reported
            // as both ticks and milliseconds.
            Trace.WriteLine(string.Format("[{0}]{1} build delay {2} ticks({3} ms)."
                , DateTime.Now.ToLongTimeString(), this.lad.Name
                , sw.ElapsedTicks, sw.ElapsedMilliseconds));
            sw.Stop();
        }

        #endregion


        #region 导出C语言实现

        /// <summary>
        /// 导出完整C语言文件
        /// </summary>
        /// <param name="filename"></param>
        public void ToCFinal(string filename) {
            // The false argument makes the writer overwrite any existing file rather than append
            // to it.
            StreamWriter sw = new StreamWriter(filename, false);
            // Passes the same file name and the open writer to the four-argument overload with
            // both flags true. Closing the writer afterwards flushes whatever was written to the
            // file.
            this.ToCFinal(filename, sw, true, true);
            sw.Close();
        }

        #endregion
    }
}
