/*
 * Groups a project's analog channels, twelve inputs and four outputs, created once in the
 * constructor, and passes settings between them and three formats. File headers hold one
 * sub-header per channel, read back by walking from a first pointer. Comm pairs SaveN and LoadN
 * each write or read a fixed slice of channels in a fixed order that both sides must match. The
 * parent's NewDevice decides how many channels count as valid, and device changes are passed down
 * through IvNewDevice or IvNewDevice_Sub.
 */
using Draverio.Common;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.Params
{
    /// <summary>
    /// Owns its channels: Dispose disposes every input and output and then drops both lists.
    /// </summary>
    public class AnalogParams : IAnalogParams, IDisposable, INotifyPropertyChanged
    {
        private ProjectParams parent;
        private List<IAnaIn> ais;
        private List<IAnaOut> aos;

        public AnalogParams(ProjectParams _parent)
        {
            ais = new List<IAnaIn>();
            aos = new List<IAnaOut>();
            // The channel counts are fixed here and not taken from the device. The comm methods
            // index up to inputs 11 and outputs 3 directly and rely on these sizes.
            for (int a = 0; a < 12; a++)
            {
                ais.Add(new AnaIn(this, a));
            }
            for (int a = 0; a < 4; a++)
            {
                aos.Add(new AnaOut(this, a));
            }
            // Set after the channels exist, so each channel's parent back-reference is already in
            // place when this raises Parent.
            Parent = _parent;
        }

        public void Dispose()
        {
            Parent = null;
            if (ais != null)
            {
                foreach (IAnaIn ai in ais)
                {
                    ai.Dispose();
                }
            }
            if (aos != null)
            {
                foreach (IAnaOut ao in aos)
                {
                    ao.Dispose();
                }
            }
            ais?.Clear();
            aos?.Clear();
            ais = null;
            aos = null;
        }

        public ProjectParams Parent { get => parent; set => _SetParent(value); }

        IProjectParams IAnalogParams.Parent => Parent;

        /// <summary>
        /// True only when the parent's device is the core Device type and declares at least one
        /// analog input or output.
        /// </summary>
        public bool IsValid
        {
            get
            {
                Draverio.Core.Programs.Devices.Device device = parent?.NewDevice as Draverio.Core.Programs.Devices.Device;
                if (device == null)
                {
                    return false;
                }
                if (device.AnaIns.Count() > 0)
                {
                    return true;
                }
                if (device.AnaOuts.Count() > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public IList<IAnaIn> AIs => ais;

        public IList<IAnaOut> AOs => aos;

        /// <summary>
        /// Without a usable device, the first 8 inputs are yielded. Otherwise the smaller of the
        /// local and device input counts is used, e.g. 12 local and 6 on the device yields inputs
        /// 0–5.
        /// </summary>
        public IEnumerable<IAnaIn> ValidAIs
        {
            get
            {
                int c = 8;
                Draverio.Core.Programs.Devices.Device device = parent?.NewDevice as Draverio.Core.Programs.Devices.Device;
                if (device != null)
                {
                    c = Math.Min(ais.Count, device.AnaIns.Count);
                }
                for (int a = 0; a < c; a++)
                {
                    yield return AIs[a];
                }
                yield break;
            }
        }

        /// <summary>
        /// Same rule as ValidAIs with a fallback of 2: with no device the first two outputs are
        /// yielded, and otherwise min(4, device outputs).
        /// </summary>
        public IEnumerable<IAnaOut> ValidAOs
        {
            get
            {
                int c = 2;
                Draverio.Core.Programs.Devices.Device device = parent?.NewDevice as Draverio.Core.Programs.Devices.Device;
                if (device != null)
                {
                    c = Math.Min(aos.Count, device.AnaOuts.Count);
                }
                for (int a = 0; a < c; a++)
                {
                    yield return AOs[a];
                }
                yield break;
            }
        }

        protected void _SetParent(ProjectParams value)
        {
            parent = value;
            IvProp("Parent");
        }

        #region Files
        public void Save(XElement xe)
        {
        }

        public void Load(XElement xe)
        {
        }

        public void Save(BinaryWriter bw)
        {
            
        }

        public void Load(BinaryReader br)
        {
            br.Enter();

            br.Leave();
        }

        /// <summary>
        /// Allocates one file header per channel, records the count and the first header's location
        /// for each kind, then lets each channel fill its own header.
        /// </summary>
        public void Save(AIOAnalogParamsHeader header)
        {
            LocatedFileHeader[] aifhs = ais
                .Select(
                    ai => FileFormat.AllocHeader(FileHeaderTypes.AnalogInput)
                ).ToArray();
            LocatedFileHeader[] aofhs = aos
                .Select(
                    ao => FileFormat.AllocHeader(FileHeaderTypes.AnalogOutput)
                ).ToArray();
            header.dwAICount = aifhs.Length;
            // Only the first location is stored; Load reaches the rest by stepping from it by each
            // header's HeaderSize.
            header.lpAI = aifhs[0].LPHeader;
            header.dwAOCount = aofhs.Length;
            header.lpAO = aofhs[0].LPHeader;
            for (int a = 0; a < aifhs.Length; a++)
            {
                AIOAnalogInputParamsHeader aih
                    = (AIOAnalogInputParamsHeader)aifhs[a].Header;
                (ais[a] as AnaIn).Save(aih);
            }
            for (int a = 0; a < aofhs.Length; a++)
            {
                AIOAnalogOutputParamsHeader aoh
                    = (AIOAnalogOutputParamsHeader)aofhs[a].Header;
                (aos[a] as AnaOut).Save(aoh);
            }
        }

        /// <summary>
        /// Walks headers one after another from each first pointer. Headers beyond the local
        /// channel count are still stepped over but not loaded, and a header that cannot be read
        /// ends that walk early.
        /// </summary>
        public void Load(AIOAnalogParamsHeader header)
        {
            int lp = header.lpAI;
            for (int a = 0; a < header.dwAICount; a++)
            {
                AIOAnalogInputParamsHeader aih
                    = (AIOAnalogInputParamsHeader)FileFormat.GetHeader(
                        lp, FileHeaderTypes.AnalogInput
                    );
                if (aih == null) break;
                if (a < ais.Count())
                {
                    (ais[a] as AnaIn).Load(aih);
                }
                lp += aih.HeaderSize;
            }
            lp = header.lpAO;
            for (int a = 0; a < header.dwAOCount; a++)
            {
                AIOAnalogOutputParamsHeader aoh
                    = (AIOAnalogOutputParamsHeader)FileFormat.GetHeader(
                        lp, FileHeaderTypes.AnalogOutput
                    );
                if (aoh == null) break;
                if (a < aos.Count())
                {
                    (aos[a] as AnaOut).Load(aoh);
                }
                lp += aoh.HeaderSize;
            }
        }

        /// <summary>
        /// Copies pairwise up to the shorter of the two lists, so surplus channels on either side
        /// keep their current values.
        /// </summary>
        public void Load(IAnalogParams that)
        {
            for (int a = 0; a < AIs.Count; a++)
            {
                if (a >= that.AIs.Count)
                {
                    break;
                }
                AIs[a].Load(that.AIs[a]);
            }
            for (int a = 0; a < AOs.Count; a++)
            {
                if (a >= that.AOs.Count)
                {
                    break;
                }
                AOs[a].Load(that.AOs[a]);
            }
        }
        #endregion 

        #region Comms
        /// <summary>
        /// Inputs 0–3 with a leading count of 4; the log call labels each channel by index before
        /// its record.
        /// </summary>
        public void Save0(ICommProjectData data)
        {
            data.WriteInt(4);
            for (int a = 0; a < 4; a++)
            {
                data.WriteLog(string.Format("模拟量AI{0}", a));
                AnaIn item = ais[a] as AnaIn;
                item.Save0(data);
            }
        }

        public void Load0(ICommProjectData data)
        {
            // The count is read and discarded; exactly four records are always consumed.
            data.ReadInt();
            for (int a = 0; a < 4; a++)
            {
                data.WriteLog(string.Format("模拟量AI{0}", a));
                AnaIn item = ais[a] as AnaIn;
                item.Load0(data);
            }
        }

        /// <summary>
        /// Outputs 0–3 in the 6-byte AnaOut.Save0 layout. A position with no local output is filled
        /// from a fresh default channel, so four records are always written.
        /// </summary>
        public void Save1(ICommProjectData data)
        {
            data.WriteInt(4);
            // The dummy's ID is past the device's range, so it resolves no template and keeps the
            // constructor defaults, 0 and 65535 for the digits.
            AnaOut dummy = new AnaOut(this, aos.Count() + 1);
            for (int a = 0; a < 4; a++)
            {
                data.WriteLog(string.Format("模拟量AO{0}", a));
                AnaOut item = aos.Count() <= a ? dummy : aos[a] as AnaOut;
                item.Save0(data);
            }
            dummy.Dispose();
        }

        /// <summary>
        /// Reading into the dummy for any missing output keeps the stream aligned on the next
        /// record and discards the values.
        /// </summary>
        public void Load1(ICommProjectData data)
        {
            data.ReadInt();
            AnaOut dummy = new AnaOut(this, aos.Count() + 1);
            for (int a = 0; a < 4; a++)
            {
                data.WriteLog(string.Format("模拟量AO{0}", a));
                AnaOut item = aos.Count() <= a ? dummy : aos[a] as AnaOut;
                item.Load0(data);
            }
            dummy.Dispose();
        }

        /// <summary>
        /// Inputs 4–7 with the same count prefix as Save0.
        /// </summary>
        public void Save2(ICommProjectData data)
        {
            data.WriteInt(4);
            for (int a = 4; a < 8; a++)
            {
                data.WriteLog(string.Format("模拟量AI{0}", a));
                AnaIn item = ais[a] as AnaIn;
                item.Save0(data);
            }
        }

        public void Load2(ICommProjectData data)
        {
            data.ReadInt();
            for (int a = 4; a < 8; a++)
            {
                data.WriteLog(string.Format("模拟量AI{0}", a));
                AnaIn item = ais[a] as AnaIn;
                item.Load0(data);
            }
        }

        /// <summary>
        /// Writes a count of 4 and four constant shorts of 1000; no channel state takes part.
        /// </summary>
        public void Save3(ICommProjectData data)
        {
            data.WriteInt(4);
            for (int a = 0; a < 4; a++)
            {
                data.WriteShort(1000);
            }
        }

        /// <summary>
        /// Consumes the Save3 block and keeps nothing, so the reader stays positioned for what
        /// follows.
        /// </summary>
        public void Load3(ICommProjectData data)
        {
            data.ReadInt();
            for (int a = 0; a < 4; a++)
            {
                data.ReadShort();
            }
        }

        /// <summary>
        /// Inputs 8–11 with no leading count, unlike Save0 and Save2.
        /// </summary>
        public void Save4(ICommProjectData data)
        {
            for (int a = 8; a < 12; a++)
            {
                data.WriteLog(string.Format("一体机模拟量AI{0}", a));
                AnaIn item = ais[a] as AnaIn;
                item.Save0(data);
            }
        }

        public void Load4(ICommProjectData data)
        {
            for (int a = 8; a < 12; a++)
            {
                data.WriteLog(string.Format("一体机模拟量AI{0}", a));
                AnaIn item = ais[a] as AnaIn;
                item.Load0(data);
            }
        }

        /// <summary>
        /// Mode registers for 12 inputs then 4 outputs, each as an unsigned 16-bit word, with 0
        /// written for any slot that has no channel. The block is always 32 bytes.
        /// </summary>
        public void Save5(ICommProjectData data)
        {
            for (int a = 0; a < 12; a++)
            {
                if (a >= ais.Count())
                {
                    data.WriteUShort(0);
                }
                else
                {
                    AnaIn item = ais[a] as AnaIn;
                    data.WriteUShort((ushort)(item.ModeReg));
                }
            }
            for (int a = 0; a < 4; a++)
            {
                if (a >= aos.Count())
                {
                    data.WriteUShort(0);
                }
                else
                {
                    AnaOut item = aos[a] as AnaOut;
                    data.WriteUShort((ushort)(item.ModeReg));
                }
            }
        }

        /// <summary>
        /// Mirrors Save5 slot for slot, reading and dropping the values for missing channels;
        /// values are assigned through ModeReg, so notifications fire.
        /// </summary>
        public void Load5(ICommProjectData data)
        {
            for (int a = 0; a < 12; a++)
            {
                if (a >= ais.Count())
                {
                    data.ReadUShort();
                }
                else
                {
                    AnaIn item = ais[a] as AnaIn;
                    item.ModeReg = data.ReadUShort();
                }
            }
            for (int a = 0; a < 4; a++)
            {
                if (a >= aos.Count())
                {
                    data.ReadUShort();
                }
                else
                {
                    AnaOut item = aos[a] as AnaOut;
                    item.ModeReg = data.ReadUShort();
                }
            }
        }

        /// <summary>
        /// Each of outputs 0–3 writes its fixed flag and sample value through AnaOut.Save1.
        /// </summary>
        public void Save6(ICommProjectData data)
        {
            for (int a = 0; a < 4; a++)
            {
                data.WriteLog(
                    string.Format("一体机模拟量AO{0}数据偏移寄存器设定", a)
                );
                AnaOut item = aos[a] as AnaOut;
                item.Save1(data);
            }
        }

        /// <summary>
        /// Reads the four Save6 records straight into the output fields in the same order.
        /// </summary>
        public void Load6(ICommProjectData data)
        {
            for (int a = 0; a < 4; a++)
            {
                data.WriteLog(
                    string.Format("一体机模拟量AO{0}数据偏移寄存器设定", a)
                );
                AnaOut item = aos[a] as AnaOut;
                item.Load1(data);
            }
        }
        #endregion

        #region INotifyPropertyChanged support
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(
                this,
                new PropertyChangedEventArgs(name)
            );
        }

        /// <summary>
        /// Full device switch: besides refreshing this object's bindings, each output resets its
        /// ModeIndex to 0 and so its digits.
        /// </summary>
        internal void IvNewDevice()
        {
            IvProp("IsValid");
            IvProp("ValidAIs");
            IvProp("ValidAOs");
            foreach (IAnaIn ai in ais)
            {
                (ai as AnaIn).IvNewDevice();
            }
            foreach (IAnaOut ao in aos)
            {
                (ao as AnaOut).IvNewDevice();
            }
        }

        /// <summary>
        /// Refreshes bindings only, so channel modes and digits survive.
        /// </summary>
        internal void IvNewDevice_Sub()
        {
            IvProp("IsValid");
            IvProp("ValidAIs");
            IvProp("ValidAOs");
            foreach (IAnaIn ai in ais)
            {
                (ai as AnaIn).IvNewDevice_Sub();
            }
            foreach (IAnaOut ao in aos)
            {
                (ao as AnaOut).IvNewDevice_Sub();
            }
        }
        #endregion
    }
}
