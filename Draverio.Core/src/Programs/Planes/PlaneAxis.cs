/*
 * Holds the six ladder values that set up one axis of a plane system: pulse and direction outputs,
 * a weight, and the lim, clm and itv values. Each value is built from a static value type that
 * every axis shares. When the owning PlaneSystem changes unit it calls IvUnit, which switches lim,
 * clm and itv between FLOAT and WORD types. The six values are copied to and from a
 * PolylineAxisHeader, an ICommProjectData stream or another axis, always in the same order. Assert
 * reports the first value whose Error is set.
 */
using Draverio.Common;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Files;
using Draverio.Common.Langs;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Planes;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Values;
using Draverio.Core.STs;
using System;
using System.Linq;

namespace Draverio.Core.Programs.Planes
{
    public class PlaneAxis : IPlaneAxis
    {
        /// <summary>
        /// Every axis shares these. They are public and writable, so the instance constructor
        /// rebuilds any that outside code has set to null.
        /// </summary>
        public static ILadValType ValType_Pls;
        public static ILadValType ValType_Dir;
        public static ILadValType ValType_Wei;
        /// <summary>
        /// The _mm types are FLOAT and the _pls types are WORD. IvUnit uses one set or the other
        /// for lim, clm and itv.
        /// </summary>
        public static ILadValType ValType_Lim_mm;
        public static ILadValType ValType_Clm_mm;
        public static ILadValType ValType_Itv_mm;
        public static ILadValType ValType_Lim_pls;
        public static ILadValType ValType_Clm_pls;
        public static ILadValType ValType_Itv_pls;

