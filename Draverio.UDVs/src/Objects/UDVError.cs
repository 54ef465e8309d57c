/*
 * Defines an empty error type that implements IUDVError, with only a parameterless constructor and
 * no state.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using Draverio.UDVs.Medias;


using Draverio.Common.Converters.Objects;
using System.Windows;
using Draverio.Common.UDVs;


namespace Draverio.UDVs.Objects
{
    public class UDVError : IUDVError
    {
        
        #region コンストラクタ
        
        public UDVError() { }
        #endregion
    }
}
