/*
 * Declares the receiving side of search and replace. A find task holds a range and a format and
 * takes Report calls for units, text spans in function blocks, structures, STBs or other objects,
 * Modbus items, unit-type text and G-code programs. ReportRegister adds the address offset that
 * AssertRegister yields. IBatchReplaceTask holds FindFormat and ReplaceFormat lists. IReplaceTask
 * extends IQList<IFindResult> and carries a single format pair.
 */
using System;
using System.Collections.Generic;

using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Files.Headers;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Libraries;

namespace Draverio.Common.Mains.Finds
{
    // 一括関連

    public interface IBatchReplaceTask
    {
        IFindRange Range { get; }
        List<IFindFormat> FindFormat { get; }
        List<IFindFormat> ReplaceFormat { get; }

        int ReplaceItemCount { get; }

        /// <summary>
        /// Unlike IFindTask.Report, these batch overloads take an extra int index.
        /// </summary>
        void Report( ILadUnit unit, int index );
        void Report( Programs.STLs.IStlUnit unit, int index );
        void Report( Programs.FBDs.IFbdUnit unit, int index );
    }
    public interface IDetermineLabelTask
    {
        string Label { get; } // DefaultAIへの定義を行う前の名称が入る
    }
    // 検索関連
    public interface IFindTask
    {
        IFindRange Range { get; }
        IFindFormat Format { get; }

        int ResultCount { get; }

        bool IsUpdateFind { get; }
        bool IsUpdateReplace { get; }
        bool IsUpdateProTree { get; }

        void Report( ILadUnit unit );
        void Report( Programs.STLs.IStlUnit unit );
        void Report( Programs.FBDs.IFbdUnit unit );

        void Report( Programs.FuncBlocks.IFuncBlock fbk, int start, int count );
        void Report( Programs.STs.ISt st, int start, int count );
        void Report( Programs.Ladders.ISTB stb, int start, int count );
        /// <summary>
        /// This overload covers text owners other than the three typed ones. Overloads are chosen
        /// by static type, so an ISt held in an object variable lands here.
        /// </summary>
        void Report( object obj, int start, int count );

        void ReportRegister
             ( Programs.FuncBlocks.IFuncBlock fbk, int start, int text_count, int addr_offset );
        void ReportRegister
             ( Programs.STs.ISt st, int start, int text_count, int addr_offset );
        void ReportRegister
             ( Programs.Ladders.ISTB stb, int start, int text_count, int addr_offset );
        void ReportRegister
             ( object obj, int start, int text_count, int addr_offset );

        void Report( Programs.Modbuses.IModbusItem mbsitem );
        void Report( Programs.Modbuses.ISDOModbusItem mbsitem );
        /// <summary>
        /// isdescription carries the same flag that IUnitTypeTextSegment exposes as IsDescription.
        /// </summary>
        void Report( ILadUnitType unittype, int start, int count, bool isdescription );
        void Report( MotionControls.GCode.IGProgram gprog, int start, int count );
    }
    // 置換関連
    public interface IReplaceTask :
        IQList<IFindResult>
    {
        IFindRange Range { get; }
        IFindFormat FindFormat { get; }
        IFindFormat ReplaceFormat { get; }
        bool IsUpdateReplace { get; }
    }
}
