/*
 * Picks a concrete writer by the target name's extension, .dxf or .spd, compared
 * case-insensitively under the current culture; unlike the reader, it does not check whether the
 * file exists. Subclasses take objects one at a time through Write and receive the whole drawing
 * through WriteEnd.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.IO;
using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes;
using Draverio.Core.CAD.IO.Dxfs;
using System;
using System.IO;

namespace Draverio.Core.CAD.IO
{
    /// <summary>
    /// 提供一类型，用于向编辑对象中写入线段。
    /// </summary>
    public abstract class CADWriter : ICADWriter
    {
        public static CADWriter OpenWrite(string filename)
        {
            if (string.IsNullOrEmpty(filename)) throw new FileNotFoundException("文件名不能为空。");
            if (filename.EndsWith(".dxf", StringComparison.CurrentCultureIgnoreCase)) return new DxfWriter(filename);
            if (filename.EndsWith(".spd", StringComparison.CurrentCultureIgnoreCase)) return new Spds.SpdWriter(filename);
            throw new NotSupportedException("不支持的文件格式。");
        }

        #region ICADWriter Members

        public abstract void Write(ICADObject obj);
        public abstract void WriteEnd(ICAD cad);

        public abstract void Dispose();

        #endregion
    }
}
