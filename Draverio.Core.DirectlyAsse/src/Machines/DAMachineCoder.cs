/*
 * Turns a list of DAThumb instructions into a DAMachineCodeProgram of encoded machine words. Each
 * instruction is encoded by Determine, which tries the Thumb template search (PassThumb,
 * PassThumbTree, PassTreeList) and then the 32-bit path (PassArm); PassArgument and
 * PassMultiplyAndAdditionExpression check operands against a template, and MultiplyHere writes
 * their fields. The Create variants wrap that encoder in layout passes. These passes rewrite a
 * PUSH/POP that fails, insert DAWordZone literal pools and move constants and label words into
 * them, and turn labels into PC-relative offsets. They also widen CBZ/CBNZ and pad with NOPs for
 * 4-byte alignment, repeating until sizes stop changing. When the ladder has an execution context,
 * the same passes keep its thumb indices and relink records in step with final addresses, and the
 * codeoflabels table has to be filled by AddToCodeOfLabels before LinkLabel and Label2Offset can
 * resolve any name.
 */
using Draverio.Common;
using Draverio.Common.Libraries.Ladders;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies.Fulls;
using Draverio.Core.DirectlyAsse.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.DirectlyAsse.Machines
{
    /// <summary>
    /// Each instance keeps one label table between calls. Every Create variant clears and refills
    /// it before linking, so an instance works on one build at a time. The encoding methods are
    /// public and can be called on their own, but LinkLabel and Label2Offset only see labels
    /// registered through AddToCodeOfLabels.
    /// </summary>
    public class DAMachineCoder
    {
        /// <summary>
        /// 从各个不同的地方检查dthum，组装其机器码
        /// </summary>
        /// <param name="lad">作为检查目标的梯子，可以为自由的梯子和导出用的梯子</param>
        /// <param name="thumblist">从全局范围收集的机器码组装列表</param>
        /// <param name="iscall">是否为调用</param>
        /// <returns></returns>
        public DAMachineCodeProgram Create(DALad lad, string entryname, IList<DAThumb> thumblist, bool iscall)
        {
            // Create works in fixed phases on ret.Codes: encode each thumb, rewrite a failed
            // PUSH/POP, insert word zones, fill each zone from the codes before it, register and
            // link labels, widen CBZ/CBNZ until sizes settle, pad for 4-byte alignment until
            // stable, and then recompute the relink records. Each phase reads the list the one
            // before it left, so moving a phase would, for example, link labels against addresses
            // that a later zone insertion shifts.
            DAMachineCodeProgram ret = new DAMachineCodeProgram(entryname);

            // ctx is null whenever lad is null. Every step that touches ThumbIndex, ThumbReindics
            // or the relink lists is guarded by ctx or lad, so a call without a ladder only
            // encodes, links labels and aligns.
            DALadExeContext ctx = lad?.ExeCtx;
            // library is only tested for null before the first relink walk below. When it is null,
            // appendinitrelinks stays empty and only NotAccepted codes are moved into pools.
            ILibrary library = App.MC.Pro.CreatingLibrary;

            // Codes are created in thumblist order, so index i of ret.Codes matches index i of
            // thumblist until zones are inserted. A thumb that no encoder accepts still yields a
            // code, marked NotAccepted with Size 4.
            foreach (DAThumb t in thumblist)
            {
                var c = Determine(t);
                ret.Codes.Add(c);
            }
            // Only codes still NotAccepted after the first encoding are looked at here; a PUSH or
            // POP that encoded is left as it is.
            for (int i = 0; i < ret.Codes.Count(); i++)
            {
                var c = ret.Codes[i];
                if (c.Status == Enum_DAMachineCodeStatus.NotAccepted)
                {
                    if (c.Thumb.E == Enum_DAThumb.PUSH)
                    {
                        // A PUSH that has no Thumb or ARM encoding is rewritten as STMDB sp,
                        // {list}, which has the same effect.
                        DAThumb t = new DAThumb(Enum_DAThumb.STMDB, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        t.Operands.Add("sp");
                        // Operands[0] of the PUSH is its register list. It is carried over
                        // unchanged as the second operand, after the "sp" base.
                        t.Operands.Add(c.Thumb.Operands[0]);
                        // The new code replaces the old one at the same index, so list length and
                        // positions do not change. If the store-multiple also fails, the new code
                        // simply stays NotAccepted.
                        ret.Codes[i] = c = Determine(t);
                    }
                    else if (c.Thumb.E == Enum_DAThumb.POP)
                    {
                        // A failed POP becomes LDMIA sp, {list}, the other half of the PUSH
                        // rewrite.
                        DAThumb t = new DAThumb(Enum_DAThumb.LDMIA, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        t.Operands.Add("sp");
                        t.Operands.Add(c.Thumb.Operands[0]);
                        ret.Codes[i] = c = Determine(t);
                    }
                }
            }
            // Zones are only inserted when a ladder is given, because lad.CreateWordZone creates
            // them. Without one, NotAccepted constants keep their immediate operands.
            if (lad != null)
            {
                //<!-- 重新安排常量区的位置
                // 长度达到 900 插入一个常量区 //
                uint thumbsize = 0;
                string address = null;
                int offsetfromres = 0;
                // addnewcodes and addnewthumblist grow side by side, so position k in one matches
                // position k in the other, zones and padding included.
                List<DAMachineCode> addnewcodes = new List<DAMachineCode>();
                List<DAThumb> addnewthumblist = new List<DAThumb>();
                for (int i = 0; i < ret.Codes.Count(); i++)
                {
                    var code = ret.Codes[i];
                    var thumb = code.Thumb;

                    // Every existing code is copied across in order. A zone, when due, is appended
                    // right after the code that crossed the threshold.
                    addnewcodes.Add(code);
                    addnewthumblist.Add(thumb);

                    if (thumb is DADetailLabelTargeted)
                    {
                        thumbsize += 4;
                    }
                    else
                    {
                        // For other codes the encoded size is used. A NotAccepted code counts as
                        // 4, the placeholder size Determine gives it.
                        thumbsize += code.Size;
                    }
                    if (thumb.E == Enum_DAThumb.VLDR ||
                        thumb.E == Enum_DAThumb.VSTR)
                    {
                        thumb.TryGetAddressAndOffset(1, out address, out offsetfromres);
                    }
                    if (thumb.E == Enum_DAThumb.MOV ||
                        thumb.E == Enum_DAThumb.VMOV)
                    {
                        thumb.TryGetSi(0, out address);
                    }
                    // A constant zone is inserted after about 900 bytes of code. Label-targeted
                    // instructions are counted at 4 bytes, their largest form, so that literal
                    // loads ahead of a zone stay within reach.
                    if (thumbsize >= 900)
                    {
                        // The new zone is encoded while still empty. It is encoded again after
                        // being filled in the linking phase below, so its size here is only
                        // provisional.
                        DAWordZone wz = lad.CreateWordZone();
                        var wzc = Determine(wz);
                        addnewcodes.Add(wzc);
                        addnewthumblist.Add(wz);
                        // The count restarts after each zone. For example, with plain 2-byte codes
                        // a zone follows every 450th code, since 450 × 2 = 900.
                        thumbsize = 0;
                    }
                }
                // Trailing code that has not reached the threshold still gets a closing zone.
                // Without it, constants used near the end would have nowhere to live.
                if (thumbsize > 0)
                {
                    DAWordZone wz = lad.CreateWordZone();
                    var wzc = Determine(wz);
                    addnewcodes.Add(wzc);
                    addnewthumblist.Add(wz);
                }
                // Four NOPs are appended after the last zone as tail padding. Alignment passes can
                // remove a NOP just before a zone, so a NOP is available to take away as well as
                // to add.
                for (int i = 0; i < 4; i++)
                {
                    DAThumb t = new DAThumb(Enum_DAThumb.NOP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    DAMachineCode c = Determine(t);
                    addnewcodes.Add(c);
                    addnewthumblist.Add(t);
                }
                // ret.Codes is swapped for the padded list. thumblist is a parameter, so
                // reassigning it changes only the local reference and not the caller's list.
                ret.Codes.Clear();
                ret.Codes.AddRange(addnewcodes);
                thumblist = addnewthumblist;
            }
            // -->
            if (lad != null)
            {
                //<!-- 常量区连接
                int tofrom = 0;
                List<DAThumb> thumblist_new = new List<DAThumb>();
                // appendinitrelinks maps a code to the relink recorded for its thumb. Such codes
                // are pooled even when they encoded, so their value ends up in a pool word that
                // the final relink pass can locate.
                Dictionary<DAMachineCode, DALibThumbInfoRelink> appendinitrelinks =
                    new Dictionary<DAMachineCode, DALibThumbInfoRelink>();
                // With bool operands, & gives the same result as && but evaluates both sides.
                if (ctx != null & iscall)
                {
                    if (library != null)
                    {
                        int jcheck = 0;
                        // ThumbIndex is reset so the comparison with each relink's ThumbIndex
                        // starts from the first thumb. The loop body does not change it itself, so
                        // it moves only through the ctx.Add calls below.
                        ctx.ThumbIndex = 0;
                        for (int i = 0; i < ret.Codes.Count(); i++)
                        {
                            DAMachineCode code = ret.Codes[i];
                            // jcheck is never reset, so TiRelinks is walked once across all codes.
                            // This only matches correctly when the relinks are sorted by ascending
                            // ThumbIndex.
                            for (; jcheck < ctx.TiRelinks.Count(); jcheck++)
                            {
                                // timod is the relink under jcheck. Several codes can pass before
                                // a relink's ThumbIndex is reached.
                                DALibThumbInfoRelink timod = ctx.TiRelinks[jcheck];
                                if (timod.ThumbIndex == ctx.ThumbIndex)
                                {
                                    // Dictionary.Add throws if two relinks carry the same
                                    // ThumbIndex, because both would map to the same code.
                                    appendinitrelinks.Add(code, timod);
                                }
                                if (timod.ThumbIndex > ctx.ThumbIndex)
                                {
                                    break;
                                }
                            }
                            // A collection is registered with ctx through ThumbEx, the thumb it
                            // was built from, not through its separate items, so it counts as one
                            // thumb.
                            if (code is DAMachineCodeCollection)
                            {
                                ctx.Add(thumblist_new,
                                    (code as DAMachineCodeCollection).ThumbEx);
                            }
                            else
                            {
                                ctx.Add(thumblist_new, code.Thumb);
                            }
                        }
                    }
                    // This walk only collects appendinitrelinks. The context indices and the
                    // scratch thumb list are reset so that the passes below can rebuild them.
                    ctx.ThumbIndex = 0;
                    ctx.ThumbReindics.Clear();
                    ctx.DebugThumbListClear();
                    thumblist_new.Clear();
                }
                // Linking phase: for each zone found in ret.Codes, its pool is filled from the
                // codes since the previous zone, those codes are rewritten to read from the pool,
                // and the zone is encoded again in place.
                for (int i = 0; i < ret.Codes.Count(); i++)
                {
                    DAMachineCode wzcode = ret.Codes[i];
                    if (wzcode is DAMachineCodeCollection)
                    {
                        // 常量区是使用 DAMachineCodeCollection
                        // 因为常量的大小为4字节，而thumb在翻译的过程中，确定机器码是 2字节还是 4字节 对偏移来讲由意义。
                        DAMachineCodeCollection oldwzcodec = wzcode as DAMachineCodeCollection;
                        // Only collections whose ThumbEx is a DAWordZone are pools. Other
                        // collections, such as wrappers and IT blocks, are skipped here and are
                        // treated as ordinary users by the inner loops.
                        DAThumb wzt = oldwzcodec.ThumbEx;
                        if (wzt is DAWordZone)
                        {
                            DAWordZone wz = wzt as DAWordZone;
                            // First pass: constants and labels used between the previous zone and
                            // this one are collected. Only the first user of each value is
                            // recorded.
                            for (int j = tofrom; j < i; j++)
                            {
                                var xcode = ret.Codes[j];
                                var xthumb = xcode.Thumb;

                                // Only these four kinds can have their last operand moved into a
                                // pool. Every other kind reaches only the label scan below.
                                if (xthumb.E == Enum_DAThumb.MOV ||
                                    xthumb.E == Enum_DAThumb.VMOV ||
                                    xthumb.E == Enum_DAThumb.ADD ||
                                    xthumb.E == Enum_DAThumb.SUB)
                                {
                                    // 如果没有被接受 或者 是被追加的
                                    if (xcode.Status == Enum_DAMachineCodeStatus.NotAccepted ||
                                        appendinitrelinks.ContainsKey(xcode))
                                    {
                                        uint binaryimme = 0;
                                        // The last operand is the one tested as an immediate. A
                                        // register or label there makes TryGetImme fail, and the
                                        // code is skipped for constants.
                                        if (xthumb.TryGetImme(xthumb.Operands.Count() - 1, out binaryimme) == false)
                                        {
                                            // 不是常量
                                            continue;
                                        }
                                        else
                                        {
                                            // 是常量

                                            if (wz.IndexOfConsts.ContainsKey(binaryimme))
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                // The stored value is j, the index of the first user
                                                // in ret.Codes, and not a slot number. A repeated
                                                // value keeps its first user.
                                                wz.IndexOfConsts.Add(binaryimme, j);
                                            }
                                        }
                                    }
                                }
                                // The label scan applies to every code in the range, whatever its
                                // kind, so any instruction that names "@label" gets that label's
                                // address as a pool word.
                                foreach (string labelstr in xthumb.Operands)
                                {
                                    if (labelstr.StartsWith("@"))
                                    {
                                        // SafeSub(1) drops the leading "@", so "@table" is
                                        // recorded as "table".
                                        string labelname = labelstr.SafeSub(1);
                                        if (wz.IndexOfWords.ContainsKey(labelname) == false)
                                        {
                                            wz.IndexOfWords.Add(labelname, j);
                                        }
                                    }
                                }
                            }
                            // Initialize turns the collected entries into pool slots, so
                            // GetLabelString below can name each slot.
                            wz.Initialize();
                            // Second pass over the same range, under the same conditions as the
                            // first, so every constant met here already has an entry in
                            // IndexOfConsts.
                            for (int j = tofrom; j < i; j++)
                            {
                                var xcode = ret.Codes[j];
                                DAThumb xthumb = xcode.Thumb;
                                bool iscoderelinked = false;
                                if (xthumb.E == Enum_DAThumb.MOV ||
                                    xthumb.E == Enum_DAThumb.VMOV ||
                                    xthumb.E == Enum_DAThumb.ADD ||
                                    xthumb.E == Enum_DAThumb.SUB)
                                {
                                    // 如果没有被接受 或者 是被追加的
                                    if (xcode.Status == Enum_DAMachineCodeStatus.NotAccepted ||
                                        appendinitrelinks.ContainsKey(xcode))
                                    {
                                        uint binaryimme = 0;
                                        string strimme = string.Empty;
                                        int indices = 0;
                                        // Both tests have to pass. A non-immediate last operand,
                                        // or a value absent from IndexOfConsts, leaves the code
                                        // unchanged.
                                        if (xthumb.TryGetImme(xthumb.Operands.Count() - 1, out binaryimme) == false ||
                                            wz.IndexOfConsts.TryGetValue(binaryimme, out indices) == false)
                                        {
                                            // 不是常量
                                            continue;
                                        }
                                        else
                                        {
                                            // 是常量
                                            if (xthumb.E == Enum_DAThumb.MOV ||
                                                xthumb.E == Enum_DAThumb.VMOV)
                                            {
                                                // A MOV of a pooled constant becomes a literal load.
                                                // If the destination is a single-precision register
                                                // (TryGetSi succeeds), it becomes VLDR instead.
                                                xthumb.E = Enum_DAThumb.LDR;
                                                if (xthumb.TryGetSi(0, out strimme))
                                                {
                                                    xthumb.E = Enum_DAThumb.VLDR;
                                                }
                                                // EnumSize is reset to Default so the literal load
                                                // is encoded without the size the MOV carried.
                                                xthumb.EnumSize = Enum_DAThumb_Size.Default;
                                                // The immediate is replaced by the slot label from
                                                // GetLabelString. Label linking later turns that
                                                // text into a PC-relative offset.
                                                xthumb.Operands[xthumb.Operands.Count() - 1] =
                                                    wz.GetLabelString(indices);
                                                // Analyze reparses the operand text into Items.
                                                // Without it, Items would still describe the old
                                                // immediate when the code is encoded again.
                                                if (xthumb is DADetailThumb)
                                                {
                                                    (xthumb as DADetailThumb).Analyze();
                                                }
                                            }
                                            else
                                            {
                                                // 如果超出指令范围，需要构建一段替代代码
                                                DAOperImmeExtend extend = new DAOperImmeExtend(xthumb.E);
                                                DAThumb t = new DAThumb(Enum_DAThumb.LDR,
                                                    Enum_DAThumb_Size.Default,
                                                    Enum_DAThumb_Condition.None);
                                                // t2 copies the ADD or SUB thumb. For example, "add
                                                // r1, r2, #0x12345" becomes a load of r1 from the
                                                // pool slot followed by "add r1, r2, r1".
                                                DAThumb t2 = new DAThumb(xthumb);
                                                if (xthumb.TryGetSi(0, out strimme))
                                                {
                                                    xthumb.E = Enum_DAThumb.VLDR;
                                                }
                                                t.Operands.Add(xthumb.Operands[0]);
                                                // The load's second operand is the slot label, which
                                                // label linking later resolves like any other label.
                                                t.Operands.Add(wz.GetLabelString(indices));
                                                t2.Operands[t2.Operands.Count() - 1] = t.Operands[0];
                                                extend.Load = t;
                                                extend.Calc = t2;
                                                // xthumb now refers to the extension, so the label
                                                // loop below rewrites the extension's operands and
                                                // not those of the ADD or SUB thumb it replaced.
                                                xthumb = extend;
                                                // The new collection takes the old code's index, so
                                                // indices between tofrom and i stay valid for the
                                                // rest of this loop.
                                                ret.Codes[j] = Determine(extend);
                                                // iscoderelinked records that the extension is
                                                // already registered with ctx, so the registration
                                                // at the end of this iteration is skipped for it.
                                                if (ctx != null & iscall)
                                                {
                                                    iscoderelinked = true;
                                                    ctx.AddThumbReindics(xthumb);
                                                    ctx.Add(thumblist_new, extend);
                                                }
                                            }
                                        }
                                    }
                                }
                                // Any "@label" operand whose label was collected for this zone is
                                // rewritten to that label's slot.
                                for (int k = 0; k < xthumb.Operands.Count(); k++)
                                {
                                    string labelstr = xthumb.Operands[k];
                                    if (labelstr.StartsWith("@"))
                                    {
                                        string labelname = labelstr.SafeSub(1);
                                        int index = 0;
                                        if (wz.IndexOfWords.TryGetValue(labelname, out index))
                                        {
                                            xthumb.Operands[k] = wz.GetLabelString(index);
                                            if (xthumb is DADetailThumb)
                                            {
                                                (xthumb as DADetailThumb).Analyze();
                                            }
                                        }
                                    }

                                }
                                // Each code not already registered is registered now, in order, so
                                // ctx sees the same sequence as the rewritten ret.Codes.
                                if (!iscoderelinked && ctx != null & iscall)
                                {
                                    if (xcode is DAMachineCodeCollection)
                                    {
                                        // oldwzcodec is reused as a scratch variable here; the
                                        // zone itself was already read into wz before the loops.
                                        oldwzcodec = xcode as DAMachineCodeCollection;
                                        ctx.AddThumbReindics(oldwzcodec.ThumbEx);
                                        ctx.Add(thumblist_new, oldwzcodec.ThumbEx);
                                    }
                                    else
                                    {
                                        ctx.AddThumbReindics(xthumb);
                                        ctx.Add(thumblist_new, xthumb);
                                    }
                                }
                            }
                            // The zone is encoded again after its slots are filled, so its size
                            // and data match the final pool.
                            wzcode = Determine(wz);
                            // Replacing the code at i keeps the outer loop index valid, and the
                            // loop continues with the code after the zone.
                            ret.Codes[i] = wzcode;
                            // The next zone collects only from the instructions after this one.
                            tofrom = i + 1;
                        }
                    }
                }
                if (lad != null & iscall)
                {
                    // ThumbReindex runs once the linking phase has registered every code through
                    // ctx.
                    lad.ThumbReindex(DALad.ThumbReindexFlag.None);
                }
            }
            // -->
            ret.ManageAddress();
            // The table is rebuilt from scratch, so labels from an earlier build on the same
            // instance are not seen.
            codeoflabels.Clear();
            // Labels inside a collection are registered as items, because each item has its own
            // address.
            foreach (var code in ret.Codes)
            {
                if (code is DAMachineCodeCollection)
                {
                    DAMachineCodeCollection codec = (code as DAMachineCodeCollection);
                    foreach (var subcode in codec.Items)
                    {
                        AddToCodeOfLabels(subcode);
                    }
                    // Update is called after the items have been visited, so the collection
                    // reflects any change made to them.
                    codec.Update();
                }
                else
                {
                    AddToCodeOfLabels(code);
                }
            }

            // Linking runs only after all labels are registered, so a branch to a label further
            // down also resolves.
            foreach (var code in ret.Codes)
            {
                if (code is DAMachineCodeCollection)
                {
                    DAMachineCodeCollection codec = (code as DAMachineCodeCollection);
                    foreach (var subcode in codec.Items)
                    {
                        LinkLabel(subcode);
                    }
                    codec.Update();
                }
                else
                {
                    LinkLabel(code);
                }
            }
            // <!-- 标签转偏移地址 b 指令 计算偏移
            {
                // Each pass wraps any bare CBZ/CBNZ that still fails to encode; a pass that wraps
                // nothing ends the loop.
                bool change_size = false;
                do
                {
                    // thumblist_fcc rebuilds the thumb sequence for this pass and replaces
                    // thumblist only if something was wrapped.
                    List<DAThumb> thumblist_fcc = new List<DAThumb>();
                    change_size = false;
                    if (ctx != null & iscall)
                    {
                        // ctx is reset each pass, because every pass registers the whole list
                        // again from the start.
                        ctx.ThumbIndex = 0;
                        ctx.ThumbReindics.Clear();
                        ctx.DebugThumbListClear();
                    }
                    for (int i = 0; i < ret.Codes.Count(); i++)
                    {
                        DAMachineCode code = ret.Codes[i];
                        DAThumb t = code.Thumb;
                        // Codes that are already collections are not wrapped again; only a bare
                        // CBZ/CBNZ that is NotAccepted is.
                        if ((t.E == Enum_DAThumb.CBZ ||
                            t.E == Enum_DAThumb.CBNZ) &&
                            code.Status == Enum_DAMachineCodeStatus.NotAccepted &&
                            !(code is DAMachineCodeCollection))
                        {
                            // 如果没有包装，就自动包装
                            DACBExtend cbez = new DACBExtend(t.E, t.Operands[0], t.Operands[1]);
                            if (ctx != null & iscall)
                            {
                                // The CBZ/CBNZ thumb t is passed to AddThumbReindics while the
                                // wrapper goes into the list, as in the other wrap paths of this
                                // file.
                                ctx.AddThumbReindics(t);
                                ctx.Add(thumblist_fcc, cbez);
                            }
                            else
                            {
                                thumblist_fcc.Add(cbez);
                            }
                            // Determine encodes each item of the wrapper. The result is a
                            // collection when the wrapper yields more than one item.
                            DAMachineCode codeexp = Determine(cbez);
                            if (codeexp is DAMachineCodeCollection)
                            {
                                (codeexp as DAMachineCodeCollection).Items[1].LinkedLabels.Add(code.LinkedLabels[1]);
                            }

                            // A CBZ/CBNZ that cannot encode is wrapped into a longer sequence. The
                            // original label is moved onto the wrapper's second item, where the
                            // branch is. Sizes change, so the loop runs again.
                            ret.Codes[i] = code = codeexp;
                            change_size = true;
                        }
                        else
                        {
                            if (ctx != null & iscall)
                            {
                                if (code is DAMachineCodeCollection)
                                {
                                    DAMachineCodeCollection codec = code as DAMachineCodeCollection;
                                    ctx.AddThumbReindics(codec.ThumbEx);
                                    ctx.Add(thumblist_fcc, codec.ThumbEx);
                                }
                                else
                                {
                                    ctx.AddThumbReindics(t);
                                    ctx.Add(thumblist_fcc, t);
                                }
                            }
                            else
                            {
                                thumblist_fcc.Add(t);
                            }
                        }
                    }
                    if (change_size)
                    {
                        if (lad != null & iscall)
                        {
                            lad.ThumbReindex(DALad.ThumbReindexFlag.None);
                        }
                        // Addresses are recomputed before the next pass, so its branch distances
                        // use the new sizes.
                        ret.ManageAddress();
                        thumblist = thumblist_fcc;
                    }
                } while (change_size);
            }
            // -->
            ret.ManageAddress();
            {
                bool change_size = false;
                // t4adraccess records a VLDR or VSTR still NotAccepted in this pass. The do-while
                // repeats while one is found, even if no size changed.
                DAThumb t4adraccess = null;
                do
                {
                    List<DAMachineCode> codelist_new = new List<DAMachineCode>();
                    List<DAThumb> thumblist_new = new List<DAThumb>();
                    // address is tracked by hand and not read back from ManageAddress, because
                    // NOPs are added or removed within the pass and later codes have to shift with
                    // them.
                    uint address = 0;
                    change_size = false;
                    t4adraccess = null;
                    // <!-- 重新安排偏移指向 找出vldr 与 vstr 提供4字节对齐 确保 弹出寄存器的序号为误包含
                    if (ctx != null & iscall)
                    {
                        ctx.ThumbIndex = 0;
                        ctx.ThumbReindics.Clear();
                        ctx.DebugThumbListClear();
                    }
                    for (int i = 0; i < ret.Codes.Count(); i++)
                    {
                        var code = ret.Codes[i];
                        var t = code.Thumb;
                        // Each code is first given the running address; the alignment test below
                        // reads it.
                        code.Address = address;

                        // Registration happens before the alignment step, so a NOP inserted below
                        // is added to the list but gets no reindex entry of its own.
                        if (ctx != null & iscall)
                        {
                            if (code is DAMachineCodeCollection)
                            {
                                ctx.AddThumbReindics((code as DAMachineCodeCollection).ThumbEx);
                            }
                            else
                            {
                                ctx.AddThumbReindics(t);
                            }
                        }

                        // 浮点常量区对齐检查
                        if (t.E == Enum_DAThumb.VLDR ||
                            t.E == Enum_DAThumb.VSTR ||
                            t.E == Enum_DAThumb.WORD_ZONE)
                        {
                            bool to_align_4 = false;
                            switch (t.E)
                            {
                                case Enum_DAThumb.WORD_ZONE:
                                    if (code is DAMachineCodeCollection)
                                    {
                                        DAMachineCodeCollection code2 = code as DAMachineCodeCollection;
                                        // Items[1] is the first data word after the zone header.
                                        // That word, and not the header, is the one that must be
                                        // 4-byte aligned.
                                        if ((code2.Items[1].Address & 0x03) != 0)
                                        {
                                            to_align_4 = true;
                                        }
                                    }
                                    break;
                                case Enum_DAThumb.VLDR:
                                case Enum_DAThumb.VSTR:
                                    // VLDR and VSTR are tested on their own address, so each one
                                    // ends up on a word boundary.
                                    if ((code.Address & 0x03) != 0)
                                    {
                                        to_align_4 = true;
                                    }
                                    break;
                            }
                            if (to_align_4)
                            {
                                DAThumb lastt = null;
                                DAMachineCode lastc = null;
                                // Alignment is fixed by removing the NOP just before this
                                // instruction if there is one, otherwise by adding a 2-byte NOP.
                                // Either way the instruction moves 2 bytes.
                                lastt = thumblist_new.LastOrDefault();
                                if (lastt != null &&
                                    lastt.E == Enum_DAThumb.NOP)
                                {
                                    // lastc is the NOP's code, taken from the end of codelist_new,
                                    // which grows in step with thumblist_new.
                                    lastc = codelist_new.LastOrDefault();
                                    thumblist_new.RemoveAt(thumblist_new.Count() - 1);
                                    codelist_new.RemoveAt(codelist_new.Count() - 1);
                                    // For example, a VLDR at 0x12 right after a 2-byte NOP at 0x10
                                    // loses the NOP and moves to 0x10.
                                    address -= lastc.Size;
                                    code.Address = address;
                                    change_size = true;
                                }
                                else
                                {
                                    lastt = new DAThumb(Enum_DAThumb.NOP,
                                        Enum_DAThumb_Size.Default,
                                        Enum_DAThumb_Condition.None);
                                    // A fresh NOP is encoded and placed before the current code,
                                    // moving it 2 bytes on, so 0x12 becomes 0x14.
                                    lastc = Determine(lastt);
                                    if (ctx != null & iscall)
                                    {
                                        ctx.Add(thumblist_new, lastt);
                                    }
                                    else
                                    {
                                        thumblist_new.Add(lastt);
                                    }
                                    codelist_new.Add(lastc);
                                    address += lastc.Size;
                                    code.Address = address;
                                    change_size = true;
                                }

                            }
                        }


                        // Collections are relinked item by item. Any size change reported by
                        // Label2Offset sets change_size, and the pass repeats.
                        if (code is DAMachineCodeCollection)
                        {
                            DAMachineCodeCollection codec = (code as DAMachineCodeCollection);
                            foreach (var subcode in codec.Items)
                            {
                                change_size |= Label2Offset(subcode);
                            }
                            // Update runs after the items, so the collection's size includes any
                            // item that grew.
                            codec.Update();
                            if (ctx != null & iscall)
                            {
                                ctx.Add(thumblist_new, codec.ThumbEx);
                            }
                            else
                            {
                                thumblist_new.Add(codec.ThumbEx);
                            }
                        }
                        else
                        {
                            change_size |= Label2Offset(code);
                            if (t.E == Enum_DAThumb.VLDR ||
                                t.E == Enum_DAThumb.VSTR)
                            {
                                // Only a NotAccepted VLDR/VSTR is recorded; one that encoded does
                                // not keep the loop going.
                                if(code.Status == Enum_DAMachineCodeStatus.NotAccepted)
                                {
                                    // 如果当前是 VLDR 或者 STR 并且 状态是未接受，就可以进行这里的计算。
                                    t4adraccess = t;
                                }
                            }
                            if (ctx != null & iscall)
                            {
                                ctx.Add(thumblist_new, code.Thumb);
                            }
                            else
                            {
                                thumblist_new.Add(code.Thumb);
                            }
                        }
                        // The code is added after any NOP inserted above, so the NOP sits before
                        // it.
                        codelist_new.Add(code);
                        // address advances by the code's size after relinking, so the next code
                        // gets the updated position.
                        address += code.Size;
                    }
                    if (change_size)
                    {
                        if (lad != null & iscall)
                        {
                            lad.ThumbReindex(DALad.ThumbReindexFlag.None);
                        }
                        // The rebuilt lists replace thumblist and ret.Codes only when something
                        // moved; otherwise the pass was a check only.
                        thumblist = thumblist_new;
                        ret.Codes.Clear();
                        ret.Codes.AddRange(codelist_new);
                        ret.ManageAddress();
                    }
                } while (change_size || t4adraccess!=null);
                // Final relink pass: relinks are matched in order to the codes whose thumb index
                // equals their ThumbIndex, and each kept one gets a DataOffset from the final
                // addresses.
                if (ctx != null)
                {
                    List<DAThumb> thumblist_fi = new List<DAThumb>();
                    IList<DALibThumbInfoRelink> crelinks = ctx.TiRelinks;
                    // arelinks collects the relinks to keep, in order; brelinks indexes the kept
                    // PC-relative ones by DataOffset so that shared pool words are spotted.
                    List<DALibThumbInfoRelink> arelinks = new List<DALibThumbInfoRelink>();
                    Dictionary<int, DALibThumbInfoRelink> brelinks = new Dictionary<int, DALibThumbInfoRelink>();
                    // ires is the index of the next relink to place. A code consumes at most one
                    // relink.
                    int ires = 0;
                    ctx.ThumbIndex = 0;
                    // An initialisation run (iscall false) updates the InitTiRelinks list instead
                    // of the call list.
                    if (iscall == false)
                    {
                        crelinks = ctx.InitTiRelinks;
                    }
                    foreach (var code in ret.Codes)
                    {
                        DADetailThumb t = code.Thumb;
                        // Once every relink has been placed, the remaining codes are only
                        // registered with ctx.
                        if (ires < crelinks.Count())
                        {
                            var vtilink = crelinks[ires];
                            if (vtilink.ThumbIndex == ctx.ThumbIndex)
                            {
                                switch (t.E)
                                {
                                    // Padding, zones and labels never take a relink. The entry
                                    // waits, still unconsumed, for the next real instruction with
                                    // the same ThumbIndex.
                                    case Enum_DAThumb.NOP:
                                    case Enum_DAThumb.CONST_ZONE:
                                    case Enum_DAThumb.WORD_ZONE:
                                    case Enum_DAThumb.LABEL:
                                        break;
                                    case Enum_DAThumb.LDR:
                                    case Enum_DAThumb.STR:
                                    case Enum_DAThumb.VLDR:
                                    case Enum_DAThumb.VSTR:
                                        // ires advances before the checks. A relink whose base
                                        // turns out not to be the PC is consumed but not kept, and
                                        // the exceptions below abort the whole build.
                                        ires++;
                                        // 如果当前取pc偏移
                                        if (t.Items[1] is DADetailThumbAddress == false)
                                        { throw new Exception(string.Format("{0} 不能取地址。", t)); }
                                        DADetailThumbAddress addr = t.Items[1] as DADetailThumbAddress;
                                        if (addr.Bas is DADetailThumbRegister == false)
                                        { throw new Exception(string.Format("{0} 不能取pc的常量偏移地址。", t)); }
                                        if (addr.Ofs is DADetailThumbImmediate == false)
                                        { throw new Exception(string.Format("{0} 不能取pc的常量偏移地址。", t)); }
                                        DADetailThumbRegister dr = addr.Bas as DADetailThumbRegister;
                                        // Only register R15, the PC, counts as the base. Any other
                                        // base ends the case with the relink dropped.
                                        if (dr.E != Enum_DADetailThumbRegister.R ||
                                            dr.Index != 15)
                                        { break; }
                                        DADetailThumbImmediate di = addr.Ofs as DADetailThumbImmediate;
                                        switch (vtilink.Info.E)
                                        {
                                            case Enum_LibThumbInfo.OperandAddress:
                                                // A relink that now points into a literal pool is
                                                // retagged with its "_0" variant, so later relinking
                                                // treats DataOffset as the word itself and not the
                                                // instruction.
                                                vtilink.Info.E = Enum_LibThumbInfo.DataAddress;
                                                break;
                                            case Enum_LibThumbInfo.OperandIndex:
                                                vtilink.Info.E = Enum_LibThumbInfo.DataIndex;
                                                break;
                                        }
                                        // This is the word the PC-relative access actually reads,
                                        // as an offset from the program start. (address + 4) is
                                        // the PC value, it is rounded down to a word and the
                                        // immediate is added. For example, code at 0x1006 with #8
                                        // gives (0x1006 + 8 + 4) & ~3 = 0x1010, and with the
                                        // program at 0x1000 that is 0x10.
                                        vtilink.Info.DataOffset = (int)(((code.Address + di.Value + 4) & 0xFFFFFFFC) - ret.Address);
                                        // Several loads can share one pool word. Only the first
                                        // relink that reaches a given data offset is kept, so the
                                        // library relinks each word once.
                                        if (brelinks.ContainsKey(vtilink.Info.DataOffset))
                                        {
                                            break;
                                        }
                                        brelinks.Add(vtilink.Info.DataOffset, vtilink);
                                        arelinks.Add(vtilink);
                                        break;
                                    default:
                                        // For any other instruction kind the relink point is the
                                        // instruction itself, as an offset from the program start.
                                        vtilink.Info.DataOffset = (int)(code.Address - ret.Address);
                                        arelinks.Add(vtilink);
                                        ires++;
                                        break;
                                }
                            }
                        }
                        if (code is DAMachineCodeCollection)
                        {
                            ctx.Add(thumblist_fi, (code as DAMachineCodeCollection).ThumbEx);
                        }
                        else
                        {
                            ctx.Add(thumblist_fi, t);
                        }
                    }
                    // The kept list replaces the call list or the init list entirely, so relinks
                    // that were dropped above are gone afterwards.
                    if (iscall)
                    {
                        ctx.TiRelinks.Clear();
                        foreach (var s in arelinks)
                        {
                            ctx.TiRelinks.Add(s);
                        }
                    }
                    else
                    {
                        ctx.InitTiRelinks.Clear();
                        foreach (var s in arelinks)
                        {
                            ctx.InitTiRelinks.Add(s);
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// 组装机器码，常量区按指令逐条收集，并尝试调整常量区的位置
        /// </summary>
        /// <param name="lad">作为检查目标的梯子</param>
        /// <param name="thumblist">指令列表</param>
        /// <param name="iscall">是否为调用</param>
        /// <returns></returns>
        public DAMachineCodeProgram Create2(DALad lad, string entryname, IList<DAThumb> thumblist, bool iscall)
        {
            // Create2 encodes, rewrites PUSH/POP and inserts zones as Create does, and links
            // labels once. It then loops: fill each zone from the codes before it, move zones to
            // sit close to 990 bytes apart, and align and wrap or unwrap CBZ/CBNZ, until no
            // constant, order or size changed in a round.
            DAMachineCodeProgram ret = new DAMachineCodeProgram(entryname);

            // As in Create, ctx is null without a ladder. This variant updates thumb indices
            // through ctx but does not touch the relink lists.
            DALadExeContext ctx = lad?.ExeCtx;
            ILibrary library = App.MC.Pro.CreatingLibrary;

            foreach (DAThumb t in thumblist)
            {
                var c = Determine(t);
                ret.Codes.Add(c);
            }
            for (int i = 0; i < ret.Codes.Count(); i++)
            {
                var c = ret.Codes[i];
                if (c.Status == Enum_DAMachineCodeStatus.NotAccepted)
                {
                    if (c.Thumb.E == Enum_DAThumb.PUSH)
                    {
                        DAThumb t = new DAThumb(Enum_DAThumb.STMDB, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        t.Operands.Add("sp");
                        t.Operands.Add(c.Thumb.Operands[0]);
                        ret.Codes[i] = c = Determine(t);
                    }
                    else if (c.Thumb.E == Enum_DAThumb.POP)
                    {
                        DAThumb t = new DAThumb(Enum_DAThumb.LDMIA, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        t.Operands.Add("sp");
                        t.Operands.Add(c.Thumb.Operands[0]);
                        ret.Codes[i] = c = Determine(t);
                    }
                }
            }
            if (lad != null)
            {
                // 长度达到 900 插入一个常量区
                uint thumbsize = 0;
                string address = null;
                int offsetfromres = 0;
                List<DAMachineCode> addnewcodes = new List<DAMachineCode>();
                List<DAThumb> addnewthumblist = new List<DAThumb>();
                for (int i = 0; i < ret.Codes.Count(); i++)
                {
                    var code = ret.Codes[i];
                    var thumb = code.Thumb;

                    addnewcodes.Add(code);
                    addnewthumblist.Add(thumb);

                    if (thumb is DADetailLabelTargeted)
                    {
                        // Here label-targeted instructions are counted at 8 bytes, a more cautious
                        // estimate than Create, because CBZ/CBNZ may later be wrapped into a
                        // longer sequence.
                        thumbsize += 8;
                    }
                    else
                    {
                        thumbsize += code.Size;
                    }
                    if (thumb.E == Enum_DAThumb.VLDR ||
                        thumb.E == Enum_DAThumb.VSTR)
                    {
                        thumb.TryGetAddressAndOffset(1, out address, out offsetfromres);
                    }
                    if (thumb.E == Enum_DAThumb.MOV ||
                        thumb.E == Enum_DAThumb.VMOV)
                    {
                        thumb.TryGetSi(0, out address);
                    }
                    if (thumbsize >= 900)
                    {
                        DAWordZone wz = lad.CreateWordZone();
                        var wzc = Determine(wz);
                        addnewcodes.Add(wzc);
                        addnewthumblist.Add(wz);
                        thumbsize = 0;
                    }
                }
                if (thumbsize > 0)
                {
                    DAWordZone wz = lad.CreateWordZone();
                    var wzc = Determine(wz);
                    addnewcodes.Add(wzc);
                    addnewthumblist.Add(wz);
                }
                for (int i = 0; i < 4; i++)
                {
                    DAThumb t = new DAThumb(Enum_DAThumb.NOP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    DAMachineCode c = Determine(t);
                    addnewcodes.Add(c);
                    addnewthumblist.Add(t);
                }
                ret.Codes.Clear();
                ret.Codes.AddRange(addnewcodes);
                thumblist = addnewthumblist;
            }
            // Labels are registered and linked once, before the loop. Later rounds only recompute
            // offsets with Label2Offset.
            codeoflabels.Clear();
            foreach (var code in ret.Codes)
            {
                if (code is DAMachineCodeCollection)
                {
                    DAMachineCodeCollection codec = (code as DAMachineCodeCollection);
                    foreach (var subcode in codec.Items)
                    {
                        AddToCodeOfLabels(subcode);
                    }
                    codec.Update();
                }
                else
                {
                    AddToCodeOfLabels(code);
                }
            }
            foreach (var code in ret.Codes)
            {
                if (code is DAMachineCodeCollection)
                {
                    DAMachineCodeCollection codec = (code as DAMachineCodeCollection);
                    foreach (var subcode in codec.Items)
                    {
                        LinkLabel(subcode);
                    }
                    codec.Update();
                }
                else
                {
                    LinkLabel(code);
                }
            }
            // constofthumbs and wordofthumbs live across rounds and are keyed by the thumb object.
            // Once a thumb has been rewritten, its constant or label name is no longer in its
            // operands, so these maps carry it into later rounds.
            Dictionary<DAThumb, uint> constofthumbs = new Dictionary<DAThumb, uint>();
            Dictionary<DAThumb, KeyValuePair<int, string>> wordofthumbs = new Dictionary<DAThumb, KeyValuePair<int, string>>();
            // change_consts is set when a constant was moved into a pool, change_order when a zone
            // moved, and change_size when alignment or CBZ/CBNZ handling changed a size; any of
            // them repeats the loop.
            bool change_consts = false;
            bool change_order = false;
            bool change_size = false;
            do
            {
                List<DAMachineCode> codelist_new = new List<DAMachineCode>();
                List<DAThumb> thumblist_new = new List<DAThumb>();
                // wz is the pool the current code feeds. It starts null each round and is looked
                // up below.
                DAWordZone wz = null;
                change_consts = false;
                if (ctx != null & iscall)
                {
                    ctx.ThumbIndex = 0;
                    ctx.ThumbReindics.Clear();
                    ctx.DebugThumbListClear();
                }
                //<!-- 常量与标签收集到后面最近的常量区
                for (int i = 0; i < ret.Codes.Count(); i++)
                {
                    DAMachineCode code = ret.Codes[i];
                    DAThumb t = code.Thumb;
                    bool replaced = false;
                    uint? constvalue = null;
                    KeyValuePair<int, string>? wordlink = null;
                    if (code is DAMachineCodeCollection)
                    {
                        // For a collection, the thumb it was built from stands for the whole code,
                        // so a wrapped or extended instruction is matched in the maps by its
                        // wrapper.
                        t = (code as DAMachineCodeCollection).ThumbEx;
                    }
                    if (ctx != null & iscall)
                    {
                        ctx.AddThumbReindics(t);
                    }
                    // The pool being filled is the next zone after the current instruction. When
                    // the zone itself is reached, the search starts again past it, so each
                    // instruction feeds its nearest following zone.
                    if (wz == null || wz == t)
                    {
                        wz = null;
                        // The search starts after i. If no zone follows, wz stays null for the
                        // rest of the list.
                        for (int j = i + 1; j < ret.Codes.Count(); j++)
                        {
                            DAMachineCodeCollection nextcodec = ret.Codes[j] as DAMachineCodeCollection;
                            if (nextcodec != null && nextcodec.ThumbEx is DAWordZone)
                            {
                                wz = nextcodec.ThumbEx as DAWordZone;
                                break;
                            }
                        }
                        // The zone is emptied before it is refilled, so every outer iteration
                        // rebuilds the pool contents from scratch.
                        wz?.Clear();
                    }
                    switch (t.E)
                    {
                        case Enum_DAThumb.MOV:
                        case Enum_DAThumb.ADD:
                        case Enum_DAThumb.SUB:
                        case Enum_DAThumb.VMOV:
                            // Only NotAccepted codes are pooled here; unlike Create, relink
                            // records do not force pooling.
                            if (code.Status == Enum_DAMachineCodeStatus.NotAccepted)
                            {
                                uint binaryimme = 0;
                                string strimme = string.Empty;
                                // The last operand is taken as the immediate. A register or label
                                // there leaves constvalue null and the code unchanged.
                                if (t.TryGetImme(t.Operands.Count() - 1, out binaryimme))
                                {
                                    constvalue = binaryimme;
                                    if (t.E == Enum_DAThumb.MOV ||
                                        t.E == Enum_DAThumb.VMOV)
                                    {
                                        // The thumb is changed in place, so the code object still
                                        // holds it. On later rounds its E is LDR or VLDR, and it
                                        // reaches the default case instead.
                                        t.E = Enum_DAThumb.LDR;
                                        if (t.TryGetSi(0, out strimme))
                                        {
                                            t.E = Enum_DAThumb.VLDR;
                                        }
                                        t.EnumSize = Enum_DAThumb_Size.Default;
                                        // A MOV rewritten to LDR is remembered with its value. On
                                        // later passes the instruction is no longer MOV, and the
                                        // default case still finds its constant through this map.
                                        constofthumbs.Add(t, binaryimme);
                                        change_consts = true;
                                    }
                                    else
                                    {
                                        // 如果超出指令范围，需要构建一段替代代码
                                        DAOperImmeExtend extend = new DAOperImmeExtend(t.E);
                                        // tload and tcalc become the two halves of the extension,
                                        // as in Create.
                                        DAThumb tload = new DAThumb(Enum_DAThumb.LDR,
                                            Enum_DAThumb_Size.Default,
                                            Enum_DAThumb_Condition.None);
                                        DAThumb tcalc = new DAThumb(t);
                                        if (t.TryGetSi(0, out strimme))
                                        {
                                            t.E = Enum_DAThumb.VLDR;
                                        }
                                        tload.Operands.Add(t.Operands[0]);
                                        // The load first gets "#value" as its last operand. It is
                                        // replaced by the slot label further down, once the slot
                                        // is known.
                                        tload.Operands.Add("#" + binaryimme.ToString());
                                        tcalc.Operands[tcalc.Operands.Count() - 1] = tload.Operands[0];
                                        extend.Load = tload;
                                        extend.Calc = tcalc;
                                        t = extend;
                                        // The extension is the key, because t now refers to it;
                                        // the default case finds it there in later rounds.
                                        constofthumbs.Add(t, binaryimme);
                                        // Determine encodes both parts. The resulting code is
                                        // added in place of the ADD/SUB code, and replaced keeps
                                        // that code from being added as well.
                                        DAMachineCode codeexp = Determine(extend);
                                        codelist_new.Add(codeexp);
                                        replaced = true;
                                        change_consts = true;
                                        if (ctx != null & iscall)
                                        {
                                            ctx.AddThumbReindics(t);
                                            ctx.Add(thumblist_new, extend);
                                        }
                                        else
                                        {
                                            thumblist_new.Add(extend);
                                        }
                                    }
                                }
                            }
                            break;
                        default:
                            uint savedconst = 0;
                            // For kinds not handled above, a constant stored in an earlier round
                            // is picked up again, so a rewritten load is pointed at the pool
                            // rebuilt this round.
                            if (constofthumbs.TryGetValue(t, out savedconst))
                            {
                                constvalue = savedconst;
                            }
                            break;
                    }
                    KeyValuePair<int, string> savedword;
                    // A thumb seen before reuses its stored label, because its "@" operand was
                    // replaced in that earlier round.
                    if (wordofthumbs.TryGetValue(t, out savedword))
                    {
                        wordlink = savedword;
                    }
                    else
                    {
                        // Only the first "@" operand of an instruction is taken.
                        for (int k = 0; k < t.Operands.Count(); k++)
                        {
                            string labelstr = t.Operands[k];
                            if (labelstr.StartsWith("@"))
                            {
                                string labelname = labelstr.SafeSub(1);
                                wordlink = new KeyValuePair<int, string>(k, labelname);
                                // The label is recorded on first sight, because the operand is
                                // replaced by a pool label below. Later passes would otherwise no
                                // longer see the "@" form.
                                wordofthumbs.Add(t, wordlink.Value);
                                break;
                            }
                        }
                    }
                    if (constvalue.HasValue)
                    {
                        uint value = constvalue.Value;
                        int constindex = 0;
                        // Equal constants and equal labels share one pool slot. A new slot is
                        // appended only when the value is not already present.
                        if (!wz.IndexOfConsts.TryGetValue(value, out constindex))
                        {
                            // New slots go at the end of wz.Items, so the slot index is the item
                            // count before adding. Constants are stored as decimal text, labels by
                            // name.
                            constindex = wz.Items.Count();
                            wz.IndexOfConsts.Add(value, constindex);
                            wz.Items.Add(value.ToString());
                        }
                        if (t is DAOperImmeExtend)
                        {
                            DAThumb tload = (t as DAOperImmeExtend).Load;
                            // For an extension, the slot label goes on the load, because the
                            // operation part already uses the loaded register.
                            tload.Operands[tload.Operands.Count() - 1] = wz.GetLabelString(constindex);
                        }
                        else
                        {
                            t.Operands[t.Operands.Count() - 1] = wz.GetLabelString(constindex);
                        }
                    }
                    if (wordlink.HasValue)
                    {
                        string labelname = wordlink.Value.Value;
                        int wordindex = 0;
                        if (!wz.IndexOfWords.TryGetValue(labelname, out wordindex))
                        {
                            wordindex = wz.Items.Count();
                            wz.IndexOfWords.Add(labelname, wordindex);
                            wz.Items.Add(labelname);
                        }
                        t.Operands[t.Operands.Count() - 1] = wz.GetLabelString(wordindex);
                    }
                    if (!replaced)
                    {
                        // Codes not replaced are carried over, though their thumb may have been
                        // rewritten in place above.
                        codelist_new.Add(code);
                        if (ctx != null & iscall)
                        {
                            ctx.AddThumbReindics(t);
                            ctx.Add(thumblist_new, t);
                        }
                        else
                        {
                            thumblist_new.Add(t);
                        }
                    }
                }
                // -->
                if (lad != null & iscall)
                {
                    // ThumbReindex runs after the walk has registered the whole list.
                    lad.ThumbReindex(DALad.ThumbReindexFlag.None);
                }
                thumblist = thumblist_new;
                ret.Codes.Clear();
                ret.Codes.AddRange(codelist_new);
                // Addresses are recomputed from the rebuilt list before any offset is worked out.
                ret.ManageAddress();
                // Offsets are refreshed for every code and item, now that pool slot labels and
                // addresses are known.
                foreach (var code in codelist_new)
                {
                    if (code is DAMachineCodeCollection)
                    {
                        foreach (var subcode in (code as DAMachineCodeCollection).Items)
                        {
                            Label2Offset(subcode);
                        }
                    }
                    else
                    {
                        Label2Offset(code);
                    }
                }
                //<!-- 移动常量区，让它与前一个常量区的距离接近 990
                change_order = false;
                // zonedistance counts the bytes since the previous zone, or since the start of the
                // list for the first zone.
                uint zonedistance = 0;
                if (ctx != null & iscall)
                {
                    ctx.ThumbIndex = 0;
                    ctx.ThumbReindics.Clear();
                    ctx.DebugThumbListClear();
                }
                for (int i = 0; i < ret.Codes.Count(); i++)
                {
                    DAMachineCode code = ret.Codes[i];
                    bool merged = false;
                    // wz is reused here for the zone at i, or null for an ordinary code.
                    wz = (code as DAMachineCodeCollection)?.ThumbEx as DAWordZone;
                    if (wz != null)
                    {
                        // A zone closer than 980 bytes to the previous one is pushed later, one
                        // instruction at a time, until the gap reaches 990. A zone further than
                        // 1000 bytes away is pulled earlier until the gap is at most 990. This
                        // keeps pools near the reach limit of the loads that use them.
                        if (!merged && zonedistance < 980)
                        {
                            while (!merged && zonedistance < 990)
                            {
                                // At the end of the list the zone cannot move further, so the loop
                                // stops there without marking a change.
                                if (i + 1 >= ret.Codes.Count())
                                {
                                    break;
                                }
                                // change_order is set once the zone is about to move or merge,
                                // even if it then moves only one step.
                                change_order = true;
                                // Two zones that become neighbours are merged by dropping the
                                // current one, and i is moved back to match. The gap is then not
                                // reset, so the next zone keeps counting from the previous one.
                                if ((ret.Codes[i + 1] as DAMachineCodeCollection)?.ThumbEx is DAWordZone)
                                {
                                    merged = true;
                                    // The zone at i is removed. The i-- and the for loop's i++
                                    // bring i back to the same position, which now holds the next
                                    // zone.
                                    ret.Codes.RemoveAt(i--);
                                    break;
                                }
                                // Reverse(i, 2) swaps the zone with the instruction after it,
                                // which moves the zone one step later. The moved instruction's
                                // size is counted into the gap.
                                ret.Codes.Reverse(i, 2);
                                // For example, a gap of 970 with a 4-byte code after the zone
                                // gives a gap of 974 with the zone one step later, and the loop
                                // goes on.
                                zonedistance += ret.Codes[i++].Size;
                            }
                        }
                        if (!merged && zonedistance > 1000)
                        {
                            // For example, a gap of 1010 with a 4-byte code just before the zone
                            // moves the zone in front of it, leaving 1006; this repeats until the
                            // gap is 990 or less.
                            while (!merged && zonedistance > 990)
                            {
                                change_order = true;
                                // At the front of the list the zone cannot move earlier;
                                // change_order is already set at that point.
                                if (i - 1 < 0)
                                {
                                    break;
                                }
                                if ((ret.Codes[i - 1] as DAMachineCodeCollection)?.ThumbEx is DAWordZone)
                                {
                                    merged = true;
                                    ret.Codes.RemoveAt(i--);
                                    break;
                                }
                                ret.Codes.Reverse(i - 1, 2);
                                // i-- follows the zone back to its new position.
                                zonedistance -= ret.Codes[i--].Size;
                            }
                        }
                        if (!merged)
                        {
                            // Once a zone has stayed in the list, counting restarts from it for
                            // the next zone.
                            zonedistance = 0;
                        }
                    }
                    else
                    {
                        zonedistance += code.Size;
                    }
                }
                if (change_order)
                {
                    ret.ManageAddress();
                    // codelist_new holds the same code objects as ret.Codes before the moves; the
                    // order does not matter for working out each code's offset.
                    foreach (var code in codelist_new)
                    {
                        if (code is DAMachineCodeCollection)
                        {
                            foreach (var subcode in (code as DAMachineCodeCollection).Items)
                            {
                                Label2Offset(subcode);
                            }
                        }
                        else
                        {
                            Label2Offset(code);
                        }
                    }
                }
                // -->
                //<!-- 4字节对齐 以及 cbz cbnz 的包装与解包
                change_size = false;
                // Fresh lists for the alignment and CBZ/CBNZ pass; they replace ret.Codes only if
                // something changed.
                thumblist_new = new List<DAThumb>();
                codelist_new = new List<DAMachineCode>();
                if (ctx != null & iscall)
                {
                    ctx.ThumbIndex = 0;
                    ctx.ThumbReindics.Clear();
                    ctx.DebugThumbListClear();
                }
                for (int i = 0; i < ret.Codes.Count(); i++)
                {
                    DAMachineCode code = ret.Codes[i];
                    DAThumb t = code.Thumb;
                    bool to_align_4 = false;
                    bool replaced = false;
                    if (code is DAMachineCodeCollection)
                    {
                        t = (code as DAMachineCodeCollection).ThumbEx;
                    }
                    if (ctx != null & iscall)
                    {
                        ctx.AddThumbReindics(t);
                    }
                    switch (t.E)
                    {
                        case Enum_DAThumb.WORD_ZONE:
                            if (code is DAMachineCodeCollection)
                            {
                                // As in Create, Items[1], the first data word, is the part of the
                                // zone that has to be word aligned.
                                to_align_4 = ((code as DAMachineCodeCollection).Items[1].Address & 0x03) != 0;
                            }
                            break;
                        case Enum_DAThumb.VLDR:
                        case Enum_DAThumb.VSTR:
                            to_align_4 = (code.Address & 0x03) != 0;
                            break;
                    }
                    if (to_align_4)
                    {
                        // Unlike Create, addresses are not shifted during this pass; ManageAddress
                        // after the pass recomputes them from the new list.
                        DAThumb lastt = thumblist_new.LastOrDefault();
                        if (lastt != null &&
                            lastt.E == Enum_DAThumb.NOP)
                        {
                            thumblist_new.RemoveAt(thumblist_new.Count() - 1);
                            codelist_new.RemoveAt(codelist_new.Count() - 1);
                            change_size = true;
                        }
                        else
                        {
                            lastt = new DAThumb(Enum_DAThumb.NOP,
                                Enum_DAThumb_Size.Default,
                                Enum_DAThumb_Condition.None);
                            DAMachineCode lastc = Determine(lastt);
                            if (ctx != null & iscall)
                            {
                                ctx.Add(thumblist_new, lastt);
                            }
                            else
                            {
                                thumblist_new.Add(lastt);
                            }
                            codelist_new.Add(lastc);
                            change_size = true;
                        }
                    }
                    if (t.E == Enum_DAThumb.CBZ ||
                        t.E == Enum_DAThumb.CBNZ)
                    {
                        // A wrapped CBZ/CBNZ is a DACBExtend inside a collection; a bare one is a
                        // simple code.
                        if (t is DACBExtend)
                        {
                            // 如果跳转距离足够近，就解除包装
                            DACBExtend cbez = t as DACBExtend;
                            DAMachineCodeCollection codec = code as DAMachineCodeCollection;
                            // The last item of the wrapper is its branch, and the last item of
                            // that branch's thumb holds the branch immediate.
                            DADetailThumb lastthumb = codec.Items.LastOrDefault().Thumb;
                            DADetailThumbImmediate lastimme = lastthumb.Items.LastOrDefault() as DADetailThumbImmediate;
                            // A wrapped CBZ/CBNZ whose final branch immediate is below 100 is
                            // tried as the short form again. The swap is kept only when the short
                            // form fully encodes.
                            if (lastimme != null && lastimme.Value < 100)
                            {
                                // tshort is a plain thumb copied from the wrapper, giving the
                                // short form to try.
                                DAThumb tshort = new DAThumb(cbez);
                                DAMachineCode codeshort = Determine(tshort);
                                // The short code takes the wrapper's address, so its offset is
                                // measured from where it would sit.
                                codeshort.Address = code.Address;
                                // The short form carries its label in operand 1, so slot 0 is
                                // padded with null to line LinkedLabels up with the operands.
                                codeshort.LinkedLabels.Add(null);
                                codeshort.LinkedLabels.Add(codec.Items[1].LinkedLabels[0]);
                                // Label2Offset writes the real offset and encodes again; Finished
                                // means the short form fits at this distance.
                                Label2Offset(codeshort);
                                if (codeshort.Status == Enum_DAMachineCodeStatus.Finished)
                                {
                                    codelist_new.Add(codeshort);
                                    replaced = true;
                                    change_size = true;
                                    if (ctx != null & iscall)
                                    {
                                        ctx.AddThumbReindics(t);
                                        ctx.Add(thumblist_new, tshort);
                                    }
                                    else
                                    {
                                        thumblist_new.Add(tshort);
                                    }
                                }
                            }
                        }
                        else if (code.Status == Enum_DAMachineCodeStatus.NotAccepted)
                        {
                            // 如果没有包装，就自动包装
                            DACBExtend cbez = new DACBExtend(t.E, t.Operands[0], t.Operands[1]);
                            DAMachineCode codeexp = Determine(cbez);
                            if (codeexp is DAMachineCodeCollection)
                            {
                                (codeexp as DAMachineCodeCollection).Items[1].LinkedLabels.Add(code.LinkedLabels[1]);
                            }
                            codelist_new.Add(codeexp);
                            replaced = true;
                            change_size = true;
                            if (ctx != null & iscall)
                            {
                                ctx.AddThumbReindics(t);
                                ctx.Add(thumblist_new, cbez);
                            }
                            else
                            {
                                thumblist_new.Add(cbez);
                            }
                        }
                    }
                    if (!replaced)
                    {
                        codelist_new.Add(code);
                        if (ctx != null & iscall)
                        {
                            ctx.AddThumbReindics(t);
                            ctx.Add(thumblist_new, t);
                        }
                        else
                        {
                            thumblist_new.Add(t);
                        }
                    }
                }
                // Only a changed size rebuilds the list, recomputes addresses and refreshes all
                // offsets; otherwise this round's list is kept.
                if (change_size)
                {
                    if (lad != null & iscall)
                    {
                        lad.ThumbReindex(DALad.ThumbReindexFlag.None);
                    }
                    thumblist = thumblist_new;
                    ret.Codes.Clear();
                    ret.Codes.AddRange(codelist_new);
                    ret.ManageAddress();
                    foreach (var code in codelist_new)
                    {
                        if (code is DAMachineCodeCollection)
                        {
                            foreach (var subcode in (code as DAMachineCodeCollection).Items)
                            {
                                Label2Offset(subcode);
                            }
                        }
                        else
                        {
                            Label2Offset(code);
                        }
                    }
                }
                // -->
            } while (change_consts || change_order || change_size);
            return ret;
        }
        /// <summary>
        /// 优先使用查表的组装方式，失败时回到常规组装
        /// </summary>
        public DAMachineCodeProgram Create3(DALad lad, string entryname, IList<DAThumb> thumblist, bool iscall)
        {
            try
            {
                // The lookup tables are set up on every call before the fast path runs. Any
                // exception from it falls back to the regular Create.
                DAMachineCBooster.SetupThumbLookup(DADFullTree.Thumb2_ThumbFamilyOfThumb);
                DAMachineCBooster.SetupArmLookup(DADFullTree.Thumb2_ArmFamilyOfThumb);
                DAMachineCBooster.SetupAsmTrees();
                return DAMachineCBooster.NormalizeThumb(lad, entryname, thumblist, iscall);
            }
            catch (Exception)
            {
                // The fallback gets the same arguments and runs the plain Create, not Create2.
                return Create(lad, entryname, thumblist, iscall);
            }
        }
        /// <summary>
        /// 分页组装机器码
        /// </summary>
        /// <param name="lad">作为检查目标的梯子</param>
        /// <param name="thumblist">指令列表</param>
        /// <param name="pbas">页的预定位置</param>
        /// <param name="pba2lads">页对应梯子的位置</param>
        /// <param name="cba2lads">代码对应梯子的位置</param>
        /// <param name="firstpage">第一页</param>
        /// <param name="pagemanager">页管理器</param>
        /// <returns></returns>
        public DAMachineCodeProgram Create(DALad lad, string entryname, List<DAThumb> thumblist,
            List<DAMachinePageBookAt> pbas, List<DAMachinePageBookAt2Lad> pba2lads, List<DAMachineCodeBookAt2Lad> cba2lads,
            DAMachinePage firstpage, DAMachinePageManager pagemanager)
        {
            // Lays code out across pages from pagemanager: sizes are estimated, a new page or pool
            // is started when the page budget or the literal reach runs out, and the layout can
            // rewind to booked positions from pbas. After layout, each page's zones are filled as
            // in Create, labels are linked across pages, CBZ/CBNZ are widened and alignment is
            // checked, and relinks are recomputed.
            DAMachineCodeProgram program = new DAMachineCodeProgram(entryname);
            DALadExeContext exectx = lad?.ExeCtx;
            ILibrary library = App.MC.Pro.CreatingLibrary;
            // newcodes and newlist are scratch lists shared by several phases; the relink walk,
            // the layout and the alignment pass each clear them before use.
            List<DAMachineCode> newcodes = new List<DAMachineCode>();
            List<DAThumb> newlist = new List<DAThumb>();
            // Paging with relinks only applies when both ladder-mapping lists are supplied.
            // Without them the relink steps are skipped.
            bool iscall = pba2lads != null && cba2lads != null;
            // i is declared at method level because the nextpage lambda rewinds it to a save
            // point's ThumbIter.
            int i = 0;

            foreach (DAThumb t in thumblist)
            {
                var c = Determine(t);
                program.Codes.Add(c);
            }
            for (i = 0; i < program.Codes.Count(); i++)
            {
                var c = program.Codes[i];
                if (c.Status == Enum_DAMachineCodeStatus.NotAccepted)
                {
                    if (c.Thumb.E == Enum_DAThumb.PUSH)
                    {
                        DAThumb t = new DAThumb(Enum_DAThumb.STMDB, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        // The page-start flag is copied, so the rewrite does not allow a page
                        // break where the original instruction forbade one.
                        t.DisabledAsPageStart = c.Thumb.DisabledAsPageStart;
                        t.Operands.Add("sp");
                        t.Operands.Add(c.Thumb.Operands[0]);
                        program.Codes[i] = c = Determine(t);
                    }
                    else if (c.Thumb.E == Enum_DAThumb.POP)
                    {
                        DAThumb t = new DAThumb(Enum_DAThumb.LDMIA, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        t.DisabledAsPageStart = c.Thumb.DisabledAsPageStart;
                        t.Operands.Add("sp");
                        t.Operands.Add(c.Thumb.Operands[0]);
                        program.Codes[i] = c = Determine(t);
                    }
                }
            }
            Dictionary<DAMachineCode, DALibThumbInfoRelink> appendinitrelinks =
                new Dictionary<DAMachineCode, DALibThumbInfoRelink>();
            // Here && is used where Create uses &; with bool operands both give the same result.
            if (exectx != null && iscall)
            {
                if (library != null)
                {
                    int jcheck = 0;
                    exectx.ThumbIndex = 0;
                    for (i = 0; i < program.Codes.Count(); i++)
                    {
                        DAMachineCode code = program.Codes[i];
                        for (; jcheck < exectx.TiRelinks.Count(); jcheck++)
                        {
                            DALibThumbInfoRelink timod = exectx.TiRelinks[jcheck];
                            if (timod.ThumbIndex == exectx.ThumbIndex)
                            {
                                appendinitrelinks.Add(code, timod);
                            }
                            if (timod.ThumbIndex > exectx.ThumbIndex)
                            {
                                break;
                            }
                        }
                        if (code is DAMachineCodeCollection)
                        {
                            exectx.Add(newlist, (code as DAMachineCodeCollection).ThumbEx);
                        }
                        else
                        {
                            exectx.Add(newlist, code.Thumb);
                        }
                    }
                }
                exectx.ThumbIndex = 0;
                exectx.ThumbReindics.Clear();
                exectx.DebugThumbListClear();
                newlist.Clear();
            }
            // Layout phase: program.Codes is walked with running estimates per page and per pool,
            // and codes are emitted into newcodes and newlist, closing pools and pages as limits
            // are reached.
            if (lad != null)
            {
                //<!-- 分页 并安排常量区的位置
                DAMachinePage page = firstpage;
                // wz is the pool of the current section. It is replaced whenever a page or a pool
                // is closed.
                DAWordZone wz = lad.CreateWordZone();
                // saves collects the save points passed on the current page; nextpage rewinds to
                // the last one and then clears them all.
                List<DAMachinePageSavePoint> saves = new List<DAMachinePageSavePoint>();
                int ipba = 0;
                int icba = 0;
                // address is a running estimate in bytes from the start of the current page.
                // addsize starts at 4 for a pool header and grows with each pool word and each
                // reach charge; it is what the page test adds to page.Position.
                int address = 0;
                uint addsize = 4;
                // first_ldr and first_vldr mark the first integer and float literal users since
                // the current pool opened, with their estimated addresses; they bound how far the
                // pool may drift from them.
                DAThumb first_ldr = null;
                int first_ldr_address = -1;
                DAThumb first_vldr = null;
                int first_vldr_address = -1;
                // ldr_list and ldr_addrs hold integer literal users and their addresses;
                // ldr_list_scan counts how many have already been charged as out of narrow reach.
                List<DAThumb> ldr_list = new List<DAThumb>();
                List<int> ldr_addrs = new List<int>();
                int ldr_list_scan = 0;
                // cbstack and cbaddrs hold pending CBZ/CBNZ thumbs and their addresses, matched
                // against later labels from the top of the stack.
                List<DAThumb> cbstack = new List<DAThumb>();
                List<int> cbaddrs = new List<int>();
                // newpbas and newpba2lads collect the bookings actually used, one pair per page
                // change; they replace pbas and pba2lads at the end.
                List<DAMachinePageBookAt> newpbas = new List<DAMachinePageBookAt>();
                List<DAMachinePageBookAt2Lad> newpba2lads = new List<DAMachinePageBookAt2Lad>();
                newlist.Clear();
                newcodes.Clear();
                // exectx is used without a null check from here on, so this path requires a ladder
                // that has an execution context.
                exectx.ThumbIndex = 0;
                exectx.ThumbReindics.Clear();
                // 换到下一页
                Action nextpage = () =>
                {
                    DAMachinePageBookAt bookat = null;
                    DAMachinePageBookAt2Lad bookat2lad = null;
                    DAMachinePage lastpage = page;
                    if (saves.Count() > 0)
                    {
                        // 回到预定的位置
                        DAMachinePageSavePoint save = saves.LastOrDefault();
                        page = pagemanager.GetPage(save.BookAt.PageIndex);
                        bookat = save.BookAt.Clone();
                        bookat2lad = save.BookAt2Lad.Clone();
                        // nextpage rewinds to the last booked position. Code and thumbs emitted
                        // after it are dropped, and the pool as it was at that point is restored.
                        // Pages booked by earlier save points are given back to the manager.
                        i = save.ThumbIter;
                        // Both lists are cut back to their lengths at the save point; a list
                        // already that short is left alone.
                        if (save.CodeIndex < newcodes.Count())
                        {
                            newcodes.RemoveRange(save.CodeIndex, newcodes.Count() - save.CodeIndex);
                        }
                        if (save.ThumbIndex < newlist.Count())
                        {
                            newlist.RemoveRange(save.ThumbIndex, newlist.Count() - save.ThumbIndex);
                        }
                        // The save point's pool closes the rewound code, so exactly the pool
                        // entries gathered before the save point are emitted.
                        if (save.WordZone != null)
                        {
                            DAMachineCode savezonecode = Determine(save.WordZone);
                            newcodes.Add(savezonecode);
                            newlist.Add(save.WordZone);
                        }
                        // The last save point's page is the one being reused above, so it is not
                        // freed.
                        for (int k = 0; k < saves.Count() - 1; k++)
                        {
                            pagemanager.SetFree(saves[k].BookAt.PageIndex);
                        }
                        saves.Clear();
                    }
                    else
                    {
                        // Without a save point, the current pool closes the page as it stands.
                        if (wz != null)
                        {
                            DAMachineCode zonecode = Determine(wz);
                            newcodes.Add(zonecode);
                            newlist.Add(wz);
                        }
                        DAMachineCodeBookAt2Lad cba0 = null;
                        DAMachineCodeBookAt2Lad cba1 = null;
                        if (cba2lads != null)
                        {
                            // cba2lads is walked forward until the entry for the current
                            // ThumbIndex. The entry found and the one after it give the ladder
                            // positions recorded for the new page.
                            while (icba < cba2lads.Count() && cba2lads[icba].ThumbIndex > exectx.ThumbIndex)
                            {
                                icba++;
                            }
                            if (icba < cba2lads.Count())
                            {
                                cba0 = cba2lads[icba];
                            }
                            if (icba + 1 < cba2lads.Count())
                            {
                                cba1 = cba2lads[icba + 1];
                            }
                        }
                        // GetFree supplies the next page, and its index is recorded in both
                        // bookings.
                        page = pagemanager.GetFree();
                        bookat = new DAMachinePageBookAt();
                        bookat.PageIndex = page.Index;
                        bookat.ThumbIndex = exectx.ThumbIndex;
                        bookat2lad = new DAMachinePageBookAt2Lad();
                        bookat2lad.PageIndex = page.Index;
                        if (cba0 != null)
                        {
                            bookat2lad.N0 = cba0.N;
                            bookat2lad.Y0 = cba0.Y;
                            bookat2lad.ZoneThumbIndex = cba0.ThumbIndex;
                            // The stored ThumbIndex is relative to the entry found: a booking at 7
                            // with cba0 at 5 records 2.
                            bookat2lad.ThumbIndex = bookat.ThumbIndex - cba0.ThumbIndex;
                        }
                        if (cba1 != null)
                        {
                            bookat2lad.N1 = cba1.N;
                            bookat2lad.Y1 = cba1.Y;
                        }
                    }
                    // The page just left is stored under its index. A page reached again through a
                    // save point overwrites its earlier code list instead of adding a second one.
                    if (lastpage != null)
                    {
                        int lastindex = lastpage.Index;
                        // ToList copies newcodes, because newcodes is cleared below and reused for
                        // the next page.
                        List<DAMachineCode> lastcodes = newcodes.ToList();
                        program.PageOrders.Add(lastindex);
                        if (!program.Page2Codes.ContainsKey(lastindex))
                        {
                            program.Page2Codes.Add(lastindex, lastcodes);
                        }
                        else
                        {
                            program.Page2Codes[lastindex] = lastcodes;
                        }
                    }
                    // Each page change adds exactly one booking pair, taken from the save point or
                    // made fresh.
                    newpbas.Add(bookat);
                    newpba2lads.Add(bookat2lad);
                    // All running estimates restart for the new page, which begins at address 0
                    // with a new, empty pool.
                    address = 0;
                    addsize = 4;
                    first_ldr = null;
                    first_ldr_address = -1;
                    first_vldr = null;
                    first_vldr_address = -1;
                    ldr_list.Clear();
                    ldr_list_scan = 0;
                    ldr_addrs.Clear();
                    cbstack.Clear();
                    cbaddrs.Clear();
                    newcodes.Clear();
                    wz = lad.CreateWordZone();
                };
                // 结束当前常量区，换到下一个常量区
                Action nextwordzone = () =>
                {
                    DAMachineCode closedzonecode = Determine(wz);
                    newcodes.Add(closedzonecode);
                    newlist.Add(wz);
                    // A zone costs a 4-byte header plus 4 bytes per distinct constant and per
                    // distinct label word. That amount is added to the address so that later
                    // distances include the pool.
                    address += 4;
                    address += 4 * wz.IndexOfConsts.Count();
                    address += 4 * wz.IndexOfWords.Count();
                    wz = lad.CreateWordZone();
                    // addsize grows by 4 for the header of the pool just opened.
                    addsize += 4;
                    // The new pool has no users yet, so the reach markers and the integer user
                    // list start over.
                    first_ldr = null;
                    first_ldr_address = -1;
                    first_vldr = null;
                    first_vldr_address = -1;
                    ldr_list.Clear();
                    ldr_list_scan = 0;
                    ldr_addrs.Clear();
                };
                i = 0;
                // A while loop is used because nextpage may move i back to a save point, so the
                // same codes are laid out again.
                while (i < program.Codes.Count())
                {
                    DAMachineCode code = program.Codes[i];
                    DAThumb t = code.Thumb;
                    // When i reaches a booked ThumbIndex a save point is taken; several bookings
                    // at the same index each add one.
                    while (pbas != null && pba2lads != null &&
                        ipba < pbas.Count() &&
                        pbas[ipba].ThumbIndex == i)
                    {
                        DAMachinePageSavePoint save = new DAMachinePageSavePoint();
                        save.BookAt = pbas[ipba];
                        save.BookAt2Lad = pba2lads[ipba];
                        // CodeIndex and ThumbIndex are the lengths of newcodes and newlist at this
                        // point, which nextpage cuts both lists back to.
                        save.CodeIndex = newcodes.Count();
                        save.ThumbIndex = newlist.Count();
                        save.ThumbIter = i;
                        // The pool is cloned, so that rewinding to this point brings back exactly
                        // the pool entries collected before it.
                        save.WordZone = wz.Clone();
                        saves.Add(save);
                        ipba++;
                    }
                    // Every instruction starts from a pessimistic 6-byte estimate. Real sizes only
                    // override it for plain instructions, so the page budget errs on the large
                    // side.
                    uint size = 6;
                    if (t is DADetailLabelTargeted &&
                        (t.E == Enum_DAThumb.CBZ || t.E == Enum_DAThumb.CBNZ))
                    {
                        size = 6;
                        // The CBZ/CBNZ stays costed at 6 until its label is seen; its address goes
                        // on cbaddrs for that check.
                        cbstack.Add(t);
                        cbaddrs.Add(address);
                    }
                    else if (t.E == Enum_DAThumb.LABEL)
                    {
                        // A label takes no space; it only settles pending CBZ/CBNZ entries.
                        size = 0;
                        // 跳转距离足够近的 cbz cbnz 不需要包装
                        while (cbstack.Count() > 0)
                        {
                            DAThumb cbthumb = cbstack.LastOrDefault();
                            int cbaddress = cbaddrs.LastOrDefault();
                            // Only the innermost pending CBZ/CBNZ is matched. The loop stops at
                            // the first one that targets a different label, so branches to labels
                            // further on stay pending.
                            if (!cbthumb.Operands[1].Equals(t.Operands[0]))
                            {
                                break;
                            }
                            // A CBZ/CBNZ was costed at 6 bytes as if widened. If its label lands
                            // less than 128 bytes later, it stays a 2-byte short form, so 4 bytes
                            // are given back from both the running address and the page budget.
                            if (address - cbaddress < 128)
                            {
                                // For example, a CBZ at 40 whose label comes at 100 gives 60,
                                // below 128, so address and addsize both drop by 4.
                                address -= 4;
                                addsize -= 4;
                            }
                            cbstack.RemoveAt(cbstack.Count() - 1);
                            cbaddrs.RemoveAt(cbaddrs.Count() - 1);
                        }
                    }
                    else
                    {
                        // Other codes use their encoded size.
                        size = code.Size;
                    }
                    bool isfloat = false;
                    string strsi = null;
                    int offset = 0;
                    // isfloat is true for a VLDR/VSTR whose operand 1 is not read as an address
                    // with offset, and for a MOV/VMOV where TryGetSi succeeds on operand 0.
                    if (t.E == Enum_DAThumb.VLDR ||
                        t.E == Enum_DAThumb.VSTR)
                    {
                        if (!t.TryGetAddressAndOffset(1, out strsi, out offset))
                        {
                            isfloat = true;
                        }
                    }
                    if (t.E == Enum_DAThumb.MOV ||
                        t.E == Enum_DAThumb.VMOV)
                    {
                        if (t.TryGetSi(0, out strsi))
                        {
                            isfloat = true;
                        }
                    }
                    uint? constvalue = null;
                    if (t.E == Enum_DAThumb.MOV ||
                        t.E == Enum_DAThumb.VMOV ||
                        t.E == Enum_DAThumb.ADD ||
                        t.E == Enum_DAThumb.SUB)
                    {
                        // 如果没有被接受 或者 是被追加的
                        if (code.Status == Enum_DAMachineCodeStatus.NotAccepted ||
                            appendinitrelinks.ContainsKey(code))
                        {
                            // Same pooling test as Create: NotAccepted codes and codes that carry
                            // a relink are candidates.
                            uint binaryimme = 0;
                            // A constant already in the current pool adds no new word and is not
                            // treated as a new literal user.
                            if (t.TryGetImme(t.Operands.Count() - 1, out binaryimme) &&
                                !wz.IndexOfConsts.ContainsKey(binaryimme))
                            {
                                constvalue = binaryimme;
                                if (isfloat && first_vldr == null)
                                {
                                    first_vldr = t;
                                    first_vldr_address = address;
                                }
                                if (!isfloat && first_ldr == null)
                                {
                                    first_ldr = t;
                                    first_ldr_address = address;
                                }
                            }
                        }
                    }
                    List<string> newwords = new List<string>();
                    // Every "@label" operand not yet in the current pool is a new word for it, and
                    // may set a reach marker.
                    foreach (string labelstr in t.Operands)
                    {
                        if (labelstr.StartsWith("@"))
                        {
                            string labelname = labelstr.SafeSub(1);
                            if (!wz.IndexOfWords.ContainsKey(labelname))
                            {
                                newwords.Add(labelname);
                                if (isfloat && first_vldr == null)
                                {
                                    first_vldr = t;
                                    first_vldr_address = address;
                                }
                                if (!isfloat && first_ldr == null)
                                {
                                    first_ldr = t;
                                    first_ldr_address = address;
                                }
                            }
                        }
                    }
                    // Codes that add a new pool word count as literal users, with size estimates
                    // for their rewritten forms.
                    if (constvalue.HasValue || newwords.Count() > 0)
                    {
                        if (!isfloat)
                        {
                            // Only integer users are tracked for the 1020-byte narrow reach test
                            // below.
                            ldr_list.Add(t);
                            ldr_addrs.Add(address);
                        }
                        switch (t.E)
                        {
                            case Enum_DAThumb.MOV:
                            case Enum_DAThumb.LDR:
                            case Enum_DAThumb.VLDR:
                            case Enum_DAThumb.VMOV:
                                // These sizes are estimates of the rewritten form. An integer
                                // MOV/LDR becomes a 2-byte literal load and a float one a 4-byte
                                // VLDR. ADD/SUB become load plus operate (6 bytes, or 8 bytes for
                                // float).
                                size = (uint)(isfloat ? 4 : 2);
                                break;
                            default:
                                size = (uint)(isfloat ? 8 : 6);
                                break;
                        }
                    }
                    // Every code is emitted here unchanged; pool placement and rewriting happen in
                    // the linking phase.
                    newcodes.Add(code);
                    exectx.AddThumbReindics(t);
                    exectx.Add(newlist, t);
                    // address grows by the estimate, not by the encoded size.
                    address += (int)size;
                    if (wz != null)
                    {
                        // Each new constant and each new label costs 4 bytes of page budget for
                        // its pool word.
                        if (constvalue.HasValue)
                        {
                            addsize += 4;
                            // The value stored is the code index, not a pool slot. Initialize in
                            // the linking pass turns these into slot positions.
                            wz.IndexOfConsts.Add(constvalue.Value, i);
                        }
                        foreach (string labelname in newwords)
                        {
                            addsize += 4;
                            wz.IndexOfWords.Add(labelname, i);
                        }
                    }
                    // Once an integer literal load sits more than 1020 bytes before the current
                    // address, its narrow form can no longer reach the pool. Each such load is
                    // charged 2 more bytes, once, by moving ldr_list_scan forward.
                    while (ldr_list_scan < ldr_addrs.Count() &&
                        address - ldr_addrs[ldr_list_scan] > 1020)
                    {
                        addsize += 2;
                        address += 2;
                        ldr_list_scan++;
                    }
                    // If the page cannot hold the code plus the pending pool words, the code moves
                    // to a fresh page. i-- together with the i++ below processes the same
                    // instruction again there. When a save point exists, nextpage has already
                    // reset i to that point.
                    if (page.Position + addsize > DAMachinePage.Capacity)
                    {
                        nextpage();
                        i--;
                    }
                    else if ((first_ldr != null && address - first_ldr_address >= 4000) ||
                             (first_vldr != null && address - first_vldr_address >= 1000))
                    {
                        // A pool is closed inside the page when an integer user is 4000 bytes back
                        // or a float user 1000 bytes back. For example, a first integer user at
                        // 200 and a current address of 4200 give 4000, so the pool closes after
                        // this code.
                        nextwordzone();
                    }
                    i++;
                }
                // The pool still open at the end closes the last page.
                if (wz != null)
                {
                    DAMachineCode zonecode = Determine(wz);
                    newcodes.Add(zonecode);
                    newlist.Add(wz);
                }
                // The last page is stored as nextpage would store it, since the loop ends without
                // closing it.
                if (page != null)
                {
                    int pageindex = page.Index;
                    List<DAMachineCode> pagecodes = newcodes.ToList();
                    program.PageOrders.Add(pageindex);
                    if (!program.Page2Codes.ContainsKey(pageindex))
                    {
                        program.Page2Codes.Add(pageindex, pagecodes);
                    }
                    else
                    {
                        program.Page2Codes[pageindex] = pagecodes;
                    }
                }
                thumblist = newlist;
                // The caller's lists are updated in place with the bookings used, so the caller
                // sees the pages actually opened.
                if (pbas != null)
                {
                    pbas.Clear();
                    pbas.AddRange(newpbas);
                }
                if (pba2lads != null)
                {
                    pba2lads.Clear();
                    pba2lads.AddRange(newpba2lads);
                }
                // -->
            }
            // Linking phase per page, in PageOrders order. tofrom restarts at 0 for every page, so
            // a pool never collects users from another page.
            if (lad != null)
            {
                //<!-- 常量区连接
                exectx.ThumbIndex = 0;
                exectx.ThumbReindics.Clear();
                exectx.DebugThumbListClear();
                newlist.Clear();
                foreach (int pageindex in program.PageOrders)
                {
                    int tofrom = 0;
                    List<DAMachineCode> pagecodes = program.Page2Codes[pageindex];
                    for (int izone = 0; izone < pagecodes.Count(); izone++)
                    {
                        DAMachineCode wzcode = pagecodes[izone];
                        if (wzcode is DAMachineCodeCollection)
                        {
                            DAMachineCodeCollection oldwzcodec = wzcode as DAMachineCodeCollection;
                            DAThumb wzt = oldwzcodec.ThumbEx;
                            if (wzt is DAWordZone)
                            {
                                DAWordZone wordzone = wzt as DAWordZone;
                                // Initialize runs first; the entries were already gathered during
                                // layout, so there is no separate collection pass as in Create.
                                wordzone.Initialize();
                                for (int j = tofrom; j < izone; j++)
                                {
                                    var xcode = pagecodes[j];
                                    DAThumb xthumb = xcode.Thumb;
                                    bool iscoderelinked = false;
                                    if (xthumb.E == Enum_DAThumb.MOV ||
                                        xthumb.E == Enum_DAThumb.VMOV ||
                                        xthumb.E == Enum_DAThumb.ADD ||
                                        xthumb.E == Enum_DAThumb.SUB)
                                    {
                                        // 如果没有被接受 或者 是被追加的
                                        if (xcode.Status == Enum_DAMachineCodeStatus.NotAccepted ||
                                            appendinitrelinks.ContainsKey(xcode))
                                        {
                                            uint binaryimme = 0;
                                            string strimme = string.Empty;
                                            int indices = 0;
                                            if (xthumb.TryGetImme(xthumb.Operands.Count() - 1, out binaryimme) == false ||
                                                wordzone.IndexOfConsts.TryGetValue(binaryimme, out indices) == false)
                                            {
                                                // 不是常量
                                                continue;
                                            }
                                            // 是常量
                                            if (xthumb.E == Enum_DAThumb.MOV ||
                                                xthumb.E == Enum_DAThumb.VMOV)
                                            {
                                                xthumb.E = Enum_DAThumb.LDR;
                                                if (xthumb.TryGetSi(0, out strimme))
                                                {
                                                    xthumb.E = Enum_DAThumb.VLDR;
                                                }
                                                xthumb.EnumSize = Enum_DAThumb_Size.Default;
                                                xthumb.Operands[xthumb.Operands.Count() - 1] =
                                                    wordzone.GetLabelString(indices);
                                                if (xthumb is DADetailThumb)
                                                {
                                                    (xthumb as DADetailThumb).Analyze();
                                                }
                                            }
                                            else
                                            {
                                                // 如果超出指令范围，需要构建一段替代代码
                                                DAOperImmeExtend extend = new DAOperImmeExtend(xthumb.E);
                                                DAThumb t = new DAThumb(Enum_DAThumb.LDR,
                                                    Enum_DAThumb_Size.Default,
                                                    Enum_DAThumb_Condition.None);
                                                DAThumb t2 = new DAThumb(xthumb);
                                                if (xthumb.TryGetSi(0, out strimme))
                                                {
                                                    xthumb.E = Enum_DAThumb.VLDR;
                                                }
                                                t.Operands.Add(xthumb.Operands[0]);
                                                t.Operands.Add(wordzone.GetLabelString(indices));
                                                t2.Operands[t2.Operands.Count() - 1] = t.Operands[0];
                                                extend.Load = t;
                                                extend.Calc = t2;
                                                xthumb = extend;
                                                // The extension replaces the code in the page's list
                                                // at the same index.
                                                pagecodes[j] = Determine(extend);
                                                if (exectx != null && iscall)
                                                {
                                                    iscoderelinked = true;
                                                    exectx.AddThumbReindics(xthumb);
                                                    exectx.Add(newlist, extend);
                                                }
                                            }
                                        }
                                    }
                                    for (int k = 0; k < xthumb.Operands.Count(); k++)
                                    {
                                        string labelstr = xthumb.Operands[k];
                                        if (labelstr.StartsWith("@"))
                                        {
                                            string labelname = labelstr.SafeSub(1);
                                            int index = 0;
                                            if (wordzone.IndexOfWords.TryGetValue(labelname, out index))
                                            {
                                                xthumb.Operands[k] = wordzone.GetLabelString(index);
                                                if (xthumb is DADetailThumb)
                                                {
                                                    (xthumb as DADetailThumb).Analyze();
                                                }
                                            }
                                        }
                                    }
                                    // As in Create, codes already registered as extensions are
                                    // skipped here.
                                    if (!iscoderelinked && exectx != null && iscall)
                                    {
                                        if (xcode is DAMachineCodeCollection)
                                        {
                                            oldwzcodec = xcode as DAMachineCodeCollection;
                                            exectx.AddThumbReindics(oldwzcodec.ThumbEx);
                                            exectx.Add(newlist, oldwzcodec.ThumbEx);
                                        }
                                        else
                                        {
                                            exectx.AddThumbReindics(xthumb);
                                            exectx.Add(newlist, xthumb);
                                        }
                                    }
                                }
                                // The filled pool is encoded again and put back at its index, and
                                // the next pool on this page collects from after it.
                                wzcode = Determine(wordzone);
                                pagecodes[izone] = wzcode;
                                tofrom = izone + 1;
                            }
                        }
                    }
                }
                // ThumbReindex runs once, after all pages were walked.
                if (lad != null && iscall)
                {
                    lad.ThumbReindex(DALad.ThumbReindexFlag.None);
                }
                // -->
            }
            // Page-aware addresses are assigned before labels are registered, so offsets use page
            // positions.
            program.ManageAddress(pagemanager, false);
            // One label table covers all pages, so a branch can name a label placed on another
            // page.
            codeoflabels.Clear();
            foreach (List<DAMachineCode> pagecodes in program.Page2Codes.Values)
            {
                foreach (var code in pagecodes)
                {
                    if (code is DAMachineCodeCollection)
                    {
                        DAMachineCodeCollection codec = (code as DAMachineCodeCollection);
                        foreach (var subcode in codec.Items)
                        {
                            AddToCodeOfLabels(subcode);
                        }
                        codec.Update();
                    }
                    else
                    {
                        AddToCodeOfLabels(code);
                    }
                }
            }
            foreach (List<DAMachineCode> pagecodes in program.Page2Codes.Values)
            {
                foreach (var code in pagecodes)
                {
                    if (code is DAMachineCodeCollection)
                    {
                        DAMachineCodeCollection codec = (code as DAMachineCodeCollection);
                        foreach (var subcode in codec.Items)
                        {
                            LinkLabel(subcode);
                        }
                        codec.Update();
                    }
                    else
                    {
                        LinkLabel(code);
                    }
                }
            }
            // <!-- 标签转偏移地址 b 指令 计算偏移
            bool change_size = false;
            // Widening loop over pages in PageOrders order, as in Create.
            do
            {
                exectx.ThumbIndex = 0;
                exectx.ThumbReindics.Clear();
                exectx.DebugThumbListClear();
                newlist.Clear();
                change_size = false;
                foreach (int pageindex in program.PageOrders)
                {
                    List<DAMachineCode> pagecodes = program.Page2Codes[pageindex];
                    for (i = 0; i < pagecodes.Count(); i++)
                    {
                        DAMachineCode code = pagecodes[i];
                        DAThumb t = code.Thumb;
                        if ((t.E == Enum_DAThumb.CBZ ||
                            t.E == Enum_DAThumb.CBNZ) &&
                            code.Status == Enum_DAMachineCodeStatus.NotAccepted &&
                            !(code is DAMachineCodeCollection))
                        {
                            // 如果没有包装，就自动包装
                            DACBExtend cbez = new DACBExtend(t.E, t.Operands[0], t.Operands[1]);
                            if (exectx != null && iscall)
                            {
                                exectx.AddThumbReindics(t);
                                exectx.Add(newlist, cbez);
                            }
                            else
                            {
                                newlist.Add(cbez);
                            }
                            DAMachineCode codeexp = Determine(cbez);
                            if (codeexp is DAMachineCodeCollection)
                            {
                                (codeexp as DAMachineCodeCollection).Items[1].LinkedLabels.Add(code.LinkedLabels[1]);
                            }
                            pagecodes[i] = codeexp;
                            change_size = true;
                        }
                        else
                        {
                            if (exectx != null && iscall)
                            {
                                if (code is DAMachineCodeCollection)
                                {
                                    DAMachineCodeCollection codec = code as DAMachineCodeCollection;
                                    exectx.AddThumbReindics(codec.ThumbEx);
                                    exectx.Add(newlist, codec.ThumbEx);
                                }
                                else
                                {
                                    exectx.AddThumbReindics(t);
                                    exectx.Add(newlist, t);
                                }
                            }
                            else
                            {
                                newlist.Add(t);
                            }
                        }
                    }
                }
                if (change_size)
                {
                    if (lad != null && iscall)
                    {
                        lad.ThumbReindex(DALad.ThumbReindexFlag.None);
                    }
                    // Addresses are recomputed through the page manager before the next pass.
                    program.ManageAddress(pagemanager, false);
                    thumblist = newlist;
                }
            } while (change_size);
            // -->
            program.ManageAddress(pagemanager, false);
            bool change_align = false;
            // Alignment is rechecked per page with addresses restarting at 0 on each page. A page
            // is rebuilt only if something on it moved.
            do
            {
                // codeaddress is set to 0 once per pass and then advances through every page in
                // PageOrders order.
                uint codeaddress = 0;
                exectx.ThumbIndex = 0;
                exectx.ThumbReindics.Clear();
                exectx.DebugThumbListClear();
                newlist.Clear();
                change_align = false;
                foreach (int pageindex in program.PageOrders)
                {
                    // change_page marks that this page's list must be replaced by newcodes.
                    bool change_page = false;
                    List<DAMachineCode> pagecodes = program.Page2Codes[pageindex];
                    // newcodes is reused as the scratch list for each page.
                    newcodes.Clear();
                    for (i = 0; i < pagecodes.Count(); i++)
                    {
                        DAMachineCode code = pagecodes[i];
                        DAThumb t = code.Thumb;
                        code.Address = codeaddress;
                        if (exectx != null && iscall)
                        {
                            if (code is DAMachineCodeCollection)
                            {
                                exectx.AddThumbReindics((code as DAMachineCodeCollection).ThumbEx);
                            }
                            else
                            {
                                exectx.AddThumbReindics(t);
                            }
                        }
                        // 浮点常量区对齐检查
                        if (t.E == Enum_DAThumb.VLDR ||
                            t.E == Enum_DAThumb.VSTR ||
                            t.E == Enum_DAThumb.WORD_ZONE)
                        {
                            bool to_align_4 = false;
                            switch (t.E)
                            {
                                case Enum_DAThumb.WORD_ZONE:
                                    if (code is DAMachineCodeCollection)
                                    {
                                        to_align_4 = ((code as DAMachineCodeCollection).Items[1].Address & 0x03) != 0;
                                    }
                                    break;
                                case Enum_DAThumb.VLDR:
                                case Enum_DAThumb.VSTR:
                                    to_align_4 = (code.Address & 0x03) != 0;
                                    break;
                            }
                            if (to_align_4)
                            {
                                DAThumb lastt = newlist.LastOrDefault();
                                DAMachineCode lastc = null;
                                if (lastt != null &&
                                    lastt.E == Enum_DAThumb.NOP)
                                {
                                    lastc = newcodes.LastOrDefault();
                                    newlist.RemoveAt(newlist.Count() - 1);
                                    newcodes.RemoveAt(newcodes.Count() - 1);
                                    // As in Create, the NOP before the code is dropped and the
                                    // code moves back by its size.
                                    codeaddress -= lastc.Size;
                                    code.Address = codeaddress;
                                    change_page = true;
                                }
                                else
                                {
                                    lastt = new DAThumb(Enum_DAThumb.NOP,
                                        Enum_DAThumb_Size.Default,
                                        Enum_DAThumb_Condition.None);
                                    lastc = Determine(lastt);
                                    if (exectx != null && iscall)
                                    {
                                        exectx.Add(newlist, lastt);
                                    }
                                    else
                                    {
                                        newlist.Add(lastt);
                                    }
                                    newcodes.Add(lastc);
                                    codeaddress += lastc.Size;
                                    code.Address = codeaddress;
                                    change_page = true;
                                }
                            }
                        }
                        if (code is DAMachineCodeCollection)
                        {
                            DAMachineCodeCollection codec = (code as DAMachineCodeCollection);
                            foreach (var subcode in codec.Items)
                            {
                                change_page |= Label2Offset(subcode);
                            }
                            codec.Update();
                            if (exectx != null && iscall)
                            {
                                exectx.Add(newlist, codec.ThumbEx);
                            }
                            else
                            {
                                newlist.Add(codec.ThumbEx);
                            }
                        }
                        else
                        {
                            change_page |= Label2Offset(code);
                            if (exectx != null && iscall)
                            {
                                exectx.Add(newlist, code.Thumb);
                            }
                            else
                            {
                                newlist.Add(code.Thumb);
                            }
                        }
                        newcodes.Add(code);
                        // codeaddress advances after any relink, so the next code gets the updated
                        // position.
                        codeaddress += code.Size;
                    }
                    if (change_page)
                    {
                        pagecodes.Clear();
                        pagecodes.AddRange(newcodes);
                        // A change on any page makes the outer loop run again with fresh
                        // addresses.
                        change_align = true;
                    }
                }
                if (change_align)
                {
                    if (lad != null && iscall)
                    {
                        lad.ThumbReindex(DALad.ThumbReindexFlag.None);
                    }
                    program.ManageAddress(pagemanager, false);
                    thumblist = newlist;
                }
            } while (change_align);
            // Relink pass as in Create, walking codes across pages in PageOrders order.
            if (exectx != null)
            {
                IList<DALibThumbInfoRelink> crelinks = exectx.TiRelinks;
                List<DALibThumbInfoRelink> arelinks = new List<DALibThumbInfoRelink>();
                Dictionary<int, DALibThumbInfoRelink> brelinks = new Dictionary<int, DALibThumbInfoRelink>();
                int ires = 0;
                exectx.ThumbIndex = 0;
                exectx.ThumbReindics.Clear();
                newlist.Clear();
                if (!iscall)
                {
                    crelinks = exectx.InitTiRelinks;
                }
                foreach (int pageindex in program.PageOrders)
                {
                    foreach (var code in program.Page2Codes[pageindex])
                    {
                        DADetailThumb t = code.Thumb;
                        if (ires < crelinks.Count())
                        {
                            var vtilink = crelinks[ires];
                            if (vtilink.ThumbIndex == exectx.ThumbIndex)
                            {
                                switch (t.E)
                                {
                                    case Enum_DAThumb.NOP:
                                    case Enum_DAThumb.CONST_ZONE:
                                    case Enum_DAThumb.WORD_ZONE:
                                    case Enum_DAThumb.LABEL:
                                        break;
                                    case Enum_DAThumb.LDR:
                                    case Enum_DAThumb.STR:
                                    case Enum_DAThumb.VLDR:
                                    case Enum_DAThumb.VSTR:
                                        ires++;
                                        // 如果当前取pc偏移
                                        if (t.Items[1] is DADetailThumbAddress == false)
                                        { throw new Exception(string.Format("{0} 不能取地址。", t)); }
                                        DADetailThumbAddress addr = t.Items[1] as DADetailThumbAddress;
                                        if (addr.Bas is DADetailThumbRegister == false)
                                        { throw new Exception(string.Format("{0} 不能取pc的常量偏移地址。", t)); }
                                        if (addr.Ofs is DADetailThumbImmediate == false)
                                        { throw new Exception(string.Format("{0} 不能取pc的常量偏移地址。", t)); }
                                        DADetailThumbRegister dr = addr.Bas as DADetailThumbRegister;
                                        if (dr.E != Enum_DADetailThumbRegister.R ||
                                            dr.Index != 15)
                                        { break; }
                                        DADetailThumbImmediate di = addr.Ofs as DADetailThumbImmediate;
                                        switch (vtilink.Info.E)
                                        {
                                            case Enum_LibThumbInfo.OperandAddress:
                                                vtilink.Info.E = Enum_LibThumbInfo.DataAddress;
                                                break;
                                            case Enum_LibThumbInfo.OperandIndex:
                                                vtilink.Info.E = Enum_LibThumbInfo.DataIndex;
                                                break;
                                        }
                                        vtilink.Info.DataOffset = (int)(((code.Address + di.Value + 4) & 0xFFFFFFFC) - program.Address);
                                        if (brelinks.ContainsKey(vtilink.Info.DataOffset))
                                        {
                                            break;
                                        }
                                        brelinks.Add(vtilink.Info.DataOffset, vtilink);
                                        arelinks.Add(vtilink);
                                        break;
                                    default:
                                        vtilink.Info.DataOffset = (int)(code.Address - program.Address);
                                        arelinks.Add(vtilink);
                                        ires++;
                                        break;
                                }
                            }
                        }
                        if (code is DAMachineCodeCollection)
                        {
                            exectx.Add(newlist, (code as DAMachineCodeCollection).ThumbEx);
                        }
                        else
                        {
                            exectx.Add(newlist, t);
                        }
                    }
                }
                if (iscall)
                {
                    exectx.TiRelinks.Clear();
                    foreach (var s in arelinks)
                    {
                        exectx.TiRelinks.Add(s);
                    }
                }
                else
                {
                    exectx.InitTiRelinks.Clear();
                    foreach (var s in arelinks)
                    {
                        exectx.InitTiRelinks.Add(s);
                    }
                }
            }
            // The final address pass runs with true, after all sizes are fixed. The earlier passes
            // use false.
            program.ManageAddress(pagemanager, true);
            return program;
        }
        /// <summary>
        /// Maps a label name to its LABEL code. AddToCodeOfLabels fills it and Label2Offset reads
        /// target addresses from it; the Create variants clear it before registering.
        /// </summary>
        private Dictionary<string, DAMachineCode> codeoflabels = new Dictionary<string, DAMachineCode>();
        /// <summary>
        /// 添加标签指向
        /// </summary>
        /// <param name="code">代码目标</param>
        public void AddToCodeOfLabels(DAMachineCode code)
        {
            DAThumb t = code.Thumb;
            // Only the first LABEL with a given name is recorded. Duplicates and empty names are
            // ignored, so a later redefinition never wins.
            if (t.E == Enum_DAThumb.LABEL &&
                t.Operands.Count() > 0 &&
                !string.IsNullOrEmpty(t.Operands[0]) &&
                !codeoflabels.ContainsKey(t.Operands[0]))
            {
                codeoflabels.Add(t.Operands[0], code);
            }
        }
        /// <summary>
        /// 链接标签
        /// </summary>
        /// <param name="code">代码</param>
        /// <returns>标签更变</returns>
        public bool LinkLabel(DAMachineCode code)
        {
            // A LABEL code has nothing to link, so it returns false.
            DADetailThumb dthum = code.Thumb;
            bool rpass = false;
            if (dthum.E == Enum_DAThumb.LABEL)
            {
                return false;
            }
            // Each operand is checked against its parsed item at the same index, so Items has to
            // be at least as long as Operands.
            for (int i = 0; i < dthum.Operands.Count(); i++)
            {
                string label = dthum.Operands[i];
                DADetailThumbItem item = dthum.Items[i];
                // An operand that has text but no parsed item is treated as an unresolved label.
                // Its name is kept in LinkedLabels at the same index.
                if (!string.IsNullOrEmpty(label) && item == null)
                {
                    // LinkedLabels is padded with nulls, so that its indices line up with the
                    // operand indices.
                    while (i >= code.LinkedLabels.Count())
                    { code.LinkedLabels.Add(null); }
                    code.LinkedLabels[i] = label;
                    // rpass means at least one label was recorded; only then are offsets computed.
                    rpass = true;
                }
            }
            if (rpass)
            {
                Label2Offset(code);
            }
            // The result says a label was found, not whether a size changed.
            return rpass;
        }

        /// <summary>
        /// 将标签指向转换成对应偏移地址
        /// </summary>
        /// <param name="code">目标机器码</param>
        /// <returns>false 代表 没有更变</returns>
        public bool Label2Offset(DAMachineCode code)
        {
            // Label2Offset reads code.Address and the target's Address, so ManageAddress has to
            // run before it and again after any size change.
            DADetailThumb dthum = code.Thumb;
            bool rpass = false;
            if (dthum.E == Enum_DAThumb.LABEL)
            {
                return false;
            }
            // Indices follow LinkedLabels; null entries from padding are skipped by the test
            // below.
            for (int i = 0; i < code.LinkedLabels.Count(); i++)
            {
                string label = code.LinkedLabels[i];
                // The label name stays in LinkedLabels after the operand is rewritten, so later
                // calls can recompute the offset after addresses move.
                string operand = dthum.Operands[i];
                DADetailThumbItem item = dthum.Items[i];
                int addition = 0;
                int plusindex = -1;
                if (!string.IsNullOrEmpty(label))
                {
                    if ((plusindex = label.IndexOf('+')) >= 0)
                    {
                        // A label may carry "+n", for example "loop+4". The number is added to the
                        // offset. If the number does not parse, it counts as 0.
                        int.TryParse(label.SafeSub(plusindex + 1), out addition);
                        label = label.SafeSub(0, plusindex);
                    }
                    DAMachineCode otherline = null;
                    // A label not in the table leaves the operand as it is and does not count as a
                    // change.
                    if (codeoflabels.TryGetValue(label, out otherline))
                    {
                        // The offset is taken from the current instruction's address plus 4,
                        // because that is where the processor reads PC in Thumb state. Any "+n"
                        // suffix on the label is added after that. For example, a label at 0x40
                        // seen from an instruction at 0x10 with no suffix gives 0x40 - 0x10 - 4 =
                        // 0x2C.
                        int offset = (int)(otherline.Address - code.Address - 4 + addition);
                        switch (dthum.E)
                        {
                            case Enum_DAThumb.LDR:
                            case Enum_DAThumb.STR:
                            case Enum_DAThumb.VLDR:
                            case Enum_DAThumb.VSTR:
                                // A PC-relative load or store takes its base from PC rounded down
                                // to a word, so the literal offset has to be a multiple of 4. The
                                // offset is rounded up: 0x2A becomes 0x2C. The rounding only ever
                                // moves it forward, so the target has to sit at a 4-byte-aligned
                                // address, which the word-zone alignment passes arrange.
                                while ((offset & 0x03) != 0)
                                {
                                    offset++;
                                }
                                // The label operand is rewritten to "[pc, #n]" text, and Analyze
                                // below reparses it into an address item, so the encoder sees an
                                // ordinary PC-relative operand.
                                operand = string.Format("[pc, #{0}]", offset);
                                dthum.Operands[i] = operand;
                                break;
                            default:
                                // Other kinds get a plain immediate, for example "#44" for an
                                // offset of 0x2C, since string.Format writes the number in
                                // decimal.
                                operand = string.Format("#{0}", offset);
                                dthum.Operands[i] = operand;
                                break;
                        }
                        rpass = true;
                    }
                }
            }
            if (!rpass)
            {
                return false;
            }
            // The result reports a size change, not just a rewrite. Callers use true to rerun
            // address assignment, because a new size moves every later instruction.
            uint oldsize = code.Size;
            // Analyze reparses the rewritten operand, and Determine then encodes the code again in
            // place.
            dthum.Analyze();
            Determine(code);
            return code.Size != oldsize;
        }

        /// <summary>
        /// 从 thumb 构造 汇编机器码
        /// 多了额外的分析过程
        /// </summary>
        /// <param name="thumb">指令目标</param>
        /// <returns>汇编机器码</returns>
        public DAMachineCode Determine(DAThumb thumb)
        {
            // DAMachineCode.Create builds the code object for the thumb, and the overload below
            // encodes it.
            DAMachineCode ret = DAMachineCode.Create(thumb);
            Determine(ret);
            return ret;
        }
        /// <summary>
        /// 确定 指令机器码
        /// </summary>
        /// <param name="code">目标</param>
        public void Determine(DAMachineCode code)
        {
            // Collections are encoded item by item, after the IT handling; single codes go
            // straight to the encoders.
            if (code is DAMachineCodeCollection)
            {
                DAMachineCodeCollection codecoll = (DAMachineCodeCollection)code;
                //<!-- 条件分析
                // 如果是 ITE
                if (codecoll.ThumbEx is DAITE)
                {
                    // Instructions inside an IT block drop their own condition because the IT
                    // instruction supplies it. Item 0 is the IT instruction itself.
                    for (int i = 1; i < codecoll.Items.Count(); i++)
                    {
                        var curitem = codecoll.Items[i];
                        curitem.Thumb.EnumCond = Enum_DAThumb_Condition.None;
                        // Only a MOV item with an immediate source gets a size chosen. For
                        // example, #0x80 gives S, #0x1234 gives W, and #0x12345 keeps its size.
                        if (curitem.Thumb.E == Enum_DAThumb.MOV)
                        {
                            DADetailThumbImmediate src = curitem.Thumb.Items[1] as DADetailThumbImmediate;
                            if (src != null)
                            {
                                // Inside an IT block, a MOV with an immediate below 0x100 can use
                                // the narrow S form, and one below 0x10000 the wide W form.
                                if (src.Value < 0x100)
                                {
                                    curitem.Thumb.EnumSize = Enum_DAThumb_Size.S;
                                }
                                else if (src.Value < 0x10000)
                                {
                                    curitem.Thumb.EnumSize = Enum_DAThumb_Size.W;
                                }
                            }

                        }
                    }
                }
                // -->
                // 决定 集合体里面的 汇编指令
                foreach (var arycode in codecoll.Items)
                {
                    // The 2-byte Thumb encoding is tried first and the ARM-style 32-bit form
                    // second. Only when both fail is the code marked NotAccepted, with a 4-byte
                    // placeholder size.
                    if (PassThumb(arycode) == false)//必须要确定过 才算 经过
                    {
                        if (PassArm(arycode) == false)
                        {
                            arycode.Status = Enum_DAMachineCodeStatus.NotAccepted;
                            arycode.Size = 4;
                        }
                    }
                }
                // Update refreshes the collection after all items have been encoded.
                codecoll.Update();
            }
            else
            {
                // 决定 集合体里面的 汇编指令
                if (PassThumb(code) == false)//必须要确定过 才算 经过
                {
                    if (PassArm(code) == false)
                    {
                        code.Status = Enum_DAMachineCodeStatus.NotAccepted;
                        code.Size = 4;
                    }
                }
            }
        }
        /// <summary>
        /// 决定该语句能过评估，并得到机器码。
        /// 用于阶段性评估。
        /// 特点：指令大小不能变动，否则报错。
        /// </summary>
        /// <param name="code"></param>
        public void DetermineKeepSize(DAMachineCode code)
        {
            // Unlike Determine, this overload never changes a code's size.
            if (code is DAMachineCodeCollection)
            {
                DAMachineCodeCollection codecoll = (DAMachineCodeCollection)code;
                //<!-- 条件分析
                // 如果是 ITE
                if (codecoll.ThumbEx is DAITE)
                {
                    // As in Determine, items after the IT drop their condition, but MOV sizes are
                    // not changed here.
                    for (int i = 1; i < codecoll.Items.Count(); i++)
                    {
                        var curitem = codecoll.Items[i];
                        curitem.Thumb.EnumCond = Enum_DAThumb_Condition.None;
                    }
                }
                // 决定 集合体里面的 汇编指令
                foreach (var arycode in codecoll.Items)
                {
                    // The current size is kept. A 2-byte code may only pass as Thumb and a 4-byte
                    // code only through the ARM path, so nothing already laid out moves. Failure
                    // only changes Status.
                    if (arycode.Size != 2 || PassThumb(arycode) == false)
                    {
                        if (arycode.Size != 4 || PassArm(arycode) == false)
                        {
                            arycode.Status = Enum_DAMachineCodeStatus.NotAccepted;
                        }
                    }
                }
                codecoll.Update();
            }
            else
            {
                // 决定 集合体里面的 汇编指令
                if (code.Size != 2 || PassThumb(code) == false)//必须要确定过 才算 经过
                {
                    if (code.Size != 4 || PassArm(code) == false)
                    {
                        code.Status = Enum_DAMachineCodeStatus.NotAccepted;
                    }
                }
            }
        }
        /// <summary>
        /// 确定是否为thumb的指令
        /// </summary>
        /// <param name="code">目标</param>
        /// <returns>成功返回真</returns>
        public bool PassThumb(DAMachineCode code)
        {
            // NOP, LABEL, WORD and ITE are handled directly; every other kind goes through the
            // template search.
            if (code.Thumb.E == Enum_DAThumb.NOP)
            {
                code.Status = Enum_DAMachineCodeStatus.Finished;
                code.Size = 2;
                // A NOP is always the 2-byte 0xBF00.
                code.Data = 0xBF00;
                return true;
            }
            if (code.Thumb.E == Enum_DAThumb.LABEL)
            {
                code.Status = Enum_DAMachineCodeStatus.Finished;
                code.Size = 0;
                code.Data = 0;
                return true;
            }
            if (code.Thumb.E == Enum_DAThumb.WORD)
            {
                // A WORD is never Thumb. Returning false sends it to PassArm, which emits it as
                // data.
                code.Status = Enum_DAMachineCodeStatus.NotAccepted;
                return false;
            }
            if (code.Thumb.E == Enum_DAThumb.ITE)
            {
                code.Status = Enum_DAMachineCodeStatus.Finished;
                // Without operands the ITE keeps 0xBF00.
                code.Data = 0xBF00;
                code.Size = 2;
                // Operands[0] holds the first condition name; it is lowered first, so case does
                // not matter.
                if (code.Thumb.Operands.Count() > 0)
                {
                    // The first condition goes into bits 7:4 of the IT encoding (eq = 0).
                    switch (code.Thumb.Operands[0].ToLower())
                    {
                        case "ne":
                            code.Data |= 0x10;
                            break;
                        case "cs":
                            code.Data |= 0x20;
                            break;
                        case "cc":
                            code.Data |= 0x30;
                            break;
                        case "mi":
                            code.Data |= 0x40;
                            break;
                        case "pl":
                            code.Data |= 0x50;
                            break;
                        case "vs":
                            code.Data |= 0x60;
                            break;
                        case "vc":
                            code.Data |= 0x70;
                            break;
                        case "hi":
                            code.Data |= 0x80;
                            break;
                        case "ls":
                            code.Data |= 0x90;
                            break;
                        case "ge":
                            code.Data |= 0xA0;
                            break;
                        case "lt":
                            code.Data |= 0xB0;
                            break;
                        case "gt":
                            code.Data |= 0xC0;
                            break;
                        case "le":
                            code.Data |= 0xD0;
                            break;
                        case "al":
                            code.Data |= 0xE0;
                            break;
                        case "eq":
                            break;
                    }
                    // The mask nibble depends on the low bit of the first condition. When it is
                    // set, 0x04 is used, otherwise 0x0C, so the second slot is the else case. For
                    // example, "ne" gives 0xBF00 | 0x10 | 0x04 = 0xBF14, and "eq" gives 0xBF0C.
                    if ((code.Data & 0x10) != 0)
                    {
                        code.Data |= 0x04;
                    }
                    else
                    {
                        code.Data |= 0x0C;
                    }
                }
                return true;
            }
            // <!-- 范围检查
            for (int i = 0; i < code.Thumb.Operands.Count(); i++)
            {
                string label = code.Thumb.Operands[i];
                DADetailThumbItem item = code.Thumb.Items[i];
                // Any operand that is still an unresolved label blocks a Thumb encoding. It has to
                // become an offset first.
                if (!string.IsNullOrEmpty(label) && item == null)
                {
                    return false;
                }
            }
            // -->
            
            if (DADFullTree.Thumb2_ThumbFamilyOfThumb.Contains(code.Thumb.E))
            {
                if (PassThumbTree(code))
                {
                    return true;
                }
                switch (code.Thumb.E)
                {
                    case Enum_DAThumb.MOV:
                    case Enum_DAThumb.ADD:
                    case Enum_DAThumb.SUB:
                    case Enum_DAThumb.AND:
                    case Enum_DAThumb.EOR:
                    case Enum_DAThumb.ORR:
                    case Enum_DAThumb.ORN:
                    case Enum_DAThumb.BIC:
                    case Enum_DAThumb.ASR:
                    case Enum_DAThumb.LSR:
                    case Enum_DAThumb.LSL:
                        // If the table has no match, the opposite flag-setting variant is tried
                        // (Default and S swapped), and the original is restored if that fails too.
                        // The caller's size choice is only a preference.
                        if (code.Thumb.EnumSize == Enum_DAThumb_Size.Default)
                        { code.Thumb.EnumSize = Enum_DAThumb_Size.S; }
                        else if (code.Thumb.EnumSize == Enum_DAThumb_Size.S)
                        { code.Thumb.EnumSize = Enum_DAThumb_Size.Default; }
                        if (PassThumbTree(code))
                        {
                            return true;
                        }
                        if (code.Thumb.EnumSize == Enum_DAThumb_Size.Default)
                        { code.Thumb.EnumSize = Enum_DAThumb_Size.S; }
                        else if (code.Thumb.EnumSize == Enum_DAThumb_Size.S)
                        { code.Thumb.EnumSize = Enum_DAThumb_Size.Default; }
                        break;
                    case Enum_DAThumb.ADC:
                        break;
                    case Enum_DAThumb.SBC:
                        break;
                    case Enum_DAThumb.RSB:
                        break;
                    case Enum_DAThumb.MUL:
                        break;
                    case Enum_DAThumb.SDIV:
                        break;
                    case Enum_DAThumb.UDIV:
                        break;
                    default:
                        break;
                }
                // A form whose destination equals its first source is retried in two-operand form,
                // for example "add r0, r0, r1" as "add r0, r1".
                if (code.Thumb.Operands.Count() >= 2)
                {
                    //Operands[0] = Operands[1] 原地运算优化
                    if (code.Thumb.Operands[0].Equals(code.Thumb.Operands[1]))
                    {
                        // <!-- 构建 传染 thumb
                        DAThumb t = new DAThumb(
                            code.Thumb.E, code.Thumb.EnumSize, code.Thumb.EnumCond);
                        t.Operands.Add(code.Thumb.Operands[0]);
                        for (int j = 2; j < code.Thumb.Operands.Count(); j++)
                        {
                            t.Operands.Add(code.Thumb.Operands[j]);
                        }
                        // -->
                        DAMachineCode tcode = DAMachineCode.Create(t);
                        if (PassThumbTree(tcode))
                        {
                            // Status, data and size are copied from tcode, while code keeps its
                            // three-operand thumb.
                            code.Status = tcode.Status;
                            code.Data = tcode.Data;
                            code.Size = tcode.Size;
                            return true;
                        }
                        switch (code.Thumb.E)
                        {
                            case Enum_DAThumb.ADC:
                                break;
                            case Enum_DAThumb.SBC:
                                break;
                            case Enum_DAThumb.RSB:
                                break;
                            case Enum_DAThumb.MUL:
                                break;
                            case Enum_DAThumb.SDIV:
                                break;
                            case Enum_DAThumb.UDIV:
                                break;
                            default:
                                switch (code.Thumb.E)
                                {
                                    case Enum_DAThumb.MOV:
                                    case Enum_DAThumb.ADD:
                                    case Enum_DAThumb.SUB:
                                    case Enum_DAThumb.AND:
                                    case Enum_DAThumb.EOR:
                                    case Enum_DAThumb.ORR:
                                    case Enum_DAThumb.ORN:
                                    case Enum_DAThumb.BIC:
                                    case Enum_DAThumb.ASR:
                                    case Enum_DAThumb.LSR:
                                    case Enum_DAThumb.LSL:
                                        // The same Default/S swap is tried on the two-operand
                                        // form; tcode is a scratch code, so nothing has to be
                                        // restored.
                                        if (tcode.Thumb.EnumSize == Enum_DAThumb_Size.Default)
                                        { tcode.Thumb.EnumSize = Enum_DAThumb_Size.S; }
                                        else if (tcode.Thumb.EnumSize == Enum_DAThumb_Size.S)
                                        { tcode.Thumb.EnumSize = Enum_DAThumb_Size.Default; }
                                        if (PassThumbTree(tcode))
                                        {
                                            code.Status = tcode.Status;
                                            code.Data = tcode.Data;
                                            code.Size = tcode.Size;
                                            return true;
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 确定是否能组装如arm指令
        /// </summary>
        /// <param name="code">目标</param>
        /// <returns>成功返回真</returns>
        public bool PassArm(DAMachineCode code)
        {
            // A NOP has no 32-bit form here; PassThumb is what encodes it.
            if (code.Thumb.E == Enum_DAThumb.NOP)
            {
                code.Status = Enum_DAMachineCodeStatus.NotAccepted;
                return false;
            }
            if (code.Thumb.E == Enum_DAThumb.LABEL)
            {
                code.Status = Enum_DAMachineCodeStatus.Finished;
                code.Size = 0;
                code.Data = 0;
                return true;
            }
            if (code.Thumb.E == Enum_DAThumb.WORD)
            {
                uint data = 0;
                // A WORD whose value is not an immediate (a label) keeps 4 zero bytes and waits
                // for relinking.
                code.Status = Enum_DAMachineCodeStatus.WaitForRelink;
                code.Size = 4;// 偶字节对齐
                code.Data = 0;
                if (code.Thumb.TryGetImme(0, out data))
                {//<!-- 里四后四调换

                    code.Status = Enum_DAMachineCodeStatus.Finished;
                    code.Data = data & 0xFFFF;
                    // The two 16-bit halves are swapped before storage, for example 0x12345678 is
                    // stored as 0x56781234, in line with the halfword order used for 32-bit codes.
                    code.Data <<= 16;
                    code.Data |= data >> 16;
                    //-->
                }
                return true;
            }
            if (code.Thumb.E == Enum_DAThumb.VLDR ||
                code.Thumb.E == Enum_DAThumb.VSTR)
            {
                // register stays 10 and goes into bits 11:8; it does not come from the operands.
                uint condition = 0;
                uint baseregister = 0;
                uint vregindex1 = 0;
                uint register = 10;
                uint immediate = 0;
                code.Status = Enum_DAMachineCodeStatus.NotAccepted;
                code.Size = 4;
                // NotAccepted and Size 4 were set just above, so every early return below leaves a
                // 4-byte NotAccepted code.
                if (code.Thumb.Items.Count() < 2)
                {
                    return false;
                }
                DADetailThumbRegister dr = code.Thumb.Items[0] as DADetailThumbRegister;
                DADetailThumbAddress da = code.Thumb.Items[1] as DADetailThumbAddress;
                if (dr == null)
                {
                    return false;
                }
                if (da == null)
                {
                    return false;
                }
                DADetailThumbRegister sr = da.Bas as DADetailThumbRegister;
                DADetailThumbImmediate di = da.Ofs as DADetailThumbImmediate;
                if (da == null)
                {
                    return false;
                }
                if (di == null)
                {
                    return false;
                }
                // VLDR/VSTR offsets count in words, so an offset that is not a multiple of 4
                // cannot be encoded.
                if ((di.Value & 0x3) != 0)
                {
                    // 偏移没有4字节对齐
                    return false;
                }
                // The encoded immediate is |offset| / 4 and must fit 8 bits. The reach is
                // therefore ±1020 bytes: #1020 gives 255, while #1024 gives 256 and is rejected.
                immediate = (uint)Math.Abs(di.Value >> 2);
                // The base register goes into bits 19:16.
                baseregister = (uint)sr.Index;
                // The single-precision register number is split: bits 4:1 go into the Vd field and
                // bit 0 into the D bit. The condition value chosen below carries that D bit
                // together with the up/down and load/store bits.
                vregindex1 = (uint)(dr.Index >> 1);
                // For example, #-8 gives immediate 2 with the direction bit clear; for VLDR the
                // condition value is 0x01 with an even S register and 0x05 with an odd one.
                if ((immediate & 0xFFFFFF00) != 0)
                {
                    // 太大了
                    return false;
                }
                else if (code.Thumb.E == Enum_DAThumb.VLDR)
                {
                    // The direction bit is clear for negative offsets, which is why the magnitude
                    // is used above.
                    if (di.Value < 0)
                    {
                        if ((dr.Index & 1) != 0)
                        {
                            condition = 0x05;
                        }
                        else
                        {
                            condition = 0x01;
                        }
                    }
                    else
                    {
                        if ((dr.Index & 1) != 0)
                        {
                            condition = 0x0D;
                        }
                        else
                        {
                            condition = 0x09;
                        }
                    }

                }
                else
                {
                    if (di.Value < 0)
                    {
                        if ((dr.Index & 1) != 0)
                        {
                            condition = 0x04;
                        }
                        else
                        {
                            condition = 0x00;
                        }
                    }
                    else
                    {
                        if ((dr.Index & 1) != 0)
                        {
                            condition = 0x0C;
                        }
                        else
                        {
                            condition = 0x08;
                        }
                    }

                }
                code.Status = Enum_DAMachineCodeStatus.Finished;
                // For example, VLDR s3, [r1, #8] has an odd register and a positive offset, so the
                // condition value is 0x0D, base 1, Vd field 1 and immediate 2, giving 0xEDD11A02.
                code.Data = 0xED000000;
                code.Data |= condition << 20;
                code.Data |= baseregister << 16;
                code.Data |= vregindex1 << 12;
                code.Data |= register << 8;
                code.Data |= immediate;
                return true;
            }
            if (code.Thumb.E == Enum_DAThumb.VCMP_F32)
            {
                code.Status = Enum_DAMachineCodeStatus.NotAccepted;
                code.Size = 4;
                // Both operands have to be parsed as register items, or the code stays
                // NotAccepted.
                if (code.Thumb.Items.Count() < 2)
                {
                    return false;
                }
                DADetailThumbRegister d = code.Thumb.Items[0] as DADetailThumbRegister;
                DADetailThumbRegister m = code.Thumb.Items[1] as DADetailThumbRegister;
                if (d == null)
                {
                    return false;
                }
                if (m == null)
                {
                    return false;
                }
                // For example, s1 and s2 give 0xEEB40A40 with bit 22 set for s1 and 1 in the low
                // field for s2, that is 0xEEF40A41.
                code.Status = Enum_DAMachineCodeStatus.Finished;
                // As with the other VFP encodings here, the low bit of each register goes into its
                // separate bit (22, 7 or 5) and the rest into its 4-bit field.
                code.Data = 0xEEB40A40;// 上部分
                code.Data |= (uint)((d.Index & 1) << 22);
                code.Data |= (uint)((m.Index & 1) << 5);
                code.Data |= (uint)((d.Index >> 1) << 12);
                code.Data |= (uint)(m.Index >> 1);
                return true;
            }
            if (code.Thumb.E == Enum_DAThumb.VADD_F32)
            {
                code.Status = Enum_DAMachineCodeStatus.NotAccepted;
                code.Size = 4;
                if (code.Thumb.Items.Count() < 3)
                {
                    return false;
                }
                DADetailThumbRegister d = code.Thumb.Items[0] as DADetailThumbRegister;
                DADetailThumbRegister n = code.Thumb.Items[1] as DADetailThumbRegister;
                DADetailThumbRegister m = code.Thumb.Items[2] as DADetailThumbRegister;
                if (d == null)
                {
                    return false;
                }
                if (n == null)
                {
                    return false;
                }
                if (m == null)
                {
                    return false;
                }
                // For example, s2, s4 and s5 give 0xEE300A00 plus 0x1000 for s2, 0x20000 for s4,
                // and 0x20 and 2 for s5, that is 0xEE321A22.
                code.Status = Enum_DAMachineCodeStatus.Finished;
                code.Data = 0xEE300A00;
                if ((d.Index & 1) != 0)
                {
                    code.Data |= 0x00400000;
                }
                code.Data |= (uint)((d.Index >> 1) << 12);
                if ((n.Index & 1) != 0)
                {
                    code.Data |= 0x00000800;
                }
                code.Data |= (uint)((n.Index >> 1) << 16);
                if ((m.Index & 1) != 0)
                {
                    code.Data |= 0x00000020;
                }
                code.Data |= (uint)(m.Index >> 1);
                return true;
            }
            if (code.Thumb.E == Enum_DAThumb.VSUB_F32)
            {
                code.Status = Enum_DAMachineCodeStatus.NotAccepted;
                code.Size = 4;
                if (code.Thumb.Items.Count() < 3)
                {
                    return false;
                }
                DADetailThumbRegister d = code.Thumb.Items[0] as DADetailThumbRegister;
                DADetailThumbRegister n = code.Thumb.Items[1] as DADetailThumbRegister;
                DADetailThumbRegister m = code.Thumb.Items[2] as DADetailThumbRegister;
                if (d == null)
                {
                    return false;
                }
                if (n == null)
                {
                    return false;
                }
                if (m == null)
                {
                    return false;
                }
                // Fields are placed as for VADD_F32; only the base word differs.
                code.Status = Enum_DAMachineCodeStatus.Finished;
                code.Data = 0xEE300A40;
                if ((d.Index & 1) != 0)
                {
                    code.Data |= 0x00400000;
                }
                code.Data |= (uint)((d.Index >> 1) << 12);
                if ((n.Index & 1) != 0)
                {
                    code.Data |= 0x00000800;
                }
                code.Data |= (uint)((n.Index >> 1) << 16);
                if ((m.Index & 1) != 0)
                {
                    code.Data |= 0x00000020;
                }
                code.Data |= (uint)(m.Index >> 1);
                return true;
            }
            if (code.Thumb.E == Enum_DAThumb.VMUL_F32)
            {
                code.Status = Enum_DAMachineCodeStatus.NotAccepted;
                code.Size = 4;
                if (code.Thumb.Items.Count() < 3)
                {
                    return false;
                }
                DADetailThumbRegister d = code.Thumb.Items[0] as DADetailThumbRegister;
                DADetailThumbRegister n = code.Thumb.Items[1] as DADetailThumbRegister;
                DADetailThumbRegister m = code.Thumb.Items[2] as DADetailThumbRegister;
                if (d == null)
                {
                    return false;
                }
                if (n == null)
                {
                    return false;
                }
                if (m == null)
                {
                    return false;
                }
                // Fields are placed as for VADD_F32; only the base word differs.
                code.Status = Enum_DAMachineCodeStatus.Finished;
                code.Data = 0xEE200A00;
                if ((d.Index & 1) != 0)
                {
                    code.Data |= 0x00400000;
                }
                code.Data |= (uint)((d.Index >> 1) << 12);
                if ((n.Index & 1) != 0)
                {
                    code.Data |= 0x00000800;
                }
                code.Data |= (uint)((n.Index >> 1) << 16);
                if ((m.Index & 1) != 0)
                {
                    code.Data |= 0x00000020;
                }
                code.Data |= (uint)(m.Index >> 1);
                return true;
            }
            if (code.Thumb.E == Enum_DAThumb.VDIV_F32)
            {
                code.Status = Enum_DAMachineCodeStatus.NotAccepted;
                code.Size = 4;
                if (code.Thumb.Items.Count() < 3)
                {
                    return false;
                }
                DADetailThumbRegister d = code.Thumb.Items[0] as DADetailThumbRegister;
                DADetailThumbRegister n = code.Thumb.Items[1] as DADetailThumbRegister;
                DADetailThumbRegister m = code.Thumb.Items[2] as DADetailThumbRegister;
                if (d == null)
                {
                    return false;
                }
                if (n == null)
                {
                    return false;
                }
                if (m == null)
                {
                    return false;
                }
                // Fields are placed as for VADD_F32; only the base word differs.
                code.Status = Enum_DAMachineCodeStatus.Finished;
                code.Data = 0xEE800A00;
                if ((d.Index & 1) != 0)
                {
                    code.Data |= 0x00400000;
                }
                code.Data |= (uint)((d.Index >> 1) << 12);
                if ((n.Index & 1) != 0)
                {
                    code.Data |= 0x00000800;
                }
                code.Data |= (uint)((n.Index >> 1) << 16);
                if ((m.Index & 1) != 0)
                {
                    code.Data |= 0x00000020;
                }
                code.Data |= (uint)(m.Index >> 1);
                return true;
            }
            if (code.Thumb.E == Enum_DAThumb.VSQRT_F32)
            {
                code.Status = Enum_DAMachineCodeStatus.NotAccepted;
                code.Size = 4;
                if (code.Thumb.Items.Count() < 2)
                {
                    return false;
                }
                DADetailThumbRegister d = code.Thumb.Items[0] as DADetailThumbRegister;
                DADetailThumbRegister m = code.Thumb.Items[1] as DADetailThumbRegister;
                if (d == null)
                {
                    return false;
                }
                if (m == null)
                {
                    return false;
                }
                // Two-register form: the d and m fields are placed as for VADD_F32, with no n
                // field.
                code.Status = Enum_DAMachineCodeStatus.Finished;
                code.Data = 0xEEB10AC0;
                if ((d.Index & 1) != 0)
                {
                    code.Data |= 0x00400000;
                }
                code.Data |= (uint)((d.Index >> 1) << 12);
                if ((m.Index & 1) != 0)
                {
                    code.Data |= 0x00000020;
                }
                code.Data |= (uint)(m.Index >> 1);
                return true;
            }
            if (code.Thumb.E == Enum_DAThumb.VMOV)
            {
                DADetailThumbRegister d = code.Thumb.Items[0] as DADetailThumbRegister;
                DADetailThumbRegister m = code.Thumb.Items[1] as DADetailThumbRegister;
                // Only S-to-S, R-to-S and S-to-R pairs are handled here; any other pair falls
                // through to the generic checks below.
                if (d?.E == Enum_DADetailThumbRegister.S &&
                    m?.E == Enum_DADetailThumbRegister.S)
                {
                    code.Status = Enum_DAMachineCodeStatus.Finished;
                    code.Data = 0xEEB00A40;
                    if ((d.Index & 1) == 1)
                    {
                        code.Data |= 0x00F00000;
                    }
                    code.Data |= (uint)((d.Index / 2) << 12);
                    code.Data |= (uint)((m.Index / 2) & 0x0F);
                    code.Data |= (uint)((m.Index & 1) << 5);
                    return true;
                }
                else if (d?.E == Enum_DADetailThumbRegister.S &&
                         m?.E == Enum_DADetailThumbRegister.R)
                {
                    // For example, vmov s3, r2 puts 2 in bits 15:12, 1 in bits 19:16 and s3's low
                    // bit in bit 7, giving 0xEE012A90.
                    code.Status = Enum_DAMachineCodeStatus.Finished;
                    code.Data = 0xEE000A10;
                    code.Data |= (uint)((m.Index << 12));
                    code.Data |= (uint)(d.Index / 2 << 16);
                    code.Data |= (uint)(d.Index & 1) << 7;
                    return true;
                }
                else if (d?.E == Enum_DADetailThumbRegister.R &&
                         m?.E == Enum_DADetailThumbRegister.S)
                {
                    code.Status = Enum_DAMachineCodeStatus.Finished;
                    code.Data = 0xEE100A10;
                    code.Data |= (uint)((d.Index << 12));
                    code.Data |= (uint)(m.Index / 2 << 16);
                    code.Data |= (uint)(m.Index & 1) << 7;
                    return true;
                }
            }
            // VMRS gives the same word every time; its operands are not read.
            if (code.Thumb.E == Enum_DAThumb.VMRS)
            {
                code.Status = Enum_DAMachineCodeStatus.Finished;
                code.Size = 4;
                code.Data = 0xEEF1FA10;
                return true;
            }
            if (code.Thumb.E == Enum_DAThumb.CBZ ||
                code.Thumb.E == Enum_DAThumb.CBNZ)
            {
                // CBZ/CBNZ have no 32-bit form, so one that fails as Thumb has to be wrapped by
                // the callers.
                return false;
            }
            // <!-- 动态标识符转换检查 如果执不执行都还是 标识符 就执行 常数替代
            for (int i = 0; i < code.Thumb.Operands.Count(); i++)
            {
                string label = code.Thumb.Operands[i];
                DADetailThumbItem item = code.Thumb.Items[i];
                // An operand with an unresolved label reserves a 4-byte slot and waits for
                // relinking, so layout can go on before labels resolve.
                if (!string.IsNullOrEmpty(label) && item == null)
                {
                    code.Size = 4;
                    code.Status = Enum_DAMachineCodeStatus.WaitForRelink;
                    return true;
                }
            }
            // -->
            if (DADFullTree.Thumb2_ArmFamilyOfThumb.Contains(code.Thumb.E))
            {

                // trees holds the current search path, starting from one root at a time.
                List<DADFullTree> trees = new List<DADFullTree>();
                foreach (var tree in DADFullTree.Thumb2_ArmFamilyOfThumb[code.Thumb.E])
                {
                    // Only templates with the same size and condition are tried. Each root is
                    // pushed and popped around a depth-first search for a full encoding.
                    if (tree.ThumbTemplate.EnumSize == code.Thumb.EnumSize &&
                        tree.ThumbTemplate.EnumCond == code.Thumb.EnumCond)
                    {
                        trees.Add(tree);
                        if (PassTreeList(code, trees, true))
                        {
                            return true;
                        }
                        trees.RemoveAt(trees.Count() - 1);
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 通过Dthum创建
        /// 如果 通过失败
        /// 请更变 code 的 size 的大小
        /// 请更变 code 的 Status 的对应状态
        /// 并且 返回 <system>false</system>
        /// </summary>
        /// <param name="code">目标</param>
        /// <returns>成功返回真</returns>
        public bool PassThumbTree(DAMachineCode code)
        {
            // Same search as the template step of PassArm, but over the Thumb templates and with
            // isarm false, so a match gets Size 2.
            if (DADFullTree.Thumb2_ThumbFamilyOfThumb.Contains(code.Thumb.E))
            {

                List<DADFullTree> trees = new List<DADFullTree>();
                foreach (var tree in DADFullTree.Thumb2_ThumbFamilyOfThumb[code.Thumb.E])
                {
                    // Templates are filtered on EnumSize and EnumCond, which is why PassThumb
                    // swaps Default and S to reach other templates.
                    if (tree.ThumbTemplate.EnumSize == code.Thumb.EnumSize &&
                        tree.ThumbTemplate.EnumCond == code.Thumb.EnumCond)
                    {
                        trees.Add(tree);
                        if (PassTreeList(code, trees, false))
                        {
                            return true;
                        }
                        trees.RemoveAt(trees.Count() - 1);
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 尝试枚举通过
        /// 通过 treelist 里面的枚举 反向构造
        /// </summary>
        /// <param name="code">目标</param>
        /// <param name="treelist">枚举表个枚举树</param>
        /// <returns>成功返回真</returns>
        public bool PassTreeList(DAMachineCode code, List<DADFullTree> treelist, bool isarm)
        {
            // Depth-first search: treelist is the path from a root, and each call either tests the
            // complete path at a leaf or extends it by each child in turn.
            DADFullTree last = treelist.LastOrDefault();
            // A leaf has been reached: every node on the path is folded into operand contexts that
            // describe how each operand must be encoded.
            if (last.Children.Count() == 0)
            {
                // machinecontextlist[k] collects what the path says about operand k; nodes with a
                // negative OperandIndex only contribute fixed bits.
                List<DAMachineCodeParaContext> machinecontextlist = new List<DAMachineCodeParaContext>();
                foreach (var item in treelist)
                {
                    if (item.OperandIndex < 0)
                    { continue; }
                    while (machinecontextlist.Count() <= item.OperandIndex)
                    {
                        machinecontextlist.Add(new DAMachineCodeParaContext());
                    }
                    DAMachineCodeParaContext context = machinecontextlist[item.OperandIndex];
                    switch (item.E)
                    {
                        case Enum_DADFullTree.Register:
                            context.Register = Enum_DADetailThumbRegister.R;
                            // Additions add up and each node appends a Multiply term, so an
                            // operand split over several fields gets one term per field.
                            context.Addition += item.Addition;
                            context.Multiplies.Add(new DAMachineCodeMultiply()
                            {
                                MaxTime = item.GroupCount,
                                Multiply = item.Multiply
                            });
                            break;
                        case Enum_DADFullTree.AddressBase:
                            if (context.AddressBase == null)
                            {
                                context.AddressBase = new DAMachineCodeParaContext();
                            }
                            context.AddressBase.Register = Enum_DADetailThumbRegister.R;
                            context.AddressBase.Addition += item.Addition;
                            context.AddressBase.Multiplies.Add(new DAMachineCodeMultiply()
                            {
                                MaxTime = item.GroupCount,
                                Multiply = item.Multiply
                            });
                            break;
                        case Enum_DADFullTree.AddressOffset:
                            if (context.AddressOffset == null)
                            {
                                context.AddressOffset = new DAMachineCodeParaContext();
                            }
                            context.AddressOffset.Register = null;
                            context.AddressOffset.Addition += item.Addition;
                            context.AddressOffset.Multiplies.Add(new DAMachineCodeMultiply()
                            {
                                MaxTime = item.GroupCount,
                                Multiply = item.Multiply
                            });
                            break;
                        case Enum_DADFullTree.AddressOffsetRegister:
                            if (context.AddressOffset == null)
                            {
                                context.AddressOffset = new DAMachineCodeParaContext();
                            }
                            context.AddressOffset.Register = Enum_DADetailThumbRegister.R;
                            context.AddressOffset.Addition += item.Addition;
                            context.AddressOffset.Multiplies.Add(new DAMachineCodeMultiply()
                            {
                                MaxTime = item.GroupCount,
                                Multiply = item.Multiply
                            });
                            break;
                        case Enum_DADFullTree.Immediate:
                            context.Register = null;
                            context.Addition += item.Addition;
                            context.Multiplies.Add(new DAMachineCodeMultiply()
                            {
                                MaxTime = item.GroupCount,
                                Multiply = item.Multiply
                            });
                            break;
                        case Enum_DADFullTree.ImmediateAmplify:
                            // Factor is only a marker at this point; PassArgument replaces it with
                            // the layout it chooses.
                            context.Factor = new DADFactor(Enum_DADFactor.Amplify, item.OperandIndex, 0);
                            break;
                        case Enum_DADFullTree.ImmediateConvert:
                            context.Factor = new DADFactor(Enum_DADFactor.Convert, item.OperandIndex, 0);
                            break;
                        case Enum_DADFullTree.Mask:
                            context.Register = Enum_DADetailThumbRegister.R;
                            context.IsRegisterCollection = true;
                            context.Addition += item.Addition;
                            context.Multiplies.Add(new DAMachineCodeMultiply()
                            {
                                MaxTime = item.GroupCount,
                                Multiply = item.Multiply
                            });
                            break;
                        case Enum_DADFullTree.OperandShiftA:
                            if (context.OperandShiftA == null)
                            {
                                context.OperandShiftA = new DAMachineCodeParaContext();
                            }
                            context.OperandShiftA.Register = null;
                            context.OperandShiftA.Addition += item.Addition;
                            context.OperandShiftA.Multiplies.Add(new DAMachineCodeMultiply()
                            {
                                MaxTime = item.GroupCount,
                                Multiply = item.Multiply
                            });
                            break;
                        case Enum_DADFullTree.OperandShiftI:
                            if (context.OperandShiftI == null)
                            {
                                context.OperandShiftI = new DAMachineCodeParaContext();
                            }
                            context.OperandShiftI.Register = null;
                            context.OperandShiftI.Addition += item.Addition;
                            context.OperandShiftI.Multiplies.Add(new DAMachineCodeMultiply()
                            {
                                MaxTime = item.GroupCount,
                                Multiply = item.Multiply
                            });
                            break;
                        default:
                            break;
                    }
                }
                // <!-- 余的部分需要进行归类
                // ARM 指令集的  register 调用需要进行检查
                if (machinecontextlist.Count() > code.Thumb.Items.Count())
                {
                    // Contexts past the thumb's operand count are allowed only when they describe
                    // a shift.
                    for (int i = code.Thumb.Items.Count(); i < machinecontextlist.Count(); i++)
                    {
                        DAMachineCodeParaContext ctxusl = machinecontextlist[i];
                        if (ctxusl.OperandShiftA == null && ctxusl.OperandShiftI == null)
                        {
                            return false;
                        }
                    }
                }

                // -->
                for (int i = 0; i < code.Thumb.Items.Count(); i++)
                {
                    // Every operand needs a context and has to pass PassArgument; the first
                    // failure rejects this path and the search backtracks.
                    DADetailThumbItem item = code.Thumb.Items[i];
                    if (i >= machinecontextlist.Count())
                    {
                        return false;
                    }

                    DAMachineCodeParaContext context = machinecontextlist[i];

                    if (PassArgument(item, context) == false)
                    {
                        return false;
                    }
                }
                // Nothing is written to code before every check has passed, so a rejected path
                // leaves code.Data unchanged.
                uint binary = 0;
                foreach (var tree in treelist)
                {
                    // The encoding is built by adding each node's fixed bits and then its operand
                    // fields. Fields are added, not ORed, so overlapping fields would corrupt the
                    // result.
                    binary += tree.BinaryStart;
                    DAMachineCodeParaContext context = null;
                    DADetailThumbItem item = null;
                    if (tree.OperandIndex >= 0 &&
                        tree.OperandIndex < code.Thumb.Items.Count())
                    {
                        context = machinecontextlist[tree.OperandIndex];
                        item = code.Thumb.Items[tree.OperandIndex];
                    }
                    switch (tree.E)
                    {
                        case Enum_DADFullTree.Register:
                            if (context != null &&
                                item is DADetailThumbRegister)
                            {
                                // For example, r9 against an Addition of 8 gives 1 for the field.
                                uint rindex = (uint)((item as DADetailThumbRegister).Index - context.Addition);
                                MultiplyHere(ref binary, rindex, tree, context);
                                // CLZ r0 r0 二进制定制品
                                if (code.Thumb.E == Enum_DAThumb.CLZ && tree.OperandIndex == 1)
                                {
                                    // For CLZ the operand 1 index is also added unshifted into the
                                    // low bits, besides its own field.
                                    binary += rindex;
                                }
                            }
                            break;
                        case Enum_DADFullTree.AddressBase:
                            if (context != null &&
                                item is DADetailThumbAddress)
                            {
                                DADetailThumbAddress itemaddr = item as DADetailThumbAddress;
                                if (itemaddr.Bas is DADetailThumbRegister)
                                {
                                    uint regindex = (uint)((itemaddr.Bas as DADetailThumbRegister).Index - context.AddressBase.Addition);
                                    MultiplyHere(ref binary, regindex, tree, context.AddressBase);
                                }
                            }
                            break;
                        case Enum_DADFullTree.AddressOffset:
                            if (context != null &&
                                item is DADetailThumbAddress)
                            {
                                DADetailThumbAddress itemaddr = item as DADetailThumbAddress;
                                if (itemaddr.Ofs is DADetailThumbImmediate)
                                {
                                    uint regindex = (uint)((itemaddr.Ofs as DADetailThumbImmediate).Value - context.AddressOffset.Addition);
                                    MultiplyHere(ref binary, regindex, tree, context.AddressOffset);
                                }
                            }
                            break;
                        case Enum_DADFullTree.AddressOffsetRegister:
                            if (context != null &&
                                item is DADetailThumbAddress)
                            {
                                DADetailThumbAddress itemaddr = item as DADetailThumbAddress;
                                if (itemaddr.Ofs is DADetailThumbRegister)
                                {
                                    uint regindex = (uint)((itemaddr.Ofs as DADetailThumbRegister).Index - context.AddressOffset.Addition);
                                    MultiplyHere(ref binary, regindex, tree, context.AddressOffset);
                                }
                            }
                            break;
                        case Enum_DADFullTree.Immediate:
                            if (context != null &&
                                item is DADetailThumbImmediate)
                            {
                                DADetailThumbImmediate di = item as DADetailThumbImmediate;
                                if (context.Factor?.E == Enum_DADFactor.Convert)
                                {
                                    uint value = (uint)di.Value;
                                    // Factor picks the layout of the modified immediate: 0, 1 and
                                    // 3 take the low byte; 2 takes the second byte; 4 to 7 take a
                                    // 7-bit rotated value whose top bit is implied.
                                    switch (context.Factor.Factor)
                                    {
                                        case 0:
                                        case 1:
                                        case 3:
                                            // Layouts 0, 1 and 3 all store the low byte; the
                                            // layout number itself goes into the ImmediateConvert
                                            // field.
                                            binary += (value & 0x000000FF) * tree.BinaryCount;
                                            break;
                                        case 2:
                                            binary += ((value & 0x0000FF00) >> 8) * tree.BinaryCount;
                                            break;
                                        case 4:
                                            if ((value & 0x80000000) != 0)
                                            {
                                                binary += ((value & 0x7F000000) >> 24) * tree.BinaryCount;
                                            }
                                            else
                                            {
                                                binary += ((value & 0x7F800000) >> 23) * tree.BinaryCount;
                                            }
                                            break;
                                        case 5:
                                            if ((value & 0x20000000) != 0)
                                            {
                                                binary += ((value & 0x1FC00000) >> 22) * tree.BinaryCount;
                                            }
                                            else
                                            {
                                                binary += ((value & 0x1FE00000) >> 21) * tree.BinaryCount;
                                            }
                                            break;
                                        case 6:
                                            if ((value & 0x08000000) != 0)
                                            {
                                                binary += ((value & 0x07F00000) >> 20) * tree.BinaryCount;
                                            }
                                            else
                                            {
                                                binary += ((value & 0x07F80000) >> 19) * tree.BinaryCount;
                                            }
                                            break;
                                        case 7:
                                            if ((value & 0x02000000) != 0)
                                            {
                                                binary += ((value & 0x01FC0000) >> 18) * tree.BinaryCount;
                                            }
                                            else
                                            {
                                                binary += ((value & 0x01FE0000) >> 17) * tree.BinaryCount;
                                            }
                                            break;
                                    }
                                }
                                else if (context.Factor?.E == Enum_DADFactor.Amplify)
                                {
                                    // shift recovers i from the stored 7 - i. For example, 0x100
                                    // was given 7, so shift is 0; bit 9 is clear, and (0x100 >> 1)
                                    // & 0xFF = 0x80 is written.
                                    uint value = (uint)di.Value;
                                    int shift = 7 - context.Factor.Factor;
                                    if ((value >> (shift * 2 + 9) & 0x01) != 0)//阶码大
                                    {
                                        binary += ((value >> (shift * 2 + 2)) & 0x7F) * tree.BinaryCount;
                                    }
                                    else
                                    {
                                        binary += ((value >> (shift * 2 + 1)) & 0xFF) * tree.BinaryCount;
                                    }
                                }
                                else
                                {
                                    if (item is DADetailThumbImmediate)
                                    {
                                        uint immevalue = (uint)((item as DADetailThumbImmediate).Value - context.Addition);
                                        MultiplyHere(ref binary, immevalue, tree, context);
                                    }
                                }
                            }
                            break;
                        case Enum_DADFullTree.ImmediateAmplify:
                            if (context != null)
                            {
                                // ImmediateAmplify and ImmediateConvert nodes write the factor
                                // chosen by PassArgument, times BinaryCount.
                                binary += (uint)(tree.BinaryCount * context.Factor.Factor);
                            }
                            break;
                        case Enum_DADFullTree.ImmediateConvert:
                            if (context != null)
                            {
                                binary += (uint)(tree.BinaryCount * context.Factor.Factor);
                            }
                            break;
                        case Enum_DADFullTree.Mask:
                            {
                                if (context != null &&
                                    (item is DADetailThumbRegisterCollection))
                                {
                                    DADetailThumbRegisterCollection bc = (item as DADetailThumbRegisterCollection);
                                    uint mask = 0;
                                    foreach (var r in bc.Items)
                                    {
                                        // The register list becomes a bit mask: {r0, r2, r4} gives
                                        // 0x15.
                                        mask |= (uint)(1 << r.Index);
                                    }
                                    // Addition is subtracted from the mask as it is for single
                                    // registers.
                                    mask = (uint)(mask - context.Addition);
                                    MultiplyHere(ref binary, mask, tree, context);
                                }
                            }
                            break;
                    }
                }
                code.Data = binary;
                // A leaf match sets Finished and the size (4 for the ARM path, 2 for Thumb), so
                // the caller needs no extra bookkeeping.
                code.Size = (uint)(isarm ? 4 : 2);
                code.Status = Enum_DAMachineCodeStatus.Finished;
                return true;
            }
            // Children are tried in order and each is removed again on failure, so treelist is as
            // it was when the call returns false.
            foreach (var item in last.Children)
            {
                treelist.Add(item);
                if (PassTreeList(code, treelist, isarm))
                {
                    return true;
                }
                treelist.RemoveAt(treelist.Count() - 1);
            }
            return false;
        }
        /// <summary>
        /// Checks one operand item against its context. For Convert and Amplify immediates it also
        /// writes the chosen layout into ctx.Factor, which PassTreeList reads when encoding.
        /// </summary>
        public bool PassArgument(DADetailThumbItem item, DAMachineCodeParaContext ctx)
        {
            if (item is DADetailThumbImmediate)
            {
                DADetailThumbImmediate imme = (item as DADetailThumbImmediate);
                // An immediate needs a context with no register and no address parts.
                if (ctx.Register != null)
                {
                    return false;
                }
                if (ctx.AddressBase != null)
                {
                    return false;
                }
                if (ctx.AddressOffset != null)
                {
                    return false;
                }
                uint value = (uint)imme.Value;
                // For example, 0x80000000 has nothing in its low 24 bits and bit 31 set, so it
                // takes layout 4.
                if (ctx.Factor?.E == Enum_DADFactor.Convert)
                {
                    // Classifies a value as a Thumb-2 modified immediate. Examples: 0x000000AB
                    // gives 0; 0x00AB00AB gives 1; 0xAB00AB00 gives 2; 0xABABABAB gives 3; a
                    // single byte shifted into the upper bits gives 4 to 7. Anything else is
                    // rejected.
                    if ((value & 0xFFFFFF00) == 0)
                    {
                        ctx.Factor = new DADFactor(Enum_DADFactor.Convert, ctx.Factor.OperandIndex, 0);
                    }
                    else if ((value & 0x000000FF) == (value & 0x0000FF00) >> 8 &&
                             (value & 0x000000FF) == (value & 0x00FF0000) >> 16 &&
                             (value & 0x000000FF) == (value & 0xFF000000) >> 24)
                    {
                        ctx.Factor = new DADFactor(Enum_DADFactor.Convert, ctx.Factor.OperandIndex, 3);
                    }
                    else if ((value & 0xFF00FF00) == 0
                             && (value & 0x000000FF) == (value & 0x00FF0000) >> 16)
                    {
                        ctx.Factor = new DADFactor(Enum_DADFactor.Convert, ctx.Factor.OperandIndex, 1);
                    }
                    else if ((value & 0x00FF00FF) == 0
                             && (value & 0x0000FF00) >> 8 == (value & 0xFF000000) >> 24)
                    {
                        ctx.Factor = new DADFactor(Enum_DADFactor.Convert, ctx.Factor.OperandIndex, 2);
                    }
                    else if ((value & 0x00FFFFFF) == 0 &&
                             (value & 0x80000000) != 0)
                    {
                        ctx.Factor = new DADFactor(Enum_DADFactor.Convert, ctx.Factor.OperandIndex, 4);
                    }
                    else if ((value & 0x807FFFFF) == 0 &&
                             (value & 0x40000000) != 0)
                    {
                        ctx.Factor = new DADFactor(Enum_DADFactor.Convert, ctx.Factor.OperandIndex, 4);
                    }
                    else if ((value & 0xC03FFFFF) == 0 &&
                             (value & 0x20000000) != 0)
                    {
                        ctx.Factor = new DADFactor(Enum_DADFactor.Convert, ctx.Factor.OperandIndex, 5);
                    }
                    else if ((value & 0xE01FFFFF) == 0 &&
                             (value & 0x10000000) != 0)
                    {
                        ctx.Factor = new DADFactor(Enum_DADFactor.Convert, ctx.Factor.OperandIndex, 5);
                    }
                    else if ((value & 0xF00FFFFF) == 0 &&
                             (value & 0x08000000) != 0)
                    {
                        ctx.Factor = new DADFactor(Enum_DADFactor.Convert, ctx.Factor.OperandIndex, 6);
                    }
                    else if ((value & 0xF807FFFF) == 0 &&
                             (value & 0x04000000) != 0)
                    {
                        ctx.Factor = new DADFactor(Enum_DADFactor.Convert, ctx.Factor.OperandIndex, 6);
                    }
                    else if ((value & 0xFC03FFFF) == 0 &&
                             (value & 0x02000000) != 0)
                    {
                        ctx.Factor = new DADFactor(Enum_DADFactor.Convert, ctx.Factor.OperandIndex, 7);
                    }
                    else if ((value & 0xFE01FFFF) == 0 &&
                             (value & 0x01000000) != 0)
                    {
                        ctx.Factor = new DADFactor(Enum_DADFactor.Convert, ctx.Factor.OperandIndex, 7);
                    }
                    else
                    {
                        return false;
                    }
                    return true;
                }
                else if (ctx.Factor?.E == Enum_DADFactor.Amplify)
                {
                    // Searches for an 8-bit value shifted by an even amount, with the lowest bits
                    // clear. The factor stores 7 - i, which the encoder above turns back into the
                    // shift.
                    for (int i = 0; i < 8; i++)
                    {
                        if (((value & ((1 << ((i * 2) + 1)) - 1)) == 0) &&
                            ((value & (1 << ((i * 2) + 8))) != 0) &&
                            ((value >> ((i * 2) + 9)) == 0))
                        {
                            ctx.Factor = new DADFactor(Enum_DADFactor.Amplify, ctx.Factor.OperandIndex, 7 - i);
                            return true;

                        }
                        if (((value & ((1 << ((i * 2) + 2)) - 1)) == 0) &&
                            ((value & (1 << ((i * 2) + 9))) != 0) &&
                            ((value >> ((i * 2) + 10)) == 0))
                        {
                            ctx.Factor = new DADFactor(Enum_DADFactor.Amplify, ctx.Factor.OperandIndex, 7 - i);
                            return true;

                        }
                    }
                    return false;
                }
                else
                {
                    // 不是这两种情况下，进行常规检查
                    return PassMultiplyAndAdditionExpression(value, ctx);
                }
            }
            else if (item is DADetailThumbRegister)
            {
                uint value = (uint)(item as DADetailThumbRegister).Index;
                // A register needs a plain register context, not a list or an address.
                if (ctx.Register == null)
                {
                    return false;
                }
                if (ctx.IsRegisterCollection)
                {
                    return false;
                }
                if (ctx.AddressBase != null)
                {
                    return false;
                }
                if (ctx.AddressOffset != null)
                {
                    return false;
                }
                return PassMultiplyAndAdditionExpression(value, ctx);
            }
            else if (item is DADetailThumbAddress)
            {
                DADetailThumbAddress addr = (item as DADetailThumbAddress);
                // An address needs both a base and an offset, and a context with matching base and
                // offset parts; each part is then checked on its own.
                if (addr.Bas == null)
                {
                    return false;
                }
                if (addr.Ofs == null)
                {
                    return false;
                }
                if (ctx.Register != null)
                {
                    return false;
                }
                if (ctx.AddressBase == null)
                {
                    return false;
                }
                if (ctx.AddressOffset == null)
                {
                    return false;
                }
                if (PassArgument(addr.Bas, ctx.AddressBase) == false)
                {
                    return false;
                }
                if (PassArgument(addr.Ofs, ctx.AddressOffset) == false)
                {
                    return false;
                }
                return true;
            }
            else if (item is DADetailThumbRegisterCollection)
            {
                DADetailThumbRegisterCollection rc = item as DADetailThumbRegisterCollection;
                // A register list needs a list context with at least one Multiply term, whose
                // MaxTime bounds the mask bits.
                if (ctx.IsRegisterCollection == false)
                {
                    return false;
                }
                if (ctx.Multiplies.Count() == 0)
                {
                    return false;
                }
                foreach (var ri in rc.Items)
                {
                    if (ri == null)
                    {
                        return false;
                    }
                    // Each listed register must be either in the fixed Addition bits or below the
                    // field's MaxTime. Otherwise the mask bit does not fit the encoding field.
                    if (((ctx.Addition >> ri.Index) & 1) == 0 &&
                         (1 << ri.Index) >= ctx.Multiplies[0].MaxTime)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// 倍增和偏移数学表达式检查
        /// </summary>
        /// <param name="binary"></param>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public bool PassMultiplyAndAdditionExpression(uint binary, DAMachineCodeParaContext ctx)
        {
            // The value has to be exactly the Addition plus a sum of Multiply × n terms, with each
            // n below its MaxTime. For example, with Addition 8 and one term ×4 of max 8, the
            // value 20 gives n = 3 and passes, while 22 leaves 2 over and fails.
            binary = (uint)(binary - ctx.Addition);
            // A value below Addition has wrapped round to a large unsigned number above. With no
            // terms, only a value exactly equal to Addition passes.
            if (ctx.Multiplies.Count() == 0 && binary != 0)
            {
                return false;
            }
            foreach (var mul in ctx.Multiplies)
            {
                // A zero multiplier is rejected here, because the division below would throw.
                if (mul.Multiply == 0)
                {
                    // 发生除零异常
                    return false;
                }

                // Terms are used in list order, each taking as much as fits. For example, with
                // Addition 0, ×8 of max 4 and then ×1 of max 8, 27 gives 3 and leaves 3, which
                // passes, while 40 gives 5 and fails at once.
                int rvalue = (int)(binary / mul.Multiply);

                // The quotient is cast to int, so a quotient above int.MaxValue turns negative and
                // is rejected.
                if (rvalue < 0)
                {
                    return false;
                }
                if (rvalue >= mul.MaxTime)
                {
                    return false;
                }

                // The term's share is subtracted and the rest goes to the next term.
                binary = (uint)(binary - rvalue * mul.Multiply);
            }
            if (binary != 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 倍增转换，带有 residue 剩余检查,方法返回倍增值包含在 tree 中
        /// </summary>
        /// <param name="data">位域操作</param>
        /// <param name="targetvalue">目标值</param>
        /// <param name="tree">二进制树</param>
        /// <param name="ctx">上下文</param>
        public void MultiplyHere(ref uint data, uint targetvalue, DADFullTree tree, DAMachineCodeParaContext ctx)
        {
            // WroteValue keeps what earlier fields of the same operand have already encoded, so an
            // operand spread across several fields is written piece by piece. Nothing is written
            // once the remainder is zero.
            int residue = (int)(targetvalue - ctx.WroteValue);
            // A residue of zero or less means this operand is already fully written.
            if (residue <= 0)
            {
                return;
            }
            if (tree.Multiply == 0)
            {
                // 无效相除
                return;
            }
            // Integer division truncates; the remainder is left for a later field of the same
            // operand.
            int value = residue / tree.Multiply;

            // For example, a residue of 12 with Multiply 4 and BinaryCount 0x100 adds 3 × 0x100 to
            // the data and records 12 as written.
            data = (uint)(data + value * tree.BinaryCount);

            // WroteValue grows by the amount written, so the next field of the same operand only
            // writes what is left.
            ctx.WroteValue += value * tree.Multiply;
        }
    }
}
