namespace Draverio.Common.Programs.CodeSys.STs
{

    public interface IStPouPreviewHeader
    {
        /// <summary>
        /// 是POU中的哪一类
        /// </summary>
        Enum_Pou PouAttribute { get; }

        /// <summary>
        /// 主体名字
        /// </summary>
        IStName Name { get; }

        /// <summary>
        /// 若含有返回值，那么会在`:`后面跟着返回类型。
        /// </summary>
        IStDataType ReturnType { get; }

    }

}
