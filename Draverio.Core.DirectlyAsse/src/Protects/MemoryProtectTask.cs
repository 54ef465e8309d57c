/*
 * Builds a label name for a memory assert task from its flags, its range and two register indices.
 */
using System;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Values;

namespace Draverio.Core.DirectlyAsse.Protects
{
    /// <summary>
    /// メモリチェックタスク。メモリアドレスに対してアサート回路を生成するタスクです。
    /// </summary>
    public struct MemoryProtectTask
    {
        public Enum_IValBaseType Range { get; set; }
        public int RiAddress { get; set; }  // rインデックス
        public int RiTempory { get; set; }  // rインデックス
        public bool IsCANModuleOutput { get; set; }
        public bool IsNotAssertAddress { get; set; }
        /// <summary>
        /// The not-assert and CAN-output flags pick the prefix, and Range, RiAddress and RiTempory
        /// form the suffix, so RiAddress 3 and RiTempory 5 with neither flag give
        /// "_assert_&lt;Range&gt;_r3_r5".
        /// </summary>
        public override string ToString()
        {
            if (IsNotAssertAddress) {
                if (IsCANModuleOutput) {
                    // For CAN output, a negative RiAddress drops the range and register suffix
                    // entirely; non-CAN names always include it.
                    if (RiAddress < 0) return string.Format("_canmod_check_notassert");
                    else return string.Format("_canmod_check_notassert_{0}_r{1}_r{2}", Range, RiAddress, RiTempory);
                }
                else {
                    return string.Format("_assert_not_{0}_r{1}_r{2}", Range, RiAddress, RiTempory);
                }
            }
            else {
                if (IsCANModuleOutput) {
                    if (RiAddress < 0) return string.Format("_canmod_check");
                    else return string.Format("_canmod_check_{0}_r{1}_r{2}", Range, RiAddress, RiTempory);
                }
                else {
                    return string.Format("_assert_{0}_r{1}_r{2}", Range, RiAddress, RiTempory);
                }
            }
        }
    }
}
