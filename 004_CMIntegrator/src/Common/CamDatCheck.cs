/*
 * Validates the cam pattern settings held by App.Doc.CamPatternView and returns 0 when they are
 * valid or -1 when they are not, with a user message in ErrMessage. CheckCamData first checks the
 * pattern resolution and checks the number of cams against a limit looked up from resolution and
 * axis count. It then checks every cam's section data, reinitializing each invalid cam and listing
 * its number. Only when all of them pass does CheckCamAdjustData range-check the adjustment
 * values, clearing the adjustments of any cam that fails. SetErrMessage keeps the first message it
 * is given, and cam lines are appended directly after it.
 */
using CMIntegrator.Common;
using CMIntegrator.Properties;
using CMIntegrator.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CMIntegrator.Common
{
    /// <summary>
    /// An instance holds the error text from its checks, so ErrMessage should be read from the same
    /// instance that ran CheckCamData.
    /// </summary>
    public class CamDatCheck
    {
        /// <summary>
        /// Holds one MSG3-formatted line per failing cam, appended after the header message.
        /// </summary>
        private string m_ErrCamNo              = string.Empty;
        /// <summary>
        /// Holds the first message set through SetErrMessage plus any appended cam lines.
        /// </summary>
        private string m_ErrMessage            = string.Empty;

        // 凸線図データチェック文言定義
        public struct TCAMDATA_MESSAGE
        {
                                                                // 凸線図　文言定義
                                                                // IDS_CAM_CHECK_MSG1:	データ変換可能な最大凸線図データ数表の参照に失敗した場合に表示するメッセージ
            public static readonly string IDS_CAM_CHECK_MSG1 = Resources.DM5001_04_00010;
                                                                // IDS_CAM_CHECK_MSG2:	設定データ不正の場合に表示するメッセージ
            public static readonly string IDS_CAM_CHECK_MSG2 = Resources.DM5001_04_00050 + "\n";
                                                                // IDS_CAM_CHECK_MSG3:	凸線図の設定データに不正が見つかった場合に表示するメッセージ
            public static readonly string IDS_CAM_CHECK_MSG3 = "\n" + Resources.DM5001_00_00010;
                                                                // IDS_CAM_CHECK_MSG4:	ファイル作成に失敗した場合に表示するメッセージ
            public static readonly string IDS_CAM_CHECK_MSG4 = Resources.DM5001_04_00030;
                                                                // IDS_CAM_CHECK_MSG5:	修正パターンデータ値に指定したパターンデータ値が不正の場合に表示するメッセージ
            public static readonly string IDS_CAM_CHECK_MSG5 = Resources.DM5001_04_00060 + "\n";
                                                                // IDS_CAM_CHECK_MSG6:	指定した凸線図データ数が、凸線図データ数を超えた場合に表示するメッセージ
            public static readonly string IDS_CAM_CHECK_MSG6 = Resources.DM5001_04_01690;
        }

        /// <summary>
        /// Can be empty after a -1 return caused by an exception, which is reported through
        /// CommonFunc.ProcException instead.
        /// </summary>
        public string ErrMessage
        {
            get { return m_ErrMessage; }
        }

        /// <summary>
        /// 凸形状設定データをチェックする
        /// </summary>
        /// <returns>0:正常   -1:異常</returns>
        public int CheckCamData(bool p_isEnableFirmDiffCheck)
        {
            int ret = 0;
            
            
            try
            {
                // Read once, this value sets the upper bounds for phase shift and start phase
                // below.
                UInt16 resolution = App.Doc.CamPatternView.CamPatternSettingVML.Resolution;

                // Only the powers of two from 1024 to 32768 are accepted; any other value resets
                // the cam pattern view and reports MSG1.
                switch (resolution)
                {
                    case 1024:
                    case 2048:
                    case 4096:
                    case 8192:
                    case 16384:
                    case 32768:
                        break;
                    default:
                        // 凸線図：パターン分解能
                        ret = -1;
                        App.Doc.CamPatternView.Initialize();
                        SetErrMessage(TCAMDATA_MESSAGE.IDS_CAM_CHECK_MSG1);
                        return ret;
                }

                // 1Axisパラメータリストの凸線図：凸線図番号(ﾊﾟﾀｰﾝ) 設定数を取得
                int camNumberSettingCount = App.Doc.CamPatternView.CamPatternSettingVML.CamPatternList.Count();
                // With no cams configured there is nothing to check, so both the section and
                // adjustment checks are skipped.
                if (0 == camNumberSettingCount)
                {
                    ret = 0;
                    return ret;
                }

                // 最大凸線図データ数を取得
                int camDataMaxCount = 0;
                // The key pairs the resolution with App.MAX_AXIS cast to short; a missing entry is
                // handled like an unsupported resolution.
                if (!CommonConst.MAX_CAMS_DICTIONARY.TryGetValue(Tuple.Create(resolution, (short)App.MAX_AXIS), out camDataMaxCount))
                {
                    ret = -1;
                    App.Doc.CamPatternView.Initialize();
                    SetErrMessage(TCAMDATA_MESSAGE.IDS_CAM_CHECK_MSG1);
                    return ret;
                }

                // 凸線図データ変換可能最大数 < 凸線図：凸線図設定数(ｿﾌﾄ) の場合はエラー
                if (camDataMaxCount < camNumberSettingCount) 
                {
                    ret = -1;
                    // MSG6 takes the configured count as {0} and the limit as {1}, e.g. 40 cams
                    // against a limit of 32; no cam is reset here.
                    SetErrMessage(string.Format(TCAMDATA_MESSAGE.IDS_CAM_CHECK_MSG6, camNumberSettingCount, camDataMaxCount));
                    return ret;
                }

                // Collects list indexes, not cam numbers, for InitializeCam.
                List<int> resetCam = new List<int>();

                // The loop does not stop at the first bad cam, so every failing cam is collected;
                // the else-if chain and breaks add each cam at most once.
                for (int i = 0; i < camNumberSettingCount; i++)
                {
                    CamPatternViewModel p_CPVM = App.Doc.CamPatternView.CamPatternSettingVML.CamPatternList[i];
                    CCam p_CCam = p_CPVM.Cam;
                    int p_CamNo = p_CPVM.CamNumber;

                    // A cam is valid only with 1 to 20 sections; the per-section checks run only
                    // after this and the phase shift pass.
                    int p_nSectionNum = p_CCam.GetSectionNum();
                    #region 凸形状設定データをチェックする
                                                            // パラメータ範囲内最大値チェックを行う
                    if (1 > p_nSectionNum || 20 < p_nSectionNum ) 
                    {
                        ret = -1;
                        resetCam.Add(i);
                        m_ErrCamNo += string.Format(TCAMDATA_MESSAGE.IDS_CAM_CHECK_MSG3, p_CamNo);
                    }
                    else if (resolution - 1 < p_CCam.PhaseShift)
                    {
                        // Phase shift must not exceed resolution - 1, e.g. 0 to 4095 at resolution
                        // 4096.
                        ret = -1;
                        resetCam.Add(i);
                        m_ErrCamNo += string.Format(TCAMDATA_MESSAGE.IDS_CAM_CHECK_MSG3, p_CamNo);
                    }
                    else
                    {
                        int j = 0;
                        for (j = 0; j < p_nSectionNum; j++)
                        {
                            // Each section's start phase must be below the resolution.
                            UInt16 startPhase = p_CCam.SectionDataInnerArray[j].startPhase;
                            if (0 > startPhase || resolution <= startPhase)
                            {
                                ret = -1;
                                resetCam.Add(i);
                                m_ErrCamNo += string.Format(TCAMDATA_MESSAGE.IDS_CAM_CHECK_MSG3, p_CamNo);
                                break;
                            }
                            // Displacement must lie within plus or minus 1,000,000,000 inclusive.
                            int displacement = p_CCam.SectionDataInnerArray[j].displacement;
                            if (-1000000000 > displacement || 1000000000 < displacement)
                            {
                                ret = -1;
                                resetCam.Add(i);
                                m_ErrCamNo += string.Format(TCAMDATA_MESSAGE.IDS_CAM_CHECK_MSG3, p_CamNo);
                                break;
                            }
                            UInt16 lineKind = p_CCam.SectionDataInnerArray[j].lineKind;
                            // The curve kind must be a defined member of CCam.ENUM_CURVE_KIND.
                            if (!Enum.IsDefined(typeof(CCam.ENUM_CURVE_KIND), lineKind))
                            {
                                ret = -1;
                                resetCam.Add(i);
                                m_ErrCamNo += string.Format(TCAMDATA_MESSAGE.IDS_CAM_CHECK_MSG3, p_CamNo);
                                break;
                            }
                        }

                    }   
                    #endregion
                }
                
                if (ret != 0)
                {
                    // The header is set before the cam lines are appended, so the message reads
                    // header first, then one line per failing cam.
                    SetErrMessage(TCAMDATA_MESSAGE.IDS_CAM_CHECK_MSG2);
                        // 全てのエラーとなった凸線図No.の後に不正な設定データのメッセージを追加する
                    m_ErrMessage += m_ErrCamNo;

                    // エラーとなった凸線図を初期化する
                    App.Doc.CamPatternView.CamPatternSettingVML.InitializeCam(resetCam);
                
                    // Returning here skips the adjustment check, so only cams whose section data
                    // passed are checked for adjustments.
                    return ret;
                }


                // A failing adjustment check has already set its own message, so only the return
                // code changes here.
                if (!CheckCamAdjustData())
                {
                    ret = -1;
                    return ret;
                }

                return ret; 
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Returns false when any cam has an out-of-range adjustment or a negative settable count;
        /// exceptions are reported and leave the result as it was.
        /// </summary>
        private bool CheckCamAdjustData()
        {
            bool isOk = true;
            string notGoodCamNo = string.Empty;
            try
            {
                List<CamPatternViewModel> errFlagCamList = new List<CamPatternViewModel>();

                foreach(var item in App.Doc.CamPatternView.CamPatternSettingVML.CamPatternList)
                {
                    // A count of zero means the cam has no adjustments to check; a negative count
                    // marks the cam as bad outright.
                    int p_SettableCount = item.Cam.GetAdjusttSettableCount();
                    if(0 == p_SettableCount) { continue; }
                    if(0 > p_SettableCount)
                    {
                        errFlagCamList.Add(item);
                        notGoodCamNo += string.Format(TCAMDATA_MESSAGE.IDS_CAM_CHECK_MSG3, item.CamNumber);
                    }
                    else
                    {
                        int p_res = item.Cam.GetResolution();
                        List<double> p_calc = item.Cam.GetCalcArray();
                        List<double> p_adj = item.Cam.GetAdjustArray();

                        // Only points whose adjusted value differs from the calculated value are
                        // range-checked, e.g. calc 50.0 and adj 120.0 fails because 120 is above
                        // 100.
                        for(int i = 0; i < p_res; i++)
                        {
                            if(p_calc[i] != p_adj[i])
                            {
                                if(-100 > p_adj[i] || 100 < p_adj[i])
                                {
                                    errFlagCamList.Add(item);
                                    notGoodCamNo += string.Format(TCAMDATA_MESSAGE.IDS_CAM_CHECK_MSG3, item.CamNumber);
                                    break;
                                }
                            }
                        }
                    }

                }

                // Failure is detected from the collected text, which is non-empty exactly when
                // some cam was flagged.
                if(!string.IsNullOrEmpty(notGoodCamNo))
                {
                    foreach(var item in errFlagCamList)
                    {
                        // Clears the adjustments, recomputes the curve and redraws the graph for
                        // each flagged cam.
                        item.Cam.ClearAdjustFlgArray();
                        item.Cam.UpdateCamCurve();
                        item.GraphViewModel.UpdateDrawGraphData();
                    }
                    // Phases and settable counts are refreshed once for the whole list after all
                    // flagged cams are reset.
                    App.Doc.CamPatternView.CamPatternSettingVML.UpdatePhases();
                    App.Doc.CamPatternView.CamPatternSettingVML.UpdateSettableAdjustCount();
                    // The header is the same resource text as MSG5, followed by the flagged cam
                    // lines.
                    string message = Resources.DM5001_04_00060 + "\n" + notGoodCamNo;
                    SetErrMessage(message);
                    isOk = false;
                }
            }
            catch(Exception e)
            {
                CommonFunc.ProcException(e, true);
            }
            return isOk;
        }

        private void SetErrMessage(string p_message)
        {
            // An existing message is never overwritten, so the first error reported stays at the
            // front.
            if (string.IsNullOrEmpty(m_ErrMessage)) { m_ErrMessage = p_message; }
        }

    }
}
