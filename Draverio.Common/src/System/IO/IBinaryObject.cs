/*
 * Lets an object write its state to a binary stream and read it back from one.
 */
using System.IO;

namespace System.IO
{
    public interface IBinaryObject
    {
        void Save(BinaryWriter bw);
        void Load(BinaryReader br);
    }
}
