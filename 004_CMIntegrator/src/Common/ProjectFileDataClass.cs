/*
 * Converts motion-controller project data between the on-screen Document, an encrypted project
 * file and word arrays for unit download, and compares the current project with a file or a unit.
 * Loading reads the file into one byte array and walks it section by section with a shared read
 * position, so the loader order fixes the file layout. Saving builds the sections, encrypts all
 * but the header and appends them with their sizes. A comparison first converts App.Doc into this
 * instance, writes NAD files into the temporary work folder under fixed names, runs the section
 * comparers and then deletes that folder. Methods report status as int codes, with 0 for success.
 */
namespace CMIntegrator.Common
{
    using CMIntegrator.Properties;
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using System.Windows;
    using System.IO;

    /// <summary>
    /// 保存ファイルを扱うクラス
    /// </summary>
    public partial class ProjectFileDataClass : IDisposable
    {

        /// <summary>
        /// Documentのデータを対象クラスに変換する
        /// </summary>
        /// <param name="p_DocData">[in]Documentのデータ</param>
        /// <returns>変換処理成否</returns>
        public int convertFromDocument(Document p_DocData)
        {
            // Returns 0 only if every section converter returns 0. The first converter that fails
            // stops the chain with -1 and leaves this instance partly filled.
            int ret = -1;
            try
            {
                //パラメータチェック
                if (p_DocData == null)
                {
                    // A null document yields -1 before Clear runs, so the current contents stay as
                    // they were.
                    ret = -1;
                    return ret;
                }

                //空でインスタンスを生成しておく
                this.Clear();

                //ベースの情報を作成しておく
                this.initBaseInfo();

                //MCヘッダ情報への変換
                if (this.convertFromDocument_McHeader(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }
                //MCシステム情報
                if (this.convertFromDocument_McSystem(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }
                //軸設定コメント
                if (this.convertFromDocument_AxisComment(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }
                //位置決め用パラメータコメント
                if (this.convertFromDocument_PositioningComment(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }
                //MC共通設定情報への変換
                if (this.convertFromDocument_MemoryMapCommon(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }
                //位置決め関連情報への変換
                if (this.convertFromDocument_Positioning(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }
                //同期制御関連情報への変換
                if (this.convertFromDocument_SynchronizationControlSettings(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }
                //AMP制御パラメータ情報への変換
                if (this.convertFromDocument_AmpParameterControl(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }
                //カム機能情報への変換
                if (this.convertFromDocument_CamPattern(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }
                // Reached only when all nine converters returned 0, in the order header, system,
                // axis comment, positioning comment, common area, positioning, synchronization,
                // AMP parameters and cam pattern.
                ret = 0;
            }
            catch (Exception ex)
            {
                // Exceptions are reported through ProcException with true as its second argument
                // and turn into -1. The load, save and compare paths pass false instead.
                CommonFunc.ProcException(ex, true);
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// 対象データをDocumentに変換する
        /// </summary>
        /// <param name="p_DocData">[out]Documentのデータ</param>
        /// <returns>変換処理成否</returns>
        public int convertToDocument(Document p_DocData)
        {
            // Writes this instance back into p_DocData. The axis initialization runs first and its
            // result is not checked. Nine converters then run in an order unlike
            // convertFromDocument: AxisComment comes before MemoryMapCommon, and
            // PositioningComment comes near the end.
            int ret = -1;
            try
            {
                //軸設定初期化
                this.convertToDocument_InitializeAxis(p_DocData);


                //MCヘッダ情報
                if (this.convertToDocument_McHeader(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }
                //軸設定コメント
                if (this.convertToDocument_AxisComment(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }

                //MC共通設定情報
                if (this.convertToDocument_MemoryMapCommon(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }

                //システム設定情報
                if (this.convertToDocument_McSystem(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }

                //位置決め関連情報
                if (this.convertToDocument_Positioning(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }
                //同期制御関連情報
                if (this.convertToDocument_SynchronizationControlSettings(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }
                //AMP制御パラメータ情報
                if (this.convertToDocument_AmpParameterControl(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }
                //位置決め用パラメータコメント
                if (this.convertToDocument_PositioningComment(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }

                //カム機能情報
                if (this.convertToDocument_CamPattern(p_DocData) != 0)
                {
                    ret = -1;
                    return ret;
                }

                //現在登録されている軸種別タイプにより画面に表示する項目を編集する
                App.Doc.CreateMenuChildren();

                // The menu rebuild acts on App.Doc whichever document was passed, and it runs only
                // after every converter succeeded.
                ret = 0;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
                ret = -1;
            }
            return ret;
        }




        /// <summary>
        /// Reads a project file into this instance and returns 0, or -9 for any open, read or parse
        /// failure. In compare mode the file is opened read-only with FileShare.ReadWrite and
        /// closed right after reading, so other handles on it are not blocked. Otherwise the held
        /// project file is closed first and the new one is opened through ProjectFileOpen.
        /// </summary>
        public int loadProjectFile(string p_strSrcFilePath, bool p_isCompareMode)
        {
            int ret = -9;

            try
            {
                // Cleared first so that no section from the previous contents survives the load.
                this.Clear();

                // Byte offset into rawData shared by every loader. Each loader reads its section
                // at readPos and advances it, so the calls must stay in the file's section order.
                ulong readPos = 0;

                byte[] rawData;

                bool isReadOnlyMode = false;
                // 比較モードの場合は比較対象のファイルを読込専用で開く
                if (p_isCompareMode)
                {
                    FileStream fs = File.Open(p_strSrcFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);


                    // The whole file is read into rawData before any section is parsed.
                    if (!this.ProjectFileReadBytes(ref fs, out rawData))
                    {
                        return -9;
                    }

                    if (!this.ProjectFileClose(ref fs))
                    {
                        return -9;
                    }

                }
                else
                {
                    // ProjectFileClose must succeed before a new file is opened; if it fails, the
                    // method returns -9.
                    if (!ProjectFileClose())
                    {
                        return -9;
                    }

                    // 比較モードでない場合は保存ファイルを開く
                    if (!this.ProjectFileOpen(p_strSrcFilePath, ref isReadOnlyMode))
                    {
                        return -9;
                    }


                    // This reads through the file opened by ProjectFileOpen, not through a local
                    // stream as in compare mode.
                    if (!this.ProjectFileReadBytes(out rawData))
                    {
                        return -9;
                    }
                }


                //MCヘッダ
                if (this.loadMcHeader(rawData, ref readPos) != 0)
                {
                    // A loader's nonzero result becomes an exception, so the catch below maps
                    // every loader failure to -9 in one place and reports it through
                    // ProcException.
                    throw new Exception("loadMcHeader Error");
                }

                //MCシステム情報
                if (this.loadMcSystem(rawData, ref readPos) != 0)
                {
                    throw new Exception("loadMcSystem Error");
                }

                //軸設定コメント
                if (this.loadAxisComment(rawData, ref readPos) != 0)
                {
                    throw new Exception("loadAxisComment Error");
                }

                //位置決め用パラメータコメント
                if (this.loadPositioningComment(rawData, ref readPos) != 0)
                {
                    throw new Exception("loadPositioningComment Error");
                }

                //EtherCat設定
                if (this.loadEtherCatDataFile(rawData, ref readPos) != 0)
                {
                    throw new Exception("loadEtherCatData Error");
                }

                //MC共通設定領域
                if (this.loadMemoryMapCommon(rawData, ref readPos) != 0)
                {
                    throw new Exception("loadMemoryMapCommon Error");
                }

                //位置決め
                if (this.loadPositioningSettings(rawData, ref readPos) != 0)
                {
                    throw new Exception("loadPositioningSettings Error");
                }
                //同期制御設定
                if (this.loadSynchronizationControlSettings(rawData, ref readPos) != 0)
                {
                    throw new Exception("loadSynchronizationControlSettings Error");
                }

                //AMP制御パラメータ
                if (this.loadAmpParameterControl(rawData, ref readPos) != 0)
                {
                    throw new Exception("loadAmpParameterControl Error");
                }

                //セキュリティデータ
                if (this.loadSecurityData(rawData, ref readPos) != 0)
                {
                    throw new Exception("loadSecurityData Error");
                }

                //カム機能
                if (this.loadCamPattern(rawData, ref readPos) != 0)
                {
                    throw new Exception("loadCamPattern Error");
                }



                //コマンドライン機種コードが指定されている場合は
                //機種コードが一致しなければ保存を禁止する
                if (App.KISYU_CD_COMMANDLINE != 0)
                {

                    //プロジェクトファイルの機種コードとコマンドラインのコードをチェック
                    if (App.KISYU_CD_COMMANDLINE != (long)this.StructMCHeader.numMcuModelInfo)
                    {
                        //一致しなければ保存禁止にする
                        App.Doc.IsSaveLock = true;
                    }
                    else
                    {
                        //一致すれば保存可能にする
                        App.Doc.IsSaveLock = false;
                    }
                }

                // Reaching this line means all eleven sections parsed. If a command-line model
                // code was given, IsSaveLock was set true when it differs from the header's model
                // info and false when it matches. A zero code leaves IsSaveLock as it was.
                ret = 0;
            }
            catch (Exception ex)
            {
                // Reported with false, then -9 is returned. Sections read before the failure stay
                // in this instance.
                CommonFunc.ProcException(ex, false);
                ret = -9;
            }

            return ret;
        }


        /// <summary>
        /// Saves this instance to p_strDstFilePath. Returns -9 when the file cannot be opened or an
        /// exception occurs, 2 when the file is read-only, -1 when building or assembling the byte
        /// data fails, 1 when writing fails, and 0 on success.
        /// </summary>
        public int saveProjectFile(string p_strDstFilePath)
        {
            int ret = -1;
            MemoryStream memstrm = null;

            bool isReadOnlyMode = false;

            // The open happens before the try, so an open failure returns -9 without calling
            // ProcException.
            if (!this.ProjectFileOpen(p_strDstFilePath, ref isReadOnlyMode))
            {
                return -9;
            }

            // A read-only target is detected before any data is built, so nothing is written and
            // the caller gets 2.
            if (isReadOnlyMode)
            {
                return 2; // 第2戻り値を別ファイル指定にて保存ダイアログを立ち上げるためのフラグとする
            }

            try
            {

                byte[] bytes_mcheader, bytes_mcsystem, bytes_mcmemmap, bytes_axctrl, bytes_axiscomment, bytes_posctrl, bytes_sync, bytes_ampcs, bytes_poscomment, bytes_campattern, bytes_salecdata;
                ulong maxDataSize = 0;
                // Ten-entry tables that CreatByteArray fills. ApendData receives them together
                // with the section sizes to lay out the file.
                ulong[] aSegmentSize = new ulong[10];
                ulong[] aSegmentProcessSize = new ulong[10];

                // Unencrypted byte lengths of the ten sections in this fixed order: system, common
                // memory map, axis control, axis comment, positioning, synchronization, AMP,
                // positioning comment, cam pattern and salecdata. They are taken before
                // encryption.
                ulong[] aSectionSize = new ulong[10];

                if (!this.CreatByteArray(out bytes_mcheader, ref maxDataSize, ref aSegmentSize, ref aSegmentProcessSize, out bytes_mcsystem, out bytes_mcmemmap, out bytes_axctrl, out bytes_axiscomment, out bytes_posctrl, out bytes_sync, out bytes_ampcs, out bytes_poscomment, out bytes_campattern, out bytes_salecdata))
                {
                    return ret;
                }

                aSectionSize[0] = (ulong)bytes_mcsystem.Length;
                aSectionSize[1] = (ulong)bytes_mcmemmap.Length;
                aSectionSize[2] = (ulong)bytes_axctrl.Length;
                // The axis comment section may be null. Its size is then 0, and a null encrypted
                // block is passed on to ApendData.
                if (bytes_axiscomment != null)
                {
                    aSectionSize[3] = (ulong)bytes_axiscomment.Length;
                }
                else
                { aSectionSize[3] = 0; }
                aSectionSize[4] = (ulong)bytes_posctrl.Length;
                aSectionSize[5] = (ulong)bytes_sync.Length;
                aSectionSize[6] = (ulong)bytes_ampcs.Length;
                aSectionSize[7] = (ulong)bytes_poscomment.Length;
                aSectionSize[8] = (ulong)bytes_campattern.Length;
                aSectionSize[9] = (ulong)bytes_salecdata.Length;

                // Every section except the header is encrypted with AES_KEY; the header bytes go
                // to ApendData as they are.
                byte[] encMcSystemData = Encrypt(bytes_mcsystem, AES_KEY);
                byte[] encMcMemMapData = Encrypt(bytes_mcmemmap, AES_KEY);
                byte[] encMcAxCtrlData = Encrypt(bytes_axctrl, AES_KEY);
                byte[] encMcAxisCommentData = null;
                if (bytes_axiscomment != null)
                {
                    encMcAxisCommentData = Encrypt(bytes_axiscomment, AES_KEY);
                }
                byte[] encMcPosCtrlData = Encrypt(bytes_posctrl, AES_KEY);
                byte[] encMcSynCtrlData = Encrypt(bytes_sync, AES_KEY);
                byte[] encMcAMPCtrlData = Encrypt(bytes_ampcs, AES_KEY);
                byte[] encMcPosCommentData = Encrypt(bytes_poscomment, AES_KEY);
                byte[] encMcCamPatternData = Encrypt(bytes_campattern, AES_KEY);
                byte[] encMcSaleCData = Encrypt(bytes_salecdata, AES_KEY);


                // ApendData joins the header, the encrypted sections and the size tables into
                // memstrm. The finally block disposes memstrm even when the method returns early
                // inside the try.
                if (!this.ApendData(bytes_mcheader, encMcSystemData, encMcMemMapData, encMcAxCtrlData, encMcAxisCommentData, encMcPosCtrlData, encMcSynCtrlData, encMcAMPCtrlData, encMcPosCommentData, encMcCamPatternData, encMcSaleCData, maxDataSize, aSegmentSize, aSegmentProcessSize, aSectionSize, out memstrm))
                {

                    return ret;
                }

                // プロジェクトファイル書き出し
                if (!this.ProjectFileWriteBytes(memstrm.ToArray(), ref isReadOnlyMode))
                {
                    // A write failure is kept as 1 and still goes through the work-folder cleanup.
                    // The check below keeps it from being overwritten with 0.
                    ret = 1;
                }


                // Recursive delete of the temporary work folder. Any error is swallowed and does
                // not change the result.
                try
                {
                    // 一時作業フォルダの削除
                    Directory.Delete(CommonFunc.getWorkFolderPathForTmpFiles(), true);


                }
                catch
                {

                    //エラーしたら次の保存時等にまた削除する
                }

                // Only a successful write reaches 0 here.
                if (ret != 1)
                {
                    ret = 0;
                }

            }
            catch (Exception ex)
            {
                // Any exception, including one from building or encrypting the sections, gives -9.
                CommonFunc.ProcException(ex, false);
                ret = -9;
            }
            finally
            {

                if (memstrm != null)
                {
                    memstrm.Dispose();
                }

            }

            return ret;
        }


        /// <summary>
        /// 差分比較
        /// </summary>
        /// <param name="p_tgtFilePath"></param>
        /// <param name="p_result"></param>
        /// <returns></returns>
        public int CompareToFile(string p_tgtFilePath, out List<TCOMPARE_RESULT> p_result)
        {
            // Compares the on-screen document with a saved file. App.Doc is converted into this
            // instance, and the file is loaded read-only into a temporary instance that the using
            // block disposes. Both NAD files are placed in the work folder before Compare reads
            // them. Returns Compare's result, -5 passed through from the load, or -9 when
            // conversion, loading or anything else fails.
            p_result = null;

            int ret = -9;

            try
            {
                using (CMIntegrator.Common.ProjectFileDataClass pfcCmpData = new CMIntegrator.Common.ProjectFileDataClass())
                {

                    //画面のDocをプロジェクトデータに変換
                    ret = this.convertFromDocument(App.Doc);

                    if (ret == 0)
                    {
                        ret = pfcCmpData.loadProjectFile(p_tgtFilePath, true);

                        //比較対象ファイルから作成したNADファイル
                        string ecNadFilePath = Path.Combine(CommonFunc.getWorkFolderPathForTmpFiles(), "_ECDATA.nad");
                        string tgtNadFilePath = Path.Combine(CommonFunc.getWorkFolderPathForTmpFiles(), FILENAME_NAD_COMPARE_TARGET);
                        // The copy runs before the load result is checked. A missing _ECDATA.nad
                        // makes File.Copy throw, and the outer catch then returns -9.
                        File.Copy(ecNadFilePath, tgtNadFilePath, true);

                        //画面のDocから作成したNADファイル
                        string srcNadFilFilePath = Path.Combine(CommonFunc.getWorkFolderPathForTmpFiles(), FILENAME_NAD_COMPARE_SOURCE);
                        // Written after the copy, so both the compare-source and compare-target
                        // NAD files exist under their fixed names when Compare reads them.
                        saveEcNadFile(App.Doc, srcNadFilFilePath, false);


                        if (ret == -5)
                        {
                            ret = -5;

                        }
                        else if (ret == 0)
                        {
                            ret = this.Compare(pfcCmpData, out p_result, true);

                        }
                        else
                        {
                            // Any other load result shows a warning message box and gives -9.
                            MessageBox.Show(Resources.DM1001_04_00030, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            ret = -9;
                        }


                        // The work folder is deleted whatever the comparison result, and deletion
                        // errors are ignored.
                        try
                        {
                            // 一時作業フォルダの削除
                            Directory.Delete(CommonFunc.getWorkFolderPathForTmpFiles(), true);
                        }
                        catch
                        {
                            //削除できなければ、次回またやるので無視
                        }

                    }
                    else
                    {
                        // When converting App.Doc fails, loading and comparing are skipped.
                        ret = -9;

                    }
                }
            }
            catch (Exception ex)
            {
                ret = -9;
                CommonFunc.ProcException(ex, false);
            }

            return ret;
        }


        /// <summary>
        /// ユニット差分比較
        /// </summary>
        /// <param name="p_tgtPF"></param>
        /// <param name="p_result"></param>
        /// <returns></returns>
        public int CompareToUnit(ProjectFileDataClass p_tgtPF, out List<TCOMPARE_RESULT> p_result)
        {

            // Compares the on-screen document with data already read from a unit into p_tgtPF.
            // Only the compare-source NAD is written here, yet Compare still reads the
            // compare-target NAD path in the work folder. The work folder is deleted afterwards
            // even when conversion fails.
            p_result = null;
            int ret = -9;
            try
            {
                //画面のDocをプロジェクトデータに変換

                ret = this.convertFromDocument(App.Doc);

                if (ret == 0)
                {
                    //画面のDocからNADファイルを作成
                    string srcNadFilFilePath = Path.Combine(CommonFunc.getWorkFolderPathForTmpFiles(), FILENAME_NAD_COMPARE_SOURCE);
                    saveEcNadFile(App.Doc, srcNadFilFilePath, false);


                    // false tells the comparers that the target is a unit, not a file.
                    ret = this.Compare(p_tgtPF, out p_result, false);

                    if (ret == 0)
                    {
                        ret = 0;
                    }
                }

                // 一時作業フォルダ配下の一時ファイルを削除して、フォルダも削除
                try
                {
                    // 一時作業フォルダの削除
                    Directory.Delete(CommonFunc.getWorkFolderPathForTmpFiles(), true);
                }
                catch
                {
                    //削除できなければ、次回またやるので無視
                }

            }
            catch (Exception ex)
            {
                ret = -9;
                CommonFunc.ProcException(ex, false);
            }

            return ret;
        }

        /// <summary>
        /// 共通比較メソッド（ファイル＆ユニット）
        /// </summary>
        /// <param name="p_tgtPF"></param>
        /// <param name="p_result"></param>
        /// <param name="isFileCompare"></param>
        /// <returns></returns>
        public int Compare(ProjectFileDataClass p_tgtPF, out List<TCOMPARE_RESULT> p_result, bool isFileCompare)
        {
            // Runs the section comparers in a fixed order. Each writes into the shared
            // aCompResult, which is cleared first, and any differences are appended to p_result.
            // p_result is created only when a difference is found, so it stays null when the two
            // sets match. Returns 0, -6 for a model change, or -9 when a comparer fails or throws;
            // p_result then keeps what was collected so far.
            int ret = -9;

            p_result = null;

            try
            {
                //比較結果
                List<TCOMPARE_RESULT> aCompResult = new List<TCOMPARE_RESULT>();

                //MCヘッダの基本情報（機種型名）を比較する
                aCompResult.Clear();
                // The header's base info (model name) is compared first, because a model change
                // ends the comparison.
                if (this.CompareBaselInfo(p_tgtPF.StructMCHeader, ref aCompResult, isFileCompare) != 0)
                {
                    ret = -9;
                    return ret;
                }
                else
                {
                    if (aCompResult.Count > 0)
                    {
                        if (p_result == null)
                        {
                            p_result = new List<TCOMPARE_RESULT>();
                        }

                        p_result.AddRange(aCompResult);
                    }
                }

                bool isDiffAxisCountErr = false;
                bool isDiffAxisGroupCountErr = false;
                bool isDiffPatameterCountErr = false;
                bool isDiffPositioningCountErr = false;
                bool isDiffSyncCountErr = false;
                bool isDiffCamCountErr = false;


                if (p_result != null)
                {
                    // 機種型名比較で機種変更警告がある場合
                    foreach (TCOMPARE_RESULT compRes in p_result)
                    {
                        // 機種変更エラー
                        if (compRes.group == 0 && compRes.itemID == 1)
                        {
                            // A header difference with group 0 and item 1 marks a model change. -6
                            // is returned before any other section is compared, and p_result still
                            // holds the header differences.
                            return -6;
                        }
                    }
                }

                // 機種変更エラー以外の場合
                if (!isDiffAxisCountErr)
                {
                    //MC共通領域のうち、軸設定情報、制御／補間軸設定、独立軸設定を比較する

                    aCompResult.Clear();
                    if (this.CompareMcCommonSettingsInfo(p_tgtPF.StructMemoryMapCommonArea, ref aCompResult, isFileCompare) != 0)
                    {
                        ret = -9;
                        return ret;
                    }
                    else
                    {
                        if (aCompResult.Count > 0)
                        {
                            if (p_result == null)
                            {
                                p_result = new List<TCOMPARE_RESULT>();
                            }

                            p_result.AddRange(aCompResult);
                        }
                    }
                }


                // 軸数異常、機種変更以外の場合
                if (!isDiffAxisGroupCountErr)
                {
                    //メモリマップ共通領域の軸構成情報を比較する
                    aCompResult.Clear();
                    if (this.CompareAxisInfo(p_tgtPF.StructMemoryMapCommonArea, ref aCompResult, isFileCompare) != 0)
                    {
                        ret = -9;
                        return ret;
                    }
                    else
                    {
                        if (aCompResult.Count > 0)
                        {
                            if (p_result == null)
                            {
                                p_result = new List<TCOMPARE_RESULT>();
                            }

                            p_result.AddRange(aCompResult);
                        }
                    }

                    aCompResult.Clear();
                    //NADファイルから軸種別を比較する
                    string srcNadFilFilePath = Path.Combine(CommonFunc.getWorkFolderPathForTmpFiles(), FILENAME_NAD_COMPARE_SOURCE);
                    string tgtNadFilePath = Path.Combine(CommonFunc.getWorkFolderPathForTmpFiles(), FILENAME_NAD_COMPARE_TARGET);


                    if (this.CompareAxisTypeFromEcNadFile(srcNadFilFilePath, tgtNadFilePath, ref aCompResult) != 0)
                    {
                        ret = -9;
                        return ret;
                    }
                    else
                    {
                        if (aCompResult.Count > 0)
                        {
                            if (p_result == null)
                            {
                                p_result = new List<TCOMPARE_RESULT>();
                            }

                            p_result.AddRange(aCompResult);
                        }
                    }
                }


                // 軸数異常、機種変更異常以外の場合
                if (!isDiffPatameterCountErr)
                {
                    //位置決めパラメータ情報
                    aCompResult.Clear();
                    if (this.ComparePrameterInfo(p_tgtPF.StructPositioning, ref aCompResult, isFileCompare) != 0)
                    {
                        ret = -9;
                        return ret;
                    }
                    else
                    {
                        if (aCompResult.Count > 0)
                        {
                            if (p_result == null)
                            {
                                p_result = new List<TCOMPARE_RESULT>();
                            }

                            p_result.AddRange(aCompResult);
                        }
                    }
                }

                // 軸数異常、機種変更異常以外の場合
                if (!isDiffPositioningCountErr)
                {
                    //位置決め情報
                    aCompResult.Clear();
                    // ComparePositioningInfo receives the whole target instance, not a single
                    // structure.
                    if (this.ComparePositioningInfo(p_tgtPF, ref aCompResult, isFileCompare) != 0)
                    {
                        ret = -9;
                        return ret;
                    }
                    else
                    {
                        if (aCompResult.Count > 0)
                        {
                            if (p_result == null)
                            {
                                p_result = new List<TCOMPARE_RESULT>();
                            }

                            p_result.AddRange(aCompResult);
                        }
                    }
                }


                // 軸数異常、機種変更異常以外の場合
                if (!isDiffSyncCountErr)
                {
                    //同期制御情報
                    aCompResult.Clear();
                    if (this.CompareSynchronizationInfo(p_tgtPF.StructSynchronizationControlSettings, ref aCompResult, isFileCompare) != 0)
                    {
                        ret = -9;
                        return ret;
                    }
                    else
                    {
                        if (aCompResult.Count > 0)
                        {
                            if (p_result == null)
                            {
                                p_result = new List<TCOMPARE_RESULT>();
                            }

                            p_result.AddRange(aCompResult);
                        }
                    }
                }

                // 軸数異常、機種変更異常以外の場合
                if (!isDiffCamCountErr)
                {
                    //カム機能情報
                    aCompResult.Clear();
                    if (this.CompareCamPatternInfo(p_tgtPF.StructCamPattern, ref aCompResult, isFileCompare) != 0)
                    {
                        ret = -9;
                        return ret;
                    }
                    else
                    {
                        if (aCompResult.Count > 0)
                        {
                            if (p_result == null)
                            {
                                p_result = new List<TCOMPARE_RESULT>();
                            }

                            p_result.AddRange(aCompResult);
                        }
                    }
                }

                // Called with p_result even when it is null, which happens when no comparer
                // reported a difference.
                this.analizeCompareResult(p_result);

                ret = 0;

            }
            catch (Exception)
            {
                // The exception is not reported through ProcException here; the caller only sees
                // -9.
                ret = -9;
            }

            return ret;
        }


        /// <summary>
        /// 対象グループ、アイテムから比較対象名を取得する処理
        /// </summary>
        /// <param name="p_groupID"></param>
        /// <param name="p_itemID"></param>
        public string getCompareFieldName(int p_groupID, int p_itemID)
        {
            // Looks up the display name by the key (group as short, item). Without an entry, item
            // 0 yields the group number as text and any other item yields the item number. For
            // example, group 3 with item 0 gives "3", and group 3 with item 7 gives "7".
            string ret;
            // 辞書に見つからない場合はアイテムIDを名称にして戻す
            if (!COMPARE_RESULT_FIELDNAME.TryGetValue(Tuple.Create((short)p_groupID, p_itemID), out ret))
            {
                if (p_itemID == 0)
                {
                    ret = p_groupID.ToString();
                }
                else
                {
                    ret = p_itemID.ToString();
                }
            }

            return ret;
        }


        #region ユニットダウンロード用の関数

        #region MODULE_PRM.tfl

        /// <summary>
        /// Builds the axis group part of MODULE_PRM.tfl as ushort words. For each of the 32
        /// interpolation groups, and then for the independent axis settings, it takes the four
        /// real-axis fields and the two virtual-axis fields in a fixed order. Each field is
        /// converted little-endian to bytes and then to words.
        /// </summary>
        public int makeUnitDownloadData_MemoryMapCommon_AxisGroupArea(out ushort[] p_numDataArray)
        {
            int ret = -9;

            p_numDataArray = null;

            try
            {
                byte[] tmpData;
                List<ushort> aWordList = new List<ushort>();

                ushort[] tmpArray1;

                //軸グループ設定
                for (int i = 0; i < 32; i++)
                {
                    // The index runs from 0 to 31, so structInterpolationGroupSettingsArray must
                    // hold at least 32 entries; otherwise the exception yields -9.
                    TFLMemoryMapCommonArea_AxisGroupSettings target = this.m_structMemoryMapCommonArea.structInterpolationGroupSettingsArray[i];
                    tmpData = NumGetByte(target.numAxis16to01, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);

                    tmpData = NumGetByte(target.numAxis32to17, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);

                    tmpData = NumGetByte(target.numAxis48to33, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);

                    tmpData = NumGetByte(target.numAxis64to49, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);

                    tmpData = NumGetByte(target.numVirtualAxis16to01, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);

                    tmpData = NumGetByte(target.numVirtualAxis32to17, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);
                }

                //独立軸
                {
                    // The independent axis settings follow all 32 groups and use the same
                    // six-field layout.
                    TFLMemoryMapCommonArea_AxisGroupSettings target = this.m_structMemoryMapCommonArea.structIndependentAxisSettings;
                    tmpData = NumGetByte(target.numAxis16to01, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);

                    tmpData = NumGetByte(target.numAxis32to17, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);

                    tmpData = NumGetByte(target.numAxis48to33, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);

                    tmpData = NumGetByte(target.numAxis64to49, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);


                    tmpData = NumGetByte(target.numVirtualAxis16to01, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);

                    tmpData = NumGetByte(target.numVirtualAxis32to17, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);
                }

                // The output is set only here. Any exception before this leaves it null and
                // returns -9.
                p_numDataArray = aWordList.ToArray();

                ret = 0;
            }
            catch (Exception ex)
            {
                ret = -9;
                CommonFunc.ProcException(ex, false);
            }

            return ret;
        }

        /// <summary>
        /// Builds the torque limit part: the four enable-flag fields for axis ranges 01 to 64,
        /// followed by the 64 per-axis torque limit values. Each is converted little-endian into
        /// words.
        /// </summary>
        public int makeUnitDownloadData_MemoryMapCommon_TorqueLimitArea(out ushort[] p_numDataArray)
        {
            int ret = -9;

            p_numDataArray = null;

            try
            {
                byte[] tmpData;
                List<ushort> aWordList = new List<ushort>();

                ushort[] tmpArray1;


                {
                    TFLMemoryMapCommonArea left = this.m_structMemoryMapCommonArea;
                    tmpData = NumGetByte(left.numTorqueLimitEnabledFlagAxis16to01, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);

                    tmpData = NumGetByte(left.numTorqueLimitEnabledFlagAxis32to17, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);

                    tmpData = NumGetByte(left.numTorqueLimitEnabledFlagAxis48to33, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);

                    tmpData = NumGetByte(left.numTorqueLimitEnabledFlagAxis64to49, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);

                    // numTorqueLimitValueArray must hold at least 64 entries.
                    for (int i = 0; i < 64; i++)
                    {
                        tmpData = NumGetByte(left.numTorqueLimitValueArray[i], Endian.Little);
                        tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                        aWordList.AddRange(tmpArray1);
                    }
                }


                p_numDataArray = aWordList.ToArray();

                ret = 0;
            }
            catch (Exception ex)
            {
                ret = -9;
                CommonFunc.ProcException(ex, false);
            }

            return ret;
        }
        /// <summary>
        /// Same layout as the torque limit area, except that 24 zero bytes are inserted between the
        /// four flag fields and the 64 speed limit values.
        /// </summary>
        public int makeUnitDownloadData_MemoryMapCommon_SpeedLimitArea(out ushort[] p_numDataArray)
        {
            int ret = -9;

            p_numDataArray = null;

            try
            {
                byte[] tmpData;
                List<ushort> aWordList = new List<ushort>();


                ushort[] tmpArray1;


                {
                    TFLMemoryMapCommonArea left = this.m_structMemoryMapCommonArea;
                    tmpData = NumGetByte(left.numSpeedLimitEnabledFlagAxis16to01, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);

                    tmpData = NumGetByte(left.numSpeedLimitEnabledFlagAxis32to17, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);

                    tmpData = NumGetByte(left.numSpeedLimitEnabledFlagAxis48to33, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);

                    tmpData = NumGetByte(left.numSpeedLimitEnabledFlagAxis64to49, Endian.Little);
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);

                    // Zero filler. Removing it would move every following speed limit value 24
                    // bytes earlier in the output.
                    tmpData = new byte[24];
                    tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                    aWordList.AddRange(tmpArray1);
                    for (int i = 0; i < 64; i++)
                    {
                        tmpData = NumGetByte(left.numSpeedLimitValueArray[i], Endian.Little);
                        tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                        aWordList.AddRange(tmpArray1);
                    }
                }


                p_numDataArray = aWordList.ToArray();

                ret = 0;
            }
            catch (Exception ex)
            {
                ret = -9;
                CommonFunc.ProcException(ex, false);
            }

            return ret;
        }
        /// <summary>
        /// Packs the 96 positioning table repeat counts in index order, each little-endian into
        /// words; the array must hold at least 96 entries.
        /// </summary>
        public int makeUnitDownloadData_MemoryMapCommon_PositioningTableRepeatCountArea(out ushort[] p_numDataArray)
        {
            int ret = -9;

            p_numDataArray = null;

            try
            {
                List<ushort> aWordList = new List<ushort>();
                for (int i = 0; i < 96; i++)
                {
                    ushort[] tmpArray1;
                    tmpArray1 = convByteArrayToUshortWordArray(NumGetByte(this.m_structMemoryMapCommonArea.numPositioningTableRepeatCountArray[i], Endian.Little), true);
                    aWordList.AddRange(tmpArray1);
                }

                p_numDataArray = aWordList.ToArray();

                ret = 0;
            }
            catch (Exception ex)
            {
                ret = -9;
                CommonFunc.ProcException(ex, false);
            }

            return ret;
        }

        /// <summary>
        /// Builds the system settings part as a fixed sequence of stored values and zero-filled
        /// reserved blocks of 2, 4, 8 and 36 bytes. The reserved blocks hold their places, so each
        /// stored value lands at its position in the output.
        /// </summary>
        public int makeUnitDownloadData_MemoryMapCommon_SystemSettingsArea(out ushort[] p_numDataArray)
        {
            int ret = -9;

            p_numDataArray = null;

            try
            {
                byte[] tmpData;
                List<ushort> aWordList = new List<ushort>();


                ushort[] tmpArray1;
                TFLMemoryMapCommonArea target = this.m_structMemoryMapCommonArea;

                //システム動作設定データ
                tmpData = new byte[2]; //加工プログラムの書込みを許可するＭＣＵモジュール搭載スロット番号 予約
                tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                aWordList.AddRange(tmpArray1);

                tmpData = NumGetByte(target.numSystemOperationSettingsAmpControlMode, Endian.Little);
                tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                aWordList.AddRange(tmpArray1);

                tmpData = new byte[4];//MCU間通信1 ～ 4不正検出時の
                tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                aWordList.AddRange(tmpArray1);

                tmpData = NumGetByte(target.numSystemOperationSettingsEtherCatCommunicationCycle, Endian.Little);
                tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                aWordList.AddRange(tmpArray1);

                // The communication-cycle-over setting is forced to 0 before packing, so the
                // output always carries 0 for it, whatever value was loaded.
                target.numSystemOperationSettingsEtherCatOperationOfCommunicationCycleOver = 0;//0:無効(要求)
                tmpData = NumGetByte(target.numSystemOperationSettingsEtherCatOperationOfCommunicationCycleOver, Endian.Little);
                tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                aWordList.AddRange(tmpArray1);

                tmpData = NumGetByte(target.numSystemOperationSettingsAllParticipationWaitingTime, Endian.Little);
                tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                aWordList.AddRange(tmpArray1);

                tmpData = NumGetByte(target.numSystemOperationSettingsPdoErrorDecisionCountThreshold, Endian.Little);
                tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                aWordList.AddRange(tmpArray1);

                // FIRM Ver.1の場合はシステム動作設定データのビット14と15を落として出力する
                ushort vertmp = App.FIRM_VERSION_CMI;
                // When App.FIRM_VERSION_CMI is 0x0100, bits 14 and 15 of the MC system operation
                // settings are cleared in the value written out. For example, 0xC005 becomes
                // 0x0005. Other versions pass the value unchanged.
                if (vertmp == 0x0100)
                {
                    // The masking works on a computed value and assigns nothing back to the field.
                    // unchecked and the casts bring the result back into ushort.
                    tmpData = NumGetByte((ushort)(unchecked((ushort)((ushort)(target.numSystemOperationSettingsMcSystemOperationSettings & ~(1 << 14))) & ~(1 << 15))), Endian.Little);
                }
                else
                {
                    tmpData = NumGetByte(target.numSystemOperationSettingsMcSystemOperationSettings, Endian.Little);
                }
                tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                aWordList.AddRange(tmpArray1);

                tmpData = new byte[8];//設定目標値時間積算周期
                tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                aWordList.AddRange(tmpArray1);

                tmpData = NumGetByte(target.numSystemOperationSettingsOperationOfDecelerationStopOp, Endian.Little);
                tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                aWordList.AddRange(tmpArray1);

                tmpData = new byte[36];//システム動作設定データ予約
                tmpArray1 = convByteArrayToUshortWordArray(tmpData, true);
                aWordList.AddRange(tmpArray1);

                // The output array exists only after every value and reserved block has been
                // appended.
                p_numDataArray = aWordList.ToArray();

                ret = 0;
            }
            catch (Exception ex)
            {
                ret = -9;
                CommonFunc.ProcException(ex, false);
            }

            return ret;
        }

        #endregion


        #endregion

    }
}
