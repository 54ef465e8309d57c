/*
 * Disposable G-code file with its path, display name, tree path and parsed program.
 */
using System;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGFile : IDisposable
    {
        string Filename { get; }
        string Name { get; }
        string TreePath { get; }

        IGProgram Core { get; }
    }
}
