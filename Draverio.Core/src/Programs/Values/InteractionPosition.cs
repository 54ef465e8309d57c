/*
 * Describes where a ladder value sits in the program, both as display text and as a sort key.
 * ToString first looks for a Modbus entry, then an SDO Modbus entry, through static helpers on
 * InteractionItem. Otherwise it formats the network and unit coordinates for the network's program
 * type: ladder, STL or FBD. CompareTo orders positions by the program's KeyID, then the network
 * ID, then the unit and value of the view matching this side's program type. At each level a
 * missing part sorts first.
 */
namespace Draverio.Core.Programs.Values
{
    using Draverio.Common.Programs.Values;
    using Draverio.Common.Programs.Ladders;

    using Draverio.Core.Programs.Ladders;

    public class InteractionPosition : IInteractionPosition
    {
        private LadVal ladval;

        /// <summary>
        /// The value may be null; ToString then returns an empty string and CompareTo treats the
        /// parts as missing.
        /// </summary>
        public InteractionPosition(LadVal _ladval)
        {
            this.ladval = _ladval;
        }

        public void Dispose()
        {
            this.ladval = null;
        }

        public override string ToString()
        {
            Draverio.Common.Programs.Modbuses.IModbusSystem sys_0;
            Draverio.Common.Programs.Modbuses.IModbusItem item_0;
            // If there is no system or no matching item, the code falls through to the SDO Modbus
            // check and then to the network position.
            if ((sys_0 = InteractionItem.GetModbusSystem(this.ladval)) != null)
            {
                if ((item_0 = InteractionItem.GetItemInModbusSystem(this.ladval, sys_0)) != null)
                {
                    return string.Format(Draverio.Common.Properties.Resources.Format_InteractionPosition_0Modbus_1Id, item_0.Parent, item_0.ID);
                }
            }
            Draverio.Common.Programs.Modbuses.ISDOModbusSystem sys_1;
            Draverio.Common.Programs.Modbuses.ISDOModbusItem item_1;
            if ((sys_1 = InteractionItem.GetSDOModbusSystem(this.ladval)) != null)
            {
                if ((item_1 = InteractionItem.GetItemInSDOModbusSystem(this.ladval, sys_1)) != null)
                {
                    return string.Format(Draverio.Common.Properties.Resources.Format_InteractionPosition_0Modbus_1Id, item_1.Parent, item_1.ID);
                }
            }

            // The chain runs from value to unit to network, and the STL and FBD counterparts hang
            // off the ladder unit and network.
            var fbdval = this.ladval?.FbdVal;
            var ladunit = this.ladval?.Parent;
            var stlunit = ladunit?.StlUnit;
            var fbdunit = ladunit?.FbdUnit;
            var ladnet = ladunit?.Parent;
            var stlnet = ladnet?.StlNet;
            var fbdnet = ladnet?.FbdNet;
            // When the value has an FBD counterpart, the FBD unit and network come from it instead
            // of from the ladder unit.
            if (fbdval != null)
            {
                fbdunit = fbdval.Parent;
                fbdnet = fbdunit?.Parent;
            }
            // A null program type (no network) or an unlisted type gives an empty string.
            switch (ladnet?.ProgType)
            {
            case Enum_ProgramType.Lad:
                if (ladnet == null)
                    return string.Empty;
                // The ladder text shows the network ID, then row Y, then column X.
                return string.Format(Draverio.Common.Properties.Resources.Format_InteractionPosition_0Net_1Y_2X, ladnet.ID, ladunit.Y, ladunit.X);
            case Enum_ProgramType.STL:
                if (stlnet == null)
                    return string.Empty;
                // STL shows the unit's ID in place of coordinates.
                return string.Format(Draverio.Common.Properties.Resources.Format_InteractionPosition_0Net_1Y, stlnet.ID, stlunit.ID);
            case Enum_ProgramType.FBD:
                if (fbdnet == null)
                    return string.Empty;
                return string.Format(Draverio.Common.Properties.Resources.Format_InteractionPosition_0Net_1Y_2X, fbdnet.ID, fbdunit.Y, fbdunit.X);
            }

            return string.Empty;
        }

