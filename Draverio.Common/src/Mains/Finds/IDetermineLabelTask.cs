/*
 * A task that exposes one label string.
 */
namespace Draverio.Common.Mains.Finds
  {
  public interface IDetermineLabelTask
    {
    string Label { get; }
    }
  }
