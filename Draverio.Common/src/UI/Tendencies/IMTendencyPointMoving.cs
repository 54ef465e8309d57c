/*
 * Moves a key point by a vector, and raises a Moving event for listeners.
 */
using System.Windows;

namespace Draverio.Common.UI.Tendencies
{
    public interface IMTendencyPointMoving
    {
        event MTendencyKeyPointMovingEventHandler Moving;

        void Invoke(MTendencyKeyPoint keypoint, Vector tran);
    }
}
