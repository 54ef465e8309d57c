/*
 * Lists two values, None and NewProject_Override, identifying a message-box task.
 */
namespace Draverio.Common.MessageBoxs
{
  public enum Enum_MessageBoxTask
  {
    None, NewProject_Override
  }
}
