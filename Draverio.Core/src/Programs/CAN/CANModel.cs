/*
 * Holds a CANopen object dictionary as a list of CANParam nodes together with one master parameter
 * block and sixteen slave parameter blocks, and turns them into a binary image. Nodes are loaded
 * from XML or copied from another model; assigning PLCModuleParams binds each slave block to the
 * matching expansion module unit. Save lays the nodes out in three address-ordered sections (RAM
 * data, entries, objects) through a shared CANROMStorageContext and links the records by node
 * index. It then fills in a header, appends the master and slave blocks and stamps length and CRC
 * fields at the front.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;

using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Params;
using Draverio.Common.Programs.CAN;
using CRC16 = Draverio.Common.Files.Pys.PyCaller.CRC16;

namespace Draverio.Core.Programs.CAN
{
    public class CANModel : ICANModel, IQList<ICANParam>, IDisposable
    {
        private IExModParams plcmoduleparams = null;
        /// <summary>
        /// Object dictionary nodes in load order; the position in this list is the index shared by
        /// the three record lists built in Save.
        /// </summary>
        private List<CANParam> nodes = new List<CANParam>();
        private CANMasterParam masterparam = new CANMasterParam();
        /// <summary>
        /// Holds the sixteen blocks created in the constructor until Dispose clears it; Load and
        /// the PLCModuleParams setter only change their contents.
        /// </summary>
        private List<ICANSlaveParam> slaveparamlist = new List<ICANSlaveParam>();

        public CANModel()
        {
            for (int i = 0; i < 16; i++)
            {
                CANSlaveParam slave = new CANSlaveParam();
                slaveparamlist.Add(slave);
            }
        }
        /// <summary>
        /// Detaches the slave blocks from their modules first, then empties both lists and drops
        /// the master block, so the model is not usable afterwards and MasterParam returns null.
        /// </summary>
        public void Dispose()
        {
            PLCModuleParams = null;
            nodes.Clear();
            slaveparamlist.Clear();
            masterparam = null;
        }
        #region ICANModel 成员

        public int Count { get { return nodes.Count(); } }
        public ICANParam this[int id] { get { return nodes[id]; } }

        public IExModParams PLCModuleParams
        {
            get { return plcmoduleparams; }
            // Slave block i receives unit i of the assigned parameters for i from 0 to 15, so the
            // assigned object must answer indexes 0 through 15; assigning null unbinds every slave
            // block.
            set
            {
                plcmoduleparams = value;
                if (plcmoduleparams != null)
                {
                    for (int i = 0; i < slaveparamlist.Count(); i++)
                    {
                        ICANSlaveParam slavep = slaveparamlist[i];
                        IExModUnit unit = plcmoduleparams[i];
                        slavep.PLCModule = unit;
                    }
                }
                else
                {
                    foreach (ICANSlaveParam slavep in slaveparamlist)
                    {
                        slavep.PLCModule = null;
                    }
                }
            }
        }

        public CANMasterParam MasterParam { get { return masterparam; } }
        ICANMasterParam ICANModel.MasterParam { get { return masterparam; } }

        public IList<ICANSlaveParam> SlaveParamList { get { return slaveparamlist; } }

        public void Load(XElement xe)
        {
            // The node list is replaced only when a CANopenObjectList child exists; otherwise the
            // previous nodes stay and are rescanned below.
            XElement xcanobjs = xe.Element("CANopenObjectList");
            if (xcanobjs != null)
            {
                nodes.Clear();
                foreach (XElement xcanobj in xcanobjs.Elements("CANopenObject"))
                {
                    CANParam node = new CANParam();
                    node.Load(xcanobj);
                    nodes.Add(node);
                }
            }
            // Derives the master ARR_ counts from four objects. Count includes the entry
            // CANParam.Load creates from the object element itself, so an 0x1010 object with five
            // sub-objects has Count 6 and stores 4.
            foreach (CANParam node in nodes)
            {
                if (node.Count > 0)
                {
                    switch (node.Index)
                    {
                        case 0x1003: masterparam.ARR_1003 = (byte)(node.Count - 2); break;
                        case 0x1010: masterparam.ARR_1010 = (byte)(node.Count - 2); break;
                        case 0x1011: masterparam.ARR_1011 = (byte)(node.Count - 2); break;
                        case 0x1016: masterparam.ARR_1016 = (byte)(node.Count - 2); break;
                        default: break;
                    }
                }
            }
        }
        /// <summary>
        /// Deep-copies another model. A node that is not a CANParam is passed as null to
        /// CANParam.Load, which returns at once, so an empty node is still added in its place.
        /// Slave blocks are copied pairwise up to the shorter list, and their PLCModule bindings
        /// are not copied.
        /// </summary>
        public void Load(ICANModel that)
        {
            nodes.Clear();
            for (int i = 0; i < that.Count; i++)
            {
                ICANParam node = that[i];
                if (node != null)
                {
                    CANParam enode = new CANParam();
                    enode.Load(node as CANParam);
                    nodes.Add(enode);
                }
            }
            masterparam.Load(that.MasterParam);
            for (int i = 0; i < that.SlaveParamList.Count(); i++)
            {
                if (i >= slaveparamlist.Count()) break;
                ICANSlaveParam param = that.SlaveParamList[i];
                if (param != null)
                {
                    slaveparamlist[i].Load(param);
                }
            }
        }
        /// <summary>
        /// Builds the image in one pass with back-patching: placeholders are written first, the
        /// three record sections are sized and linked, and the header and trailer fields are
        /// overwritten once their values are known. Addresses are absolute, starting at the
        /// device's CANOpen_Memmap property, and stream positions are set as the address minus
        /// memmap. Any exception is logged and swallowed, leaving the stream partly written.
        /// </summary>
        public void Save(Stream s)
        {
            try
            {
                BinaryWriter bw = new BinaryWriter(s);
                uint memmap = 0;
                uint resetaddress = 0;
                Draverio.Common.App.MC.Pro.Device.Properties.TryGet("CANOpen_Memmap", out memmap);
                CANROMStorageContext rctxt = new CANROMStorageContext(memmap);
                // Offsets 0, 4 and 8 are reserved; they later receive the two length values and
                // the CRC.
                bw.Write(0);
                bw.Write(0);
                bw.Write(0);
                // p0 is 12: eight uint header fields follow, written back once the layout is
                // known.
                long p0 = s.Position;
                bw.Write(0);
                bw.Write(0);
                bw.Write(0);
                bw.Write(0);
                bw.Write(0);
                bw.Write(0);
                bw.Write(0);
                bw.Write(0);
                // The data area starts right after the 44-byte header, e.g. memmap 0x1000 gives a
                // reset address of 0x102C. rom_size stays 0, so rom_basic_id equals this address.
                resetaddress = (uint)((long)(ulong)memmap + s.Position);
                uint rom_size = 0;
                uint rom_basic_id = resetaddress + rom_size;
                uint rom_cur_id = rom_basic_id;
                uint od_ram_offset;
                // One slot per node, null when the node needs no RAM record, so OD_RAMs stays
                // index-aligned with nodes. A record is made for every non-VAR object and for VAR
                // objects whose first entry is Constant, each starting where the previous one
                // ended.
                foreach (CANParam param in nodes)
                {
                    OD_ram_t rom = null;
                    if (param.Count > 0)
                    {
                        if (param.ObjectType.E != Enum_CANObjectType.VAR || param[0].AccessSDO.E == Enum_CANAccessSDO.Constant)
                        {
                            rom = new OD_ram_t(param, rom_cur_id);
                            rom_cur_id = rom.StartAddress + rom.SizeOf;
                        }
                    }
                    rctxt.OD_RAMs.Add(rom);
                }
                // Rounds up to a 4-byte boundary, e.g. 0x1035 becomes 0x1038; the gap is
                // zero-filled when writing.
                while ((rom_cur_id & 3) != 0)
                {
                    rom_cur_id++;
                }
                od_ram_offset = rom_cur_id - rom_basic_id;
                uint od_entry_offset = rom_cur_id;
                foreach (CANParam param in nodes)
                {
                    OD_entry_t rom = new OD_entry_t(param, rom_cur_id);
                    rom_cur_id = rom.StartAddress + rom.SizeOf;
                    rctxt.OD_ENTRYs.Add(rom);
                }
                // od_optional_offset is the size of the entry section plus the 12-byte block
                // written after it, and the object section starts past that block.
                uint od_optional_offset = (rom_cur_id - od_entry_offset) + 12;
                rom_cur_id += 12;
                uint od_obj_offset = rom_cur_id;
                // OD_obj_t.Create may return null; the null is still added to keep index
                // alignment, and the address only advances for real records.
                foreach (CANParam param in nodes)
                {
                    OD_obj_t rom = OD_obj_t.Create(param, rom_cur_id);
                    if (rom != null)
                        rom_cur_id = rom.StartAddress + rom.SizeOf;
                    rctxt.OD_OBJs.Add(rom);
                }
                uint od_obj_offset_c = (rom_cur_id - od_obj_offset);
                // Links each object record to the RAM record of the same node, and below each
                // entry to the object of the same node; this relies on all three lists holding one
                // slot per node in node order.
                for (int i = 0; i < rctxt.OD_OBJs.Count(); i++)
                {
                    if (i >= rctxt.OD_RAMs.Count()) break;
                    IOD_obj_t i_obj = rctxt.OD_OBJs[i];
                    if (i_obj != null)
                    {
                        i_obj.Ram_T = rctxt.OD_RAMs[i];
                    }
                }
                for (int i = 0; i < rctxt.OD_ENTRYs.Count(); i++)
                {
                    if (i >= rctxt.OD_OBJs.Count()) break;
                    IOD_entry_t i_entry = rctxt.OD_ENTRYs[i];
                    if (i_entry != null)
                    {
                        i_entry.Obj_T = rctxt.OD_OBJs[i];
                    }
                }
                // Back-patches the eight header fields at offsets 12 to 43 in the order they were
                // reserved.
                s.Position = p0;
                bw.Write(rom_size);
                bw.Write(resetaddress);
                bw.Write(od_ram_offset);
                bw.Write(rom_basic_id);
                bw.Write(od_optional_offset);
                bw.Write(od_entry_offset);
                bw.Write(od_obj_offset_c);
                bw.Write(od_obj_offset);
                // Returns to the data start, which is offset 44 because rom_size is 0.
                s.Position = rom_basic_id - memmap;
                foreach (OD_ram_t rom in rctxt.OD_RAMs)
                {
                    if (rom != null)
                        rom.Save(rctxt, bw);
                }
                // Pads the alignment gap with zeros, then seeks explicitly so the entry section
                // starts exactly at od_entry_offset.
                if (s.Position < (od_entry_offset - memmap))
                    bw.Write(new byte[(od_entry_offset - memmap) - s.Position]);
                s.Position = od_entry_offset - memmap;
                foreach (OD_entry_t rom in rctxt.OD_ENTRYs)
                {
                    if (rom != null)
                        rom.Save(rctxt, bw);
                }
                bw.Write(new byte[12]);
                s.Position = od_obj_offset - memmap;
                foreach (OD_obj_t rom in rctxt.OD_OBJs)
                {
                    if (rom != null)
                        rom.Save(rctxt, bw);
                }

                // The master and slave blocks follow the object section directly, with no address
                // bookkeeping.
                masterparam.Save(bw);
                foreach (CANSlaveParam sparam in slaveparamlist)
                {
                    sparam.Save(bw);
                }

                // tailA and tailB are the total length minus 4 and minus 8; they go to offsets 0
                // and 4, and a CRC16 over a tailB-byte buffer read from offset 12 is written at
                // offset 8, so these must be the last writes.
                int tailA = ((int)bw.BaseStream.Length - 4);
                int tailB = (int)bw.BaseStream.Length - 8;

                bw.BaseStream.Position = 0;
                bw.Write(tailA);
                bw.Write(tailB);
                byte[] data = new byte[tailB];
                bw.BaseStream.Position = 12;
                bw.BaseStream.Read(data, 0, tailB);
                byte[] crc = CRC16.GetCRC(data);
                bw.BaseStream.Position = 8;
                bw.BaseStream.Write(crc, 0, crc.Length);
            }
            catch (Exception ex)
            {
                Draverio.Common.App.Log.WriteDate("生成CAN模块配置数据时出错：");
                Draverio.Common.App.Log.WriteLine(ex.Message);
                Draverio.Common.App.Log.WriteLine(ex.StackTrace);
            }
        }
        /// <summary>
        /// Both generators create a fresh CANCCodeBuilder per call and pass this model;
        /// CreatePrintC also passes the header path in a one-element array.
        /// </summary>
        public void CreatePrintH(string hfile)
        {
            CANCCodeBuilder builder = new CANCCodeBuilder();
            builder.CreateHeaderFile(this, hfile);
        }
        public void CreatePrintC(string cfile, string hfile)
        {
            CANCCodeBuilder builder = new CANCCodeBuilder();
            builder.CreateDataTestC(this, cfile, new string[] { hfile });
        }
        #endregion
    }
}
