/*
 * Holds one axis's motion settings for a CNC configuration: a display name derived from its
 * numeric id, plus default limits for velocity, acceleration and travel. Initialize runs the base
 * setup and then Reset, so a new axis starts with velocity 100, acceleration 20 and a travel range
 * of -1000 to 1000. Serialization goes through the base class in both directions.
 */
using Draverio.Common;
using Draverio.Common.MotionControls.CNCs;
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.CNCs
{
    [Serializable]
    public class AxisConfig : AxisConfigBase, IAxisConfig
    {
        public AxisConfig(CNCConfig _parent) : base(_parent)
        { }

        public virtual string Name 
        {
            get
            {
                // Ids 0 to 8 map in order to X, Y, Z, A, B, C, U, V and W; any other id, including
                // a negative one, gives "Unknown".
                switch(id)
                {
                    case 0: return "Axis X";
                    case 1: return "Axis Y";
                    case 2: return "Axis Z";
                    case 3: return "Axis A";
                    case 4: return "Axis B";
                    case 5: return "Axis C";
                    case 6: return "Axis U";
                    case 7: return "Axis V";
                    case 8: return "Axis W";
                    default: return "Unknown";
                }
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Reset runs after the base setup, so these four defaults are applied last.
            Reset();
        }
        
        public void Reset()
        {
            MaxVelocity = 100;
            MaxAccelerate = 20;
            MaxLimit = 1000;
            MinLimit = -1000;
        }

        SerializationInfo _info;

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        protected AxisConfig(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The base constructor restores the state; this class only keeps the info in a field.
            _info = info;
        }

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // No extra values are written, so only the base state is serialized.
            base.GetObjectData(info, context);
        }

    }
}
