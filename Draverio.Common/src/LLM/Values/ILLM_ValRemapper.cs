/*
 * A remapper that is told about ladder, STL and FBD units and ladder values through Notice, remaps
 * in automatic or manual form, and repairs the same kinds plus unconverted GX data.
 */
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Translators.GX;

namespace Draverio.Common.LLM.Values
  {
  public interface ILLM_ValRemapper
    {
    void Notice(ILadUnit unit);
    void Notice(IStlUnit unit);
    void Notice(IFbdUnit unit);
    void Notice(ILadVal val);

    void RemapAuto();
    void RemapManual();
    void Repair(ILadUnit unit);
    void Repair(IStlUnit unit);
    void Repair(IFbdUnit unit);
    void Repair(ILadVal val);
    void Repair(IGXUnconvertedData unc_data);
    }
  }
