/*
 * One pitch compensation entry of a joint: a Target value with Forward and Backward amounts, all
 * starting at zero, each setter raising PropertyChanged with the property name. JointConfig keeps
 * these in its Pitches list, copies them field by field in Load and serializes the list as a
 * whole. The extra read-only properties return fixed numbers and unit labels.
 */
using Draverio.Common.MotionControls.CNCs;
using System.ComponentModel;

namespace Draverio.Core.MotionControls.CNCs
{
    public class PitchParams : IPitchParams, INotifyPropertyChanged
    {
        public PitchParams()
        {
            Target = 0;
            Forward = 0;
            Backward = 0;
        }

        #region IPitchParams 成员

        private double target;
        public double Target
        {
            get { return target; }
            set
            {
                target = value;
                IvProp("Target");
            }
        }

        private double forward;
        public double Forward
        {
            get { return forward; }
            set
            {
                forward = value;
                IvProp("Forward");
            }
        }

        private double backward;
        public double Backward
        {
            get { return backward; }
            set
            {
                backward = value;
                IvProp("Backward");
            }
        }

        #endregion

        public double Double_N99999 { get { return -99999; } }

        public double Double_99999 { get { return 99999; } }

        public string Unit_mm { get { return "(mm)"; } }

        public string Unit_um { get { return "(μm)"; } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised on every set, even when the value is unchanged.
        /// </summary>
        protected void IvProp(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
