/*
 * Flattens a list of parsed G-code items into a binary buffer of fixed-shape records for download.
 * Each G or M item becomes one record: its code number followed by five single-precision values
 * whose meaning depends on the code. As the items are walked, their argument values are merged
 * into one dictionary. A letter not repeated on a later item keeps its last value, and a letter
 * never seen reads as 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Draverio.Common;
using Draverio.Common.Maths;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.MotionControls;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.Programs.Values;


namespace OpenCNC
{
    /// <summary>
    /// GCode转数据
    /// </summary>
    public class GCode2Data
    {
        /// <summary>
        /// 转换成数据
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public byte[] ToData(IList<GCodeItem> items)
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            // Holds the latest value of each argument letter across all items and is never reset
            // between items, so coordinates and feed carry over. For example, G1 X10 Y5 F100
            // followed by G1 X20 writes X 20, Y 5 and F 100 for the second record.
            Dictionary<char, Double> args = new Dictionary<char, double>();

            double x = 0;
            double y = 0;
            double i = 0;
            double j = 0;
            double f = 0;
            double p = 0;
            double h = 0;

            foreach (var item in items)
            {
                foreach (var arg in item.Args)
                {
                    // A letter repeated within one item overwrites itself, so the last occurrence
                    // wins. Arguments of items that are neither G nor M are still merged here,
                    // even though no record is written for them.
                    if (args.ContainsKey(arg.Key)) args[arg.Key] = arg.Value;
                    else args.Add(arg.Key, arg.Value);
                }
                switch (item.Type.Head)
                {
                    case 'G':
                        // G codes are written with their main number as is; the sub index is not
                        // written, so G17.1 and G17 produce the same leading number.
                        bw.Write(item.Type.Index);
                        switch (item.Type.Index)
                        {
                            case 0:
                            case 1:
                                args.TryGetValue('X', out x);
                                args.TryGetValue('Y', out y);
                                args.TryGetValue('F', out f);
                                bw.Write((Single)x);
                                bw.Write((Single)y);
                                bw.Write((Single)f);
                                bw.Write((Single)0);
                                bw.Write((Single)0);
                                break;
                            case 2:
                            case 3:
                                args.TryGetValue('X', out x);
                                args.TryGetValue('Y', out y);
                                args.TryGetValue('I', out i);
                                args.TryGetValue('J', out j);
                                args.TryGetValue('F', out f);
                                bw.Write((Single)x);
                                bw.Write((Single)y);
                                bw.Write((Single)i);
                                bw.Write((Single)j);
                                bw.Write((Single)f);
                                break;
                            default:
                                // Any other G code keeps the record the same length by writing
                                // five zeros.
                                bw.Write((Single)0);
                                bw.Write((Single)0);
                                bw.Write((Single)0);
                                bw.Write((Single)0);
                                bw.Write((Single)0);
                                break;
                        }
                        break;
                    case 'M':
                        // M codes are written as their number plus 100, so M16 becomes 116 and M17
                        // becomes 117.
                        bw.Write(item.Type.Index + 100);
                        switch (item.Type.Index)
                        {
                            case 16:
                                // M16 carries its P value in the first slot, padded with four
                                // zeros.
                                args.TryGetValue('P', out p);
                                bw.Write((Single)p);
                                bw.Write((Single)0);
                                bw.Write((Single)0);
                                bw.Write((Single)0);
                                bw.Write((Single)0);
                                break;
                            case 17:
                                // M17 carries its H value in the first slot, padded with four
                                // zeros.
                                args.TryGetValue('H', out h);
                                bw.Write((Single)h);
                                bw.Write((Single)0);
                                bw.Write((Single)0);
                                bw.Write((Single)0);
                                bw.Write((Single)0);
                                break;
                            default:
                                bw.Write((Single)0);
                                bw.Write((Single)0);
                                bw.Write((Single)0);
                                bw.Write((Single)0);
                                bw.Write((Single)0);
                                break;
                        }
                        break;
                }
            }

            // An empty item list yields an empty array.
            return ms.ToArray();
        }

    }
}
