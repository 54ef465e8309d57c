/*
 * Picks a concrete reader for a CAD file by its extension, compared case-insensitively under the
 * current culture: .dxf gives DxfReader and .spd gives SpdReader. The name is checked before the
 * extension. An empty name or a missing file throws FileNotFoundException, and an existing file of
 * any other type throws NotSupportedException.
 */
using Draverio.Common.CAD.IO;
using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes;
using Draverio.Core.CAD.IO.Dxfs;
using System;
using System.IO;

namespace Draverio.Core.CAD.IO
{
    /// <summary>
    /// 提供一类型，用于从CAD文件中读入线段。
    /// </summary>
    public abstract class CADReader : ICADReader
    {
        public static CADReader OpenRead(string filename)
        {
            if (string.IsNullOrEmpty(filename)) throw new FileNotFoundException("文件名不能为空。");
            if (!File.Exists(filename)) throw new FileNotFoundException("文件不存在。");
            if (filename.EndsWith(".dxf", StringComparison.CurrentCultureIgnoreCase)) return new DxfReader(filename);
            if (filename.EndsWith(".spd", StringComparison.CurrentCultureIgnoreCase)) return new Spds.SpdReader(filename);
            throw new NotSupportedException("不支持的文件格式。");
        }

        #region ICADReader Members

        public abstract ICADObject Read();
        #endregion

        #region IDisposable Members

        public abstract void Dispose();

        #endregion
    }
}
