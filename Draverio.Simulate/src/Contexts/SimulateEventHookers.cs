/*
 * Delegate signatures for the simulator's callbacks. Handler_RTC_Info has the ref RTC_Info shape
 * of RTC_GetInfo and RTC_SetInfo, and the Print variants take an IntPtr format plus zero to three
 * Int32 values.
 */
using System;

namespace Draverio.Simulate.Contexts
{
    public delegate void Handler_BPCycle(Int32 id);
    public delegate void Handler_CPCycle(Int32 id, Int32 en);
    public delegate void Handler_CallEnter();
    public delegate void Handler_CallLeave();
    public delegate int Handler_GetMs();
    public delegate void Handler_RaiseError(Int32 error);
    public delegate void Handler_Print(IntPtr format);
    public delegate void Handler_PrintI1(IntPtr format, Int32 i0);
    public delegate void Handler_PrintI2(IntPtr format, Int32 i0, Int32 i1);
    public delegate void Handler_PrintI3(IntPtr format, Int32 i0, Int32 i1, Int32 i2);
    public delegate void Handler_RTC_Info(ref RTC_Info rtc);
    public delegate void Handler_ClearEdge();
    public delegate void Handler_RunLadder();
}
