/*
 * Holds one disassembly target: the ladder unit to disassemble and the entry address where
 * disassembly starts. Because it is a struct, a copy is made on each assignment or pass, and both
 * values can be replaced through their setters.
 */
using Draverio.Common.Libraries;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.Libraries;

namespace Draverio.Core.DirectlyAsse.ItrShells
{
    /// <summary>逆アセンブルの対象にします。</summary>
    public struct ItrProgramShellDisasmTask
    {
        private ILadUnit unit;
        private uint entryaddress;

        /// <summary>インスタンスを初期化します。</summary>
        public ItrProgramShellDisasmTask(ILadUnit _unit, uint _entryaddress)
        {
            unit = _unit;
            entryaddress = _entryaddress;
        }

        /// <summary>ユニットです。</summary>
        public ILadUnit Unit { get { return unit; } set { unit = value; } }

        /// <summary>エントリアドレス(unit[0])です。</summary>
        public uint EntryAddress { get { return entryaddress; } set { entryaddress = value; } }
    }
}
