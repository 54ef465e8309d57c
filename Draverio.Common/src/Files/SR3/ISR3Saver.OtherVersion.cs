/*
 * A saver with two option calls and two save calls that accept any number of extra file names.
 */
namespace Draverio.Common.Files.SR3
  {
  public interface ISR3Saver
    {
    void DontSaveComment();
    void SavePreview();

    void Save(string filename, params string[] extrafiles);
    void SaveWithoutProject(string filename, params string[] extrafiles);
    }
  }
