/*
 * Implements IPlc with an empty constructor; NorrotorApplication creates one per instance.
 */
namespace Draverio.UDVs
{
    public partial class Plc : Interfaces.IPlc
    {
        #region Construction

        public Plc()
        {
        }

        #endregion Construction
    }
}
