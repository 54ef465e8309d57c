/*
 * Wraps one of four set-value slots of the enum in an object that displays as a numbered Chinese
 * label. Its shared List is searched by E in UDVCmpAlertValItem.Load(XElement) to resolve a rule's
 * Type.
 */
using System.Collections.Generic;
using Draverio.Common.UDVs.Alerts;
using System.Windows;
using Draverio.Common.UDVs;

namespace Draverio.UDVs.Alerts
{
    /// <summary>
    /// UDVCmpAlertValItemType
    /// </summary>
    public class UDVCmpAlertValItemType : IUDVCmpAlertValItemType
    {
        #region

        private Enum_UDVCmpAlertValItemType e;
        public UDVCmpAlertValItemType(Enum_UDVCmpAlertValItemType _e)
        {
            e = _e;
        }
        public Enum_UDVCmpAlertValItemType E { get { return e; } }
        public override string ToString()
        {
            switch (e)
            {
                case Enum_UDVCmpAlertValItemType.Value1:
                    return "值1";
                case Enum_UDVCmpAlertValItemType.Value2:
                    return "值2";
                case Enum_UDVCmpAlertValItemType.Value3:
                    return "值3";
                case Enum_UDVCmpAlertValItemType.Value4:
                    return "值4";
            }
            // Values outside the four cases fall back to object's text, which is the type name.
            return base.ToString();
        }

        #endregion

        /// <summary>
        /// There is one instance per slot. A slot with no entry here loads as a null Type, which
        /// Save then leaves out.
        /// </summary>
        public static readonly List<IUDVCmpAlertValItemType> List = new List<IUDVCmpAlertValItemType>()
        {
            new UDVCmpAlertValItemType(Enum_UDVCmpAlertValItemType.Value1),
            new UDVCmpAlertValItemType(Enum_UDVCmpAlertValItemType.Value2),
            new UDVCmpAlertValItemType(Enum_UDVCmpAlertValItemType.Value3),
            new UDVCmpAlertValItemType(Enum_UDVCmpAlertValItemType.Value4),
        };
    }
}
