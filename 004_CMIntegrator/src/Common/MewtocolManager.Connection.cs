using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading;
using System.Windows;
using CMIntegrator.Properties;
using CMIntegrator.ViewModels;
using EcResources;
using Livet.Messaging;
using Microsoft.Win32;

namespace CMIntegrator.Common
{
    /// <summary>
    /// MEWTOCOLマネージャ：通信の開始・終了、通信設定、作業領域によるツール通信(ダウンロード・コマンド)
    /// </summary>
    public partial class MewtocolManager
    {
        #region 定数定義

        /// <summary>通信設定を保存するレジストリキー</summary>
        private const string COMMSETTING_REGISTRY_KEY_NAME = "Software\\Lorvolin-ID SOLSAVIA Control\\Control Motion Integrator\\Communication";

        /// <summary>通信設定ダイアログを開くメッセージキー(MainFrameのTransitionInteractionMessageAction)</summary>
        public const string COMMSETTING_MESSAGE_KEY = "ShowCommunicationSetting";

        /// <summary>作業領域で同じフレームを送り直す回数</summary>
        private const int WORKAREA_RESEND_COUNT = 4;

        #endregion

        #region 非公開フィールド

        /// <summary>DLL呼び出し共通の送信情報(通信設定を含む)</summary>
        private static WrapMewtocolDLL.TMEWDLL_SEND pCommMewSendData;

        /// <summary>通信設定をレジストリから読み込んだか</summary>
        private static bool m_isCommSettingLoaded = false;

        /// <summary>DLLの通信ポートを開いているか</summary>
        private static bool m_isPortOpen = false;

        /// <summary>作業領域のフレーム番号</summary>
        private static short m_nFrameCnt = 0;

        /// <summary>DLLのメッセージ言語</summary>
        private static int m_nMewLanguage = 0;

        /// <summary>ツール操作通信でエラーが起きたか</summary>
        private static bool m_hasErrorToolOperationComm = false;

        #endregion

        #region 公開プロパティ

        /// <summary>
        /// MEWTOCOL通信が使える状態か
        /// </summary>
        public static bool IsMewCommOnline
        {
            get { return m_isMewCommOnline; }
        }

        /// <summary>
        /// ツール操作通信でエラーが起きたか(画面側で確認してクリアする)
        /// </summary>
        public static bool HasErrorToolOperationComm
        {
            get { return m_hasErrorToolOperationComm; }
            set { m_hasErrorToolOperationComm = value; }
        }

        /// <summary>
        /// 作業領域でツール通信中か(中断時に画面側からクリアする)
        /// </summary>
        public static bool IsCommunicatingToolComm
        {
            get { return m_isCommunicatingToolComm; }
            set { m_isCommunicatingToolComm = value; }
        }

        /// <summary>
        /// ダウンロード時にコメントデータを送らないか
        /// </summary>
        public static bool SkipDownloadCommentArea { get; set; }

        #endregion

        #region 通信の開始・終了

        /// <summary>
        /// 通信を開始します(開いていなければ通信設定でポートを開き、PLCの応答を確認します)
        /// </summary>
        /// <param name="p_isShowError">開けなかった時にメッセージを表示するか</param>
        /// <returns>通信できればtrue</returns>
        public static bool MewComStart(bool p_isShowError)
        {
            bool isStarted = false;

            try
            {
                if (m_isMewCommOnline)
                {
                    return true;
                }

                lock (objLock)
                {
                    LoadCommSetting();
                    InitialTMEWDLL_SEND(ref pCommMewSendData);

                    if (m_isPortOpen)
                    {
                        WrapMewtocolDLL.MewClose(ref pCommMewSendData);
                        m_isPortOpen = false;
                    }

                    int ret = WrapMewtocolDLL.MewOpen(ref pCommMewSendData);
                    WriteLogComm("MewComStart(),MewOpen(" + ret.ToString() + ")");
                    if (ret == 0)
                    {
                        m_isPortOpen = true;

                        // PLCの応答確認
                        WrapMewtocolDLL.TExtRt extRt = new WrapMewtocolDLL.TExtRt();
                        WrapMewtocolDLL.TStrd7 plcData = new WrapMewtocolDLL.TStrd7();
                        ret = WrapMewtocolDLL.FpOnline7(ref pCommMewSendData, (short)App.KYOKU_BAN, ref extRt, ref plcData, string.Empty, m_strAppName);
                        WriteLogComm("MewComStart(),FpOnline7(" + ret.ToString() + ")");
                        if (ret == 0)
                        {
                            isStarted = true;
                        }
                        else
                        {
                            WrapMewtocolDLL.MewClose(ref pCommMewSendData);
                            m_isPortOpen = false;
                        }
                    }
                    m_isMewCommOnline = isStarted;
                }
            }
            catch (Exception ex)
            {
                // DLLが読み込めない場合もここに来る
                TRACE(ex);
                m_isMewCommOnline = false;
                isStarted = false;
            }

            if (!isStarted && p_isShowError)
            {
                ShowCommunicationError();
            }
            return isStarted;
        }

