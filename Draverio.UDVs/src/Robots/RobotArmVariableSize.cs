/*
 * Describes one adjustable arm size, given by a slot index and its bounds, and binds it to a
 * chosen arm through a handle object. The handle's Value reads and writes that arm's size at the
 * slot index through GetSize and SetSize, and its bounds come from the descriptor. No clamping is
 * done on the way through.
 */
using Draverio.UDVs.Interfaces.Robots;

namespace Draverio.UDVs.Robots
{
    public class RobotArmVariableSize : IRobotArmVariableSize
    {
        private int id;
        private double mininum;
        private double maxinum;
        public RobotArmVariableSize (int _id, double _mininum, double _maxinum) { id = _id; mininum = _mininum; maxinum = _maxinum; }
        public int ID { get { return id; } }
        public double Mininum { get { return mininum; } }
        public double Maxinum { get { return maxinum; } }
        /// <summary>
        /// Each call makes a new handle that holds the arm and descriptor by reference, so it
        /// always reads the arm's current size.
        /// </summary>
        public IRobotArmVariableSizeHandleObject ToHandleObject (IRobotArm _arm) { return new RobotArmVariableSizeHandleObject (_arm, this); }
    }
    public class RobotArmVariableSizeHandleObject : IRobotArmVariableSizeHandleObject, IRobotVariableRange
    {
        private IRobotArm arm;
        private IRobotArmVariableSize varsize;
        public RobotArmVariableSizeHandleObject (IRobotArm _arm, IRobotArmVariableSize _varsize) { arm = _arm; varsize = _varsize; }

        public IRobotArm Arm { get { return arm; } }
        public IRobotArmVariableSize VarSize { get { return varsize; } }
        public double Mininum { get { return varsize.Mininum; } }
        public double Maxinum { get { return varsize.Maxinum; } }
        public double Value { get { return arm.GetSize (varsize.ID); } set { arm.SetSize (varsize.ID, value); } }
    }
}
