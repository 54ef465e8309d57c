using OpenCNC;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Draverio.Tests.OpenCNC
{
    public class GCode2DataTests
    {
        // A command as the grid editor makes it from a line of the program.
        private static GCodeItem Item(char head, int index, params (char, double)[] args)
        {
            var item = new GCodeItem { Type = new GCodeItemType(head, index, 0) };
            foreach (var (key, value) in args) item.Args.Add(new KeyValuePair<char, double>(key, value));
            return item;
        }

        private static List<(int code, float[] values)> Records(byte[] data)
        {
            Assert.Equal(0, data.Length % 24);
            var records = new List<(int, float[])>();
            var br = new BinaryReader(new MemoryStream(data));
            for (int i = 0; i < data.Length / 24; i++)
            {
                int code = br.ReadInt32();
                var values = new float[5];
                for (int j = 0; j < 5; j++) values[j] = br.ReadSingle();
                records.Add((code, values));
            }
            return records;
        }

        [Fact]
        public void ToData_WritesOneRecordPerCommand_WithModalArguments()
        {
            // G0 X10 Y20 / G1 X5 F100 / G2 X15 Y20 I5 J-3 / M16 P3 / M17 H2
            var items = new List<GCodeItem>
            {
                Item('G', 0, ('X', 10), ('Y', 20)),
                Item('G', 1, ('X', 5), ('F', 100)),
                Item('G', 2, ('X', 15), ('Y', 20), ('I', 5), ('J', -3)),
                Item('M', 16, ('P', 3)),
                Item('M', 17, ('H', 2)),
            };

            var records = Records(new GCode2Data().ToData(items));

            Assert.Equal(5, records.Count);
            Assert.Equal(0, records[0].code);
            Assert.Equal(new float[] { 10, 20, 0, 0, 0 }, records[0].values);
            // Y stays 20 from the line before; the feed is third in a line record.
            Assert.Equal(1, records[1].code);
            Assert.Equal(new float[] { 5, 20, 100, 0, 0 }, records[1].values);
            // An arc is X, Y, I, J, F, with the feed kept from G1.
            Assert.Equal(2, records[2].code);
            Assert.Equal(new float[] { 15, 20, 5, -3, 100 }, records[2].values);
            // M codes are sent as 100 + number, with their own argument first.
            Assert.Equal(116, records[3].code);
            Assert.Equal(new float[] { 3, 0, 0, 0, 0 }, records[3].values);
            Assert.Equal(117, records[4].code);
            Assert.Equal(new float[] { 2, 0, 0, 0, 0 }, records[4].values);
        }

        [Fact]
        public void ToData_CommandsWithoutALayout_KeepAZeroRecord()
        {
            var items = new List<GCodeItem>
            {
                Item('G', 1, ('X', 7), ('F', 50)),
                Item('G', 4, ('P', 2)),
                Item('M', 5),
            };

            var records = Records(new GCode2Data().ToData(items));

            Assert.Equal(3, records.Count);
            Assert.Equal(4, records[1].code);
            Assert.Equal(new float[5], records[1].values);
            Assert.Equal(105, records[2].code);
            Assert.Equal(new float[5], records[2].values);
        }
    }
}
