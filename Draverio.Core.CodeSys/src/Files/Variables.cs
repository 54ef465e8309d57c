/*
 * Interprets a copied CsBlock as a variables block. Its kind is chosen from TypeCode1, and its
 * data bytes are split into a length-prefixed code string and the bytes that follow. If the string
 * cannot be read, the block keeps empty remains and sets a failure flag. Save then writes the
 * original data back unchanged instead of the parsed pieces, so a block that fails to parse still
 * round-trips its bytes.
 */
using System;
using System.IO;

namespace Draverio.Core.CodeSys.Files
{
    public class Variables : CsBlock
    {
        public Variables(CsBlock that) : base(that)
        {
            // Only these three TypeCode1 values set a kind. Any other value leaves e at its
            // default.
            switch (that.TypeCode1)
            {
                case 0x06090002:
                    e = Enum_Variable.Global;
                    break;
                case 0x07090002:
                    e = Enum_Variable.Config;
                    break;
                case 0x08090002:
                    e = Enum_Variable.Access;
                    break;
            }

            var ms = new MemoryStream(data);
            var br = new BinaryReader(ms);

            code = new IntSizedString();

            try
            {
                code.Load(br);
                // Everything after the code string is kept verbatim, so Save can write it back
                // unchanged.
                remains = br.ReadBytes((int)(br.BaseStream.Length - br.BaseStream.Position));
            }
            catch(Exception)
            {
                // Any exception from loading is caught here, so the constructor never fails on
                // malformed data.
                remains = new byte[0];
                codeLoadFailed = true;
            }
            finally
            {
                br.Close();
                ms.Close();
            }
        }

        /// <summary>
        /// When set, Save ignores code and remains and writes the raw data instead.
        /// </summary>
        private bool codeLoadFailed;

        private Enum_Variable e;

        public Enum_Variable E
        {
            get { return e;  }
        }

        private IntSizedString code;

        public IntSizedString Code
        {
            get { return code;  }
        }

        private byte[] remains;

        public byte[] Remains
        {
            get { return remains;  }
        }

        /// <summary>
        /// Fields are written in a fixed order, with Code and Remains (or the original block
        /// bytes if Code could not be loaded) between two 16-byte separators.
        /// </summary>
        public override void Save(BinaryWriter bw)
        {
            name.Save(bw);
            bw.Write(typecode0);
            bw.Write(typecode1);
            bw.Write(predata, 0, predata.Length);
            bw.Write(CsProFile.Spliter_0200, 0, 16);
            if (codeLoadFailed)
            {
                bw.Write(data, 0, data.Length);
            }
            else
            {
                code.Save(bw);
                bw.Write(remains, 0, remains.Length);
            }
            bw.Write(CsProFile.Spliter_0200, 0, 16);
        }
    }
}
