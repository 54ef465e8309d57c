/*
 * Holds two project parameter sets and a message string, all set once by the constructor and
 * exposed only through read-only properties.
 */
using Draverio.Common.Compares.Params;
using Draverio.Common.Params;

namespace Draverio.Core.Compares.Params
{
    public class ProjectParamsDifference : IProjectParamsDifference
    {
        private IProjectParams params0;
        private IProjectParams params1;
        private string message;

        public ProjectParamsDifference(IProjectParams _params0, IProjectParams _params1, string _message)
        {
            params0 = _params0;
            params1 = _params1;
            message = _message;
        }

        public IProjectParams Params0 { get => params0; }
        public IProjectParams Params1 { get => params1; }
        public string Message { get => message; }
    }
}
