namespace Draverio.Common.Mains.Finds
  {
  /// <summary>
  /// A match of an address in the text of a STB, with the offset of the address inside it.
  /// </summary>
  public interface IFindSTBRegister : IFindSTBSegment, IFindRegisterInText
    {
    }
  }
