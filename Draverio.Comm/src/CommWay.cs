using Draverio.Common.Comm;

namespace Draverio.Comm
{
    /// <summary>
    /// One communication way of CommSystem; the program gives it its core (serial, USB or network).
    /// </summary>
    public class CommWay : ICommWay
    {
        private readonly Enum_CommWay e;
        private ICommCore core;

        public CommWay(Enum_CommWay _e)
        {
            this.e = _e;
        }

        public Enum_CommWay E
        {
            get { return this.e; }
        }

        public ICommCore Core
        {
            get { return this.core; }
            set { this.core = value; }
        }
    }
}
