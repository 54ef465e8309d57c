namespace Draverio.Common.MessageBoxs
{
  /// <summary>
  /// Waiting is a result in its own right, separate from None and Cancel.
  /// </summary>
  public enum Enum_MessageBoxResult
  {
    None, Cancel, Yes, No, Waiting,

    // The names the callers use. A dialog's Yes is its OK.
    Default = None, YES = Yes, YESNO_YES = Yes, To_Yes = Yes, OK = Yes, Confirmed = OK,
  }
}
