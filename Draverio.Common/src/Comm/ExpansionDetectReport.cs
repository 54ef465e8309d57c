/*
 * Collects the results of comparing configured devices and expansion modules against those
 * detected on the hardware. Each ExpansionPair stores one configured and one detected value, and
 * derives display texts from them by kind. IsSame compares those texts. The report classes hold
 * lists of pairs, and IsAllSame summarises them, with ExpansionDetectReport2 splitting the pairs
 * into a device pair, module pairs and plugin pairs.
 */
using Draverio.Common.Params;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Common.Comm
{
    /// <summary>
    /// 扩展或插件连接检查结果
    /// </summary>
    public class ExpansionDetectReport
    {
        private bool isplugins;

        /// <summary>
        /// The live list is returned, so callers fill the report by adding to Pairs directly.
        /// </summary>
        public IList<ExpansionPair> Pairs { get { return pairs; } }
        public bool IsPlugins
        {
            get { return isplugins; }
            set { isplugins = value; }
        }
        public virtual bool IsAllSame
        {
            // This is true when no pair reports a mismatch, so an empty report counts as all same.
            get { return pairs.FirstOrDefault(_pair => !_pair.IsSame) == null; }
        }

        private List<ExpansionPair> pairs = new List<ExpansionPair>();
    }

    /// <summary>
    /// 扩展或插件连接检查结果02
    /// </summary>
    public class ExpansionDetectReport2 : ExpansionDetectReport
    {
        private ExpansionPair devicepair;
        public ExpansionPair DevicePair
        {
            get { return devicepair; }
            set { devicepair = value; }
        }

        public IList<ExpansionPair> ModulePairs { get { return modulepairs; } }
        public IList<ExpansionPair> PluginPairs { get { return pluginpairs; } }

        /// <summary>
        /// This override ignores the inherited Pairs list. A report with no device pair is never
        /// all same, even when every module and plugin pair matches.
        /// </summary>
        public override bool IsAllSame
        {
            get
            {
                if (devicepair == null) return false;
                if (!devicepair.IsSame) return false;
                if (modulepairs.FirstOrDefault(_pair => !_pair.IsSame) != null) return false;
                if (pluginpairs.FirstOrDefault(_pair => !_pair.IsSame) != null) return false;
                return true;
            }
        }

        private List<ExpansionPair> modulepairs = new List<ExpansionPair>();
        private List<ExpansionPair> pluginpairs = new List<ExpansionPair>();
    }

    /// <summary>
    /// 扩展或插件连接检查结果的一对数据
    /// </summary>
    public class ExpansionPair
    {
        private Enum_ExpanisonPair e;
        private Programs.Devices.IDevice settingdevice;
        private Programs.Devices.IDevice actualdevice;
        private int settingnumber;
        private int actualnumber;
        private int index;

        private IExModUnit unit;
        private ExpansionDetectResult result;

        private bool isplugin;

        /// <summary>构造方法</summary>
        public ExpansionPair(int _settingnumber, int _actualnumber)
        {
            e = Enum_ExpanisonPair.ExpansionNumber;
            settingdevice = null;
            actualdevice = null;
            settingnumber = _settingnumber;
            actualnumber = _actualnumber;
            index = -1;

            unit = null;
            result = null;

            isplugin = false;
        }
        /// <summary>构造方法</summary>
        public ExpansionPair(Programs.Devices.IDevice _settingdevice, Programs.Devices.IDevice _actualdevice)
        {
            e = Enum_ExpanisonPair.Device;
            settingdevice = _settingdevice;
            actualdevice = _actualdevice;
            settingnumber = 0;
            actualnumber = 0;
            index = -1;

            unit = null;
            result = null;

            isplugin = false;
        }
        /// <summary>构造方法</summary>
        public ExpansionPair(IExModUnit _unit, ExpansionDetectResult _result)
        {
            e = Enum_ExpanisonPair.ExpansionUnit;
            settingdevice = null;
            actualdevice = null;
            settingnumber = 0;
            actualnumber = 0;
            // The index comes from the configured unit's ID when a unit is given, otherwise from
            // the detected result's Index, and otherwise -1.
            index = _unit != null ? _unit.ID :
                    _result?.Index ?? -1;

            unit = _unit;
            result = _result;

            isplugin = false;
        }

        public Enum_ExpanisonPair E { get { return e; } }
        public Programs.Devices.IDevice SettingDevice { get { return settingdevice; } set { settingdevice = value; } }
        public Programs.Devices.IDevice ActualDevice { get { return actualdevice; } set { actualdevice = value; } }
        public int SettingNumber { get { return settingnumber; } set { settingnumber = value; } }
        public int ActualNumber { get { return actualnumber; } set { actualnumber = value; } }
        public int Index { get { return index; } set { index = value; } }
        public IExModUnit Unit { get { return unit; } set { unit = value; } }
        public ExpansionDetectResult Result { get { return result; } set { result = value; } }

        public string Text0
        {
            get
            {
                switch (e)
                {
                case Enum_ExpanisonPair.Device:
                    return Properties.Resources.DownloadSuperior_Device;
                case Enum_ExpanisonPair.ExpansionNumber:
                    if (IsPlugin) return Properties.Resources.ExpansionDetectReport_PluginNumber;
                    else return Properties.Resources.ExpansionDetectReport_ExpansionNumber;
                case Enum_ExpanisonPair.ExpansionUnit:
                    // The index is shown one-based, so index 0 displays as 1. A pair left at -1
                    // displays as 0.
                    if (IsPlugin) return string.Format(Properties.Resources.Format_PluginWithIndex_0Index, index + 1);
                    else return string.Format(Properties.Resources.Format_ExpansionWithIndex_0Index, index + 1);
                }
                return string.Empty;
            }
        }
        public string Text1
        {
            get
            {
                switch (e)
                {
                case Enum_ExpanisonPair.Device:
                    return settingdevice?.ToString();
                case Enum_ExpanisonPair.ExpansionNumber:
                    return settingnumber.ToString();
                case Enum_ExpanisonPair.ExpansionUnit:
                    // An unused configured unit shows the same "none" resource text that Text2
                    // shows when nothing was detected. An unused slot with no detected module
                    // therefore counts as the same.
                    if (unit == null || !unit.IsUsed) return Properties.Resources.ExpansionDetect_None;
                    else return unit?.Type?.ToString();
                }
                return string.Empty;
            }
        }
        public string Text2
        {
            get
            {
                switch (e)
                {
                case Enum_ExpanisonPair.Device:
                    return actualdevice?.ToString();
                case Enum_ExpanisonPair.ExpansionNumber:
                    return actualnumber.ToString();
                case Enum_ExpanisonPair.ExpansionUnit:
                    if (result == null) return Properties.Resources.ExpansionDetect_None;
                    else return result?.Type?.ToString();
                }
                return string.Empty;
            }
        }

        public bool IsPlugin
        {
            get { return isplugin; }
            set { isplugin = value; }
        }
        /// <summary>
        /// Compares the display texts, so equality follows ToString and the resource strings. A
        /// null Text1, such as a Device pair with no setting device, counts as a mismatch.
        /// </summary>
        public bool IsSame { get { return Text1 != null && Text1.Equals(Text2); } }
    }
}
