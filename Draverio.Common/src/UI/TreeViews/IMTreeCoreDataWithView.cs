/*
 * A tree node that holds a settable reference to its MTreeCore view.
 */
namespace Draverio.Common.UI.TreeViews
{
    public interface IMTreeCoreDataWithView : UI.TreeViews.IMTreeCoreData
    {
        UI.TreeViews.MTreeCore View { get; set; }
    }
}
