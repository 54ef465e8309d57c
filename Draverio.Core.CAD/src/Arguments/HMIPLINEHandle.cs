/*
 * ICADArgument that builds a new HMIPLINEArgument on each CreateObjectArgument call and holds two
 * bindable settings, PlaneID and StartupMode. Each setter stores its value and then raises
 * PropertyChanged through IvProp, while StartupModeList exposes StartupMode.List.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Core.CAD.Arguments
{
    public class HMIPLINEHandle : ICADArgument
    {
        private int planeid = 0;
        private StartupMode startupmode;

        public ICADObjectArgument CreateObjectArgument()
        {
            return new HMIPLINEArgument();
        }

        public int PlaneID
        {
            get
            {
                return this.planeid;
            }
            set
            {
                this.planeid = value;
                this.IvProp("PlaneID");
            }
        }

        public StartupMode StartupMode
        {
            get
            {
                return this.startupmode;
            }
            set
            {
                this.startupmode = value;
                this.IvProp("StartupMode");
            }
        }

        public IList<StartupMode> StartupModeList => StartupMode.List;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Setters call this even when the new value equals the old one, and it does nothing while
        /// no handler is attached.
        /// </summary>
        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
