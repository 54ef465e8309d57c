using System.IO;
using System.Linq;
using Draverio.Common.Files;
using Draverio.Common.Programs.CodeSys;
using Draverio.Core.CodeSys;
using Xunit;

namespace Draverio.Tests.CodeSys
{
    /// <summary>
    /// FileFormat keeps the file being written or read in static state, so its tests run one at a
    /// time.
    /// </summary>
    [Collection("FileFormat")]
    public class PouNetFileTests
    {
        private static string Shape(PouObj obj)
        {
            var items = (obj as PouSequ)?.Items ?? (obj as PouUnit)?.Items;
            return obj.GetType().Name + ":" + obj.E + (items == null ? "" : "(" + string.Join(",", items.Select(Shape)) + ")");
        }

        /// <summary>
        /// A LD network (a serial rung of a contact and an empty cell, beside a parallel branch) is
        /// saved as the POU saves it and read back with the same elements, in the same order and
        /// nesting, placed on the network that loaded them.
        /// </summary>
        [Fact]
        public void AnLdNetworkSavedAndLoadedBackHasTheSameElements()
        {
            var net = new PouNet(null, null);
            var rung = new PouSequ(Enum_PouObj.Sequ);
            rung.Insert(0, new PouUnit());
            rung.Insert(1, new PouEmpty());
            var branch = new PouSequ(Enum_PouObj.Or);
            branch.Insert(0, new PouSequ(Enum_PouObj.Sequ));
            net.Objs.Add(rung);
            net.Objs.Add(branch);

            FileFormat.SaveReset(FileFormat.Flags.Default);
            LocatedFileHeader located = FileFormat.AllocHeader(FileHeaderTypes.CodeSys_PouNetwork);
            net.Save((FileHeader_CodeSys_PouNetwork)located.Header);
            string file = FileFormat.SaveFile(null);
            var loaded = new PouNet(null, null);
            try
            {
                FileFormat.LoadReset(FileFormat.Flags.Default);
                Assert.True(FileFormat.LoadFile(ref file));
                loaded.Load((FileHeader_CodeSys_PouNetwork)FileFormat.GetHeader(located.LPHeader, FileHeaderTypes.CodeSys_PouNetwork));
            }
            finally
            {
                File.Delete(file);
            }

            Assert.Equal(net.Objs.Select(Shape), loaded.Objs.Select(Shape));
            Assert.All(loaded.Objs, obj => Assert.Same(loaded, obj.Network));
            var loadedrung = (PouSequ)loaded[0];
            Assert.All(loadedrung.Items, item => Assert.Same(loadedrung, item.Parent));
        }
    }
}
