using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Values;
using PD = Draverio.Common.Files;

namespace Draverio.Core.CodeSys.Values
{
    /// <summary>
    /// A user structure: a POU of kind Struct whose variable code declares its members, so the
    /// project handles it beside the other POUs (variable lists, references, memory).
    /// </summary>
    public class CsStruct : Pou, ICsStruct
    {
        /// <param name="_name">The structure's name.</param>
        public CsStruct(string _name) : base(null, null, Enum_Pou.Struct, Enum_PouProgStyle.ST)
        {
            // Name is set after the base constructor, which receives null for name and parent.
            name = _name;
            InitializeVarCode();
        }

        /// <summary>
        /// The structure header holds no field, so a structure writes nothing into it, as a global
        /// variable list does.
        /// </summary>
        public void Save(PD.FileHeader_CodeSys_Struct hd)
        {
        }
    }
}
