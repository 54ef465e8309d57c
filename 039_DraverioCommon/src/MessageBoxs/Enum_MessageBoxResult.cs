namespace Draverio.Common.MessageBoxs
{
  /// <summary>
  /// Waiting is a result in its own right, separate from None and Cancel.
  /// </summary>
  public enum Enum_MessageBoxResult
  {
    None, Cancel, Yes, No, Waiting
  }
}
