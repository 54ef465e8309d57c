/*
 * Holds a boolean signal value and a full percentage, which defaults to 90, as a history
 * full-handle. Each property setter stores the value and then calls IvProp with the property's
 * name. Load from another handle copies both values, Save writes them as XElement attributes, and
 * Load from XML reads them back by attribute name.
 */
using Draverio.Common.UDVs.Histories;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.Xml.Linq;

namespace Draverio.UDVs.Histories
{
    /// <summary>
    /// UDV监听信号后传送通知
    /// </summary>
    public class UDVNotice : UDVHistoryFullHandle, IUDVNotice
    {
        public override string XName { get { return "UDVNotice"; } }

        public IUDVValue<bool> Signal
        {
            get { return signal; }
            set { signal = value; IvProp("Signal"); }
        }
        /// <summary>
        /// Starts non-null, so Save writes a Signal attribute unless the signal is set to null.
        /// </summary>
        private IUDVValue<bool> signal = new UDVPlcValue<bool>();

        public int FullPercentage
        {
            get { return fullpercentage; }
            set { fullpercentage = value; IvProp("FullPercentage"); }
        }
        private int fullpercentage = 90;

        public override void Load(IUDVHistoryFullHandle _that)
        {
            var that = _that as UDVNotice;
            // Any handle that is not a UDVNotice, or is null, leaves this instance unchanged.
            if (that == null)
            {
                return;
            }
            Signal = that.Signal?.Clone();
            FullPercentage = that.FullPercentage;
        }

        public override void Save(XElement xe)
        {
            if (Signal != null)
            {
                xe.SetV("Signal", Signal + "");
            }
            xe.SetI("FullPercentage", FullPercentage);
        }

        public override void Load(XElement xe)
        {
            foreach (var att in xe.Attributes())
            {
                switch (att.Name.LocalName)
                {
                    case "Signal":
                        try
                        {
                            // A value that fails to parse is ignored, and the previous value is
                            // kept.
                            Signal = UDVValue<bool>.Parse(att.Value);
                        }
                        catch (Exception) { }
                        break;
                    case "FullPercentage":
                        try
                        {
                            FullPercentage = int.Parse(att.Value);
                        }
                        catch (Exception) { }
                        break;
                }
            }
        }
    }
}
