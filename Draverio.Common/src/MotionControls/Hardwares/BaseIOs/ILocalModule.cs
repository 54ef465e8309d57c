/*
 * Local base I/O module that can report a type name string.
 */
using System;

namespace Draverio.Common.MotionControls.Hardwares.BaseIOs
{
    public interface ILocalModule : IBaseIO
    {
        String GetTypeName();
    }
}
