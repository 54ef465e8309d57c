using System;

using Draverio.Common.MotionControls.GCode;


namespace OpenCNC
{
    /// <summary>
    /// Takes the words the executor leaves to its externs while the editor runs the program to
    /// draw it: a program end (M2, M30) ends the run, so the drawing holds the motions the
    /// controller runs. The other words (the controller's M16 P and M17 H, tools) move nothing.
    /// </summary>
    public class CAD2GCode : IGExternExecutor
    {
        public void Execute(IGExecutor exec, char head, double arg0)
        {
            if (head == 'M' && (arg0 == 2 || arg0 == 30)) exec.Stop();
        }
    }
}
