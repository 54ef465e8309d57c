/*
 * Declares filename-based checking, security pre-loading and loading of SR3 files.
 */
using Draverio.Extensions.Interfaces;

namespace Draverio.Common.Files.SR3
{
    public interface ISR3Loader
    {
        bool Assert( string filename );

        void SecurityPreload( string filename );
        void Load( string filename );
    }
}
