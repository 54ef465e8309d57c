using Draverio.Common.Programs.Ladders;
using System;
using System.IO;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs
{
    public static partial class LadExHelper
    {
        /// <summary>
        /// Stores the instruction's binary form in the node's Data attribute.
        /// </summary>
        public static void SaveBinary(this ILadEx ex, XElement xe)
        {
            using (var ms = new MemoryStream())
            {
                using (var bw = new BinaryWriter(ms)) ex.Save(bw);
                xe.SetAttributeValue("Data", Convert.ToBase64String(ms.ToArray()));
            }
        }

        /// <summary>
        /// Loads what SaveBinary stored; a node without data leaves the instruction as it is.
        /// </summary>
        public static void LoadBinary(this ILadEx ex, XElement xe)
        {
            var data = (string)xe?.Attribute("Data");
            if (string.IsNullOrEmpty(data)) return;
            using (var br = new BinaryReader(new MemoryStream(Convert.FromBase64String(data)))) ex.Load(br);
        }
    }
}
