/*
 * Turns logic, STL, ladder and FBD check errors into readable messages, prefixed with a JSON file
 * name, line and column when a position is known. Each Print overload passes its error to the
 * matching Detailly overload and writes the result to the console. Detailly picks an STL unit (or,
 * for value errors, an operand) and may replace the error text with a hint in Chinese for known
 * error kinds. It then hands the text to JSONPositionMasked. That method asks each locator in the
 * current project's JSON_Locator_List in turn and uses the first one that holds a position.
 */
using System;
using Draverio.Common;
using Draverio.Common.LLM.Stls;
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;

namespace Draverio.LLM.Stls
{
    public class LLM_StlChecker : ILLM_StlChecker
    {

        /// <summary>
        /// Print overloads always pass "{0}" as the format and the message as an argument, so
        /// braces inside messages are not read as placeholders.
        /// </summary>
        public void WriteLine(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }


        public void Print(ILogicError error)
        {
            WriteLine("{0}", Detailly(error));
        }

        public void Print(IStlError error, IStlUnit unit)
        {
            WriteLine("{0}", Detailly(error, unit));
        }

        public void Print(ILadError error, ILadUnit unit)
        {
            WriteLine("{0}", Detailly(error, unit));
        }

        public void Print(IFbdError error, IFbdUnit unit)
        {
            WriteLine("{0}", Detailly(error, unit));
        }

        public string Detailly(ILogicError error)
        {
            // When no STL unit is attached directly, the ladder unit's STL unit is tried and then
            // the FBD unit's, so later steps have a unit to locate.
            IStlUnit stlunit = error.StlUnit;
            if (stlunit == null && error.LadUnit != null)
                stlunit = error.LadUnit.StlUnit;
            if (stlunit == null && error.FbdUnit != null)
                stlunit = error.FbdUnit.StlUnit;
            // Stack errors get a hint naming the instruction type: an empty stack asks for an LD
            // before it, an empty MPS stack for an MPS, and a leftover stack for an OUT after it.
            // Without a unit, or for any other kind, the error's own text is used.
            switch (error.E)
            {
                case Enum_ILogicError.StackEmpty:
                    if (stlunit != null)
                        return JSONPositionMasked(stlunit, string.Format("此{0}指令前面应加入LD指令。", stlunit.Type.Name));
                    break;
                case Enum_ILogicError.MStackEmpty:
                    if (stlunit != null)
                        return JSONPositionMasked(stlunit, string.Format("此{0}指令前面应加入MPS指令。", stlunit.Type.Name));
                    break;
                case Enum_ILogicError.StackRemain:
                    if (stlunit != null)
                        return JSONPositionMasked(stlunit, string.Format("此{0}指令后面应加入OUT指令。", stlunit.Type.Name));
                    break;
            }
            // stlunit may still be null here; JSONPositionMasked then returns the text without a
            // position.
            return JSONPositionMasked(stlunit, error.ToString());
        }

        public string Detailly(IStlError error, IStlUnit unit)
        {
            switch (error.E)
            {
                case Enum_IStlError.StackEmpty:
                    if (unit != null)
                        return JSONPositionMasked(unit, string.Format("此{0}指令前面应至少加入LD指令。", unit.Type.Name));
                    break;
                case Enum_IStlError.MStackEmpty:
                    if (unit != null)
                        return JSONPositionMasked(unit, string.Format("此{0}指令前面应至少加入MPS指令。", unit.Type.Name));
                    break;
            }
            return JSONPositionMasked(unit, error.ToString());
        }

        public string Detailly(ILadError error, ILadUnit unit)
        {
            // Without an STL unit there is nothing to locate, so the plain error text comes back
            // with no file prefix.
            IStlUnit stlunit = unit.StlUnit;
            if (stlunit == null)
                return error.ToString();
            switch (error.E)
            {
                case Enum_ILadError.ValueError:
                    return Detailly_ValueError(error, stlunit);
                case Enum_ILadError.Unsupported_Order:
                    // The position and name are taken from the first operand, stlunit[0]. An empty
                    // or missing first operand falls back to the unit's position and the plain
                    // error text.
                    if (stlunit.Count > 0 && stlunit[0] != null && !string.IsNullOrEmpty(stlunit[0].Text))
                        return JSONPositionMasked(stlunit[0], string.Format("指令{0}在此型号PLC上不支持。", stlunit[0].Text));
                    break;
            }
            return JSONPositionMasked(stlunit, error.ToString());
        }
        /// <summary>
        /// Reports the first operand of the unit that carries its own error, using that operand's
        /// message and position. If none has one, the unit-level error text and position are used.
        /// </summary>
        private string Detailly_ValueError(ILadError error, IStlUnit unit)
        {
            for (int i = 0; i < unit.Count; ++i)
            {
                ILadVal ladval = unit[i];
                if (ladval != null && ladval.Error != null)
                    return JSONPositionMasked(ladval, ladval.Error.ToString());
            }
            return JSONPositionMasked(unit, error.ToString());
        }

