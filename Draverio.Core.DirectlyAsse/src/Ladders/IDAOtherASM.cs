/*
 * Declares what a code-generation back end provides to turn ladder units and structured-text
 * blocks into DAThumb instruction lists, link them, and save and reload auxiliary data. Nearly all
 * generation methods take an IList<DAThumb> and a shared DALadExeContext, and pass DALadExeTask
 * values in and out between calls. Link methods produce an IDAOtherASMData that exposes an address
 * and size and can be relinked, checked and written with a BinaryWriter. Export methods come in
 * write/read pairs over a DADMemoryStream, one pair per data section.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.Protects;
using Draverio.Core.DirectlyAsse.STLs;
using Draverio.Core.DirectlyAsse.STs;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    /// <summary>
    /// Passed as the mode argument of BuildThumb, next to the unit's own Enum_ILadUnitType, to say
    /// which kind of generation the unit gets.
    /// </summary>
    public enum OtherASM_BuildThumb
    {
        Contacting,
        LogicOutput,
        DataMoving,
        QuickCalculating,
        General,
    }

    /// <summary>
    /// Passed as progwork to NormalizeThumb; MemoryProtect, IST_ClearState and IST_ClearOutput
    /// share names with ToMemoryProtect, ToISTClearState and ToISTClearOutput, which build their
    /// IDAOtherASMData without a thumb list.
    /// </summary>
    public enum OtherASM_ProgramWork
    {
        Exec,
        Init,
        InitHub,
        CRST,
        MemoryProtect,
        IST_ClearState,
        IST_ClearOutput,
        ST,
        STB,
    }

    /// <summary>
    /// Tags the purpose of a register in AllocRegister, UseRegister and UnuseRegister;
    /// UnuseRegister takes the same tag plus a register name string, the type UseRegister returns,
    /// so the two can be called as a pair. Unknowned is the first member, so it is the type's
    /// default value.
    /// </summary>
    public enum OtherASM_RegisterFunction
    {
        Unknowned,
        InternalStatus,
        AuxiliaryStack,
        RisingEdge,
        STLActiveSignal,
        STInt,
        STFloat,
        FreeFirst,
        FreeOnly,
    }

    /// <summary>
    /// Linked unit returned by NormalizeThumb and each To* method; name, address and size are all
    /// settable, and its binary form goes out through Write.
    /// </summary>
    public interface IDAOtherASMData
    {
        string EntryName { get; set; }
        uint Address { get; set; }
        /// <summary>
        /// Size is an int while Address is a uint, so adding them to find an end address needs a
        /// conversion.
        /// </summary>
        int Size { get; set; }
        void ManageAddress();
        void Relink( DASystem sys );
        void Check();
        void Write( System.IO.BinaryWriter bw );
    }

    /// <summary>
    /// Return types follow what a call yields: bool for emitting steps, string for a register name,
    /// DALadExeTask for a new task point and IDAOtherASMData for a linked unit; AsStartRegister
    /// returns nothing.
    /// </summary>
    public interface IDAOtherASM
    {
        // 程序选项
        DAHowToInputArgs MakeSure_HowToInputArgs();
        DAHowToReturnValue MakeSure_HowToReturnValue();

        // -----
        // 生成实体
        // -----

        // 初始化任务语境
        bool InitTask( IList<DAThumb> list, DALadExeContext exectx, DALadExeTask task );

        // 作为开始寄存器
        void AsStartRegister(
            IList<DAThumb> list ,
            DALadExeContext exectx ,
            DALadExeTask starttask );

        // 分配寄存器
        DALadExeTask AllocRegister(
            IList<DAThumb> list ,
            DALadExeContext exectx ,
            DALadExeTask curtask ,
            OtherASM_RegisterFunction func );

        // 回复寄存器
        bool RestoreRegister(
            IList<DAThumb> list ,
            DALadExeContext exectx ,
            DALadExeTask curtask ,
            DALadExeTask savedpoint );

        // 更新储存寄存器
        bool UpdateStoredRegister(
            IList<DAThumb> list ,
            DALadExeContext exectx ,
            DALadExeTask savedpoint ,
            DALadExeTask curtask );
        /// <summary>
        /// Adds an Enum_DAThumb thumbop. Both overloads take savedpoint before curtask, the reverse
        /// of RestoreRegister, and the two parameters share a type, so swapped arguments still
        /// compile.
        /// </summary>
        bool UpdateStoredRegister(
            IList<DAThumb> list ,
            DALadExeContext exectx ,
            DALadExeTask savedpoint ,
            DALadExeTask curtask ,
            Enum_DAThumb thumbop );

        // 取消寄存器
        bool DeallocRegister(
            IList<DAThumb> list ,
            DALadExeContext exectx ,
            DALadExeTask origin ,
            DALadExeTask next );
        /// <summary>
        /// The four-argument form plus an Enum_DAThumb thumbop, mirroring the UpdateStoredRegister
        /// pair.
        /// </summary>
        bool DeallocRegister(
            IList<DAThumb> list ,
            DALadExeContext exectx ,
            DALadExeTask origin ,
            DALadExeTask next ,
            Enum_DAThumb thumbop );

        // 使用寄存器
        string UseRegister(
            IList<DAThumb> list , 
            DALadExeContext exectx ,
            OtherASM_RegisterFunction func );

        // 不再使用寄存器
        bool UnuseRegister(
            IList<DAThumb> list ,
            DALadExeContext exectx,
            OtherASM_RegisterFunction func ,
            string reg );

        // 创建判断上升沿逻辑
        DALadExeTask BuildRisingEdgeSignal(
            IList<DAThumb> list,
            DALadExeContext exectx,
            DALadExeTask exetask ,
            string falselabel );

        // 获取上升沿逻辑的寄存器
        string GetRisingEdgeSignalRegister( DALadExeContext exectx , DALadExeTask risingtask );

        // 加载一个梯形逻辑
        bool BuildThumb(
            IList<DAThumb> list,
            DALadExeContext exectx ,
            DALadExeTask exetask ,
            ILadUnit one,
            Enum_ILadUnitType seemtype,
            OtherASM_BuildThumb mode );

        //  赋值 Bool / Int / Float
        bool BeforeAdd(
            IList<DAThumb> list,
            DAThumb thumb,
            DALadExeContext exectx );
        /// <summary>
        /// thumbindex is passed by ref, so an implementation may move the caller's position in
        /// list; read it again after the call.
        /// </summary>
        bool UpdateThumbIndex(
            IList<DAThumb> list,
            DAThumb thumb,
            DALadExeContext exectx,
            ref int thumbindex );

        // 反运算 Bool / Int / Float
        bool INV_bool(
            IList<DAThumb> list,
            DALadExeContext exectx,
            string rd,
            string rs,
            bool rs_change );
        /// <summary>
        /// Unlike INV_bool, this form has no rs_change flag, and INV_float matches it.
        /// </summary>
        bool INV_int(
            IList<DAThumb> list,
            DALadExeContext exectx,
            string rd,
            string rs );
        bool INV_float(
            IList<DAThumb> list,
            DALadExeContext exectx,
            string rd,
            string rs );
        /// <summary>
        /// Takes two sources r0 and r1 and a bool named after the second one, like INV_bool's
        /// rs_change.
        /// </summary>
        bool BIC(
            IList<DAThumb> list,
            DALadExeContext exectx,
            string rd,
            string r0,
            string r1,
            bool r1_change );

        // 自动指令栈
        // 准备进入头节点，初始化相关变量
        bool STL_InitHeadTask(
            IList<DAThumb> list,
            DALadExeContext exectx ,
            DALadExeTask headtask );

        // 在开始一个新的逻辑时，重置状态
        bool STL_ResetStatus( IList<DAThumb> list , DALadExeContext exectx  );

        // 在栈第一个寄存器时，初始化
        bool InitStackStart( IList<DAThumb> list , DALadExeContext exectx  );

        // 结束逻辑判断
        bool CheckStack( IList<DAThumb> list , DALadExeContext exectx  );

        // 清理边沿
        bool ClearEdge(
            IList<DAThumb> list,
            DALadExeContext exectx,
            DALad lad,
            string clearedgehub );

        // STL 算式

        // 梯形化计算表达式
        bool ST_BuildThumb(
            IList<DAThumb> list,
            DAStBlock block,
            DALadExeContext exectx,
            DALadExeTask exetask );

        /// <summary>
        /// The three load forms share block, context and task; only ST_RegisterLoadIndex adds an
        /// int delta.
        /// </summary>
        bool ST_RegisterLoad(
            IList<DAThumb> list,
            DAStBlock block,
            DALadExeContext exectx,
            DALadExeTask exetask );

        bool ST_RegisterLoadAddress(
            IList<DAThumb> list,
            DAStBlock block,
            DALadExeContext exectx,
            DALadExeTask exetask );

        bool ST_RegisterLoadIndex(
            IList<DAThumb> list,
            DAStBlock block,
            DALadExeContext exectx,
            DALadExeTask exetask,
            int delta );

        /// <summary>
        /// Data types travel as strings here and in ST_Calculate, ST_Convert and the compare
        /// methods, not as an enum.
        /// </summary>
        bool ST_RegisterSave(
            IList<DAThumb> list,
            DAStBlock block,
            DALadExeContext exectx,
            DALadExeTask exetask,
            string datatype );

        /// <summary>
        /// One of three overloads. This one applies an Enum_StOper to one block's task with a
        /// datatype string. The other two combine a left and a right task and differ only in the
        /// last parameter's type, Enum_DAThumb or Enum_ILadUnitType, which picks the overload at
        /// compile time.
        /// </summary>
        bool ST_Calculate(
            IList<DAThumb> list,
            DAStBlock block,
            DALadExeContext exectx,
            DALadExeTask exetask,
            Enum_StOper oper,
            string datatype );

        bool ST_Calculate(
            IList<DAThumb> list,
            DALadExeContext exectx,
            DALadExeTask lefttask,
            DALadExeTask righttask,
            Enum_DAThumb enumthumb );

        bool ST_Calculate(
            IList<DAThumb> list,
            DALadExeContext exectx,
            DALadExeTask lefttask,
            DALadExeTask righttask,
            Enum_ILadUnitType seemastype );

        /// <summary>
        /// Works on a task with an old and a new datatype string, while the two register-level
        /// variants below take register names ri and si instead.
        /// </summary>
        bool ST_Convert(
            IList<DAThumb> list,
            DALadExeContext exectx,
            DALadExeTask exetask,
            string olddatatype,
            string newdatatype );

        bool ST_ConvertFloatSi(
            IList<DAThumb> list,
            DALadExeContext exectx,
            string ri,
            string si );

        bool ST_ConvertIntRi(
            IList<DAThumb> list,
            DALadExeContext exectx,
            string ri,
            string si );

        /// <summary>
        /// Each operand has its own datatype, so r0 and r1 may differ in type; this form ends with
        /// a result register r2 where ST_CompareAndBranch has a label.
        /// </summary>
        bool ST_CompareAndSetResult(
            IList<DAThumb> list,
            DALadExeContext exectx,
            string r0,
            string r1,
            string datatype0,
            string datatype1,
            string r2,
            Enum_DAThumb_Condition enumcond );

        bool ST_CompareAndBranch(
            IList<DAThumb> list,
            DALadExeContext exectx,
            string r0,
            string r1,
            string datatype0,
            string datatype1,
            string label,
            Enum_DAThumb_Condition enumcond );

        // 跳转
        bool ST_BranchIf(
            IList<DAThumb> list,
            DAStBlock block,
            DALadExeContext exectx,
            DALadExeTask exetask,
            string label,
            bool boolvalue );

        // -----
        // 链接实体
        // -----

        // 规一化全部
        IDAOtherASMData NormalizeThumb(
            IList<DAThumb> list ,
            DALad dalad ,
            DALadExeContext exectx ,
            DALadArgContext argctx ,
            OtherASM_ProgramWork progwork );

        // 重置计数器
        IDAOtherASMData ToCCounterReset(
            string filename ,
            DALadExeContext exectx ,
            IDictionary<int, ILadUnit> ctds );

        // 内存保护
        IDAOtherASMData ToMemoryProtect(
            string filename ,
            DALadExeContext exectx ,
            MemoryProtectTask mptask );

        // 清理状态
        IDAOtherASMData ToISTClearState(
            string filename,
            DALadExeContext exectx,
            int ro_start, int ro_count,
            int at_start, int at_count );

        // 清理输出
        IDAOtherASMData ToISTClearOutput(
            string filename,
            DALadExeContext exectx,
            int y_start, int y_count );

        // -----
        // 导出实体
        // -----

        // 数据区索引
        bool DASM_DataWrite_WordZoneIndics(
            DADMemoryStream disasmdata,
            DALadExeContext exectx );

        /// <summary>
        /// In every DASM section the Write side takes only the stream and context, while the Read
        /// side also takes the DALad and a DALadArgContext.
        /// </summary>
        bool DASM_DataRead_WordZoneIndics(
            DADMemoryStream disasmdata,
            DALad dalad,
            DALadExeContext exectx,
            DALadArgContext argctx );

        // 寄存器数量占用
        bool DASM_DataWrite_UsedRegisters(
            DADMemoryStream disasmdata,
            DALadExeContext exectx );

        bool DASM_DataRead_UsedRegisters(
            DADMemoryStream disasmdata,
            DALad dalad,
            DALadExeContext exectx,
            DALadArgContext argctx );

        // 局部变量
        bool DASM_DataWrite_LocalVariables(
            DADMemoryStream disasmdata,
            DALadExeContext exectx );

        bool DASM_DataRead_LocalVariables(
            DADMemoryStream disasmdata,
            DALad dalad,
            DALadExeContext exectx,
            DALadArgContext argctx );

        // 出生地址
        bool DASM_DataWrite_ComAddresses_Birth(
            DADMemoryStream disasmdata,
            DALadExeContext exectx );

        bool DASM_DataRead_ComAddresses_Birth(
            DADMemoryStream disasmdata,
            DALad dalad,
            DALadExeContext exectx,
            DALadArgContext argctx );
        
        // 死域地址
        bool DASM_DataWrite_ComAddresses_Die(
            DADMemoryStream disasmdata,
            DALadExeContext exectx );

        bool DASM_DataRead_ComAddresses_Die(
            DADMemoryStream disasmdata,
            DALad dalad,
            DALadExeContext exectx,
            DALadArgContext argctx );

        // 辅助信息
        bool DASM_DataWrite_OtherAux(
            DADMemoryStream disasmdata,
            DALadExeContext exectx );

        /// <summary>
        /// Only this reader also takes a code and a subcode byte, which DASM_DataWrite_OtherAux
        /// does not, so the caller supplies them.
        /// </summary>
        bool DASM_DataRead_OtherAux(
            DADMemoryStream disasmdata,
            DALad dalad,
            DALadExeContext exectx,
            DALadArgContext argctx ,
            byte code ,
            byte subcode );
    }
}
