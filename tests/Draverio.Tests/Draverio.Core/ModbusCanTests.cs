using System.IO;
using System.Linq;
using System.Xml.Linq;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.CAN;
using Draverio.Core.Programs.Modbuses;
using Draverio.Core.Programs.Values;
using Xunit;

namespace Draverio.Tests.Core
{
    public class CANDictionaryTests
    {
        /// <summary>
        /// An object of the CAN module's dictionary file, loaded as the project parameters load
        /// it, and written into the download image as CANModel.Save lays it out: its values, its
        /// descriptor (addresses of the values and access bytes) and its entry in the table.
        /// </summary>
        [Fact]
        public void A_dictionary_entry_loads_from_the_file_and_saves_into_the_image()
        {
            var model = new CANModel();
            model.Load(XElement.Parse(
                "<CANopen><CANopenObjectList>" +
                "<CANopenObject Index=\"1003\" Name=\"Pre-defined error field\" ObjectType=\"ARRAY\" DataType=\"UNSIGNED32\" AccessType=\"ro\">" +
                "<CANopenSubObject SubIndex=\"00\" Name=\"Number of errors\" DataType=\"UNSIGNED8\" AccessType=\"rw\" DefaultValue=\"1\"/>" +
                "<CANopenSubObject SubIndex=\"01\" Name=\"Standard error field\" DataType=\"UNSIGNED32\" AccessType=\"ro\" DefaultValue=\"0x1000\"/>" +
                "</CANopenObject></CANopenObjectList></CANopen>"));
            var param = (CANParam)model[0];
            Assert.Equal(0x1003, param.Index);
            Assert.Equal(3, param.Count);
            // The master keeps the number of array elements.
            Assert.Equal(1, model.MasterParam.ARR_1003);

            var ctx = new CANROMStorageContext(0);
            var ram = new OD_ram_t(param, 0x100);
            var obj = OD_obj_t.Create(param, 0x200);
            var entry = new OD_entry_t(param, 0x300);
            obj.Ram_T = ram;
            entry.Obj_T = obj;
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            ram.Save(ctx, bw);
            obj.Save(ctx, bw);
            entry.Save(ctx, bw);
            var br = new BinaryReader(new MemoryStream(ms.ToArray()));

            // Values: the counter, then the element on its 4-byte boundary.
            Assert.Equal(1, br.ReadByte());
            br.ReadBytes(3);
            Assert.Equal(0x1000u, br.ReadUInt32());
            // Descriptor: counter and element addresses, their access bytes (rw; ro and wider
            // than a byte), element size and length.
            Assert.Equal(0x100u, br.ReadUInt32());
            Assert.Equal(0x104u, br.ReadUInt32());
            Assert.Equal(0x03, br.ReadByte());
            Assert.Equal(0x41, br.ReadByte());
            br.ReadBytes(2);
            Assert.Equal(4u, br.ReadUInt32());
            br.ReadUInt32();
            // Entry: index, two sub-entries, ARRAY, the descriptor's address.
            Assert.Equal(0x1003, br.ReadUInt16());
            Assert.Equal(2, br.ReadByte());
            Assert.Equal(2, br.ReadByte());
            Assert.Equal(0x200u, br.ReadUInt32());
            Assert.Equal(0u, br.ReadUInt32());
            Assert.Equal(ms.Length, br.BaseStream.Position);
        }
    }
}
