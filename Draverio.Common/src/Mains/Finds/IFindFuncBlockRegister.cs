namespace Draverio.Common.Mains.Finds
  {
  /// <summary>
  /// A match of an address in the text of a function block, with the offset of the address inside it.
  /// </summary>
  public interface IFindFuncBlockRegister : IFindFuncBlockSegment, IFindRegisterInText
    {
    }
  }
