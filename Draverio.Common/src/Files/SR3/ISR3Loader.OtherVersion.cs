/*
 * A loader that checks, preloads and loads a file given by name.
 */
namespace Draverio.Common.Files.SR3
  {
  public interface ISR3Loader
    {
    bool Assert(string filename);
    void SecurityPreload(string filename);
    void Load(string filename);
    }
  }
