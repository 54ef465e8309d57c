/*
 * Paired calls for four error kinds, where Print returns nothing and Detailly returns text; each
 * pair takes the same arguments, the error plus its unit for STL, ladder and FBD errors.
 */
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;

namespace Draverio.Common.LLM.Stls
  {
  public interface ILLM_StlChecker
    {
    void Print(ILogicError error);
    void Print(IStlError error, IStlUnit unit);
    void Print(ILadError error, ILadUnit unit);
    void Print(Programs.FBDs.IFbdError error, Programs.FBDs.IFbdUnit unit);

    string Detailly(ILogicError error);
    string Detailly(IStlError error, IStlUnit unit);
    string Detailly(ILadError error, ILadUnit unit);
    string Detailly(Programs.FBDs.IFbdError error, Programs.FBDs.IFbdUnit unit);
    }
  }
