/*
 * Receives one piece of project data without sending anything: Write reports zero bytes. Read tags
 * Data with DataType and passes the reply to Data.Write at offset Start. Data, DataType, Start and
 * Count must be set before Read, since Read uses them directly.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using System;
using System.Linq;

namespace Draverio.Comm.Commands.Uploads
{
    public class UploadAllInPackage : CommPackage
    {
        private ICommProjectDataType datatype;
        private ICommProjectData data;
        private int packnum;
        private int start;
        private int count;

        /// <summary>
        /// 构造
        /// </summary>
        public UploadAllInPackage() : base()
        {
            // Cleared here, which matches Write producing no bytes.
            isneedtowrite = false;
        }

        /// <summary>
        /// 数据类型
        /// </summary>
        public ICommProjectDataType DataType
        {
            get
            {
                return datatype;
            }
            set
            {
                this.datatype = value;
            }
        }

        /// <summary>
        /// 数据
        /// </summary>
        public ICommProjectData Data
        {
            get
            {
                return data;
            }
            set
            {
                this.data = value;
            }
        }

        public int PackNum
        {
            get
            {
                return packnum;
            }
            set
            {
                packnum = value;
            }
        }

        public int Start
        {
            get
            {
                return start;
            }
            set
            {
                start = value;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }

        public override ICommError Read(byte[] data, int start, int count)
        {
            // Count is only a minimum: a reply shorter than Count fails, but Data.Write receives
            // the full reply length. For example, Count 100 with a 120-byte reply passes all 120
            // bytes.
            if(count < this.Count)
            {
                return new CommError(Enum_CommError.Pack_Length_Error);
            }
            // DataType is reassigned on Data before every write, so Data must not be null here.
            this.Data.DataType = datatype;
            this.Data.Write(this.Start, data, start, count);
            return null;
        }

        public override ICommError Write(byte[] data, int start, int count, out int nwrite)
        {
            nwrite = 0;
            return null;
        }
    }
}
