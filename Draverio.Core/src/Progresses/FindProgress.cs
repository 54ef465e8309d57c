/*
 * Holds the state of a find: the running task, an overall count and finished tally, and five
 * category pairs for ladders, function blocks, Modbus, instructions and SDO Modbus. Only the
 * overall pair drives GetValue.
 */
using System.Threading.Tasks;
using Draverio.Common;
using Draverio.Common.Mains;
using Draverio.Common.Mains.Finds;

namespace Draverio.Core.Progresses
{
    public class FindProgress : IProjectProgress
    {
        /// <summary>
        /// The task is stored and returned as given; this class neither starts it nor waits for it.
        /// </summary>
        private IFindTask task;
        /// <summary>
        /// These overall counters feed GetValue. They are separate fields, not sums of the category
        /// pairs below.
        /// </summary>
        private int count;
        private int finished;

        /// <summary>
        /// Per-category counts and finished tallies. No member of this class combines or checks
        /// them, so a finished value above its count goes through unchanged.
        /// </summary>
        private int laddercount;
        private int ladderfinished;
        private int funcblockcount;
        private int funcblockfinished;
        private int modbuscount;
        private int modbusfinished;
        private int instructioncount;
        private int instructionfinished;
        private int sdomodbuscount;
        private int sdomodbusfinished;

        /// <summary>
        /// All counters start at zero and the task at null.
        /// </summary>
        public FindProgress()
        {

        }

        public override string ToString()
        {
            return Common.Properties.Resources.Message_Finding;
        }

        public IFindTask Task
        {
            get
            {
                return task;
            }
            set
            {
                task = value;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }

        public int Finished
        {
            get
            {
                return finished;
            }
            set
            {
                finished = value;
            }
        }

        /// <summary>
        /// Each category setter stores its value as given, with no range check against Count.
        /// </summary>
        public int LadderCount
        {
            get
            {
                return laddercount;
            }
            set
            {
                laddercount = value;
            }
        }

        public int LadderFinished
        {
            get
            {
                return ladderfinished;
            }
            set
            {
                ladderfinished = value;
            }
        }

        public int FuncBlockCount
        {
            get
            {
                return funcblockcount;
            }
            set
            {
                funcblockcount = value;
            }
        }

        public int FuncBlockFinished
        {
            get
            {
                return funcblockfinished;
            }
            set
            {
                funcblockfinished = value;
            }
        }

        public int ModbusCount
        {
            get
            {
                return modbuscount;
            }
            set
            {
                modbuscount = value;
            }
        }

        public int ModbusFinished
        {
            get
            {
                return modbusfinished;
            }
            set
            {
                modbusfinished = value;
            }
        }

        public int InstructionCount
        {
            get
            {
                return instructioncount;
            }
            set
            {
                instructioncount = value;
            }
        }

        public int InstructionFinished
        {
            get
            {
                return instructionfinished;
            }
            set
            {
                instructionfinished = value;
            }
        }

        public int SDOModbusCount
        {
            get
            {
                return sdomodbuscount;
            }
            set
            {
                sdomodbuscount = value;
            }
        }

        public int SDOModbusFinished
        {
            get
            {
                return sdomodbusfinished;
            }
            set
            {
                sdomodbusfinished = value;
            }
        }

        public double GetValue()
        {
            // For example, count 40 with finished 10 gives 25, and count 0 gives 0, whatever the
            // category pairs hold.
            if (count == 0)
            {
                return 0;
            }
            return finished * 100.0 / count;
        }
    }
}
