/*
 * Loads several STL JSON files as one by giving each file its own sub-loader. Load runs the
 * sub-loaders in file order, collects their programs, and removes repeated entries, for example
 * the main ladder's STL when several files fill MAIN.
 */
using System.Collections.Generic;
using System.Linq;

using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.Collection;
using Draverio.Common.Files.Json;
using Draverio.Common.LLM.Ladders;
using Draverio.Common.LLM.Stls;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;


namespace Draverio.Core.Programs.STLs
{
// Draverio.Core.Programs.STLs.StlJsonLoader_Multi
    public class StlJsonLoader_Multi : StlJsonLoader
    {
        public readonly List<StlJsonLoader> SubLoaders
                                                        = new List<StlJsonLoader>();

        /// <summary>
        /// The base gets the first file name, or null when none is given, but the overridden Load
        /// never reads it directly.
        /// </summary>
        public StlJsonLoader_Multi(params string[] filenames)
            : base( filenames.FirstOrDefault() )
        {
            this.SubLoaders.Clear();
            this.SubLoaders.AddRange( filenames.Select( _file => new StlJsonLoader( _file ) ).Cast<StlJsonLoader>() );
        }
        public override void Dispose()
        {
            base.Dispose();

            SubLoaders.Dispose();
            SubLoaders.Clear();
        }

        public override void Load(Project pro)
        {
            // Results from any earlier Load are dropped before gathering.
            this.Programs.Clear();
            foreach (var stlj in SubLoaders)
            {
                stlj.Load( pro );
                this.Programs.AddRange( stlj.Programs );
            }
            // Distinct keeps the first occurrence of each program, so file order is preserved.
            var     t_distinct = this.Programs.Distinct().ToList();
            this.Programs.Clear();
            this.Programs.AddRange( t_distinct );
        }

        public override void Setup_JSON_Locator(ILLM_StlLocateJSON json_locator)
        {
            // Each sub-loader builds its own locator for its own file, while this instance's
            // locator stays unset.
            foreach (var stlj in SubLoaders)
            {
                stlj.Setup_JSON_Locator( json_locator );
            }
        }
    }
}
