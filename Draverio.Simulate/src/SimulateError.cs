/*
 * Wraps an Enum_CommError as an ICommError, where Name and Message always return empty strings, so
 * only E carries information.
 */
namespace Draverio.Simulate
{
    using Draverio.Common.Comm;
    using Draverio.Common.Simulate;

    public class SimulateError : ICommError
    {
        private Enum_CommError e;

        public SimulateError(Enum_CommError _e)
        {
            e = _e;
        }

        public Enum_CommError E { get { return e; } }
        public string Name { get { return string.Empty; } }
        public string Message { get { return string.Empty; } }
    }
}
