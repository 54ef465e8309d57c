using V3FileObject = Draverio.Files.SR3.SR3FileObject;
using V3SchemaTableEntry = Draverio.Files.SR3.SR3SchemaTableEntry;

namespace Draverio.Translators.CoDeSys
{
    /// <summary>
    /// The first object read for one signature (kind of object) of a .project archive, with its
    /// schema entry: objects of that kind that are written back are cloned from it.
    /// </summary>
    public class V3FileObjectTemplate
    {
        public V3FileObject Instance { get; set; }

        public V3SchemaTableEntry SchemaEntry { get; set; }
    }
}
