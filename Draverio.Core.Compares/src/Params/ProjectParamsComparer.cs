/*
 * Compares two project parameter sets section by section and turns each setting that differs into
 * a readable difference record. GetResults drives the work. It calls one Compare overload per
 * section: the five serial ports, network, USB, passwords, power-loss hold, expansion modules,
 * filter, other and analog. Each overload appends to one shared list. Every message is a
 * comma-separated string that starts with a localized section prefix and ends with
 * "(value1=>value0)", so the Params1 value always comes before the Params0 value. The finished
 * list is cached, and the protected Get* helpers turn booleans, protocol enums, register numbers
 * and clock formats into display text.
 */
using Draverio.Common.Compares.Params;
using Draverio.Common.Params;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using Net = Draverio.Common.Params.Enum_PLCCommTypes;

namespace Draverio.Core.Compares.Params
{
    /// <summary>
    /// 参数比较器
    /// </summary>
    public class ProjectParamsComparer : IProjectParamsComparer
    {
        /// <summary>
        /// Both references are set only by the constructor. Values from params0 appear on the right
        /// of each "=&gt;" and values from params1 on the left.
        /// </summary>
        private IProjectParams params0, params1;
        /// <summary>
        /// This is null until the first GetResults call and then holds the list that call built.
        /// </summary>
        private List<IProjectParamsDifference> lastresults;

        /// <summary>
        /// The constructor only stores the two references. Nothing is compared or checked here, so
        /// any problem with the inputs shows up only when GetResults first runs.
        /// </summary>
        public ProjectParamsComparer(IProjectParams _params0, IProjectParams _params1)
        {
            params0 = _params0;
            params1 = _params1;
        }

        /// <summary>
        /// 获取被比较的参数0
        /// </summary>
        public IProjectParams Params0
        {
            get { return params0; }
        }

        /// <summary>
        /// 获取被比较的参数1
        /// </summary>
        public IProjectParams Params1
        {
            get { return params1; }
        }

        /// <summary>
        /// 获取比较结果
        /// </summary>
        /// <returns></returns>
        public IList<IProjectParamsDifference> GetResults()
        {
            // Once a result exists, the parameters are not read again. Changes made to either
            // parameter set after the first call are not reflected in later results.
            if (lastresults != null)
                return lastresults;
            List<IProjectParamsDifference> r = new List<IProjectParamsDifference>();
            // The order of these calls fixes the order of entries in the result list. Overload
            // resolution picks each Compare from the compile-time type of the section properties,
            // and the resource string passed last becomes the message prefix.
            Compare(r, params0.Com232, params1.Com232, Resources.ProjectParamsCompare_Com232);
            Compare(r, params0.Com485, params1.Com485, Resources.ProjectParamsCompare_Com485);
            Compare(r, params0.Com2, params1.Com2, Resources.ProjectParamsCompare_Com2);
            Compare(r, params0.Com3, params1.Com3, Resources.ProjectParamsCompare_Com3);
            Compare(r, params0.Com4, params1.Com4, Resources.ProjectParamsCompare_Com4);
            Compare(r, params0.Net, params1.Net, Resources.ProjectParamsCompare_Net);
            Compare(r, params0.Usb, params1.Usb, Resources.ProjectParamsCompare_Usb);
            Compare(r, params0.Password, params1.Password, Resources.ProjectParamsCompare_Password);
            Compare(r, params0.Hold, params1.Hold, Resources.ProjectParamsCompare_Holding);
            Compare(r, params0.ExMods, params1.ExMods, Resources.ProjectParamsCompare_ExpansionModule);
            Compare(r, params0.Filter, params1.Filter, Resources.ProjectParamsCompare_Filter);
            Compare(r, params0.Other, params1.Other, Resources.ProjectParamsCompare_Other);
            Compare(r, params0.Analog, params1.Analog, Resources.ProjectParamsCompare_Analog);
            // The same list instance is cached and returned. Anything a caller adds to or removes
            // from it is seen by every later GetResults call on this comparer.
            lastresults = r;
            return r;
        }

