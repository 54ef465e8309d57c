/*
 * Declares the icons None through Infomation with values 0 to 4. Every later name is an alias of
 * one of them, so two aliases of one icon cannot both be case labels in a switch.
 */
namespace Draverio.Common.MessageBoxs
{
  public enum Enum_MessageBoxIcon
  {
    None, Warning, Error, Question, Infomation,

    // The names the callers use.
    NULL = None, Default = None,
    Warn = Warning, Warnning = Warning, WarningIcon = Warning, To_Warning = Warning, Exclamation = Warning,
    ERROR = Error, IMG_ERROR = Error, Error_hand = Error, Stop = Error, Wrong = Error, NG = Error,
    Fail = Error, Failed = Error, BadNews = Error,
    Tip = Infomation, Successful = Infomation,
  }
}
