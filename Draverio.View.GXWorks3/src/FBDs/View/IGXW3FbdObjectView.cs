/*
 * A contract for a view that holds an FBD core object, GXW3FbdObject under the FbdObject alias,
 * and exposes it through a read-write Core property.
 */
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Draverio.Common;
using Draverio.Common.Maths;

using Draverio.Core;

using Draverio.Core.Programs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using FbdObject = Draverio.View.GXWorks3.FBDs.Core.GXW3FbdObject;

namespace Draverio.View.GXWorks3.FBDs.View
{
    public interface IGXW3FbdObjectView
    {
        FbdObject Core { get; set; }
    }
}
