/*
 * Declares dialog buttons as bit values whose combinations name the usual sets. For example,
 * YesNoCancel is 1 | 2 | 8 = 11.
 */
namespace Draverio.Common.MessageBoxs
{
  public enum Enum_MessageBoxButton
  {
    None = 0,
    Yes = 1,
    No = 2,
    OK = 4,
    Cancel = 8,

    YesNo = Yes | No,
    YesNoCancel = Yes | No | Cancel,
    OKCancel = OK | Cancel,

    // The names the callers use.
    Ok = OK,
    OKOnly = OK,
    Default = OK,
  }
}
