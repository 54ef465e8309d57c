/*
 * A help page that exposes its current tree item.
 */
using System.Windows;
using Draverio.Common.UI.TreeViews;

namespace Draverio.Common.Mains.HelpTrees
  {
  public interface IHelpPage
    {
    IHelpTreeItem Current { get; }
    }
  }
