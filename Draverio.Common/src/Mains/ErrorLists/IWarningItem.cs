namespace Draverio.Common.Mains.ErrorLists
  {
  /// <summary>
  /// An error list entry whose IsWarning is true.
  /// </summary>
  public interface IWarningItem : IErrorItem
    {
    }
  }
