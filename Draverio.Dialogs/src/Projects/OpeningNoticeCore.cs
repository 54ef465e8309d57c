/*
 * Works out, once at construction, what has to be shown or asked before a project file is opened,
 * and holds the result as a flag set plus two message strings. The constructor stops at the first
 * blocking problem (license, then PC key code). Otherwise it adds flags for required passwords and
 * for an older or newer file version, and builds the lower- and later-version texts. The Is, Have
 * and Miss properties only read bits of that shared flag value, so assigning E changes what they
 * report. The password-assert flags start false only when a password is required, and callers set
 * them afterwards.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// PKの開くときのメッセージを処理するデータ
    /// </summary>
    public class OpeningNoticeCore
    {
        IProject project;
        string filename;
        /// <summary>
        /// Bit set of Enum_OpeningNoticeDialog values; each flag property below reads one bit of
        /// it.
        /// </summary>
        Enum_OpeningNoticeDialog e;
        string lowerversionmessage;
        string laterversionmessage;
        bool islaterversionbarrier;   // trueの時、以降で落ちる
        /// <summary>
        /// Both start true, so a project without that password counts as already satisfied; the
        /// constructor clears them only when the matching password is enabled.
        /// </summary>
        bool isassertpassword;
        bool isassertmainprogrampassword;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OpeningNoticeCore(IProject _project, string _filename)
        {
            project = _project;
            filename = _filename;
            e = Enum_OpeningNoticeDialog.None;
            lowerversionmessage = string.Empty;
            laterversionmessage = string.Empty;
            islaterversionbarrier = false;
            isassertpassword = true;
            isassertmainprogrampassword = true;
            StringBuilder lowertext = new StringBuilder();
            StringBuilder latertext = new StringBuilder();

            // Checked first: on failure only LicenseInvalid is set and the constructor returns,
            // leaving both messages empty and both password flags true.
            if (!App.MC.CheckoutLicense(project, filename))
            {
                e |= Enum_OpeningNoticeDialog.LicenseInvalid;
                return;
            }

            // The key code only matters when the project enables it; a mismatch ends construction
            // like a license failure, before any password or version flag is added.
            if ( project.IsPCKeyCodeEnable && project.PCKeyCode != App.PCKeyCode )
            {
                e |= Enum_OpeningNoticeDialog.PCKeyCodeNotMatch;
                return;
            }

            if (project.IsPasswordEnable)
            {
                e |= Enum_OpeningNoticeDialog.Password;
                isassertpassword = false;
            }

            if ( project.IsMainProgramFolderPasswordEnabled )
            {
                e |= Enum_OpeningNoticeDialog.MainProgramLadderPassword;
                isassertmainprogrampassword = false;
            }

            // バージョンチェック
            if (project.Version < App.Version_App)
            {
                e |= Enum_OpeningNoticeDialog.LowerVersion;
                lowertext.Append(string.Format( Resources.Format_VersionCompare_0File_1App, project.Version, App.Version_App));
                lowertext.Append("\n");
            }
            // Mirrors the lower-version test; equal versions fail both tests, so a matching file
            // sets neither flag and adds no comparison line.
            if (project.Version > App.Version_App)
            {
                e |= Enum_OpeningNoticeDialog.LaterVersion;
                latertext.Append(string.Format(Resources.Format_VersionCompare_0File_1App, project.Version, App.Version_App));
                latertext.Append("\n");
            }
            // Each note in the list that is newer than the file is appended to the lower-version
            // text in list order, even when LowerVersion was not set above.
            foreach (VersionInfo info in VersionInfo.List)
            {
                if (info.Version > project.Version)
                {
                    // tagstart is -1 outside a tag and otherwise holds the index just after the opening
                    // '%'. Example: "%AppName% v2" gives App.Name followed by " v2".
                    int tagstart = -1;
                    string m = info.Message.ToString();
                    for ( int i = 0; i < m.Length; i++ )
                    {
                        char c = m[i];
                        if ( c == '%' )
                        {
                            if ( tagstart == -1 )
                            {
                                tagstart = i + 1;
                                continue;
                            }
                            // Reached at the closing '%': the text between the two signs is the
                            // tag name, and resetting tagstart makes later characters be copied
                            // again.
                            string tag = m.SafeSub(tagstart, i - tagstart);
                            tagstart = -1;
                            // Only these two names produce text; any other tag, e.g. "%Foo%", is
                            // dropped together with its signs.
                            switch ( tag )
                            {
                                case "AppName":
                                    lowertext.Append(App.Name);
                                    break;
                                case "CorpoName":
                                    lowertext.Append(App.CorpoName);
                                    break;
                            }
                            continue;
                        }
                        // Characters inside an open tag are skipped, so a message with no closing
                        // '%' loses everything after the last opening one.
                        if ( tagstart != -1 )
                        {
                            continue;
                        }
                        lowertext.Append(c);
                    }
                    lowertext.Append("\n");
                }
            }

            // Compares MinorVersion, not Version, with the app version; it sets the barrier and
            // appends the reason to the later text but adds no bit to e.
            if ( project.MinorVersion > App.Version_App )
            {
                islaterversionbarrier = true;
                latertext.Append( project.VersionBarrierReason );
                latertext.Append("\n");
            }

            // Built strings are stored only here, so the early returns above leave both messages
            // as string.Empty.
            lowerversionmessage = lowertext.ToString();
            laterversionmessage = latertext.ToString();
        }

        /// <summary>
        /// プロジェクト情報を取得する
        /// </summary>
        public IProject Project
        {
            get { return project; }
        }


        /// <summary>
        /// ファイル名を取得する
        /// </summary>
        public string FileName
        {
            get { return filename; }
        }

        /// <summary>
        /// フラグを取得、設定する
        /// </summary>
        public Enum_OpeningNoticeDialog E
        {
            get { return e; }
            // Callers can replace the bits after construction; every derived flag property follows
            // the new value.
            set { e = value; }
        }

        /// <summary>
        /// ダイアログに表示する低バージョンのメッセージを取得・設定する
        /// </summary>
        public string LowerVersionMessage
        {
            get { return lowerversionmessage; }
            set { lowerversionmessage = value; }
        }

        /// <summary>
        /// ダイアログに表示する最新バージョンのメッセージを取得・設定する
        /// </summary>
        public string LaterVersionMessage
        {
            get { return laterversionmessage; }
            set { laterversionmessage = value; }
        }

        /// <summary>
        /// 最新バージョン際に読み込みを拒否するかのフラグを取得・設定する
        /// </summary>
        public bool IsLaterVersionBarrier
        {
            get { return islaterversionbarrier; }
            set { islaterversionbarrier = value; }
        }

        /// <summary>
        /// パスワードが正しく入力されているかのフラグを取得・設定する
        /// </summary>
        public bool IsAssertPassword
        {
            get { return isassertpassword; }
            set { isassertpassword = value; }
        }

        /// <summary>
        /// メインプログラムフォルダパスワードが正しく入力されているかのフラグを取得・設定する
        /// </summary>
        public bool IsAssertMainProgramPassword
        {
            get { return isassertmainprogrampassword; }
            set { isassertmainprogrampassword = value; }
        }

        /// <summary>
        /// 低バージョンの時はtrueを返す
        /// </summary>
        public bool IsLowerVersion
        {
            get
            {
                // Example: e = LowerVersion | Password makes this and IsHavePassword true while
                // IsLaterVersion stays false.
                return (e & Enum_OpeningNoticeDialog.LowerVersion) != 0;
            }
        }

        /// <summary>
        /// 最新バージョンの時はtrueを返す
        /// </summary>
        public bool IsLaterVersion
        {
            get
            {
                return (e & Enum_OpeningNoticeDialog.LaterVersion) != 0;
            }
        }

        /// <summary>
        /// パスワードが設定されているかのフラグを取得する
        /// </summary>
        public bool IsHavePassword
        {
            get
            {
                return (e & Enum_OpeningNoticeDialog.Password) != 0;
            }
        }

        /// <summary>
        /// メインプログラムフォルダパスワードが設定されているかのフラグを取得する
        /// </summary>
        public bool IsHaveMainProgramPassword
        {
            get
            {
                return (e & Enum_OpeningNoticeDialog.MainProgramLadderPassword) != 0;
            }
        }

        /// <summary>
        /// ライセンスがない場合にはtrueを返す
        /// </summary>
        public bool MissLicense
        {
            get
            {
                return (e & Enum_OpeningNoticeDialog.LicenseInvalid) != 0;
            }
        }

        /// <summary>
        /// True only when the project enables its key code and that code differs from
        /// App.PCKeyCode.
        /// </summary>
        public bool IsPCKeyCodeNotMatched
        {
            get
            {
                return (e & Enum_OpeningNoticeDialog.PCKeyCodeNotMatch) != 0;
            }
        }

    }

}
