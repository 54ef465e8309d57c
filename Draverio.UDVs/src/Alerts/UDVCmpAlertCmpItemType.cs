/*
 * Wraps one alarm level of the enum in an object that displays as a Chinese label. Its shared List
 * is searched by E in UDVCmpAlertCmpItem.Load(XElement), so loaded rules point at these same
 * instances.
 */
using System.Collections.Generic;
using Draverio.Common.UDVs.Alerts;
using System.Windows;
using Draverio.Common.UDVs;

namespace Draverio.UDVs.Alerts
{
    /// <summary>
    /// UDVCmpAlertCmpItemType
    /// </summary>
    public class UDVCmpAlertCmpItemType : IUDVCmpAlertCmpItemType
    {
        #region

        private Enum_UDVCmpAlertCmpItemType e;
        public UDVCmpAlertCmpItemType(Enum_UDVCmpAlertCmpItemType _e)
        {
            e = _e;
        }
        public Enum_UDVCmpAlertCmpItemType E { get { return e; } }
        public override string ToString()
        {
            switch (e)
            {
                case Enum_UDVCmpAlertCmpItemType.LowLow:
                    return "低低";
                case Enum_UDVCmpAlertCmpItemType.Low:
                    return "低";
                case Enum_UDVCmpAlertCmpItemType.High:
                    return "高";
                case Enum_UDVCmpAlertCmpItemType.HighHigh:
                    return "高高";
            }
            // Values outside the four cases fall back to object's text, which is the type name.
            return base.ToString();
        }

        #endregion

        /// <summary>
        /// There is one instance per level. An enum level with no entry here loads as a null Type,
        /// and a rule with a null Type never flags.
        /// </summary>
        public static readonly List<IUDVCmpAlertCmpItemType> List = new List<IUDVCmpAlertCmpItemType>()
        {
            new UDVCmpAlertCmpItemType(Enum_UDVCmpAlertCmpItemType.LowLow),
            new UDVCmpAlertCmpItemType(Enum_UDVCmpAlertCmpItemType.Low),
            new UDVCmpAlertCmpItemType(Enum_UDVCmpAlertCmpItemType.High),
            new UDVCmpAlertCmpItemType(Enum_UDVCmpAlertCmpItemType.HighHigh),
        };
    }
}