        /// <summary>
        /// 通信できなかったことを表示します(画面の処理はこのメソッドだけに置く)
        /// </summary>
        private static void ShowCommunicationError()
        {
            MessageBox.Show(Resources.DM0000_04_00090, CommonConst.APP_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>
        /// オンラインにします(通信を開始してステータスバーをオンライン表示にします)
        /// </summary>
        /// <returns>オンラインになればtrue</returns>
        public static bool MewComOnline()
        {
            if (!MewComStart(false))
            {
                MewComCloseOnlyStatus();
                return false;
            }

            if (App.Doc != null && App.Doc.StatusBarInfo != null)
            {
                App.Doc.StatusBarInfo.OnlineStatus = CommonConst.TSTATUSBAR_INFO.STS_ONNLINE_NAME;
                App.Doc.StatusBarInfo.ConnectStatus = CommonConst.FLAG_ON;
                MewSetStatus(0, pCommMewSendData);
            }
            return true;
        }

        /// <summary>
        /// 通信を終了します(ポートを閉じてステータスバーをオフライン表示にします)
        /// </summary>
        /// <returns>ポートを閉じられればtrue(閉じていた場合もtrue)</returns>
        public static bool MewComClose()
        {
            bool isClosed = true;

            try
            {
                lock (objLock)
                {
                    if (m_isPortOpen)
                    {
                        int ret = WrapMewtocolDLL.MewClose(ref pCommMewSendData);
                        WriteLogComm("MewComClose(),MewClose(" + ret.ToString() + ")");
                        isClosed = (ret == 0);
                    }
                    m_isPortOpen = false;
                    m_isMewCommOnline = false;
                }
            }
            catch (Exception ex)
            {
                TRACE(ex);
                isClosed = false;
            }

            MewComCloseOnlyStatus();
            return isClosed;
        }

        /// <summary>
        /// ステータスバーをオフライン表示にします
        /// (通信エラーで使えなくなったポートが残っていれば閉じます)
        /// </summary>
        /// <returns>成功すればtrue</returns>
        public static bool MewComCloseOnlyStatus()
        {
            try
            {
                if (!m_isMewCommOnline && m_isPortOpen)
                {
                    lock (objLock)
                    {
                        WrapMewtocolDLL.MewClose(ref pCommMewSendData);
                        m_isPortOpen = false;
                    }
                }

                if (App.Doc != null && App.Doc.StatusBarInfo != null)
                {
                    App.Doc.StatusBarInfo.OnlineStatus = CommonConst.TSTATUSBAR_INFO.STS_OFFLINE_NAME;
                    App.Doc.StatusBarInfo.ConnectStatus = CommonConst.FLAG_OFF;
                }
                return true;
            }
            catch (Exception ex)
            {
                TRACE(ex);
                return false;
            }
        }

        /// <summary>
        /// PLCの状態を読み、通信できるか確認します
        /// (ポートが開いていて応答があれば、通信エラー後でも通信可能に戻します)
        /// </summary>
        /// <returns>通信できればtrue</returns>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        public static bool MewStatusRead()
        {
            try
            {
                if (!m_isPortOpen)
                {
                    return false;
                }

                int ret;
                lock (objLock)
                {
                    WrapMewtocolDLL.TExtRt extRt = new WrapMewtocolDLL.TExtRt();
                    WrapMewtocolDLL.TStrd7 plcData = new WrapMewtocolDLL.TStrd7();
                    ret = WrapMewtocolDLL.FpOnline7(ref pCommMewSendData, (short)App.KYOKU_BAN, ref extRt, ref plcData, string.Empty, m_strAppName);
                }
                m_isMewCommOnline = (ret == 0);
            }
            catch (Exception ex)
            {
                TRACE(ex);
                m_isMewCommOnline = false;
            }
            return m_isMewCommOnline;
        }

        /// <summary>
        /// 通信可能か確認し、できなければエラーを記録してステータスバーをオフライン表示にします
        /// </summary>
        /// <returns>通信可能ならtrue</returns>
        public static bool checkOnlineWithSetResut()
        {
            if (m_isMewCommOnline)
            {
                return true;
            }

            HasErrorToolOperationComm = CommonConst.FLAG_ON;
            MewComCloseOnlyStatus();
            return false;
        }

        #endregion

        #region 通信設定

        /// <summary>
        /// 通信設定ダイアログ(シリアル：COMポート、ボーレート、データ長、パリティ、ストップビット／Ethernet：IPアドレス、ポート)を開きます。
        /// 設定が変わった場合は保存し、接続中であれば新しい設定で接続し直します。
        /// </summary>
        /// <param name="p_isConnected">接続中か</param>
        /// <param name="p_isContinue">接続を続けられるか(キャンセル時・再接続成功時はtrue、再接続失敗時はfalse)</param>
        public static void ComSet(bool p_isConnected, ref bool p_isContinue)
        {
            p_isContinue = true;

            try
            {
                LoadCommSetting();

                CommunicationSettingViewModel vm = new CommunicationSettingViewModel(pCommMewSendData.meoIn_Mewopen);
                MainFrameViewModel mfVM = App.Doc.MainFrame.DataContext as MainFrameViewModel;
                mfVM.Messenger.Raise(new TransitionMessage(vm, COMMSETTING_MESSAGE_KEY));

                if (!vm.Result)
                {
                    // キャンセル：設定は変わらない
                    return;
                }

                pCommMewSendData.meoIn_Mewopen = vm.GetSetting();
                SaveCommSetting(pCommMewSendData.meoIn_Mewopen);

                if (p_isConnected)
                {
                    // 新しい設定で接続し直す
                    lock (objLock)
                    {
                        if (m_isPortOpen)
                        {
                            WrapMewtocolDLL.MewClose(ref pCommMewSendData);
                            m_isPortOpen = false;
                        }
                        m_isMewCommOnline = false;
                    }
                    p_isContinue = MewComStart(false);
                    if (p_isContinue && App.Doc.StatusBarInfo != null)
                    {
                        MewSetStatus(0, pCommMewSendData);
                    }
                }
                else
                {
                    if (App.Doc.StatusBarInfo != null)
                    {
                        MewSetStatus(0, pCommMewSendData);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
                p_isContinue = false;
            }
        }

        /// <summary>
        /// 通信設定をレジストリから読み込みます(初回のみ、無い項目は既定値)
        /// </summary>
        private static void LoadCommSetting()
        {
            if (m_isCommSettingLoaded)
            {
                return;
            }

            WrapMewtocolDLL.TMEWOPEN setting = CommunicationSettingViewModel.DefaultSetting();
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(COMMSETTING_REGISTRY_KEY_NAME))
                {
                    if (key != null)
                    {
                        setting.s_mewtype = Convert.ToInt16(key.GetValue("MewType", setting.s_mewtype));
                        setting.s_bnocom = Convert.ToInt16(key.GetValue("ComPort", setting.s_bnocom));
                        setting.s_paddrrate = Convert.ToInt16(key.GetValue("BaudRate", setting.s_paddrrate));
                        setting.s_data = Convert.ToInt16(key.GetValue("DataBits", setting.s_data));
                        setting.s_intparity = Convert.ToInt16(key.GetValue("Parity", setting.s_intparity));
                        setting.s_stop = Convert.ToInt16(key.GetValue("StopBits", setting.s_stop));
                        setting.s_ipaddress = Convert.ToString(key.GetValue("IPAddress", setting.s_ipaddress));
                        setting.s_ipport = Convert.ToInt32(key.GetValue("IPPort", setting.s_ipport));
                        setting.s_timeout = Convert.ToInt32(key.GetValue("Timeout", setting.s_timeout));
                    }
                }
            }
            catch (Exception ex)
            {
                TRACE(ex);
            }

            pCommMewSendData.meoIn_Mewopen = setting;
            m_isCommSettingLoaded = true;
        }

        /// <summary>
        /// 通信設定をレジストリに保存します
        /// </summary>
        /// <param name="p_setting">通信設定</param>
        private static void SaveCommSetting(WrapMewtocolDLL.TMEWOPEN p_setting)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(COMMSETTING_REGISTRY_KEY_NAME))
                {
                    key.SetValue("MewType", (int)p_setting.s_mewtype);
                    key.SetValue("ComPort", (int)p_setting.s_bnocom);
                    key.SetValue("BaudRate", (int)p_setting.s_paddrrate);
                    key.SetValue("DataBits", (int)p_setting.s_data);
                    key.SetValue("Parity", (int)p_setting.s_intparity);
                    key.SetValue("StopBits", (int)p_setting.s_stop);
                    key.SetValue("IPAddress", p_setting.s_ipaddress ?? string.Empty);
                    key.SetValue("IPPort", p_setting.s_ipport);
                    key.SetValue("Timeout", p_setting.s_timeout);
                }
            }
            catch (Exception ex)
            {
                TRACE(ex);
            }
        }

