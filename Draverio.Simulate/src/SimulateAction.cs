/*
 * An immutable ISimulateAction value pairing an Enum_SimulateAction kind with an integer, exposed
 * read-only as E and A.
 */
namespace Draverio.Simulate
{
    using Draverio.Common.Simulate;

    public struct SimulateAction : ISimulateAction
    {
        private Enum_SimulateAction e;
        private int a;

        public SimulateAction(Enum_SimulateAction _e, int _a)
        {
            e = _e;
            a = _a;
        }

        public Enum_SimulateAction E { get { return e; } }
        public int A { get { return a; } }
    }
}