        public string Detailly(IFbdError error, IFbdUnit unit)
        {
            // FBD errors get no hints; only the position prefix is added when the FBD unit maps to
            // an STL unit.
            IStlUnit stlunit = unit.StlUnit;
            if (stlunit == null)
                return error.ToString();
            return JSONPositionMasked(stlunit, error.ToString());
        }

        private string JSONPositionMasked(IStlUnit unit, string message)
        {
            IProject pro = App.MC.Pro;
            if (pro == null)
                return message;
            if (unit == null)
                return message;
            foreach (ILLM_StlLocateJSON item in pro.JSON_Locator_List)
            {
                if (item.GetPosition(unit, out int line, out int column))
                    return string.Format("{0}:{1}:{2}:{3}", System.IO.Path.GetFileName(item.JsonFileName), line, column, message);
            }
            return message;
        }
        /// <summary>
        /// For each locator in order, this tries the operand itself, then earlier operands of the
        /// same unit from ID-1 down to 0, then the unit's STL unit; the first hit wins. A blank
        /// operand text also rewrites the message into a missing-argument note, and the rewritten
        /// message carries over to later locators.
        /// </summary>
        private string JSONPositionMasked(ILadVal ladval, string message)
        {
            IProject pro = App.MC.Pro;
            if (pro == null)
                return message;
            if (ladval == null)
                return message;
            foreach (ILLM_StlLocateJSON item in pro.JSON_Locator_List)
            {
                if (item.GetPosition(ladval, out int line, out int column))
                    return string.Format("{0}:{1}:{2}:{3}", System.IO.Path.GetFileName(item.JsonFileName), line, column, message);
                bool found = false;
                // For OUT, SET and RST, only operand ID 1 gets the hint that K1 changes a single
                // coil. Their other blank operands keep the incoming message, because found is
                // already set. Other instructions get the plain missing-argument message.
                if (ladval.Parent != null && string.IsNullOrWhiteSpace(ladval.Text))
                {
                    if (ladval.Parent.Type.E == Enum_ILadUnitType.OUT || ladval.Parent.Type.E == Enum_ILadUnitType.SET || ladval.Parent.Type.E == Enum_ILadUnitType.RST)
                    {
                        if (ladval.ID == 1)
                            message = string.Format("指令 `{0}` 的参数 `{1}` 丢失（可填写 `K1` 表示仅更改单个线圈）。", ladval.Parent.Type.Name, ladval.Type.FullName);
                        found = true;
                    }
                    if (!found)
                    {
                        message = string.Format("指令 `{0}` 的参数 `{1}` 丢失。", ladval.Parent.Type.Name, ladval.Type.FullName);
                        found = true;
                    }
                }
                if (ladval.Parent != null)
                {
                    // An operand with no recorded position borrows the nearest earlier one. For
                    // example, SET M0 with a blank operand 1 is reported at the position of M0 (ID
                    // 0).
                    for (int i = ladval.ID - 1; i >= 0; --i)
                    {
                        ILadVal vval = ladval.Parent[i];
                        if (vval == null)
                            continue;
                        if (item.GetPosition(vval, out line, out column))
                            return string.Format("{0}:{1}:{2}:{3}", System.IO.Path.GetFileName(item.JsonFileName), line, column, message);
                    }
                }
                if (ladval.Parent?.StlUnit != null && item.GetPosition(ladval.Parent.StlUnit, out line, out column))
                    return string.Format("{0}:{1}:{2}:{3}", System.IO.Path.GetFileName(item.JsonFileName), line, column, message);
            }
            return message;
        }
    }
}
