/*
 * A result that gives one address offset as an int.
 */
namespace Draverio.Common.Mains.Finds
  {
  public interface IFindRegisterInText
    {
    int AddressOffset { get; }
    }
  }
