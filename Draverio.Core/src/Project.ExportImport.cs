/*
 * Moves ladder programs, function-block code, element, initialization, monitor and path lists
 * between the project and external files. Each ImportPrepare overload takes or builds a target,
 * opens the shared reader through ImportPrepareReader where it needs one, and creates importprog.
 * The list and function-block overloads then run a background task: it calls ImportStart, reads
 * into the target with the matching Import method, then calls ImportEnd and EndProgress on the UI
 * thread. The program overload queues sync tasks instead. The field progress acts as a busy flag:
 * each ImportPrepare overload returns at once while it is set, and ImportStart and ExportStart
 * only install their progress object when it is null. The Export methods write to whichever of
 * csvwriter and jsonwriter is open, and ExportEnd saves and releases them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

using aes = Draverio.Common.Properties.Resources;

namespace Draverio.Core
{
    using Common.Collection;
    using Common;
    using Programs.FuncBlocks;
    using Programs.Ladders;
    using Programs.Ladders.LadExs.TECAMs;
    using Programs.STLs;
    using Programs.STs;
    using Programs.Values;
    using Progresses;
    using Common.IO;
    using Common.MessageBoxs;
    using Common.Programs.Syncs;
    using Programs.Ladders.LadExs;
    using Common.Dialogs.Imports;
    using Common.Programs.Ladders;
    using Common.Programs.FuncBlocks;
    using Common.Programs.Values;
    using Common.Programs.STLs;

#pragma warning disable 618

    /// <summary>プロジェクト</summary>
    public partial class Project : IProject
    {
        #region メソッド

        // 導入 / 移行

        #region ImportPrepare

        #region ImportPrepare(type, targetname, filenames)

        /// <summary>導入の準備をします。</summary>
        /// <param name="type">導入の種類。</param>
        /// <param name="targetname">保存するターゲット名、意味は種類によって異なります。</param>
        /// <param name="filenames">対象ファイル。</param>
        public void ImportPrepare(Enum_ImportType type, string targetname, params string[] filenames)
        {
            // Each case creates a new target of the chosen kind and names it from targetname, made
            // unique among its siblings, before passing it to the matching overload; a type
            // without a case creates nothing.
            switch (type)
            {
                case Enum_ImportType.Program:
                    var lad = (Lad)AddLad();
                    lad.Name = lads.GetUniqueName(targetname, _lad => _lad.Name, lad);
                    // The new program's initial networks are disposed and removed, so the imported
                    // networks are placed from the start of an empty program.
                    foreach (var _net in lad.Nets) _net.Dispose();
                    lad.Nets.Clear();
                    this.ImportPrepare((ILad)lad, filenames);
                    break;

                case Enum_ImportType.FuncBlock:
                    var fbk = AddFbk();
                    fbk.Name = fbks.GetUniqueName(targetname, _fbk => _fbk.Name, fbk);
                    this.ImportPrepare(fbk, filenames);
                    break;

                case Enum_ImportType.ElemList:
                    var elemlist = ves.Create();
                    elemlist.Name = new QListFace<IValElemList>(ves).GetUniqueName(targetname, _elemlist => _elemlist.Name, elemlist);
                    this.ImportPrepare(elemlist, filenames);
                    break;

                case Enum_ImportType.InitList:
                    var initlist = vis.Create();
                    initlist.Name = new QListFace<IValInitList>(vis).GetUniqueName(targetname, _initlist => _initlist.Name, initlist);
                    this.ImportPrepare(initlist, filenames);
                    break;

                case Enum_ImportType.MoniList:
                    var monilist = vms.Create();
                    monilist.Name = new QListFace<IValMoniList>(vms).GetUniqueName(targetname, _monilist => _monilist.Name, monilist);
                    this.ImportPrepare(monilist, filenames);
                    break;

                default:
                    break;
            }
        }

        #endregion

        #region ImportPrepare(ILad, filenames)

        /// <summary>プログラムに対して導入の準備をします。</summary>
        /// <param name="lad">プログラム</param>
        /// <param name="filenames">導入するファイル名。</param>
        public void ImportPrepare(ILad lad, params string[] filenames)
        {
            // No import starts while another operation holds progress, and a false result from
            // ImportPrepareReader aborts before any import state is set.
            if (progress != null)
                return;
            if (!this.ImportPrepareReader(filenames)) return;
            // 導入の準備
            importladders = new List<ILad> { lad };
            // Unlike the other overloads, progress is set here rather than in ImportStart, because
            // the reading itself runs later through the sync tasks queued below.
            importprog = new ImportProgress();
            progress = importprog;
            // ImportAsOne lets Import(ILad) read past later Program rows and append every program
            // in the files to this one target. ImportCount is in reader positions, matching the
            // csvreader.Index that Import writes into ImportFinished.
            importprog.ImportAsOne = true;
            importprog.ImportCount = csvreader.Length;
            importprog.ImportFinished = 0;
            // コンパイルの準備
            foreach (var _lad in importladders)
            {
                // Each target gets an Import task followed by a Change_ProgramType task carrying
                // the program's own type, since Import(ILad) switches every network it fills to
                // STL.
                var pst1 = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Import);
                pst1.Lad = _lad;
                pst1.Progress = importprog;
                App.MC.Pss.Add(pst1);
                var pst2 = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Change_ProgramType);
                pst2.Lad = _lad;
                pst2.NewProgType = _lad.ProgType;
                App.MC.Pss.Add(pst2);
            }
            {
                // One Update_Each_Item_Type task is queued after all per-program tasks, bound to
                // the first target.
                var pst = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Update_Each_Item_Type);
                pst.Lad = importladders.FirstOrDefault();
                pst.Progress = Progress;
                App.MC.Pss.Add(pst);
            }
        }

        #endregion

        #region ImportPrepare(IFuncBlock)

        /// <summary>ファンクションブロックに対してインポートの準備をします。</summary>
        /// <param name="fbk">ファンクションブロック。</param>
        /// <param name="filenames">ファイル名。</param>
        public void ImportPrepare(IFuncBlock fbk, params string[] filenames)
        {
            if (progress != null)
                return;
            // progress is not set here; ImportStart takes it inside the task. Here ImportCount
            // counts files, not rows, and ImportFinished advances once per file.
            importfuncblocks = new List<IFuncBlock> { fbk };
            importprog = new ImportProgress();
            importprog.ImportAsOne = false;
            importprog.ImportCount = filenames.Length;
            importprog.ImportFinished = 0;
            Task.Factory.StartNew(() =>
            {
                // The task returns without work if another operation took progress between
                // scheduling and start.
                if (progress != null) return;
                this.ImportStart();
                // The open views are called on the UI thread before the code is replaced, and
                // again with the reload calls after it.
                App.MW.DispatcherInvoke(() =>
                {
                    App.LV.ForEach(_lv => _lv.StbCodeBack());
                    App.GXW3LV.ForEach(_gxw3lv => _gxw3lv.StbCodeBack());
                    App.STBV.ForEach(_stbv => _stbv.CodeBack());
                    App.FV.ForEach(_fv => _fv.CodeBack());
                });
                // The text of all files is joined, in the given order, into one code string. A
                // file that cannot be read adds nothing but is still counted as finished.
                var _sb = new StringBuilder();
                var _funcblock = importfuncblocks[0];
                var _has_enc = false;
                foreach (var filename in filenames)
                {
                    FileStream _instream = null;
                    StreamReader _sr = null;
                    BinaryReader _br = null;
                    var _is_enc = false;
                    // 暗号化したファイルの確認
                    try
                    {
                        // Only the first EncryptMagic.Length bytes are compared; a shorter or
                        // unreadable file stays treated as plain text.
                        var _magic = new byte[FuncBlock.EncryptMagic.Length];
                        _instream = File.OpenRead(filename);
                        _br = new BinaryReader(_instream);
                        _br.Read(_magic, 0, _magic.Length);
                        if (_magic.SequenceEqual(FuncBlock.EncryptMagic))
                            _is_enc = true;
                    }
                    catch (Exception) { }
                    finally
                    {
                        _br = null;
                        _instream?.Close();
                        _instream = null;
                    }
                    // 通常のファイル
                    if (!_is_enc) try
                        {
                            // Plain files are read whole, using the encoding that
                            // CsvReader.GetEncoding returns for the file.
                            var _encoding = CsvReader.GetEncoding(filename);
                            _sr = new StreamReader(filename, _encoding);
                            var _str = _sr.ReadToEnd();
                            _sb.Append(_str);
                        }
                        catch (Exception) { }
                        finally { _sr?.Close(); _sr = null; }
                    // 暗号化したファイル
                    else try
                        {
                            // The encrypted layout matches what Export writes: the magic, then an
                            // encrypted block holding an Int32 byte count and that many UTF-8
                            // bytes of code. Anything after those bytes in the block is ignored.
                            var _magic = new byte[FuncBlock.EncryptMagic.Length];
                            var _buffer = (byte[])null;
                            _instream = File.OpenRead(filename);
                            _br = new BinaryReader(_instream);
                            _br.Read(_magic, 0, _magic.Length);
                            var _core_stream = new MemoryStream(Common.Files.FileFormat.Decrypt(_br.ReadBytes((int)(_br.BaseStream.Length - _br.BaseStream.Position))));
                            var _core_br = new BinaryReader(_core_stream);
                            _buffer = new byte[_core_br.ReadInt32()];
                            _core_br.Read(_buffer, 0, _buffer.Length);
                            var _str = Encoding.UTF8.GetString(_buffer);
                            _sb.Append(_str);
                            _has_enc = true;
                        }
                        catch (Exception) { }
                        finally
                        {
                            _br = null;
                            _instream?.Close();
                            _instream = null;
                        }
                    importprog.ImportFinished++;
                }
                // Code and visibility are set on the UI thread. If any one file was encrypted, the
                // whole block becomes hidden, which makes Export write it back encrypted as .o.
                App.MW.DispatcherInvoke(() =>
                {
                    _funcblock.Code = _sb.ToString();
                    _funcblock.IsVisibled = !_has_enc;
                });
                // ImportEnd runs before the views reload. It does not clear progress; EndProgress
                // is called afterwards on the UI thread.
                this.ImportEnd();
                App.MW.DispatcherInvoke(() =>
                {
                    App.LV.ForEach(_lv => _lv.StbCodeReload());
                    App.GXW3LV.ForEach(_gxw3lv => _gxw3lv.StbCodeReload());
                    App.STBV.ForEach(_stbv => _stbv.CodeReload());
                    App.FV.ForEach(_fv => _fv.CodeReload());
                    EndProgress();
                });
            });
        }

        #endregion

        #region ImportPrepare(IValElemList)

        /// <summary>素子リストに対してインポートの準備をします。</summary>
        /// <param name="elemlist">素子リスト。</param>
        /// <param name="filenames">ファイル名。</param>
        public void ImportPrepare(IValElemList elemlist, params string[] filenames)
        {
            if (progress != null)
                return;
            if (!this.ImportPrepareReader(filenames)) return;
            // The opened reader must also pass CheckCSVReaderOnly, otherwise nothing is started.
            if (!this.CheckCSVReaderOnly()) return;
            // 導入の準備
            importelemlists = new List<IValElemList> { elemlist };
            importprog = new ImportProgress();
            importprog.ImportCount = csvreader.Length;
            importprog.ImportFinished = 0;
            Task.Factory.StartNew(() =>
            {
                if (progress != null) return;
                // 準備
                this.ImportStart();
                // 指針を前に
                var _x = (string[])null;
                // Rows are consumed up to and including the first one whose first cell contains
                // the element-manager section name, in Chinese or English, so Import reads from
                // the row after it. If no such row exists, the reader ends and nothing is
                // imported.
                while ((_x = csvreader.ReadLine()) != null)
                {
                    if (_x.Length == 0) continue;
                    if (_x[0].Contains("软元件管理器") || _x[0].Contains("Element Manager")) break;
                }
                // 各ファイルを訪問
                foreach (var vel in importelemlists) try { this.Import(vel); } catch (Exception exce) { App.MW.DispatcherInvoke(() => App.MW.ShowUnder(string.Format(aes.Format_ErrorHappenAt_0Name_1Error, vel.Name, exce.Message), Enum_MessageBoxIcon.Error)); }
                // 終了
                this.ImportEnd();
                // EndProgress is dispatched to the UI thread after ImportEnd has released the
                // reader.
                App.MW.DispatcherInvoke(() => { EndProgress(); });
            });
        }

        #endregion

        #region ImportPrepare(IValInitList)

        /// <summary>初期化リストに対してインポートの準備をします。</summary>
        /// <param name="initlist">初期化リスト。</param>
        /// <param name="filenames">ファイル名。</param>
        public void ImportPrepare(IValInitList initlist, params string[] filenames)
        {
            if (progress != null)
                return;
            if (!this.ImportPrepareReader(filenames)) return;
            if (!this.CheckCSVReaderOnly()) return;
            // 導入の準備
            importinitlists = new List<IValInitList> { initlist };
            importprog = new ImportProgress();
            importprog.ImportCount = csvreader.Length;
            importprog.ImportFinished = 0;
            Task.Factory.StartNew(() =>
            {
                if (progress != null) return;
                // 準備
                this.ImportStart();
                // 指針を前に
                var _x = (string[])null;
                // Same skip as for element lists, here up to the first row naming the
                // element-initialize section.
                while ((_x = csvreader.ReadLine()) != null)
                {
                    if (_x.Length == 0) continue;
                    if (_x[0].Contains("软元件初始化") || _x[0].Contains("Element Initialize")) break;
                }
                // 各ファイルを訪問
                foreach (var vil in importinitlists) try { this.Import(vil); } catch (Exception exce) { App.MW.DispatcherInvoke(() => App.MW.ShowUnder(string.Format(aes.Format_ErrorHappenAt_0Name_1Error, vil.Name, exce.Message), Enum_MessageBoxIcon.Error)); }
                // 終了
                this.ImportEnd();
                App.MW.DispatcherInvoke(() => { EndProgress(); });
            });
        }

        #endregion

        #region ImportPrepare(IValMoniList)

        /// <summary>監視リストに対してインポートの準備をします。</summary>
        /// <param name="monilist">監視リスト。</param>
        /// <param name="filenames">ファイル名。</param>
        public void ImportPrepare(IValMoniList monilist, params string[] filenames)
        {
            if (progress != null)
                return;
            if (!this.ImportPrepareReader(filenames)) return;
            if (!this.CheckCSVReaderOnly()) return;
            // 導入の準備
            importmonilists = new List<IValMoniList> { monilist };
            importprog = new ImportProgress();
            importprog.ImportCount = csvreader.Length;
            importprog.ImportFinished = 0;
            Task.Factory.StartNew(() =>
            {
                if (progress != null) return;
                // 準備
                this.ImportStart();
                // 指針を前に
                var _x = (string[])null;
                // Matching uses Contains, so any first cell containing the English word Monitor
                // also ends the skip.
                while ((_x = csvreader.ReadLine()) != null)
                {
                    if (_x.Length == 0) continue;
                    if (_x[0].Contains("监视列表") || _x[0].Contains("Monitor")) break;
                }
                // 各ファイルを訪問
                foreach (var vml in importmonilists) try { this.Import(vml); } catch (Exception exce) { App.MW.DispatcherInvoke(() => App.MW.ShowUnder(string.Format(aes.Format_ErrorHappenAt_0Name_1Error, vml.Name, exce.Message), Enum_MessageBoxIcon.Error)); }
                // 終了
                this.ImportEnd();
                App.MW.DispatcherInvoke(() => { EndProgress(); });
            });
        }

        #endregion

        #region ImportPrepare(IValPathList)

        /// <summary>有効経路に対してインポートの準備をします。</summary>
        /// <param name="pathlist">有効経路。</param>
        /// <param name="filenames">ファイル名。</param>
        public void ImportPrepare(IValPathList pathlist, params string[] filenames)
        {
            if (progress != null)
                return;
            // *.7zをフィルタする
            var _zips = filenames.Where(_filename => _filename.EndsWith(".7z")).ToList();
            if (_zips.Count > 0)
            {
                // Archive import replaces everything. After the user answers Yes, all timelines
                // are closed and removed and the path list is emptied before reading; any other
                // answer leaves the project unchanged.
                if (App.MW.ShowYesNo(aes.Message_ToClearDiagramsAndHistories) != Enum_MessageBoxResult.Yes) return;
                foreach (var _t in vps.Timelines) _t.Close();
                vps.Timelines.Clear();
                pathlist.Clear();
                var _tab = App.MW.GetValPathTabItem();
                _tab?.Update();
                // 導入の準備
                importpathlists = new List<IValPathItem>();
                importprog = new ImportProgress();
                importprog.ImportCount = _zips.Count;
                importprog.ImportFinished = 0;
                importprog.UnzipCount = 100;
                importprog.UnzipFinished = 0;
                Task.Factory.StartNew(() =>
                {
                    // 準備
                    this.ImportStart();
                    // 各ファイルを訪問
                    foreach (var _zip in _zips)
                    {
                        // ValPath7z extracts the archive, reporting UnzipFinished, and reads its
                        // curves and timelines; a failed archive has been reported and gives null.
                        // Disposing it removes the extracted files.
                        using (var _path7z = new ValPath7z((ValPathList)pathlist, _zip) { ImportProgress = importprog })
                        {
                            var _result = _path7z.Load();
                            // A null result skips the archive, but it is still counted as finished
                            // below.
                            if (_result != null)
                            {
                                foreach (var _item in _result.Items)
                                    this.Import(pathlist, _item);
                                // Curves are imported on the task, while the archive's timelines
                                // are added to vps through the UI dispatcher.
                                App.MW.Dispatcher.Invoke(() =>
                                {
                                    foreach (var _timeline in _result.Timelines)
                                        vps.Timelines.Add(_timeline);
                                });
                            }
                        }
                        importprog.ImportFinished++;
                    }
                    // 終了
                    this.ImportEnd();
                    App.MW.DispatcherInvoke(() =>
                    {
                        _tab?.Update();
                        EndProgress();
                    });
                });
            }
            else
            {
                // 導入の準備
                if (!this.ImportPrepareReader(filenames)) return;
                if (!this.CheckCSVReaderOnly()) return;
                // 導入の準備
                importpathlists = new List<IValPathItem>();
                importprog = new ImportProgress();
                importprog.ImportCount = csvreader.Length;
                importprog.ImportFinished = 0;
                Task.Factory.StartNew(() =>
                {
                    // 準備
                    this.ImportStart();
                    // 指針を前に
                    var _x = (string[])null;
                    while ((_x = csvreader.ReadLine()) != null)
                    {
                        if (_x.Length == 0) continue;
                        // Unlike the other list sections, this header is matched against a single
                        // resource string instead of fixed Chinese and English texts.
                        if (_x[0].Contains(aes.ValPath_Historical_Data)) break;
                    }
                    // The curves are read from the rows after that header, as an archive's CSV is
                    // read; an exported chart has no header, so then they are read from the first row.
                    if (_x == null) csvreader.Reset();
                    // LoadItemFromCsv builds items from the rows that remain. Each item is then
                    // imported separately, so a failing curve reports only its own name.
                    importpathlists.AddRange(ValPath7z.LoadItemFromCsv((ValPathList)pathlist, csvreader));
                    // 各ファイルを訪問
                    foreach (var vpl in importpathlists) try { this.Import(pathlist, vpl); } catch (Exception exce) { App.MW.DispatcherInvoke(() => App.MW.ShowUnder(string.Format(aes.Format_ErrorHappenAt_0Name_1Error, vpl.Name, exce.Message), Enum_MessageBoxIcon.Error)); }
                    // 終了
                    this.ImportEnd();
                    App.MW.DispatcherInvoke(() => { EndProgress(); });
                });
            }
        }

        #endregion

        #endregion

        #region Export / Import

        #region ExportStart/End

        /// <summary>エクスポートを開始します。</summary>
        public void ExportStart()
        {
            // Installs exportprog as the current progress only when no other operation is running;
            // with exportprog null, nothing changes.
            if (progress != null)
                return;
            if (this.exportprog != null)
                this.progress = exportprog;
        }

        /// <summary>エクスポートを終了します。</summary>
        public void ExportEnd()
        {
            // Both writers are released. The JSON writer is saved with Save and SaveNatureText
            // before it is disposed, and every export list and exportprog is dropped. progress is
            // left as it is.
            this.csvwriter?.Close();
            this.jsonwriter?.Save();
            this.jsonwriter?.SaveNatureText();
            this.jsonwriter?.Dispose();
            this.csvwriter = null;
            this.jsonwriter = null;
            this.exportladders = null;
            this.exportfuncblocks = null;
            this.exportinitlists = null;
            this.exportelemlists = null;
            this.exportmonilists = null;
            this.exportprog = null;
        }

        #endregion

        #region ImportStart/End

        /// <summary>インポートを開始します。</summary>
        public void ImportStart()
        {
            // Installs importprog as the current progress only when progress is free. The list
            // overloads rely on this, since they do not set progress before starting their task.
            if (progress != null)
                return;
            if (this.importprog != null)
                this.progress = importprog;
        }

        /// <summary>インポートを終了します。</summary>
        public void ImportEnd()
        {
            // The readers are closed and the target lists dropped, so the next ImportPrepare has
            // to open and build them again.
            this.csvreader?.Close();
            this.jsonreader?.Dispose();
            this.csvreader = null;
            this.jsonreader = null;
            this.importladders = null;
            this.importfuncblocks = null;
            this.importinitlists = null;
            this.importelemlists = null;
            this.importmonilists = null;
            this.importprog = null;
        }

        #endregion

        #endregion

        #region LD言語

        #region Export / Import (ILad lad) 

        /// <summary>プログラムをエクスポートします。</summary>
        /// <param name="lad">出力するプログラム。</param>
        public void Export(ILad lad)
        {
            // CSV layout: a Program row with the name, then for each network a Network row with
            // its ID, then one row per unit with the type name and each operand's ShowName. Any
            // extension data follows on the rows written by Ex.Save. Import(ILad) reads this same
            // layout back.
            if (this.csvwriter != null)
                try
                {
                    csvwriter.WriteLine(aes.Program, lad.Name);
                    for (int i = 0; i < lad.Count; i++)
                    {
                        var _net = lad[i].StlNet;
                        csvwriter.WriteLine(aes.Network, _net.ID);
                        for (int j = 0; j < _net.Count; j++)
                        {
                            var _unit = _net[j];
                            if (_unit == null)
                                continue;
                            // Empty slots and NULL-type units write no row, so they are not
                            // recreated on import.
                            if (_unit.Type.E == Enum_IStlUnitType.NULL)
                                continue;
                            var _name = _unit.Type.Name;
                            // A rising-edge unit gets a "(P)" suffix; type X is written as "X(P)",
                            // and Import strips the suffix and sets IsRisingEdge again.
                            if (_unit.LadUnit?.IsRisingEdge == true)
                                _name += "(P)";
                            csvwriter.Write(_name);
                            for (int k = 0; k < _unit.Count; k++)
                                csvwriter.Write(_unit[k].ShowName);
                            csvwriter.WriteLine();
                            _unit.LadUnit?.Ex?.Save(csvwriter);
                        }
                        // Export progress counts networks, not units.
                        if (exportprog != null) exportprog.ExportFinished++;
                    }
                }
                catch (Exception exce) { App.MW.DispatcherInvoke(() => App.MW.ShowUnder(string.Format("{0} : {1}", lad.Name, exce.Message), Enum_MessageBoxIcon.Error)); }
            // When a JSON writer is open, it receives the program's STL object whether or not the
            // CSV part succeeded.
            if (this.jsonwriter != null)
            {
                jsonwriter.Programs.Add(lad.Stl as Stl);
            }
        }

        /// <summary>プログラムをインポートします。</summary>
        /// <param name="_lad">入力先プログラム。</param>
        public void Import(ILad _lad)
        {
            var lad = _lad as Lad;
            // Value info for the program is unregistered while it is rewritten and registered
            // again in finally, even when reading throws. Read errors are swallowed, and whatever
            // was read before the error stays.
            this.ValInfoUnregist(lad);
            try
            {
                if (this.csvreader != null)
                {
                    LadNet _net = null;
                    // Network IDs in the file are offsets after the last non-empty network. If
                    // that network has ID 4, the base is 5; if there is none, the base is -1 + 1 =
                    // 0.
                    int _min_of_network_id = ((lad.GetLastNoneEmptyNetwork()?.ID ?? -1) + 1);
                    var _line = (string[])null;
                    while (!csvreader.EndOfStream && (_line = csvreader.ReadLine()) != null)
                    {
                        if (_line.Length == 0) continue;
                        // Progress follows the reader position, so it matches an ImportCount taken
                        // from csvreader.Length.
                        if (importprog != null) importprog.ImportFinished = csvreader.Index;
                        // A Program row ends this call unless ImportAsOne is set. With it, the
                        // base is recomputed from the networks filled so far, so the next
                        // program's networks are appended after them.
                        if (_line[0].Equals("程序") || _line[0].Equals("Program"))
                        {
                            if (!importprog.ImportAsOne) break;
                            _min_of_network_id = ((lad.GetLastNoneEmptyNetwork()?.ID ?? -1) + 1);
                        }
                        if (_line[0].Equals("网络") || _line[0].Equals("Network"))
                        {
                            int _nid = 0;
                            // A Network row without a numeric ID is skipped, and so are the unit
                            // rows after it until a valid Network row appears, because _net stays
                            // null or unchanged.
                            if (_line.Length < 2 || !int.TryParse(_line[1], out _nid))
                                continue;
                            // Networks are added until the target index exists. With base 5 and ID
                            // 2, nets are added until Count is 8 and index 7 is used. That network
                            // is switched to STL and its units cleared, so a repeated ID replaces
                            // the earlier content.
                            while (lad.Count <= _min_of_network_id + _nid)
                                lad.Add(new LadNet(lad) { ID = lad.Count });
                            _net = lad.Nets[_min_of_network_id + _nid];
                            // プロパティを変更
                            _net.ProgType = Enum_ProgramType.Stl;
                            // 全削除
                            _net.StlNet.Clear();
                        }
                        else if (_net != null)
                        {
                            var _line0 = _line[0];
                            var _rise_flag = false;
                            // The suffix check ignores case, so "x(p)" also marks a rising edge;
                            // the three suffix characters are cut before parsing.
                            if (_line0.EndsWith("(P)", StringComparison.CurrentCultureIgnoreCase))
                            {
                                _line0 = _line0.Substring(0, _line0.Length - 3);
                                _rise_flag = true;
                            }
                            // Rows whose first cell does not parse as a unit type are skipped.
                            var _type = StlUnitType.Parse(_line0);
                            if (_type != null)
                            {
                                // ユニットを作成
                                var _unit = StlUnit.Create(_net.StlNet, _type);
                                // 改変
                                for (int j = 1; j < _line.Count(); j++)
                                {
                                    // Column j fills operand j-1, and columns beyond the unit's
                                    // operand count are dropped. The key operand's column also
                                    // re-resolves the ladder unit type from that text through
                                    // GetReal.
                                    if (j - 1 >= _unit.Count) break;
                                    _unit[j - 1].Text = _line[j];
                                    if (_unit.LadUnit != null && j - 1 == _unit.LadUnit.Type.KeyId)
                                        _unit.LadUnit.Type = _unit.LadUnit.Type.GetReal(_line[j]) as LadUnitType;
                                }
                                // A TECAM_DATASET unit gets a new extension built from the
                                // following rows, while other units let their existing extension
                                // load its rows. In both cases the reader continues after the
                                // extension data.
                                if (_unit.LadUnit?.Type?.E == Enum_ILadUnitType.TECAM_DATASET)
                                    _unit.LadUnit.Ex = TECAMDataSet.Create(csvreader);
                                else
                                    _unit.LadUnit?.Ex?.Load(csvreader);
                                // The edge flag is applied after the operands, because setting the
                                // key operand may have replaced the unit's type.
                                if (_unit.LadUnit != null)
                                    _unit.LadUnit.IsRisingEdge = _rise_flag;
                                // 置き
                                _net.StlNet.Add(_unit);
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            finally { this.ValInfoRegist(lad); }
        }

        #endregion

        #endregion

        #region ST言語

        #region Export / Import (IFuncBlock fbk, string filename)

        /// <summary>ベースコードをエクスポートします。</summary>
        /// <param name="fbk">エクスポートする先の基本コード。</param>
        /// <param name="dirname">保存先のディレクトリ名。</param>
        public void Export(IFuncBlock fbk, string dirname)
        {
            // Visible blocks are written as name.c in UTF-16 (Encoding.Unicode), overwriting any
            // existing file. Hidden blocks go to name.o in the encrypted layout that
            // ImportPrepare(IFuncBlock) reads.
            if (fbk.IsVisibled)
            {
                var filename = Path.Combine(dirname, fbk.Name + ".c");
                StreamWriter _outstream = null;
                try
                {
                    _outstream = new StreamWriter(filename, false, Encoding.Unicode);
                    _outstream.Write(fbk.Code);
                }
                catch (Exception exce) { App.MW.DispatcherInvoke(() => App.MW.ShowUnder(string.Format("{0} : {1}", fbk.Name, exce.Message), Enum_MessageBoxIcon.Error)); }
                finally
                {
                    _outstream?.Close();
                    _outstream = null;
                }
            }
            else
            {
                // 暗号化を施したもの
                var filename = Path.Combine(dirname, fbk.Name + ".o");
                FileStream _outstream = null;
                BinaryWriter _bw = null;
                try
                {
                    // The payload is an Int32 byte count, the UTF-8 code and 32 zero bytes. The
                    // whole payload is encrypted and written after EncryptMagic, and import reads
                    // back only the count and the code.
                    MemoryStream _instream = new MemoryStream();
                    var _bw_temp = new BinaryWriter(_instream);
                    var _str = Encoding.UTF8.GetBytes(fbk.Code);
                    _bw_temp.Write(_str.Length);
                    _bw_temp.Write(_str);
                    _bw_temp.Write(new byte[32]);
                    var _buf = Common.Files.FileFormat.Encrypt(_instream.ToArray());
                    _outstream = File.Create(filename);
                    _bw = new BinaryWriter(_outstream);
                    _bw.Write(FuncBlock.EncryptMagic);
                    _bw.Write(_buf);
                }
                catch (Exception exce) { App.MW.DispatcherInvoke(() => App.MW.ShowUnder(string.Format("{0} : {1}", fbk.Name, exce.Message), Enum_MessageBoxIcon.Error)); }
                finally
                {
                    _bw?.Dispose();
                    _bw = null;
                    _outstream?.Close();
                    _outstream = null;
                }
            }
        }

        #endregion

        #endregion

        #region FBD言語

        #region Export / Import (IValElemList vel)

        /// <summary>FBKに保存された変数リストを保存します。</summary>
        /// <param name="vel">備考を保存する変数リスト。</param>
        public void Export(IValElemList vel)
        {
            // Nothing is written when no CSV writer is open. The header row carries the list name,
            // followed by one row per item with address, label and comment, the same columns
            // Import reads.
            if (csvwriter == null) return;
            try
            {
                csvwriter.WriteLine(aes.Window_ValElem, vel.Name);
                for (int i = 0; i < vel.Count; i++)
                {
                    var item = vel[i];
                    csvwriter.Write(item.Address);
                    csvwriter.Write(item.Label);
                    csvwriter.Write(item.Comment);
                    csvwriter.WriteLine();
                }
            }
            catch (Exception exce) { App.MW.DispatcherInvoke(() => App.MW.ShowUnder(string.Format("{0} : {1}", vel.Name, exce.Message), Enum_MessageBoxIcon.Error)); }
        }

        /// <summary>変数リストを読み込みます。</summary>
        /// <param name="_vel">備考を読み込む変数リスト。</param>
        public void Import(IValElemList _vel)
        {
            // Reads the rows that follow the section header already consumed by ImportPrepare,
            // each row holding an address, a label and a comment.
            if (this.csvreader == null)
                return;
            var _line = (string[])null;
            while ((_line = csvreader.ReadLine()) != null)
            {
                if (_line.Length == 0) continue;
                if (importprog != null) importprog.ImportFinished = csvreader.Index;
                // Reading stops at the next element-manager header, so only one section's rows are
                // taken and the reader ends up just past that header.
                if (_line[0].Equals("软元件管理器") || _line[0].Equals("Element Manager"))
                    break;
                else
                {
                    // Missing columns become empty strings, so a row holding only an address
                    // clears the existing label and comment.
                    var _comment = (_line.Length > 1) ? _line[1] : string.Empty;
                    var _comment2 = (_line.Length > 2) ? _line[2] : string.Empty;
                    // Label and comment are written to the project's info for the address, and an
                    // address unknown to vs skips the row. For a ValElemList_User, each accepted
                    // address is also added as a new item; other list kinds only have the info
                    // updated.
                    var _info = vs.GetInfo(_line[0]);
                    if (_info == null) continue;
                    _info.Label = _comment;
                    _info.Comment = _comment2;
                    if (_vel is ValElemList_User vel)
                    {
                        var item = new ValElemItem(vel);
                        item.IsNew = false;
                        item.Address = _line[0];
                        vel.Items.Add(item);
                    }
                }
            }
            // The list's tab, if one is open, is refreshed on the UI thread once all rows are
            // read.
            App.MW.DispatcherInvoke(() => { App.MW.GetTabItem(_vel)?.Update(); });
        }

        #endregion

        #endregion

        #endregion
    }

#pragma warning restore 618
}