        #endregion

        #region メモリ項目の読み書き

        /// <summary>
        /// ユニット情報の項目を読み出します(通信開始込み)
        /// </summary>
        /// <param name="p_item">項目</param>
        /// <param name="p_Read">読出しデータ(1ワード)</param>
        /// <returns>0：正常 それ以外：異常</returns>
        public static int MewCommMemReadItem(READ_ITEM p_item, out short[] p_Read)
        {
            p_Read = new short[0];
            if (!MewComStart(false))
            {
                return TRET_COM.NG_CODE;
            }
            return MewCommMemReadItemOnly(p_item, out p_Read);
        }

        /// <summary>
        /// ユニット情報の項目を読み出します
        /// </summary>
        /// <param name="p_item">項目(機種コード、ファームウェアバージョン)</param>
        /// <param name="p_Read">読出しデータ(1ワード)</param>
        /// <returns>0：正常 それ以外：異常</returns>
        public static int MewCommMemReadItemOnly(READ_ITEM p_item, out short[] p_Read)
        {
            p_Read = new short[0];
            if ((int)p_item < 0 || (int)p_item >= ITEM_ADDRESS.Length)
            {
                return TRET_COM.NG_CODE;
            }
            return MewCommMemReadOnly(ITEM_ADDRESS[(int)p_item], 1, out p_Read);
        }

        /// <summary>
        /// 軸の項目(原点座標、現在値、JOG目標速度、開始テーブル番号、速度倍率、インチング移動量、繰り返し回数)を書き込みます
        /// </summary>
        /// <param name="p_numTargetAxis">軸番号(1～64：実軸、101～132：仮想軸)</param>
        /// <param name="p_nItemCd">項目</param>
        /// <param name="p_value">値</param>
        /// <returns>0：正常 1：通信エラー -1：軸・項目・値が範囲外</returns>
        public static int MewCommMemWriteAxisParameterItem(int p_numTargetAxis, WRITE_ITEM p_nItemCd, long p_value)
        {
            int innerAxisNo = 0;
            bool isVirtualAxis = false;
            int address = 0;
            bool enableVirtualAxis = false;
            bool isDword = false;
            bool isSigned = false;

            if (getInnerAxisNo(p_numTargetAxis, ref innerAxisNo, ref isVirtualAxis) != 0)
            {
                return -1;
            }
            if (getItemMemInfo(p_nItemCd, innerAxisNo, ref address, ref enableVirtualAxis, ref isDword, ref isSigned) != 0)
            {
                return -1;
            }
            if (isVirtualAxis && !enableVirtualAxis)
            {
                return -1;
            }

            // 値の範囲
            if (isDword)
            {
                long min = isSigned ? int.MinValue : 0;
                if (p_value < min || p_value > int.MaxValue - 1)
                {
                    return -1;
                }
            }
            else
            {
                if (p_value < 0 || p_value > ushort.MaxValue)
                {
                    return -1;
                }
            }

            if (!MewComStart(false))
            {
                return 1;
            }

            int ret;
            if (isDword)
            {
                ret = MewCommMemWriteOnlyDWord(address, 1, new int[] { (int)p_value });
            }
            else
            {
                ret = MewCommMemWriteOnly(address, 1, new short[] { (short)(ushort)p_value });
            }
            return (ret == 0) ? 0 : 1;
        }

        /// <summary>
        /// CMIのバージョンをユニットに通知します
        /// </summary>
        /// <returns>0：正常 1：異常</returns>
        public static int MewCommSetCmiVersionToMemoryMap()
        {
            if (!MewComStart(false))
            {
                return 1;
            }

            short[] version = new short[] { (short)Convert.ToUInt16(GetVersionNo(), 16) };
            return (MewCommMemWriteOnly(CMI_VERSION_ADDRESS, 1, version) == 0) ? 0 : 1;
        }

