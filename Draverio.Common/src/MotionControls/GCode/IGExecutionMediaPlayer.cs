/*
 * Plays back an IGExecutionMedia passed to Play; TimeNow and the current motion are exposed with
 * change events, and Close ends playback.
 */
using System;
using System.Windows;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGExecutionMediaPlayer
    {
        event DependencyPropertyChangedEventHandler TimeNowChanged;
        event EventHandler CurrentMotionChanged;

        double TimeNow { get; }

        IGExecutionMedia GetMedia();
        IGMotion GetCurrentMotion();
        void Play(IGExecutionMedia _media);
        void Close();
    }
}
