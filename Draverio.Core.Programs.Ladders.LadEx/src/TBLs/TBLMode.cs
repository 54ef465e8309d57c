namespace Draverio.Core.Programs.Ladders.LadExs.TBLs
{
    /// <summary>
    /// Wraps an Enum_TBLMode so a selection list can show it while code reads the raw value from E.
    /// </summary>
    public class TBLMode
    {
        private Enum_TBLMode e;
        public TBLMode(Enum_TBLMode _e) { this.e = _e; }
        public Enum_TBLMode E { get { return e; } }
        public override string ToString() { return e.ToString(); }
    }

    /// <summary>
    /// Wraps an Enum_TBLWaitEvent; its text is the name written to and matched from CSV rows.
    /// </summary>
    public class TBLWaitEvent
    {
        private Enum_TBLWaitEvent e;
        public TBLWaitEvent(Enum_TBLWaitEvent _e) { this.e = _e; }
        public Enum_TBLWaitEvent E { get { return e; } }
        public override string ToString()
        {
            switch (e)
            {
                case Enum_TBLWaitEvent.Wait: return Common.Properties.Resources.MC_TBL_WaitSignal;
                case Enum_TBLWaitEvent.ATC: return Common.Properties.Resources.MC_TBL_ATCTime;
                case Enum_TBLWaitEvent.Finish: return Common.Properties.Resources.MC_TBL_PulseFinish;
                default: return e.ToString();
            }
        }
    }
}
