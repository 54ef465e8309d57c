/*
 * Declares the three link states and a wrapper interface exposing one of them.
 */
namespace Draverio.Common.MotionControls.Bus
{
  public enum Enum_LinkStatus
  {
    Unlinked, Linked, IP_ADDR_NOT_ASSIGNED
  }

  public interface ILinkStatus
  {
    Enum_LinkStatus E { get; }
  }
}
