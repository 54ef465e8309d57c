/*
 * Exports path-information lists to CSV, optionally packing the CSV with the timeline files into a
 * .7z archive, and imports function blocks, ladder programs, element lists, initialization lists
 * and monitor lists from files. Each public entry point returns at once while a progress is
 * running and sets up an ExportProgress or ImportProgress counter. Most of the work then runs in a
 * Task.Factory task, bracketed by ExportStart/ExportEnd or ImportStart/ImportEnd, with UI updates
 * and EndProgress sent through App.MW. Import readers live in the shared csvreader/jsonreader
 * fields, which ImportPrepareReader sets. Ladder program imports queue tasks on App.MC.Pss instead
 * of starting their own task.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Dialogs.Imports;
using Draverio.Common.Files;
using Draverio.Common.IO;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using Draverio.Core.Programs.FuncBlocks;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Values;
using Draverio.Core.Progresses;

namespace Draverio.Core
{
    public partial class Project
        : Draverio.Common.IProject, ISerializable, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// 出力指定の軌跡情報リストを出力する前準備をします。
        /// </summary>
        /// <param name="pathlists">出力する \ref <see cref="Draverio.Common.Programs.Values.IValPathItem">軌跡情報リスト</see> のリスト。\endja
        /// \~English List of \ref <see cref="Draverio.Common.Programs.Values.IValPathItem">Path-Information-Lists</see> to be output. \endEnglish</param>
        /// <param name="filename">出力先のファイル名。\ja拡張子を '.7z' にすると、データを圧縮して保存します。そうでない場合は .csv に保存。\endja</param>
        public void ExportPrepare(IEnumerable<IValPathItem> pathlists, string filename)
        {
            // 進捗中の場合は処理できません
            if (progress != null)
                return;
            // 出力するファイル名を指定
            var csvfile = filename;
            // もし '.7z' 圧縮形式なら
            if (csvfile.EndsWith(".7z", StringComparison.CurrentCultureIgnoreCase))
            {
                // 一時ファイル名を作る
                var tempdir = Environment.GetFolderPath(Environment.SpecialFolder.Templates);
                // For a .7z target the CSV is first written to a temporary file in the user's
                // Templates folder. The background task compresses it into the requested archive
                // and deletes it afterwards.
                var time = DateTime.Now;
                // The time parts are joined with no padding or separators, so hour 9 and minute 5
                // write "95" into the name.
                csvfile = Path.Combine(tempdir, $"diagram_{time.Year}{time.Month}{time.Day}{time.Hour}{time.Minute}{time.Second}.csv");
            }
            // CSV書き込みを用意
            try
            {
                // The writer is stored in the csvwriter field because Export, called from the
                // background task, writes through that field rather than taking it as a parameter.
                csvwriter = new CsvWriter(csvfile);
            }
            catch (Exception ex)
            {
                // If the file cannot be created, nothing else is set up. No progress counter or
                // list is left behind, so the next call starts clean.
                App.MW.ShowError(ex.Message);
                return;
            }
            // 出力準備中の情報を残す
            this.exportpathlists = pathlists.ToList();
            // ExportProgress is the counter the UI watches. ExportCount is the total, filled by
            // the loop below with one per list, and ExportFinished is advanced per list inside the
            // task.
            exportprog = new Core.Progresses.ExportProgress();
            // 情報の値を確認
            foreach (var vpl in this.exportpathlists)
                exportprog.ExportCount += 1;
            // The original filename is tested here, not csvfile, because csvfile was already
            // replaced with the temporary .csv path.
            if (filename.EndsWith(".7z", StringComparison.CurrentCultureIgnoreCase))
            {
                // The zip stage gets its own count, which is only set when compression will
                // actually run.
                exportprog.ZipCount = 100;
            }
            // The rest runs off the UI thread. Any dialog or progress change inside it must go
            // through App.MW.DispatcherInvoke.
            Task.Factory.StartNew(() =>
            {
                // The guards are checked again inside the task because these fields are shared and
                // may have changed between scheduling and running. If any check fails, the task
                // exits before ExportStart.
                if (progress != null)
                    return;
                if (csvwriter == null)
                    return;
                if (exportprog == null)
                    return;
                if (exportpathlists == null)
                    return;
                // ExportStart and ExportEnd bracket all per-list writes. EndProgress is only
                // reached after ExportEnd.
                ExportStart();
                // 指定情報を出力
                foreach (var vpl in exportpathlists)
                {
                    // A failing list only produces an error dialog. The loop goes on with the next
                    // list, so one bad entry does not abort the whole export.
                    try
                    {
                        Export(vpl);
                    }
                    catch (Exception exce)
                    {
                        App.MW.DispatcherInvoke(() =>
                        {
                            App.MW.ShowError(exce.Message);
                        });
                    }
                    // The counter is advanced even when Export threw, so ExportFinished always
                    // reaches ExportCount and the progress can complete.
                    exportprog.ExportFinished += 1;
                }
                // 終了したので片付け
                csvwriter?.Close();
                // The field is cleared after closing so later calls see that no export writer is
                // open.
                csvwriter = null;
                // もし'.7z'圧縮形式の場合、圧縮&一時ファイルの削除
                if (filename.EndsWith(".7z", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The archive gets the file of every timeline in vps plus the temporary CSV.
                    // With three timelines, Save receives four paths, the CSV last.
                    var ls = new List<string>();
                    foreach (var time in vps.Timelines)
                        ls.Add(time.FileName);
                    // The first entry of vps, cast to ValPathList, is passed with the target
                    // archive name. The using block disposes the archive writer after Save.
                    using (var zip = new Core.Programs.Values.ValPath7z(vps[0] as ValPathList, filename))
                    {
                        zip.ExportProgress = exportprog;
                        // Sharing exportprog lets the compression stage report into the same
                        // progress the UI is already showing.
                        zip.Save(ls.Concat(new[] { csvfile }).ToList());
                    }
                    // Only the temporary CSV is deleted. The timeline files passed to the archive
                    // are left in place.
                    csvfile.SafeDelete();
                }
                // Ending the progress is sent to the UI thread because the task is still on a
                // worker thread here.
                ExportEnd();
                App.MW.DispatcherInvoke(() =>
                {
                    EndProgress();
                });
            });
        }

        /// <summary>
        /// ファイルからの入力の準備をします。
        /// </summary>
        /// <param name="filenames">入力するファイルのパス。</param>
        /// <returns>入力可能なら true。そうでなければ false。</returns>
        private bool ImportPrepareReader(params string[] filenames)
        {
            // Any failure below, including the two thrown for a bad extension or an empty
            // selection, lands in the catch. There both readers are cleared, the message is shown,
            // and false is returned.
            try
            {
                if (filenames.Length > 0)
                {
                    // The reader type depends only on the first file's extension, and all files
                    // are opened with that reader. A .txt file holds CSV, as the exports write it.
                    if (filenames[0].EndsWith(".csv", StringComparison.CurrentCultureIgnoreCase) || filenames[0].EndsWith(".txt", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // CSV and TXT selections open one multi-file CsvReader over all given
                        // paths. The JSON reader is cleared so later code can tell which format is
                        // active by which field is non-null.
                        csvreader = CsvReader.OpenMulti(filenames);
                        jsonreader = null;
                    }
                    else if (filenames[0].EndsWith(".json", StringComparison.CurrentCultureIgnoreCase))
                    {
                        csvreader = null;
                        // The JSON path mirrors the CSV one: only jsonreader is left non-null.
                        jsonreader = StlJsonLoader.OpenMulti(filenames);
                    }
                    else
                    {
                        // Any other extension, for example ".xml", is rejected through the
                        // resource message and caught below.
                        throw new Exception(Resources.Message_ImportUnsupportedFile);
                    }
                }
                else
                {
                    // An empty filename array is treated the same way as an unsupported file: an
                    // error is shown and false is returned.
                    throw new Exception(Resources.Message_NoSelectAnyFile);
                }

                // When a locator interface has been set, it is handed to the JSON reader. A CSV
                // reader ignores it.
                if (JSON_Locator_Interf != null)
                {
                    if (jsonreader != null)
                        jsonreader.Setup_JSON_Locator(JSON_Locator_Interf);
                }

                // On success exactly one of csvreader and jsonreader is non-null.
                return true;
            }
            catch (Exception ex)
            {
                csvreader = null;
                jsonreader = null;
                App.MW.ShowError(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// CSV読み込みの準備が済んでいるか確認し、
        /// 済んでいない場合はダイアログを出します。
        /// </summary>
        /// <returns>CSV読み込みの準備が済んでいたなら true。</returns>
        private bool CheckCSVReaderOnly()
        {
            // The element, initialization and monitor list imports only understand CSV. A JSON
            // selection, which leaves csvreader null, is refused with a message here.
            if (csvreader == null)
            {
                App.MW.ShowError(Resources.Message_OnlyCSVFileAbleToBeImported);
                return false;
            }
            return true;
        }



        /// <summary>
        /// ファイルからの入力の準備をします。
        /// </summary>
        /// <param name="type">入力する情報の種類。</param>
        /// <param name="filenames">入力するファイルのパス。</param>
        public void ImportPrepare(Draverio.Common.Dialogs.Imports.Enum_ImportType type, params string[] filenames)
        {
            // 進捗中に呼び出すと危険
            if (progress != null)
                return;

            // Function blocks do not use ImportPrepareReader. Each selected file becomes one new
            // function block, and the branch returns on its own at the end.
            if (type == Enum_ImportType.FuncBlock)
            {
                // importfuncblocks[i] is paired with filenames[i] later, so blocks are added in
                // file order.
                importfuncblocks = new List<IFuncBlock>();
                importprog = new ImportProgress();
                importprog.ImportAsOne = false;
                importprog.ImportCount = filenames.Length;
                importprog.ImportFinished = 0;
                foreach (var fn in filenames)
                {
                    var oldname = Path.GetFileNameWithoutExtension(fn);
                    // AddFbk is run synchronously on the UI thread so the new block exists before
                    // its name is set and the background task starts.
                    var o = App.MW.Dispatcher.Invoke<IFuncBlock>(AddFbk);
                    // The file name without extension becomes the block name, made unique among
                    // fbks. Importing "Motor.txt" while a block named "Motor" exists yields a
                    // different name.
                    o.Name = fbks.GetUniqueName(oldname, _fbk => _fbk.Name);
                    importfuncblocks.Add(o);
                }
                // Reading the files happens in this task. The blocks already exist and receive
                // their code later on the UI thread.
                Task.Factory.StartNew(() =>
                {
                    // If a progress started meanwhile, the task ends without filling the blocks.
                    // They stay with whatever code AddFbk gave them.
                    if (progress != null)
                        return;
                    ImportStart();
                    // Every ladder, GX Works3 ladder, ST block and function view backs up its code
                    // before the import. The matching reload calls at the end can then refresh
                    // them.
                    App.MW.DispatcherInvoke(() =>
                    {
                        // コントロールの表示を更新出来るように、バックアップしておきます。
                        App.LV.ForEach(_lv => _lv.StbCodeBack());
                        App.GXW3LV.ForEach(_gxw3lv => _gxw3lv.StbCodeBack());
                        App.STBV.ForEach(_stbv => _stbv.CodeBack());
                        App.FV.ForEach(_fv => _fv.CodeBack());
                    });
                    for (var i = 0; i < importfuncblocks.Count(); i++)
                    {
                        var _funcblock = importfuncblocks[i];
                        // 結構重いファイルの場合に、この部分はスレッドで処理します。
                        var fn = filenames[i];
                        // These are declared outside the try blocks so the finally blocks can
                        // close whatever was opened, even after an exception.
                        FileStream stream = null;
                        StreamReader sr = null;
                        BinaryReader reader = null;
                        // A file is treated as encrypted only when its first bytes equal
                        // FuncBlock.EncryptMagic. Any error while peeking leaves it as plain text.
                        var encrypted = false;
                        try
                        {
                            // The buffer is sized to the magic, so exactly that many leading bytes
                            // are compared.
                            var b = new byte[FuncBlock.EncryptMagic.Length];
                            // ファイルストリームを開き、
                            stream = File.OpenRead(fn);
                            // バイナリリーダを用意します。
                            reader = new BinaryReader(stream);
                            // ヘッダを読み込み、
                            reader.Read(b, 0, b.Length);
                            // ヘッダが一致するなら暗号化されたデータ
                            if (b.SequenceEqual(FuncBlock.EncryptMagic))
                                encrypted = true;
                        }
                        catch (Exception) { }
                        finally
                        {
                            // Only the stream is closed here, which releases the file before it is
                            // reopened by one of the two branches below.
                            reader = null;
                            if (stream != null)
                                stream.Close();
                            stream = null;
                        }
                        // For plain text, CsvReader.GetEncoding picks the encoding and the whole
                        // file becomes the block's code. The block is marked visible so its source
                        // can be shown.
                        if (!encrypted)
                        {
                            try
                            {
                                // Detecting the encoding keeps non-UTF-8 text, such as files saved
                                // in a local code page, from being garbled.
                                var enc = CsvReader.GetEncoding(fn);
                                sr = new StreamReader(fn, enc);
                                // ファイルからテキスト内容を読み込む
                                var text = sr.ReadToEnd();
                                // Code and IsVisibled are set on the UI thread because views are
                                // bound to the block.
                                App.MW.DispatcherInvoke(() =>
                                {
                                    _funcblock.Code = text;
                                    _funcblock.IsVisibled = true;
                                });
                            }
                            catch (Exception) { }
                            finally
                            {
                                if (sr != null)
                                    sr.Close();
                                sr = null;
                            }
                        }
                        else
                        {
                            // The encrypted layout is the magic, then an encrypted body. After
                            // FileFormat.Decrypt, the body holds a 32-bit byte count followed by
                            // that many UTF-8 bytes of code.
                            try
                            {
                                // The magic is read again only to move the stream past it. Its
                                // value is not checked a second time.
                                var magic = new byte[FuncBlock.EncryptMagic.Length];
                                stream = File.OpenRead(fn);
                                reader = new BinaryReader(stream);
                                reader.Read(magic, 0, magic.Length);
                                // Everything after the magic, the stream length minus the current
                                // position, is passed to Decrypt in one array.
                                var tmp = FileFormat.Decrypt(reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position)));
                                var sstream = new BinaryReader(new MemoryStream(tmp));
                                // The first Int32 of the decrypted data gives the code length. A
                                // value of 12 reads the next 12 bytes as the code.
                                var data = new byte[sstream.ReadInt32()];
                                sstream.Read(data, 0, data.Length);
                                var code = Encoding.UTF8.GetString(data);
                                App.MW.DispatcherInvoke(() =>
                                {
                                    _funcblock.Code = code;
                                    // Decrypted blocks are marked not visible, unlike plain-text
                                    // ones.
                                    _funcblock.IsVisibled = false;
                                });
                            }
                            catch (Exception) { }
                            finally
                            {
                                reader = null;
                                if (stream != null)
                                    stream.Close();
                                stream = null;
                            }
                        }
                        // The count is advanced whether the file loaded or failed silently in one
                        // of the empty catches. A block whose file failed keeps its original code.
                        importprog.ImportFinished += 1;
                    }
                    // After all files are read, the views reload from the code they backed up
                    // earlier, and the progress is closed on the UI thread.
                    ImportEnd();
                    // 入力し終わったので右も左も分からないLadViewに報告
                    App.MW.DispatcherInvoke(() =>
                    {
                        App.LV.ForEach(_lv => _lv.StbCodeReload());
                        App.GXW3LV.ForEach(_gxw3lv => _gxw3lv.StbCodeReload());
                        App.STBV.ForEach(_stbv => _stbv.CodeReload());
                        App.FV.ForEach(_fv => _fv.CodeReload());
                        EndProgress();
                    });
                });
                return;
            }

            // The other import types need a reader. On failure the user has already seen the error
            // inside ImportPrepareReader.
            if (!ImportPrepareReader(filenames))
                return;
            switch (type)
            {
                case Enum_ImportType.Program:
                    // Ladder programs can come from CSV or JSON. The CSV branch creates empty
                    // ladders and queues Import tasks to fill them, while the JSON branch takes
                    // ladders the loader has already built.
                    if (csvreader != null)
                    {
                        // ラダープログラムを受け入れる一時格納場所
                        importladders = new List<ILad>();
                        importprog = new ImportProgress();
                        // Unlike the list imports, this branch sets progress directly and runs no
                        // task of its own. The queued Pss tasks report into importprog.
                        progress = importprog;
                        // 出力指定の名前リストを抜き出す
                        importprog.ImportAsOne = false;
                        // The count is csvreader.Length, the reader's own measure of the input,
                        // not the number of programs found.
                        importprog.ImportCount = csvreader.Length;
                        importprog.ImportFinished = 0;
                        // Existing compile results are invalidated because the program set is
                        // about to change.
                        InvalidateCompile();
                        string[] l = null;
                        var lastnames = new List<string>();
                        // The first pass collects program names. Any row whose first cell contains
                        // "程序" or "Program" is a header, and its second cell is the name. A row
                        // "Program,Main" adds "Main"; a one-cell header row adds nothing.
                        while ((l = csvreader.ReadLine()) != null)
                        {
                            if (l.Length < 1)
                                continue;
                            if (l[0].Contains("程序") || l[0].Contains("Program"))
                            {
                                if (l.Length >= 2)
                                    lastnames.Add(l[1]);
                            }
                        }
                        // Reset rewinds so the second pass can stop just after the first header
                        // row. csvreader is left positioned at the first program's body for
                        // whatever reads it next.
                        csvreader.Reset();
                        // 次の見出しで一時停止
                        while ((l = csvreader.ReadLine()) != null)
                        {
                            if (l.Length < 1)
                                continue;
                            if (l[0].Contains("程序") || l[0].Contains("Program"))
                                break;
                        }
                        // No headers means the file is not a program export. The progress is ended
                        // here and a warning is shown.
                        if (lastnames.Count() == 0)
                        {
                            ImportEnd();
                            EndProgress();
                            App.MW.ShowUnder(Resources.Message_IsNotCsvFileForProgram, Enum_MessageBoxIcon.Warning);
                        }
                        // Only as many new ladders are created as there are names. Each one is
                        // renamed and emptied before anything is read into it.
                        if (lastnames.Count() > 0)
                        {
                            while (importladders.Count() < lastnames.Count())
                                importladders.Add(AddLad());
                            for (int i = 0; i < lastnames.Count(); i++)
                            {
                                Lad lad = (Lad)importladders[i];
                                // The header name is made unique among lads, with the new ladder
                                // itself also passed to GetUniqueName.
                                lad.Name = lads.GetUniqueName(lastnames[i], __lad => __lad.Name, lad);
                                // The existing nets are disposed before the list is cleared, so
                                // each imported ladder starts with no nets.
                                foreach (var net in lad.Nets)
                                    net.Dispose();

                                // 現在のコードを削除
                                lad.Nets.Clear();
                            }
                        }
                        // The list is never null at this point. If no names were found it is
                        // empty, and only the Update_Each_Item_Type task below is queued, with a
                        // null Lad.
                        if (importladders != null)
                        {
                            foreach (var lad in importladders)
                            {
                                // Each ladder gets an Import task that reports into importprog,
                                // followed by a Change_ProgramType task using the ladder's current
                                // ProgType. Pss receives them in that order, ladder by ladder.
                                var ccmd = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Import);
                                ccmd.Lad = lad;
                                ccmd.Progress = importprog;
                                App.MC.Pss.Add(ccmd);

                                var cmd = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Change_ProgramType);
                                cmd.Lad = lad;
                                cmd.NewProgType = lad.ProgType;
                                App.MC.Pss.Add(cmd);
                            }
                            // One final Update_Each_Item_Type task follows all per-ladder tasks.
                            // It gets the first ladder and the Progress property, not importprog.
                            var ueit = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Update_Each_Item_Type);
                            ueit.Lad = importladders.FirstOrDefault();
                            ueit.Progress = Progress;
                            App.MC.Pss.Add(ueit);
                        }
                        break;
                    }

                    // A JSON selection reaches here because the CSV branch above breaks out of the
                    // switch.
                    if (jsonreader != null)
                    {
                        // ラダープログラムを受け入れる一時格納場所
                        importladders = new List<ILad>();
                        importprog = new ImportProgress();
                        progress = importprog;
                        InvalidateCompile();
                        // Load builds the programs directly into this project. Unlike CSV, no
                        // Import sync task is queued afterwards.
                        jsonreader.Load(this);
                        // Each loaded program supplies its ladder, so ImportCount becomes the
                        // number of programs the JSON held.
                        importladders.AddRange(jsonreader.Programs.Select(_stl => _stl.Lad).AsEnumerable());

                        importprog.ImportAsOne = false;
                        importprog.ImportCount = importladders.Count;
                        importprog.ImportFinished = 0;

                        // The locator list is rebuilt for every JSON import. With a multi-file
                        // loader it gets each sub-loader's non-null locator, otherwise the single
                        // loader's locator if present.
                        JSON_Locator_List.Clear();

                        if (jsonreader is StlJsonLoader_Multi)
                        {
                            foreach (var loader in ((StlJsonLoader_Multi)jsonreader).SubLoaders)
                            {
                                if (loader.JSON_Locator != null)
                                {
                                    JSON_Locator_List.Add(loader.JSON_Locator);
                                }
                            }
                        }else if (jsonreader.JSON_Locator != null)
                        {
                            JSON_Locator_List.Add(jsonreader.JSON_Locator);
                        }

                        // とりあえず、進捗処理を行っていく
                        foreach (var lad in importladders)
                        {
                            // Only the program-type change is queued per ladder, since the content
                            // was already loaded.
                            var ccmd = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Change_ProgramType);
                            ccmd.Lad = lad;
                            ccmd.NewProgType = lad.ProgType;
                            App.MC.Pss.Add(ccmd);
                        }
                        // As in the CSV branch, a closing Update_Each_Item_Type task is queued
                        // with the first ladder, or null if none were loaded.
                        var ueit = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Update_Each_Item_Type);
                        ueit.Lad = importladders.FirstOrDefault();
                        ueit.Progress = Progress;
                        App.MC.Pss.Add(ueit);
                        // The method returns here, skipping the break below.
                        return;
                    }
                    // Reached only when neither reader is set, so nothing is imported.
                    break;
                case Enum_ImportType.ElemList:
                    // The element, initialization and monitor list imports share one shape. They
                    // scan CSV headers for names, create and name the lists, import each one, then
                    // reset the collection's view.
                    if (!CheckCSVReaderOnly())
                        return;
                    importelemlists = new List<IValElemList>();
                    importprog = new ImportProgress();
                    // As with programs, the total comes from csvreader.Length, not from the number
                    // of lists found.
                    importprog.ImportCount = csvreader.Length;
                    importprog.ImportFinished = 0;
                    // Unlike the Program branch, progress is not set before this task starts, so
                    // the progress != null check inside it tests the state at the moment the task
                    // runs.
                    Task.Factory.StartNew(() =>
                    {
                        if (progress != null)
                            return;
                        ImportStart();
                        string[] l = null;
                        var lastnames = new List<string>();
                        // A header row has a first cell containing "软元件管理器" or "Element Manager",
                        // and its second cell is the list name.
                        while ((l = csvreader.ReadLine()) != null)
                        {
                            if (l.Length < 1)
                                continue;
                            if (l[0].Contains("软元件管理器") || l[0].Contains("Element Manager"))
                            {
                                if (l.Length >= 2)
                                    lastnames.Add(l[1]);
                            }
                        }
                        // After the rewind, the second pass stops just past the first
                        // element-manager header. The reader is left there for the Import calls.
                        csvreader.Reset();
                        // 次の見出しで一時停止
                        while ((l = csvreader.ReadLine()) != null)
                        {
                            if (l.Length < 1)
                                continue;
                            if (l[0].Contains("软元件管理器") || l[0].Contains("Element Manager"))
                                break;
                        }
                        // With no headers the file is rejected with a warning. The progress is
                        // ended on the UI thread because this runs in the task.
                        if (lastnames.Count() == 0)
                        {
                            ImportEnd();
                            App.MW.DispatcherInvoke(() =>
                            {
                                EndProgress();
                                App.MW.ShowUnder(Resources.Message_IsNotCsvFileForValElem, Enum_MessageBoxIcon.Warning);
                            });
                        }
                        else
                        {
                            // New element lists are created on the UI thread through ves.Create
                            // until there is one per name.
                            while (importelemlists.Count() < lastnames.Count())
                            {
                                IValElemList vel = null;
                                App.MW.DispatcherInvoke(() => vel = ves.Create());
                                importelemlists.Add(vel);
                            }
                            for (int i = 0; i < lastnames.Count(); i++)
                            {
                                var vel = importelemlists[i];
                                // Each name is made unique among ves through a QListFace wrapper,
                                // with the list itself also passed in.
                                vel.Name = new QListFace<IValElemList>(ves).GetUniqueName(lastnames[i], _elemlist => _elemlist.Name, vel);
                            }

                            // Lists are imported in header order. A failure shows the list's name
                            // and the error, then the loop continues with the next list.
                            foreach (var vel in importelemlists)
                            {
                                try
                                {
                                    Import(vel);
                                }
                                catch (Exception exce)
                                {
                                    App.MW.DispatcherInvoke(() =>
                                    {
                                        App.MW.ShowUnder(string.Format(Resources.Format_ErrorHappenAt_0Name_1Error,
                                            vel.Name,
                                            exce.Message),
                                            Enum_MessageBoxIcon.Warning);
                                    });
                                }
                            }
                        }
                        // IvCollectionReset runs after ImportEnd so the element collection
                        // refreshes once, with every imported list in place.
                        ImportEnd();
                        ves.IvCollectionReset();
                        App.MW.DispatcherInvoke(() =>
                        {
                            EndProgress();
                        });
                    });
                    break;
                // Same flow as the element lists, but headers are matched with "软元件初始化" or
                // "Element Initialize", and new lists come from vis.
                case Enum_ImportType.InitList:
                    if (!CheckCSVReaderOnly())
                        return;
                    importinitlists = new List<IValInitList>();
                    importprog = new ImportProgress();
                    importprog.ImportCount = csvreader.Length;
                    importprog.ImportFinished = 0;
                    Task.Factory.StartNew(() =>
                    {
                        if (progress != null)
                            return;
                        ImportStart();
                        string[] l = null;
                        var lastnames = new List<string>();
                        while ((l = csvreader.ReadLine()) != null)
                        {
                            if (l.Length < 1)
                                continue;
                            if (l[0].Contains("软元件初始化") || l[0].Contains("Element Initialize"))
                            {
                                if (l.Length >= 2)
                                    lastnames.Add(l[1]);
                            }
                        }
                        csvreader.Reset();
                        // 次の見出しで一時停止
                        while ((l = csvreader.ReadLine()) != null)
                        {
                            if (l.Length < 1)
                                continue;
                            if (l[0].Contains("软元件初始化") || l[0].Contains("Element Initialize"))
                                break;
                        }
                        // An empty name list means the file is not an initialization export. The
                        // warning and EndProgress are sent to the UI thread.
                        if (lastnames.Count() == 0)
                        {
                            ImportEnd();
                            App.MW.DispatcherInvoke(() =>
                            {
                                EndProgress();
                                App.MW.ShowUnder(Resources.Message_IsNotCsvFileForValInit, Enum_MessageBoxIcon.Warning);
                            });
                        }
                        else
                        {
                            while (importinitlists.Count() < lastnames.Count())
                            {
                                IValInitList vil = null;
                                // Each initialization list is created through vis.Create on the UI
                                // thread before it is named and filled.
                                App.MW.DispatcherInvoke(() => vil = vis.Create());
                                importinitlists.Add(vil);
                            }
                            for (int i = 0; i < lastnames.Count(); i++)
                            {
                                var vil = importinitlists[i];
                                // Names are made unique among vis. A header named like an existing
                                // list gets a different name.
                                vil.Name = new QListFace<IValInitList>(vis).GetUniqueName(lastnames[i], _initlist => _initlist.Name, vil);
                            }

                            foreach (var vil in importinitlists)
                            {
                                try
                                {
                                    // A failing initialization list is reported by name. The
                                    // remaining lists are still imported.
                                    Import(vil);
                                }
                                catch (Exception exce)
                                {
                                    App.MW.DispatcherInvoke(() =>
                                    {
                                        App.MW.ShowUnder(string.Format(Resources.Format_ErrorHappenAt_0Name_1Error,
                                            vil.Name,
                                            exce.Message),
                                            Enum_MessageBoxIcon.Warning);
                                    });
                                }
                            }
                        }
                        ImportEnd();
                        // The initialization collection is reset once, after all lists are
                        // imported.
                        vis.IvCollectionReset();
                        App.MW.DispatcherInvoke(() =>
                        {
                            EndProgress();
                        });
                    });
                    break;
                // Same flow again for monitor lists. Headers are matched with "监视列表" or "Monitor",
                // and lists come from vms.
                case Enum_ImportType.MoniList:
                    if (!CheckCSVReaderOnly())
                        return;
                    importmonilists = new List<IValMoniList>();
                    importprog = new ImportProgress();
                    importprog.ImportCount = csvreader.Length;
                    importprog.ImportFinished = 0;
                    Task.Factory.StartNew(() =>
                    {
                        if (progress != null)
                            return;
                        ImportStart();
                        string[] l = null;
                        var lastnames = new List<string>();
                        while ((l = csvreader.ReadLine()) != null)
                        {
                            if (l.Length < 1)
                                continue;
                            // Matching uses Contains, so any first cell that includes "Monitor"
                            // counts as a header, not only an exact "Monitor".
                            if (l[0].Contains("监视列表") || l[0].Contains("Monitor"))
                            {
                                if (l.Length >= 2)
                                    lastnames.Add(l[1]);
                            }
                        }
                        csvreader.Reset();
                        // 次の見出しで一時停止
                        while ((l = csvreader.ReadLine()) != null)
                        {
                            if (l.Length < 1)
                                continue;
                            if (l[0].Contains("监视列表") || l[0].Contains("Monitor"))
                                break;
                        }
                        // With no monitor headers, the import ends with a warning and creates no
                        // lists.
                        if (lastnames.Count() == 0)
                        {
                            ImportEnd();
                            App.MW.DispatcherInvoke(() =>
                            {
                                EndProgress();
                                App.MW.ShowUnder(Resources.Message_IsNotCsvFileForValMoni, Enum_MessageBoxIcon.Warning);
                            });
                        }
                        else
                        {
                            while (importmonilists.Count() < lastnames.Count())
                            {
                                IValMoniList vml = null;
                                // Monitor lists are created through vms.Create on the UI thread,
                                // one per header name.
                                App.MW.DispatcherInvoke(() => vml = vms.Create());
                                importmonilists.Add(vml);
                            }
                            for (int i = 0; i < lastnames.Count(); i++)
                            {
                                var vml = importmonilists[i];
                                // Names are made unique among vms before importing.
                                vml.Name = new QListFace<IValMoniList>(vms).GetUniqueName(lastnames[i], _monilist => _monilist.Name, vml);
                            }
                            foreach (var vml in importmonilists)
                            {
                                try
                                {
                                    // Import reads each monitor list from csvreader in order.
                                    // Errors are reported per list without stopping the rest.
                                    Import(vml);
                                }
                                catch (Exception exce)
                                {
                                    App.MW.DispatcherInvoke(() =>
                                    {
                                        App.MW.ShowUnder(string.Format(Resources.Format_ErrorHappenAt_0Name_1Error,
                                            vml.Name,
                                            exce.Message),
                                            Enum_MessageBoxIcon.Warning);
                                    });
                                }
                            }
                        }
                        ImportEnd();
                        // The monitor collection is reset after ImportEnd, and EndProgress then
                        // closes the progress on the UI thread.
                        vms.IvCollectionReset();
                        App.MW.DispatcherInvoke(() =>
                        {
                            EndProgress();
                        });
                    });
                    break;
            }
        }
    }
}
