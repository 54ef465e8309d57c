/*
 * Reads STL programs from a JSON file and builds them into a project's ladders as STL networks.
 * The file's root is an array of program objects, each holding a NAME and a NETWORKS array. Load
 * walks the programs, LoadNetworks creates one network per array item, and LoadInstructions turns
 * each instruction array into an STL unit with its operands and comments. When a locator is set,
 * the text offsets of units and operands are recorded while parsing. After all programs are read,
 * those offsets are converted to positions and handed to the locator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.Collection;
using Draverio.Common.Files.Json;
using Draverio.Common.LLM.Ladders;
using Draverio.Common.LLM.Stls;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;


namespace Draverio.Core.Programs.STLs
{
// Draverio.Core.Programs.STLs.StlJsonLoader
    public class StlJsonLoader : IDisposable
    {
        /// <summary>
        /// JSONファイルを開く
        /// </summary>
        public static StlJsonLoader OpenMulti(params string[] filenames)
        {
            // Each file gets its own sub-loader; this instance only gathers their results.
            return new StlJsonLoader_Multi(filenames);
        }

        private string                      filename;
        /// <summary>
        /// Receives the text positions of units and operands; while it is null, no offsets are
        /// recorded or reported.
        /// </summary>
        private ILLM_StlLocateJSON          json_locator;
        /// <summary>
        /// When its network has a parent, every program loads into that parent ladder, and new
        /// networks are inserted after that network.
        /// </summary>
        private ILLM_JSONLocateLad          json_placement;

        /// <summary>
        /// Holds the STL of each ladder that received a named program, in file order.
        /// </summary>
        public readonly List<Stl>           Programs
                                                        = new List<Stl>();
        /// <summary>
        /// Maps each created unit to the text index of its instruction array; it is filled only
        /// while a locator is set.
        /// </summary>
        private readonly Dictionary<StlUnit, int>
                                            json_textposes
                                                        = new Dictionary<StlUnit, int>();
        /// <summary>
        /// Same as above for operands, keyed by the ladder unit and operand index.
        /// </summary>
        private readonly Dictionary<LadValSTRUCT, int>
                                            json_textposes_vals
                                                        = new Dictionary<LadValSTRUCT, int>();

        public StlJsonLoader(string _filename)
        {
            filename = _filename;
        }
        public virtual void Dispose()
        {
            // Only the program list is cleared; the ladders built during loading stay in the
            // project.
            this.Programs.Clear();
        }

        public string FileName
            => filename;
        public ILLM_StlLocateJSON JSON_Locator
        {
            get => json_locator;
            set => json_locator = value;
        }
        public ILLM_JSONLocateLad JSON_Placement
        {
            get => json_placement;
            set => json_placement = value;
        }

        /// <summary>
        /// 読み込む
        /// </summary>
        public virtual void Load(Project pro)
        {
            using (var t_sr = new StreamReader(filename))
            using (var t_jtr = new JsonTextReader(t_sr))
            {
                // A reader error is shown as a warning with the file name, and nothing is loaded.
                if (t_jtr.Error != null)
                {
                    App.MW.ShowUnder( $"{ Path.GetFileName(filename) } : { t_jtr.Error.ToString() }", Common.MessageBoxs.Enum_MessageBoxIcon.Warning );
                    return;
                }

                var     t_json = t_jtr.GetRootObject();
                if (t_json == null) return;

                JsonTextReader.JsonObject
                        rt_jchild = null;
                while (t_json.NextArrayItem(out rt_jchild))
                {
                    string                                      name;
                    JsonTextReader.JsonObject                   jtext;

                    // Properties are collected first so NAME can be found in any position or
                    // letter case before NETWORKS is processed.
                    var     t_jchilds_key = new List<string>();
                    var     t_jchilds = new List<JsonTextReader.JsonObject>();
                    while (rt_jchild.NextProperty(out name, out jtext))
                    {
                        t_jchilds_key.Add(name);
                        t_jchilds.Add(jtext);
                    }
                    string      t_pro_name = null;
                    for (int i=0; i < t_jchilds_key.Count; i ++)
                        if (t_jchilds_key[i].ToUpper() == "NAME")
                        {
                            t_pro_name = t_jchilds[i].Value();
                            break;
                        }
                    // Program objects without a name are skipped entirely.
                    if (!string.IsNullOrEmpty( t_pro_name ))
                    {
                        // 新しくラダーロジックを作る
                        Lad     t_lad = null;
                        if (json_placement?.Network?.Parent != null)
                        {
                            t_lad = json_placement.Network.Parent as Lad;
                        }
                        else if (t_pro_name.ToUpper() == "MAIN")
                        {
                            t_lad = pro.Main;
                            // Empty networks at the end of the main ladder are trimmed, stopping
                            // at the first non-empty one from the end, so loaded networks follow
                            // the last real network.
                            while (t_lad.Count > 0)
                            {
                                var t_net = t_lad.Nets.LastOrDefault();
                                if (t_net == null || !t_net.IsEmpty()) break;
                                t_lad.RemoveAt(t_lad.Count - 1);
                            }
                        }
                        else
                        {
                            // Any other name gets a new ladder, named uniquely against the
                            // project's ladders, with its default networks disposed and removed.
                            t_lad = pro.AddLad() as Lad;
                            t_lad.Name = pro.Lads.GetUniqueName( t_pro_name, __lad => __lad.Name, t_lad );
                            t_lad.Nets.Dispose();
                            t_lad.Nets.Clear();
                        }
                        if (t_lad != null)
                        {
                            Programs.Add( t_lad.Stl );

                            // Every NETWORKS property is loaded, so a repeated key appends more
                            // networks in order.
                            for (int i=0; i < t_jchilds_key.Count; i ++)
                                if (t_jchilds_key[i].ToUpper() == "NETWORKS")
                                {
                                    this.LoadNetworks( t_lad, t_jchilds[i] );
                                }
                        }
                    }
                }

                if (json_locator != null)
                {
                    var     t_stls_txtpos = json_textposes.ToList();
                    // Sorting by text index lets the position list, requested in the same order,
                    // line up item by item; entries past the returned list are skipped.
                    t_stls_txtpos.Sort( (_p0,_p1) => _p0.Value.CompareTo(_p1.Value) );       // テキストの位置で並び替え
                    var     t_poses = t_jtr.GetPositionList( t_stls_txtpos.Select( _p => _p.Value ).ToList() );
                    for (int i=0; i < t_stls_txtpos.Count; i ++)
                    {
                        if (i >= t_poses.Count) break;
                        json_locator.SetPosition( t_stls_txtpos[i].Key, t_poses[i].Key, t_poses[i].Value );
                    }
                }
                if (json_locator != null)
                {
                    var     t_stls_txtpos_vals = json_textposes_vals.ToList();
                    t_stls_txtpos_vals.Sort( (_p0,_p1) => _p0.Value.CompareTo(_p1.Value) );  // テキストの位置で並び替え
                    var     t_poses_vals = t_jtr.GetPositionList( t_stls_txtpos_vals.Select( _p => _p.Value ).ToList() );
                    for (int i=0; i < t_stls_txtpos_vals.Count; i ++)
                    {
                        // Running out of returned positions leaves Load, since nothing follows
                        // this loop.
                        if (i >= t_poses_vals.Count) return;
                        // An operand key resolves to its operand through the unit and index.
                        json_locator.SetPosition( t_stls_txtpos_vals[i].Key.Unit[ t_stls_txtpos_vals[i].Key.Id ], t_poses_vals[i].Key, t_poses_vals[i].Value );
                    }
                }
            }
        }
        private void LoadNetworks(Lad lad, JsonTextReader.JsonObject jnets)
        {
            string      name;
            JsonTextReader.JsonObject
                        jtext;

            // The finally block renumbers IDs to match list indexes, even if loading throws
            // partway, so inserts leave no gaps or duplicates.
            try
            {
                JsonTextReader.JsonObject
                        rt_jnet = null;
                while (jnets.NextArrayItem(out rt_jnet))
                {
                    var     t_net = new LadNet( lad )
                    {
                        ProgType = Enum_ProgramType.STL
                    };
                    // Each new network starts with an empty instruction list before the JSON items
                    // fill it.
                    t_net.StlNet.Clear();
                    // With a placement, the network goes right after the placement network and
                    // becomes the new placement, so a run keeps file order. For example, placement
                    // ID 4 inserts at 5, then the next at 6.
                    if (json_placement?.Network != null)
                    {
                        int     t_id = json_placement.Network.ID;
                        t_net.ID = t_id + 1;
                        lad.Nets.Insert( t_net.ID, t_net );
                        json_placement.Network = t_net;
                    }
                    else
                    {
                        // Otherwise the network is appended, with its ID equal to the count before
                        // adding.
                        t_net.ID = lad.Count;
                        lad.Nets.Add( t_net );
                    }

                    while (rt_jnet.NextProperty(out name, out jtext))
                    {
                        // Property names match in any case; unknown ones are ignored.
                        switch( name.ToUpper() )
                        {
                        case "COMMENT" :
                            t_net.Comment = jtext.Value();
                            break;
                        case "INSTRUCTIONS" :
                            LoadInstructions( t_net.StlNet, jtext );
                            break;
                        }
                    }
                }
            }
            finally
            {
                for (int i=0; i < lad.Count; i ++)
                {
                    lad[i].ID = i;
                }
            }
        }
        /// <summary>
        /// Each instruction is a JSON array: the mnemonic first, then pairs of operand text and
        /// operand comment. For example, ["LD","X0","start"] gives a unit whose operand 0 is X0
        /// with the comment start.
        /// </summary>
        private void LoadInstructions(StlNet net, JsonTextReader.JsonObject jinsts)
        {
            JsonTextReader.JsonObject
                        rt_jinst = null;
            JsonTextReader.JsonObject
                        rt_jchild = null;
            while (jinsts.NextArrayItem(out rt_jinst))
            {
                var     t_jchildss    = new List<string>();
                var     t_jchildrens  = new List<JsonTextReader.JsonObject>();
                while (rt_jinst.NextArrayItem(out rt_jchild))
                {
                    t_jchildss.Add( rt_jchild.Value() );
                    t_jchildrens.Add( rt_jchild );
                }
                // An empty array, or one whose first item has no value, produces no unit.
                if (t_jchildss.Count == 0 || t_jchildss[0] == null) continue;

                var     t_name = t_jchildss[0];
                bool    b_risingedge = false;
                // A trailing (P) marks a rising edge and is cut off, so "LD(P)" parses as "LD".
                if (t_name.EndsWith( "(P)", StringComparison.CurrentCultureIgnoreCase ))
                {
                    t_name = t_name.Substring( 0, t_name.Length - 3 );
                    b_risingedge = true;
                }
                var     t_stype = StlUnitType.Parse( t_name );
                StlUnit t_sunit = null;
                if (t_stype == null)
                {
                    // An unknown mnemonic goes to the project's STL fixer, if one exists. An empty
                    // result drops the instruction, and the fixer may also turn on the rising
                    // edge.
                    var     t_fixer = App.MC.Pro?.LLM_StlFixer;
                    if (t_fixer != null)        // STLのフィクサ有り
                    {
                        var     t_lade = false;
                        t_name = t_fixer.FixUnit( t_name, t_jchildss, out t_lade );
                        if (string.IsNullOrEmpty( t_name )) continue;
                        t_stype = StlUnitType.Parse( t_name );
                        if (t_lade) b_risingedge = true;
                    }
                }
                // A still-unknown mnemonic becomes an undefined load unit. Inserting "A" at index
                // 0 and an empty string after the name makes the name the first operand. For
                // example, ["FOO","X0","c"] becomes ["A","FOO","","X0","c"], which is 5 items, so
                // 5/2 = 2 operands.
                if (t_stype == null)
                {
                    // 不定型で作る
                    t_jchildss.Insert( 1, string.Empty );
                    t_jchildss.Insert( 0, "A" );
                    // The JSON node list is shifted the same way so its indexes stay aligned with
                    // the strings.
                    t_jchildrens.Insert( 1, t_jchildrens[0] );
                    t_jchildrens.Insert( 0, t_jchildrens[0] );
                    var     t_ltype = LadUnitType.Get( Enum_ILadUnitType.Load_Undefined )
                                .GetAnnounce( t_jchildss.Count / 2 ) as LadUnitType;
                    t_sunit = LadUnit.Create( net.LadNet, t_ltype ).StlUnit;
                }
                else
                {
                    t_sunit = StlUnit.Create( net, t_stype );
                }
                if (json_locator != null) json_textposes[t_sunit] = rt_jinst.TextIndex;     // テキスト位置を保存
                // Odd indexes hold operand text, and the following even index holds its comment.
                // The loop stops once the unit has no more operands.
                for (int i=1; i < t_jchildss.Count(); i += 2)
                {
                    int     t_vid = i / 2;
                    if (t_vid >= t_sunit.Count) break;
                    t_sunit[t_vid].Text = t_jchildss[i];
                    if (json_locator != null && t_sunit.LadUnit != null) json_textposes_vals[new LadValSTRUCT() { Unit=t_sunit.LadUnit, Id=t_vid }] = t_jchildrens[i].TextIndex;   // テキスト位置を保存
                    // When (i − 1) equals the type's KeyId, the unit's type is replaced by the one
                    // GetReal picks for that operand's text.
                    if (t_sunit.LadUnit != null && (i - 1) == t_sunit.LadUnit.Type.KeyId)
                    {
                        t_sunit.LadUnit.Type = t_sunit.LadUnit.Type.GetReal( t_jchildss[i] ) as LadUnitType;
                    }
                    if (i + 1 < t_jchildss.Count() && !string.IsNullOrEmpty( t_jchildss[i+1] ))
                    {
                        // A comment is stored only when it is present, non-empty, and the operand
                        // has a store.
                        var     t_s = t_sunit[t_vid].Store;
                        if (t_s != null) t_s.Comment = t_jchildss[i+1];
                    }
                }
                // Units without a ladder unit keep no rising-edge flag.
                if (t_sunit.LadUnit != null)
                    t_sunit.LadUnit.IsRisingEdge = b_risingedge;
                net.Add( t_sunit );
            }
        }

        /// <summary>
        /// Creates a locator for this file from the given one; call it before Load so offsets get
        /// recorded.
        /// </summary>
        public virtual void Setup_JSON_Locator(ILLM_StlLocateJSON json_locator)
        {
            this.json_locator = json_locator.Create( filename );
        }

        /// <summary>
        /// Used as a dictionary key; the default struct equality compares Unit and Id.
        /// </summary>
        private struct LadValSTRUCT
        {
            public ILadUnit         Unit;
            public int              Id;

        }
    }
}
