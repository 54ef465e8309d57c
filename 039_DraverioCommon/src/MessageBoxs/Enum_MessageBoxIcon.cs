namespace Draverio.Common.MessageBoxs
{
  /// <summary>
  /// Icon kinds numbered in declaration order from zero, with None = 0.
  /// </summary>
  public enum Enum_MessageBoxIcon
  {
    None, Warning, Error, Question, Infomation
  }
}
