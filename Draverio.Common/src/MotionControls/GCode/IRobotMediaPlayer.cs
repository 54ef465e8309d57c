/*
 * Player tied to an IRobot, with RebuildTransform and a getter that returns the pen aim as an
 * IGPosition.
 */
using System;
using Draverio.Common.MotionControls;
using Draverio.Common.MotionControls.GCode;
using Draverio.UDVs.Interfaces.Robots;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using UInt = System.UInt32;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IRobotMediaPlayer
    {
        IRobot Robot { get; }

        void RebuildTransform();

        IGPosition GetPenAimGPos();
    }
}