        /// <summary>
        /// ツール操作通信監視時間をユニットに書き込みます
        /// </summary>
        /// <param name="p_timeout">監視時間(秒)</param>
        /// <returns>0：正常 1：異常</returns>
        public static int MewCommSetToolOperationTimeoutToMemoryMap(int p_timeout)
        {
            if (!MewComStart(false))
            {
                return 1;
            }

            short[] timeout = new short[] { (short)p_timeout };
            return (MewCommMemWriteOnly(TOOLOP_TIMEOUT_ADDRESS, 1, timeout) == 0) ? 0 : 1;
        }

        /// <summary>
        /// MC共通設定のツール操作通信監視時間とCMIのバージョンをユニットに書き込みます
        /// </summary>
        /// <returns>0：正常 1：異常</returns>
        public static int MewCommSetToolOperationTimeoutAndCmiVersionToMemoryMap()
        {
            if (MewCommSetToolOperationTimeoutToMemoryMap(App.Doc.McCommon.TooloperationMonitorTime) != 0)
            {
                return 1;
            }
            return MewCommSetCmiVersionToMemoryMap();
        }

        #endregion

        #region ツール通信(作業領域)

        /// <summary>
        /// FROM書込み(戻り値を引数で返す形、プログレス画面の処理から呼ぶ)
        /// </summary>
        /// <param name="p_Ret">処理結果</param>
        /// <param name="p_bSysmem">true：システムメモリから false：ユーザーメモリから</param>
        /// <param name="p_nResponseCode">FROM書込みの応答コード</param>
        public static void MewCommWorkAreaCommWriteFRom(out Int32 p_Ret, bool p_bSysmem, out Int16 p_nResponseCode)
        {
            p_Ret = MewCommWorkAreaCommWriteFRom(p_bSysmem, out p_nResponseCode);
        }

        /// <summary>
        /// 作業領域を使ってユニットからファイルを読み出します(PC(PLC)のIPアドレスの疎通確認付き)
        /// </summary>
        /// <param name="p_nDataID">データID</param>
        /// <param name="p_tAddInfo">付加情報</param>
        /// <param name="p_nRetryFlg">リトライするか</param>
        /// <param name="p_sFileFullPath">未使用(呼び出し側と形を合わせるため)</param>
        /// <param name="p_nResposeCode">応答コード</param>
        /// <param name="p_sReadFileFullPath">読み出したファイル</param>
        /// <param name="isIgnoratePCIP">true：Ethernet接続時のPLCのIPアドレス疎通確認をしない</param>
        /// <param name="p_doCancelCheck">プログレス画面のキャンセルを確認するか</param>
        /// <returns>0：正常 それ以外：異常</returns>
        public static int MewCommWorkAreaCommReadCMI(short p_nDataID, MewtocolManager.TAdditionalInfo p_tAddInfo
          , int p_nRetryFlg, string p_sFileFullPath, out short p_nResposeCode, out string p_sReadFileFullPath, bool isIgnoratePCIP, bool p_doCancelCheck = false)
        {
            p_nResposeCode = 0;
            p_sReadFileFullPath = string.Empty;

            if (!isIgnoratePCIP && !IsPcIpReachable())
            {
                WriteLogComm("MewCommWorkAreaCommReadCMI(),PC IP address does not answer");
                m_isMewCommOnline = false;
                return (int)eRetCode.RETSTS_STD_ERR;
            }

            return MewCommWorkAreaCommReadCMI(p_nDataID, p_tAddInfo, p_nRetryFlg, p_sFileFullPath, out p_nResposeCode, out p_sReadFileFullPath, p_doCancelCheck);
        }

