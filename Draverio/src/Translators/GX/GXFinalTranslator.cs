/*
 * Imports a GX project, taken from the file at the project's filename, into the given project as
 * statement lists, then converts every network to ladder form. GXTranslator parses the file into a
 * report of register comments and ladders. Each report ladder fills one project ladder, with each
 * unit's text split into statement rows. A second pass runs _Convert on every network through a
 * LogicCore. Progress goes from 60 to 80 during the import and from 80 to 100 during conversion.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using Draverio.Common;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Core;
using Draverio.Core.Programs;
using Draverio.Core.Programs.Converts.Logics;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Translators;

namespace Draverio.Translators.GX
{
    using Program = Draverio.Common.Translators.IOtherCorpoTranslator;

    /// <summary>
    /// GX标准程序转换。
    /// </summary>
    public class GXFinalTranslator : Program
    {
        /// <summary>
        /// 转换整个工程。
        /// </summary>
        /// <param name="prog">进度设定接口。</param>
        public void Translate(IProject project, IProjectWritableProgress prog)
        {
            // Saves the current IgnoreFusion flag so it can be restored, then sets it to true for
            // the whole import; it is reset after the try/catch.
            var alreadyTranslated = App.MC.GS.IgnoreFusion;
            App.MC.GS.IgnoreFusion = true;

            string _fpath = project.Filename;
            try
            {
                int i1, i2;

                using (var trans = new GXTranslator(_fpath))
                {
                    var rep = trans.Translate(prog);

                    var _vs = project.VS;
                    int all = 0;
                    int now2 = 0;
                    // 转换寄存器
                    foreach (var v in rep.Registers)
                    {
                        // A register name is first looked up in the current PLC series remap
                        // table. If there is no current series or no entry, the name is used
                        // unchanged.
                        var mapto = v.Name;
                        GXSystemRemap mapped = null;
                        if (GXPLCSeries.Current?.Remap?.TryGetValue(mapto, out mapped) == true)
                            mapto = mapped?.To ?? mapto;
                        var val = _vs.GetInfo(mapto);
                        // Comments for registers with no matching entry in the project's value
                        // store are dropped.
                        if (val != null)
                            val.Comment = v.Comment;
                    }
                    // 转换程序
                    for (int i = 0; i < rep.Ladders.Count(); i++)
                    {
                        var ld = rep.Ladders[i];
                        for (int j = 0; j < ld.Networks.Count(); j++)
                        {
                            var nt = ld.Networks[j];
                            // Counts all units across every network first, so the progress value
                            // during import can be a fraction of the total. Because SetValue is
                            // only called inside the unit loop, the total is never zero when it is
                            // used as a divisor.
                            all += nt.Units.Count();
                        }
                    }
                    for (int i = 0; i < rep.Ladders.Count(); i++)
                    {
                        var ld = rep.Ladders[i];

                        // The first report ladder reuses the project's main ladder. Every later
                        // one gets a new Lad that is added to the project.
                        Lad nldr = (Lad)project.Main;
                        if (i > 0)
                        {
                            nldr = new Lad((Project)project, false);
                            project.AddLad(nldr);
                        }
                        nldr.ProgType = Enum_ProgramType.STL;

                        // Copies the existing networks into an array before clearing the list, so
                        // each one can still be disposed after it has been removed.
                        var nets = nldr.Nets.ToArray();
                        nldr.Nets.Clear();
                        foreach (var v in nets)
                            v.Dispose();
                        for (int j = 0; j < ld.Networks.Count; j++)
                        {
                            var nt = ld.Networks[j];
                            // The ID ends up as the network's position in its ladder, because it
                            // is set to nldr.Count just before the Add.
                            LadNet net = new LadNet(nldr) { ID = i };
                            var stlnet = net.StlNet;
                            stlnet.Clear();
                            net.ProgType = Enum_ProgramType.STL;
                            net.ID = nldr.Count;
                            nldr.Nets.Add(net);
                            foreach (var ut in nt.Units)
                            {
                                // Maps unit progress into the range 60 to 80. For example, with
                                // all = 40 and now2 = 10, the value is 60 + 20 * 10 / 40 = 65.
                                prog.SetValue(60 + 20.0 * (now2++) / all);

                                System.Text.StringBuilder sb = new StringBuilder();
                                ut.Append(sb);
                                // A unit's text is split on commas into statement rows. Each row
                                // is then split on whitespace into a mnemonic followed by its
                                // operands.
                                var ns = sb.ToString().Split(',');
                                foreach (var s in ns)
                                {
                                    var ss = s.Split();
                                    if (ss.Length >= 1)
                                    {
                                        var type = StlUnitType.Parse(ss[0]);
                                        // When the first token is not a known statement type, the
                                        // whole row, mnemonic included, goes into a 箱体 unit. That
                                        // unit is sized by GetAnnounce to the token count.
                                        if (type == null)
                                        {
                                            var lut = LadUnitType.Get(Enum_ILadUnitType.箱体);
                                            lut = (LadUnitType)lut.GetAnnounce(ss.Length);
                                            var lu = LadUnit.Create(net, lut);
                                            // Tokens beyond the unit's slot count are dropped.
                                            for (int id = 0; id < ss.Length; id++)
                                            {
                                                if (id >= lu.Count)
                                                    break;
                                                lu[id].Text = ss[id];
                                            }
                                            lu.AnothorRepair();
                                            stlnet.Add(lu.StlUnit);
                                        }
                                        else if (type.E == Enum_StlUnitType.Explanation)
                                        {
                                            var lut = LadUnitType.Get(Enum_ILadUnitType.箱体);
                                            lut = (LadUnitType)lut.GetAnnounce(ss.Length - 1);
                                            var lu = LadUnit.Create(net, lut);
                                            for (int id = 1; id < ss.Length; id++)
                                            {
                                                if (id - 1 >= lu.Count)
                                                    break;
                                                lu[id - 1].Text = ss[id];
                                            }
                                            lu.AnothorRepair();
                                            stlnet.Add(lu.StlUnit);
                                        }
                                        else
                                        {
                                            // For a known statement type, tokens after the
                                            // mnemonic fill the unit's operand slots in order, and
                                            // any extra tokens are ignored.
                                            var u = StlUnit.Create(stlnet, type);
                                            for (int id = 1; id < ss.Length; id++)
                                            {
                                                if (id - 1 >= u.Count)
                                                    break;
                                                u[id - 1].Text = ss[id];
                                            }
                                            u.LadUnit?.AnothorRepair();
                                            stlnet.Add(u);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                i1 = 0;
                i2 = 0;
                // Totals the networks of all ladders for the 80 to 100 progress range of the
                // conversion pass.
                foreach (var ld in project.Lads)
                {
                    i1 += ld.Count;
                }
                foreach (var ld in project.Lads)
                {
                    // The ladder is marked as Ladder, while each network was set to STL during
                    // import. _Convert therefore rebuilds each network from its statement list.
                    // The result is ignored, so a network that fails keeps STL and has LogicError
                    // set.
                    ld.ProgType = Enum_ProgramType.Ladder;
                    using (var core = new LogicCore(ld))
                    {
                        for (int i = 0; i < ld.Count; ++i)
                        {
                            var net = ld[i];
                            _Convert(core, net, Enum_ProgramType.Ladder, true);
                            prog.SetValue(80.0 + 20.0 * (i2++) / i1);
                        }
                    }
                }
            }
            catch (Exception exce)
            {
                // Every exception from parsing or conversion is shown to the user through the main
                // window dispatcher instead of being rethrown. Work already done on the project is
                // kept.
                App.MW.DispatcherInvoke(() =>
                    App.MW.ShowUnder(exce.Message, Enum_MessageBoxIcon.Error)
                );
            }

            App.MC.GS.IgnoreFusion = alreadyTranslated;
        }
        /// <summary>
        /// 转换单个程序网部，返回是否可以有效到达该转换类型。
        /// </summary>
        /// <param name="_logiccore">逻辑核心对象，不应为null。</param>
        /// <param name="_net">程序网部对象，应当符合此类转换类型。</param>
        /// <param name="_newtype">新的类型。</param>
        /// <param name="_tochanged">(预备转换模式下)指定是否生效！</param>
        /// <returns>返回是否可以有效到达该转换类型。</returns>
        protected bool _Convert(ILogicCore _logiccore, ILadNet _net, Enum_ProgramType _newtype, bool _tochanged)
        {
            // 是否已经转换
            if (_net.ProgType == Enum_ProgramType.Ladder && _newtype == Enum_ProgramType.STL && _net.IsAccepted)
            {
                // Shortcut: a Ladder network that is already accepted as STL only switches type,
                // with no rebuild.
                if (_tochanged)
                    _net.ProgType = _newtype;
                return true;
            }
            // The same shortcut applies to an FBD network whose FbdNet is already accepted.
            if (_net.ProgType == Enum_ProgramType.FBD && _newtype == Enum_ProgramType.STL && _net.FbdNet.IsAccepted)
            {
                if (_tochanged)
                    _net.ProgType = _newtype;
                return true;
            }
            // 以下临时创建对象
            var _net2 = new LogicNet((LogicCore)_logiccore, _net) { TargetType = _newtype };
            // Builds a temporary logic net from the source network. The back-builders then
            // regenerate the target form. When _tochanged is false, the network's current form is
            // also regenerated.
            _net2.Build();
            if (_newtype == Enum_ProgramType.Ladder || _net.ProgType == Enum_ProgramType.Ladder && !_tochanged)
                _net2.BuildBackLad();
            if (_newtype == Enum_ProgramType.FBD || _net.ProgType == Enum_ProgramType.FBD && !_tochanged)
                _net2.BuildBackFbd();
            if (_newtype == Enum_ProgramType.STL || _net.ProgType == Enum_ProgramType.STL && !_tochanged)
                _net2.BuildBackStl();

            // The logic error is stored whether or not it is null, so a successful conversion
            // clears an earlier error.
            _net.LogicError = _net2.Error;
            // The modified flag is cleared only on the representation that matches the network's
            // current type.
            if (_net.ProgType == Enum_ProgramType.Ladder)
                _net.IsModified = false;
            if (_net.ProgType == Enum_ProgramType.STL)
                _net.StlNet.IsModified = false;
            if (_net.ProgType == Enum_ProgramType.FBD)
                _net.FbdNet.IsModified = false;
            if (_net2.Error == null)
            {
                // Accepted flags are set only for Ladder to STL or FBD to STL conversions. These
                // are the cases the shortcuts above check, so converting back does not rebuild.
                _net.IsAccepted = _net.ProgType == Enum_ProgramType.Ladder && _newtype == Enum_ProgramType.STL;
                _net.FbdNet.IsAccepted = _net.ProgType == Enum_ProgramType.FBD && _newtype == Enum_ProgramType.STL;
                if (_newtype == Enum_ProgramType.STL)
                    _net.StlNet.LastProgType = _net.ProgType;
                // In preview mode the type stays unchanged, but the flags are still updated.
                if (_tochanged)
                    _net.ProgType = _newtype;
                if (_newtype == Enum_ProgramType.Ladder)
                {
                    // The rebuilt target representation is marked as modified and not accepted.
                    _net.IsModified = true;
                    _net.IsAccepted = false;
                }
                if (_newtype == Enum_ProgramType.STL)
                {
                    _net.StlNet.IsModified = true;
                    _net.StlNet.IsAccepted = false;
                }
                if (_newtype == Enum_ProgramType.FBD)
                {
                    _net.FbdNet.IsModified = true;
                    _net.FbdNet.IsAccepted = false;
                }
                return true;
            }
            // On a logic error, neither the type nor the accepted flags change. The caller only
            // gets false, and the error is in LogicError.
            return false;
        }
    }
}
