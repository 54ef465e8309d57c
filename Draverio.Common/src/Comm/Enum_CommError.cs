namespace Draverio.Common.Comm
{
    /// <summary>
    /// 通訊に発生したエラーを表す列挙型。
    /// </summary>
    public enum Enum_CommError
    {
        /// <summary>
        /// Numbers follow declaration order, so never reorder or insert members in the middle.
        /// </summary>
        Ok, // 成功
        Suspending, // 中断
        Failed, // 失敗
        Timeout, // 遅延
        ReadContinue, // データ不足
        CRCError, // CRCに誤り
        HandleCodeError, // 処理コードに誤り
        LengthOverflow, // 通訊長制限
        Disposed, // 接続対象未設置
        NotConnected, // 接続対象未接続
        Occupied, // 占有中
        NotMatch, // 設定値未一致
        LengthError, // 通訊長に誤り
        NodeIdError, // 編号に誤り
        InvalidCmd, // 機能不正
        /// <summary>
        /// The bracketed numbers on the next fifteen members are a running index in the comments.
        /// They are not the enum values; DownloadBeyond itself is 15.
        /// </summary>
        DownloadBeyond, // (1)指定アドレス以上ダウンロードを あなたはしている。
        DownloadGroupBeyond, // (2)指定Group数以上ダウンロードを あなたはしている。
        UploadBeyond, // (3)指定アドレス以上アップロードを あなたはしている。
        PasswordError, // (4)パスワード未一致。
        CannotRun, // (5)動作条件不一致。
        IdMismatching, // (6)機種抽出対象エラー。
        PlcModelMismatching, // (7)プラットフォーム型式不一致。
        IapVersionMismatching, // (8)下書くバージョン不一致。
        WaitEarseFPGA, // (9)FPGA消去中。
        FlashEmpty, // (10)抽出ブロック未登録。
        FlashError, // (11)Flash消去エラー。
        IapPackageChecksumError, // (12)下書くパッケージCHECKSUMエラー。
        VersionOutOfAcceptable, // (13)上書きバージョンに誤り。
        Win32Error, // (14)Win32エラー。
        IconDownloadError, // (15)アイコン未ダウンロード。
        Busy, // 使用中。

        /// <summary>
        /// The hex codes noted on the MC_ members are not their enum values. MC_None is not 0, so
        /// any conversion from a received code must map each one explicitly.
        /// </summary>
        MC_None, // (0x0)……エラーなし。
        MC_InvalidFuncCode, // (0x1)……不正機
        MC_InvalidRegisterAddress, // (0x2)……不正データアドレス
        MC_InvalidData, // (0x3)……不正データ値
        MC_UnReceive, // (0x4)……スレーブデバイス故障
        MC_DataCountError, // (0x15)……データ件数 不一致
        MC_LengthError, // (0x16)……指令ﾒｯｾｰｼﾞ長 過小
        MC_CRCOrLRCError, // (0x17)……LRC or CRCｴﾗｰ

        /// <summary>
        /// Unknown comes last, after both groups, as the catch-all for unmapped errors.
        /// </summary>
        Unknown, // 不明。
        // Names the communication packages use: the same meaning as a member above, or new.
        Success = Ok,
        NotFinish = ReadContinue, // frame not complete yet: read on
        CommBufferLittle = ReadContinue,
        Comm_Lack = ReadContinue,
        CrcError = CRCError,
        CheckCRC_Error = CRCError,
        CRCCheckFailed = CRCError,
        FunctionNotMatched = HandleCodeError,
        Pack_Length_Error = LengthError,
        IllegalLength = LengthError,
        UsbNotConnected = NotConnected,
        DevBusy = Busy,
        ModbusChecksum = MC_CRCOrLRCError,
        CommOperationTimeOut = Timeout,
        ReceiveTimeOut = Timeout,
        BadArrayDim = Unknown + 1,
        BadArraySize,
        BadFunctionCode,
        BadPackageSize,
        BadPara,
        BadParaCode,
        BadParaCount,
        BadParaStride,
        CommDeviceNotSame,
        CommNoFind,
        CommUncorrect,
        Comm_Beyond,
        Cs_Error,
        DataPackageIndicate,
        DevCs_DataInvalid,
        DevExecuteTimeOut,
        DevMemoryTooLittle,
        DevVariableNumberTooMuch,
        Device_Execute_ERROR,
        DownloadSizeBefore,
        EmptyCommand,
        FunctionNotSupport,
        HMI_CTRL_NOT_IMPLEMENT,
        InternalError,
        LosePara,
        ModbusSAFC,
        NotFindVer,
        NullRef,
        PackHeader_Error,
        Pack_Data_Error,
        Pack_Not_Write_Error,
        RecvFail,
        UsbNotOpen,
        VarNoRegister,
        AuthenticationFailed, // USB認証に失敗
        IapNoModifyPlcData, // IAPはPLCデータを変更しない
    } // Enum_CommError
}
