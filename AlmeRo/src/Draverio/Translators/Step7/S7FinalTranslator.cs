/*
 * Builds the application's own program model from a project file read by S7Translator. Translate
 * drives the pass: each S7 program fills a Lad, each network becomes a LadNet, and ladder units
 * are created, positioned and filled with operand text. GetEnumUnitType maps unit format names to
 * unit types, FillArguments places operand values into a unit's argument slots, and the GetValue
 * family turns data type, base area and offset into address strings such as D3 or K16M10. Progress
 * is reported while units are walked, S7 value lists become user value-element lists, and a sync
 * task for the main Lad is queued at the end.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Core;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Translators.Step7
{
    /// <summary>
    /// Implements IOtherCorpoTranslator and holds no fields, so each call works only from its
    /// arguments and the project it is given.
    /// </summary>
    public class S7FinalTranslator : Common.Translators.IOtherCorpoTranslator
    {
        /// <summary>
        /// Works in two passes over the S7 programs: the first only counts units so the second can
        /// report progress as a fraction of the total. The S7Translator is disposed when the using
        /// block ends, which is after the value lists are copied and the sync task is queued.
        /// </summary>
        public void Translate(Common.IProject project, Common.IProjectWritableProgress prog)
        {
            using (S7Translator translator = new S7Translator(project.Filename))
            {
                // Reads the whole file at once; everything below works on this in-memory
                // S7Project.
                S7Project s7prj = translator.Read();
                _ = project.VS;
                // countStepAll is the total number of units across all networks of all programs
                // and serves as the progress denominator; countStep counts units visited so far in
                // the second pass.
                int countStepAll = 0;
                int countStep = 0;
                // First pass, counting only. If no network has any unit, countStepAll stays 0, but
                // the progress lines are never reached in that case because they sit inside the
                // unit loops.
                for(int iprog = 0; iprog < s7prj.Progs.Count(); iprog++)
                {
                    S7Program s7prog = s7prj.Progs[iprog];
                    for(int inet = 0; inet < s7prog.Nets.Count(); inet++)
                    {
                        S7Network s7net = s7prog.Nets[inet];
                        countStepAll += s7net.Units.Count();
                    }
                }
                
                for(int iprog = 0; iprog < s7prj.Progs.Count(); iprog++)
                {
                    S7Program s7prog = s7prj.Progs[iprog];
                    // The first network decides the ProgType of the whole Lad. A program with no
                    // networks still gets its Lad, but its ProgType and nets are left untouched.
                    S7Network s7net1 = s7prog.Nets.FirstOrDefault();
                    // The S7 main program is written into the project's existing Main. The as cast
                    // gives null when Main is not a Lad.
                    Lad lad = (project.Main as Lad);
                    if(s7prog != s7prj.Main)
                    {
                        // Every other program gets a fresh Lad, named after the S7 program and
                        // registered with project.AddLad before its nets are filled.
                        lad = new Lad((Core.Project)project, false);
                        lad.Name = s7prog.Name;
                        project.AddLad(lad);
                    }
                    if(s7net1 != null)
                    {
                        // A Programming kind not listed here leaves ProgType as the Lad already
                        // had it.
                        switch (s7net1.Programming)
                        {
                            case Enum_S7NetworkProgramming.LAD: lad.ProgType = Common.Programs.Ladders.Enum_ProgramType.LD; break;
                            case Enum_S7NetworkProgramming.STL: lad.ProgType = Common.Programs.Ladders.Enum_ProgramType.ST; break;
                            case Enum_S7NetworkProgramming.FBD: lad.ProgType = Common.Programs.Ladders.Enum_ProgramType.FBD; break;
                        }

                        // Existing nets are dropped, so afterwards the Lad holds only the
                        // translated networks, in S7 order.
                        lad.Nets.Clear();
                        for(int inet = 0; inet < s7prog.Nets.Count(); inet++)
                        {
                            S7Network s7net = s7prog.Nets[inet];
                            LadNet net = new LadNet(lad);
                            // ID is the network's zero-based index within its own S7 program, so
                            // IDs restart at 0 for each program.
                            net.ID = inet;
                            // The StlNet is fetched once per net so that STL units below are
                            // appended to this net's StlNet; FbdNet is read and its value
                            // discarded.
                            StlNet stlNet = net.StlNet;
                            _ = net.FbdNet;
                            // The net is added before its units are built, so a network whose
                            // units all map to None still appears as an empty net.
                            lad.Nets.Add(net);
                            switch (s7net.Programming)
                            {
                                case Enum_S7NetworkProgramming.LAD:
                                    // vcom holds, per grid column X, a multi-row unit that has
                                    // been opened but not yet closed. It is indexed by unit.X and
                                    // padded with nulls as needed. It lives for one network only,
                                    // so an entry still open at the end of the network is dropped
                                    // without ever being set into the net.
                                    List<LadUnit> vcom = new List<LadUnit>();
                                    foreach (S7UnitBase s7unitb in s7net.Units)
                                    {
                                        // Maps countStep onto the range 20 to 80 in doubles; for
                                        // the 50th of 200 units it reports 20 + 60 * 50 / 200 =
                                        // 35. The multiplication happens before the division, so
                                        // fractions are kept.
                                        prog.SetValue(20d + 60d * countStep / countStepAll);
                                        countStep++;
                                        // Units that are not S7Unit still count toward progress
                                        // but are otherwise skipped.
                                        if (s7unitb is S7Unit s7unit)
                                        {
                                            // A format that maps to None produces no LadUnit, but
                                            // the vertical-line check further down still runs for
                                            // it.
                                            Common.Programs.Ladders.Enum_ILadUnitType type = GetEnumUnitType(s7unit.Format);
                                            if (type != Common.Programs.Ladders.Enum_ILadUnitType.None)
                                            {
                                                LadUnitType ltype = LadUnitType.Get(type);
                                                LadUnit unit = LadUnit.Create(net, ltype);
                                                // Grid position is copied straight from the S7 unit,
                                                // and the width is forced to one cell.
                                                unit.X = s7unit.X;
                                                unit.Y = s7unit.Y;
                                                unit.Width = 1;
                                                // Every connection point starts at Y -1, which the
                                                // code below treats as unset; only connections still
                                                // at -1 receive a row offset later.
                                                for (int iea = 0; iea < unit.CountEA; iea++)
                                                {
                                                    unit.GetEA(iea).Y = -1;
                                                }
                                                // Operand texts are filled on the fresh unit even
                                                // when that unit is then discarded in favour of an
                                                // open unit from vcom.
                                                FillArguments(s7unit, unit);
                                                // ComUp set without ComDown opens a multi-row unit:
                                                // it is parked in vcom at its column instead of
                                                // being placed, and its first unset left connection
                                                // gets offset 0, since unit.Y was just copied from
                                                // s7unit.Y.
                                                if (s7unit.ComUp != 0 && s7unit.ComDown == 0)
                                                {
                                                    // Pads vcom with nulls until index unit.X exists;
                                                    // for example, X = 3 on an empty list adds four
                                                    // nulls.
                                                    while (unit.X >= vcom.Count())
                                                        vcom.Add(null);
                                                    // A second opening unit in the same column
                                                    // overwrites the earlier entry, and the earlier unit
                                                    // is then never placed.
                                                    vcom[unit.X] = unit;
                                                    // Only the first left-facing connection still at -1
                                                    // is set; the break keeps any later ones unset.
                                                    for (int iea = 0; iea < unit.CountEA; iea++)
                                                    {
                                                        Common.Programs.Ladders.ILadEA ea = unit.GetEA(iea);
                                                        if (ea.Dir == Common.Programs.Ladders.Enum_LadEADirection.Left && ea.Y < 0)
                                                        {
                                                            ea.Y = s7unit.Y - unit.Y;
                                                            break;
                                                        }
                                                    }
                                                }
                                                else if (unit.X < vcom.Count() && vcom[unit.X] != null)
                                                {
                                                    // A later row in a column with an open entry is
                                                    // merged into it: the fresh unit is discarded and
                                                    // the open unit grows so its height reaches this
                                                    // row. For an open unit at Y = 2 and this row at Y =
                                                    // 5, Height becomes max(old height, 4).
                                                    unit = vcom[unit.X];
                                                    unit.Height = Math.Max(unit.Height, s7unit.Y - unit.Y + 1);
                                                    // ComDown closes the multi-row unit: it is placed in
                                                    // the net and its column slot is freed, so the next
                                                    // unit in that column starts fresh.
                                                    if (s7unit.ComDown != 0)
                                                    {
                                                        net.Set(unit);
                                                        vcom[unit.X] = null;
                                                    }
                                                }
                                                else
                                                {
                                                    // A unit with no open multi-row entry in its column
                                                    // is placed directly.
                                                    net.Set(unit);
                                                }
                                                // When the top byte of Code is exactly 1, the first
                                                // unset right-facing connection of the current unit,
                                                // which may be the merged multi-row unit, is given
                                                // this row's offset from the unit's top. With a top
                                                // at Y = 2 and this row at Y = 4 the offset is 2.
                                                if ((s7unit.Code & 0xff000000) == 0x1000000)
                                                {
                                                    for (int iea = 0; iea < unit.CountEA; iea++)
                                                    {
                                                        Common.Programs.Ladders.ILadEA ea = unit.GetEA(iea);
                                                        if (ea.Dir == Common.Programs.Ladders.Enum_LadEADirection.Right && ea.Y < 0)
                                                        {
                                                            ea.Y = s7unit.Y - unit.Y;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                            // Bit value 2 of Vertical adds a separate
                                            // vertical-line unit at the S7 unit's cell. This runs
                                            // whether or not the format mapped to a unit type, and
                                            // it is placed directly, never through vcom.
                                            if (((int)s7unit.Vertical & 2) != 0)
                                            {
                                                LadUnit unitV = LadUnit.Create(net, LadUnitType.VLINE);
                                                unitV.X = s7unit.X;
                                                unitV.Y = s7unit.Y;
                                                net.Set(unitV);
                                            }
                                        }
                                    }
                                    break;
                                // Each S7STLUnit whose format maps to a type other than None
                                // becomes a StlUnit appended to this net's StlNet, in source
                                // order.
                                case Enum_S7NetworkProgramming.STL:
                                    foreach (S7UnitBase s7unitb in s7net.Units)
                                    {
                                        // Same progress scaling as in the LAD branch, with
                                        // countStep shared across all branches and programs.
                                        prog.SetValue(20d + 60d * countStep / countStepAll);
                                        countStep++;
                                        if (s7unitb is S7STLUnit s7unit)
                                        {
                                            Common.Programs.STLs.Enum_IStlUnitType type = GetEnumUnitType(s7unit.Format);
                                            if (type != Common.Programs.STLs.Enum_IStlUnitType.None)
                                            {
                                                StlUnitType stype = StlUnitType.Get(type);
                                                StlUnit unit = StlUnit.Create(stlNet, stype);
                                                stlNet.Add(unit);
                                            }
                                        }
                                    }
                                    break;
                                // FBD units count toward progress and their formats are mapped,
                                // but no branch of the switch below adds anything to the net.
                                case Enum_S7NetworkProgramming.FBD:
                                    foreach (S7UnitBase s7unitb in s7net.Units)
                                    {
                                        prog.SetValue(20d + 60d * countStep / countStepAll);
                                        countStep++;
                                        if (s7unitb is S7FBDUnit s7unit)
                                        {
                                            Common.Programs.Ladders.Enum_ILadUnitType etype = Common.Programs.Ladders.Enum_ILadUnitType.None;
                                            Common.Programs.FBDs.Enum_IFbdUnitType type = GetEnumUnitType(s7unit.Format, out etype);
                                            switch (type)
                                            {
                                                case Common.Programs.FBDs.Enum_IFbdUnitType.GRID: break;
                                                case Common.Programs.FBDs.Enum_IFbdUnitType.UNIT: break;
                                                case Common.Programs.FBDs.Enum_IFbdUnitType.LADDER: break;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
                // Each S7 value list becomes a new user value-element list whose name carries the
                // "(smart 7)" suffix. Dispatcher.Invoke runs each delegate and waits for it to
                // finish, so the list exists before items are added and the items go in in source
                // order.
                for (int ivl = 0; ivl < s7prj.VLists.Count(); ivl++)
                {
                    S7ValueList vlist = s7prj.VLists[ivl];
                    ValElemList_User elist = Common.App.MW.Dispatcher.Invoke(
                        () => project.VES.Create(string.Format("{0}(smart 7)", vlist.Name)) as ValElemList_User);
                    for (int iitem = 0; iitem < vlist.Items.Count(); iitem++)
                    {
                        S7ValueListItem s7item = vlist.Items[iitem];
                        // Items are built on the calling thread; only the creation of the list and
                        // each collection add run through the Dispatcher.
                        ValElemItem eitem = new ValElemItem(elist);
                        eitem.IsNew = false;
                        // With Info present, the address is rebuilt from data type, base and
                        // offset through GetValue; otherwise the raw AddrInput text is kept as it
                        // is.
                        eitem.Address = s7item.Info != null ? GetValue(s7item.DataType, s7item.Info.Bas, s7item.Info.Ofs) : s7item.AddrInput;
                        eitem.Label = s7item.Label;
                        eitem.Comment = s7item.Comment;
                        Common.App.MW.Dispatcher.Invoke(() => elist.Items.Add(eitem));
                    }
                }
                // Runs after all programs and lists are converted: a sync task of the named kind
                // is created via Pss for the project's Main, with no progress reporter, and then
                // added to Pss.
                Common.Programs.Syncs.IProgramSyncTask task = Common.App.MC.Pss.CreateTask(Common.Programs.Syncs.Enum_IProgramSyncTask.離線編輯完畢實檔載入);
                task.Lad = project.Main;
                task.Progress = null;
                Common.App.MC.Pss.Add(task);
            }
        }

        /// <summary>
        /// Maps a ladder unit format name to a ladder unit type. A null format or an unknown name
        /// gives None, which makes Translate skip the unit apart from the vertical-line check. The
        /// mapping is many-to-one in places, so the type alone does not always identify the source
        /// name.
        /// </summary>
        public Common.Programs.Ladders.Enum_ILadUnitType GetEnumUnitType(S7UnitFormat s7fmt)
        {
            // The null-conditional sends a null format to the default branch instead of throwing.
            switch (s7fmt?.Name)
            {
                case "HLINE": return Common.Programs.Ladders.Enum_ILadUnitType.HLine;
                case "LD": return Common.Programs.Ladders.Enum_ILadUnitType.LD;
                case "LDI": return Common.Programs.Ladders.Enum_ILadUnitType.LDI;
                case "LDIIM": return Common.Programs.Ladders.Enum_ILadUnitType.LDIIM;
                case "LDIM": return Common.Programs.Ladders.Enum_ILadUnitType.LDIM;
                case "==B": return Common.Programs.Ladders.Enum_ILadUnitType.ComEQB;
                case "==I": return Common.Programs.Ladders.Enum_ILadUnitType.ComEQB;
                case "==D": return Common.Programs.Ladders.Enum_ILadUnitType.ComEQBD;
                case "==R": return Common.Programs.Ladders.Enum_ILadUnitType.ComEQBR;
                case "==S": return Common.Programs.Ladders.Enum_ILadUnitType.ComEQS;
                case "<>B": return Common.Programs.Ladders.Enum_ILadUnitType.ComNEB;
                case "<>I": return Common.Programs.Ladders.Enum_ILadUnitType.ComNEB;
                case "<>D": return Common.Programs.Ladders.Enum_ILadUnitType.ComNEBD;
                case "<>R": return Common.Programs.Ladders.Enum_ILadUnitType.ComNEBR;
                case "<>S": return Common.Programs.Ladders.Enum_ILadUnitType.ComNES;
                case "<=B": return Common.Programs.Ladders.Enum_ILadUnitType.ComLEB;
                case "<=I": return Common.Programs.Ladders.Enum_ILadUnitType.ComLEB;
                case "<=D": return Common.Programs.Ladders.Enum_ILadUnitType.ComLEBD;
                case "<=R": return Common.Programs.Ladders.Enum_ILadUnitType.ComLEBR;
                case ">=B": return Common.Programs.Ladders.Enum_ILadUnitType.ComGEB;
                case ">=I": return Common.Programs.Ladders.Enum_ILadUnitType.ComGEB;
                case ">=D": return Common.Programs.Ladders.Enum_ILadUnitType.ComGEBD;
                case ">=R": return Common.Programs.Ladders.Enum_ILadUnitType.ComGEBR;
                case "<B": return Common.Programs.Ladders.Enum_ILadUnitType.ComLB;
                case "<I": return Common.Programs.Ladders.Enum_ILadUnitType.ComLB;
                case "<D": return Common.Programs.Ladders.Enum_ILadUnitType.ComLBD;
                case "<R": return Common.Programs.Ladders.Enum_ILadUnitType.ComLBR;
                case ">B": return Common.Programs.Ladders.Enum_ILadUnitType.ComGB;
                case ">I": return Common.Programs.Ladders.Enum_ILadUnitType.ComGB;
                case ">D": return Common.Programs.Ladders.Enum_ILadUnitType.ComGBD;
                case ">R": return Common.Programs.Ladders.Enum_ILadUnitType.ComGBR;
                case "OUT": return Common.Programs.Ladders.Enum_ILadUnitType.OUT;
                case "OUTIM": return Common.Programs.Ladders.Enum_ILadUnitType.OUTIM;
                case "S": return Common.Programs.Ladders.Enum_ILadUnitType.S;
                case "R": return Common.Programs.Ladders.Enum_ILadUnitType.R;
                case "SI": return Common.Programs.Ladders.Enum_ILadUnitType.SI;
                case "RI": return Common.Programs.Ladders.Enum_ILadUnitType.RI;
                case "NOT": return Common.Programs.Ladders.Enum_ILadUnitType.NOT;
                case "P": return Common.Programs.Ladders.Enum_ILadUnitType.P;
                case "N": return Common.Programs.Ladders.Enum_ILadUnitType.N;
                case "SR": return Common.Programs.Ladders.Enum_ILadUnitType.SR;
                case "RS": return Common.Programs.Ladders.Enum_ILadUnitType.RS;
                case "NOP": return Common.Programs.Ladders.Enum_ILadUnitType.NOP;
                case "READ_RTC": return Common.Programs.Ladders.Enum_ILadUnitType.READ_RTC;
                case "SET_RTC": return Common.Programs.Ladders.Enum_ILadUnitType.SET_RTC;
                case "READ_RTCX": return Common.Programs.Ladders.Enum_ILadUnitType.READ_RTCX;
                case "SET_RTCX": return Common.Programs.Ladders.Enum_ILadUnitType.SET_RTCX;
                case "XMT": return Common.Programs.Ladders.Enum_ILadUnitType.XMT;
                case "RCV": return Common.Programs.Ladders.Enum_ILadUnitType.RCV;
                case "GET_ADDR": return Common.Programs.Ladders.Enum_ILadUnitType.GET_ADDR;
                case "SET_ADDR": return Common.Programs.Ladders.Enum_ILadUnitType.SET_ADDR;
                case "GIP_ADDR": return Common.Programs.Ladders.Enum_ILadUnitType.GIP_ADDR;
                case "SIP_ADDR": return Common.Programs.Ladders.Enum_ILadUnitType.SIP_ADDR;
                case "GET": return Common.Programs.Ladders.Enum_ILadUnitType.GET;
                case "PUT": return Common.Programs.Ladders.Enum_ILadUnitType.PUT;
                case "TCON": return Common.Programs.Ladders.Enum_ILadUnitType.TCON;
                case "TSEND": return Common.Programs.Ladders.Enum_ILadUnitType.TSEND;
                case "TRECV": return Common.Programs.Ladders.Enum_ILadUnitType.TRECV;
                case "TDCON": return Common.Programs.Ladders.Enum_ILadUnitType.TDCON;
                case "B_I": return Common.Programs.Ladders.Enum_ILadUnitType.BToI; 
                case "I_B": return Common.Programs.Ladders.Enum_ILadUnitType.IToB;
                case "I_DI": return Common.Programs.Ladders.Enum_ILadUnitType.IToD;
                case "DI_I": return Common.Programs.Ladders.Enum_ILadUnitType.DToI;
                case "DI_R": return Common.Programs.Ladders.Enum_ILadUnitType.DToR;
                case "BCD_I": return Common.Programs.Ladders.Enum_ILadUnitType.BCDToI;
                case "I_BCD": return Common.Programs.Ladders.Enum_ILadUnitType.IToBCD;
                case "ROUND": return Common.Programs.Ladders.Enum_ILadUnitType.ROUND;
                case "TRUNC": return Common.Programs.Ladders.Enum_ILadUnitType.TRUNC;
                case "SEG": return Common.Programs.Ladders.Enum_ILadUnitType.SEG;
                case "S_I": return Common.Programs.Ladders.Enum_ILadUnitType.SToI;
                case "S_DI": return Common.Programs.Ladders.Enum_ILadUnitType.SToD;
                case "S_R": return Common.Programs.Ladders.Enum_ILadUnitType.SToR;
                case "I_S": return Common.Programs.Ladders.Enum_ILadUnitType.IToS;
                case "DI_S": return Common.Programs.Ladders.Enum_ILadUnitType.DToS;
                case "R_S": return Common.Programs.Ladders.Enum_ILadUnitType.RToS;
                case "ATH": return Common.Programs.Ladders.Enum_ILadUnitType.ATH;
                case "HTA": return Common.Programs.Ladders.Enum_ILadUnitType.HTA;
                // These names reuse the same types as I_S, S_I, DI_S, S_DI, R_S and S_R above.
                case "ITA": return Common.Programs.Ladders.Enum_ILadUnitType.IToS;
                case "ATI": return Common.Programs.Ladders.Enum_ILadUnitType.SToI;
                case "DTA": return Common.Programs.Ladders.Enum_ILadUnitType.DToS;
                case "ATD": return Common.Programs.Ladders.Enum_ILadUnitType.SToD;
                case "RTA": return Common.Programs.Ladders.Enum_ILadUnitType.RToS;
                case "ATR": return Common.Programs.Ladders.Enum_ILadUnitType.SToR;
                case "DECO": return Common.Programs.Ladders.Enum_ILadUnitType.DECO;
                case "ENCO": return Common.Programs.Ladders.Enum_ILadUnitType.ENCO;
                case "CTU": return Common.Programs.Ladders.Enum_ILadUnitType.CTU;
                case "CTD": return Common.Programs.Ladders.Enum_ILadUnitType.CTD;
                case "CTUD": return Common.Programs.Ladders.Enum_ILadUnitType.CTUD;
                case "HSC": return Common.Programs.Ladders.Enum_ILadUnitType.HSC;
                case "HDEF": return Common.Programs.Ladders.Enum_ILadUnitType.HDEF;
                case "PLS": return Common.Programs.Ladders.Enum_ILadUnitType.PLS;
                case "ADD_R": return Common.Programs.Ladders.Enum_ILadUnitType.ADDR;
                case "SUB_R": return Common.Programs.Ladders.Enum_ILadUnitType.SUBR;
                case "MUL_R": return Common.Programs.Ladders.Enum_ILadUnitType.MULR;
                case "DIV_R": return Common.Programs.Ladders.Enum_ILadUnitType.DIVR;
                case "SQRT": return Common.Programs.Ladders.Enum_ILadUnitType.SQRT;
                case "SIN": return Common.Programs.Ladders.Enum_ILadUnitType.SIN;
                case "COS": return Common.Programs.Ladders.Enum_ILadUnitType.COS;
                case "TAN": return Common.Programs.Ladders.Enum_ILadUnitType.TAN;
                case "LN": return Common.Programs.Ladders.Enum_ILadUnitType.LN;
                case "EXP": return Common.Programs.Ladders.Enum_ILadUnitType.EXP;
                case "PID": return Common.Programs.Ladders.Enum_ILadUnitType.PID;
                case "ADD_I": return Common.Programs.Ladders.Enum_ILadUnitType.ADDI;
                case "ADD_DI": return Common.Programs.Ladders.Enum_ILadUnitType.ADDDI;
                case "SUB_I": return Common.Programs.Ladders.Enum_ILadUnitType.SUBI;
                case "SUB_DI": return Common.Programs.Ladders.Enum_ILadUnitType.SUBDI;
                case "MUL": return Common.Programs.Ladders.Enum_ILadUnitType.MUL;
                case "MUL_I": return Common.Programs.Ladders.Enum_ILadUnitType.MULI;
                case "MUL_DI": return Common.Programs.Ladders.Enum_ILadUnitType.MULDI; 
                case "DIV": return Common.Programs.Ladders.Enum_ILadUnitType.DIVE;
                case "DIV_I": return Common.Programs.Ladders.Enum_ILadUnitType.DIVI;
                case "DIV_DI": return Common.Programs.Ladders.Enum_ILadUnitType.DIVDI;
                case "INC_B": return Common.Programs.Ladders.Enum_ILadUnitType.INCB;
                case "INC_I": return Common.Programs.Ladders.Enum_ILadUnitType.INCI;
                case "INC_DI": return Common.Programs.Ladders.Enum_ILadUnitType.INCDI;
                case "DEC_B": return Common.Programs.Ladders.Enum_ILadUnitType.DECB;
                case "DEC_I": return Common.Programs.Ladders.Enum_ILadUnitType.DECI;
                case "DEC_DI": return Common.Programs.Ladders.Enum_ILadUnitType.DECDI;
                case "ENI": return Common.Programs.Ladders.Enum_ILadUnitType.ENI;
                case "DISI": return Common.Programs.Ladders.Enum_ILadUnitType.DISI;
                // RETI, RET and END all map to ION.
                case "RETI": return Common.Programs.Ladders.Enum_ILadUnitType.ION;
                case "ATCH": return Common.Programs.Ladders.Enum_ILadUnitType.ATCH;
                case "DTCH": return Common.Programs.Ladders.Enum_ILadUnitType.DTCH;
                // CLR_EVENT shares the type of DTCH.
                case "CLR_EVENT": return Common.Programs.Ladders.Enum_ILadUnitType.DTCH;
                case "INV_B": return Common.Programs.Ladders.Enum_ILadUnitType.INVB;
                case "INV_W": return Common.Programs.Ladders.Enum_ILadUnitType.INVW;
                case "INV_DW": return Common.Programs.Ladders.Enum_ILadUnitType.INVDW;
                case "WAND_B": return Common.Programs.Ladders.Enum_ILadUnitType.WANDB;
                case "WAND_W": return Common.Programs.Ladders.Enum_ILadUnitType.WANDW;
                case "WAND_DW": return Common.Programs.Ladders.Enum_ILadUnitType.WANDDW;
                case "WOR_B": return Common.Programs.Ladders.Enum_ILadUnitType.WORB;
                case "WOR_W": return Common.Programs.Ladders.Enum_ILadUnitType.WORW;
                case "WOR_DW": return Common.Programs.Ladders.Enum_ILadUnitType.WORDW;
                case "WXOR_B": return Common.Programs.Ladders.Enum_ILadUnitType.WXORB;
                case "WXOR_W": return Common.Programs.Ladders.Enum_ILadUnitType.WXORW;
                case "WXOR_DW": return Common.Programs.Ladders.Enum_ILadUnitType.WXORDW;
                case "MOV_B": return Common.Programs.Ladders.Enum_ILadUnitType.MOVB;
                // MOV_W, MOV_BIR and MOV_BIW all map to MOV.
                case "MOV_W": return Common.Programs.Ladders.Enum_ILadUnitType.MOV;
                case "MOV_DW": return Common.Programs.Ladders.Enum_ILadUnitType.MOVD;
                case "MOV_R": return Common.Programs.Ladders.Enum_ILadUnitType.MOVR;
                case "BLKMOV_B": return Common.Programs.Ladders.Enum_ILadUnitType.BLKMOVB;
                case "BLKMOV_W": return Common.Programs.Ladders.Enum_ILadUnitType.BLKMOVW;
                case "BLKMOV_D": return Common.Programs.Ladders.Enum_ILadUnitType.BLKMOVD;
                case "SWAP": return Common.Programs.Ladders.Enum_ILadUnitType.SWAP;
                case "MOV_BIR": return Common.Programs.Ladders.Enum_ILadUnitType.MOV;
                case "MOV_BIW": return Common.Programs.Ladders.Enum_ILadUnitType.MOV;
                case "FOR": return Common.Programs.Ladders.Enum_ILadUnitType.FOR;
                case "NEXT": return Common.Programs.Ladders.Enum_ILadUnitType.NEXT;
                case "JMP": return Common.Programs.Ladders.Enum_ILadUnitType.JMP;
                case "LBL": return Common.Programs.Ladders.Enum_ILadUnitType.LABEL;
                case "SCR": return Common.Programs.Ladders.Enum_ILadUnitType.SCR;
                // SCRT maps to the same type as S.
                case "SCRT": return Common.Programs.Ladders.Enum_ILadUnitType.S;
                case "SCRE": return Common.Programs.Ladders.Enum_ILadUnitType.SCRE;
                case "RET": return Common.Programs.Ladders.Enum_ILadUnitType.ION;
                case "END": return Common.Programs.Ladders.Enum_ILadUnitType.ION;
                case "STOP": return Common.Programs.Ladders.Enum_ILadUnitType.STOP;
                case "WDR": return Common.Programs.Ladders.Enum_ILadUnitType.WDR;
                case "GET_ERROR": return Common.Programs.Ladders.Enum_ILadUnitType.GET_ERROR;
                case "SHL_B": return Common.Programs.Ladders.Enum_ILadUnitType.SHLB;
                case "SHL_W": return Common.Programs.Ladders.Enum_ILadUnitType.SHLW;
                case "SHL_DW": return Common.Programs.Ladders.Enum_ILadUnitType.SHLDW;
                case "SHR_B": return Common.Programs.Ladders.Enum_ILadUnitType.SHRB;
                case "SHR_W": return Common.Programs.Ladders.Enum_ILadUnitType.SHRW;
                case "SHR_DW": return Common.Programs.Ladders.Enum_ILadUnitType.SHRDW;
                case "ROL_B": return Common.Programs.Ladders.Enum_ILadUnitType.ROLB;
                case "ROL_W": return Common.Programs.Ladders.Enum_ILadUnitType.ROLW;
                case "ROL_DW": return Common.Programs.Ladders.Enum_ILadUnitType.ROLDW;
                case "ROR_B": return Common.Programs.Ladders.Enum_ILadUnitType.RORB;
                case "ROR_W": return Common.Programs.Ladders.Enum_ILadUnitType.RORW;
                case "ROR_DW": return Common.Programs.Ladders.Enum_ILadUnitType.RORDW;
                case "SHRB": return Common.Programs.Ladders.Enum_ILadUnitType.SHFB;
                case "STR_LEN": return Common.Programs.Ladders.Enum_ILadUnitType.STRLEN;
                case "STR_CPY": return Common.Programs.Ladders.Enum_ILadUnitType.STRCPY;
                case "STR_CAT": return Common.Programs.Ladders.Enum_ILadUnitType.STRCAT;
                case "SSTR_CPY": return Common.Programs.Ladders.Enum_ILadUnitType.SSTRCPY;
                case "STR_FIND": return Common.Programs.Ladders.Enum_ILadUnitType.STRFND;
                case "CHR_FIND": return Common.Programs.Ladders.Enum_ILadUnitType.CHRFND;
                case "FIFO": return Common.Programs.Ladders.Enum_ILadUnitType.FIFO;
                case "LIFO": return Common.Programs.Ladders.Enum_ILadUnitType.LIFO;
                case "AD_T_TBL": return Common.Programs.Ladders.Enum_ILadUnitType.ADTTBL;
                case "FILL_N": return Common.Programs.Ladders.Enum_ILadUnitType.FILL;
                case "TBL_FIND": return Common.Programs.Ladders.Enum_ILadUnitType.TBLFND;
                case "TON": return Common.Programs.Ladders.Enum_ILadUnitType.TON;
                case "TONR": return Common.Programs.Ladders.Enum_ILadUnitType.TONR;
                case "TOF": return Common.Programs.Ladders.Enum_ILadUnitType.TOF;
                case "BGN_ITIME": return Common.Programs.Ladders.Enum_ILadUnitType.BGN_ITIME;
                case "CAL_ITIME": return Common.Programs.Ladders.Enum_ILadUnitType.CAL_ITIME;
                case "CALL": return Common.Programs.Ladders.Enum_ILadUnitType.CALL;
                // Any name not listed falls here, including formats whose name is null.
                default: 
                    return Common.Programs.Ladders.Enum_ILadUnitType.None;
            }
        }

        /// <summary>
        /// The switch has no cases, so every STL format, null included, gives None, and Translate
        /// adds no STL units.
        /// </summary>
        public Common.Programs.STLs.Enum_IStlUnitType GetEnumUnitType(S7STLUnitFormat s7fmt)
        {
            switch(s7fmt?.Name)
            {

            }
            return Common.Programs.STLs.Enum_IStlUnitType.None;
        }

        /// <summary>
        /// With no cases in the switch, elad is always set to None and None is returned, so none of
        /// the GRID, UNIT or LADDER branches in Translate is reached.
        /// </summary>
        public Common.Programs.FBDs.Enum_IFbdUnitType GetEnumUnitType(S7FBDUnitFormat s7fmt, out Common.Programs.Ladders.Enum_ILadUnitType elad)
        {
            switch (s7fmt?.Name)
            {
                
            }
            elad = Common.Programs.Ladders.Enum_ILadUnitType.None;
            return Common.Programs.FBDs.Enum_IFbdUnitType.None;
        }

        /// <summary>
        /// Copies the S7 unit's operand values, each turned into text by GetValue, into the unit's
        /// argument slots unit[0] to unit[Count - 1]. Formats are grouped by how value positions
        /// line up with slots: most groups skip value 0 and one more position and shift the rest
        /// down. Extra values with no slot are not written.
        /// </summary>
        public void FillArguments(S7Unit s7unit, Common.Programs.Ladders.ILadUnit unit)
        {
            // Format is dereferenced without a null check. Translate calls this only after a
            // non-None mapping, and a null Format always maps to None.
            string fmt = s7unit.Format.Name;
            switch (fmt)
            {
                // Values 0 and 1 are skipped and value i goes to slot i - 2, so five values fill
                // slots 0 to 2 from values 2 to 4. This break sits directly in the for loop, so
                // the first value without a slot ends the loop.
                case "GIP_ADDR":
                case "GET_ERROR":
                case "BGN_TIME":
                    for (int i = 0; i < s7unit.Values.Count(); i++)
                    {
                        S7ValueBase value = s7unit.Values[i];
                        if(i != 0 && i != 1)
                        {
                            if (unit.Count <= i - 2) break;
                            unit[i - 2].Text = GetValue(value);
                        }
                    }
                    break;
                case "READ_RTC":
                case "SET_RTC":
                case "READ_RTCX":
                case "SET_RTCX":
                case "GET":
                case "PUT":
                case "TCON":
                case "TSEND":
                case "TRECV":
                case "TDCON":
                case "B_I":
                case "I_B":
                case "I_DI":
                case "DI_I":
                case "DI_R":
                case "BCD_I":
                case "I_BCD":
                case "ROUND":
                case "TRUNC":
                case "DECO":
                case "ENCO":
                case "SEG":
                case "HSC":
                case "PLS":
                case "SQRT":
                case "SIN":
                case "COS":
                case "TAN":
                case "LN":
                case "EXP":
                case "INC_B":
                case "INC_W":
                case "INC_DW":
                case "DEC_B":
                case "DEC_W":
                case "DEC_DW":
                case "DTCH":
                case "CLR_EVNT":
                case "INV_B":
                case "INV_W":
                case "INV_DW":
                case "MOV_B":
                case "MOV_W":
                case "MOV_DW":
                case "MOV_R":
                case "MOV_BIR":
                case "MOV_BIW":
                case "SWAP":
                case "STR_LEN":
                case "STR_CPY":
                case "STR_CAT":
                case "LIFO":
                case "FIFO":
                case "CAL_TIME":
                    // Values 0 and 2 are skipped, value 1 goes to slot 0 and value i of 3 or more
                    // goes to slot i - 2; values 1, 3 and 4 fill slots 0, 1 and 2. The breaks
                    // inside the inner switch leave only that switch, so a missing slot skips that
                    // value and the loop continues.
                    for (int i = 0; i < s7unit.Values.Count(); i++)
                    {
                        S7ValueBase value = s7unit.Values[i];
                        switch (i)
                        {
                            case 0: break;
                            case 2: break;
                            default:
                                if (i == 1)
                                {
                                    if (unit.Count <= 0) break;
                                    unit[0].Text = GetValue(value);
                                }
                                else
                                {
                                    if (unit.Count <= i - 2) break;
                                    unit[i - 2].Text = GetValue(value);
                                }
                                break;
                        }
                    }
                    break;
                case "XMT":
                case "RCV":
                case "GET_ADDR":
                case "SET_ADDR":
                case "I_S":
                case "DI_S":
                case "R_S":
                case "S_I":
                case "S_DI":
                case "S_R":
                case "ITA":
                case "DTA":
                case "RTA":
                case "ATI":
                case "ATD":
                case "ATR":
                case "HDEF":
                case "ADD_R":
                case "SUB_R":
                case "MUL_R":
                case "DIV_R":
                case "ADD_I":
                case "ADD_DI":
                case "SUB_I":
                case "SUB_DI":
                case "MUL":
                case "MUL_I":
                case "MUL_DI":
                case "DIV":
                case "DIV_I":
                case "DIV_DI":
                case "PID":
                case "ATCH":
                case "WAND_B":
                case "WAND_W":
                case "WAND_DW":
                case "WOR_B":
                case "WOR_W":
                case "WOR_DW":
                case "WXOR_B":
                case "WXOR_W":
                case "WXOR_DW":
                case "STR_FIND":
                case "CHR_FIND":
                case "AD_T_TBL":
                case "FILL_N":
                    // Values 0 and 3 are skipped: values 1 and 2 go to slots 0 and 1, and value i
                    // of 4 or more goes to slot i - 2, so values 1, 2, 4 and 5 fill slots 0 to 3.
                    for (int i = 0; i < s7unit.Values.Count(); i++)
                    {
                        S7ValueBase value = s7unit.Values[i];
                        switch (i)
                        {
                            case 0: break;
                            case 3: break;
                            default:
                                if (i < 3)
                                {
                                    if (unit.Count <= i - 1) break;
                                    unit[i - 1].Text = GetValue(value);
                                }
                                else
                                {
                                    if (unit.Count <= i - 2) break;
                                    unit[i - 2].Text = GetValue(value);
                                }
                                break;
                        }
                    }
                    break;
                case "BLKMOV_B":
                case "BLKMOV_W":
                case "BLKMOV_D":
                    // Fixed placement: value 1 goes to slot 0, value 2 to slot 2 and value 4 to
                    // slot 1; values 0, 3 and any beyond 4 are ignored. These guards return from
                    // the whole method rather than skipping a single value.
                    for (int i = 0; i < s7unit.Values.Count(); i++)
                    {
                        S7ValueBase value = s7unit.Values[i];
                        switch (i)
                        {
                            case 0: break;
                            case 3: break;
                            default:
                                if (i == 1)
                                {
                                    if (unit.Count < 0) return;
                                    unit[0].Text = GetValue(value);
                                }
                                else if (i == 2)
                                {
                                    if (unit.Count < 2) return;
                                    unit[2].Text = GetValue(value);
                                }
                                else if (i == 4)
                                {
                                    if (unit.Count < 1) return;
                                    unit[1].Text = GetValue(value);
                                }
                                break;
                        }
                    }
                    break;
                case "SIP_ADDR":
                case "FOR":
                case "SHRB":
                case "SSTR_CPY":
                    // Values 0 and 4 are skipped: values 1 to 3 go to slots 0 to 2, and value i of
                    // 5 or more goes to slot i - 2, so value 5 lands in slot 3.
                    for (int i = 0; i < s7unit.Values.Count(); i++)
                    {
                        S7ValueBase value = s7unit.Values[i];
                        switch (i)
                        {
                            case 0: break;
                            case 4: break;
                            default:
                                if (i < 4)
                                {
                                    if (unit.Count <= i - 1) break;
                                    unit[i - 1].Text = GetValue(value);
                                }
                                else
                                {
                                    if (unit.Count <= i - 2) break;
                                    unit[i - 2].Text = GetValue(value);
                                }
                                break;
                        }
                    }
                    break;
                case "TBL_FIND":
                    // Values 0 and 5 are skipped: values 1 to 4 go to slots 0 to 3, and value i of
                    // 6 or more goes to slot i - 2, so value 6 lands in slot 4.
                    for (int i = 0; i < s7unit.Values.Count(); i++)
                    {
                        S7ValueBase value = s7unit.Values[i];
                        switch (i)
                        {
                            case 0: break;
                            case 5: break;
                            default:
                                if (i < 5)
                                {
                                    if (unit.Count <= i - 1) break;
                                    unit[i - 1].Text = GetValue(value);
                                }
                                else
                                {
                                    if (unit.Count <= i - 2) break;
                                    unit[i - 2].Text = GetValue(value);
                                }
                                break;
                        }
                    }
                    break;
                // CALL takes its text from the LeftText of the first unit line rather than from
                // Values, and writes it to slot 0. With no lines, nothing is written.
                case "CALL":
                    if (s7unit.Lines.Count() > 0)
                    {
                        S7UnitLine line = s7unit.Lines[0];
                        unit[0].Text = line.LeftText;
                    }
                    break;
                // Other formats copy values one to one, value i into slot i, until the unit runs
                // out of slots.
                default:
                    for (int i = 0; i < s7unit.Values.Count(); i++)
                    {
                        if (i >= unit.Count) break;
                        S7ValueBase value = s7unit.Values[i];
                        unit[i].Text = GetValue(value);
                    }
                    break;
            }
        }

        /// <summary>
        /// Turns one operand into text. Empty and undefined values give "???", pointer-format
        /// values return their Signal text unchanged, and other values are rebuilt from data type,
        /// base and offset. Constants get a K prefix, so a ConstData whose text is 100 gives K100.
        /// Any other S7ValueBase subtype gives an empty string.
        /// </summary>
        public string GetValue(S7ValueBase vb)
        {
            if(vb is S7ValueEmpty)
            {
                return "???";
            }
            else if(vb is S7Value value)
            {
                // The undefined check comes first, so an undefined pointer value also gives "???".
                if (value.IsUndefined) return "???";
                if(value.VarFormat == Enum_S7VarFormat.Pointer)
                {
                    return value.Signal;
                }
                else
                {
                    return GetValue(value.DataType, value.BaseType, value.Offset);
                }
            }
            else if(vb is S7Const constant)
            {
                // A constant must be defined and carry data; otherwise it prints as "???".
                if (!constant.IsUndefined && constant.ConstData != null)
                {
                    return "K" + constant.ConstData.ToString();
                }
                return "???";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Picks the text form by base area: bit-style areas go through GetBoolValue, word-style
        /// areas through GetWordValue, SM through GetSystemValue and L through GetLocalValue. A
        /// base not listed gives "???".
        /// </summary>
        public string GetValue(Enum_S7DataType dat, Enum_S7BaseType bas, int ofs)
        {
            switch (bas)
            {
                case Enum_S7BaseType.X:
                    // X and Y offsets are first converted by SXY.ToSource; the other bit-style
                    // areas use the plain decimal offset.
                    return GetBoolValue(dat, "X", Common.Converters.Objects.QConverters.SXY.ToSource(ofs));
                case Enum_S7BaseType.Y:
                    return GetBoolValue(dat, "Y", Common.Converters.Objects.QConverters.SXY.ToSource(ofs));
                case Enum_S7BaseType.AI:
                    return GetWordValue(dat, "AI", ofs);
                case Enum_S7BaseType.AO:
                    return GetWordValue(dat, "AO", ofs);
                case Enum_S7BaseType.D:
                    return GetWordValue(dat, "D", ofs);
                case Enum_S7BaseType.M:
                    return GetBoolValue(dat, "M", ofs.ToString());
                case Enum_S7BaseType.SM:
                    return GetSystemValue(dat, bas, ofs);
                case Enum_S7BaseType.T:
                    return GetBoolValue(dat, "T", ofs.ToString());
                case Enum_S7BaseType.C:
                    return GetBoolValue(dat, "C", ofs.ToString());
                case Enum_S7BaseType.AC:
                    return GetWordValue(dat, "AC", ofs);
                case Enum_S7BaseType.HC:
                    // HC offsets are shifted by 235 into the C names, so offset 1 gives C236 for a
                    // bit and K16C236 for a WORD.
                    return GetBoolValue(dat, "C", (ofs + 235).ToString());
                case Enum_S7BaseType.L:
                    return GetLocalValue(dat, ofs);
                case Enum_S7BaseType.A:
                    // Base A is written with the S prefix.
                    return GetBoolValue(dat, "S", ofs.ToString());
            }
            return "???";
        }
        
        /// <summary>
        /// BYTE, WORD and DWORD put a K8, K16 or K32 prefix in front of the name, so WORD, M, 10
        /// gives K16M10. Any other data type returns bas and ofs joined, such as M10.
        /// </summary>
        public string GetBoolValue(Enum_S7DataType dat, string bas, string ofs)
        {
            switch (dat)
            {
                case Enum_S7DataType.BYTE:
                    return string.Format("K8{0}{1}", bas, ofs);
                case Enum_S7DataType.WORD:
                    return string.Format("K16{0}{1}", bas, ofs);
                case Enum_S7DataType.DWORD:
                    return string.Format("K32{0}{1}", bas, ofs);
                default:
                    return bas + ofs;
            }
        }

        /// <summary>
        /// For BIT, ofs is split into ofs / 16 and a single hex digit for ofs &amp; 15, so D with
        /// 37 gives D2.5 and D with 30 gives D1.E. Other data types halve ofs and add an H suffix
        /// when it is odd, so D with 7 gives D3H and D with 6 gives D3.
        /// </summary>
        public string GetWordValue(Enum_S7DataType dat, string bas, int ofs)
        {
            if (dat == Enum_S7DataType.BIT)
            {
                return string.Format("{0}{1}.{2:X1}", bas, ofs / 16, ofs & 15);
            }
            else if ((ofs & 1) != 0)
            {
                return string.Format("{0}{1}H", bas, ofs / 2);
            }
            else
            {
                return string.Format("{0}{1}", bas, ofs / 2);
            }
        }

        /// <summary>
        /// The offset is used unchanged after an LB, LW or LD prefix. BIT and any type other than
        /// WORD or DWORD both give LB.
        /// </summary>
        public string GetLocalValue(Enum_S7DataType dat, int ofs)
        {
            switch (dat)
            {
                case Enum_S7DataType.BIT:
                    return string.Format("LB{0}", ofs);
                case Enum_S7DataType.WORD:
                    return string.Format("LW{0}", ofs);
                case Enum_S7DataType.DWORD:
                    return string.Format("LD{0}", ofs);
                default:
                    return string.Format("LB{0}", ofs);
            }
        }

        /// <summary>
        /// Maps SM addresses in three stages: fixed replacements for certain offsets, then two
        /// offset ranges folded into per-column M or D names, then a generic SM-style name. Any
        /// base other than SM gives "???".
        /// </summary>
        public string GetSystemValue(Enum_S7DataType dat, Enum_S7BaseType bas, int ofs)
        {
            if(bas == Enum_S7BaseType.SM)
            {
                if(dat == Enum_S7DataType.BIT)
                {
                    // Bit offsets listed with a return get a fixed M name; offsets 2, 6, 12 and 13
                    // break out, and they and unlisted offsets go on to the range check and the
                    // generic form.
                    switch (ofs)
                    {
                        case 0: return "M8151";
                        case 1: return "M8150";
                        case 2: break;
                        case 3: return "M8150";
                        case 4: return "M8161";
                        case 5: return "M8160";
                        case 6: break;
                        case 7: return "M8153";
                        case 8: return "M8171";
                        case 9: return "M8169";
                        case 10: return "M8170";
                        case 11: return "M8172";
                        case 12: break;
                        case 13: break;
                        case 14: return "M8168";
                        case 40: return "M8155";
                    }
                }
                else
                {
                    // Non-bit offsets 22, 26, 34 and 35 get fixed D names; other offsets fall
                    // through to the range check.
                    switch (ofs)
                    {
                        case 22: return "D8175";
                        case 26: return "D8177";
                        case 34: return "D8173";
                        case 35: return "D8174";
                    }
                }

                // Offsets 528 to 687 are split into blocks of 80, with col the block index (0 or
                // 1) and row the position inside it; offsets 4528 to 4607 are treated as block 2.
                // For example, 615 gives col 1 and row 7, and 4534 gives col 2 and row 6, which
                // leads to M8120. The check applies to every data type.
                if ((ofs >= 528 && ofs < 688) || (ofs >= 4528 && ofs < 4608))
                {
                    int col, row;
                    if(ofs >= 528 && ofs < 688)
                    {
                        col = (ofs - 528) / 80;
                        row = (ofs - 528) % 80;
                    }
                    else
                    {
                        col = 2;
                        row = (ofs - 4528) % 80;
                    }
                    // Row 6 gives M(8118 + col), and rows 48 to 79 give D(8140 + 2 * col): offset
                    // 576 (col 0, row 48) gives D8140 and 656 (col 1, row 48) gives D8142. Other
                    // rows fall through to the generic form.
                    if (row == 6)
                    {
                        return string.Format("M{0}", 8118 + col);
                    }
                    else if (row >= 48 && row < 80)
                    {
                        return string.Format("D{0}", 8140 + col * 2);
                    }
                }

                // Generic SM names: BIT splits the offset into byte and bit, so 21 gives SM2.5.
                // BYTE, WORD and DWORD keep the offset after SMB, SMW or SMD. BROW and any other
                // type end at "???".
                switch (dat)
                {
                    case Enum_S7DataType.BROW:
                        break;
                    case Enum_S7DataType.BIT:
                        return string.Format("SM{0}.{1}", ofs / 8, ofs & 7);
                    case Enum_S7DataType.BYTE:
                        return string.Format("SMB{0}", ofs);
                    case Enum_S7DataType.WORD:
                        return string.Format("SMW{0}", ofs);
                    case Enum_S7DataType.DWORD:
                        return string.Format("SMD{0}", ofs);
                }
            }
            return "???";
        }
    }
}