        /// <summary>
        /// 作業領域を使ってユニットへファイルを書き込みます。
        /// ファイルは(圧縮するデータIDならLZHに圧縮して)最大WORKAREADATA_MAX_BYTEずつデータ部に置き、
        /// コマンド部に"01"(最初)／"02"(続き)を書いて応答を待ちます。
        /// ユニットは途中のフレームに4(続けて送る)、最後のフレームに16(完了)を返します。
        /// 最後のフレームはWORKAREADATA_MAX_BYTEに満たないフレームです(割り切れる時は空のフレームを送ります)。
        /// </summary>
        /// <param name="p_nDataID">データID</param>
        /// <param name="p_tAddInfo">付加情報</param>
        /// <param name="p_nRetryFlg">処理中("18")の応答でフレームを送り直すか</param>
        /// <param name="p_sFileFullPath">送るファイル</param>
        /// <param name="p_nResposeCode">応答コード</param>
        /// <param name="p_doCancelCheck">プログレス画面のキャンセルを確認するか</param>
        /// <returns>0：正常 3：中断 9：他の通信中 -9,-10：タイムアウト それ以外：異常</returns>
        public static int MewCommWorkAreaCommWriteCMI(short p_nDataID, MewtocolManager.TAdditionalInfo p_tAddInfo
          , int p_nRetryFlg, string p_sFileFullPath, out short p_nResposeCode, bool p_doCancelCheck = true)
        {
            WriteLogComm("MewCommWorkAreaCommWriteCMI(),Start,DataID[" + CommonFunc.ConvHexStr(p_nDataID, 4, "0x") + "],File[" + p_sFileFullPath + "]");

            int nRtn = (int)eRetCode.RETSTS_STD_ERR;
            short nCommand;
            short nResponseCode;
            short[] nWorkAreaAddress;
            short[] nWorkAreaWriteCommand;
            int nDataSize;
            int nFileByteCnt = 0;
            byte[] fileData = new byte[0];

            p_nResposeCode = 0;

            try
            {
                if (p_doCancelCheck && IsCancelRequested("MewCommWorkAreaCommWriteCMI(),Top"))
                {
                    return (int)CMIConst.ResEthernetCommand.RES_CANCEL;
                }

                m_nFrameCnt = 0;

                if (m_isCommunicatingWorkArea)
                {
                    return (int)eRetCode.RETSTS_PROH_ERR;
                }

                if (!MewComStart(false))
                {
                    return (int)eRetCode.RETSTS_STD_ERR;
                }

                // 作業領域が空いているか
                if (MewCommReadCommandArea(WORK_REQUEST_ADDRESS, out nCommand, out nResponseCode, out nWorkAreaAddress) != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                {
                    WriteLogComm("MewCommWorkAreaCommWriteCMI(),ToolComm:Command Area Check1,Read Error");
                    return (int)eRetCode.RETSTS_STD_ERR;
                }
                if (nCommand != 0 || nResponseCode != 0)
                {
                    WriteLogComm("MewCommWorkAreaCommWriteCMI(),ToolComm:Command Area Check1,Error End(Processing by other)");
                    return (int)eRetCode.RETSTS_STD_ERR;
                }

                // 作業領域ライトコマンド(処理区分と圧縮の有無もここで決まる)
                if (MakeWorkCommand(1, p_nDataID, p_tAddInfo, out nDataSize, out nWorkAreaWriteCommand) != 0)
                {
                    return (int)eRetCode.RETSTS_STD_ERR;
                }

                // 送るデータ
                if (!string.IsNullOrEmpty(p_sFileFullPath))
                {
                    if (MewCommFileReadComp(p_sFileFullPath, m_isCompressed, out nFileByteCnt, out fileData) != 0)
                    {
                        WriteLogComm("MewCommWorkAreaCommWriteCMI(),File Read Error");
                        return (int)eRetCode.RETSTS_STD_ERR;
                    }
                }

                m_isCommunicatingToolComm = true;

                int nOffset = 0;
                bool isFirst = true;
                bool isLast = false;
                bool isComplete = false;

                while (!isComplete)
                {
                    if (p_doCancelCheck && IsCancelRequested("MewCommWorkAreaCommWriteCMI(),ToolComm:Frame Top"))
                    {
                        return (int)CMIConst.ResEthernetCommand.RES_CANCEL;
                    }

                    int nFrameSize = Math.Min(WORKAREADATA_MAX_BYTE, nFileByteCnt - nOffset);
                    isLast = (nFrameSize < WORKAREADATA_MAX_BYTE);

                    // データ部
                    if (nFrameSize > 0)
                    {
                        byte[] frameData = new byte[nFrameSize];
                        Array.Copy(fileData, nOffset, frameData, 0, nFrameSize);
                        if (MewCommMemWriteOnlyByte(WORK_DATA_ADDRESS, nFrameSize, frameData) != 0)
                        {
                            WriteLogComm("MewCommWorkAreaCommWriteCMI(),ToolComm:WriteDataArea Error");
                            m_isMewCommOnline = false;
                            checkOnlineWithSetResut();
                            nRtn = (int)eRetCode.RETSTS_STD_ERR;
                            break;
                        }
                    }

                    // コマンド部
                    FrameSetting();
                    nWorkAreaWriteCommand[(int)WORKAREACOMMAND.Command] = isFirst ? (short)MEWTOCOL_RESONCECODE.RETSTS_NORMAL : (short)MEWTOCOL_RESONCECODE.RETSTS_CONTINUE;
                    nWorkAreaWriteCommand[(int)WORKAREACOMMAND.ResponseCode] = 0;
                    nWorkAreaWriteCommand[(int)WORKAREACOMMAND.Frame] = m_nFrameCnt;
                    nWorkAreaWriteCommand[(int)WORKAREACOMMAND.DataLength] = (short)nFrameSize;

                    int nResult = (int)eRetCode.RETSTS_STD_ERR;
                    nResponseCode = 0;
                    for (int nResend = 0; nResend < WORKAREA_RESEND_COUNT; nResend++)
                    {
                        nResult = MewCommWorkAreaCommRequest("MewCommWorkAreaCommWriteCMI()", nWorkAreaWriteCommand, out nResponseCode);
                        if (nResult != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR
                         || nResponseCode != (short)TOOLCOMMRESPONSECODE.TOOLCOMM_PROCESSING
                         || p_nRetryFlg != (int)CMIConst.TimeoutRetry.RETRY)
                        {
                            break;
                        }
                        // 処理中：少し待って同じフレームを送り直す
                        WriteLogComm("MewCommWorkAreaCommWriteCMI(),ToolComm:Retry");
                        Thread.Sleep(100);
                    }

                    if (nResult != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                    {
                        // タイムアウト・中断・エラーはそのまま返す
                        nRtn = nResult;
                        break;
                    }

                    p_nResposeCode = nResponseCode;

                    if (!isLast && nResponseCode == (short)TOOLCOMMRESPONSECODE.TOOLCOMM_CONTINUE_TOOL)
                    {
                        // 次のフレーム
                        nOffset += nFrameSize;
                        isFirst = false;
                        continue;
                    }

                    if (isLast && nResponseCode == (short)TOOLCOMMRESPONSECODE.TOOLCOMM_COMPLETE)
                    {
                        isComplete = true;
                        nRtn = (int)eRetCode.RETSTS_NML_END;
                        break;
                    }

                    WriteLogComm("MewCommWorkAreaCommWriteCMI(),ToolComm:Response Error,ResponseCD[" + CommonFunc.ConvHexStr(nResponseCode, 4, "0x") + "]");
                    nRtn = (int)eRetCode.RETSTS_STD_ERR;
                    break;
                }

                // 作業領域クリア(中断時はユニットが中断を処理するのでクリアしない)
                if (nRtn != (int)CMIConst.ResEthernetCommand.RES_CANCEL)
                {
                    MewCommWorkAreaClear("MewCommWorkAreaCommWriteCMI()");
                }
            }
            catch (Exception ex)
            {
                TRACE(ex);
                nRtn = (int)eRetCode.RETSTS_STD_ERR;
            }
            finally
            {
                m_isCommunicatingToolComm = false;
            }

            WriteLogComm("MewCommWorkAreaCommWriteCMI(),End(" + nRtn.ToString() + ")");
            return nRtn;
        }

        /// <summary>
        /// 作業領域を使ってデータなしのコマンド(エラーカウンタクリア等)を実行します
        /// </summary>
        /// <param name="p_nDataID">データID</param>
        /// <param name="p_tAddInfo">付加情報</param>
        /// <param name="p_nResponseCode">応答コード</param>
        /// <returns>TMEWCOMRET_VALの値</returns>
        public static int MewCommWorkAreaCommExecuteCommand(short p_nDataID, MewtocolManager.TAdditionalInfo p_tAddInfo, out short p_nResponseCode)
        {
            WriteLogComm("MewCommWorkAreaCommExecuteCommand(),Start,DataID[" + CommonFunc.ConvHexStr(p_nDataID, 4, "0x") + "]");

            int nRtn = TMEWCOMRET_VAL.NG_CODE;
            short nCommand;
            short nResponseCode;
            short[] nWorkAreaAddress;
            short[] nWorkAreaWriteCommand;
            int nDataSize;

            p_nResponseCode = 0;

            try
            {
                m_nFrameCnt = 0;

                if (m_isCommunicatingWorkArea)
                {
                    return TMEWCOMRET_VAL.WORKING;
                }

                if (!MewComStart(false))
                {
                    return TMEWCOMRET_VAL.COMMERROR_CODE;
                }

                if (MewCommReadCommandArea(WORK_REQUEST_ADDRESS, out nCommand, out nResponseCode, out nWorkAreaAddress) != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                {
                    return TMEWCOMRET_VAL.COMMERROR_CODE;
                }
                if (nCommand != 0 || nResponseCode != 0)
                {
                    WriteLogComm("MewCommWorkAreaCommExecuteCommand(),ToolComm:Command Area Check1,Error End(Processing by other)");
                    return TMEWCOMRET_VAL.NG_CODE;
                }

                if (MakeWorkCommand(1, p_nDataID, p_tAddInfo, out nDataSize, out nWorkAreaWriteCommand) != 0)
                {
                    return TMEWCOMRET_VAL.NG_CODE;
                }

                FrameSetting();
                nWorkAreaWriteCommand[(int)WORKAREACOMMAND.Command] = (short)MEWTOCOL_RESONCECODE.RETSTS_NORMAL;
                nWorkAreaWriteCommand[(int)WORKAREACOMMAND.ResponseCode] = 0;
                nWorkAreaWriteCommand[(int)WORKAREACOMMAND.Frame] = m_nFrameCnt;
                nWorkAreaWriteCommand[(int)WORKAREACOMMAND.DataLength] = 0;

                int nResult = (int)eRetCode.RETSTS_STD_ERR;
                nResponseCode = 0;
                for (int nResend = 0; nResend < WORKAREA_RESEND_COUNT; nResend++)
                {
                    nResult = MewCommWorkAreaCommRequest("MewCommWorkAreaCommExecuteCommand()", nWorkAreaWriteCommand, out nResponseCode);
                    if (nResult != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR
                     || nResponseCode != (short)TOOLCOMMRESPONSECODE.TOOLCOMM_PROCESSING)
                    {
                        break;
                    }
                    Thread.Sleep(100);
                }

                if (nResult != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                {
                    nRtn = nResult;
                }
                else
                {
                    p_nResponseCode = nResponseCode;
                    nRtn = (nResponseCode == (short)TOOLCOMMRESPONSECODE.TOOLCOMM_COMPLETE) ? TMEWCOMRET_VAL.OK_CODE : TMEWCOMRET_VAL.NG_CODE;
                }

                if (nRtn != TMEWCOMRET_VAL.CANCEL_CODE)
                {
                    MewCommWorkAreaClear("MewCommWorkAreaCommExecuteCommand()");
                }
            }
            catch (Exception ex)
            {
                TRACE(ex);
                nRtn = TMEWCOMRET_VAL.NG_CODE;
            }

            WriteLogComm("MewCommWorkAreaCommExecuteCommand(),End(" + nRtn.ToString() + ")");
            return nRtn;
        }

        /// <summary>
        /// ツール通信の応答コードに対応するメッセージを返します
        /// </summary>
        /// <param name="p_nResponseCode">応答コード</param>
        /// <param name="p_sMessage">メッセージ(正常の応答は空文字)</param>
        /// <returns>0：応答コードが既知 1：未知</returns>
        public static int MewCommGetMessageByResponseCode(short p_nResponseCode, out string p_sMessage)
        {
            p_sMessage = string.Empty;

            switch (p_nResponseCode)
            {
                case 0:
                case TPROC_CODE.KANRYO_CMI_CONTINUE:
                case TPROC_CODE.KANRYO_MCU_CONTINUE:
                case TPROC_CODE.KANRYO_PROC:
                    return 0;

                case TPROC_CODE.NO_DATE_PROC:
                    p_sMessage = Resources.DM1001_04_00180;
                    return 0;

                case TPROC_CODE.FROM_WORK_PROC:
                    p_sMessage = Resources.DM4003_03_00110;
                    return 0;

                case TPROC_CODE.REQUEST_CMI_ABORT:
                    p_sMessage = Resources.DM4004_04_00030;
                    return 0;

                case TPROC_CODE.NG_KANRYO_PROC:
                case TPROC_CODE.BCC_ERROR:
                case TPROC_CODE.FORMAT_ERROR:
                case TPROC_CODE.PARAMETER_ERROR:
                case TPROC_CODE.DATA_ERROR:
                case TPROC_CODE.ENTRY_ERROR:
                case TPROC_CODE.MODE_ERROR:
                case TPROC_CODE.OUTSIDE_ERROR:
                    p_sMessage = Resources.DM4004_04_00020 + " (" + CommonFunc.ConvHexStr(p_nResponseCode, 2, "0x") + ")";
                    return 0;

                default:
                    return 1;
            }
        }

        /// <summary>
        /// FROM書込み・初期化の応答コードに対応するメッセージを返します
        /// </summary>
        /// <param name="p_nResponseCode">FROMの応答コード(0：正常)</param>
        /// <param name="p_sMessage">メッセージ(正常は空文字)</param>
        /// <returns>0：正常</returns>
        public static int MewCommGetMessageByResponseCode_ForFRom(short p_nResponseCode, out string p_sMessage)
        {
            p_sMessage = string.Empty;

            if (p_nResponseCode == TFROM_RESPONSE_CODE.OK_CODE)
            {
                return 0;
            }
            if (p_nResponseCode == TPROC_CODE.FROM_WORK_PROC)
            {
                p_sMessage = Resources.DM4003_03_00110;
                return 0;
            }

            p_sMessage = Resources.DM4003_03_00010 + " (" + CommonFunc.ConvHexStr(p_nResponseCode, 4, "0x") + ")";
            return 0;
        }

        #endregion

        #region EtherCAT

        /// <summary>
        /// スレーブ情報とCoE情報を読み出します(プログレス画面の処理から呼ぶ)
        /// </summary>
        public static void GetEcScanDataForProgressAction(out int p_intRes, out List<ushort> p_stationAddressList, out string p_SlaveInfoFileName, out string p_CoeBaseFileName, out string p_ErrorMessage)
        {
            p_intRes = GetEcCoeData(out p_stationAddressList, out p_SlaveInfoFileName, out p_CoeBaseFileName, out p_ErrorMessage);
        }

        /// <summary>
        /// スレーブ情報だけを読み出し、局アドレスの一覧を返します(プログレス画面の処理から呼ぶ)
        /// </summary>
        /// <param name="p_intRes">処理結果</param>
        /// <param name="p_stationAddressList">局アドレスの一覧</param>
        /// <param name="p_SlaveInfoFileName">スレーブ情報ファイル名</param>
        /// <param name="p_ErrorMessage">エラー時メッセージ</param>
        /// <param name="p_TestMode">テストモード(受信した圧縮ファイルを残す)</param>
        public static void GetEcSlaveInfoDataForProgressAction(out int p_intRes, out List<ushort> p_stationAddressList, out string p_SlaveInfoFileName, out string p_ErrorMessage, bool p_TestMode)
        {
            p_stationAddressList = new List<ushort>();

            ReceiveToolCommFile(out p_intRes, (short)TOOLCOMMDATAID.DATAID_SLAVE_INFO, new TAdditionalInfo(), out p_SlaveInfoFileName, out p_ErrorMessage, p_TestMode);
            if (p_intRes != CommonConst.OK)
            {
                return;
            }

            try
            {
                string uploadFolder = string.Empty;
                CommonFunc.createWorkFolderForTempFiles_Upload(ref uploadFolder);
                byte[] slaveInfo = File.ReadAllBytes(Path.Combine(uploadFolder, p_SlaveInfoFileName));

                // 小端形式に戻す
                slaveInfo = ProjectFileDataClass.convWordArrayToByteArray(ProjectFileDataClass.convByteArrayToShortWordArray(slaveInfo, true), false);

                // 先頭ワード：局数、局毎に53ワード(+28ワード目が局アドレス)
                ushort stationNum = 0;
                ProjectFileDataClass.EndianConvToNum(slaveInfo, ref stationNum, ProjectFileDataClass.Endian.Little, 0);
                for (int stationCnt = 0; stationCnt < stationNum; stationCnt++)
                {
                    ushort stationAddr = 0;
                    ProjectFileDataClass.EndianConvToNum(slaveInfo, ref stationAddr, ProjectFileDataClass.Endian.Little, CommonFunc.convAddressWordToByte(1 + (53 * stationCnt) + 28));
                    p_stationAddressList.Add(stationAddr);
                }
            }
            catch (Exception ex)
            {
                TRACE(ex);
                p_intRes = CommonConst.NG;
            }
        }

        /// <summary>
        /// 指定局のEXID(Explicit Device ID)を読み出します
        /// ユニットへ局アドレスと読出し要求を書き、結果(TEXID_RESULT_CODE)が出るまで待ちます。
        /// </summary>
        /// <param name="p_intRes">処理結果(0：正常 -1：異常)</param>
        /// <param name="p_tgtStationAddress">局アドレス</param>
        /// <param name="p_timeout">待ち時間(秒)</param>
        /// <param name="p_resExId">読み出したEXID</param>
        /// <param name="p_errorMessage">エラー時メッセージ</param>
        public static void GetEcExidAction(out int p_intRes, ushort p_tgtStationAddress, uint p_timeout, out ushort p_resExId, out string p_errorMessage)
        {
            p_intRes = CommonConst.NG;
            p_resExId = 0;
            p_errorMessage = string.Empty;

            try
            {
                if (!MewComStart(false))
                {
                    HasErrorToolOperationComm = CommonConst.FLAG_ON;
                    return;
                }

                // 結果を初期化して読出し要求
                if (MewCommMemWriteOnly(EXID_RESULT_ADDRESS, 1, new short[] { unchecked((short)TEXID_RESULT_CODE.REQUEST_INIT) }) != 0
                 || MewCommMemWriteOnly(EXID_STATION_ADDRESS, 1, new short[] { (short)p_tgtStationAddress }) != 0
                 || MewCommMemWriteOnly(EXID_COMMAND_ADDRESS, 1, new short[] { TEXID_COMMAND_CODE.READ_REQUEST }) != 0)
                {
                    HasErrorToolOperationComm = CommonConst.FLAG_ON;
                    return;
                }

                DateTime dtLimit = DateTime.Now.AddSeconds(p_timeout);
                while (true)
                {
                    short[] result;
                    if (MewCommMemReadOnly(EXID_RESULT_ADDRESS, 1, out result) != 0)
                    {
                        HasErrorToolOperationComm = CommonConst.FLAG_ON;
                        break;
                    }

                    ushort resultCode = (ushort)result[0];
                    if (resultCode == TEXID_RESULT_CODE.SUCCESS)
                    {
                        short[] value;
                        if (MewCommMemReadOnly(EXID_VALUE_ADDRESS, 1, out value) != 0)
                        {
                            HasErrorToolOperationComm = CommonConst.FLAG_ON;
                            break;
                        }
                        p_resExId = (ushort)value[0];
                        p_intRes = CommonConst.OK;
                        break;
                    }
                    else if (resultCode == TEXID_RESULT_CODE.TIMEOUT)
                    {
                        p_errorMessage = Resources.DM4004_04_00110;
                        break;
                    }
                    else if (resultCode == TEXID_RESULT_CODE.NO_STATION)
                    {
                        p_errorMessage = Resources.DM4004_04_00020;
                        break;
                    }
                    else if (resultCode != TEXID_RESULT_CODE.READING && resultCode != TEXID_RESULT_CODE.REQUEST_INIT)
                    {
                        p_errorMessage = Resources.DM0000_04_00050;
                        break;
                    }

                    if (dtLimit < DateTime.Now)
                    {
                        p_errorMessage = Resources.DM4004_04_00110;
                        break;
                    }
                    Thread.Sleep(50);
                }

                // 要求を下げる
                MewCommMemWriteOnly(EXID_COMMAND_ADDRESS, 1, new short[] { TEXID_COMMAND_CODE.NO_REQUEST });
            }
            catch (Exception ex)
            {
                TRACE(ex);
                p_intRes = CommonConst.NG;
            }
        }

        #endregion

        #region 非公開メソッド

        /// <summary>
        /// ツール通信ファイル名のバージョン部(CMIのファイルバージョン、4桁)
        /// </summary>
        /// <returns>バージョン文字列</returns>
        private static string GetVersionNo()
        {
            AssemblyFileVersionAttribute version = EcFuncs.CMI_VERSION;
            if (version == null)
            {
                version = new AssemblyFileVersionAttribute(typeof(MewtocolManager).Assembly.GetName().Version.ToString());
            }
            return EcFuncs.GetVersionNo(version);
        }

        /// <summary>
        /// プログレス画面でキャンセルされたか(プログレス画面がない場合もキャンセル扱い)
        /// </summary>
        /// <param name="p_sLogHeader">ログの見出し</param>
        /// <returns>キャンセルならtrue</returns>
        private static bool IsCancelRequested(string p_sLogHeader)
        {
            if (ProcessingSplashViewModel.ProcessWindow == null)
            {
                WriteLogComm(p_sLogHeader + ",Catch CancelRequest(ProcessWindow is Nothing)");
                return true;
            }
            if (ProcessingSplashViewModel.ProcessWindow.IsCanceld)
            {
                WriteLogComm(p_sLogHeader + ",Catch CancelRequest");
                return true;
            }
            return false;
        }

        /// <summary>
        /// 作業領域のコマンド部を書いて(付加情報側を先に、コマンド・応答コードを最後に)ユニットの応答を待ちます
        /// </summary>
        /// <param name="p_sLogHeader">ログの見出し</param>
        /// <param name="p_nCommand">コマンド部(WORKAREACOMMAND_LENGTHワード)</param>
        /// <param name="p_nResponseCode">応答コード</param>
        /// <returns>MewCommCheckResponseCodeの戻り値(書込み失敗は1)</returns>
        private static int MewCommWorkAreaCommRequest(string p_sLogHeader, short[] p_nCommand, out short p_nResponseCode)
        {
            short[] nReadCommand;
            short[] nTrailer = new short[WORKAREACOMMAND_LENGTH - 2];
            short[] nHeader = new short[2];

            p_nResponseCode = 0;

            Array.Copy(p_nCommand, 2, nTrailer, 0, nTrailer.Length);
            Array.Copy(p_nCommand, 0, nHeader, 0, nHeader.Length);

            if (MewCommMemWriteOnly(WORK_REQUEST_ADDRESS + 2, nTrailer.Length, nTrailer) != 0
             || MewCommMemWriteOnly(WORK_REQUEST_ADDRESS, nHeader.Length, nHeader) != 0)
            {
                WriteLogComm(p_sLogHeader + ",ToolComm:Command Write Error");
                m_isMewCommOnline = false;
                checkOnlineWithSetResut();
                return (int)eRetCode.RETSTS_STD_ERR;
            }
            WriteLogComm(p_sLogHeader + ",ToolComm:Command Write,WriteAddress[" + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],"
              + CommonFunc.ConvNumAryToStr(p_nCommand, 0, 4, "0x", ",", "Null"));

            int nResult = MewCommCheckResponseCode(nHeader[0], (int)CMIConst.TimeoutRetry.RETRY, out p_nResponseCode, out nReadCommand);
            WriteLogComm(p_sLogHeader + ",ToolComm:Response(" + nResult.ToString() + "),ResponseCD[" + CommonFunc.ConvHexStr(p_nResponseCode, 4, "0x") + "]");
            return nResult;
        }

        /// <summary>
        /// 作業領域のコマンド部をクリアします
        /// </summary>
        /// <param name="p_sLogHeader">ログの見出し</param>
        private static void MewCommWorkAreaClear(string p_sLogHeader)
        {
            short[] nClear = new short[WORKAREACOMMAND_LENGTH];
            if (MewCommMemWriteOnly(WORK_REQUEST_ADDRESS, WORKAREACOMMAND_LENGTH, nClear) != 0)
            {
                WriteLogComm(p_sLogHeader + ",ToolComm:Command Clear Writing Error");
                m_isMewCommOnline = false;
            }
        }

        /// <summary>
        /// Ethernet接続の時、PC(PLC)のIPアドレスが応答するか確認します(シリアル接続は常にtrue)
        /// </summary>
        /// <returns>応答すればtrue</returns>
        private static bool IsPcIpReachable()
        {
            LoadCommSetting();
            WrapMewtocolDLL.TMEWOPEN setting = pCommMewSendData.meoIn_Mewopen;
            if (setting.s_mewtype != WrapMewtocolDLL.MEWTYPE_ETHERNET)
            {
                return true;
            }

            try
            {
                using (Ping ping = new Ping())
                {
                    int timeoutMsec = Math.Max(1, setting.s_timeout) * 1000;
                    return ping.Send(setting.s_ipaddress, timeoutMsec).Status == IPStatus.Success;
                }
            }
            catch (Exception ex)
            {
                TRACE(ex);
                return false;
            }
        }

        #endregion
    }
}
