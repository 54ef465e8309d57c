/*
 * Parses one element of a CFC chart from a binary stream into a chart object bound to the given
 * chart. Every element starts with a type byte, an id, one code value and the Y then X position.
 * The type byte then picks which object is built and which further fields are read, including its
 * text and the indices of its connections. Field widths differ by type, so the stream stays
 * aligned only if each case reads exactly its own layout.
 */
using Draverio.Common;
using M = Draverio.Core.CodeSys;
using System.Collections.Generic;
using System.IO;
using Draverio.Common.Files;
using Draverio.Core.CodeSys.Files;

namespace Draverio.Core.CodeSys.Files
{
    public class CfcUnitData
    {
        //CFC单位对象
        private M.CFCs.PouCfcObject obj;

        //CFC单位的ID
        private int id;

        //CFCCODE0
        private int code0;

        //CFCCODE1
        private int code1;

        //CFCCODE2
        private int code2;

        //CFC单位的Y坐标
        private int y;

        //CFC单位的X坐标
        private int x;

        //CFC单位的名字
        private IntSizedString name;

        //CFC单位的输出序号
        private int outputindex;

        //CFC单位的输入连接序号列表
        private List<int> inputindics;

        public CfcUnitData(M.CFCs.PouCfc cfc, BinaryReader br)
        {
            // An unmatched type byte builds no object and reads nothing past the X coordinate,
            // leaving obj null and the stream at the element's type-specific fields.
            byte type = br.ReadByte();
            id = br.ReadInt32();
            code0 = br.ReadInt32();
            // Y is stored before X in the stream.
            y = br.ReadInt32();
            x = br.ReadInt32();
            name = new IntSizedString();
            inputindics = new List<int>();

            switch (type)
            {
                case 3:
                    M.CFCs.PouCfcInput input = new M.CFCs.PouCfcInput(cfc);
                    br.ReadInt32();
                    name.Load(br);
                    input.Text = name.Text;
                    obj = input;
                    // code1 and code2 are read as 16-bit or 32-bit values depending on the case,
                    // and are widened to int either way.
                    code1 = br.ReadInt16();
                    code2 = br.ReadInt32();
                    break;
                case 4:
                    M.CFCs.PouCfcOutput output = new M.CFCs.PouCfcOutput(cfc);
                    br.ReadInt32();
                    name.Load(br);
                    output.Text = name.Text;
                    obj = output;
                    code1 = br.ReadInt16();
                    inputindics.Add(br.ReadInt32()); //连接值
                    outputindex = br.ReadInt32(); //连接值
                    code2 = br.ReadInt16(); //#0000
                    break;
                case 1:
                    M.CFCs.PouCfcRect rect = new M.CFCs.PouCfcRect(cfc);
                    obj = rect;
                    code1 = br.ReadInt32();
                    br.ReadInt16();
                    name.Load(br);
                    rect.BlockName = name.Text;
                    // The count is a signed 16-bit value, and a zero or negative count reads no
                    // indices below. The shared name object is reloaded next, so after this case
                    // name holds the instance name rather than the block name.
                    int inputcount = br.ReadInt16();
                    name.Load(br);
                    rect.Name = name.Text;
                    code2 = br.ReadInt16();
                    for (int i = 0; i < inputcount; ++i)
                        inputindics.Add(br.ReadInt16());
                    break;
                case 5:
                    M.CFCs.PouCfcJump jump = new M.CFCs.PouCfcJump(cfc);
                    br.ReadInt32();
                    name.Load(br);
                    jump.Text = name.Text;
                    obj = jump;
                    code1 = br.ReadInt16();
                    inputindics.Add(br.ReadInt32());
                    code2 = br.ReadInt32();
                    break;
                case 6:
                    M.CFCs.PouCfcLabel label = new M.CFCs.PouCfcLabel(cfc);
                    br.ReadInt32();
                    name.Load(br);
                    label.Text = name.Text;
                    obj = label;
                    code1 = br.ReadInt16();
                    break;
                case 7:
                    M.CFCs.PouCfcReturn ret = new M.CFCs.PouCfcReturn(cfc);
                    br.ReadInt32();
                    obj = ret;
                    // A return element carries no text; its single connection index follows the
                    // skipped 32-bit field directly.
                    inputindics.Add(br.ReadInt32());
                    code1 = br.ReadInt32();
                    break;
                case 2:
                    M.CFCs.PouCfcComment comment = new M.CFCs.PouCfcComment(cfc);
                    br.ReadInt32();
                    name.Load(br);
                    comment.Text = name.Text;
                    obj = comment;
                    code1 = br.ReadInt16();
                    break;
            }
        }
    }
}
