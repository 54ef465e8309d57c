/*
 * Load progress whose percentage and message are pushed in by the caller instead of being computed
 * from counters.
 */
using Draverio.Common;

namespace Draverio.Core.Progresses
{
    public class OtherWayLoadProgress : LoadProgress, IProjectWritableProgress
    {
        private double value;
        private string message;

        public OtherWayLoadProgress()
        {
            value = 0;
        }

        public override string ToString()
        {
            // A null or empty message falls back to the default loading text.
            if (!string.IsNullOrEmpty(message))
            {
                return message;
            }
            return Common.Properties.Resources.Message_LoadingProject;
        }

        public double Value
        {
            get
            {
                return value;
            }
            set
            {
                // Inside the setter, value is the incoming value rather than the field, and it is
                // passed on through SetValue.
                SetValue(value);
            }
        }

        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }

        public override double GetValue()
        {
            return value;
        }

        public void SetValue(double _value)
        {
            value = _value;
        }
    }
}
