/*
 * A grid of strings addressed by column x and row y, with an editable form that can clear it, ask
 * one row's width and grow it by rows or cells.
 */
namespace Draverio.Common.Files.CSVs
  {

  /// <summary>
  /// CSV文件内容
  /// </summary>
  public interface ICSVCore
    {
    int Width { get; }
    int Height { get; }
    string this[int x, int y] { get; set; }
    }

  /// <summary>
  /// 可编辑的CSV文件内容
  /// </summary>
  public interface ICSVCoreEx : ICSVCore
    {
    void Clear();
    int GetWidth(int y);
    void AppendHeight();
    void AppendWidth(string v);
    void AppendWidth(string v, int y);
    }
  }
