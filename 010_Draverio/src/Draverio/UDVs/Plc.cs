using Draverio.Common;
using Draverio.Common.MotionControls.CNCs;
using Draverio.Core.CodeSys;
using Draverio.Core.Programs;
using Draverio.Core.Programs.Ladders;
using Draverio.UDVs.Interfaces;
using System.Net.Sockets;
using MComponentModel = System.ComponentModel;
using MTimers = System.Timers;

namespace Draverio.UDVs
{
    /// <summary>
    /// Plc - 刷新程序与跳转
    /// </summary>
    public class Plc : IPlc
    {
    }
}
