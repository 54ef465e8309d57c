/*
 * A library function whose list items are its arguments, with the return type held apart as one
 * more argument object, plus name, id and comment.
 */
using System.Windows.Media.Effects;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Libraries.FuncBlocks
  {
  public interface ILibFunc : IQList<ILibFuncArg>
    {
    string Name { get; set; }
    bool CanCALLM { get; }
    int CID { get; set; }
    ILibFuncArg ReturnType { get; set; }
    string Comment { get; set; }

    ILadUnitType GetLadType();
    }
  }
