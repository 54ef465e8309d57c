/*
 * Abstract base for load progresses; subclasses supply GetValue.
 */
using Draverio.Common;

namespace Draverio.Core.Progresses
{
    public abstract class LoadProgress : IProjectProgress
    {
        protected LoadProgress()
        {

        }

        public abstract double GetValue();
    }
}
