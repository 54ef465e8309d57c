/*
 * A tree node that also receives an IvExpand callback.
 */
namespace Draverio.Common.UI.TreeViews
{
    public interface IMTreeCoreDataIvExpand : UI.TreeViews.IMTreeCoreData
    {
        void IvExpand();
    }
}