        /// <summary>
        /// 比较串口
        /// </summary>
        /// <param name="results"></param>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="profix"></param>
        protected void Compare(List<IProjectParamsDifference> results, IPLCCommParams p0, IPLCCommParams p1, string profix)
        {
            // Baud rate, data bits, stop bits, check code and buffer bits are compared through
            // their Value, but the message uses each object's own string form. So what is shown
            // depends on those types' formatting, not on the raw Value.
            if (p0.BaudRate.Value != p1.BaudRate.Value)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_BaudRate, p1.BaudRate, p0.BaudRate)));
            if (p0.DataBits.Value != p1.DataBits.Value)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_DataBits, p1.DataBits, p0.DataBits)));
            if (p0.StopBits.Value != p1.StopBits.Value)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_StopBits, p1.StopBits, p0.StopBits)));
            if (p0.CheckCode.Value != p1.CheckCode.Value)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_CheckCode, p1.CheckCode, p0.CheckCode)));
            if (p0.BufferBits.Value != p1.BufferBits.Value)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_BufferBits, p1.BufferBits, p0.BufferBits)));
            // The remaining serial fields are compared directly. For numeric values, a station
            // number of 1 in Params1 and 2 in Params0 gives a message ending in ",(1=>2)".
            if (p0.StationNumber != p1.StationNumber)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_StationNumber, p1.StationNumber, p0.StationNumber)));
            if (p0.Timeout != p1.Timeout)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_Timeout, p1.Timeout, p0.Timeout)));
            // The protocol is shown through GetName(Net). A protocol value outside the five mapped
            // cases displays as an empty string on its side of the arrow.
            if (p0.ComType != p1.ComType)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_Protocol, GetName(p1.ComType), GetName(p0.ComType))));
            if (p0.FreeFrameTimeout != p1.FreeFrameTimeout)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_FrameTimeout, p1.FreeFrameTimeout, p0.FreeFrameTimeout)));
            if (p0.RetransCount != p1.RetransCount)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_RetransCount, p1.RetransCount, p0.RetransCount)));
        }

        /// <summary>
        /// 比较以太网
        /// </summary>
        /// <param name="results"></param>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="profix"></param>
        protected void Compare(List<IProjectParamsDifference> results, INetParams p0, INetParams p1, string profix)
        {
            // The network arguments are walked pairwise in sequence order, and entry k of one set
            // is matched with entry k of the other.
            var enumerator1 = p0.UsedArguments.GetEnumerator();
            var enumerator2 = p1.UsedArguments.GetEnumerator();
            // Because && short-circuits, the second enumerator is not advanced once the first is
            // exhausted. The loop ends at the shorter sequence, so extra arguments on either side
            // produce no entry.
            while (enumerator1.MoveNext() && enumerator2.MoveNext())
            {
                // A null entry on either side stops the whole walk, not just that pair. Arguments
                // after the first null are never compared.
                if (enumerator1.Current == null || enumerator2.Current == null)
                    break;
                // Data is compared, but the message shows each argument's Name and Text, with the
                // Params1 entry first.
                if (enumerator1.Current.Data != enumerator2.Current.Data)
                    results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},({2}=>{3})",
                        profix, enumerator2.Current.Name, enumerator2.Current.Text, enumerator1.Current.Text)));
            }
        }

        /// <summary>
        /// 比较USB
        /// </summary>
        /// <param name="results"></param>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="profix"></param>
        protected void Compare(List<IProjectParamsDifference> results, IUsbParams p0, IUsbParams p1, string profix)
        {
            // Only the timeout and the auto-relink flag are compared for USB. The flag is shown as
            // the localized yes or no text.
            if (p0.Timeout != p1.Timeout)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_Timeout, p1.Timeout, p0.Timeout)));
            if (p0.IsAutoRelink != p1.IsAutoRelink)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_IsAutoRelink, GetName(p1.IsAutoRelink), GetName(p0.IsAutoRelink))));
        }

        /// <summary>
        /// 比较密码
        /// </summary>
        /// <param name="results"></param>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="profix"></param>
        protected void Compare(List<IProjectParamsDifference> results, IPasswordParams p0, IPasswordParams p1, string profix)
        {
            // Each of the three passwords is checked twice: once for whether it is enabled, and
            // once for whether the stored hash objects are equal by that type's Equals. So one
            // password can produce two entries.
            if (p0.HasUpload != p1.HasUpload)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},{2},({3}=>{4})",
                    profix, Resources.ProjectParamsCompare_UploadPassword, Resources.ProjectParamsCompare_Used, GetName(p1.HasUpload), GetName(p0.HasUpload))));
            // For a hash difference, the message shows only asterisks as long as each side's
            // OriginLength. An original length of 6 appears as "******", so no password text or
            // hash reaches the message.
            if (!p0.MD5Upload.Equals(p1.MD5Upload))
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_UploadPassword, new string('*',p1.MD5Upload.OriginLength), new string('*',p0.MD5Upload.OriginLength))));
            // The download password follows the same enabled-then-hash pattern as the upload
            // password above.
            if (p0.HasDownload != p1.HasDownload)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},{2},({3}=>{4})",
                    profix, Resources.ProjectParamsCompare_DownloadPassword, Resources.ProjectParamsCompare_Used, GetName(p1.HasDownload), GetName(p0.HasDownload))));
            if (!p0.MD5Download.Equals(p1.MD5Download))
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_DownloadPassword, new string('*', p1.MD5Download.OriginLength), new string('*', p0.MD5Download.OriginLength))));
            // The monitor password follows the same pattern. Its label differs, and its hashes
            // come from MD5Monitor.
            if (p0.HasMonitor != p1.HasMonitor)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},{2},({3}=>{4})",
                    profix, Resources.ProjectParamsCompare_MonitorPassword, Resources.ProjectParamsCompare_Used, GetName(p1.HasMonitor), GetName(p0.HasMonitor))));
            if (!p0.MD5Monitor.Equals(p1.MD5Monitor))
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_MonitorPassword, new string('*', p1.MD5Monitor.OriginLength), new string('*', p0.MD5Monitor.OriginLength))));
        }

        /// <summary>
        /// 比较停电保持
        /// </summary>
        /// <param name="results"></param>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="profix"></param>
        protected void Compare(List<IProjectParamsDifference> results, IHoldParams p0, IHoldParams p1, string profix)
        {
            // Each hold range is a start address plus a count, shown as an inclusive range. D0=100
            // and ND=50 give [100,149]. A change in either the start or the count gives one entry,
            // and a count of 0 prints an end one below the start, such as [100,99].
            if (p0.D0 != p1.D0 || p0.ND != p1.ND)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},D,([{1},{2}]=>[{3},{4}])",
                    profix, p1.D0, p1.D0 + p1.ND - 1, p0.D0, p0.D0 + p0.ND - 1)));
            // The M and S ranges use the same start-plus-count arithmetic. The device letter is
            // written into the format string rather than taken from resources.
            if (p0.M0 != p1.M0 || p0.NM != p1.NM)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},M,([{1},{2}]=>[{3},{4}])",
                    profix, p1.M0, p1.M0 + p1.NM - 1, p0.M0, p0.M0 + p0.NM - 1)));
            if (p0.S0 != p1.S0 || p0.NS != p1.NS)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},S,([{1},{2}]=>[{3},{4}])",
                    profix, p1.S0, p1.S0 + p1.NS - 1, p0.S0, p0.S0 + p0.NS - 1)));
            // The counter hold areas are split into three blocks, each with its own start and
            // count fields. The index span in each label is fixed text in the format string, not
            // computed from the values.
            if (p0.CV0 != p1.CV0 || p0.NCV0 != p1.NCV0)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},CV(0~199),([{1},{2}]=>[{3},{4}])",
                    profix, p1.CV0, p1.CV0 + p1.NCV0 - 1, p0.CV0, p0.CV0 + p0.NCV0 - 1)));
            if (p0.CV200 != p1.CV200 || p0.NCV200 != p1.NCV200)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},CV(200~234),([{1},{2}]=>[{3},{4}])",
                    profix, p1.CV200, p1.CV200 + p1.NCV200 - 1, p0.CV200, p0.CV200 + p0.NCV200 - 1)));
            if (p0.CV235 != p1.CV235 || p0.NCV235 != p1.NCV235)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},CV(235~255),([{1},{2}]=>[{3},{4}])",
                    profix, p1.CV235, p1.CV235 + p1.NCV235 - 1, p0.CV235, p0.CV235 + p0.NCV235 - 1)));
        }

        /// <summary>
        /// 比较扩展模块
        /// </summary>
        /// <param name="results"></param>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="profix"></param>
        protected void Compare(List<IProjectParamsDifference> results, IExModParams p0, IExModParams p1, string profix)
        {
            // Modules are compared by position up to the smaller of the two counts. Modules beyond
            // that count on either side are not reported. Messages put the prefix, a space and the
            // position, such as "prefix 2,...".
            for (int i = 0; i < Math.Min(p0.Count, p1.Count); i++)
            {
                IExModUnit mod0 = p0[i], mod1 = p1[i];
                // Module types are compared through their E member but displayed through the type
                // object's string form.
                if (mod0.Type.E != mod1.Type.E)
                    results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0} {1},{2},({3}=>{4})",
                        profix, i, Resources.ProjectParamsCompare_ModuleType, mod1.Type, mod0.Type)));
                // Differences in whether a module is used are reported for every compared
                // position, whatever the two module types are.
                if (mod0.IsUsed != mod1.IsUsed)
                    results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0} {1},{2},({3}=>{4})",
                        profix, i, Resources.ProjectParamsCompare_Used, GetName(mod1.IsUsed), GetName(mod0.IsUsed))));
                // Filter time is compared only when both module types support a filter. Each
                // side's index is turned into display text through its own FilterTimeList, so the
                // two lists may differ.
                if (mod0.Type.HasFilter && mod1.Type.HasFilter)
                    if (mod0.FilterTimeIndex != mod1.FilterTimeIndex)
                        results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0} {1},{2},({3}=>{4})",
                            profix, i, Resources.ProjectParamsCompare_FilterTime, (mod1.FilterTimeList)[mod1.FilterTimeIndex], (mod0.FilterTimeList)[mod0.FilterTimeIndex])));
                // Analog inputs are matched pairwise in ValidAIs order. As in the network
                // comparison, the walk stops at the shorter sequence or at the first null channel.
                if (mod0.Type.HasInput && mod1.Type.HasInput)
                {
                    var enumerator1 = mod0.ValidAIs.GetEnumerator();
                    var enumerator2 = mod1.ValidAIs.GetEnumerator();
                    while (enumerator1.MoveNext() && enumerator2.MoveNext())
                    {
                        // In every channel message, cur0's string form serves as the channel
                        // label, so the label always comes from the Params0 side.
                        IExModAI cur0 = enumerator1.Current, cur1 = enumerator2.Current;
                        if (cur0 == null || cur1 == null)
                            break;
                        if (cur0.IsUsed != cur1.IsUsed)
                            results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0} {1},{2},{3}({4}=>{5})",
                                profix, i, cur0, Resources.ProjectParamsCompare_Used, GetName(cur1.IsUsed), GetName(cur0.IsUsed))));
                        // Mode and sample-number indices are compared as numbers but shown as
                        // entries looked up in each channel's own list.
                        if (cur0.ModeIndex != cur1.ModeIndex)
                            results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0} {1},{2},{3}({4}=>{5})",
                                profix, i, cur0, Resources.ProjectParamsCompare_Mode, (cur1.ModeList)[cur1.ModeIndex], (cur0.ModeList)[cur0.ModeIndex])));
                        // The label depends only on whether mod0's series is TC. For TC, the
                        // conversion-speed and sample-number labels are joined with "&"; otherwise
                        // only the sample-number label is used.
                        if (cur0.SampleNumberIndex != cur1.SampleNumberIndex)
                            if (mod0.Type.Series.IsTC)
                                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0} {1},{2},{3}&{4}({5}=>{6})",
                                    profix, i, cur0, Resources.ProjectParamsCompare_ChannelTransformVelocity, Resources.ProjectParamsCompare_SampleNumber, (cur1.SampleNumberList)[cur1.SampleNumberIndex], (cur0.SampleNumberList)[cur0.SampleNumberIndex])));
                            else
                                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0} {1},{2},{3}({4}=>{5})",
                                    profix, i, cur0, Resources.ProjectParamsCompare_SampleNumber, (cur1.SampleNumberList)[cur1.SampleNumberIndex], (cur0.SampleNumberList)[cur0.SampleNumberIndex])));
                        // An entry is made if the enable flag differs, or if both are enabled and
                        // the register numbers differ. When both are disabled, register numbers
                        // are ignored. If Params1 uses register 100 and Params0 is disabled, the
                        // text reads "(D100=>" followed by the unused label and ")".
                        if (cur0.IsModeReg != cur1.IsModeReg || cur0.IsModeReg && cur1.IsModeReg && cur0.ModeReg != cur1.ModeReg)
                            results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0} {1},{2},{3}({4}=>{5})",
                                profix, i, cur0, Resources.ProjectParamsCompare_ModeChangeRegister, GetUsedAndDValue(cur1.IsModeReg, cur1.ModeReg), GetUsedAndDValue(cur0.IsModeReg, cur0.ModeReg))));
                        // The fixed flag and sample value follow the same rule: the values are
                        // compared only when both sides are fixed. They are shown through
                        // GetUsedAndDValue under the data offset register label.
                        if (cur0.IsFixed != cur1.IsFixed || cur0.IsFixed && cur1.IsFixed && cur0.SampleValue != cur1.SampleValue)
                            results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0} {1},{2},{3}({4}=>{5})",
                                profix, i, cur0, Resources.ProjectParamsCompare_DataOffsetRegister, GetUsedAndDValue(cur1.IsFixed, cur1.SampleValue), GetUsedAndDValue(cur0.IsFixed, cur0.SampleValue))));
                        // The two digital range bounds are reported together as one entry if
                        // either bound differs. Each side is shown as [Digit0,Digit1].
                        if (cur0.Digit0 != cur1.Digit0 || cur0.Digit1 != cur1.Digit1)
                            results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0} {1},{2},{3}([{4},{5}]=>[{6},{7}])",
                                profix, i, cur0, Resources.ProjectParamsCompare_DigitalRange, cur1.Digit0, cur1.Digit1, cur0.Digit0, cur0.Digit1)));
                    }
                }
                // Analog outputs are walked the same way as inputs but check fewer fields. There
                // is no sample-number or offset-register comparison for outputs.
                if (mod0.Type.HasOutput && mod1.Type.HasOutput)
                {
                    var enumerator1 = mod0.ValidAOs.GetEnumerator();
                    var enumerator2 = mod1.ValidAOs.GetEnumerator();
                    while (enumerator1.MoveNext() && enumerator2.MoveNext())
                    {
                        IExModAO cur0 = enumerator1.Current, cur1 = enumerator2.Current;
                        if (cur0 == null || cur1 == null)
                            break;
                        if (cur0.IsUsed != cur1.IsUsed)
                            results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0} {1},{2},{3}({4}=>{5})",
                                profix, i, cur0, Resources.ProjectParamsCompare_Used, GetName(cur1.IsUsed), GetName(cur0.IsUsed))));
                        if (cur0.ModeIndex != cur1.ModeIndex)
                            results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0} {1},{2},{3}({4}=>{5})",
                                profix, i, cur0, Resources.ProjectParamsCompare_Mode, (cur1.ModeList)[cur1.ModeIndex], (cur0.ModeList)[cur0.ModeIndex])));
                        if (cur0.IsModeReg != cur1.IsModeReg || cur0.IsModeReg && cur1.IsModeReg && cur0.ModeReg != cur1.ModeReg)
                            results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0} {1},{2},{3}({4}=>{5})",
                                profix, i, cur0, Resources.ProjectParamsCompare_ModeChangeRegister, GetUsedAndDValue(cur1.IsModeReg, cur1.ModeReg), GetUsedAndDValue(cur0.IsModeReg, cur0.ModeReg))));
                        if (cur0.Digit0 != cur1.Digit0 || cur0.Digit1 != cur1.Digit1)
                            results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0} {1},{2},{3}([{4},{5}]=>[{6},{7}])",
                                profix, i, cur0, Resources.ProjectParamsCompare_DigitalRange, cur1.Digit0, cur1.Digit1, cur0.Digit0, cur0.Digit1)));
                    }
                }
            }
        }

        /// <summary>
        /// 比较滤波器
        /// </summary>
        /// <param name="results"></param>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="profix"></param>
        protected void Compare(List<IProjectParamsDifference> results, IFilterParams p0, IFilterParams p1, string profix)
        {
            // Filter mode is compared by index and shown through each side's ModeList. The
            // settings below are compared only when both sides are in the same mode.
            if (p0.ModeIndex != p1.ModeIndex)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1}({2}=>{3})", profix, Resources.ProjectParamsCompare_Mode, p1.ModeList[p1.ModeIndex], p0.ModeList[p0.ModeIndex])));
            // In mode 1, a single filter time applies. It is compared only when both sides are in
            // mode 1, so a mode change alone never also reports a time difference.
            if (p0.ModeIndex == 1 && p1.ModeIndex == 1)
                if (p0.TimeIndex != p1.TimeIndex)
                    results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1}({2}=>{3})",
                        profix, Resources.ProjectParamsCompare_FilterTime, p1.TimeList[p1.TimeIndex], p0.TimeList[p0.TimeIndex])));
            // In mode 2, each input has its own filter time, and hardware dividers may apply.
            // Neither is compared unless both sides are in mode 2.
            if (p0.ModeIndex == 2 && p1.ModeIndex == 2)
            {
                // The loop runs for Params0's input count. It reads both sides at the same index i
                // and looks each time index up in that side's own TimeList.
                for (int i = 0; i < p0.Inputs.Count(); i++)
                {
                    var in0 = p0.Inputs[i]; var in1 = p1.Inputs[i];
                    // The input's string form, taken from Params0, labels each per-input entry.
                    if (in0.TimeIndex != in1.TimeIndex)
                        results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},{2}({3}=>{4})",
                            profix, in0, Resources.ProjectParamsCompare_FilterTime, p1.TimeList[in1.TimeIndex], p0.TimeList[in0.TimeIndex])));
                }
                // The hardware enable flag is always compared in mode 2. The divider factors below
                // are compared only when hardware is enabled on both sides.
                if (p0.IsHardwareEnabled != p1.IsHardwareEnabled)
                    results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1}({2}=>{3})",
                        profix, Resources.ProjectParamsCompare_UsedHardwareRestore, GetName(p1.IsHardwareEnabled), GetName(p0.IsHardwareEnabled))));
                if (p0.IsHardwareEnabled && p1.IsHardwareEnabled)
                {
                    // Hardware entries are read pairwise by index up to Params0's ValidHardwares
                    // count. Each divide index is shown through its own side's DivideFactorList.
                    for (int i = 0; i < p0.ValidHardwares.Count(); i++)
                    {
                        var hd0 = p0.ValidHardwares[i]; var hd1 = p1.ValidHardwares[i];
                        if (hd0.DivideIndex != hd1.DivideIndex)
                            results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1},{2}({3}=>{4})",
                                profix, hd0, Resources.ProjectParamsCompare_FrequencyDivideFactor, p1.DivideFactorList[hd1.DivideIndex], p0.DivideFactorList[hd0.DivideIndex])));
                    }
                }
            }
        }

        /// <summary>
        /// 比较其他参数
        /// </summary>
        /// <param name="results"></param>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="profix"></param>
        protected void Compare(List<IProjectParamsDifference> results, IOtherParams p0, IOtherParams p1, string profix)
        {
            // The watchdog enable flag and the watchdog time are compared separately. The time is
            // reported even when the watchdog is disabled on both sides.
            if (p0.IsWatchDog != p1.IsWatchDog)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1}({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_UsedWatchDog, GetName(p1.IsWatchDog), GetName(p0.IsWatchDog))));
            if (p0.WatchDogTime != p1.WatchDogTime)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1}({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_WatchDogTimeout, p1.WatchDogTime, p0.WatchDogTime)));
            // Real-time clock error reporting is shown as yes or no. The clock format is shown
            // through GetRealTimeFormat.
            if (p0.IsRTCErrorReport != p1.IsRTCErrorReport)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1}({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_UsedRealTimeErrorDetect, GetName(p1.IsRTCErrorReport), GetName(p0.IsRTCErrorReport))));
            if (p0.RTCFormat != p1.RTCFormat)
                results.Add(new ProjectParamsDifference(p0.Parent, p1.Parent, string.Format("{0},{1}({2}=>{3})",
                    profix, Resources.ProjectParamsCompare_RealTimeFormat, GetRealTimeFormat(p1.RTCFormat), GetRealTimeFormat(p0.RTCFormat))));
        }

        /// <summary>
        /// 比较模拟
        /// </summary>
        /// <param name="results"></param>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="profix"></param>
        protected void Compare(List<IProjectParamsDifference> results, IAnalogParams p0, IAnalogParams p1, string profix)
        {
            //什么都不做
        }

        /// <summary>
        /// Converts a flag to the localized yes or no text used in the boolean difference messages.
        /// </summary>
        protected string GetName(bool b)
        {
            return b ? Resources.ProjectParamsCompare_Yes : Resources.ProjectParamsCompare_No;
        }

        /// <summary>
        /// Maps the five known protocol values to the same labels the parameters dialog uses. Any
        /// other value returns an empty string rather than throwing.
        /// </summary>
        protected string GetName(Net e)
        {
            switch (e)
            {
                case Net.COMTYPE_MODBUS_SLAVE:
                    return Resources.ProjectParamsDialog_ModbusSlave;
                case Net.COMTYPE_MODBUS_MASTER:
                    return Resources.ProjectParamsDialog_ModbusMaster;
                case Net.COMTYPE_FREE:
                    return Resources.ProjectParamsDialog_FreePort;
                case Net.COMTYPE_TCP_SLAVE:
                    return Resources.ProjectParamsDialog_TCPIPSlave;
                case Net.COMTYPE_TCP_MASTER:
                    return Resources.ProjectParamsDialog_TCPIPMaster;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// An enabled register number n becomes "D" followed by n, so 100 becomes "D100". Disabled
        /// gives the unused label, and the number is ignored.
        /// </summary>
        protected string GetUsedAndDValue(bool used, int index)
        {
            return used ? "D" + index :Resources.ProjectParamsCompare_Unused;
        }

        /// <summary>
        /// Format 0 maps to the BCD label and 1 to the decimal label. Any other value returns an
        /// empty string, leaving that side of the arrow blank.
        /// </summary>
        protected string GetRealTimeFormat(int formatvalue)
        {
            switch (formatvalue)
            {
                case 0:
                    return Resources.ProjectParamsDialog_RTCFormat_BCD;
                case 1:
                    return Resources.ProjectParamsDialog_RTCFormat_Dec;
                default:
                    return string.Empty;
            }
        }
    }
}
