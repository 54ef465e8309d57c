namespace Draverio.Common.MessageBoxs
{
  /// <summary>
  /// Waiting is a result in its own right, separate from None and Cancel.
  /// </summary>
  public enum Enum_MessageBoxResult
  {
    None, Cancel, Yes, No, Waiting, OK,

    // The names the callers use.
    Default = None, YES = Yes, YESNO_YES = Yes, To_Yes = Yes, Confirmed = OK,
  }
}
