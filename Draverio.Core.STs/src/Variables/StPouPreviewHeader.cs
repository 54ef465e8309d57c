/*
 * Carries the header details of a Pou held in StPouObject.PreviewHeader: its kind as an Enum_Pou
 * value, its name and its return data type. All three are stored as given, with no checks.
 * PouAttribute starts at the enum's default value, and Name and ReturnType start null.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.STs;

namespace Draverio.Core.STs.Variables
{
    /// <summary>
    /// 表示一个PouObject工程对象列表中的Pou预览头对象。
    /// </summary>
    public class StPouPreviewHeader : StObject, IStPouPreviewHeader
    {
        
        private Enum_Pou pouattribute;
        private IStName name;
        private IStDataType returntype;

        /// <summary>
        /// 获取或设置此Pou的属性。
        /// </summary>
        public Enum_Pou PouAttribute
        {
            get
            {
                return pouattribute;
            }
            set
            {
                pouattribute = value;
            }
        }

        /// <summary>
        /// 获取或设置Pou的名称。
        /// </summary>
        public IStName Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// 获取或设置返回值数据类型。
        /// </summary>
        public IStDataType ReturnType
        {
            get
            {
                return returntype;
            }
            set
            {
                returntype = value;
            }
        }

        /// <summary>
        /// 使用核心对象初始化对象。
        /// </summary>
        /// <param name="_core">核心对象。</param>
        public StPouPreviewHeader(IStCore _core) : base(_core)
        {
        }
    }
}
