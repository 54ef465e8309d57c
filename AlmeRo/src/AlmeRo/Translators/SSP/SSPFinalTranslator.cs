/*
 * Converts the SSP file named by project.Filename into the project's ladder programs.
 * SSPTranslator produces a report of programs. The first program is written into project.Main, and
 * each later one goes into a new Lad added to the project. Each target ladder's old nets are
 * disposed and replaced by one net per SSP network, filled from that network's two-dimensional
 * unit grid. Grid cells become horizontal wires, vertical links, or instructions whose names
 * GetName builds from element type and subtype. CALL targets of the form K<n> are renamed to the
 * ladder name of the program with ID n. Any exception ends the whole translation and is shown as a
 * warning.
 */
namespace AlmeRo.Translators.SSP
{
    using System;
    using System.Linq;
    using Draverio.Common;
    using Draverio.Common.Translators;
    using Draverio.Common.Programs.Ladders;
    using Draverio.Core.Programs.Ladders;
    using Draverio.Translators.SSP;

    /// <summary>
    /// Translate ssp into project ladders.
    /// </summary>
    public class SSPFinalTranslator : IOtherCorpoTranslator
    {
        /// <summary>
        /// To translate.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="prog"></param>
        public void Translate(IProject project, IProjectWritableProgress prog) 
        {
            try
            {
                // The using block disposes the SSPTranslator even when an exception leaves it.
                using (SSPTranslator sspt = new SSPTranslator(project.Filename))
                {
                    var report = sspt.Translate(prog);

                    for (int sposi = 0; sposi < report.Programs.Count(); sposi++)
                    {
                        var spro = report.Programs[sposi];

                        // project.Main must be a Lad; otherwise the cast throws and the catch
                        // below reports it.
                        Lad lad = (Lad)project.Main;
                        // Program 0 reuses Main and keeps Main's existing name. Programs 1 and up
                        // each get a new ladder named after their LadderName.
                        if (sposi > 0)
                        {
                            lad = new Lad((Draverio.Core.Project)project, false);
                            lad.Name = spro.LadderName;
                            project.AddLad(lad);
                        }

                        lad.ProgType = Enum_ProgramType.Normal;
                        lad.Comment = spro.Comment;

                        // The nets are copied out before Clear so that each one can still be
                        // disposed after it leaves the list.
                        var oldnets = lad.Nets.ToArray();
                        lad.Nets.Clear();
                        foreach (var oldnet in oldnets)
                        {
                            oldnet.Dispose();
                        }

                        for (int spneti = 0; spneti < spro.Networks.Count(); spneti++)
                        {
                            var spnet = spro.Networks[spneti];

                            var net = new LadNet(lad) { ID = sposi };
                            net.Comment = spnet.Comment;
                            // The ID becomes lad.Count as read before the Add below, replacing the
                            // sposi value set in the initializer.
                            net.ID = lad.Count;
                            lad.Nets.Add(net);

                            // Units is indexed [row, column]: dimension 0 gives y and dimension 1
                            // gives x.
                            for (int y = 0; y < spnet.Units.GetLength(0); y++)
                            {
                                for (int x = 0; x < spnet.Units.GetLength(1); x++)
                                {
                                    var spunit = spnet.Units[y, x];
                                    // A null cell is empty and also produces no vertical link.
                                    if (spunit == null) continue;

                                    switch (spunit.EleType)
                                    {
                                        case Enum_LADGraphElemType.HO:
                                            // A HO cell becomes a horizontal wire through SetH,
                                            // with row y and column x passed as both column
                                            // arguments.
                                            net.SetH(y, x, x);
                                            break;
                                        case Enum_LADGraphElemType.LINE:
                                            // A LINE cell adds nothing itself, but its HasDown
                                            // flag is still honoured below.
                                            break;
                                        default:
                                            var untype = LadUnitType.Parse(GetName(spunit));
                                            // An unrecognised name gives null, and the cell is
                                            // then skipped apart from its vertical link.
                                            if (untype != null)
                                            {
                                                var lu = LadUnit.Create(net, untype);
                                                lu.X = x;
                                                lu.Y = y;
                                                // Only the first min(Vars.Count, lu.Count) operands
                                                // are copied; any extra SSP operands are dropped.
                                                for (int j = 0; j < spunit.Vars.Count(); j++)
                                                {
                                                    if (j >= lu.Count) break;
                                                    lu[j].Text = spunit.Vars[j];
                                                }
                                                // In a CALL, a first operand such as K3 is replaced
                                                // by the LadderName of the program whose ID is 3.
                                                // The lookup is by ID, not by position, and it works
                                                // even when that program's ladder is built later. If
                                                // the text is not K plus an integer, or no program
                                                // has that ID, the text stays unchanged.
                                                if (lu.Type.E == Enum_ILadUnitType.CALL)
                                                {
                                                    int prgidx = 0;
                                                    SSPProgram prg = null;
                                                    if (lu[0].Text.StartsWith("K") && int.TryParse(lu[0].Text.Substring(1), out prgidx))
                                                    {
                                                        if ((prg = report.Programs.FirstOrDefault(_prg => _prg.ID == prgidx)) != null) 
                                                            lu[0].Text = prg.LadderName;
                                                    }
                                                }
                                                net.Set(lu);
                                            }
                                            break;
                                    }

                                    // This runs for every non-null cell, whatever its type. For
                                    // example, a cell at y 2, x 4 gives SetV(3, 2, 3): column x -
                                    // 1, rows y to y + 1.
                                    if (spunit.HasDown) net.SetV(x - 1, y, y + 1);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exce)
            {
                // The message is shown through the main window's dispatcher. Ladders and nets
                // built before the failure remain in the project.
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(exce.Message, Draverio.Common.MessageBoxs.Enum_MessageBoxIcon.Warning);
                });
            }            
        }

        /// <summary>
        /// Get name.
        /// </summary>
        /// <param name="spunit"></param>
        /// <returns></returns>
        protected string GetName(SSPUnit spunit)
        {
            switch (spunit.EleType)
            {
                case Enum_LADGraphElemType.CMP:
                    {
                        string type = string.Empty;
                        // The cast binds before the subtraction, so the subtype is offset by 50
                        // times the element type's numeric value. If EleType is 4, SubType 203
                        // becomes enum value 3.
                        switch ((eCompareType)spunit.SubType - (int)spunit.EleType * 50)
                        {
                            // An unlisted compare width leaves type empty, so the name is LD
                            // followed by the operator alone.
                            case eCompareType.WORD: type = "W"; break;
                            case eCompareType.DOUBLEWORD: type = "D"; break;
                            case eCompareType.FLOAT: type = "F"; break;
                        }
                        // EQUAL and any unlisted operator keep "="; a DOUBLEWORD subtype with MORE
                        // gives "LDD>".
                        string op = "=";
                        switch (spunit.CmpType)
                        {
                            case Enum_CmpOpType.UNEQUAL: op = "<>"; break;
                            case Enum_CmpOpType.MORE: op = ">"; break;
                            case Enum_CmpOpType.LESS: op = "<"; break;
                            case Enum_CmpOpType.EQUALMORE: op = ">="; break;
                            case Enum_CmpOpType.EQUALLESS: op = "<="; break;
                        }
                        return string.Format("LD{0}{1}", type, op);
                    }
                case Enum_LADGraphElemType.CONV:
                    // ToString gives the enum member's name. An undefined value gives its number
                    // as digits, which LadUnitType.Parse then receives.
                    return ((eConvertType)spunit.SubType - (int)spunit.EleType * 50).ToString();
                case Enum_LADGraphElemType.LOGICCALC:
                    return ((eLogicCalcType)spunit.SubType - (int)spunit.EleType * 50).ToString();
                case Enum_LADGraphElemType.MOV:
                    return ((eMovType)spunit.SubType - (int)spunit.EleType * 50).ToString();
                case Enum_LADGraphElemType.FLOATCALC:
                    return ((eFloatCalcType)spunit.SubType - (int)spunit.EleType * 50).ToString();
                case Enum_LADGraphElemType.INTCALC:
                    return ((eIntCalcType)spunit.SubType - (int)spunit.EleType * 50).ToString();
                case Enum_LADGraphElemType.TIMER:
                    return ((eTimerType)spunit.SubType - (int)spunit.EleType * 50).ToString();
                case Enum_LADGraphElemType.COUNTER:
                    return ((eCounterType)spunit.SubType - (int)spunit.EleType * 50).ToString();
                case Enum_LADGraphElemType.BIT:
                    return ((eBitLogicType)spunit.SubType - (int)spunit.EleType * 50).ToString();
                case Enum_LADGraphElemType.BITOUT:
                    return ((eBitLogicOutType)spunit.SubType - (int)spunit.EleType * 50).ToString();
                case Enum_LADGraphElemType.PRGCTRL:
                    return ((ePrgCtrlType)spunit.SubType - (int)spunit.EleType * 50).ToString();
                case Enum_LADGraphElemType.SHIFT:
                    return ((eShiftType)spunit.SubType - (int)spunit.EleType * 50).ToString();
                case Enum_LADGraphElemType.INTERRUPT:
                    return ((eInterruptType)spunit.SubType - (int)spunit.EleType * 50).ToString();
                case Enum_LADGraphElemType.RTC:
                    return ((eRTCType)spunit.SubType - (int)spunit.EleType * 50).ToString();
                case Enum_LADGraphElemType.MODBUS:
                    return ((eModbusType)spunit.SubType - (int)spunit.EleType * 50).ToString();
                case Enum_LADGraphElemType.PID:
                    return ((ePIDType)spunit.SubType - (int)spunit.EleType * 50).ToString();
                case Enum_LADGraphElemType.PLSOUT:
                    {
                        // Several PLSOUT subtypes collapse to one shared instruction name; any
                        // subtype not listed falls back to its own enum name below.
                        ePlsOutType pt = (ePlsOutType)spunit.SubType - (int)spunit.EleType * 50;
                        switch (pt)
                        {
                            case ePlsOutType.PLSFH:
                            case ePlsOutType.PLSFQ:
                                return "PLSF";
                            case ePlsOutType.PWMH:
                            case ePlsOutType.PWMQ:
                                return "PWM";
                            case ePlsOutType.PLSYH:
                            case ePlsOutType.PLSYQ:
                                return "PLSY";
                            case ePlsOutType.PLSRH:
                            case ePlsOutType.PLSRQ:
                            case ePlsOutType.PLSRDH:
                            case ePlsOutType.PLSRDQ:
                                return "PLSR";
                            case ePlsOutType.PLSNXH:
                                return "PLSNEXT";
                            case ePlsOutType.PLSQQ:
                                return "PLSSTOP";
                            case ePlsOutType.DSZRSLU:
                            case ePlsOutType.DSZERS:
                            case ePlsOutType.DSZRNDV:
                                return "ZRN";
                            case ePlsOutType.DSPD:
                                return "SPD";
                            case ePlsOutType.DINCPQ:
                            case ePlsOutType.DINCPH:
                                return "DRVI";
                            case ePlsOutType.DPOINTPQ:
                            case ePlsOutType.DPOINTPH:
                                return "DRVA";
                            case ePlsOutType.DPLSPQ:
                            case ePlsOutType.DPLSPH:
                                return "PLSA";
                            case ePlsOutType.PTOPQ:
                            case ePlsOutType.PTOPH:
                                return "PTO";
                        }
                        return ((ePlsOutType)spunit.SubType - (int)spunit.EleType * 50).ToString();
                    }
                case Enum_LADGraphElemType.HCNT:
                    return ((eHCOUNTType)spunit.SubType - (int)spunit.EleType * 50).ToString();
                case Enum_LADGraphElemType.FUNCASSIST:
                    return ((eAssistType)spunit.SubType - (int)spunit.EleType * 50).ToString();
            }
            // Element types not listed, including HO and LINE, which Translate handles without
            // calling this, give an empty string.
            return string.Empty;
        }
    }
}
