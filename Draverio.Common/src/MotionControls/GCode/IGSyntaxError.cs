/*
 * Read-only syntax error node with a code, a priority and a message.
 */
using System;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGSyntaxError : IGObject
    {
        Enum_GSyntaxError E { get; }
        int GetPriority();
        String GetMessage();
    }
}
