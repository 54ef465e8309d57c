/*
 * Builds and walks two decode trees, one for 2-byte words and one for 4-byte words. The static
 * constructor finds decoder classes in the namespace by reflection and instantiates each one once
 * per instruction value. It inserts the valid instances into the tree that matches their
 * BytesCount. Insertion turns a decoder's branch list into a path of child nodes, each keyed by a
 * branch's ToUInt value, and ends in a leaf list. Decode builds keys from each distinct bit range
 * a node's children test and follows the matching child. It falls back to the node's own decoders
 * when no child yields a result.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public class RV32DecodeDMT
    {
        private static RV32DecodeDMT byte2s;
        private static RV32DecodeDMT byte4s;

        public static RV32DecodeDMT Byte2s { get { return byte2s; } }
        public static RV32DecodeDMT Byte4s { get { return byte4s; } }

        static RV32DecodeDMT()
        {
            ConstructorInfo v_consi;
            RV32DecodeBase v_base;

            byte2s = new RV32DecodeDMT();
            byte4s = new RV32DecodeDMT();
            // A class is used only if it is in this exact namespace, derives from RV32DecodeBase
            // without being it, and has a public constructor whose single parameter is
            // Enum_DARV32Inst. Other types are skipped.
            foreach (Type i_t in Assembly.GetAssembly(typeof(RV32DecodeBase)).GetTypes())
            {
                if (i_t.Namespace != "Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes") { continue; }
                if (i_t == typeof(RV32DecodeBase)) { continue; }
                if (!typeof(RV32DecodeBase).IsAssignableFrom(i_t)) { continue; }
                
                v_consi = i_t.GetConstructors().FirstOrDefault((ConstructorInfo _ci) => {
                    ParameterInfo[] v_pis;

                    v_pis = _ci.GetParameters();
                    if (v_pis.Length != 1) { return false; }
                    if (v_pis[0].ParameterType != typeof(Enum_DARV32Inst)) { return false; }
                    return true;
                });
                if (v_consi == null) { continue; }

                // Every enum value is tried on every class. Instances whose constructor did not
                // set valid are dropped, and sizes other than 2 or 4 are ignored.
                foreach (Enum_DARV32Inst i_inst in Enum.GetValues(typeof(Enum_DARV32Inst)))
                {
                    v_base = v_consi.Invoke(new object[1] { i_inst }) as RV32DecodeBase;
                    if (v_base == null) { continue; }
                    if (!v_base.Valid()) { continue; }
                    if (v_base.BytesCount == 2)
                    {
                        byte2s.InsertDecoding(v_base);
                    }
                    else if (v_base.BytesCount == 4)
                    {
                        byte4s.InsertDecoding(v_base);
                    }
                }
            }
        }        
        /// <summary>
        /// Any size other than 2 or 4 returns null.
        /// </summary>
        public static DARV32Inst Decode(uint data, int size)
        {
            if (size == 2) { return byte2s.Decode(data); }
            else if (size == 4) { return byte4s.Decode(data); }
            else { return null; }
        }

        /// <summary>
        /// Child nodes are keyed by a packed field key. Sorting places keys with the same bit range
        /// next to each other, which Decode relies on.
        /// </summary>
        private SortedDictionary<uint, RV32DecodeDMT> children = new SortedDictionary<uint, RV32DecodeDMT>();
        private List<RV32DecodeBase> decodings = new List<RV32DecodeBase>();

        public SortedDictionary<uint, RV32DecodeDMT> Children { get { return children; } }
        public List<RV32DecodeBase> Decodings { get { return decodings; } }

        public void InsertDecoding(RV32DecodeBase dec)
        {
            // The branch list is copied to an array once so the recursion can index it by
            // position.
            InsertDecoding(dec, dec.DecodeBranchs.ToArray(), 0);
        }
        protected void InsertDecoding(RV32DecodeBase dec, RV32DecodeBranch[] bs, int bi)
        {
            RV32DecodeBranch v_b;
            uint v_bu;
            RV32DecodeDMT v_ch;

            // Once all branches are consumed, this node is the leaf. Decoders with identical
            // branch lists share this leaf and are tried in insertion order.
            if (bi >= bs.Length) { decodings.Add(dec); return; }

            v_b = bs[bi++];
            v_bu = v_b.ToUInt();
        
            v_ch = null;
            if (!children.TryGetValue(v_bu, out v_ch))
            {
                children.Add(v_bu, v_ch = new RV32DecodeDMT());
            }
            v_ch.InsertDecoding(dec, bs, bi);
        }

        public DARV32Inst Decode(uint data)
        {
            uint v_k;
            uint v_mask;

            v_k = 0;
            foreach (KeyValuePair<uint, RV32DecodeDMT> i_dmt in children)
            {
                // The top 10 bits hold the bit range, with bit0 in bits 27–31 and bit1 in bits
                // 22–26. Because keys are sorted, comparing with the previous range means each
                // range is looked up once, however many values its children hold.
                v_mask = i_dmt.Key & 0xFFC00000;
                if (v_mask == v_k) { continue; }

                DARV32Inst v_dinst = this.Decode(data, (int)(v_mask >> 27), (int)(v_mask >> 22) & 31);
                if (v_dinst != null) { return v_dinst; }

                v_k = v_mask;
            }
            // Reached only when no child path produced an instruction. The first decoder that is
            // valid, accepts the word and returns non-null wins, and gets its size and raw word
            // filled in.
            foreach (RV32DecodeBase i_dec in decodings)
            {
                if (!i_dec.Valid()) { continue; }
                if (!i_dec.Support(data)) { continue; }
                DARV32Inst v_instr = i_dec.Decode(data);
                if (v_instr == null) { continue; }
                v_instr.Valid = true;
                v_instr.Size = i_dec.BytesCount;
                v_instr.Data = data;
                return v_instr;
            }
            return null;
        }

        protected DARV32Inst Decode(uint data, int bit0, int bit1)
        {
            uint v_bds;
            uint v_k;
            RV32DecodeDMT v_dmt;

            v_bds = RV32DecodeBase.Belt(data, bit0, bit1);
            // Builds the lookup key in the same packed form. Example: an opcode field (bits 0–6)
            // holding 0x33 gives 0x01800033. A child is found only if its stored key is equal, and
            // a miss returns null so the caller tries the next range.
            v_k = (((uint)bit0 << 27) | ((uint)bit1 << 22)) | v_bds;
       
            v_dmt = null;
            if (!children.TryGetValue(v_k, out v_dmt)) { return null; }
            return v_dmt?.Decode(data);
        }
    }
}
