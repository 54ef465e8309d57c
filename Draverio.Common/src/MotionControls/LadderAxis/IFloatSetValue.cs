/*
 * Float value with a separately settable target value.
 */
using System;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.MotionControls.LadderAxis
{
    public interface IFloatSetValue : IFloatValue
    {
        Single SetValue { get; set; }
    }
}
