/*
 * A file header that reports its size, maximum size and type, takes pointers by id, and is written
 * to or read from raw memory through an IntPtr.
 */
namespace Draverio.Common.Files
  {
  /// <summary>
  /// 文件头
  /// </summary>
  public interface IFileHeader
    {
    int HeaderSize { get; set; }
    int MaxHeaderSize { get; }
    FileHeaderTypes HeaderType { get; }

    void SetStrPtr(int id, int sp);
    void SetFreePtr(int id, int lp);
    void Save(System.IntPtr intptr);
    void Load(System.IntPtr intptr);
    IFileHeader Create();
    FileVersion MinorSupportedVersion();
    }
  }
