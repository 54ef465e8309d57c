/*
 * Imports a GX project file into the host project and leaves every ladder in ladder form.
 * GXTranslator parses the file into a report of registers and ladders. Register comments go onto
 * matching project variables, and comments with no target are kept in a per-project
 * GXUnconvertedData store. Each named ladder's units are rebuilt as STL units. If the project has
 * a value remapper, it first notices every STL unit, then remaps, then repairs each unit and the
 * stored comments. Finally _Convert turns every network into ladder form, with progress moving
 * from 60 to 80 while building and from 80 to 100 while converting.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.LLM.Values;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Translators;
using Draverio.Common.Translators.GX;
using Draverio.Core.Programs.Converts.Logics;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Translators.GX
{
    // GX未変換データ
    public class GXUnconvertedData : IGXUnconvertedData
    {
        // 出力コメント
        public readonly Dictionary<IStlUnit, string> OutputComments = new Dictionary<IStlUnit, string>();

        // レジスタコメント
        public readonly Dictionary<string, string> RegisterComments = new Dictionary<string, string>();

        // 出力コメント
        IDictionary<IStlUnit, string> IGXUnconvertedData.OutputComments => OutputComments;

        // レジスタコメント
        IDictionary<string, string> IGXUnconvertedData.RegisterComments => RegisterComments;

        // コメントの取得
        public string GetComment( IStlUnit unit )
        {
            // A null unit returns null before the lookup, because Dictionary.ContainsKey throws on
            // a null key.
            if ( unit == null ) return null;
            if ( OutputComments.ContainsKey( unit ) ) return OutputComments[ unit ];
            return null;
        }

        // コメントの取得
        public string GetComment( string register_name )
        {
            // Lookups use the dictionary's default case-sensitive comparer, and Translate stores
            // keys upper-cased, so a caller must pass an upper-case name to find a stored comment.
            if ( string.IsNullOrEmpty( register_name ) ) return null;
            if ( RegisterComments.ContainsKey( register_name ) ) return RegisterComments[ register_name ];
            return null;
        }

    }

    // ファイナルトランスレート
    public class GXFinalTranslator: IOtherCorpoTranslator
    {
        // 未変換データ
        public static readonly Dictionary<IProject, GXUnconvertedData> UnconvertedDatas = new Dictionary<IProject, GXUnconvertedData>();

        // 翻訳する
        public void Translate( IProject project, IProjectWritableProgress prog )
        {
            // The global IgnoreFusion setting is saved here and forced on for the whole import;
            // the saved value is written back after the try/catch.
            bool ignore = App.MC.GS.IgnoreFusion;
            App.MC.GS.IgnoreFusion = true;
            string FileName = project.Filename;
            {
                try
                {
                    // 変換する
                    ILLM_ValRemapper remapper;
                    // Both counters are reused: first as units for the STL-building progress, then
                    // reset and reused as networks for the conversion progress.
                    int prog_line_total, index;      // 処理進捗（全体），処理進捗（現在の行数）
                    // The translator is disposed once the STL networks are built, before remapping
                    // and conversion run.
                    using ( GXTranslator tr = new GXTranslator( FileName ) )
                    {
                        // 変換する
                        GXReport report = tr.Translate( prog );

                        // サンソアの情報
                        IValSystem vs = project.VS;
                        prog_line_total = 0;
                        int prog_line = 0;

                        // 格納オブジェクト
                        GXUnconvertedData unconverted = new GXUnconvertedData();
                        // Indexer assignment replaces any store left by an earlier import of the
                        // same project, so old unmatched comments are discarded.
                        UnconvertedDatas[ project ] = unconverted;

                        // レジスタの解析
                        foreach ( GXRegister reg in report.Registers )
                        {
                            // 変換
                            string var_name = reg.Name;
                            GXSystemRemap sr = null;
                            // The remap table is consulted only when the current series and its
                            // table exist; comparing with true turns the null from the ?. chain
                            // into false.
                            if ( GXPLCSeries.Current?.Remap?.TryGetValue( var_name, out sr ) == true )
                            {
                                // A remap entry with a null target keeps the original register
                                // name.
                                var_name = sr?.To ?? var_name;
                            }

                            // レジスタ情報を調べ変数を作る
                            IValInfo value = vs.GetInfo( var_name );
                            // A register that resolves to a project variable gets its comment
                            // there directly; nothing is stored for it.
                            if ( value != null )
                            {
                                // 変数にコメントを設定する
                                value.Comment = reg.Comment;
                            }
                            else
                            {
                                // The key is upper-cased, so a later GetComment(string) call must
                                // also use an upper-case name.
                                unconverted.RegisterComments[ var_name.ToUpper() ] = reg.Comment;
                            }
                        }

                        // This first pass only counts units across all networks, giving the
                        // denominator for the 60–80 progress range.
                        for ( int ld = 0; ld < report.Ladders.Count(); ld++ )
                        {
                            GXLadder ladder = report.Ladders[ ld ];
                            for ( int net = 0; net < ladder.Networks.Count(); net++ )
                            {
                                GXNetwork network = ladder.Networks[ net ];
                                prog_line_total += network.Units.Count();
                            }
                        }
                        for ( int ld = 0; ld < report.Ladders.Count(); ld++ )
                        {
                            // Lad
                            GXLadder gxlad = report.Ladders[ ld ];
                            Lad lad = null;
                            // A ladder with a null or empty name is skipped entirely, so none of
                            // its networks are built.
                            if ( !string.IsNullOrEmpty( gxlad.Name ) )
                            {
                                // The name "Main" matches in any letter case and reuses the
                                // project's main ladder instead of adding a new one.
                                if ( gxlad.Name.Equals( "Main", StringComparison.CurrentCultureIgnoreCase ) )
                                {
                                    // ここでは文字列を扱うだけで，デリゲートを使わない
                                    lad = ( Lad )project.Main;
                                }
                                else
                                {
                                    // The new ladder is added and named through the main window's
                                    // dispatcher, and the added ladder is returned to this thread.
                                    lad = App.MW.Dispatcher.Invoke( () =>
                                    {
                                        Lad added = project.AddLad() as Lad;
                                        added.Name = gxlad.Name;
                                        return added;
                                    } );
                                }
                                // The ladder is marked STL while its networks are filled from STL
                                // text; it is switched to LAD again before conversion.
                                lad.ProgType = Enum_ProgramType.STL;
                                // 既存のネットワークを破棄する
                                LadNet[] dispose_nets = lad.Nets.ToArray();
                                lad.Nets.Clear();
                                foreach ( LadNet dispose_net in dispose_nets )
                                {
                                    dispose_net.Dispose();
                                }
                                // net
                                for ( int net = 0; net < gxlad.Networks.Count; net++ )
                                {
                                    GXNetwork gxnet = gxlad.Networks[ net ];
                                    // The ID set in the initializer is overwritten below by
                                    // lad.Count, taken before the add, so networks are numbered 0,
                                    // 1, 2 in the order they are built.
                                    LadNet lnet = new LadNet( lad ) { ID = ld };
                                    // unit
                                    StlNet stlnet = lnet.StlNet;
                                    stlnet.Clear();
                                    // 完成
                                    lnet.ProgType = Enum_ProgramType.STL;
                                    lnet.ID = lad.Count;
                                    lnet.Comment = gxnet.Comment;
                                    lad.Nets.Add( lnet );
                                    foreach ( GXUnitModel unit in gxnet.Units )
                                    {
                                        // Post-increment makes the first unit report exactly 60;
                                        // for example, with 200 units in total, the 51st unit
                                        // reports 60 + 20 × 50 / 200 = 65.
                                        prog.SetValue( 60d + 20d * prog_line++ / prog_line_total );

                                        // An output comment is attached to the last STL unit
                                        // already in this network. A comment that comes before any
                                        // unit is dropped, and so is a null or empty comment,
                                        // because the null-conditional comparison is false.
                                        if ( unit is GXOutputComment )
                                        {
                                            // 出力コメント
                                            GXOutputComment outc = ( GXOutputComment )unit;
                                            // The cast gives null when the last child is not an
                                            // StlUnit, which also drops the comment.
                                            StlUnit last = stlnet.Children.LastOrDefault() as StlUnit;
                                            if ( last != null && outc.Comment?.Length >= 1 ) unconverted.OutputComments[ last ] = outc.Comment;
                                        }
                                        else
                                        {
                                            // ラダープログラムを構成する
                                            System.Text.StringBuilder sb = new System.Text.StringBuilder();
                                            // The unit writes its text form into the builder.
                                            // Commas separate instruction lines and whitespace
                                            // separates the cells of a line; for example, "LD
                                            // X0,OUT Y0" yields two lines of two cells each.
                                            unit.Append( sb );
                                            foreach ( string line in sb.ToString().Split( ',' ) )
                                            {
                                                string[] cells = line.Split();
                                                if ( cells.Length >= 1 )
                                                {
                                                    // Three cases follow. An unknown mnemonic becomes a
                                                    // TXT unit holding every cell, including the first.
                                                    // A TXT mnemonic becomes a TXT unit holding the
                                                    // cells after it. A known mnemonic becomes a typed
                                                    // STL unit whose slots take the operands.
                                                    StlUnitType type = StlUnitType.Parse( cells[ 0 ] );
                                                    if ( type == null )
                                                    {
                                                        // 保存不可能で，しかも割り当て不可能な場合
                                                        LadUnitType ladtype = LadUnitType.Get( Enum_ILadUnitType.TXT );
                                                        // The TXT variant is chosen by GetAnnounce from the
                                                        // full cell count, because here the first cell is
                                                        // kept as text too.
                                                        ladtype = ( LadUnitType )ladtype.GetAnnounce( cells.Length );
                                                        LadUnit ladunit = LadUnit.Create( lnet, ladtype );
                                                        for ( int m = 0; m < cells.Length; m++ )
                                                        {
                                                            // Cells beyond the unit's slot count are silently
                                                            // dropped.
                                                            if ( m >= ladunit.Count ) break;
                                                            ladunit[ m ].Text = cells[ m ];
                                                        }
                                                        ladunit.AnothorRepair();
                                                        // The ladder unit was created on this network, but
                                                        // it is added to the STL network through its STL
                                                        // counterpart.
                                                        stlnet.Add( ladunit.StlUnit );
                                                    }
                                                    else if ( type.E == StlUnitType.Enum.TXT )
                                                    {
                                                        LadUnitType ladtype = LadUnitType.Get( Enum_ILadUnitType.TXT );
                                                        // For "TXT a b" there are three cells, so the
                                                        // variant is chosen for two, and slots 0 and 1
                                                        // receive "a" and "b".
                                                        ladtype = ( LadUnitType )ladtype.GetAnnounce( cells.Length - 1 );
                                                        LadUnit ladunit = LadUnit.Create( lnet, ladtype );
                                                        for ( int m = 1; m < cells.Length; m++ )
                                                        {
                                                            if ( m - 1 >= ladunit.Count ) break;
                                                            ladunit[ m - 1 ].Text = cells[ m ];
                                                        }
                                                        ladunit.AnothorRepair();
                                                        stlnet.Add( ladunit.StlUnit );
                                                    }
                                                    else
                                                    {
                                                        // For "LD X0", the type comes from "LD" and slot 0
                                                        // receives "X0"; operands past stlunit.Count are
                                                        // dropped.
                                                        StlUnit stlunit = StlUnit.Create( stlnet, type );
                                                        for ( int m = 1; m < cells.Length; m++ )
                                                        {
                                                            if ( m - 1 >= stlunit.Count ) break;
                                                            stlunit[ m - 1 ].Text = cells[ m ];
                                                        }
                                                        // The repair runs only when the STL unit has a
                                                        // ladder counterpart.
                                                        stlunit.LadUnit?.AnothorRepair();
                                                        stlnet.Add( stlunit );
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }

                    // 未知の参照場所を取る
                    remapper = project.LLM_ValRemapper;
                    if ( remapper != null )
                    {
                        foreach ( ILad lad in project.Lads )
                        {
                            IStl stls = lad.Stl;
                            if ( stls != null )
                            {
                                for ( int net = 0; net < stls.Count; net++ )
                                {
                                    IStlNet unit = stls[ net ];
                                    for ( int m = 0; m < unit.Count; m++ )
                                    {
                                        IStlUnit stlunit = unit[ m ];
                                        if ( stlunit != null )
                                        {
                                            remapper.Notice( stlunit );
                                        }
                                    }
                                }
                            }
                        }
                        remapper.RemapAuto();
                        foreach ( ILad lad in project.Lads )
                        {
                            IStl stls = lad.Stl;
                            if ( stls != null )
                            {
                                for ( int net = 0; net < stls.Count; net++ )
                                {
                                    IStlNet unit = stls[ net ];
                                    for ( int m = 0; m < unit.Count; m++ )
                                    {
                                        IStlUnit stlunit = unit[ m ];
                                        if ( stlunit != null )
                                        {
                                            remapper.Repair( stlunit );
                                        }
                                    }
                                }
                            }
                        }

                        // The stored unmatched comments are repaired through the same remapper, so
                        // they follow any renames it made.
                        if ( UnconvertedDatas.TryGetValue( project, out var unudata ) ) remapper.Repair( unudata );

                    }

                    // 目標
                    prog_line_total = 0;
                    index = 0;
                    foreach ( ILad lad in project.Lads ) prog_line_total += lad.Count;
                    foreach ( ILad lad in project.Lads )
                    {
                        // The ladder is switched to LAD first; each of its networks is still STL,
                        // so _Convert rebuilds it into ladder form and then switches the network's
                        // own type.
                        lad.ProgType = Enum_ProgramType.LAD;
                        // One logic core serves all networks of a ladder and is disposed after the
                        // last of them.
                        using ( ILogicCore logiccore = new LogicCore( lad ) )
                        {
                            // ネットワークコンバート
                            for ( int m = 0; m < lad.Count; m++ )
                            {
                                ILadNet net = lad[ m ];
                                // The result is ignored, so a network that fails to convert stays
                                // STL and keeps its LogicError.
                                _Convert( logiccore, net, Enum_ProgramType.LAD, true );
                                // With no networks in any ladder this line never runs, so the zero
                                // total is never divided by.
                                prog.SetValue( 80d + 20d * index++ / prog_line_total );
                            }
                        }
                    }
                }
                catch ( Exception exce )
                {
                    // Any exception stops the import at that point and work already done stays in
                    // the project; the message is shown through the main window's dispatcher.
                    App.MW.DispatcherInvoke( () =>
                    {
                        App.MW.ShowUnder( exce.Message, Enum_MessageBoxIcon.NG );
                    } );
                }
            }
            // The saved IgnoreFusion value is written back after the try/catch, even when an error
            // was shown.
            App.MC.GS.IgnoreFusion = ignore;
        }

        // netの変換
        protected bool _Convert( ILogicCore _logiccore, ILadNet _net, Enum_ProgramType _newtype, bool _tochanged )
        {
            // A LAD network already accepted as STL is only retyped, with no rebuild; the FBD
            // check below does the same for FBD networks.
            if ( _net.ProgType == Enum_ProgramType.LAD && _newtype == Enum_ProgramType.STL && _net.IsAccepted )
            {
                if ( _tochanged ) _net.ProgType = _newtype;
                return true;
            }

            if ( _net.ProgType == Enum_ProgramType.FBD && _newtype == Enum_ProgramType.STL && _net.FbdNet.IsAccepted )
            {
                if ( _tochanged ) _net.ProgType = _newtype;
                return true;
            }

            // Every other case builds a logic network from the current form, aimed at the
            // requested type.
            ILogicNet _logicnet = new LogicNet( ( LogicCore )_logiccore, _net ) { TargetType = _newtype };

            _logicnet.Build();

            // convert処理の改善
            if ( _newtype == Enum_ProgramType.LAD || ( _net.ProgType == Enum_ProgramType.LAD && !_tochanged ) ) _logicnet.BuildBackLad();
            // Together with the LAD line above, each back-build runs for the target form, and also
            // for the current form when the type is not switched. For example, LAD to STL with
            // _tochanged false rebuilds both the STL and the LAD form.
            if ( _newtype == Enum_ProgramType.FBD || ( _net.ProgType == Enum_ProgramType.FBD && !_tochanged ) ) _logicnet.BuildBackFbd();
            if ( _newtype == Enum_ProgramType.STL || ( _net.ProgType == Enum_ProgramType.STL && !_tochanged ) ) _logicnet.BuildBackStl();

            // The error is stored on the network whether or not the build succeeded.
            _net.LogicError = _logicnet.Error;

            // 保存されてないぜ宣言
            if ( _net.ProgType == Enum_ProgramType.LAD )
            {
                // The current form is cleared of its modified flag before any type switch, so the
                // flag refers to the source form.
                _net.IsModified = false;
            }

            if ( _net.ProgType == Enum_ProgramType.STL )
            {
                _net.StlNet.IsModified = false;
            }

            if ( _net.ProgType == Enum_ProgramType.FBD )
            {
                _net.FbdNet.IsModified = false;
            }

            // Acceptance is set only for LAD or FBD converted to STL; this is what lets a later
            // call take the shortcut at the top of this method.
            if ( _logicnet.Error == null )
            {
                _net.IsAccepted = ( _net.ProgType == Enum_ProgramType.LAD ) && ( _newtype == Enum_ProgramType.STL );

                _net.FbdNet.IsAccepted = ( _net.ProgType == Enum_ProgramType.FBD ) && ( _newtype == Enum_ProgramType.STL );

                // 変換先もしくは元プログラムがSTLなら
                if ( _newtype == Enum_ProgramType.STL ) _net.StlNet.LastProgType = _net.ProgType;

                // The type switch comes after acceptance is computed, so acceptance is based on
                // the source type.
                if ( _tochanged ) _net.ProgType = _newtype;

                // The target form is marked modified and not accepted, so it counts as new and
                // unsaved.
                if ( _newtype == Enum_ProgramType.LAD )
                {
                    _net.IsModified = true; // プログラムが変更された状態
                    _net.IsAccepted = false;
                }

                if ( _newtype == Enum_ProgramType.STL )
                {
                    _net.StlNet.IsModified = true; // プログラムが変更された状態
                    _net.StlNet.IsAccepted = false;
                }

                if ( _newtype == Enum_ProgramType.FBD )
                {
                    _net.FbdNet.IsModified = true; // プログラムが変更された状態
                    _net.FbdNet.IsAccepted = false;
                }
                return true;
            }
            // On failure the type is left unchanged, and only the source's modified flag and
            // LogicError have changed.
            return false;
        }
    }
}
