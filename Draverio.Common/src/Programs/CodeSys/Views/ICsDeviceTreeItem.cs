/*
 * Device tree node with an untyped Data payload that can be sorted against other device items.
 */
using Draverio.Common.UI.TreeViews;
using System;

namespace Draverio.Common.Programs.CodeSys.Views
{

    public interface ICsDeviceTreeItem : IMTreeCoreDataWithView, IComparable<ICsDeviceTreeItem>
    {
        object Data { get; set; }

    }

}
