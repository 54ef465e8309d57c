/*
 * A map from STL units and ladder values to line and column positions, tied to a JSON file name;
 * Create returns an instance for a given file.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Extensions.Interfaces;

namespace Draverio.Common.LLM.Stls
  {
  public interface ILLM_StlLocateJSON
    {
    ILLM_StlLocateJSON Create(string jsonFileName);

    string JsonFileName { get; }

    bool SetPosition(IStlUnit unit, int line, int column);
    /// <summary>
    /// C# requires line and column to be assigned even when false is returned, so test the result
    /// before using them.
    /// </summary>
    bool GetPosition(IStlUnit unit, out int line, out int column);
    bool SetPosition(ILadVal ladval, int line, int column);
    bool GetPosition(ILadVal ladval, out int line, out int column);
    }
  }
