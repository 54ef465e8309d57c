/*
 * Holds a snapshot of program memory usage. It records counts of routines, function blocks, Modbus
 * entries, pulse tables, steps and lines, the remaining steps and lines, flash and user RAM
 * capacities, and two lists of named byte regions. Each scalar setter stores the value and raises
 * PropertyChanged with its own name, even when the value is unchanged, so bound views refresh on
 * every assignment. Remaining counts and capacities are stored as given; nothing here derives one
 * value from another or checks ranges.
 */
using Draverio.Common.Programs.Accessments;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Core.Programs.Accessments
{
    public class MemoryAccessment : IMemoryAccessment, INotifyPropertyChanged
    {
        #region CTOR
        //构造器
        public MemoryAccessment()
        {
        }
        #endregion CTOR

        #region FIELD
        //梯形图块数目字段
        private int routinecount;
        //功能块数目字段
        private int functionblockcount;
        //Modbus数目字段
        private int modbuscount;
        //脉冲表数目字段
        private int pulsetablecount;
        //步数目字段
        private int stepcount;
        //线数目字段
        private int linecount;
        //剩余步数目字段
        private int stepremains;
        //剩余线数目字段
        private int lineremains;
        //flash容量字段
        private int flashcapacity;
        //用户RAM容量字段
        private int userramcapacity;
        #endregion FIELD

        #region PROP
        //梯形图块数目属性
        public int RoutineCount
        {
            get { return routinecount; }
            set
            {
                routinecount = value;
                IvProp("RoutineCount");
            }
        }
        //功能块数目属性
        public int FunctionBlockCount
        {
            get { return functionblockcount; }
            set
            {
                functionblockcount = value;
                IvProp("FunctionBlockCount");
            }
        }
        //Modbus数目属性
        public int ModbusCount
        {
            get { return modbuscount; }
            set
            {
                modbuscount = value;
                IvProp("ModbusCount");
            }
        }
        //脉冲表数目属性
        public int PulseTableCount
        {
            get { return pulsetablecount; }
            set
            {
                pulsetablecount = value;
                IvProp("PulseTableCount");
            }
        }
        //步数目属性
        public int StepCount
        {
            get { return stepcount; }
            set
            {
                stepcount = value;
                IvProp("StepCount");
            }
        }
        //线数目属性
        public int LineCount
        {
            get { return linecount; }
            set
            {
                linecount = value;
                IvProp("LineCount");
            }
        }

        //剩余步数目属性
        public int StepRemains
        {
            get { return stepremains; }
            set
            {
                stepremains = value;
                IvProp("StepRemains");
            }
        }
        //剩余线数目属性
        public int LineRemains
        {
            get { return lineremains; }
            set
            {
                lineremains = value;
                IvProp("LineRemains");
            }
        }
        //flash容量属性
        public int FlashCapacity
        {
            get { return flashcapacity; }
            set
            {
                // The capacity is a plain number in whatever unit the caller uses; the regions in
                // FlashUseds are not checked against it.
                flashcapacity = value;
                IvProp("FlashCapacity");
            }
        }
        //用户RAM容量属性
        public int UserRamCapacity
        {
            get { return userramcapacity; }
            set
            {
                userramcapacity = value;
                IvProp("UserRamCapacity");
            }
        }
        //Flash信息属性
        public List<MemoryUsed> FlashUseds { get { return flashuseds; } }
        /// <summary>
        /// The interface view returns the same list object, so entries added through FlashUseds
        /// appear here too. List&lt;T&gt; raises no change notification, so views must be refreshed
        /// separately when entries change.
        /// </summary>
        IEnumerable<IMemoryUsed> IMemoryAccessment.FlashUseds
        {
            get { return flashuseds; }
        }
        //用户RAM信息属性
        public List<MemoryUsed> UserRamUseds { get { return userramuseds; } }
        /// <summary>
        /// Same object as UserRamUseds, just as with the flash list.
        /// </summary>
        IEnumerable<IMemoryUsed> IMemoryAccessment.UserRamUseds
        {
            get { return userramuseds; }
        }
        #endregion PROP

        #region NOTIFY
        //通知属性变化接口
        public event PropertyChangedEventHandler PropertyChanged;

        //通知属性变化
        protected void IvProp(string name)
        {
            // Listeners are called synchronously on the setter's thread; the name string must
            // match the property exactly for bindings to react.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion NOTIFY

        #region OBJ
        /// <summary>
        /// Created once and never replaced, so references that callers hold stay valid; fill or
        /// clear these lists in place.
        /// </summary>
        private List<MemoryUsed> flashuseds = new List<MemoryUsed>();
        private List<MemoryUsed> userramuseds = new List<MemoryUsed>();
        #endregion OBJ
    }
}
