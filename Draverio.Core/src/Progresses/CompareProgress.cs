/*
 * Tracks a comparison across five categories (ladders, function blocks, Modbus, SDO Modbus and
 * parameters), each kept as its own count and finished pair. GetValue adds up the completed
 * fraction of each category that has items, and ToString supplies a localized status message.
 */
using Draverio.Common;
using Draverio.Common.Properties;

namespace Draverio.Core.Progresses
{
    public class CompareProgress : IProjectProgress
    {
        /// <summary>
        /// Each count and finished pair feeds one term of GetValue, and that term stays between 0
        /// and 1 only while finished does not exceed count.
        /// </summary>
        int laddercount;

        public int LadderCount { get { return laddercount; } set { this.laddercount = value; } }

        int ladderfinished;

        public int LadderFinished { get { return ladderfinished; } set { this.ladderfinished = value; } }

        int funcblockcount;

        public int FuncBlockCount { get { return funcblockcount; } set { this.funcblockcount = value; } }

        int funcblockfinished;

        public int FuncBlockFinished { get { return funcblockfinished; } set { this.funcblockfinished = value; } }

        int modbuscount;

        public int ModbusCount { get { return modbuscount; } set { this.modbuscount = value; } }

        int modbusfinished;

        public int ModbusFinished { get { return modbusfinished; } set { this.modbusfinished = value; } }

        int sdomodbuscount;

        public int SDOModbusCount { get { return sdomodbuscount; } set { this.sdomodbuscount = value; } }

        int sdomodbusfinished;

        public int SDOModbusFinished { get { return sdomodbusfinished; } set { this.sdomodbusfinished = value; } }

        int paramscount;

        public int ParamsCount { get { return paramscount; } set { this.paramscount = value; } }

        int paramsfinished;

        public int ParamsFinished { get { return paramsfinished; } set { this.paramsfinished = value; } }

        public double GetValue()
        {
            // The result is a sum of fractions, not a percentage: when all five categories are
            // non-empty and complete, it reaches 5.
            double v = 0;
            // Empty categories are skipped, which avoids dividing by zero. For example, ladders 5
            // of 10 plus parameters 2 of 4, with the rest empty, gives 0.5 + 0.5 = 1.0.
            if (this.laddercount > 0)
                v += (double)this.ladderfinished / this.laddercount;
            if (this.funcblockcount > 0)
                v += (double)this.funcblockfinished / this.funcblockcount;
            if (this.modbuscount > 0)
                v += (double)this.modbusfinished / this.modbuscount;
            if (this.sdomodbuscount > 0)
                v += (double)this.sdomodbusfinished / this.sdomodbuscount;
            if (this.paramscount > 0)
                v += (double)this.paramsfinished / this.paramscount;
            return v;
        }

        public override string ToString()
        {
            return Resources.Message_Comparing;
        }
    }
}
