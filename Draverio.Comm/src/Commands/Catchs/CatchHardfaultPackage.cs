/*
 * Parses a hardfault capture reply into a list of PlcCatchHardfault records. DeviceIdenCode must
 * be set before reading: the device looked up from it picks the record layout. Records are decoded
 * back to back from one BinaryReader, so each constructor continues where the previous one
 * stopped.
 */
namespace Draverio.Comm.Commands.Catchs
{
    using Comm.Catchs;
    using System;
    using System.Collections.Generic;
    using System.IO;
    public class CatchHardfaultPackage : F0F1F2Package
    {
        private List<PlcCatchHardfault> hardfaults;
        public int DeviceIdenCode;

        public override byte HandleCode { get { return 0x8C; } }

        public override int SizeOfRead { get { return -1; } }

        public IList<PlcCatchHardfault> Hardfaults { get { return this.hardfaults; } }

        protected override void _Read(byte[] data, int start, int count)
        {
            base._Read(data, start, count);
            // The list is replaced on every read, so earlier results are dropped.
            this.hardfaults = new List<PlcCatchHardfault>();
            var ms = new MemoryStream(data);
            var br = new BinaryReader(ms);
            var d = Draverio.Common.App.MC.GetDeviceFromCode(this.DeviceIdenCode);
            // A read failure stops decoding but keeps the records already added; a count of 3 with
            // data for only two leaves two. A device matching neither flag yields an empty list.
            try
            {
                if (d.IsHPM)
                {
                    ms.Position = start + 4;
                    var count1 = br.ReadInt32();
                    for (var ctn = 0; ctn < count1; ctn++)
                    {
                        var p = new PlcCatchHardfault(br,0);
                        this.hardfaults.Add(p);
                    }
                }
                else if (d.IsXHSC)
                {
                    ms.Position = start + 4;
                    var count1 = br.ReadInt32();
                    // This layout has two extra 32-bit values between the count and the records,
                    // and they are skipped here.
                    br.ReadInt32();
                    br.ReadInt32();
                    for (var ctn = 0; ctn < count1; ctn++)
                    {
                        var p = new PlcCatchHardfault(br,1);
                        this.hardfaults.Add(p);
                    }
                }
            }
            catch(Exception) { }
        }
    }
}
