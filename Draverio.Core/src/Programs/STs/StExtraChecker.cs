/*
 * Checks structured-text objects for a ladder-based program and binds names and calls to things
 * the ladder side can use. SyntaxCheck is called once per object. A name gets a DataContext and an
 * StType from a method, function, variable or device-address lookup. A call becomes a type
 * conversion, an inline method or a ladder unit whose EN and arguments go through CheckAsEn and
 * CheckAsArgument. A declaration goes through CheckDataTypeSupport. GrammerCheck adds rules that
 * depend on context: address and type rules for variable groups when the core is ISTB, and
 * string-constant arguments of certain calls that must name an existing project item.
 * Device-address values share virtual ladder networks held in a static per-ladder cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Modbuses;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.PlsBlocks;
using Draverio.Core.Programs.Values;
using Draverio.Core.STs.Variables;
using static Draverio.Common.App;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Core.STs.Classes;

namespace Draverio.Core.Programs.STs
{
    /// <summary>
    /// 结构化文本检查信息
    /// </summary>
    public class StExtraChecker : IStExtraChecker
    {
        /// <summary>
        /// 创建结构化文本检查信息
        /// </summary>
        /// <param name="_parent">结构化文本块</param>
        /// <param name="_core">外部核心</param>
        public StExtraChecker(St _parent, IStCore _core)
        {
            // Either reference may be null. The methods below reach parent only through
            // null-conditional access, and they mostly type-test core (ISTB,
            // IStCoreWithBlockVariables) to switch behaviour.
            this.parent = _parent;
            this.core = _core;
        }
        /// <summary>
        /// The structured-text block being checked. It supplies the function name, block variables
        /// and the ladder used for address lookups and virtual networks.
        /// </summary>
        private St parent = null;
        /// <summary>
        /// The external core. Its runtime type decides whether ISTB address rules apply and whether
        /// extra block variables are searched.
        /// </summary>
        private IStCore core = null;
        /// <summary>
        /// 结构化文本块
        /// </summary>
        public St Parent
        {
            get
            {
                return this.parent;
            }
        }
        /// <summary>
        /// 外部核心
        /// </summary>
        public IStCore Core
        {
            get
            {
                return this.core;
            }
        }
        /// <summary>
        /// 语法检查
        /// </summary>
        /// <param name="errors">错误列表</param>
        /// <param name="obj">结构化文本基础对象</param>
        /// <param name="tools">结构化文本准备工具</param>
        public void SyntaxCheck(IList<IStError> errors, IStObject obj, IStTools tools)
        {
            // A name is bound in place. DataContext and Type are set on the name object, and any
            // failure is appended to errors instead of being thrown.
            if (obj is IStName)
            {
                // This value system is reached through the parent's ladder. It resolves register
                // bases, offsets and data types for both the aimed-address path and the
                // device-address fallback below.
                IValSystem vs = this.parent?.Lad?.Parent?.VS;
                IStName name = (IStName)obj;
                string nametext = name.Text;
                // Variable is cleared first so a name that is checked again does not keep a
                // binding from an earlier pass. It is set again at the end of the variable search.
                name.Variable = null;
                
                // Names are resolved in this order: method return name, function name, method
                // variables, class fields, the core's block variables, the parent program's block
                // variables, and finally device addresses. The first hit wins.
                IStMethod method = StMethod.CurrentMethod;
                // Both come from static properties. The outcome therefore depends on which method
                // and class were made current before this check runs.
                IStClass cls = StClass.CurrentClass;

                // Matching ignores case using the current culture. A method without a return type
                // never binds its own name here. For example, inside a method GetSpeed returning
                // INT, the text getspeed binds to the method with type INT.
                if (method != null && method.Name != null && method.ReturnType != null && !string.IsNullOrEmpty(method.Name.Text) && method.Name.Text.Equals(nametext, StringComparison.CurrentCultureIgnoreCase))
                {
                    name.DataContext = method;
                    name.Type = CreateStType(method, tools);
                    return;
                }

                // Inside a function program, the function's own name stands for its return value.
                // Its type comes from the block's ReturnType.
                if (this.parent != null && this.parent.ProgramType == Common.Programs.STs.Enum_StProgramType.function && !string.IsNullOrEmpty(this.parent.FunctionName) && this.parent.FunctionName.Equals(nametext, StringComparison.CurrentCultureIgnoreCase))
                {
                    name.DataContext = this.parent;
                    name.Type = CreateStType(this.parent, tools);
                    return;
                }

                IStBlockVariable blockvar = null;

                //- 查找若为方法的话的变量
                if (method != null)
                {
                    // Locals, inputs and outputs are searched in that order, and the first match
                    // wins. Declarations with an empty or missing name are skipped, so they never
                    // match.
                    IStVariable blockvarlocal = method.Vars.Concat(method.VarIns).Concat(method.VarOuts).FirstOrDefault(_var =>
                    {
                        if (string.IsNullOrEmpty(_var.Name?.Text))
                        {
                            return false;
                        }
                        return _var.Name.Text.Equals(nametext, StringComparison.CurrentCultureIgnoreCase);
                    });
                    if (blockvarlocal != null)
                    {
                        // Method variables and class fields are wrapped in StBlockVariable so the
                        // code after the search treats every source the same way.
                        blockvar = new StBlockVariable(blockvarlocal);
                    }
                }

                //- 查找若属于类的话的变量
                if (cls != null && blockvar == null)
                {
                    // This runs only when no method variable matched, so a method variable hides
                    // a class field with the same name.
                    IStVariable blockvarlocal = cls.Fields.FirstOrDefault(_var =>
                    {
                        if (string.IsNullOrEmpty(_var.Name?.Text))
                        {
                            return false;
                        }
                        return _var.Name.Text.Equals(nametext, StringComparison.CurrentCultureIgnoreCase);
                    });
                    if (blockvarlocal != null)
                    {
                        blockvar = new StBlockVariable(blockvarlocal);
                    }
                }

                //- 查找若存在块的话的变量
                if (blockvar == null)
                {
                    // Only cores that expose block variables take part in this step. Other cores
                    // skip straight to the parent program's variables.
                    if (this.core is IStCoreWithBlockVariables)
                    {
                        blockvar = ((IStCoreWithBlockVariables)this.core).BlockVariables.FirstOrDefault(_bv =>
                        {
                            return string.IsNullOrEmpty(_bv.Name) ? false : _bv.Name.Equals(nametext, StringComparison.CurrentCultureIgnoreCase);
                        });
                    }
                }

                //- 查找若父程序中的话的变量
                if (blockvar == null)
                {
                    if (this.parent != null)
                    {
                        // Entries with empty names are skipped. The comparison ignores case using
                        // the current culture, as in the earlier steps.
                        blockvar = this.parent.BlockVariables.FirstOrDefault(_bv =>
                        {
                            return string.IsNullOrEmpty(_bv.Name) ? false : _bv.Name.Equals(nametext, StringComparison.CurrentCultureIgnoreCase);
                        });
                    }
                }

                // This is written even when it is null. That records that the name is not a
                // declared variable before the address fallback is tried.
                name.Variable = blockvar;

                if (blockvar != null)
                {
                    // For an ISTB core, a variable declared with an address is bound to the device
                    // register it aims at, not to the variable object. Variables without an
                    // address fall through to the plain binding below.
                    if (this.core is ISTB)
                    {
                        if (blockvar.Core?.Address != null)
                        {
                            IStAddress address = blockvar.Core.Address;
                            // The base part of the address must be known to the value system.
                            // Otherwise the name gets STB_AimedAddressInvalid and checking stops.
                            IValBaseType bt = vs.GetBase(address.Base);
                            if (bt == null)
                            {
                                errors.Add(tools.ErrorBuilder.CreateError(obj, Enum_StError.STB_AimedAddressInvalid, Common.Properties.Resources.Message_STB_AimedAddressInvalid));
                                return;
                            }
                            // The offset must also resolve to value info within that base.
                            // Otherwise the same invalid-address error is reported.
                            IValInfo vabi = vs.GetInfo(bt, address.Offset);
                            if (vabi == null)
                            {
                                errors.Add(tools.ErrorBuilder.CreateError(obj, Enum_StError.STB_AimedAddressInvalid, Common.Properties.Resources.Message_STB_AimedAddressInvalid));
                                return;
                            }
                            IStDataType st2dt = blockvar.Core?.DataType;
                            // For an array the register's data type is the element type. So an
                            // array of INT maps each register as INT.
                            if (st2dt is IStDataTypeArray)
                            {
                                st2dt = ((IStDataTypeArray)st2dt).Of;
                            }
                            // The structured-text type must have a value-system counterpart. If it
                            // has none, the name gets STB_DataTypeUnsupported.
                            IValDataType vabdt = vs.GetDataType(st2dt);
                            if (vabdt == null)
                            {
                                errors.Add(tools.ErrorBuilder.CreateError(obj, Enum_StError.STB_DataTypeUnsupported, Common.Properties.Resources.Message_STB_DataTypeUnsupported));
                                return;
                            }
                            // The register text is the base followed by the offset, so base D with
                            // offset 100 gives D100. The explicit element data type overrides the
                            // info's own user data type.
                            ILadVal ladval = this.CreateLadVal(vabi, address.Base + address.Offset.ToString(), vabdt);
                            // The parameter marks the ladder value as a variable of the resolved
                            // data type. The ladder side relies on this when it reads NewCPara.
                            LadUnitCPara para = new LadUnitCPara(Enum_ILadUnitCPara.Variable);
                            para.DataType = vabdt;
                            ladval.NewCPara = para;
                            name.DataContext = ladval;
                            // The name's structured-text type is the full declared type, which
                            // stays an array for array variables. The ladder value carries only
                            // the element type.
                            name.Type = this.CreateStType(blockvar, tools);
                            return;
                        }
                    }

                    // Variables found without an ISTB address are bound directly. The name's type
                    // is the declared type, or null if none is declared.
                    name.DataContext = blockvar;
                    name.Type = this.CreateStType(blockvar, tools);
                    return;
                }

                // The value system's current ladder is swapped for this block's ladder during the
                // lookup and restored in finally. Address analysis therefore runs in this block's
                // context, and other users of the value system see it unchanged afterwards.
                ILad parent = vs.Lad;
                vs.Lad = this.parent?.Lad;
                try
                {
                    // A name that is itself a register base, such as X, is treated as that base's
                    // first register. X becomes X0 before analysis.
                    if (vs.GetBase(nametext) != null)
                    {
                        nametext = nametext + "0";
                    }
                    // GetAna parses the text as a device address. A reported error becomes an
                    // InvalidVariable error that carries the name, with no suggested data type.
                    IValAna vaa = vs.GetAna(nametext);
                    if (vaa.Error != null)
                    {
                        StVariableError error = new StVariableError(tools.ErrorBuilder.CreateError(obj, Enum_StError.InvalidVariable, vaa.Error.Message));
                        error.VariableName = nametext;
                        error.DataType = null;
                        errors.Add(error);
                        return;
                    }
                    IValInfo valinfo = vs.GetInfo(nametext);
                    if (valinfo == null)
                    {
                        StVariableError error = new StVariableError(tools.ErrorBuilder.CreateError(obj, Enum_StError.InvalidVariable, vaa.Error.Message));
                        error.VariableName = nametext;
                        error.DataType = null;
                        errors.Add(error);
                        return;
                    }
                    // With no explicit data type, CreateLadVal falls back to the info's
                    // DataTypeFromUser.
                    ILadVal ladval = this.CreateLadVal(valinfo, nametext);
                    // The data type of the store that was actually fetched takes precedence. The
                    // user type is used only when there is no store.
                    IValDataType vadt = ladval.Store?.Dat ?? valinfo.DataTypeFromUser;
                    LadUnitCPara para = new LadUnitCPara(Enum_ILadUnitCPara.Variable);
                    para.DataType = vadt;
                    ladval.NewCPara = para;
                    name.DataContext = ladval;
                    name.Type = this.CreateStType(vadt, tools);
                }
                catch (Exception err)
                {
                    // Any exception from the address lookup is turned into an InvalidVariable
                    // error with the exception's message. The finally block still restores the
                    // ladder.
                    StVariableError error = new StVariableError(tools.ErrorBuilder.CreateError(obj, Enum_StError.InvalidVariable, err.Message));
                    error.VariableName = nametext;
                    error.DataType = null;
                    errors.Add(error);
                    return;
                }
                finally
                {
                    vs.Lad = parent;
                }
            }
            if (obj is IStExpr)
            {
                IStExpr expr = (IStExpr)obj;
                // Only call expressions are checked here. Other operators pass without errors from
                // this method.
                if (expr.Oper?.E == Enum_StOper.Call)
                {
                    // Element 0 of a call is the callee. A callee that is not a plain name is
                    // rejected as an invalid call format.
                    if (!(expr[0] is IStName))
                    {
                        errors.Add(tools.ErrorBuilder.CreateError(expr, Enum_StError.UnsupportedCall, Common.Properties.Resources.Message_InvalidCallFormat));
                        return;
                    }
                    IStName namecallblock = (IStName)expr[0];
                    IStDataType datatypeconv = null;
                    IStDataType datatypefrom = null;
                    // IsConverter recognises a type-conversion call and reports two types. The
                    // call's result takes datatypefrom, and its single argument must have the type
                    // datatypeconv.
                    if (expr.IsConverter(out datatypeconv, out datatypefrom))
                    {
                        expr.DataContext = new StDataTypeConvert(datatypeconv as StDataType, datatypefrom as StDataType);
                        expr.Type = this.CreateStType(datatypefrom, tools);
                        // The count includes the callee at index 0. Exactly two elements therefore
                        // means exactly one argument.
                        if (expr.Count < 2)
                        {
                            errors.Add(tools.ErrorBuilder.CreateError(expr, Enum_StError.LessArguments, Common.Properties.Resources.Message_LessArguments));
                            return;
                        }
                        else if (expr.Count > 2)
                        {
                            errors.Add(tools.ErrorBuilder.CreateError(expr, Enum_StError.MoreArguments, Common.Properties.Resources.Message_MoreArguments));
                            return;
                        }
                        else
                        {
                            IStExpr v1 = expr[1];
                            if (v1 == null)
                            {
                                errors.Add(tools.ErrorBuilder.CreateError(expr, Enum_StError.LessArguments, Common.Properties.Resources.Message_LessArguments));
                                return;
                            }
                            else
                            {
                                this.CheckAsDataType(errors, v1, tools, datatypeconv);
                                return;
                            }
                        }
                    }
                    else
                    {
                        IStInlineMethod inlinemethod = null;
                        // An inline method takes over checking of the whole call expression, so
                        // nothing below runs for it.
                        if (expr.IsInlineMethod(out inlinemethod))
                        {
                            expr.DataContext = inlinemethod;
                            inlinemethod.SyntaxCheck(errors, expr, tools);
                            return;
                        }
                        else
                        {
                            // The callee text is upper-cased and parsed as a ladder unit type.
                            // GetReal may replace the parsed type based on the expression, and
                            // CreateLadUnit applies it again.
                            ILadUnitType unittypeh = LadUnitType.ParseSt(namecallblock.Text.ToUpper());
                            unittypeh = expr.GetReal(unittypeh);
                            // A null type, or one that cannot be used in structured text, is
                            // reported as an unsupported call that names the callee.
                            if (unittypeh != null && unittypeh.CanUseInST())
                            {
                                ILadUnit ladunit = this.CreateLadUnit(unittypeh, expr);
                                expr.DataContext = ladunit;
                                // A ladder-unit call always yields BOOL, whatever its parameters
                                // are.
                                expr.Type = this.CreateStType(ValDataType.Get(Enum_IValDataType.BOOL), tools);
                                // The expected count is callee, EN and one element per unit
                                // parameter. A unit with 3 parameters needs exactly 5 elements.
                                if (expr.Count < unittypeh.Count + 2)
                                {
                                    errors.Add(tools.ErrorBuilder.CreateError(expr, Enum_StError.LessArguments, Common.Properties.Resources.Message_LessArguments));
                                    return;
                                }
                                else if (expr.Count > unittypeh.Count + 2)
                                {
                                    errors.Add(tools.ErrorBuilder.CreateError(expr, Enum_StError.MoreArguments, Common.Properties.Resources.Message_MoreArguments));
                                    return;
                                }
                                else
                                {
                                    // EN sits at index 1, and parameter i is checked against
                                    // element i + 2. The return values are ignored, because each
                                    // check adds its own error.
                                    this.CheckAsEn(errors, expr[1], tools);
                                    for (int i = 0; i < unittypeh.Count; i++)
                                    {
                                        this.CheckAsArgument(errors, expr[i + 2], tools, unittypeh[i], unittypeh);
                                    }
                                    return;
                                }
                            }
                            else
                            {
                                errors.Add(tools.ErrorBuilder.CreateError(namecallblock, Enum_StError.UnsupportedCall, string.Format(Common.Properties.Resources.Format_InvalidCallName_0Name, namecallblock.Text)));
                            }
                        }
                    }
                }
            }
            // A declaration without a data type is an error. Otherwise its type, including an
            // array's element type, must be one the checker supports.
            if (obj is IStVariableDeclear)
            {
                IStVariableDeclear declear = (IStVariableDeclear)obj;
                if (declear.DataType == null)
                {
                    errors.Add(tools.ErrorBuilder.CreateError(declear, Enum_StError.MissDataType, Common.Properties.Resources.Message_MissDataType));
                    return;
                }
                this.CheckDataTypeSupport(errors, declear.DataType, tools);
            }
        }
        /// <summary>
        /// 前置语法检查
        /// </summary>
        /// <param name="errors">错误列表</param>
        /// <param name="obj">结构化文本基础对象</param>
        /// <param name="tools">结构化文本准备工具</param>
        /// <param name="previous">前一个同级结构化文本基础对象</param>
        public void SyntaxCheckRelatePrevious(IList<IStError> errors, IStObject obj, IStTools tools, IStObject previous)
        {

        }
        /// <summary>
        /// 结构化文本语法格式检查
        /// </summary>
        /// <param name="errors">错误列表</param>
        /// <param name="obj">结构化文本基础对象</param>
        /// <param name="ancestors">父代</param>
        /// <param name="tools">结构化文本准备工具</param>
        public void GrammerCheck(IList<IStError> errors, IStObject obj, IList<IStObject> ancestors, IStTools tools)
        {
            // The address and register-type rules for variable groups apply only when the core is
            // ISTB.
            if (this.core is ISTB)
            {
                if (obj is IStVariableGroup)
                {
                    IStVariableGroup vars = (IStVariableGroup)obj;
                    // For Local groups, every variable must aim at an address. Each variable stops
                    // at its first error, so it gets at most one error here. The register base is
                    // looked up in the application's current project, not through the parent's
                    // ladder.
                    if (vars.MainAttribute == Enum_CsVar.Local)
                    {
                        for (int i = 0; i < vars.Count; i++)
                        {
                            IStVariableDeclear var = vars[i];
                            if (var.Address == null)
                            {
                                errors.Add(tools.ErrorBuilder.CreateError(var, Enum_StError.STB_MustAimAnAddress, Common.Properties.Resources.Message_STB_MustAimAnAddress));
                                continue;
                            }
                            IValBaseType baseinfo = Common.App.MC.Pro.VS.GetBase(var.Address.Base);
                            if (baseinfo == null)
                            {
                                errors.Add(tools.ErrorBuilder.CreateError(var.Address, Enum_StError.STB_AimedAddressInvalid, Common.Properties.Resources.Message_STB_AimedAddressInvalid));
                                continue;
                            }
                            // An offset is accepted if the base contains it by either Contain or
                            // ContainEx.
                            if (!baseinfo.Contain(var.Address.Offset) && !baseinfo.ContainEx(var.Address.Offset))
                            {
                                errors.Add(tools.ErrorBuilder.CreateError(var.Address, Enum_StError.STB_AimedAddressOutOfRange, Common.Properties.Resources.Message_STB_AimedAddressOutOfRange));
                                continue;
                            }
                            // Registers whose default type is BOOL are bit registers and accept
                            // only boolean variables or boolean arrays. A missing data type counts
                            // as not boolean because of the ?? true.
                            if (baseinfo.DefaultDataType?.E == Enum_IValDataType.BOOL)
                            {
                                if (!var.DataType?.IsBoolean() ?? true)
                                {
                                    if (var.DataType is IStDataTypeArray)
                                    {
                                        if (!((IStDataTypeArray)var.DataType).Of?.IsBoolean() ?? true)
                                        {
                                            // The error is placed on the data type, or on the
                                            // address when no data type was declared.
                                            errors.Add(tools.ErrorBuilder.CreateError(var.DataType ?? (IStObject)(var.Address), Enum_StError.UnsupportedDataType, Common.Properties.Resources.Message_STB_DataTypeUnsupportedInBitRegister));
                                        }
                                    }
                                    else
                                    {
                                        errors.Add(tools.ErrorBuilder.CreateError(var.DataType ?? (IStObject)(var.Address), Enum_StError.UnsupportedDataType, Common.Properties.Resources.Message_STB_DataTypeUnsupportedInBitRegister));
                                    }
                                }
                            } //- 寄存器类型是比特寄存器
                            else
                            {
                                // Word registers accept integer or real types, or arrays of them.
                                // As with bit registers, a missing type or element type is
                                // rejected.
                                if (!var.DataType?.IsInteger() ?? true)
                                {
                                    if (!var.DataType?.IsReal() ?? true)
                                    {
                                        if (var.DataType is IStDataTypeArray)
                                        {
                                            IStDataTypeArray v = (IStDataTypeArray)var.DataType;
                                            if (!v.Of?.IsInteger() ?? true)
                                            {
                                                if (!v.Of?.IsReal() ?? true)
                                                {
                                                    errors.Add(tools.ErrorBuilder.CreateError(var.DataType ?? (IStObject)(var.Address), Enum_StError.UnsupportedDataType, Common.Properties.Resources.Message_STB_DataTypeUnsupportedInWordRegister));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            errors.Add(tools.ErrorBuilder.CreateError(var.DataType ?? (IStObject)(var.Address), Enum_StError.UnsupportedDataType, Common.Properties.Resources.Message_STB_DataTypeUnsupportedInWordRegister));
                                        }
                                    }
                                }
                            } //- 寄存器类型是字寄存器

                        } //- 遍历每一个变量
                    }
                    else if (vars.MainAttribute == Enum_CsVar.Local)
                    {
                        if (Common.App.MC.Pro?.Device?.Cpu?.Tranditional == false && Common.App.MC.Pro?.Device?.IsHPM == false)
                        {
                            errors.Add(tools.ErrorBuilder.CreateError(vars, Enum_StError.STB_LocalVariableUnsupported, Common.Properties.Resources.Message_STB_LocalVariableUnsupported));
                        }
                        else
                        {
                            for (int i = 0; i < vars.Count; i++)
                            {
                                IStVariableDeclear var = vars[i];
                                if (var.Address != null)
                                {
                                    errors.Add(tools.ErrorBuilder.CreateError(var.Address, Enum_StError.STB_CannotAimAnAddress, Common.Properties.Resources.Message_STB_CannotAimAnAddress));
                                }
                            }
                        }
                    }
                    else
                    {
                        // For an ISTB core, every group whose MainAttribute is not Local is
                        // reported as unsupported.
                        errors.Add(tools.ErrorBuilder.CreateError(vars, Enum_StError.STB_VariableGroupUnsupported, Common.Properties.Resources.Message_STB_VariableGroupUnsupported));
                    }
                }
            } //- 当前使用者是ISTB
            // Only the immediate parent matters. The object is checked as an argument of the call
            // expression that directly contains it.
            if (ancestors.Count > 0 && ancestors.LastOrDefault() is IStExpr)
            {
                IStExpr expr = (IStExpr)(ancestors.LastOrDefault());
                if (expr.Oper?.E == Enum_StOper.Call && expr.Count > 0 && expr[0] is IStName)
                {
                    IStName name = (expr[0] as IStName);
                    bool isspecial = false;
                    // The name argument sits at index 2 for CALL, CALLM, ATCH, SDO_MODBUS and
                    // BLOCK, and at index 3 for MBUS. Only the object at exactly that position is
                    // marked special.
                    switch (name.Text?.Trim()?.ToUpper())
                    {
                        case "CALL":
                        case "CALLM":
                        case "ATCH":
                        case "SDO_MODBUS":
                        case "BLOCK":
                            if (obj == expr[2]) isspecial = true;
                            break;
                        case "MBUS":
                            if (obj == expr[3]) isspecial = true;
                            break;
                    }
                    if (isspecial)
                    {
                        // A special argument must be a constant whose type is a string. A variable
                        // or a numeric constant gets ST_MustBeConstString and no lookup.
                        if (!(obj is IStConst))
                        {
                            errors.Add(tools.ErrorBuilder.CreateError(obj, Enum_StError.ST_MustBeConstString, Common.Properties.Resources.Message_ST_MustBeConstString));
                            return;
                        }
                        else if (((IStConst)obj).Type?.DataType?.IsString() != true)
                        {
                            errors.Add(tools.ErrorBuilder.CreateError(obj, Enum_StError.ST_MustBeConstString, Common.Properties.Resources.Message_ST_MustBeConstString));
                            return;
                        }
                    }
                    // The project lookups below compare names with ==, which is ordinal and
                    // case-sensitive. A missing collection counts as not found, so it also
                    // produces an error.
                    if (isspecial)
                    {
                        IStConst cst = (IStConst)obj;
                        string name1 = cst.GetString();
                        switch (name.Text?.Trim()?.ToUpper())
                        {
                            case "CALL":
                            case "ATCH":
                                // CALL and ATCH both need a ladder program with exactly this name
                                // in the current project.
                                if (!(Common.App.MC.Pro?.Lads?.Any(_lad => _lad.Name == name1) == true))
                                {
                                    errors.Add(tools.ErrorBuilder.CreateError(obj, Enum_StError.ST_SubRoutineNotExists, Common.Properties.Resources.Message_ST_SubRoutineNotExists));
                                }
                                break;
                            case "MBUS":
                                // MBUS needs a Modbus entry with this name in the current project.
                                if ((new QListFace<IModbus>(Common.App.MC.Pro?.Modbus))?.Any(_mbs => _mbs.Name == name1) != true)
                                {
                                    errors.Add(tools.ErrorBuilder.CreateError(obj, Enum_StError.ST_ModbusNotExists, Common.Properties.Resources.Message_ST_ModbusNotExists));
                                }
                                break;
                            case "SDO_MODBUS":
                                // SDO_MODBUS needs an SDO Modbus entry with this name in the
                                // current project.
                                if ((new QListFace<ISDOModbus>(Common.App.MC.Pro?.SDOModbus))?.Any(_mbs => _mbs.Name == name1) != true)
                                {
                                    errors.Add(tools.ErrorBuilder.CreateError(obj, Enum_StError.ST_SDOModbusNotExists, Common.Properties.Resources.Message_ST_SDOModbusNotExists));
                                }
                                break;
                            case "BLOCK":
                                // BLOCK needs a block in the project's Pbks with this name.
                                if (Common.App.MC.Pro?.Pbks?.Any(_pbk => _pbk.Name == name1) != true)
                                {
                                    errors.Add(tools.ErrorBuilder.CreateError(obj, Enum_StError.ST_DxfBlockNotExists, Common.Properties.Resources.Message_ST_DxfBlockNotExists));
                                }
                                break;
                            case "CALLM":
                                // CALLM needs a function block with this name in the project's
                                // Funcs.
                                if (!(Common.App.MC.Pro?.Funcs?.Any(_func => _func.Name == name1) == true))
                                {
                                    errors.Add(tools.ErrorBuilder.CreateError(obj, Enum_StError.ST_FuncBlockNotExists, Common.Properties.Resources.Message_ST_FuncBlockNotExists));
                                }
                                break;
                        }
                    }
                }
            } //- 当前对象的父代里存在表达式
        }

        /// <summary>
        /// 根据变量信息创建【常规】梯形图值
        /// </summary>
        /// <param name="vi">值的信息</param>
        /// <param name="text">文本语句</param>
        /// <param name="datatype">值的数据类型</param>
        /// <returns>梯形图值</returns>
        protected ILadVal CreateLadVal(IValInfo vi, string text, IValDataType datatype = null)
        {
            // With no explicit type, the value takes the user-chosen data type from the value
            // info.
            if (datatype == null)
            {
                datatype = vi.DataTypeFromUser;
            }

            // Each ladder gets one virtual network, created on first use and cached in the static
            // map. Each call then adds a new virtual unit to that network. Without a parent ladder
            // both stay null, and the value is built with no unit.
            ILad lad = this.parent?.Lad;
            ILadNet net = null;
            if (lad != null && !VirtualNetworks.TryGetValue(lad, out net))
            {
                net = lad.CreateVirtual();
                VirtualNetworks[lad] = net;
            }
            ILadUnit unit = net?.CreateVirtual();

            // The value type is a position value tagged ST_VAR. Dat is null if the data type is
            // not a ValDataType, because of the as cast.
            LadValType ladvaltype = new LadValType(Enum_ILadValType.POS, "ST_VAR");
            ladvaltype.Dat = datatype as ValDataType;
            
            LadVal ladval = new LadVal(unit as LadUnit, 0);
            // The store is fetched from the application-level value system by address text and
            // data type, not from the parent's value system.
            IValStore vstore = Common.App.VS.GetStore(text, ladvaltype.Dat);
            ladval.Type = ladvaltype;
            ladval.Store = vstore;
            return ladval;
        }

        /// <summary>
        /// 根据数据类型创建数据类型
        /// </summary>
        /// <param name="datatype">数据类型</param>
        /// <param name="tools">结构化文本准备工具</param>
        /// <returns>数据类型</returns>
        protected IStType CreateStType(IValDataType datatype, IStTools tools)
        {
            // Ladder data types are mapped to structured-text names: WORD to INT, UWORD to UINT,
            // DWORD to DINT, UDWORD to UDINT and FLOAT to REAL. Any other type keeps its enum
            // name, and null becomes BOOL. A BOOL input gives BOOL; a FLOAT input gives REAL.
            string datatypetext = "BOOL";
            IStDataType stdt;
            switch (datatype?.E)
            {
                case Enum_IValDataType.WORD:
                    datatypetext = @"INT";
                    break;
                case Enum_IValDataType.UWORD:
                    datatypetext = @"UINT";
                    break;
                case Enum_IValDataType.DWORD:
                    datatypetext = @"DINT";
                    break;
                case Enum_IValDataType.UDWORD:
                    datatypetext = @"UDINT";
                    break;
                case Enum_IValDataType.FLOAT:
                    datatypetext = @"REAL";
                    break;
                default:
                    datatypetext = datatype == null ? Enum_IValDataType.BOOL.ToString() : datatype.E.ToString();
                    break;
            }
            stdt = tools.TypeBuilder.CreateDataType(datatypetext);
            return tools.TypeBuilder.CreateType(Enum_StType.Value, stdt);
        }

        /// <summary>
        /// 根据数据类型创建数据类型
        /// </summary>
        /// <param name="st">数据类型</param>
        /// <param name="tools">结构化文本准备工具</param>
        /// <returns>数据类型</returns>
        protected IStType CreateStType(ISt st, IStTools tools)
        {
            // A block without a return type yields null, so the caller leaves the name untyped.
            IStDataType datatype = st.ReturnType;
            if (datatype == null)
            {
                return null;
            }
            else
            {
                return tools.TypeBuilder.CreateType(Enum_StType.Value, datatype);
            }
        }

        /// <summary>
        /// 根据数据类型创建数据类型
        /// </summary>
        /// <param name="method">数据类型</param>
        /// <param name="tools">结构化文本准备工具</param>
        /// <returns>数据类型</returns>
        protected IStType CreateStType(IStMethod method, IStTools tools)
        {
            // As above, a method without a return type gives a null type.
            IStDataType datatype = method.ReturnType;
            if (datatype == null)
            {
                return null;
            }
            else
            {
                return tools.TypeBuilder.CreateType(Enum_StType.Value, datatype);
            }
        }

        /// <summary>
        /// 根据块变量创建数据类型
        /// </summary>
        /// <param name="blockvar">块变量</param>
        /// <param name="tools">结构化文本准备工具</param>
        /// <returns>数据类型</returns>
        protected IStType CreateStType(IStBlockVariable blockvar, IStTools tools)
        {
            // A missing variable, core or declared type gives null, so names of untyped variables
            // stay untyped.
            IStDataType datatype = blockvar?.Core?.DataType;
            if (datatype == null)
            {
                return null;
            }
            else
            {
                return tools.TypeBuilder.CreateType(Enum_StType.Value, datatype);
            }
        }

        /// <summary>
        /// 根据数据类型创建数据类型
        /// </summary>
        /// <param name="datatype">数据类型</param>
        /// <param name="tools">结构化文本准备工具</param>
        /// <returns>数据类型</returns>
        protected IStType CreateStType(IStDataType datatype, IStTools tools)
        {
            // The data type is passed on as given, with no null check. The conversion call relies
            // on IsConverter having produced a type.
            return tools.TypeBuilder.CreateType(Enum_StType.Value, datatype);
        }

        /// <summary>
        /// 根据单元类型创建梯形图单元
        /// </summary>
        /// <param name="unittype">单元类型</param>
        /// <returns>梯形图单元</returns>
        protected ILadUnit CreateLadUnit(ILadUnitType unittype)
        {
            // Unlike the overload below, this one does not refine the unit type against an
            // expression. It passes null as the first argument to LadUnit.Create.
            return LadUnit.Create(null, unittype as LadUnitType);
        }

        /// <summary>
        /// 根据单元类型创建梯形图单元
        /// </summary>
        /// <param name="unittype">单元类型</param>
        /// <param name="expr">原始结构化文本指令</param>
        /// <returns>梯形图单元</returns>
        protected ILadUnit CreateLadUnit(ILadUnitType unittype, IStExpr expr)
        {
            // The type is refined by the expression again. The unit is built as an St2LadUnit that
            // keeps a reference to the originating call expression.
            unittype = expr.GetReal(unittype);
            return new St2LadUnit(expr, unittype as LadUnitType);
        }

        /// <summary>
        /// 检查表达式可否当做EN参数
        /// </summary>
        /// <param name="errors">错误列表</param>
        /// <param name="obj">尝试检查的表达式</param>
        /// <param name="tools">结构化文本准备工具</param>
        /// <returns>表达式可否当做EN参数</returns>
        protected bool CheckAsEn(IList<IStError> errors, IStObject obj, IStTools tools)
        {
            // Success is tracked in result so the finally block adds exactly one
            // CannotArgumentInput error on any false return: not an expression, untyped, or not
            // BOOL. The comparison with BOOL is exact and case-sensitive.
            bool result = false;
            try
            {
                if (!(obj is IStExpr))
                {
                    return false;
                }
                IStExpr expe = (IStExpr)obj;
                if (expe.Type?.DataType == null)
                {
                    return false;
                }
                if (!expe.Type.DataType.Text.Equals("BOOL"))
                {
                    return false;
                }
                return result = true;
            }
            catch (Exception err)
            {
                throw err;
            }
            finally
            {
                if (!result)
                {
                    errors.Add(tools.ErrorBuilder.CreateError(obj, Enum_StError.CannotArgumentInput, Common.Properties.Resources.Message_CannotAsEn));
                }
            }
        }

        /// <summary>
        /// 检查名称可否当做Eno参数
        /// </summary>
        /// <param name="errors">错误列表</param>
        /// <param name="obj">尝试检查的名称</param>
        /// <param name="tools">结构化文本准备工具</param>
        /// <returns>名称可否当做Eno参数</returns>
        protected bool CheckAsEno(IList<IStError> errors, IStObject obj, IStTools tools)
        {
            // This mirrors CheckAsEn for outputs. Only a name typed exactly BOOL passes; anything
            // else adds one CannotArgumentOutput error.
            bool result = false;
            try
            {
                if (!(obj is IStName))
                {
                    return false;
                }
                IStName name = (IStName)obj;
                if (name.Type?.DataType == null)
                {
                    return false;
                }
                if (!name.Type.DataType.Text.Equals("BOOL"))
                {
                    return false;
                }
                return result = true;
            }
            catch (Exception err)
            {
                throw err;
            }
            finally
            {
                if (!result)
                {
                    errors.Add(tools.ErrorBuilder.CreateError(obj, Enum_StError.CannotArgumentOutput, Common.Properties.Resources.Message_CannotAsEno));
                }
            }
        }

        /// <summary>
        /// 检查表达式可否当做参数
        /// </summary>
        /// <param name="errors">错误列表</param>
        /// <param name="obj">尝试检查的表达式</param>
        /// <param name="tools">结构化文本准备工具</param>
        /// <param name="valtype">值类型</param>
        /// <param name="unittype">单元类型</param>
        /// <returns>表达式可否当做参数</returns>
        protected bool CheckAsArgument(IList<IStError> errors, IStObject obj, IStTools tools, ILadValType valtype, ILadUnitType unittype = null)
        {
            // argumenttype and inputtype are filled only after the shape checks pass. The finally
            // block uses them to pick between a specific conversion message and the generic
            // argument message.
            bool result = false;
            string argumenttype = null;
            string inputtype = null;
            try
            {
                if (!(obj is IStExpr))
                {
                    return false;
                }
                IStExpr expr = (IStExpr)obj;
                // Numeric parameters normally need a name. The unit types from INT to WORD in enum
                // order, BIN_TO_HEX, HEX_TO_BIN and STRREVERSE also accept any expression, such as
                // a constant.
                if (valtype?.E == Enum_ILadValType.Numeric)
                {
                    if ((unittype?.E >= Enum_ILadUnitType.INT && unittype?.E <= Enum_ILadUnitType.WORD) ||
                        unittype?.E == Enum_ILadUnitType.BIN_TO_HEX ||
                        unittype?.E == Enum_ILadUnitType.HEX_TO_BIN ||
                        unittype?.E == Enum_ILadUnitType.STRREVERSE)
                    {
                        //- nothing
                    }
                    else
                    {
                        if (!(expr is IStName))
                        {
                            return false;
                        }
                    }
                }
                else if (valtype?.E == Enum_ILadValType.Out || valtype?.E == Enum_ILadValType.POS)
                {
                    if (!(expr is IStName))
                    {
                        return false;
                    }
                }
                if (expr.Type?.DataType == null)
                {
                    return false;
                }
                if (valtype?.Dat == null)
                {
                    return false;
                }
                // Captured before the type switch, these two texts let the finally block report,
                // for example, cannot convert INT to DWORD.
                argumenttype = expr.Type.DataType.Text;
                inputtype = valtype.Dat.E.ToString();
                //- 逻辑型
                switch (valtype?.Dat?.E)
                {
                    // A BOOL parameter requires the argument type text to be exactly BOOL.
                    case Enum_IValDataType.BOOL:
                        if (!expr.Type.DataType.Text.Equals("BOOL"))
                        {
                            return false;
                        }
                        break;
                    case Enum_IValDataType.FLOAT:
                        // A FLOAT parameter takes integer or real constants, but a non-constant
                        // argument must be exactly REAL. The constant 5 passes; an INT variable
                        // does not.
                        if (expr is IStConst)
                        {
                            if (!expr.Type.DataType.IsReal() && !expr.Type.DataType.IsInteger())
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (!expr.Type.DataType.Text.Equals("REAL"))
                            {
                                return false;
                            }
                        }
                        break;
                    case Enum_IValDataType.WORD:
                    case Enum_IValDataType.UWORD:
                    case Enum_IValDataType.STRING:
                    case Enum_IValDataType.CALENDAR:
                        // 16-bit parameters, and STRING and CALENDAR ones, accept only INT, UINT
                        // or WORD arguments.
                        if (argumenttype != "INT" && argumenttype != "UINT" && argumenttype != "WORD")
                        {
                            return false;
                        }
                        break;
                    case Enum_IValDataType.DWORD:
                    case Enum_IValDataType.UDWORD:
                    case Enum_IValDataType.REALTIME:
                    case Enum_IValDataType.CLOCKTIME:
                        // 32-bit, REALTIME and CLOCKTIME parameters accept DINT, UDINT and DWORD.
                        // A 16-bit constant is accepted but a 16-bit variable is not. Date types
                        // are accepted only for T_PLUS and T_AND_STAMP_PLUS, and any other
                        // argument type is rejected.
                        switch (argumenttype)
                        {
                            case "INT":
                            case "UINT":
                            case "WORD":
                                if (expr is IStName)
                                {
                                    return false;
                                }
                                break;
                            case "DINT":
                            case "UDINT":
                            case "DWORD":
                                break;
                            case "DATE":
                            case "DATE_AND_TIME":
                            case "DT":
                                if (unittype?.E == Enum_ILadUnitType.T_PLUS || unittype?.E == Enum_ILadUnitType.T_AND_STAMP_PLUS)
                                {

                                }
                                else
                                {
                                    return false;
                                }
                                break;
                            default:
                                return false;
                        }
                        break;
                }
                argumenttype = null;
                inputtype = null;
                return result = true;
            }
            catch (Exception err)
            {
                throw err;
            }
            finally
            {
                // On failure the error is a conversion error when both type texts are known,
                // otherwise a generic argument error. For a name it is wrapped as a variable error
                // that suggests a data type.
                if (!result)
                {
                    IStError error = null;
                    if (!string.IsNullOrEmpty(argumenttype) && !string.IsNullOrEmpty(inputtype))
                    {
                        error = tools.ErrorBuilder.CreateError(obj, Enum_StError.CannotConvert, string.Format(Common.Properties.Resources.Format_CannotConvertDataType_0From_1To, argumenttype, inputtype));
                    }
                    else
                    {
                        error = tools.ErrorBuilder.CreateError(obj, Enum_StError.CannotArgumentInput, Common.Properties.Resources.Message_CannotAsArgument);
                    }
                    if (obj is IStName)
                    {
                        StVariableError variableerror = new StVariableError(error);
                        variableerror.VariableName = ((IStName)obj).Text;
                        variableerror.DataType = null;
                        // The parameter type is mapped back to a structured-text name for the
                        // suggestion. For example, an INT variable passed to a DWORD parameter
                        // gets the suggested type DINT. When inputtype is null because the check
                        // failed before the types were read, no type is suggested.
                        switch (inputtype)
                        {
                            case "FLOAT":
                                inputtype = "REAL";
                                break;
                            case "WORD":
                                inputtype = "INT";
                                break;
                            case "UWORD":
                            case "BCD":
                            case "HEX":
                                inputtype = "UINT";
                                break;
                            case "DWORD":
                                inputtype = "DINT";
                                break;
                            case "UDWORD":
                            case "DBCD":
                            case "DHEX":
                                inputtype = "UDINT";
                                break;
                        }
                        if (!string.IsNullOrEmpty(inputtype))
                        {
                            // The suggested type is a fresh StDataType built with this checker's
                            // core and holding only the text.
                            variableerror.DataType = new StDataType(core){
                                Text = inputtype};
                        }
                        error = variableerror;
                    }
                    if (error != null)
                    {
                        errors.Add(error);
                    }
                }
            }
        }

        /// <summary>
        /// 检查表达式可否当做参数
        /// </summary>
        /// <param name="errors">错误列表</param>
        /// <param name="obj">尝试检查的表达式</param>
        /// <param name="tools">结构化文本准备工具</param>
        /// <param name="datatype">数据类型</param>
        /// <returns>表达式可否当做参数</returns>
        protected bool CheckAsDataType(IList<IStError> errors, IStObject obj, IStTools tools, IStDataType datatype)
        {
            // The argument's type text and the required type text must match, ignoring case under
            // the current culture, so int and INT match. This is the only check applied to a
            // conversion's argument.
            bool result = false;
            string fromtype = null;
            string todatatype = null;
            try
            {
                if (!(obj is IStExpr))
                {
                    return false;
                }
                fromtype = ((IStExpr)obj).Type?.DataType?.ToString();
                todatatype = datatype.ToString();
                if (string.IsNullOrEmpty(fromtype))
                {
                    return false;
                }
                if (string.IsNullOrEmpty(todatatype))
                {
                    return false;
                }
                if (!fromtype.Equals(todatatype, StringComparison.CurrentCultureIgnoreCase))
                {
                    return false;
                }
                return result = true;
            }
            catch (Exception err)
            {
                throw err;
            }
            finally
            {
                // A mismatch of two known types gives an UnsupportedDataType error that names both
                // types. A missing type on either side gives the generic argument error.
                if (!result)
                {
                    if (!string.IsNullOrEmpty(fromtype) && !string.IsNullOrEmpty(todatatype))
                    {
                        errors.Add(tools.ErrorBuilder.CreateError(obj, Enum_StError.UnsupportedDataType, string.Format(Common.Properties.Resources.Format_CannotConvertDataType_0From_1To, fromtype, todatatype)));
                    }
                    else
                    {
                        errors.Add(tools.ErrorBuilder.CreateError(obj, Enum_StError.CannotArgumentInput, Common.Properties.Resources.Message_CannotAsArgument));
                    }
                }
            }
        }

        /// <summary>
        /// 检查该数据类型在类型转换块中是否支持
        /// </summary>
        /// <param name="errors">错误列表</param>
        /// <param name="datatype">数据类型</param>
        /// <param name="tools">结构化文本准备工具</param>
        /// <returns>该数据类型在类型转换块中是否支持</returns>
        protected bool CheckDataTypeSupport(IList<IStError> errors, IStDataType datatype, IStTools tools)
        {
            // An array is supported when its element type is supported. Nested arrays recurse one
            // level per array, and an array with no element type is an error.
            if (datatype is IStDataTypeArray)
            {
                IStDataTypeArray casual = (IStDataTypeArray)datatype;
                if (casual.Of == null)
                {
                    errors.Add(tools.ErrorBuilder.CreateError(datatype, Enum_StError.UnsupportedDataType, Common.Properties.Resources.Message_NoElementDataTypeInArray));
                    return false;
                }
                return this.CheckDataTypeSupport(errors, casual.Of, tools);
            }
            // Pointer types are always rejected.
            if (datatype is IStDataTypePointer)
            {
                errors.Add(tools.ErrorBuilder.CreateError(datatype, Enum_StError.UnsupportedDataType, Common.Properties.Resources.Message_CannotUsePointer));
                return false;
            }
            // Integer, real, boolean, time and date types are accepted. Anything else adds a
            // single UnsupportedDataType error.
            if (datatype.IsInteger())
            {
                return true;
            }
            if (datatype.IsReal())
            {
                return true;
            }
            if (datatype.IsBoolean())
            {
                return true;
            }
            if (datatype.IsTime())
            {
                return true;
            }
            if (datatype.IsDate())
            {
                return true;
            }
            errors.Add(tools.ErrorBuilder.CreateError(datatype, Enum_StError.UnsupportedDataType, Common.Properties.Resources.Message_UnsupportedDataType));
            return false;
        }

        /// <summary>
        /// 虚拟网集合
        /// </summary>
        private static Dictionary<ILad, ILadNet> VirtualNetworks = new Dictionary<ILad, ILadNet>();
    }
}