        static PlaneAxis()
        {
            // Pls and Dir get separate type objects built from the same DWORD spec, so changing
            // one type object leaves the other as it was.
            ValType_Pls = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.DWORD, "Y000", "D0");
            ValType_Dir = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.DWORD, "Y000", "D0");
            ValType_Wei = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.FLOAT, "D0", "K0");
            ValType_Lim_mm = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.FLOAT, "D0", "K0");
            ValType_Clm_mm = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.FLOAT, "D0", "K0");
            ValType_Itv_mm = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.FLOAT, "D0", "K0");
            ValType_Lim_pls = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.WORD, "D0", "K0");
            ValType_Clm_pls = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.WORD, "D0", "K0");
            ValType_Itv_pls = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.WORD, "D0", "K0");
        }

        private PlaneSystem parent;
        private ILadVal pls;
        private ILadVal dir;
        private ILadVal wei;
        private ILadVal lim;
        private ILadVal clm;
        private ILadVal itv;
        

        /// <summary>
        /// lim, clm and itv start on the _mm types whatever the unit is. They move to the _pls
        /// types only when IvUnit runs, which PlaneSystem triggers through its Unit setter.
        /// </summary>
        public PlaneAxis(PlaneSystem _parent)
        {
            if (ValType_Pls == null)
            {
                ValType_Pls = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.DWORD, "Y000", "D0");
            }
            if (ValType_Dir == null)
            {
                ValType_Dir = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.DWORD, "Y000", "D0");
            }
            if (ValType_Wei == null)
            {
                ValType_Wei = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.FLOAT, "D0", "K0");
            }
            if (ValType_Lim_mm == null)
            {
                ValType_Lim_mm = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.FLOAT, "D0", "K0");
            }
            if (ValType_Clm_mm == null)
            {
                ValType_Clm_mm = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.FLOAT, "D0", "K0");
            }
            if (ValType_Itv_mm == null)
            {
                ValType_Itv_mm = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.FLOAT, "D0", "K0");
            }
            if (ValType_Lim_pls == null)
            {
                ValType_Lim_pls = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.WORD, "D0", "K0");
            }
            if (ValType_Clm_pls == null)
            {
                ValType_Clm_pls = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.WORD, "D0", "K0");
            }
            if (ValType_Itv_pls == null)
            {
                ValType_Itv_pls = PlaneSystem.CreateValType(Draverio.Common.Programs.Values.Enum_IValDataType.WORD, "D0", "K0");
            }

            parent = _parent;
            pls = PlaneSystem.CreateVal(ValType_Pls);
            dir = PlaneSystem.CreateVal(ValType_Dir);
            wei = PlaneSystem.CreateVal(ValType_Wei);
            lim = PlaneSystem.CreateVal(ValType_Lim_mm);
            clm = PlaneSystem.CreateVal(ValType_Clm_mm);
            itv = PlaneSystem.CreateVal(ValType_Itv_mm);

            // These are the starting texts. PlaneSystem's constructor then overwrites Pls and Dir
            // with addresses derived from its id, while the other four stay K0.
            pls.Text = "Y000";
            dir.Text = "Y010";
            wei.Text = "K0";
            lim.Text = "K0";
            clm.Text = "K0";
            itv.Text = "K0";
        }

        /// <summary>
        /// Only drops references. After this, Save, Load, Assert and IvUnit throw
        /// NullReferenceException, so the axis can't be reused.
        /// </summary>
        public void Dispose()
        {
            parent = null;
            pls = null;
            dir = null;
            wei = null;
            lim = null;
            clm = null;
            itv = null;
        }

        public PlaneSystem Parent { get { return parent; } }
        IPlaneSystem IPlaneAxis.Parent { get { return Parent; } }

        public ILadVal Pls { get { return pls; } }
        public ILadVal Dir { get { return dir; } }
        public ILadVal Wei { get { return wei; } }
        public ILadVal Lim { get { return lim; } }
        public ILadVal Clm { get { return clm; } }
        public ILadVal Itv { get { return itv; } }

        /// <summary>
        /// Load(ICommProjectData) reads the same six values in this same order, so the two lists
        /// must change together. PlaneSystem writes X and then Y through this method.
        /// </summary>
        public void Save(ICommProjectData data)
        {
            data.WriteValue(pls);
            data.WriteValue(dir);
            data.WriteValue(wei);
            data.WriteValue(lim);
            data.WriteValue(clm);
            data.WriteValue(itv);
        }

        public void Load(ICommProjectData data)
        {
            data.ReadValue(pls);
            data.ReadValue(dir);
            data.ReadValue(wei);
            data.ReadValue(lim);
            data.ReadValue(clm);
            data.ReadValue(itv);
        }

        public void Save(PolylineAxisHeader header)
        {//% 坐标轴
            // Load reads these texts back from spPulse, spDirect, spWeight, spPosLim, spNegLim and
            // spInterval, in that order, so this slot order and those fields must stay in step.
            FileFormat.AllocHeaderString(header, 0, pls.Text);
            FileFormat.AllocHeaderString(header, 1, dir.Text);
            FileFormat.AllocHeaderString(header, 2, wei.Text);
            FileFormat.AllocHeaderString(header, 3, lim.Text);
            FileFormat.AllocHeaderString(header, 4, clm.Text);
            FileFormat.AllocHeaderString(header, 5, itv.Text);
        }

        public void Load(PolylineAxisHeader header)
        {
            pls.Text = FileFormat.GetString(header.spPulse);
            dir.Text = FileFormat.GetString(header.spDirect);
            wei.Text = FileFormat.GetString(header.spWeight);
            lim.Text = FileFormat.GetString(header.spPosLim);
            clm.Text = FileFormat.GetString(header.spNegLim);
            itv.Text = FileFormat.GetString(header.spInterval);
        }

        /// <summary>
        /// Copies only the texts, not the value types, so the unit should already be set.
        /// PlaneSystem.Load(IPlaneSystem) does this by assigning Unit before it loads X and Y.
        /// </summary>
        public void Load(IPlaneAxis _that)
        {
            pls.Text = _that.Pls.Text;
            dir.Text = _that.Dir.Text;
            wei.Text = _that.Wei.Text;
            lim.Text = _that.Lim.Text;
            clm.Text = _that.Clm.Text;
            itv.Text = _that.Itv.Text;
        }

        /// <summary>
        /// Checks the values in field order and returns at the first non-null Error, so text
        /// carries only that one message. When none of the six has an error, text is null and the
        /// result is true.
        /// </summary>
        public bool Assert(out string text)
        {
            if (pls.Error != null) { text = pls.Error.ToString(); return(false); }
            if (dir.Error != null) { text = dir.Error.ToString(); return (false); }
            if (wei.Error != null) { text = wei.Error.ToString(); return (false); }
            if (lim.Error != null) { text = lim.Error.ToString(); return (false); }
            if (clm.Error != null) { text = clm.Error.ToString(); return (false); }
            if (itv.Error != null) { text = itv.Error.ToString(); return (false); }
            text = null;
            return (true);
        }

        /// <summary>
        /// Any unit other than MM, including a null Unit, selects the WORD _pls types. For example,
        /// a system whose stream load found no matching unit byte gets pulse types here. parent
        /// must be set.
        /// </summary>
        public void IvUnit()
        {
            if (parent.Unit?.E == Enum_IPlaneUnit.MM)
            {
                lim.Type = ValType_Lim_mm;
                clm.Type = ValType_Clm_mm;
                itv.Type = ValType_Itv_mm;
            }
            else
            {
                lim.Type = ValType_Lim_pls;
                clm.Type = ValType_Clm_pls;
                itv.Type = ValType_Itv_pls;
            }
        }
    }
}
