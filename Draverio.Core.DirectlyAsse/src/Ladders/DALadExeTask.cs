/*
 * Tracks the register state for one step of building Thumb instructions: integer and float
 * register indices, flags and branch labels. AllocRegister returns a clone that points at the next
 * register and marks that register in use. DeallocRegister later ends that use, so the two are
 * paired, with the clone passed back as next. Each register method first hands the work to
 * exectx.OtherASM, and the built-in code runs only when that hook is null or declines.
 */
using Draverio.Core.DirectlyAsse.Assemblies;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    public class DALadExeTask
    {
        private Enum_DALadExeTask_Flags flags;
        private int rid, rid_standby;
        private int fid;
        /// <summary>
        /// When true, AllocRegister turns an STInt or STFloat request into STFloat; otherwise it
        /// turns it into STInt.
        /// </summary>
        private bool fid_ok;
        private string truelabel, falselabel;
        private bool fullmath;
        private bool fullshift;

        public Enum_DALadExeTask_Flags Flags { get => flags; set => flags = value; }
        public int RID { get => rid; set => rid = value; }
        public int RID_StandBy { get => rid_standby; set => rid_standby = value; }
        public int FID { get => fid; set => fid = value; }
        public bool FID_Ok { get => fid_ok; set => fid_ok = value; }
        public string TrueLabel { get => truelabel; set => truelabel = value; }
        public string FalseLabel { get => falselabel; set => falselabel = value; }
        public bool FullMath { get => fullmath; set => fullmath = value; }
        public bool FullShift { get => fullshift; set => fullshift = value; }

        /// <summary>
        /// Copies every field, so AllocRegister can bump one index on the copy while this task
        /// keeps its own registers; the label strings are shared.
        /// </summary>
        public DALadExeTask Clone()
        {
            return new DALadExeTask()
            {
                flags = flags, rid = rid, rid_standby = rid_standby,
                fid = fid, fid_ok = fid_ok, truelabel = truelabel, falselabel = falselabel,
                fullmath = fullmath, fullshift = fullshift,
            };
        }
        public void AsStartRegister(IList<DAThumb> list, DALadExeContext exectx)
        {
            exectx.OtherASM?.AsStartRegister(list, exectx, this);
        }
        public DALadExeTask AllocRegister(IList<DAThumb> list, DALadExeContext exectx, OtherASM_RegisterFunction func = OtherASM_RegisterFunction.InternalStatus)
        {
            // A caller asking for either ST kind gets the one that matches fid_ok; for example,
            // STInt with fid_ok true becomes STFloat.
            if (func == OtherASM_RegisterFunction.STInt || func == OtherASM_RegisterFunction.STFloat)
            {
                if (fid_ok == true)
                    func = OtherASM_RegisterFunction.STFloat;
                else
                    func = OtherASM_RegisterFunction.STInt;
            }

            // A non-null result from OtherASM replaces the built-in allocation entirely.
            var ret = exectx.OtherASM?.AllocRegister(list, exectx, this, func);
            if (ret != null)
                return ret;

            ret = Clone();

            if (func == OtherASM_RegisterFunction.STFloat)
            {
                // The index advances by one and wraps from 8 to 4: fid 7 becomes 8 and then 4,
                // giving s4, while fid 2 just becomes 3.
                if (++ret.fid >= 8)
                    ret.fid = 4;

                var regstr = $"s{ret.fid}";

                // UsedRegisters keeps each name once, but UsingRegisterBegin is called on every
                // allocation.
                if (exectx.UsedRegisters.Contains(regstr) == false)
                    exectx.UsedRegisters.Add(regstr);

                exectx.UsingRegisterBegin(list, regstr);
            }
            else
            {
                // This is the same wrap as the float bank: rid 5 gives r6, and rid 7 gives r4.
                if (++ret.rid >= 8)
                    ret.rid = 4;

                var regstr = $"r{ret.rid}";

                if (exectx.UsedRegisters.Contains(regstr) == false)
                    exectx.UsedRegisters.Add(regstr);

                exectx.UsingRegisterBegin(list, regstr);
            }

            return ret;
        }
        public bool RestoreRegister(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask savedpoint)
        {
            // Only a true result from OtherASM skips the default MOV; false or null falls through.
            if (exectx.OtherASM?.RestoreRegister(list, exectx, this, savedpoint) == true)
                return true;

            // Moves savedpoint's register into this task's register; the default path always
            // reports success.
            var th = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default);
            th.Operands.Add($"r{RID}");
            th.Operands.Add($"r{savedpoint.RID}");

            exectx.Add(list, th);
            return true;
        }
        public bool UpdateStoredRegister(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask curtask)
        {
            if (exectx.OtherASM?.UpdateStoredRegister(list, exectx, this, curtask) == true)
                return true;

            // Moves curtask's register into this task's register, using the S size rather than
            // Default.
            var th = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.S);
            th.Operands.Add($"r{RID}");
            th.Operands.Add($"r{curtask.RID}");

            exectx.Add(list, th);
            return true;
        }
        public bool UpdateStoredRegister(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask curtask, Enum_DAThumb thumbop)
        {
            if (exectx.OtherASM?.UpdateStoredRegister(list, exectx, this, curtask, thumbop) == true)
                return true;

            // This task's register is both the destination and the first source, so curtask's
            // register is folded into it; with an add operation, r4 = r4 + r5.
            var th = new DAThumb(thumbop, Enum_DAThumb_Size.Default);
            th.Operands.Add($"r{RID}");
            th.Operands.Add($"r{RID}");
            th.Operands.Add($"r{curtask.RID}");

            exectx.Add(list, th);
            return true;
        }
        /// <summary>
        /// Ends the use of the register that AllocRegister gave to next, taken from the float bank
        /// when next's float register differs from this task's.
        /// </summary>
        public void DeallocRegister(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask next)
        {
            if (exectx.OtherASM?.DeallocRegister(list, exectx, this, next) == true)
                return;

            // After a float allocation, next.fid is fid plus one or its wrapped value, so it
            // differs and the s register is released; after an integer allocation, fid is
            // unchanged and r{next.rid} is released.
            if (next.fid != fid)
                exectx.UsingRegisterEnd(list, $"s{next.fid}");
            else
                exectx.UsingRegisterEnd(list, $"r{next.rid}");
        }
        public void DeallocRegister(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask next, Enum_DAThumb thumbop)
        {
            if (exectx.OtherASM?.DeallocRegister(list, exectx, this, next, thumbop) == true)
                return;

            // The operation reads next's register, so it is emitted before the other overload ends
            // that register's use.
            var th = new DAThumb(thumbop);
            th.Operands.Add("r" + RID);
            th.Operands.Add("r" + RID);
            th.Operands.Add("r" + next.RID);

            exectx.Add(list, th);
            DeallocRegister(list, exectx, next);
        }
    }

    /// <summary>
    /// Holds three strings; as a struct it is copied on assignment, so setting a property on a copy
    /// leaves the original unchanged.
    /// </summary>
    public struct DALadFor
    {
        private string iterator;
        private string startlabel, endlabel;

        public string Iterator { get => iterator; set => iterator = value; }
        public string StartLabel { get => startlabel; set => startlabel = value; }
        public string EndLabel { get => endlabel; set => endlabel = value; }
    }
    public struct DALadMC
    {
        private string endlabel;

        public string EndLabel { get => endlabel; set => endlabel = value; }
    }
}
