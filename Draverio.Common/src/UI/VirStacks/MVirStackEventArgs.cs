namespace Draverio.Common.UI.VirStacks
{
    public class MVirStackEventArgs
    {
        private Enum_MVirStackEvent e;
        private int i;
        private int n;
        /// <summary>
        /// Produces Reset, 0, 0, so a reset carries no index or count.
        /// </summary>
        public MVirStackEventArgs()
            : this(Enum_MVirStackEvent.Reset, 0, 0)
        {

        }
        /// <summary>
        /// Single-item form, for example (kind, 5) becomes index 5 with count 1.
        /// </summary>
        public MVirStackEventArgs(Enum_MVirStackEvent _e, int _i)
            : this(_e, _i, 1)
        {

        }
        public MVirStackEventArgs(Enum_MVirStackEvent _e, int _i, int _n)
        {
            this.e = _e;
            this.i = _i;
            this.n = _n;
        }

        public Enum_MVirStackEvent E {
            get {
                return this.e;
            }
        }

        public int I
        {
            get
            {
                return this.i;
            }
        }

        public int N {
            get
            {
                return this.n;
            }
        }
    }
}
