/*
 * Holds a Thumb instruction list and the RV32 instructions built from it, plus lookup tables that
 * map Thumbs, labels, constant zones and pinned ladder, STL, FBD and ST blocks to each other.
 * NormalizeThumb copies its input Thumbs and contexts into fields, then runs a fixed chain of
 * passes in which later passes read the tables earlier ones filled. NormalizeInitialize empties
 * those tables at the start of every run, and Dispose empties them too. For STB work the chain
 * stops after register distribution; otherwise NormalizeFinalize numbers the RV32 instructions and
 * writes each pinned block's start index and instruction count back onto its owner.
 */
using Draverio.Core.DirectlyAsse.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    using Assemblies = Draverio.Core.DirectlyAsse.Assemblies;

    public partial class DARV32Program : IDAOtherASMData, IDisposable
    {
        private DARV32FromARM fromarm;
        private string entryname;
        private uint address;
        private int size;
        /// <summary>
        /// Replaced by exectx.GP_Address in NormalizeInitialize whenever a context is set, so a
        /// value given through the GP setter only lasts while exectx is null.
        /// </summary>
        private uint gp;
        private DALadExeContext exectx;
        private DALadArgContext argctx;
        private DALad dalad;
        private OtherASM_ProgramWork progwork;
        private object progwork_datacontext;
        private TranOperandRV32_Flag _tranOperandRV32_Flag;
        private AliveRegionContext arc_stb_out;

        /// <summary>
        /// Refilled by copying the caller's list at each NormalizeThumb, so later changes to the
        /// caller's list are not seen here.
        /// </summary>
        private List<Assemblies.DAThumb> thumblist = new List<Assemblies.DAThumb>();
        /// <summary>
        /// NormalizeInitialize leaves this list alone; only Dispose clears it. NormalizeFinalize
        /// gives its entries their InstIds in list order.
        /// </summary>
        private List<DARV32Inst> insts = new List<DARV32Inst>();
        private Dictionary<Assemblies.DAThumb, int> thumb2indics = new Dictionary<Assemblies.DAThumb, int>();
        private Dictionary<Assemblies.DAThumb, ulong> thumb2usedmask = new Dictionary<Assemblies.DAThumb, ulong>();
        private Dictionary<string, Assemblies.DAThumb> name2labs = new Dictionary<string, Assemblies.DAThumb>();
        private Dictionary<Assemblies.DAThumb, List<Assemblies.DAThumb>> lab2srcs = new Dictionary<Assemblies.DAThumb, List<Assemblies.DAThumb>>();
        private Dictionary<Assemblies.DAThumb, uint> bl2addrs = new Dictionary<Assemblies.DAThumb, uint>();
        private List<AliveRegionContext> aliveregions = new List<AliveRegionContext>();
        private List<AliveRegionForRegisterUsed> regused_flist = new List<AliveRegionForRegisterUsed>();
        private List<AliveRegionForRegisterUsed> regused_reports = new List<AliveRegionForRegisterUsed>();
        private List<string> regs_keepbycallee = new List<string>();
        private DARV32ConstFolding const_folding;

        private Dictionary<string, DARV32ConstZone> czs_labstart = new Dictionary<string, DARV32ConstZone>();

        private Dictionary<string, DARV32Inst> insts_label_obj = new Dictionary<string, DARV32Inst>();
        private Dictionary<DARV32Inst, OperandLabel> insts_label_op = new Dictionary<DARV32Inst, OperandLabel>();

        /// <summary>
        /// One map per block source type. NormalizeFinalize walks all four in turn and writes each
        /// entry's index range back to its owner.
        /// </summary>
        private Dictionary<DALadBlock, DALadBlock_PinRV32> blks_pinrv32s = new Dictionary<DALadBlock, DALadBlock_PinRV32>();
        private Dictionary<STLs.DAStlBlock, DALadBlock_PinRV32> stl_blks_pinrv32s = new Dictionary<STLs.DAStlBlock, DALadBlock_PinRV32>();
        private Dictionary<FBDs.DAFbdBlock, DALadBlock_PinRV32> fbd_blks_pinrv32s = new Dictionary<FBDs.DAFbdBlock, DALadBlock_PinRV32>();
        private Dictionary<STs.DAStBlock, DALadBlock_PinRV32> st_blks_pinrv32s = new Dictionary<STs.DAStBlock, DALadBlock_PinRV32>();
        private Dictionary<Assemblies.DAThumb, List<DALadBlock_PinRV32>> blks_thumbbacks = new Dictionary<Assemblies.DAThumb, List<DALadBlock_PinRV32>>();
        private Dictionary<DARV32Inst, List<DALadBlock_PinRV32>> blks_rv32backs = new Dictionary<DARV32Inst, List<DALadBlock_PinRV32>>();

        /// <summary>
        /// Public and untouched by NormalizeInitialize and Dispose, so its contents stay across
        /// runs.
        /// </summary>
        public readonly HashSet<Assemblies.DAThumb> NoStackCalcs = new HashSet<Assemblies.DAThumb>();

        /// <summary>
        /// The constant-folding helper gets a reference to this program, so it can work on the same
        /// state.
        /// </summary>
        public DARV32Program(DARV32FromARM _fromarm)
        {
            this.fromarm = _fromarm;
            this.const_folding = new DARV32ConstFolding(this);
        }

        /// <summary>
        /// Clears the lookup tables through NormalizeInitialize first, while exectx is still set.
        /// It then empties both instruction lists and drops the contexts and the converter, after
        /// which FromARM returns null.
        /// </summary>
        public void Dispose()
        {
            NormalizeInitialize();
            thumblist.Clear();
            insts.Clear();
            this.const_folding?.Dispose();

            exectx = null;
            argctx = null;
            dalad = null;
            fromarm = null;
            const_folding = null;
        }

        public DARV32FromARM FromARM
        {
            get
            {
                return fromarm;
            }
        }

        public List<Assemblies.DAThumb> ThumbList
        {
            get
            {
                return thumblist;
            }
        }

        public List<DARV32Inst> Insts
        {
            get
            {
                return insts;
            }
        }

        public string EntryName
        {
            get
            {
                return entryname;
            }
            set
            {
                this.entryname = value;
            }
        }

        public uint Address
        {
            get
            {
                return this.address;
            }
            set
            {
                this.address = value;
            }
        }

        public int Size
        {
            get
            {
                return this.size;
            }
            set
            {
                this.size = value;
            }
        }

        public uint GP
        {
            get
            {
                return this.gp;
            }
            set
            {
                this.gp = value;
            }
        }

        public OtherASM_ProgramWork ProgWork
        {
            get
            {
                return progwork;
            }
            set
            {
                this.progwork = value;
            }
        }

        public object ProgWork_DataContext
        {
            get
            {
                return progwork_datacontext;
            }
            set
            {
                this.progwork_datacontext = value;
            }
        }

        public List<string> Regs_KeepByCallee
        {
            get
            {
                return regs_keepbycallee;
            }
        }

        /// <summary>
        /// Each call resets the program: the Thumb list is replaced, the contexts and work kind are
        /// stored, and every pass runs again from the start.
        /// </summary>
        public void NormalizeThumb(IList<Assemblies.DAThumb> thumblist,
            DALad dalad, DALadExeContext exectx, DALadArgContext argctx, OtherASM_ProgramWork progwork)
        {
            this.thumblist.Clear();
            this.thumblist.AddRange(thumblist);

            this.dalad = dalad;
            this.exectx = exectx;
            this.argctx = argctx;
            this.progwork = progwork;

            // A callback that does nothing; it receives each pass name after that pass finishes.
            Action<string> Report = (message) =>
            {
            };

            // The static ConstFolding switch decides whether the folding search runs at all. When
            // it does, it runs before NormalizeInitialize clears the tables.
            if (DARV32Program.ConstFolding)
            {
                const_folding.Find();

                Report("DAImmeRdExchanger.Find");
            }

            // Runs after exectx is assigned above, so gp takes the GP address from the new context
            // and not the previous one.
            NormalizeInitialize();

            Report(nameof(NormalizeInitialize));

            Blk_PinRV32_Initialize();

            Report(nameof(Blk_PinRV32_Initialize));

            NormalizeStackUsed();

            Report(nameof(NormalizeStackUsed));

            // The register name is passed as it stands. The label sent to Report afterwards
            // differs from it.
            OptimizeMultiRd("r8");

            Report(nameof(OptimizeMultiRd) + "(" + "s" + ")");

            OptimizeMovs();

            Report(nameof(OptimizeMovs));

            NormalizeIncludedSTBs();

            Report(nameof(NormalizeIncludedSTBs));

            GetAllLabelSources();

            Report(nameof(GetAllLabelSources));

            GetAllBLFuncAddresses();

            Report(nameof(GetAllBLFuncAddresses));

            GetAllRegUsedMasks();

            Report(nameof(GetAllRegUsedMasks));

            GetAllAliveRegionLeafs();

            Report(nameof(GetAllAliveRegionLeafs));

            DistriRV32LargeFieldFirst();

            Report(nameof(DistriRV32LargeFieldFirst));

            DistriRV32AllApplies();

            Report(nameof(DistriRV32AllApplies));

            // STB work stops here, so no RV32 translation, constant zones, relaxation or
            // finalization takes place, and block index ranges are not written back.
            if (progwork == OtherASM_ProgramWork.STB)
            {
                return;
            }

            // The remaining passes need the register distribution above and run in this fixed
            // order. NormalizeFinalize comes last because it numbers the final instruction list.
            CalleeKeepRegisters();

            Report(nameof(CalleeKeepRegisters));

            NormalizeThumb2RV32();

            Report(nameof(NormalizeThumb2RV32));

            Blk_PinRV32_ConnectRV32s();

            Report(nameof(Blk_PinRV32_ConnectRV32s));

            DistriConstantZone();

            Report(nameof(DistriConstantZone));

            LinkerRelaxation();

            Report(nameof(LinkerRelaxation));

            NormalizeFinalize();

            Report(nameof(NormalizeFinalize));
        }

        /// <summary>
        /// Empties every per-run table so no entries from an earlier run leak into this one. The
        /// Thumb and RV32 lists themselves are kept.
        /// </summary>
        private void NormalizeInitialize()
        {
            thumb2indics.Clear();
            thumb2usedmask.Clear();
            name2labs.Clear();

            lab2srcs.Clear();
            bl2addrs.Clear();

            aliveregions.Clear();

            regused_reports.Clear();

            this.regs_keepbycallee.Clear();

            this.insts_label_obj.Clear();
            this.insts_label_op.Clear();

            this.czs_labstart.Clear();

            this.blks_pinrv32s.Clear();
            this.blks_thumbbacks.Clear();
            this.blks_rv32backs.Clear();
            this.stl_blks_pinrv32s.Clear();
            this.fbd_blks_pinrv32s.Clear();
            this.st_blks_pinrv32s.Clear();

            if (this.exectx != null)
            {
                this.gp = this.exectx.GP_Address;
            }
        }

        /// <summary>
        /// ManageInstId receives the running id and returns the next one, so ids follow the order
        /// of insts. Block ranges are computed only after every instruction has its id.
        /// </summary>
        private void NormalizeFinalize()
        {
            int instid = 0;

            foreach (var inst in this.insts)
            {
                instid = ManageInstId(inst, instid);
            }

            // The four per-type maps are walked as one sequence; each entry is handled the same
            // way.
            foreach (var blk in blks_pinrv32s.Values.Concat(stl_blks_pinrv32s.Values)
                .Concat(fbd_blks_pinrv32s.Values).Concat(st_blks_pinrv32s.Values))
            {
                var st = blk.InstStart;
                var ed = blk.InstEnd;
                // A block with no start instruction is skipped entirely, so its owner keeps
                // whatever index and count it had before.
                if (st != null)
                {
                    int start = -1;
                    int len = 0;
                    if (ed != null)
                    {
                        // A nested instruction list is followed down through its last sub-item at
                        // each level, so the end id belongs to the last leaf instruction rather
                        // than to the container.
                        while (ed is IDARV32InstList && ((IDARV32InstList) ed).Subs().Count() > 0)
                        {
                            ed = ((IDARV32InstList) ed).Subs().LastOrDefault();
                        }

                        // Example: start id 10 and end id 14 give a count of 5 when the end is a
                        // real instruction. When the end is a LABEL the count stays 4, so the
                        // label is left out.
                        start = st.InstId;
                        len = ed.InstId;
                        len -= start;
                        if (ed.E != Enum_DARV32Inst.LABEL)
                        {
                            len++;
                        }
                    }
                    else
                    {
                        // With a start but no end, the block is recorded as empty at its start id.
                        start = st.InstId;
                        len = 0;
                    }
                    // The same start and count are written to whichever owner objects are set; a
                    // ladder block also passes them on to its DAUnit.
                    if (blk.Block != null)
                    {
                        blk.Block.ThumbIndex = start;
                        blk.Block.ThumbCount = len;

                        if (blk.Block.DAUnit != null)
                        {
                            blk.Block.DAUnit.ThumbIndex = start;
                            blk.Block.DAUnit.ThumbCount = len;
                        }
                    }
                    if (blk.StlBlock != null && blk.StlBlock.DAUnit != null)
                    {
                        blk.StlBlock.DAUnit.ThumbIndex = start;
                        blk.StlBlock.DAUnit.ThumbCount = len;
                    }
                    if (blk.FbdBlock != null && blk.FbdBlock.DAUnit != null)
                    {
                        blk.FbdBlock.DAUnit.ThumbIndex = start;
                        blk.FbdBlock.DAUnit.ThumbCount = len;
                    }
                    if (blk.STBlock != null)
                    {
                        blk.STBlock.ThumbIndex = start;
                        blk.STBlock.ThumbCount = len;
                    }

                }
            }
        }
    }
}
