/*
 * Models a library function that extends IQList<ILibFuncArg> and keeps a separate ReturnType
 * argument, a name, a comment, a CID and a CanCALLM flag. GetLadType returns an ILadUnitType.
 */
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Files.Headers;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Libraries;

namespace Draverio.Common.Libraries.FuncBlocks
{
    public interface ILibFunc :
        IQList<ILibFuncArg>
    {
        string Name { get; set; }
        bool CanCALLM { get; }
        int CID { get; set; }

        ILibFuncArg ReturnType { get; set; }

        string Comment { get; set; }

        ILadUnitType GetLadType();
    }
}
