using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{

    public interface IStAddress : IStObject, INotifyPropertyChanged
    {
        /// <summary>
        /// 起始(指图形最左)处 :: 若算Offset和Bit为0，则从原点开始
        /// </summary>
        string Base { get; }

        /// <summary>
        /// 可以为0，即蹦了整数，至多为499999
        /// </summary>
        int Offset { get; }

        /// <summary>
        /// <para/>为-1时，按照大小映射，B则为0，X则为0～7
        /// <para/>可以为0～7
        /// <para/>只有当Base是X时，才能修改本参数，否则，值将不会改变
        /// </summary>
        int Bit { get; }

    }

}
