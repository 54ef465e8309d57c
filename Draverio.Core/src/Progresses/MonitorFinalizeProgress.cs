/*
 * Carries the state of stopping a monitor session: a percentage set from outside, an error text, a
 * monitor-failed flag, and what to do at the end.
 */
using System;
using Draverio.Common;

namespace Draverio.Core.Progresses
{
    public class MonitorFinalizeProgress : IProjectProgress
    {
        private double value;
        private string error;
        private bool ismonitorfailed;
        private Enum_ProjectProgressEndToDo endtodo;
        private Action endnext;

        public MonitorFinalizeProgress()
        {

        }

        public override string ToString()
        {
            return Common.Properties.Resources.Message_MonitorStopping;
        }

        public double Value
        {
            get { return value; }
            // The this. prefix is needed because the setter's value keyword hides the field.
            set { this.value = value; }
        }

        public string Error
        {
            get { return error; }
            set { error = value; }
        }

        /// <summary>
        /// IsMonitorFailed is set independently of Error, so it can disagree with IsSuccess.
        /// </summary>
        public bool IsMonitorFailed
        {
            get
            {
                return ismonitorfailed;
            }
            set
            {
                ismonitorfailed = value;
            }
        }

        public Enum_ProjectProgressEndToDo EndToDo
        {
            get
            {
                return endtodo;
            }
            set
            {
                endtodo = value;
            }
        }

        public Action EndNext
        {
            get
            {
                return endnext;
            }
            set
            {
                endnext = value;
            }
        }

        public bool IsSuccess
        {
            // Success means there is no error text, so null and an empty string both count as
            // success.
            get { return string.IsNullOrEmpty(error); }
        }

        public double GetValue()
        {
            // Returned as stored, with no scaling or clamping.
            return value;
        }
    }
}
