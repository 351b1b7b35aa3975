/*
 * Turns the in-memory MC data for synchronization control, amplifier parameter control, security
 * entries and cam patterns into flat little-endian byte arrays, and then joins a header and ten
 * caller-supplied blocks into one project image. Each builder writes fields in a fixed order into
 * a private MemoryStream through NumGetByte or StringGetByte. On success it returns true and the
 * bytes; on any exception it returns false and null after passing the exception to
 * CommonFunc.ProcException. ApendData appends the blocks in a set sequence and records where each
 * one starts. It then seeks back into the header bytes to patch the total size and each block's
 * position and size. It also copies those values into m_structMCHeader, so that struct changes as
 * a side effect of the call.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Windows;
using System.Xml.Serialization;
using CMIntegrator.ViewModels;


namespace CMIntegrator.Common
{
    public partial class ProjectFileDataClass : IDisposable
    {
        #region Byte配列を作成するメソッド

        /// <summary>
        /// MC データ:同期制御設定のバイト配列を作成します
        /// </summary>
        /// <param name="p_retArray">現在のオフセットから取得された配列をセットします。
        /// 使用できる型は MC データ:同期制御設定情報構造体の配列数です。</param>
        private bool createByteArray_SynchronizationControlSettings(out byte[] p_retArray)
        {
            //戻り値
            bool ret = false;

            // The stream is only a growable scratch buffer. ToArray is called inside the using
            // block, before disposal, so the bytes are still readable when they are copied out.
            using (var memStream = new System.IO.MemoryStream())
            {
                // Every write sits inside this try. An exception ends the method with ret still
                // false, for example when either axis array is null or has fewer than 64 real or
                // 32 virtual entries. Any bytes already written are then thrown away with the
                // stream.
                try
                {

                    //MC データ:同期制御設定 を書き込む

                    //情報データ識別子
                    byte[] byteData;

                    // The byte layout is defined only by the order of these writes, with no
                    // separators or padding between fields. The width of each field is whatever
                    // NumGetByte yields for that member's type. Inserting, removing or reordering
                    // a write shifts every later field in the output.
                    byteData = NumGetByte(this.m_structSynchronizationControlSettings.numManagementInformationDataIdentification, Endian.Little);
                    memStream.Write(byteData, 0, byteData.Length);

                    //情報バージョン
                    byteData = NumGetByte(this.m_structSynchronizationControlSettings.numManagementInformationVersion, Endian.Little);
                    // The version comes right after the identifier. Together they form the block
                    // header, which is written once, before any axis record.
                    memStream.Write(byteData, 0, byteData.Length);

                    //同期制御設定 情報(実軸64軸分)
                    for (int iAxisNum = 0; iAxisNum < 64; iAxisNum++)
                    {

                        //共通同期対象軸選択

                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numCommonSynchronizationMasterAxis, Endian.Little);
                        // Real-axis records start here: 64 records, each made of the same 31
                        // fields in the order below, taken from
                        // structSynchronizationSettingDataArray[iAxisNum]. The record size is the
                        // sum of the field widths. For example, if all 31 fields were 4 bytes,
                        // each record would be 124 bytes and the real-axis section 7936 bytes.
                        memStream.Write(byteData, 0, byteData.Length);

                        //共通減速停止方法設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numDecelerationStopMethod, Endian.Little);
                        // The stop method and stop time are written as two separate values. No
                        // relation between them is checked here.
                        memStream.Write(byteData, 0, byteData.Length);

                        //共通減速時間設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numDecelerationStopTime, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //共通誤差検出量設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numDifferenceValue, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //共通グループ動作方法設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numGroupOperatingMethod, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //共通同期用出力機能選択設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numCommonSynchronizationOutputFunctionSelection, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子ギア用ギア比分子
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numElectronicGearMoleculesOfGearRatio, Endian.Little);
                        // Numerator and denominator are written as two separate fields. No ratio
                        // is computed and no value is checked, so a zero denominator passes
                        // through unchanged.
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子ギア用ギア比分母
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numElectronicGearDenominatorOfGearRatio, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子ギア用ギア比変更時間
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numElectronicGearChangeTimeOfGearRatio, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用接続要求発生条件設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numClutchOnTriggerType, Endian.Little);
                        // The clutch fields come in an engage group and a disengage group. The on
                        // and off groups share the same shape: trigger type and edge, then method,
                        // value, slip method, slip time and slip curve.
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用接続要求発生カム基準エッジ設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numClutchOnEdgeSelection, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用切り離し要求発生条件設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numClutchOffTriggerType, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用切り離し要求発生カム基準エッジ設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numClutchOffEdgeSelection, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用切り離し位相角比設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numClutchOffPhaseRatio, Endian.Little);
                        // The phase ratio belongs to the disengage-request group. It sits between
                        // the off edge selection and the engage method, and moving it would break
                        // that grouping in the byte stream.
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ締結方法設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numClutchOnMethod, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ締結値
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numClutchOnValue, Endian.Little);
                        // Values are copied as stored. Nothing in this method checks ranges, so
                        // out-of-range settings are serialized exactly as they are.
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ締結スリップ方法設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numClutchOnSlipMethod, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ締結スリップ時間
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numClutchOnSlipTime, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ締結スリップカーブ選択
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numClutchOnSlipCurveSelection, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ開放方法設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numClutchOffMethod, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ開放値
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numClutchOffValue, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ開放スリップ方法設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numClutchOffSlipMethod, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ開放スリップ時間
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numClutchOffSlipTime, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ開放スリップカーブ選択
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numClutchOffSlipCurveSelection, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ締結機構同期周期設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numClutchSynchronizationMasterCycle, Endian.Little);
                        // The cycle setting closes the clutch part of the record. The electronic
                        // cam fields follow.
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子カム制御用制御対象軸周期設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numElectronicCamControlSynchronizationMasterAxisPeriod, Endian.Little);
                        // The cam fields store a pattern number, not pattern data. The pattern
                        // data itself is serialized separately by createByteArray_CamPattern.
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子カム制御用電子カム制御使用カムパターン設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numElectronicCamUseCamPatternNo, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子カム制御用電子カム制御ストローク設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numElectronicCamStroke, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子カム制御用電子カム進角補正 基準移動量
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numElectronicCamAdvanceAngleCorrectionReferenceAmount, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子カム制御用電子カム進角補正 基準速度
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numElectronicCamAdvanceAngleCorrectionReferenceSpeed, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子カム制御用電子カム進角補正 変更時間
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[iAxisNum].numElectronicCamAdvanceAngleCorrectionChangeTime, Endian.Little);
                        // This is the last field of a real-axis record. After the 64th record the
                        // virtual-axis records follow straight on, with no marker in between.
                        memStream.Write(byteData, 0, byteData.Length);
                    }

                    //同期制御設定情報(仮想軸32軸分)
                    for (int iAxisNum = 0; iAxisNum < 32; iAxisNum++)
                    {

                        //共通同期対象軸選択
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numCommonSynchronizationMasterAxis, Endian.Little);
                        // Virtual-axis records reuse the same 31-field order but read from
                        // structSynchronizationSettingDataVirtualAxisArray. The index restarts at
                        // 0. With header size H and record size R, virtual record k starts at H +
                        // 64R + kR.
                        memStream.Write(byteData, 0, byteData.Length);

                        //共通減速停止方法設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numDecelerationStopMethod, Endian.Little);
                        // Each field here mirrors the matching real-axis write. A change to the
                        // field order must be made in both loops, or the real and virtual records
                        // stop having the same layout.
                        memStream.Write(byteData, 0, byteData.Length);

                        //共通減速時間設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numDecelerationStopTime, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //共通誤差検出量設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numDifferenceValue, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //共通グループ動作方法設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numGroupOperatingMethod, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //共通同期用出力機能選択設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numCommonSynchronizationOutputFunctionSelection, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子ギア用ギア比分子
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numElectronicGearMoleculesOfGearRatio, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子ギア用ギア比分母
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numElectronicGearDenominatorOfGearRatio, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子ギア用ギア比変更時間
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numElectronicGearChangeTimeOfGearRatio, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用接続要求発生条件設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numClutchOnTriggerType, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用接続要求発生カム基準エッジ設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numClutchOnEdgeSelection, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用切り離し要求発生条件設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numClutchOffTriggerType, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用切り離し要求発生カム基準エッジ設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numClutchOffEdgeSelection, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用切り離し位相角比設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numClutchOffPhaseRatio, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ締結方法設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numClutchOnMethod, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ締結値
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numClutchOnValue, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ締結スリップ方法設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numClutchOnSlipMethod, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ締結スリップ時間
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numClutchOnSlipTime, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ締結スリップカーブ選択
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numClutchOnSlipCurveSelection, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ開放方法設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numClutchOffMethod, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ開放値
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numClutchOffValue, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ開放スリップ方法設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numClutchOffSlipMethod, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ開放スリップ時間
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numClutchOffSlipTime, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ開放スリップカーブ選択
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numClutchOffSlipCurveSelection, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //クラッチ制御用クラッチ締結機構同期周期設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numClutchSynchronizationMasterCycle, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子カム制御用制御対象軸周期設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numElectronicCamControlSynchronizationMasterAxisPeriod, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子カム制御用電子カム制御使用カムパターン設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numElectronicCamUseCamPatternNo, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子カム制御用電子カム制御ストローク設定
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numElectronicCamStroke, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子カム制御用電子カム進角補正 基準移動量
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numElectronicCamAdvanceAngleCorrectionReferenceAmount, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子カム制御用電子カム進角補正 基準速度
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numElectronicCamAdvanceAngleCorrectionReferenceSpeed, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //電子カム制御用電子カム進角補正 変更時間
                        byteData = NumGetByte(this.m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[iAxisNum].numElectronicCamAdvanceAngleCorrectionChangeTime, Endian.Little);
                        // After the 32nd virtual record the stream holds the header, then 64 real
                        // and 32 virtual records. Nothing follows them.
                        memStream.Write(byteData, 0, byteData.Length);
                    }

                    //戻り値を正常応答にする
                    ret = true;
                }
                catch (Exception e)
                {
                    //意図しない場所で例外が発生した場合の処理
                    CommonFunc.ProcException(e, true);
                }

                //戻り値に結果を格納する
                if (ret == true)
                {
                    // This runs only when every write succeeded. It copies exactly the written
                    // bytes, which is Length and not Capacity.
                    p_retArray = memStream.ToArray();
                }
                else
                {
                    // An out parameter must be set on every path. A failed build hands back null,
                    // never a partial array.
                    p_retArray = null;
                }

                // Callers must check the result before using p_retArray, because a false result
                // always comes with null.
                return ret;
            }
        }

        /// <summary>
        /// MC データ:アンプパラメータ制御のバイト配列を作成します
        /// </summary>
        /// <param name="p_retArray">現在のオフセットから取得された配列をセットします。
        /// 使用できる型は MC データ:アンプパラメータ制御構造体の配列数です。</param>
        private bool createByteArray_AmpParameterControl(out byte[] p_retArray)
        {
            //戻り値
            bool ret = false;

            // This uses the same buffer, try/catch and out-array pattern as the synchronization
            // builder, but for a single record with no loops.
            using (var memStream = new System.IO.MemoryStream())
            {
                try
                {

                    //MC データ:アンプパラメータ制御 を書き込む

                    //情報データ識別子
                    byte[] byteData;
                    // Eight fields are written in a fixed order: identifier, version, amp number,
                    // control flag, status, main index, sub-index, then the parameter value. Each
                    // is converted little-endian by NumGetByte.
                    byteData = NumGetByte(this.m_structAmpParameterControl.numManagementInformationDataIdentification, Endian.Little);
                    memStream.Write(byteData, 0, byteData.Length);

                    //情報バージョン
                    byteData = NumGetByte(this.m_structAmpParameterControl.numManagementInformationVersion, Endian.Little);
                    memStream.Write(byteData, 0, byteData.Length);

                    //アンプ番号
                    byteData = NumGetByte(this.m_structAmpParameterControl.numAmpNo, Endian.Little);
                    // The amp number is written as stored. No check against the axis count or any
                    // other range happens here.
                    memStream.Write(byteData, 0, byteData.Length);

                    //制御フラグ
                    byteData = NumGetByte(this.m_structAmpParameterControl.numControlFlag, Endian.Little);
                    memStream.Write(byteData, 0, byteData.Length);

                    //ステータス
                    byteData = NumGetByte(this.m_structAmpParameterControl.numStatus, Endian.Little);
                    memStream.Write(byteData, 0, byteData.Length);

                    //メインインデックス番号
                    byteData = NumGetByte(this.m_structAmpParameterControl.numMainIndexNo, Endian.Little);
                    // The main index and sub-index are two separate fields. Together they address
                    // one parameter, and they must stay in this order relative to each other.
                    memStream.Write(byteData, 0, byteData.Length);

                    //サブインデックス番号
                    byteData = NumGetByte(this.m_structAmpParameterControl.numSubindexNo, Endian.Little);
                    memStream.Write(byteData, 0, byteData.Length);

                    //パラメータ設定値
                    byteData = NumGetByte(this.m_structAmpParameterControl.numParameterData, Endian.Little);
                    // The parameter value is the last field. The record ends here, with no
                    // trailing padding.
                    memStream.Write(byteData, 0, byteData.Length);

                    //戻り値を正常応答にする
                    ret = true;
                }
                catch (Exception e)
                {
                    //意図しない場所で例外が発生した場合の処理
                    CommonFunc.ProcException(e, true);
                }

                //戻り値に結果を格納する
                if (ret == true)
                {
                    // This is reached only after all eight writes succeed. The array length is the
                    // sum of the eight field widths.
                    p_retArray = memStream.ToArray();
                }
                else
                {
                    // On any exception the caller gets null rather than a truncated record.
                    p_retArray = null;
                }

                // A true result means p_retArray holds the complete record.
                return ret;
            }
        }

        /// <summary>
        /// MC データ:セキュリティ情報データのバイト配列を作成します
        /// </summary>
        /// <param name="p_retArray">現在のオフセットから取得された配列をセットします。
        /// 使用できる型は MC データ:セキュリティ情報データ構造体の配列数です。</param>
        private bool createByteArray_SecurityData(out byte[] p_retArray)
        {

            //戻り値
            bool ret = false;

            // Same pattern as the other builders, but the number of entries written depends on a
            // stored count rather than a fixed loop bound.
            using (var memStream = new System.IO.MemoryStream())
            {
                try
                {

                    //MC データ:セキュリティ情報データ を書き込む

                    //データ数(最大64)
                    byte[] byteData;
                    // The entry count is written first, ahead of the entries, so the bytes
                    // describe how many records follow. The loop below uses the same stored value
                    // and never caps it. A count larger than the list length makes the indexing
                    // throw, which is caught and turns into false with a null array.
                    byteData = NumGetByte(this.m_structSecurityData.numRegistryDataCnt, Endian.Little);
                    memStream.Write(byteData, 0, byteData.Length);

                    //登録番号(最大64)分
                    for (int i = 0; i < (long)(ulong)this.m_structSecurityData.numRegistryDataCnt; i++)
                    {

                        //登録番号
                        byteData = NumGetByte(this.m_structSecurityData.structSecurityDataList[i].numRegistrationNo, Endian.Little);
                        // One entry is written per counted index. Example: a count of 3 writes
                        // entries 0, 1 and 2. A count of 0 leaves only the count field in the
                        // output.
                        memStream.Write(byteData, 0, byteData.Length);

                        //パーミッション値
                        byteData = NumGetByte(this.m_structSecurityData.structSecurityDataList[i].numPermissionValue, Endian.Little);
                        memStream.Write(byteData, 0, byteData.Length);

                        //パーミッション条件
                        byteData = NumGetByte(this.m_structSecurityData.structSecurityDataList[i].numPermissionCondition, Endian.Little);
                        // Permission value and condition are two separate fields, written as
                        // stored.
                        memStream.Write(byteData, 0, byteData.Length);

                        //パスワード文字数
                        byteData = NumGetByte(this.m_structSecurityData.structSecurityDataList[i].numPasswordByteCnt, Endian.Little);
                        // The password length field is the stored value. This method does not work
                        // it out from strPassword, so the stored length and the string bytes
                        // written next are not tied together here.
                        memStream.Write(byteData, 0, byteData.Length);

                        //パスワード
                        byteData = StringGetByte(this.m_structSecurityData.structSecurityDataList[i].strPassword, 0, 0);
                        // The password bytes come from StringGetByte with the arguments shown.
                        // However many bytes it returns are written directly after the length
                        // field, with no padding here, so the entry size can vary.
                        memStream.Write(byteData, 0, byteData.Length);

                        //コメント文字数
                        byteData = NumGetByte(this.m_structSecurityData.structSecurityDataList[i].numCommentByteCnt, Endian.Little);
                        // Like the password, the comment is stored as a length field followed by
                        // the string bytes.
                        memStream.Write(byteData, 0, byteData.Length);

                        //コメント
                        byteData = StringGetByte(this.m_structSecurityData.structSecurityDataList[i].strComment, 0, 0);
                        // This is the last field of an entry. The next entry's registration number
                        // follows straight after, so each entry's size depends on its two strings.
                        memStream.Write(byteData, 0, byteData.Length);
                    }

                    //戻り値を正常応答にする
                    ret = true;
                }
                catch (Exception e)
                {
                    //意図しない場所で例外が発生した場合の処理
                    CommonFunc.ProcException(e, true);
                }

                //戻り値に結果を格納する
                if (ret == true)
                {
                    // On success the array holds the count followed by exactly that many
                    // variable-length entries.
                    p_retArray = memStream.ToArray();
                }
                else
                {
                    // Any failure, including a list shorter than the count, yields null.
                    p_retArray = null;
                }

                // Callers must test the result before using p_retArray.
                return ret;
            }
        }

        /// <summary>
        /// MC データ:カムパターンのバイト配列を作成します
        /// </summary>
        /// <param name="p_retArray">現在のオフセットから取得された配列をセットします。
        /// 使用できる型は MC データ:カムパターン・カム調整データ構造体の配列数です。</param>
        private bool createByteArray_CamPattern(out byte[] p_retArray)
        {

            //戻り値
            bool ret = false;

            // Cam data goes in three layers: a fixed header and flag bytes, a fixed-size pattern
            // table, and then adjustment data made of a fixed table plus a variable-length list.
            using (var memStream = new System.IO.MemoryStream())
            {
                try
                {
                    //MC データ:カムパターン を書き込む

                    //情報データ識別子
                    byte[] byteData;
                    // Identifier, version and resolution are written first, each little-endian
                    // through NumGetByte.
                    byteData = NumGetByte(this.m_structCamPattern.numManagementInformationDataIdentification, Endian.Little);
                    memStream.Write(byteData, 0, byteData.Length);

                    //情報バージョン
                    byteData = NumGetByte(this.m_structCamPattern.numManagementInformationVersion, Endian.Little);
                    memStream.Write(byteData, 0, byteData.Length);

                    //カムレジュリーション
                    byteData = NumGetByte(this.m_structCamPattern.numResolution, Endian.Little);
                    // Right after the resolution, byteUseCamFlag is copied raw with no endian
                    // conversion. Its own length sets how many bytes it takes up, and a null array
                    // throws and makes the method return false.
                    memStream.Write(byteData, 0, byteData.Length);

                    //カム位相補正使用フラグ
                    memStream.Write(this.m_structCamPattern.byteUseCamFlag, 0, this.m_structCamPattern.byteUseCamFlag.Length);

                    //カムパターン管理情報(最大256個分)
                    for (int camCnt = 0; camCnt < 256; camCnt++)
                    {

                        //セクション数
                        byteData = NumGetByte(this.m_structCamPattern.structCamPatternManagementInformationArray[camCnt].numSectionCnt, Endian.Little);
                        // All 256 pattern slots are always written, used or not. Each slot holds a
                        // section count, a phase shift, then 20 section entries, so the table size
                        // does not depend on how many patterns are in use.
                        memStream.Write(byteData, 0, byteData.Length);

                        //カム制御をオフにするタイミングカム位相角設定
                        byteData = NumGetByte(this.m_structCamPattern.structCamPatternManagementInformationArray[camCnt].numPhaseShift, Endian.Little);
                        // The phase shift follows the section count in each pattern slot. Both are
                        // written even when the slot is unused.
                        memStream.Write(byteData, 0, byteData.Length);

                        //セクション情報(上限20個分)
                        for (int secInfoCnt = 0; secInfoCnt < 20; secInfoCnt++)
                        {
                            //開始カム位相角
                            byteData = NumGetByte(this.m_structCamPattern.structCamPatternManagementInformationArray[camCnt].structSectionDataArray[secInfoCnt].numStartPhase, Endian.Little);
                            // All 20 section entries are written even when numSectionCnt is
                            // smaller, so entries past the count still take space. Each entry has
                            // start phase, displacement, curve number and reserve. If each field
                            // were 4 bytes, one pattern slot would be 8 + 20×16 = 328 bytes.
                            memStream.Write(byteData, 0, byteData.Length);

                            //変位量
                            byteData = NumGetByte(this.m_structCamPattern.structCamPatternManagementInformationArray[camCnt].structSectionDataArray[secInfoCnt].numDisplacement, Endian.Little);
                            memStream.Write(byteData, 0, byteData.Length);

                            //カムカーブ番号
                            byteData = NumGetByte(this.m_structCamPattern.structCamPatternManagementInformationArray[camCnt].structSectionDataArray[secInfoCnt].numCamCurveNo, Endian.Little);
                            memStream.Write(byteData, 0, byteData.Length);

                            //予約エリア
                            byteData = NumGetByte(this.m_structCamPattern.structCamPatternManagementInformationArray[camCnt].structSectionDataArray[secInfoCnt].numReserve, Endian.Little);
                            // The reserve field is written as stored, keeping the entry at its
                            // full width.
                            memStream.Write(byteData, 0, byteData.Length);
                        }
                    }

                    //カム調整データ

                    //　カム調整データを書き込む

                    //カム調整データ総数の書き込み
                    byteData = NumGetByte(this.StructCamPattern.structCamAdjustSetingsData.numAdustDataTotalCnt, Endian.Little);
                    // The adjustment total is written from the stored field, read through
                    // StructCamPattern. The detail loop further down writes the list's actual
                    // entries, and this method does not compare the two.
                    memStream.Write(byteData, 0, byteData.Length);

                    //カム調整管理情報(最大256個分)

                    for (int iAdjustDataSection = 0; iAdjustDataSection < 256; iAdjustDataSection++)
                    {
                        // The adjustment section table is fixed at 256 × 20 = 5120 entries. Each
                        // entry is written as count, reserve, offset, whatever the pattern's real
                        // section count.
                        for (int iAdjustDataSetions = 0; iAdjustDataSetions < 20; iAdjustDataSetions++)
                        {
                            //カム調整データ設定のセクション情報を取得
                            TFLCamPattern_AdjustDataSettingsSectionInformation camAdjustDataSettingsSection =
                            this.StructCamPattern.structCamAdjustSetingsData.structAdjustDataMagagemtInfomationArray[iAdjustDataSection].structAdjustSectionInfoArray[iAdjustDataSetions];


                            //カム調整データ個数
                            byteData = NumGetByte(camAdjustDataSettingsSection.numAdustDataCnt, Endian.Little);
                            // Count, reserve and offset follow each other within a section entry.
                            // Every entry of the table is written in this order.
                            memStream.Write(byteData, 0, byteData.Length);

                            //予約エリア
                            byteData = NumGetByte(camAdjustDataSettingsSection.numReserve, Endian.Little);
                            memStream.Write(byteData, 0, byteData.Length);

                            //カム調整データ設定のオフセット
                            byteData = NumGetByte(camAdjustDataSettingsSection.numForAdjustDataOffset, Endian.Little);
                            // The offset is written exactly as stored. It is not computed from the
                            // stream position here, so it only matches the real layout if it was
                            // set correctly beforehand.
                            memStream.Write(byteData, 0, byteData.Length);

                        }
                    }

                    //カム調整データの配置開始位置（オフセット）に配置
                    for (int iDataCnt = 0; iDataCnt < this.StructCamPattern.structCamAdjustSetingsData.structAdjustDataDetailList.Count(); iDataCnt++)
                    {
                        //カム調整データ構造体をリストから取得
                        TFLCamPattern_AdjustDataDetail camAdjData =
                        this.StructCamPattern.structCamAdjustSetingsData.structAdjustDataDetailList[iDataCnt];

                        //カム調整データ構造体に格納されている情報を書き込み
                        //カム位相角
                        byteData = NumGetByte(camAdjData.numPhasePoint, Endian.Little);
                        // The detail records follow the fixed table directly. Their number comes
                        // from the list's Count(). An empty list writes nothing here, and the
                        // block then ends right after the table.
                        memStream.Write(byteData, 0, byteData.Length);

                        //予約エリア
                        byteData = NumGetByte(camAdjData.numReserve, Endian.Little);
                        // The reserve keeps each detail record at its full width and sits between
                        // the phase point and the adjust value.
                        memStream.Write(byteData, 0, byteData.Length);

                        //カム調整値
                        byteData = NumGetByte(camAdjData.numAdjustValue, Endian.Little);
                        // The adjust value is the last field of each detail record. Records are
                        // packed back to back with no count prefix in this part.
                        memStream.Write(byteData, 0, byteData.Length);

                    }

                    //戻り値を正常応答にする
                    ret = true;
                }
                catch (Exception e)
                {
                    //意図しない場所で例外が発生した場合の処理
                    CommonFunc.ProcException(e, true);
                }

                //戻り値に結果を格納する
                if (ret == true)
                {
                    // The final array holds header, flags, the pattern table, the adjustment table
                    // and the detail records, in that order.
                    p_retArray = memStream.ToArray();
                }
                else
                {
                    // Any exception, such as a null array or fewer than 256 or 20 entries, gives
                    // null.
                    p_retArray = null;
                }

                // A true result always comes with a complete, non-null array.
                return ret;
            }
        }

        /// <summary>
        /// バイナリの結合処理を行います
        /// </summary>
        /// <param name="p_byteArrayMCHeader">MCヘッダ情報のバイナリデータ</param>
        /// <param name="p_byteArrayMCSystemEncrypted">MCシステム設定のバイナリデータ（暗号化済み）</param>
        /// <param name="p_byteArrayAxisCommentEncrypted">軸コメントのバイナリデータ（暗号化済み）</param>
        /// <param name="p_byteArrayPositioningCommentEncrypted">位置決めコメントのバイナリデータ（暗号化済み）</param>
        /// <param name="p_byteArrayEtherCatDataEncrypted">EtherCAT接続機器関連情報データ格納部のバイナリデータ（暗号化済み）</param>
        /// <param name="p_byteArrayMemoryMapCommonEncrypted">メモリマップのバイナリデータ（暗号化済み）</param>
        /// <param name="p_byteArrayPositioningSettingsEncrypted">位置決め設定のバイナリデータ（暗号化済み）</param>
        /// <param name="p_byteArraySynchronizationControlSettingsEncrypted">同期制御設定のバイナリデータ（暗号化済み）</param>
        /// <param name="p_byteArrayAmpParameterControlEncrypted">アンプパラメータ制御のバイナリデータ（暗号化済み）</param>
        /// <param name="p_byteArraySecurityDataEncrypted">セキュリティ設定データのバイナリデータ（暗号化済み）</param>
        /// <param name="p_byteArrayCamPatternEncrypted">カムデータのパターンデータのバイナリデータ（暗号化済み）</param>
        /// <param name="p_numFileHeaderOffsetTotalSize">ファイルヘッダオフセットのサイズ</param>
        /// <param name="p_numFileHeaderOffsetSeekpointArray">ファイルヘッダオフセットのシークポイント</param>
        /// <param name="p_numFileHeaderOffsetSizeArray">ファイルヘッダオフセットのサイズ</param>
        /// <param name="p_numFileHeaderValueSizeArray">ファイルヘッダオフセットの値のサイズ</param>
        /// <param name="p_retMemoryStream">現在のオフセットからmemstreamに配列を設定します</param>
        private bool ApendData(byte[] p_byteArrayMCHeader, byte[] p_byteArrayMCSystemEncrypted, byte[] p_byteArrayAxisCommentEncrypted, byte[] p_byteArrayPositioningCommentEncrypted, byte[] p_byteArrayEtherCatDataEncrypted, byte[] p_byteArrayMemoryMapCommonEncrypted, byte[] p_byteArrayPositioningSettingsEncrypted, byte[] p_byteArraySynchronizationControlSettingsEncrypted, byte[] p_byteArrayAmpParameterControlEncrypted, byte[] p_byteArraySecurityDataEncrypted, byte[] p_byteArrayCamPatternEncrypted, ulong p_numFileHeaderOffsetTotalSize, ulong[] p_numFileHeaderOffsetSeekpointArray, ulong[] p_numFileHeaderOffsetSizeArray, ulong[] p_numFileHeaderValueSizeArray, out System.IO.MemoryStream p_retMemoryStream)
        {

            //戻り値
            bool ret = false;

            // The stream is created before the try, so the out parameter is always set. On failure
            // the caller still gets this stream, possibly partly filled, together with false.
            p_retMemoryStream = new System.IO.MemoryStream();
            // Any null block other than the EtherCAT one, and any offset array shorter than 10,
            // throws. The exception ends up in the catch with ret still false.
            try
            {
                // Slot i holds the start offset of the i-th block after the header, in the order
                // system settings, axis comment, positioning comment, EtherCAT, memory map,
                // positioning settings, synchronization, amp parameters, security, cam pattern.
                // For example, a 512-byte header and a 1000-byte system block give slot 0 = 512
                // and slot 1 = 1512.
                long[] retOffsetArray = new long[10];

                //MC プロジェクトヘッダを書き込む
                p_retMemoryStream.Capacity = p_byteArrayMCHeader.Length;
                // Capacity was first set to the header length, and before each later write it is
                // raised by that block's length. The buffer is sized exactly instead of growing by
                // doubling. Capacity can never drop below Length here, because it only ever grows
                // by what is about to be written.
                p_retMemoryStream.Write(p_byteArrayMCHeader, 0, p_byteArrayMCHeader.Length);
                // The stream length right after the header is where the system settings block will
                // start.
                retOffsetArray[0] = p_retMemoryStream.Length;

                //MC システム設定を書き込む
                p_retMemoryStream.Capacity = p_retMemoryStream.Capacity + p_byteArrayMCSystemEncrypted.Length;
                p_retMemoryStream.Write(p_byteArrayMCSystemEncrypted, 0, p_byteArrayMCSystemEncrypted.Length);

                // Each offset is read from Length after the previous write. The order of these
                // writes therefore decides every stored offset.
                retOffsetArray[1] = p_retMemoryStream.Length;

                //軸コメントを書き込む
                p_retMemoryStream.Capacity = p_retMemoryStream.Capacity + p_byteArrayAxisCommentEncrypted.Length;
                p_retMemoryStream.Write(p_byteArrayAxisCommentEncrypted, 0, p_byteArrayAxisCommentEncrypted.Length);

                // The positioning comment starts where the axis comment ends.
                retOffsetArray[2] = p_retMemoryStream.Length;

                //位置決めコメントを書き込む
                p_retMemoryStream.Capacity = p_retMemoryStream.Capacity + p_byteArrayPositioningCommentEncrypted.Length;
                p_retMemoryStream.Write(p_byteArrayPositioningCommentEncrypted, 0, p_byteArrayPositioningCommentEncrypted.Length);

                // This offset is taken before the EtherCAT check, so it is recorded whether or not
                // that block exists.
                retOffsetArray[3] = p_retMemoryStream.Length;

                //EtherCAT接続機器関連情報データ格納部を書き込む
                if (p_byteArrayEtherCatDataEncrypted != null)
                {
                    // The EtherCAT block is the only optional one. When it is null nothing is
                    // written, slot 4 equals slot 3, and the block takes up zero bytes.
                    p_retMemoryStream.Capacity = p_retMemoryStream.Capacity + p_byteArrayEtherCatDataEncrypted.Length;
                    p_retMemoryStream.Write(p_byteArrayEtherCatDataEncrypted, 0, p_byteArrayEtherCatDataEncrypted.Length);
                }
                // Recording the length here, outside the null check, keeps every slot filled in
                // order even when the EtherCAT block is missing.
                retOffsetArray[4] = p_retMemoryStream.Length;


                //メモリマップを書き込む
                p_retMemoryStream.Capacity = p_retMemoryStream.Capacity + p_byteArrayMemoryMapCommonEncrypted.Length;
                p_retMemoryStream.Write(p_byteArrayMemoryMapCommonEncrypted, 0, p_byteArrayMemoryMapCommonEncrypted.Length);

                // The positioning settings start right after the memory map.
                retOffsetArray[5] = p_retMemoryStream.Length;

                //位置決め設定を書き込む
                p_retMemoryStream.Capacity = p_retMemoryStream.Capacity + p_byteArrayPositioningSettingsEncrypted.Length;
                p_retMemoryStream.Write(p_byteArrayPositioningSettingsEncrypted, 0, p_byteArrayPositioningSettingsEncrypted.Length);

                // The synchronization block starts right after the positioning settings.
                retOffsetArray[6] = p_retMemoryStream.Length;

                //同期制御設定を書き込む
                p_retMemoryStream.Capacity = p_retMemoryStream.Capacity + p_byteArraySynchronizationControlSettingsEncrypted.Length;
                p_retMemoryStream.Write(p_byteArraySynchronizationControlSettingsEncrypted, 0, p_byteArraySynchronizationControlSettingsEncrypted.Length);

                // The amp parameter block starts right after the synchronization block.
                retOffsetArray[7] = p_retMemoryStream.Length;

                //アンプパラメータ制御を書き込む
                p_retMemoryStream.Capacity = p_retMemoryStream.Capacity + p_byteArrayAmpParameterControlEncrypted.Length;
                p_retMemoryStream.Write(p_byteArrayAmpParameterControlEncrypted, 0, p_byteArrayAmpParameterControlEncrypted.Length);

                // The security block starts right after the amp parameters.
                retOffsetArray[8] = p_retMemoryStream.Length;

                //セキュリティ設定データを書き込む
                p_retMemoryStream.Capacity = p_retMemoryStream.Capacity + p_byteArraySecurityDataEncrypted.Length;
                p_retMemoryStream.Write(p_byteArraySecurityDataEncrypted, 0, p_byteArraySecurityDataEncrypted.Length);

                // Slot 9 marks where the cam pattern starts. No offset is kept for the end of the
                // last block, because the total size below covers it.
                retOffsetArray[9] = p_retMemoryStream.Length;

                //カムパターンを書き込む
                p_retMemoryStream.Capacity = p_retMemoryStream.Capacity + p_byteArrayCamPatternEncrypted.Length;
                // Once this write finishes, the stream's length is the size of the whole image.
                // Position is at the end, which is saved below so it can be restored after
                // patching.
                p_retMemoryStream.Write(p_byteArrayCamPatternEncrypted, 0, p_byteArrayCamPatternEncrypted.Length);

                //-----ファイルヘッダの更新-----
                long seekpoint;
                {
                    //現在のシーク位置を保存しておく
                    seekpoint = p_retMemoryStream.Position;

                    //MCプロジェクトデータファイル全体のサイズ
                    this.m_structMCHeader.numDataSize = (ulong)p_retMemoryStream.Length;

                    //ファイルヘッダ内MCプロジェクトデータのファイル全体のサイズを書き込む
                    p_retMemoryStream.Seek((long)p_numFileHeaderOffsetTotalSize, SeekOrigin.Begin);

                    //トータルのファイルサイズをバイトに変換して書き込む
                    byte[] byteData = NumGetByte(this.m_structMCHeader.numDataSize, Endian.Little);
                    // The total size is written at the caller-given header offset and also stored
                    // in m_structMCHeader.numDataSize. The positions written to lie inside header
                    // bytes that are already present, so these writes overwrite them in place
                    // instead of making the stream longer.
                    p_retMemoryStream.Write(byteData, 0, byteData.Length);

                    //各ファイルデータのシーク位置を更新する
                    for (int i = 0; i < 10; i++)
                    {
                        //オフセット値を書き込む前に構造体を更新する
                        this.m_structMCHeader.structDataInfoArray[i].numDataSeekpoint = (ulong)retOffsetArray[i];

                        //オフセット値を書き込む
                        p_retMemoryStream.Seek((long)p_numFileHeaderOffsetSeekpointArray[i], SeekOrigin.Begin);
                        // For each of the 10 blocks, the struct is updated first and its value is
                        // then written at the caller-given seek position, so m_structMCHeader and
                        // the stream hold the same start offsets.
                        byteData = NumGetByte(this.m_structMCHeader.structDataInfoArray[i].numDataSeekpoint, Endian.Little);
                        p_retMemoryStream.Write(byteData, 0, byteData.Length);

                        //オフセット値のサイズを書き込む前に構造体を更新する
                        this.m_structMCHeader.structDataInfoArray[i].numDataSize = p_numFileHeaderValueSizeArray[i];

                        //オフセット値のサイズを書き込む
                        p_retMemoryStream.Seek((long)p_numFileHeaderOffsetSizeArray[i], SeekOrigin.Begin);
                        // The size written for each block comes from
                        // p_numFileHeaderValueSizeArray, not from the lengths of the arrays passed
                        // in. The caller must supply the sizes that match those arrays.
                        byteData = NumGetByte(this.m_structMCHeader.structDataInfoArray[i].numDataSize, Endian.Little);
                        p_retMemoryStream.Write(byteData, 0, byteData.Length);
                    }

                    //保存したシーク位置に戻す
                    p_retMemoryStream.Position = seekpoint;
                }

                // Position has been put back to the saved end, so later writes to the returned
                // stream append instead of overwriting header fields.
                ret = true;
            }
            catch (Exception e)
            {
                //意図しない場所で例外が発生した場合の処理
                CommonFunc.ProcException(e, false);
            }

            // True means the blocks are joined and the header fields have been patched. False
            // means the stream and m_structMCHeader may be only partly updated.
            return ret;
        }
        #endregion
    }
}
