/*
 * Carries the state of starting a monitor session: a percentage set from outside and an error
 * text.
 */
using Draverio.Common;

namespace Draverio.Core.Progresses
{
    public class MonitorPrepareProgress : IProjectProgress
    {
        private double value;
        private string error;

        public MonitorPrepareProgress()
        {

        }

        public override string ToString()
        {
            return Common.Properties.Resources.Message_MonitorStarting;
        }

        public double Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public string Error
        {
            get { return error; }
            set { error = value; }
        }

        public bool IsSuccess
        {
            // An error of null or empty counts as success, so clearing Error restores success.
            get { return string.IsNullOrEmpty(error); }
        }

        public double GetValue()
        {
            // Returned exactly as last set.
            return value;
        }
    }
}
