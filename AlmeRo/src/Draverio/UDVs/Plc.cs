using Draverio.Common;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using System;
using System.Threading.Tasks;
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
        /// <summary>
        /// The run state last asked for through Run.
        /// </summary>
        bool run;

        /// <summary>
        /// Values are read and written by name in the open project's value table, which the
        /// monitor and the simulator keep current. A name the table does not know reads as the
        /// default and is not written.
        /// </summary>
        IValSystem VS => Draverio.Common.App.MC?.Pro?.VS;

        /// <summary>
        /// Setting it runs or stops the PLC through the same commands as the menu.
        /// </summary>
        public bool Run
        {
            get { return run; }
            set
            {
                run = value;
                Draverio.Common.App.MC.Execute(value ? Enum_MUICommand.PLCRun : Enum_MUICommand.PLCStop);
            }
        }

        public T Read<T>(string name)
        {
            var vi = VS?.GetInfo(name);
            return vi == null ? default(T) : VS.Read<T>(vi);
        }

        public void ReadAsync<T>(string name, Action<string, T> callback)
        {
            Task.Run(() => callback(name, Read<T>(name)));
        }

        public void Write<T>(string name, T value)
        {
            var vi = VS?.GetInfo(name);
            if (vi != null) VS.Write<T>(vi, value);
        }

        public byte[] ReadBytes(string name, int bytecount)
        {
            var vi = VS?.GetInfo(name);
            return vi == null ? new byte[0] : VS.ReadBytes(vi, 0, bytecount);
        }

        public void ReadBytesAsync(string name, int bytecount, Action<string, byte[]> callback)
        {
            Task.Run(() => callback(name, ReadBytes(name, bytecount)));
        }

        public void WriteBytes(string name, byte[] bytes)
        {
            var vi = VS?.GetInfo(name);
            if (vi != null) VS.WriteBytes(vi, 0, bytes);
        }

        /// <summary>
        /// Running code sent by a plug-in is not offered by this program: nothing here compiles and
        /// runs a piece of program on its own.
        /// </summary>
        public void ExecuteIL(string il) { throw new NotSupportedException(nameof(ExecuteIL)); }

        public void ExecuteST(string st) { throw new NotSupportedException(nameof(ExecuteST)); }

        public void ExecuteRoutine(string routinename) { throw new NotSupportedException(nameof(ExecuteRoutine)); }
    }
}