        /// <summary>
        /// A null argument sorts before this position. If the other side's LadVal is not a LadVal,
        /// the cast gives null and all its parts count as missing.
        /// </summary>
        public int CompareTo(IInteractionPosition that)
        {
            if (that == null) return 1;
            var val0 = this.ladval;
            var val1 = that.LadVal as LadVal;
            var fbdval_0 = val0?.FbdVal;
            var fbdval_1 = val1?.FbdVal;
            var ladunit_0 = val0?.Parent;
            var ladunit_1 = val1?.Parent;
            var stlunit_0 = ladunit_0?.StlUnit;
            var stlunit_1 = ladunit_1?.StlUnit;
            var fbdunit_0 = ladunit_0?.FbdUnit;
            var fbdunit_1 = ladunit_1?.FbdUnit;
            var ladnet_0 = ladunit_0?.Parent;
            var ladnet_1 = ladunit_1?.Parent;
            var stlnet_0 = ladnet_0?.StlNet;
            var stlnet_1 = ladnet_1?.StlNet;
            var fbdnet_0 = ladnet_0?.FbdNet;
            var fbdnet_1 = ladnet_1?.FbdNet;
            var lad_0 = ladnet_0?.Parent;
            var lad_1 = ladnet_1?.Parent;
            if (fbdval_0 != null)
            {
                // The FBD unit comes from the FBD value when one exists, matching ToString.
                fbdunit_0 = fbdval_0.Parent;
                var fbdunit = fbdunit_0?.Parent;
            }
            if (fbdval_1 != null)
            {
                fbdunit_1 = fbdval_1.Parent;
                var fbdunit = fbdunit_1?.Parent;
            }
            // Both programs missing ends the comparison as equal; otherwise a missing side sorts
            // first.
            if (lad_0 == null && lad_1 == null)
                return 0;
            else if (lad_0 == null && lad_1 != null)
                return -1;
            else if (lad_0 != null & lad_1 == null)
                return 1;
            // For example, KeyID 2 sorts before KeyID 5 whatever the networks are.
            if (lad_0.KeyID < lad_1.KeyID)
                return -1;
            if (lad_0.KeyID > lad_1.KeyID)
                return 1;

            if (ladnet_0 == null && ladnet_1 == null)
                return 0;
            else if (ladnet_0 == null && ladnet_1 != null)
                return -1;
            else if (ladnet_0 != null & ladnet_1 == null)
                return 1;
            if (ladnet_0.ID < ladnet_1.ID)
                return -1;
            if (ladnet_0.ID > ladnet_1.ID)
                return 1;

            // The view is chosen from this side's program type only, and the other side is read
            // through the same view.
            switch (ladnet_0?.ProgType)
            {
            case Enum_ProgramType.Lad:
                if (ladunit_0 == null && ladunit_1 == null)
                    return 0;
                else if (ladunit_0 == null && ladunit_1 != null)
                    return -1;
                else if (ladunit_0 != null & ladunit_1 == null)
                    return 1;
                // Rows are compared before columns, so Y 3 X 9 sorts before Y 4 X 0.
                if (ladunit_0.Y < ladunit_1.Y)
                    return -1;
                if (ladunit_0.Y > ladunit_1.Y)
                    return 1;
                if (ladunit_0.X < ladunit_1.X)
                    return -1;
                if (ladunit_0.X > ladunit_1.X)
                    return 1;

                // Values in the same ladder unit are ordered by the ladder value's ID.
                if (val0 == null && val1 == null)
                    return 0;
                else if (val0 == null && val1 != null)
                    return -1;
                else if (val0 != null && val1 == null)
                    return 1;
                if (val0.ID < val1.ID)
                    return -1;
                if (val0.ID > val1.ID)
                    return 1;
                break;
            case Enum_ProgramType.STL:
                if (stlunit_0 == null && stlunit_1 == null)
                    return 0;
                else if (stlunit_0 == null && stlunit_1 != null)
                    return -1;
                else if (stlunit_0 != null && stlunit_1 == null)
                    return 1;
                // STL has no coordinates, so the unit ID is compared, then the value ID.
                if (stlunit_0.ID < stlunit_1.ID)
                    return -1;
                if (stlunit_0.ID > stlunit_1.ID)
                    return 1;

                if (val0 == null && val1 == null)
                    return 0;
                else if (val0 == null && val1 != null)
                    return -1;
                else if (val0 != null && val1 == null)
                    return 1;
                if (val0.ID < val1.ID)
                    return -1;
                if (val0.ID > val1.ID)
                    return 1;
                break;
            case Enum_ProgramType.FBD:
                if (fbdunit_0 == null && fbdunit_1 == null)
                    return 0;
                else if (fbdunit_0 == null && fbdunit_1 != null)
                    return -1;
                else if (fbdunit_0 != null && fbdunit_1 == null)
                    return 1;
                if (fbdunit_0.Y < fbdunit_1.Y)
                    return -1;
                if (fbdunit_0.Y > fbdunit_1.Y)
                    return 1;
                if (fbdunit_0.X < fbdunit_1.X)
                    return -1;
                if (fbdunit_0.X > fbdunit_1.X)
                    return 1;

                // FBD ties are broken by the FBD values' IDs, not the ladder values' IDs.
                if (fbdval_0 == null && fbdval_1 == null)
                    return 0;
                else if (fbdval_0 == null && fbdval_1 != null)
                    return -1;
                else if (fbdval_0 != null && fbdval_1 == null)
                    return 1;
                if (fbdval_0.ID < fbdval_1.ID)
                    return -1;
                if (fbdval_0.ID > fbdval_1.ID)
                    return 1;
                break;
            }
            // Reached when an unlisted program type is used or all keys are equal.
            return 0;
        }

        /// <summary>
        /// An object that is not a position casts to null, so this position compares as greater
        /// (returns 1).
        /// </summary>
        int System.IComparable.CompareTo(object obj)
            => this.CompareTo(obj as IInteractionPosition);

        public LadVal LadVal => this.ladval;
        ILadVal IInteractionPosition.LadVal => this.LadVal;
    }
}
