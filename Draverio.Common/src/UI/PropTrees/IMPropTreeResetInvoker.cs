/*
 * Lets an object signal a property tree by raising its InvokeReset event.
 */
using System;

namespace Draverio.Common.UI.PropTrees
{
    public interface IMPropTreeResetInvoker
    {
        event EventHandler InvokeReset;
    }
}
