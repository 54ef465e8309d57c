/*
 * Grammar error node with an error code and a readable message.
 */
using System;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGGrammerError : IGObject
    {
        Enum_GGrammerError E { get; set; }
        String GetMessage();
    }
}
