/*
 * Imports a GX project file into an existing project in two phases. The first phase runs
 * GXTranslator over the file, puts register comments on matching variables, and rebuilds each
 * named GX ladder as STL networks built from each GX unit's text. Comments that find no target are
 * kept in a per-project GXUnconvertedData. The second phase converts every ladder in the project
 * to ladder form through _Convert, one network at a time, with one LogicCore per ladder. Progress
 * moves from 60 to 80 in the first phase and from 80 to 100 in the second, and IgnoreFusion is
 * forced on throughout and then restored.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Collections;
using Draverio.Common.Components;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Translators;
using Draverio.Common.Translators.GX;
using Draverio.Common.MessageBoxs;

using Draverio.Core.Collections;
using Draverio.Core.Components;
using Draverio.Core.Programs;
using Draverio.Core.Programs.Converts.Logics;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs;
using Draverio.Core.Programs.STLs;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace Draverio.Translators.GX
{
    public class GXFinalTranslator : IOtherCorpoTranslator
    {
        /// <summary>
        /// 注释储存字典
        /// </summary>
        public static readonly Dictionary<IProject, GXUnconvertedData> UnconvertedDatas = new Dictionary<IProject, GXUnconvertedData>();

        /// <summary>
        /// Any exception from either phase is caught and shown as an error message rather than
        /// propagated, so a failure can leave the project partly imported.
        /// </summary>
        public void Translate(IProject project,IProjectWritableProgress prog)
        {
            // The old value is restored at the end of the method, which also runs after a caught
            // exception because the catch does not rethrow.
            bool OldIgnoreFusion = App.MC.GS.IgnoreFusion;
            App.MC.GS.IgnoreFusion = true;
            string filepath = project.Filename;
            try
            {
                using (GXTranslator translator = new GXTranslator(filepath))
                {
                    GXReport report = translator.Translate(prog);
                    var valsys = project.VS;
                    // count is the total number of GX units across all ladders and current is the
                    // number handled so far; both feed the 60 to 80 progress band.
                    int count = 0, current = 0;
                    GXUnconvertedData unconverted = new GXUnconvertedData();
                    // Replacing the entry here discards leftovers from any earlier import of the
                    // same project.
                    UnconvertedDatas[project] = unconverted;
                    foreach (var reg in report.Registers)
                    {
                        string name = reg.Name;
                        GXSystemRemap remap = null;
                        // A name found in the current series' remap table becomes its To target,
                        // or stays unchanged when To is null; with no current series or table the
                        // name is used as is.
                        if (GXPLCSeries.Current?.Remap?.TryGetValue(name, out remap) == true) 
                            name = remap?.To ?? name;
                        var valinfo = valsys.GetInfo(name);
                        // Names the project knows get the comment directly; other comments are
                        // stored under the upper-cased name, so GetComment(string) finds them only
                        // when given upper case.
                        if (valinfo != null)
                            valinfo.Comment = reg.Comment;
                        else
                            unconverted.RegisterComments[name.ToUpper()] = reg.Comment;
                    }
                    for (int i = 0; i < report.Ladders.Count(); i++)
                    {
                        GXLadder lad = report.Ladders[i];
                        for (int j = 0; j < lad.Networks.Count(); j++)
                        {
                            GXNetwork net = lad.Networks[j];
                            count += net.Units.Count();
                        }
                    }
                    for (int i = 0; i < report.Ladders.Count(); i++)
                    {
                        GXLadder gxlad = report.Ladders[i];
                        Lad lad = null;
                        // GX ladders with an empty name are skipped together with their networks.
                        if (!string.IsNullOrEmpty(gxlad.Name))
                        {
                            // A ladder named Main in any letter case reuses the project's main
                            // program; every other name gets a new ladder created inside
                            // Dispatcher.Invoke.
                            if (gxlad.Name.Equals("Main", StringComparison.CurrentCultureIgnoreCase))
                            {
                                lad = (Lad)project.Main;
                            }
                            else
                            {
                                lad = App.MW.Dispatcher.Invoke(() =>
                                {
                                    Lad tempLad = (Lad)project.AddLad();
                                    tempLad.Name = gxlad.Name;
                                    return tempLad;
                                });
                            }
                            // The old networks are removed and disposed, so the ladder holds only
                            // the GX networks added below.
                            lad.ProgType = Enum_ProgramType.Stl;
                            var oldNets = lad.Nets.ToArray();
                            lad.Nets.Clear();
                            foreach(var net in oldNets)
                                net.Dispose();
                            for (int j = 0; j < gxlad.Networks.Count; j++)
                            {
                                GXNetwork gxnet = gxlad.Networks[j];
                                LadNet net = new LadNet(lad) { ID = i };
                                StlNet stlnet = net.StlNet;
                                stlnet.Clear();
                                net.ProgType = Enum_ProgramType.Stl;
                                // The ID is the ladder's network count before Add, so the first
                                // network gets 0 and the second gets 1.
                                net.ID = lad.Count;
                                net.Comment = gxnet.Comment;
                                lad.Nets.Add(net);
                                foreach (GXUnitModel unit in gxnet.Units)
                                {
                                    // With count 50 and current 25 this sets 70; the last unit
                                    // sets 60 + 20*49/50 = 79.6, because the increment is applied
                                    // after the value is read.
                                    prog.SetValue(60 + (20d * current++ / count));
                                    // An output comment creates no unit; it goes on the last STL
                                    // unit already in this network, and it is dropped when there
                                    // is no unit yet or the text is empty.
                                    if (unit is GXOutputComment)
                                    {
                                        GXOutputComment comment = (GXOutputComment)unit;
                                        var last = stlnet.Children.LastOrDefault();
                                        if (last != null && !string.IsNullOrEmpty(comment.Comment))
                                            unconverted.OutputComments[last] = comment.Comment;
                                        continue;
                                    }
                                    {
                                        // Commas separate statements in the text and whitespace
                                        // separates words, so "A,B C" gives statement "A" and
                                        // statement "B C" with words B and C.
                                        StringBuilder sb = new StringBuilder();
                                        unit.Append(sb);
                                        foreach (string stlword in sb.ToString().Split(','))
                                        {
                                            string[] words = stlword.Split();
                                            if (words.Length >= 1)
                                            {
                                                StlUnitType stltype = StlUnitType.Parse(words[0]);
                                                // When the first word is not an STL type, a custom
                                                // LAD unit is sized by the word count and takes
                                                // every word as an operand, the first word included.
                                                if (stltype == null)
                                                {
                                                    // 添加LAD单元
                                                    LadUnitType laduType = LadUnitType.Get(Enum_ILadUnitType.Custom);
                                                    laduType = (LadUnitType)laduType.GetAnnounce(words.Length);
                                                    LadUnit ladUnit = LadUnit.Create(net, laduType);
                                                    for (int k = 0; k < words.Length; k++)
                                                    {
                                                        // Words beyond the unit's slot count are dropped;
                                                        // the two loops below use the same guard.
                                                        if (k >= ladUnit.Count)
                                                            break;
                                                        ladUnit[k].Text = words[k];
                                                    }
                                                    ladUnit.AnothorRepair();
                                                    stlnet.Add(ladUnit.StlUnit);
                                                    continue;
                                                }
                                                else if (stltype.E == Enum_StlUnitType.Comment)
                                                {
                                                    // 添加LAD单元
                                                    LadUnitType laduType = LadUnitType.Get(Enum_ILadUnitType.Custom);
                                                    // For a comment-type statement the first word is
                                                    // left out, so the unit has one slot fewer and
                                                    // receives only the later words.
                                                    laduType = (LadUnitType)laduType.GetAnnounce(words.Length - 1);
                                                    LadUnit ladUnit = LadUnit.Create(net, laduType);
                                                    for (int k = 1; k < words.Length; k++)
                                                    {
                                                        if (k - 1 >= ladUnit.Count)
                                                            break;
                                                        ladUnit[k - 1].Text = words[k];
                                                    }
                                                    ladUnit.AnothorRepair();
                                                    stlnet.Add(ladUnit.StlUnit);
                                                    continue;
                                                }
                                                // A recognised type gives an STL unit that takes the
                                                // later words, so for "B C" the word C goes into
                                                // slot 0; AnothorRepair runs only when the unit has
                                                // a LadUnit.
                                                StlUnit stlUinit = StlUnit.Create(stlnet, stltype);
                                                for (int k = 1; k < words.Length; k++)
                                                {
                                                    if (k - 1 >= stlUinit.Count)
                                                        break;
                                                    stlUinit[k - 1].Text = words[k];
                                                }
                                                stlUinit.LadUnit?.AnothorRepair();
                                                stlnet.Add(stlUinit);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The second phase covers every ladder in the project, not only the imported ones,
                // and temp_count is their total network count.
                int temp_count = 0, temp_current = 0;
                foreach (Lad lad in project.Lads)
                    temp_count += lad.Count;
                foreach (Lad lad in project.Lads)
                {
                    // The networks still have ProgType Stl, so _Convert rebuilds each one from its
                    // STL into ladder form.
                    lad.ProgType = Enum_ProgramType.Ladder;
                    using (ILogicCore logic = new LogicCore(lad))
                    {
                        for (int j = 0; j < lad.Count; j++)
                        {
                            ILadNet net = lad[j];
                            _Convert(logic, net, Enum_ProgramType.Ladder, true);
                            prog.SetValue(80 + (20d * temp_current++ / temp_count));
                        }
                    }
                }
            }
            catch (Exception exce)
            {
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(exce.Message, Enum_MessageBoxIcon.Error);
                });
            }
            App.MC.GS.IgnoreFusion = OldIgnoreFusion;
        }

        /// <summary>
        /// Converts one network to _newtype and reports success; _tochanged decides whether
        /// ProgType switches to the target. On a logic error it returns false, keeps ProgType and
        /// stores the error in LogicError.
        /// </summary>
        protected bool _Convert(ILogicCore _logiccore, ILadNet _net, Enum_ProgramType _newtype, bool _tochanged)
        {
            // A ladder or FBD network already accepted for STL is switched without a rebuild, and
            // counts as success even when _tochanged is false.
            if (_net.ProgType == Enum_ProgramType.Ladder && _newtype == Enum_ProgramType.Stl && _net.IsAccepted)
            {
                if (_tochanged)
                    _net.ProgType = _newtype;
                return true;
            }
            if (_net.ProgType == Enum_ProgramType.Fbd && _newtype == Enum_ProgramType.Stl && _net.FbdNet.IsAccepted)
            {
                if (_tochanged)
                    _net.ProgType = _newtype;
                return true;
            }
            ILogicNet core = new LogicNet((LogicCore)_logiccore, _net) { TargetType = _newtype };
            core.Build();
            // The target form is always rebuilt, and the current form is rebuilt too when the type
            // will not change; a Translate call (Stl to Ladder, _tochanged true) runs only
            // BuildBackLad.
            if (_newtype == Enum_ProgramType.Ladder || (_net.ProgType == Enum_ProgramType.Ladder && !_tochanged))
                core.BuildBackLad();
            if (_newtype == Enum_ProgramType.Fbd || (_net.ProgType == Enum_ProgramType.Fbd && !_tochanged))
                core.BuildBackFbd();
            if (_newtype == Enum_ProgramType.Stl || (_net.ProgType == Enum_ProgramType.Stl && !_tochanged))
                core.BuildBackStl();
            _net.LogicError = core.Error;
            // The current form's modified flag is cleared even when the build failed.
            if (_net.ProgType == Enum_ProgramType.Ladder)
                _net.IsModified = false;
            if (_net.ProgType == Enum_ProgramType.Stl)
                _net.StlNet.IsModified = false;
            if (_net.ProgType == Enum_ProgramType.Fbd)
                _net.FbdNet.IsModified = false;
            if (core.Error == null)
            {
                // These flags record an accepted ladder-to-STL or FBD-to-STL step for the
                // shortcuts above; after a Translate call both are false.
                _net.IsAccepted = _net.ProgType == Enum_ProgramType.Ladder && _newtype == Enum_ProgramType.Stl;
                _net.FbdNet.IsAccepted = _net.ProgType == Enum_ProgramType.Fbd && _newtype == Enum_ProgramType.Stl;
                if (_newtype == Enum_ProgramType.Stl)
                    _net.StlNet.LastProgType = _net.ProgType;
                if (_tochanged)
                    _net.ProgType = _newtype;
                // The target form ends up modified and not accepted, so a network converted to
                // Ladder has IsModified true and IsAccepted false.
                if (_newtype == Enum_ProgramType.Ladder)
                {
                    _net.IsModified = true;
                    _net.IsAccepted = false;
                }
                if (_newtype == Enum_ProgramType.Stl)
                {
                    _net.StlNet.IsModified = true;
                    _net.StlNet.IsAccepted = false;
                }
                if (_newtype == Enum_ProgramType.Fbd)
                {
                    _net.FbdNet.IsModified = true;
                    _net.FbdNet.IsAccepted = false;
                }
                return true;
            }
            return false;
        }
    }
}
