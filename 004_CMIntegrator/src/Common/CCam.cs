using System;
using System.Collections.Generic;
using System.Globalization;

namespace CMIntegrator.Common
{
    /// <summary>
    /// 動的カムカーブ作成・更新クラス(カムパターン1個分)
    /// <para>
    /// カムパターンは1周期をカム分解能(1024 ～ 32768点)の位相点に分け、最大20区間で構成する。
    /// 区間データ(TSectionDataInner)は開始位相点(内部位相。区間1は常に0)、変位(区間終端でのカム目標値。単位 0.0000001%、±100%)、
    /// カムカーブ種別(ENUM_CURVE_KIND)を持つ。区間1の開始位置は0%、区間nは区間n-1の変位から区間nの変位まで、
    /// その区間のカーブで移動する。画面に表示する位相は内部位相に位相ずれ(PhaseShift)を加えたもの。
    /// </para>
    /// <para>
    /// カーブは正規化カム曲線 S(τ)(τ: 区間内の位相 0→1、S: 0→1)で求め、変位 = 前区間の変位 + ストローク×S(τ)、
    /// 速度・加速度・躍度はストローク/区間長(1周期=1)のべきで割った S'、S''、S''' とする(表示用には各配列の最大絶対値を100に正規化)。
    /// 各カーブの定義(教科書的な正規化カム曲線を採る):
    /// F0 等速 S=τ / F1 等加速度(放物線) / F2 単弦 S=(1-cos πτ)/2 / F3 サイクロイド S=τ-sin(2πτ)/2π /
    /// F6 変形台形(加速度: 正弦1/8で立上り・一定1/4・余弦1/4で反転・一定1/4・正弦1/8で0へ) /
    /// F7 変形正弦(加速度: 周期1/2の正弦1/8・周期3/2の正弦3/4・周期1/2の正弦1/8) /
    /// F8 変形等速(MCV50: 加速0～1/4を変形正弦形、1/4～3/4は等速) /
    /// F9 トラペクロイド(加速側は変形台形の加速度、減速側はサイクロイドの加速度。速度が連続するよう減速側の振幅を決める) /
    /// F10 逆トラペクロイド(F9の時間反転) / F11 複弦(ダブルハーモニック S=((1-cos πτ)-(1-cos 2πτ)/4)/2、始点停留) /
    /// F14 逆複弦(F11の時間反転、終点停留) / F15 NC2曲線(4-5-6-7の7次多項式として扱う) / ACC92曲線(3-4-5の5次多項式として扱う) /
    /// F16～F22 片停留曲線: 停留側の端で速度・加速度0、他端で速度0・加速度≠0。正の加速度の山と負の加速度の立上り(最大値で終わる)を
    /// 区間長比 T1:(1-T1) で並べる(F16/F17 サイクロイド形、F18/F19 変形台形形、F20/F21 変形正弦形、F22 トラペクロイド形 = 変形台形の山とサイクロイド形の減速)。m は負と正の加速度最大値の比で、m=1 は T1 を両者が等しくなる値にとる。
    /// m≠1 は隣の区間とのつなぎ目で加速度が連続するよう T1 を求める(求まらないときは m=1)。
    /// 片停留区間の直前の区間が停留側を始点にとる片停留区間であれば、その区間は時間反転(戻り側、終点停留)とする。
    /// </para>
    /// <para>
    /// 位置補正(軸設置調整): 補正配列(GetAdjustArray)は補正フラグの立った区間では利用者が登録した値を保ち、それ以外の区間では計算値に等しい。
    /// </para>
    /// </summary>
    public class CCam
    {
        #region 定数定義

        /// <summary>最大区間数</summary>
        public const int MAX_SECTION_NUM = 20;

        /// <summary>カーブ種別の項目番号(RegistItemComboIndexの項目)</summary>
        public const int ITEM_CURVE_KIND = 4;

        /// <summary>正常終了</summary>
        public const int RET_OK = 0;

        /// <summary>数値でない</summary>
        public const int RET_ERR_FORMAT = -1;

        /// <summary>範囲外</summary>
        public const int RET_ERR_RANGE = -2;

        /// <summary>前後の区間と位相の順序が合わない、または同じ位相</summary>
        public const int RET_ERR_ORDER = -3;

        /// <summary>区間番号・項目番号が不正</summary>
        public const int RET_ERR_INDEX = -4;

        /// <summary>変位・位相%の内部単位(0.0000001%)の倍率</summary>
        private const double PARCENT_UNIT = 10000000.0;

        /// <summary>変位の最大絶対値(±100%)、内部単位</summary>
        private const int DISPLACEMENT_MAX = 1000000000;

        /// <summary>%の上限</summary>
        private const double PARCENT_MAX = 100.0;

        /// <summary>位相入力の許容誤差(%)</summary>
        private const double PHASE_INPUT_TOLERANCE = 0.0005;

        /// <summary>
        /// 1カムで設定できる補正データ数
        /// (CamPatternSettingViewModelList.AdjustSettableCount の初期値 1000。CommonConst に相当する定数ができたらそちらを使う)
        /// </summary>
        private const int ADJUST_SETTABLE_MAX = 1000;

        /// <summary>表示用配列(速度・加速度・躍度)の最大絶対値</summary>
        private const double DISPLAY_MAX = 100.0;

        /// <summary>片停留曲線(m≠1)で探す加速区間比 T1 の下限</summary>
        private const double SINGLE_DWELL_T1_MIN = 0.05;

        /// <summary>片停留曲線(m≠1)で探す加速区間比 T1 の上限</summary>
        private const double SINGLE_DWELL_T1_MAX = 0.95;

        /// <summary>新規カムの既定変位(100%)</summary>
        private const int DEFAULT_DISPLACEMENT = DISPLACEMENT_MAX;

        #endregion

        #region 列挙型定義

        /// <summary>
        /// カムカーブ種別(区間データ・ファイル・ユニットに格納する値)
        /// </summary>
        public enum ENUM_CURVE_KIND : ushort
        {
            /// <summary>等速</summary>
            F0 = 0,
            /// <summary>等加速度</summary>
            F1 = 1,
            /// <summary>単弦</summary>
            F2 = 2,
            /// <summary>サイクロイド</summary>
            F3 = 3,
            /// <summary>変形台形</summary>
            F6 = 6,
            /// <summary>変形正弦</summary>
            F7 = 7,
            /// <summary>変形等速</summary>
            F8 = 8,
            /// <summary>トラペクロイド</summary>
            F9 = 9,
            /// <summary>逆トラペクロイド</summary>
            F10 = 10,
            /// <summary>複弦</summary>
            F11 = 11,
            /// <summary>逆複弦</summary>
            F14 = 14,
            /// <summary>NC2曲線</summary>
            F15 = 15,
            /// <summary>片停留サイクロイド(m=1)</summary>
            F16 = 16,
            /// <summary>片停留サイクロイド(m≠1)</summary>
            F17 = 17,
            /// <summary>片停留台形(m=1)</summary>
            F18 = 18,
            /// <summary>片停留台形(m≠1)</summary>
            F19 = 19,
            /// <summary>片停留変形正弦(m=1)</summary>
            F20 = 20,
            /// <summary>片停留変形正弦(m≠1)</summary>
            F21 = 21,
            /// <summary>片停留トラペクロイド</summary>
            F22 = 22,
            /// <summary>ACC92曲線(値はF22の次の23とした)</summary>
            ACC92 = 23,
        }

        /// <summary>
        /// カーブタイプ選択リストのインデックス(並びは ENUM_CURVE_KIND と同じ)
        /// </summary>
        public enum ENUM_CURVE_INDEX
        {
            F0 = 0,
            F1,
            F2,
            F3,
            F6,
            F7,
            F8,
            F9,
            F10,
            F11,
            F14,
            F15,
            F16,
            F17,
            F18,
            F19,
            F20,
            F21,
            F22,
            ACC92,
        }

        /// <summary>
        /// 選択リストのインデックス → カーブ種別
        /// </summary>
        private static readonly ENUM_CURVE_KIND[] CURVE_KIND_OF_INDEX = new ENUM_CURVE_KIND[]
        {
            ENUM_CURVE_KIND.F0, ENUM_CURVE_KIND.F1, ENUM_CURVE_KIND.F2, ENUM_CURVE_KIND.F3,
            ENUM_CURVE_KIND.F6, ENUM_CURVE_KIND.F7, ENUM_CURVE_KIND.F8, ENUM_CURVE_KIND.F9,
            ENUM_CURVE_KIND.F10, ENUM_CURVE_KIND.F11, ENUM_CURVE_KIND.F14, ENUM_CURVE_KIND.F15,
            ENUM_CURVE_KIND.F16, ENUM_CURVE_KIND.F17, ENUM_CURVE_KIND.F18, ENUM_CURVE_KIND.F19,
            ENUM_CURVE_KIND.F20, ENUM_CURVE_KIND.F21, ENUM_CURVE_KIND.F22, ENUM_CURVE_KIND.ACC92,
        };

        #endregion

        #region 構造体定義

        /// <summary>
        /// 区間データ
        /// </summary>
        public struct TSectionDataInner
        {
            /// <summary>開始位相点(内部位相 0 ～ 分解能-1)</summary>
            public UInt16 startPhase;
            /// <summary>変位(区間終端のカム目標値、単位 0.0000001%)</summary>
            public int displacement;
            /// <summary>カムカーブ種別(ENUM_CURVE_KIND)</summary>
            public UInt16 lineKind;
        }

        #endregion

        #region フィールド

        /// <summary>カム分解能(1周期の位相点数)</summary>
        private ushort m_resolution;

        /// <summary>区間数</summary>
        private int m_sectionNum;

        /// <summary>区間データ</summary>
        private TSectionDataInner[] m_sectionDataInnerArray = new TSectionDataInner[MAX_SECTION_NUM];

        /// <summary>区間ごとの補正フラグ(0:補正なし 1:補正あり)</summary>
        private int[] m_adjustFlgArray = new int[MAX_SECTION_NUM];

        /// <summary>位相ずれ(位相点)</summary>
        private int m_phaseShift;

        /// <summary>変位計算値</summary>
        private double[] m_posArrayCalc;

        /// <summary>変位補正値(補正なしの区間は計算値)</summary>
        private double[] m_posArrayAdjust;

        /// <summary>速度(計算値、%/周期)</summary>
        private double[] m_velocityCalc;

        /// <summary>加速度(計算値、%/周期^2)</summary>
        private double[] m_accelCalc;

        /// <summary>躍度(計算値、%/周期^3)</summary>
        private double[] m_livelyCalc;

        /// <summary>表示用速度</summary>
        private double[] m_velocityArray;

        /// <summary>表示用加速度</summary>
        private double[] m_accelArray;

        /// <summary>表示用躍度</summary>
        private double[] m_livelyArray;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ(区間1つ: 0% → 100%、等速)
        /// </summary>
        /// <param name="p_resolution">カム分解能</param>
        public CCam(ushort p_resolution)
        {
            m_resolution = (0 < p_resolution) ? p_resolution : (ushort)1024;
            m_sectionNum = 1;
            m_sectionDataInnerArray[0].startPhase = 0;
            m_sectionDataInnerArray[0].displacement = DEFAULT_DISPLACEMENT;
            m_sectionDataInnerArray[0].lineKind = (ushort)ENUM_CURVE_KIND.F0;
            m_phaseShift = 0;
            AllocateArrays();
            UpdateCamCurve();
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="p_cam">コピー元</param>
        public CCam(CCam p_cam)
        {
            m_resolution = p_cam.m_resolution;
            m_sectionNum = p_cam.m_sectionNum;
            m_sectionDataInnerArray = (TSectionDataInner[])p_cam.m_sectionDataInnerArray.Clone();
            m_adjustFlgArray = (int[])p_cam.m_adjustFlgArray.Clone();
            m_phaseShift = p_cam.m_phaseShift;
            m_posArrayCalc = (double[])p_cam.m_posArrayCalc.Clone();
            m_posArrayAdjust = (double[])p_cam.m_posArrayAdjust.Clone();
            m_velocityCalc = (double[])p_cam.m_velocityCalc.Clone();
            m_accelCalc = (double[])p_cam.m_accelCalc.Clone();
            m_livelyCalc = (double[])p_cam.m_livelyCalc.Clone();
            m_velocityArray = (double[])p_cam.m_velocityArray.Clone();
            m_accelArray = (double[])p_cam.m_accelArray.Clone();
            m_livelyArray = (double[])p_cam.m_livelyArray.Clone();
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 位相ずれ(位相点 0 ～ 分解能-1)。表示位相 = 内部位相 + 位相ずれ
        /// </summary>
        public int PhaseShift
        {
            get { return m_phaseShift; }
            set { m_phaseShift = value; }
        }

        /// <summary>
        /// 区間データ(有効なのは先頭から GetSectionNum() 個)
        /// </summary>
        public TSectionDataInner[] SectionDataInnerArray
        {
            get { return m_sectionDataInnerArray; }
        }

        #endregion

        #region 公開メソッド(区間データ)

        /// <summary>
        /// 区間数を取得する
        /// </summary>
        public int GetSectionNum()
        {
            return m_sectionNum;
        }

        /// <summary>
        /// カム分解能を取得する
        /// </summary>
        public int GetResolution()
        {
            return m_resolution;
        }

        /// <summary>
        /// 区間の位相点数を取得する
        /// </summary>
        /// <param name="p_sectionNumber">区間番号(0～)</param>
        public uint GetSectionDataNum(int p_sectionNumber)
        {
            int start, end;
            if (!GetSectionRange(p_sectionNumber, out start, out end))
            {
                return 0;
            }
            return (uint)(end - start);
        }

        /// <summary>
        /// 区間の開始位相点(内部位相)を取得する
        /// </summary>
        /// <param name="p_sectionNumber">区間番号(0～)</param>
        public ushort GetSectionStartPhasePoint(int p_sectionNumber)
        {
            if (!IsSectionIndex(p_sectionNumber))
            {
                return 0;
            }
            return m_sectionDataInnerArray[p_sectionNumber].startPhase;
        }

        /// <summary>
        /// 区間の開始位相(表示位相、%)を取得する
        /// </summary>
        /// <param name="p_sectionNumber">区間番号(0～)</param>
        public double GetSectionStartPhaseParcent(int p_sectionNumber)
        {
            if (!IsSectionIndex(p_sectionNumber))
            {
                return 0.0;
            }
            return Math.Round(ConvPhasePointToParcent(ToDisplayPoint(m_sectionDataInnerArray[p_sectionNumber].startPhase)), 7, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 区間の終了位相(表示位相、%)を取得する。次の区間(最終区間は区間1)の開始位相で、0%のときは100%とする
        /// </summary>
        /// <param name="p_sectionNumber">区間番号(0～)</param>
        public double GetSectionEndPhaseParcent(int p_sectionNumber)
        {
            if (!IsSectionIndex(p_sectionNumber))
            {
                return 0.0;
            }
            int next = (p_sectionNumber + 1 < m_sectionNum) ? p_sectionNumber + 1 : 0;
            int point = ToDisplayPoint(m_sectionDataInnerArray[next].startPhase);
            if (point == 0)
            {
                return PARCENT_MAX;
            }
            return Math.Round(ConvPhasePointToParcent(point), 7, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 区間の変位(%)を取得する
        /// </summary>
        /// <param name="p_sectionNumber">区間番号(0～)</param>
        public double GetSectionDisplacementDouble(int p_sectionNumber)
        {
            if (!IsSectionIndex(p_sectionNumber))
            {
                return 0.0;
            }
            return m_sectionDataInnerArray[p_sectionNumber].displacement / PARCENT_UNIT;
        }

        /// <summary>
        /// 区間のカーブ種別の選択リストインデックスを取得する(種別が不正のときは -1)
        /// </summary>
        /// <param name="p_sectionNumber">区間番号(0～)</param>
        public int GetLineIndex(int p_sectionNumber)
        {
            if (!IsSectionIndex(p_sectionNumber))
            {
                return -1;
            }
            return Array.IndexOf(CURVE_KIND_OF_INDEX, (ENUM_CURVE_KIND)m_sectionDataInnerArray[p_sectionNumber].lineKind);
        }

        /// <summary>
        /// 指定位相(内部位相)から始まる区間があるか
        /// </summary>
        /// <param name="p_phasePoint">位相点(内部位相)</param>
        public bool CheckSectionExist(ushort p_phasePoint)
        {
            for (int i = 0; i < m_sectionNum; i++)
            {
                if (m_sectionDataInnerArray[i].startPhase == p_phasePoint)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 区間内で新しい区間を挿入できる位相点(内部位相)の範囲を取得する(開始の次の点 ～ 終了の前の点)
        /// </summary>
        /// <param name="p_sectionNumber">区間番号(0～)</param>
        /// <param name="p_startPhase">範囲の開始位相点</param>
        /// <param name="p_endPhase">範囲の終了位相点(開始より小さいときは挿入できない)</param>
        public void GetInsertSectionPhaseRangePoint(int p_sectionNumber, out ushort p_startPhase, out ushort p_endPhase)
        {
            int start, end;
            if (!GetSectionRange(p_sectionNumber, out start, out end) || end - start < 2)
            {
                p_startPhase = 1;
                p_endPhase = 0;
                return;
            }
            p_startPhase = (ushort)(start + 1);
            p_endPhase = (ushort)(end - 1);
        }

        /// <summary>
        /// 区間挿入で入力できる位相(表示位相、%)の範囲を文字列で取得する
        /// </summary>
        /// <param name="p_startParcent">下限</param>
        /// <param name="p_endParcent">上限</param>
        public void GetInsertSectionPhaseRangeParcentString(out string p_startParcent, out string p_endParcent)
        {
            double start, end;
            GetShiftPhaseRangeDouble(out start, out end);
            p_startParcent = start.ToString("0.#######");
            p_endParcent = end.ToString("0.#######");
        }

        /// <summary>
        /// 区間を挿入する。挿入した区間は直前の区間の変位・カーブ種別を引き継ぎ、補正なしとする
        /// </summary>
        /// <param name="p_sectionNumber">挿入する区間番号(1 ～ 区間数)</param>
        /// <param name="p_phasePoint">開始位相点(内部位相)</param>
        /// <returns>true:挿入した false:区間数が上限、または区間番号が不正</returns>
        public bool InsertSectionPhaseShort(int p_sectionNumber, ushort p_phasePoint)
        {
            if (MAX_SECTION_NUM <= m_sectionNum || p_sectionNumber < 1 || m_sectionNum < p_sectionNumber)
            {
                return false;
            }
            for (int i = m_sectionNum; p_sectionNumber < i; i--)
            {
                m_sectionDataInnerArray[i] = m_sectionDataInnerArray[i - 1];
                m_adjustFlgArray[i] = m_adjustFlgArray[i - 1];
            }
            TSectionDataInner section = m_sectionDataInnerArray[p_sectionNumber - 1];
            section.startPhase = p_phasePoint;
            m_sectionDataInnerArray[p_sectionNumber] = section;
            m_adjustFlgArray[p_sectionNumber] = 0;
            m_sectionNum++;
            return true;
        }

        /// <summary>
        /// 区間の開始位相(表示位相、%)を文字列から設定する(区間2以降)
        /// </summary>
        /// <param name="p_sectionNumber">区間番号(1～)</param>
        /// <param name="p_value">開始位相(%)</param>
        /// <returns>RET_OK、または負のエラーコード(数値でない・範囲外・前後の区間の間にない)</returns>
        public int RegistStartPhaseFromString(int p_sectionNumber, string p_value)
        {
            if (p_sectionNumber < 1 || m_sectionNum <= p_sectionNumber)
            {
                return RET_ERR_INDEX;
            }
            ushort displayPoint;
            int ret = ParsePhase(p_value, out displayPoint);
            if (ret != RET_OK)
            {
                return ret;
            }
            int point = (displayPoint - NormalizedShift() + m_resolution) % m_resolution;
            int lower = m_sectionDataInnerArray[p_sectionNumber - 1].startPhase;
            int upper = (p_sectionNumber + 1 < m_sectionNum) ? m_sectionDataInnerArray[p_sectionNumber + 1].startPhase : m_resolution;
            if (point <= lower || upper <= point)
            {
                return RET_ERR_ORDER;
            }
            m_sectionDataInnerArray[p_sectionNumber].startPhase = (ushort)point;
            return RET_OK;
        }

        /// <summary>
        /// 区間1の開始位相(表示位相、%)を文字列から設定する。区間1は内部位相0から始まるので、位相ずれを設定する(全区間が一緒に移る)
        /// </summary>
        /// <param name="p_sectionNumber">区間番号(0 のみ)</param>
        /// <param name="p_value">開始位相(%)</param>
        /// <returns>RET_OK、または負のエラーコード</returns>
        public int RegistStartPhaseOfFirstSectionFromString(int p_sectionNumber, string p_value)
        {
            if (p_sectionNumber != 0 || m_sectionNum < 1)
            {
                return RET_ERR_INDEX;
            }
            ushort displayPoint;
            int ret = ParsePhase(p_value, out displayPoint);
            if (ret != RET_OK)
            {
                return ret;
            }
            m_phaseShift = (displayPoint - m_sectionDataInnerArray[0].startPhase + m_resolution) % m_resolution;
            return RET_OK;
        }

        /// <summary>
        /// 区間の変位(%)を文字列から設定する
        /// </summary>
        /// <param name="p_sectionNumber">区間番号(0～)</param>
        /// <param name="p_value">変位(%、-100 ～ 100)</param>
        /// <returns>RET_OK、または負のエラーコード</returns>
        public int RegistDisplacementFromString(int p_sectionNumber, string p_value)
        {
            if (!IsSectionIndex(p_sectionNumber))
            {
                return RET_ERR_INDEX;
            }
            double value;
            int ret = ParseParcent(p_value, -PARCENT_MAX, PARCENT_MAX, out value);
            if (ret != RET_OK)
            {
                return ret;
            }
            m_sectionDataInnerArray[p_sectionNumber].displacement = (int)Math.Round(value * PARCENT_UNIT, MidpointRounding.AwayFromZero);
            return RET_OK;
        }

        /// <summary>
        /// 選択リストの項目を設定する(項目 ITEM_CURVE_KIND: カーブ種別)
        /// </summary>
        /// <param name="p_item">項目番号</param>
        /// <param name="p_sectionNumber">区間番号(0～)</param>
        /// <param name="p_index">選択リストのインデックス(ENUM_CURVE_INDEX)</param>
        /// <returns>RET_OK、または負のエラーコード</returns>
        public int RegistItemComboIndex(int p_item, int p_sectionNumber, int p_index)
        {
            if (p_item != ITEM_CURVE_KIND || !IsSectionIndex(p_sectionNumber))
            {
                return RET_ERR_INDEX;
            }
            if (p_index < 0 || CURVE_KIND_OF_INDEX.Length <= p_index)
            {
                return RET_ERR_RANGE;
            }
            m_sectionDataInnerArray[p_sectionNumber].lineKind = (ushort)CURVE_KIND_OF_INDEX[p_index];
            return RET_OK;
        }

        #endregion

        #region 公開メソッド(位相・位相ずれ)

        /// <summary>
        /// 位相ずれ(位相点)を取得する
        /// </summary>
        public int GetPhaseShift()
        {
            return m_phaseShift;
        }

        /// <summary>
        /// 位相ずれ(%)を文字列で取得する
        /// </summary>
        public string GetShiftPhaseString()
        {
            return (ConvPhasePointToIntParcent(NormalizedShift()) / PARCENT_UNIT).ToString("0.0000000");
        }

        /// <summary>
        /// 位相ずれ(表示位相)に設定できる範囲(%)を取得する: 0 ～ (分解能-1)点
        /// </summary>
        /// <param name="p_startPhase">下限</param>
        /// <param name="p_endPhase">上限</param>
        public void GetShiftPhaseRangeDouble(out double p_startPhase, out double p_endPhase)
        {
            p_startPhase = 0.0;
            p_endPhase = Math.Round(ConvPhasePointToParcent(m_resolution - 1), 7, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 位相(%)を位相点に変換する(四捨五入、分解能で周回)
        /// </summary>
        /// <param name="p_parcent">位相(%)</param>
        public ushort ConvPhaseDoubleToUshort(double p_parcent)
        {
            double point = Math.Round(p_parcent * m_resolution / PARCENT_MAX, MidpointRounding.AwayFromZero);
            if (double.IsNaN(point) || point < 0)
            {
                return 0;
            }
            return (ushort)((long)point % m_resolution);
        }

        /// <summary>
        /// 位相点を位相(%)に変換する(分解能で周回)
        /// </summary>
        /// <param name="p_phasePoint">位相点</param>
        public double ConvPhasePointToParcent(int p_phasePoint)
        {
            return Wrap(p_phasePoint) * PARCENT_MAX / m_resolution;
        }

        /// <summary>
        /// 位相点を位相(0.0000001%単位の整数)に変換する(分解能で周回)
        /// </summary>
        /// <param name="p_phasePoint">位相点</param>
        public int ConvPhasePointToIntParcent(int p_phasePoint)
        {
            return (int)Math.Round(ConvPhasePointToParcent(p_phasePoint) * PARCENT_UNIT, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// カム分解能を変える。区間の開始位相と位相ずれは同じ%の位置に移し、補正量(補正値-計算値)は位相で補間して保つ
        /// </summary>
        /// <param name="p_resolution">新しいカム分解能</param>
        public void ChangeResolution(ushort p_resolution)
        {
            if (p_resolution < 2 || p_resolution == m_resolution)
            {
                return;
            }
            int oldResolution = m_resolution;
            double[] oldDelta = new double[oldResolution];
            for (int i = 0; i < oldResolution; i++)
            {
                oldDelta[i] = m_posArrayAdjust[i] - m_posArrayCalc[i];
            }

            // 区間の開始位相(増加順を保ち、後の区間に1点ずつ残して新しい分解能より前に収める)
            int previous = -1;
            for (int i = 0; i < m_sectionNum; i++)
            {
                int point = (int)Math.Round((double)m_sectionDataInnerArray[i].startPhase * p_resolution / oldResolution, MidpointRounding.AwayFromZero);
                if (0 < i && point <= previous)
                {
                    point = previous + 1;
                }
                if (p_resolution - (m_sectionNum - i) < point)
                {
                    point = p_resolution - (m_sectionNum - i);
                }
                m_sectionDataInnerArray[i].startPhase = (ushort)point;
                previous = point;
            }
            m_phaseShift = (int)Math.Round((double)m_phaseShift * p_resolution / oldResolution, MidpointRounding.AwayFromZero);
            if (0 <= m_phaseShift && m_phaseShift < 2 * p_resolution)
            {
                m_phaseShift %= p_resolution;
            }

            m_resolution = p_resolution;
            AllocateArrays();
            MakeCamCurveCalc();
            Array.Copy(m_posArrayCalc, m_posArrayAdjust, m_resolution);
            for (int section = 0; section < m_sectionNum; section++)
            {
                int start, end;
                if (m_adjustFlgArray[section] == 0 || !GetSectionRange(section, out start, out end))
                {
                    continue;
                }
                for (int i = start; i < end; i++)
                {
                    double oldPoint = (double)i * oldResolution / m_resolution;
                    int lower = (int)Math.Floor(oldPoint);
                    double ratio = oldPoint - lower;
                    double delta = oldDelta[lower % oldResolution] * (1.0 - ratio) + oldDelta[(lower + 1) % oldResolution] * ratio;
                    m_posArrayAdjust[i] = m_posArrayCalc[i] + delta;
                }
            }
            MakeAllDifferentialCurves();
        }

        #endregion

        #region 公開メソッド(カム曲線計算)

        /// <summary>
        /// カム曲線を更新する: 計算値を作り、補正なしの区間の補正値を計算値にし、速度・加速度・躍度を作る
        /// </summary>
        public void UpdateCamCurve()
        {
            MakeCamCurveCalc();
            for (int section = 0; section < m_sectionNum; section++)
            {
                int start, end;
                if (m_adjustFlgArray[section] != 0 || !GetSectionRange(section, out start, out end))
                {
                    continue;
                }
                Array.Copy(m_posArrayCalc, start, m_posArrayAdjust, start, end - start);
            }
            MakeAllDifferentialCurves();
        }

        /// <summary>
        /// 区間データから変位・速度・加速度・躍度の計算値を作る
        /// </summary>
        public void MakeCamCurveCalc()
        {
            int resolution = m_resolution;
            Array.Clear(m_posArrayCalc, 0, resolution);
            Array.Clear(m_velocityCalc, 0, resolution);
            Array.Clear(m_accelCalc, 0, resolution);
            Array.Clear(m_livelyCalc, 0, resolution);

            CCurveShape[] shapes = MakeSectionShapes();
            double previousDisplacement = 0.0;
            int filled = 0;
            for (int section = 0; section < m_sectionNum; section++)
            {
                double displacement = m_sectionDataInnerArray[section].displacement / PARCENT_UNIT;
                int start, end;
                if (GetSectionRange(section, out start, out end))
                {
                    // 区間に属さない位相点(不正な区間データ)は直前の値を保つ
                    for (int i = filled; i < start; i++)
                    {
                        m_posArrayCalc[i] = previousDisplacement;
                    }
                    int count = end - start;
                    double stroke = displacement - previousDisplacement;
                    double length = (double)count / resolution;
                    for (int i = 0; i < count; i++)
                    {
                        double s, v, a, j;
                        shapes[section].Evaluate((double)i / count, out s, out v, out a, out j);
                        m_posArrayCalc[start + i] = previousDisplacement + stroke * s;
                        m_velocityCalc[start + i] = stroke * v / length;
                        m_accelCalc[start + i] = stroke * a / (length * length);
                        m_livelyCalc[start + i] = stroke * j / (length * length * length);
                    }
                    filled = Math.Max(filled, end);
                }
                previousDisplacement = displacement;
            }
            for (int i = filled; i < resolution; i++)
            {
                m_posArrayCalc[i] = previousDisplacement;
            }
        }

        /// <summary>
        /// 速度・加速度・躍度の表示用配列を作る。補正ありの区間は補正値の差分から求める
        /// </summary>
        public void MakeAllDifferentialCurves()
        {
            int resolution = m_resolution;
            double[] velocity = (double[])m_velocityCalc.Clone();
            double[] accel = (double[])m_accelCalc.Clone();
            double[] lively = (double[])m_livelyCalc.Clone();

            double step = 1.0 / resolution;
            for (int section = 0; section < m_sectionNum; section++)
            {
                int start, end;
                if (m_adjustFlgArray[section] == 0 || !GetSectionRange(section, out start, out end))
                {
                    continue;
                }
                for (int i = start; i < end; i++)
                {
                    double pm2 = GetCyclicAdjust(i - 2);
                    double pm1 = GetCyclicAdjust(i - 1);
                    double p0 = GetCyclicAdjust(i);
                    double pp1 = GetCyclicAdjust(i + 1);
                    double pp2 = GetCyclicAdjust(i + 2);
                    velocity[i] = (pp1 - pm1) / (2.0 * step);
                    accel[i] = (pp1 - 2.0 * p0 + pm1) / (step * step);
                    lively[i] = (pp2 - 2.0 * pp1 + 2.0 * pm1 - pm2) / (2.0 * step * step * step);
                }
            }

            m_velocityArray = NormalizeForDisplay(velocity);
            m_accelArray = NormalizeForDisplay(accel);
            m_livelyArray = NormalizeForDisplay(lively);
        }

        /// <summary>
        /// 変位の計算値を取得する(内部位相順、分解能個)
        /// </summary>
        public List<double> GetCalcArray()
        {
            return new List<double>(m_posArrayCalc);
        }

        /// <summary>
        /// 変位の補正値を取得する(内部位相順、分解能個。補正なしの区間は計算値)
        /// </summary>
        public List<double> GetAdjustArray()
        {
            return new List<double>(m_posArrayAdjust);
        }

        /// <summary>
        /// 表示用の速度を取得する(最大絶対値100に正規化)
        /// </summary>
        public List<double> GetVelocityArray()
        {
            return new List<double>(m_velocityArray);
        }

        /// <summary>
        /// 表示用の加速度を取得する(最大絶対値100に正規化)
        /// </summary>
        public List<double> GetAccelArray()
        {
            return new List<double>(m_accelArray);
        }

        /// <summary>
        /// 表示用の躍度を取得する(最大絶対値100に正規化)
        /// </summary>
        public List<double> GetLivelyArray()
        {
            return new List<double>(m_livelyArray);
        }

        #endregion

        #region 公開メソッド(位置補正)

        /// <summary>
        /// 区間の補正フラグを設定する(反映は UpdateCamCurve)
        /// </summary>
        /// <param name="p_sectionNumber">区間番号(0～)</param>
        /// <param name="p_flg">0:補正なし(計算値に戻す) 1:補正あり</param>
        public void SetAdjustFlg(int p_sectionNumber, int p_flg)
        {
            if (p_sectionNumber < 0 || MAX_SECTION_NUM <= p_sectionNumber)
            {
                return;
            }
            m_adjustFlgArray[p_sectionNumber] = (p_flg != 0) ? 1 : 0;
        }

        /// <summary>
        /// 全区間の補正フラグをクリアする
        /// </summary>
        public void ClearAdjustFlgArray()
        {
            Array.Clear(m_adjustFlgArray, 0, m_adjustFlgArray.Length);
        }

        /// <summary>
        /// 変位の計算値を補正値にコピーする
        /// </summary>
        public void CopyPosArrayCalcToPosArrayAdjust()
        {
            Array.Copy(m_posArrayCalc, m_posArrayAdjust, m_resolution);
        }

        /// <summary>
        /// 位相点の補正値(%)を取得する
        /// </summary>
        /// <param name="p_phasePoint">位相点(内部位相、分解能で周回)</param>
        public double GetPosAdjustDataDouble(int p_phasePoint)
        {
            return m_posArrayAdjust[Wrap(p_phasePoint)];
        }

        /// <summary>
        /// 位相点の補正値(%)を文字列から設定する
        /// </summary>
        /// <param name="p_phasePoint">位相点(内部位相)</param>
        /// <param name="p_value">補正値(%、-100 ～ 100)</param>
        /// <returns>RET_OK、または負のエラーコード</returns>
        public int RegistPositionDataFromString(int p_phasePoint, string p_value)
        {
            if (p_phasePoint < 0 || m_resolution <= p_phasePoint)
            {
                return RET_ERR_INDEX;
            }
            double value;
            int ret = ParseParcent(p_value, -PARCENT_MAX, PARCENT_MAX, out value);
            if (ret != RET_OK)
            {
                return ret;
            }
            m_posArrayAdjust[p_phasePoint] = Math.Round(value, 7, MidpointRounding.AwayFromZero);
            return RET_OK;
        }

        /// <summary>
        /// 区間に計算値と異なる補正値があるか
        /// </summary>
        /// <param name="p_sectionNumber">区間番号(0～)</param>
        public bool IsDiffPositionDoubleForSection(int p_sectionNumber)
        {
            int start, end;
            if (!GetSectionRange(p_sectionNumber, out start, out end))
            {
                return false;
            }
            for (int i = start; i < end; i++)
            {
                if (m_posArrayAdjust[i] != m_posArrayCalc[i])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// あと何点補正値を設定できるかを取得する(上限 - 計算値と異なる補正値の数。上限を超えると負)
        /// </summary>
        public int GetAdjusttSettableCount()
        {
            int count = 0;
            for (int section = 0; section < m_sectionNum; section++)
            {
                int start, end;
                if (m_adjustFlgArray[section] == 0 || !GetSectionRange(section, out start, out end))
                {
                    continue;
                }
                for (int i = start; i < end; i++)
                {
                    if (m_posArrayAdjust[i] != m_posArrayCalc[i])
                    {
                        count++;
                    }
                }
            }
            return ADJUST_SETTABLE_MAX - count;
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        /// 計算用配列を分解能の大きさで確保する
        /// </summary>
        private void AllocateArrays()
        {
            m_posArrayCalc = new double[m_resolution];
            m_posArrayAdjust = new double[m_resolution];
            m_velocityCalc = new double[m_resolution];
            m_accelCalc = new double[m_resolution];
            m_livelyCalc = new double[m_resolution];
            m_velocityArray = new double[m_resolution];
            m_accelArray = new double[m_resolution];
            m_livelyArray = new double[m_resolution];
        }

        /// <summary>
        /// 区間番号が有効か
        /// </summary>
        private bool IsSectionIndex(int p_sectionNumber)
        {
            return 0 <= p_sectionNumber && p_sectionNumber < m_sectionNum;
        }

        /// <summary>
        /// 区間の位相点範囲 [開始, 終了) を取得する(終了は次の区間の開始、最終区間は分解能)
        /// </summary>
        /// <returns>false: 区間番号が不正、または位相点がない</returns>
        private bool GetSectionRange(int p_sectionNumber, out int p_start, out int p_end)
        {
            p_start = 0;
            p_end = 0;
            if (!IsSectionIndex(p_sectionNumber))
            {
                return false;
            }
            p_start = Math.Min(m_sectionDataInnerArray[p_sectionNumber].startPhase, m_resolution);
            p_end = (p_sectionNumber + 1 < m_sectionNum) ? Math.Min(m_sectionDataInnerArray[p_sectionNumber + 1].startPhase, m_resolution) : m_resolution;
            if (p_end <= p_start)
            {
                p_end = p_start;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 位相点を分解能で周回させる
        /// </summary>
        private int Wrap(int p_phasePoint)
        {
            int point = p_phasePoint % m_resolution;
            return (point < 0) ? point + m_resolution : point;
        }

        /// <summary>
        /// 0 ～ 分解能-1 に収めた位相ずれ
        /// </summary>
        private int NormalizedShift()
        {
            return Wrap(m_phaseShift);
        }

        /// <summary>
        /// 内部位相点を表示位相点にする
        /// </summary>
        private int ToDisplayPoint(int p_phasePoint)
        {
            return Wrap(p_phasePoint + NormalizedShift());
        }

        /// <summary>
        /// 周期をまたぐ補正値(1周期先は最終区間の変位だけ進む)
        /// </summary>
        private double GetCyclicAdjust(int p_phasePoint)
        {
            double cycleStroke = (0 < m_sectionNum) ? m_sectionDataInnerArray[m_sectionNum - 1].displacement / PARCENT_UNIT : 0.0;
            int cycle = (int)Math.Floor((double)p_phasePoint / m_resolution);
            return m_posArrayAdjust[p_phasePoint - cycle * m_resolution] + cycle * cycleStroke;
        }

        /// <summary>
        /// 位相(%)の文字列を表示位相点にする
        /// </summary>
        private int ParsePhase(string p_value, out ushort p_point)
        {
            p_point = 0;
            double start, end;
            GetShiftPhaseRangeDouble(out start, out end);
            double value;
            int ret = ParseParcent(p_value, start, end + PHASE_INPUT_TOLERANCE, out value);
            if (ret != RET_OK)
            {
                return ret;
            }
            double point = Math.Round(value * m_resolution / PARCENT_MAX, MidpointRounding.AwayFromZero);
            p_point = (ushort)Math.Min(point, m_resolution - 1);
            return RET_OK;
        }

        /// <summary>
        /// %の文字列を数値にする(現在のカルチャ)
        /// </summary>
        private static int ParseParcent(string p_value, double p_min, double p_max, out double p_result)
        {
            if (string.IsNullOrEmpty(p_value)
                || !double.TryParse(p_value.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out p_result)
                || double.IsNaN(p_result) || double.IsInfinity(p_result))
            {
                p_result = 0.0;
                return RET_ERR_FORMAT;
            }
            if (p_result < p_min || p_max < p_result)
            {
                return RET_ERR_RANGE;
            }
            return RET_OK;
        }

        /// <summary>
        /// 最大絶対値が DISPLAY_MAX になるよう正規化する
        /// </summary>
        private static double[] NormalizeForDisplay(double[] p_values)
        {
            double max = 0.0;
            foreach (double value in p_values)
            {
                max = Math.Max(max, Math.Abs(value));
            }
            double[] result = new double[p_values.Length];
            if (max <= 0.0 || double.IsNaN(max) || double.IsInfinity(max))
            {
                return result;
            }
            for (int i = 0; i < p_values.Length; i++)
            {
                result[i] = p_values[i] * DISPLAY_MAX / max;
            }
            return result;
        }

        /// <summary>
        /// 区間のストローク(%)
        /// </summary>
        private double GetSectionStroke(int p_sectionNumber)
        {
            double previous = (0 < p_sectionNumber) ? m_sectionDataInnerArray[p_sectionNumber - 1].displacement : 0.0;
            return (m_sectionDataInnerArray[p_sectionNumber].displacement - previous) / PARCENT_UNIT;
        }

        /// <summary>
        /// 区間の長さ(1周期 = 1)
        /// </summary>
        private double GetSectionLength(int p_sectionNumber)
        {
            return (double)GetSectionDataNum(p_sectionNumber) / m_resolution;
        }

        /// <summary>
        /// 区間ごとの正規化カム曲線を作る(片停留曲線の向きと m≠1 の加速区間比を決める)
        /// </summary>
        private CCurveShape[] MakeSectionShapes()
        {
            CCurveShape[] shapes = new CCurveShape[m_sectionNum];
            bool[] reverse = new bool[m_sectionNum];
            ENUM_CURVE_KIND[] kinds = new ENUM_CURVE_KIND[m_sectionNum];

            // 片停留曲線の向き: 直前が始点停留の片停留区間なら戻り側(終点停留)
            for (int i = 0; i < m_sectionNum; i++)
            {
                kinds[i] = (ENUM_CURVE_KIND)m_sectionDataInnerArray[i].lineKind;
                reverse[i] = CCurveShape.IsSingleDwell(kinds[i]) && 0 < i && CCurveShape.IsSingleDwell(kinds[i - 1]) && !reverse[i - 1];
                shapes[i] = CCurveShape.Create(kinds[i], reverse[i], double.NaN);
            }

            // m≠1: つなぎ目で隣の区間と加速度が等しくなる加速区間比を求める
            for (int i = 0; i < m_sectionNum; i++)
            {
                if (!CCurveShape.IsFreeRatio(kinds[i]))
                {
                    continue;
                }
                double stroke = GetSectionStroke(i);
                double length = GetSectionLength(i);
                int neighbor = reverse[i] ? i - 1 : (i + 1) % m_sectionNum;
                if (stroke == 0.0 || length <= 0.0 || neighbor == i)
                {
                    continue;
                }
                double neighborStroke = GetSectionStroke(neighbor);
                double neighborLength = GetSectionLength(neighbor);
                if (neighborLength <= 0.0)
                {
                    continue;
                }
                double s, v, a, j;
                shapes[neighbor].Evaluate(reverse[i] ? 1.0 : 0.0, out s, out v, out a, out j);
                double neighborAccel = neighborStroke * a / (neighborLength * neighborLength);

                // この区間の正規化加速度での目標値(始点停留: 終端で負、戻り側: 始端で正)
                double target = neighborAccel * length * length / stroke;
                if ((reverse[i] && target <= 0.0) || (!reverse[i] && 0.0 <= target))
                {
                    continue;
                }
                double ratio = CCurveShape.SolveAccelRatio(kinds[i], Math.Abs(target));
                if (!double.IsNaN(ratio))
                {
                    shapes[i] = CCurveShape.Create(kinds[i], reverse[i], ratio);
                }
            }
            return shapes;
        }

        #endregion

        #region 内部クラス(正規化カム曲線)

        /// <summary>
        /// 正規化カム曲線 S(τ)、τ・S とも 0 → 1。
        /// 多項式・三角関数で書ける曲線は式で、加速度を区分的な「定数 + 正弦」で組む曲線は区分ごとに積分して求め、S(1)=1 に正規化する。
        /// </summary>
        private sealed class CCurveShape
        {
            #region 構造体定義

            /// <summary>
            /// 加速度の山の一片(山の中の位置 x: 0～1): a = k + b・sin(ω(x-x0) + φ)
            /// </summary>
            private struct TLobePiece
            {
                public double x0;
                public double width;
                public double k;
                public double b;
                public double omega;
                public double phi;

                public TLobePiece(double p_x0, double p_width, double p_k, double p_b, double p_omega, double p_phi)
                {
                    x0 = p_x0;
                    width = p_width;
                    k = p_k;
                    b = p_b;
                    omega = p_omega;
                    phi = p_phi;
                }
            }

            /// <summary>
            /// 加速度の区分(τ: start ～ start+width): a = k + b・sin(ω(τ-start) + φ)、始端の速度 v0・変位 s0
            /// </summary>
            private struct TAccelSegment
            {
                public double start;
                public double width;
                public double k;
                public double b;
                public double omega;
                public double phi;
                public double v0;
                public double s0;
            }

            #endregion

            #region 定数定義

            /// <summary>正弦の山 sin(πx)(サイクロイド)</summary>
            private static readonly TLobePiece[] LOBE_SINE = new TLobePiece[]
            {
                new TLobePiece(0.0, 1.0, 0.0, 1.0, Math.PI, 0.0),
            };

            /// <summary>変形台形の山: 正弦1/4・一定1/2・余弦1/4</summary>
            private static readonly TLobePiece[] LOBE_TRAPEZOID = new TLobePiece[]
            {
                new TLobePiece(0.0, 0.25, 0.0, 1.0, 2.0 * Math.PI, 0.0),
                new TLobePiece(0.25, 0.5, 1.0, 0.0, 0.0, 0.0),
                new TLobePiece(0.75, 0.25, 0.0, 1.0, 2.0 * Math.PI, Math.PI / 2.0),
            };

            /// <summary>変形正弦の加速側の山: 正弦1/4・余弦3/4</summary>
            private static readonly TLobePiece[] LOBE_MOD_SINE = new TLobePiece[]
            {
                new TLobePiece(0.0, 0.25, 0.0, 1.0, 2.0 * Math.PI, 0.0),
                new TLobePiece(0.25, 0.75, 0.0, 1.0, 2.0 * Math.PI / 3.0, Math.PI / 2.0),
            };

            /// <summary>変形正弦の減速側の山(加速側の時間反転): 正弦3/4・余弦1/4</summary>
            private static readonly TLobePiece[] LOBE_MOD_SINE_REVERSE = new TLobePiece[]
            {
                new TLobePiece(0.0, 0.75, 0.0, 1.0, 2.0 * Math.PI / 3.0, 0.0),
                new TLobePiece(0.75, 0.25, 0.0, 1.0, 2.0 * Math.PI, Math.PI / 2.0),
            };

            /// <summary>片停留の減速側: 正弦1/4周期で最大値まで(サイクロイド・変形正弦・トラペクロイド)</summary>
            private static readonly TLobePiece[] APPROACH_SINE = new TLobePiece[]
            {
                new TLobePiece(0.0, 1.0, 0.0, 1.0, Math.PI / 2.0, 0.0),
            };

            /// <summary>片停留の減速側: 変形台形の山の前半(正弦1/2・一定1/2)</summary>
            private static readonly TLobePiece[] APPROACH_TRAPEZOID = new TLobePiece[]
            {
                new TLobePiece(0.0, 0.5, 0.0, 1.0, Math.PI, 0.0),
                new TLobePiece(0.5, 0.5, 1.0, 0.0, 0.0, 0.0),
            };

            /// <summary>二分法の繰返し回数</summary>
            private const int SOLVE_ITERATION = 60;

            #endregion

            #region フィールド

            /// <summary>カーブ種別</summary>
            private readonly ENUM_CURVE_KIND m_kind;

            /// <summary>時間反転するか(S(τ) = 1 - S(1-τ))</summary>
            private readonly bool m_isReverse;

            /// <summary>加速度の区分(式で書く曲線は null)</summary>
            private readonly List<TAccelSegment> m_segments;

            /// <summary>S(1)=1 にする倍率</summary>
            private readonly double m_scale = 1.0;

            #endregion

            #region コンストラクタ

            /// <summary>
            /// コンストラクタ
            /// </summary>
            private CCurveShape(ENUM_CURVE_KIND p_kind, bool p_isReverse, List<TAccelSegment> p_segments)
            {
                m_kind = p_kind;
                m_isReverse = p_isReverse;
                m_segments = p_segments;
                if (m_segments != null)
                {
                    double endVelocity;
                    double endPosition = Integrate(m_segments, out endVelocity);
                    m_scale = (endPosition != 0.0) ? 1.0 / endPosition : 1.0;
                }
            }

            #endregion

            #region 公開メソッド

            /// <summary>
            /// 片停留曲線か
            /// </summary>
            public static bool IsSingleDwell(ENUM_CURVE_KIND p_kind)
            {
                return ENUM_CURVE_KIND.F16 <= p_kind && p_kind <= ENUM_CURVE_KIND.F22;
            }

            /// <summary>
            /// 加速区間比を隣の区間から決める片停留曲線(m≠1)か
            /// </summary>
            public static bool IsFreeRatio(ENUM_CURVE_KIND p_kind)
            {
                return p_kind == ENUM_CURVE_KIND.F17 || p_kind == ENUM_CURVE_KIND.F19 || p_kind == ENUM_CURVE_KIND.F21;
            }

            /// <summary>
            /// 正規化カム曲線を作る
            /// </summary>
            /// <param name="p_kind">カーブ種別(未定義の値は等速)</param>
            /// <param name="p_isReverse">片停留曲線を時間反転(戻り側)にするか</param>
            /// <param name="p_ratio">片停留曲線の加速区間比 T1(NaN: m=1)</param>
            public static CCurveShape Create(ENUM_CURVE_KIND p_kind, bool p_isReverse, double p_ratio)
            {
                switch (p_kind)
                {
                    case ENUM_CURVE_KIND.F6:
                        return new CCurveShape(p_kind, false, MakeTwoLobes(LOBE_TRAPEZOID, 0.0, 0.5, LOBE_TRAPEZOID, 0.5, 0.5));
                    case ENUM_CURVE_KIND.F7:
                        return new CCurveShape(p_kind, false, MakeTwoLobes(LOBE_MOD_SINE, 0.0, 0.5, LOBE_MOD_SINE_REVERSE, 0.5, 0.5));
                    case ENUM_CURVE_KIND.F8:
                        return new CCurveShape(p_kind, false, MakeTwoLobes(LOBE_MOD_SINE, 0.0, 0.25, LOBE_MOD_SINE_REVERSE, 0.75, 0.25));
                    case ENUM_CURVE_KIND.F9:
                        return new CCurveShape(p_kind, false, MakeTwoLobes(LOBE_TRAPEZOID, 0.0, 0.5, LOBE_SINE, 0.5, 0.5));
                    case ENUM_CURVE_KIND.F10:
                        return new CCurveShape(p_kind, false, MakeTwoLobes(LOBE_SINE, 0.0, 0.5, LOBE_TRAPEZOID, 0.5, 0.5));
                    case ENUM_CURVE_KIND.F16:
                    case ENUM_CURVE_KIND.F17:
                    case ENUM_CURVE_KIND.F18:
                    case ENUM_CURVE_KIND.F19:
                    case ENUM_CURVE_KIND.F20:
                    case ENUM_CURVE_KIND.F21:
                    case ENUM_CURVE_KIND.F22:
                        {
                            TLobePiece[] lobe, approach;
                            GetSingleDwellPieces(p_kind, out lobe, out approach);
                            double ratio = double.IsNaN(p_ratio) ? EqualPeakRatio(lobe, approach) : p_ratio;
                            return new CCurveShape(p_kind, p_isReverse, MakeTwoLobes(lobe, 0.0, ratio, approach, ratio, 1.0 - ratio));
                        }
                    case ENUM_CURVE_KIND.F0:
                    case ENUM_CURVE_KIND.F1:
                    case ENUM_CURVE_KIND.F2:
                    case ENUM_CURVE_KIND.F3:
                    case ENUM_CURVE_KIND.F15:
                    case ENUM_CURVE_KIND.ACC92:
                        return new CCurveShape(p_kind, false, null);
                    case ENUM_CURVE_KIND.F11:
                        return new CCurveShape(ENUM_CURVE_KIND.F11, false, null);
                    case ENUM_CURVE_KIND.F14:
                        return new CCurveShape(ENUM_CURVE_KIND.F11, true, null);
                    default:
                        return new CCurveShape(ENUM_CURVE_KIND.F0, false, null);
                }
            }

            /// <summary>
            /// 片停留曲線(始点停留)の終端の正規化加速度の大きさが p_target になる加速区間比 T1 を求める
            /// </summary>
            /// <returns>T1(範囲内で求まらないときは NaN)</returns>
            public static double SolveAccelRatio(ENUM_CURVE_KIND p_kind, double p_target)
            {
                double lower = SINGLE_DWELL_T1_MIN;
                double upper = SINGLE_DWELL_T1_MAX;
                if (p_target < EndAccelMagnitude(p_kind, lower) || EndAccelMagnitude(p_kind, upper) < p_target)
                {
                    return double.NaN;
                }
                for (int i = 0; i < SOLVE_ITERATION; i++)
                {
                    double middle = (lower + upper) / 2.0;
                    if (EndAccelMagnitude(p_kind, middle) < p_target)
                    {
                        lower = middle;
                    }
                    else
                    {
                        upper = middle;
                    }
                }
                return (lower + upper) / 2.0;
            }

            /// <summary>
            /// τ での変位・速度・加速度・躍度(正規化)を求める
            /// </summary>
            public void Evaluate(double p_tau, out double p_s, out double p_v, out double p_a, out double p_j)
            {
                double tau = Math.Max(0.0, Math.Min(1.0, p_tau));
                if (m_isReverse)
                {
                    EvaluateForward(1.0 - tau, out p_s, out p_v, out p_a, out p_j);
                    p_s = 1.0 - p_s;
                    p_a = -p_a;
                }
                else
                {
                    EvaluateForward(tau, out p_s, out p_v, out p_a, out p_j);
                }
            }

            #endregion

            #region 内部メソッド

            /// <summary>
            /// 時間反転前の曲線を求める
            /// </summary>
            private void EvaluateForward(double t, out double s, out double v, out double a, out double j)
            {
                if (m_segments != null)
                {
                    EvaluateSegments(t, out s, out v, out a, out j);
                    s *= m_scale;
                    v *= m_scale;
                    a *= m_scale;
                    j *= m_scale;
                    return;
                }

                const double PI = Math.PI;
                switch (m_kind)
                {
                    case ENUM_CURVE_KIND.F1:
                        // 等加速度(放物線)
                        if (t < 0.5)
                        {
                            s = 2.0 * t * t;
                            v = 4.0 * t;
                            a = 4.0;
                        }
                        else
                        {
                            s = 1.0 - 2.0 * (1.0 - t) * (1.0 - t);
                            v = 4.0 * (1.0 - t);
                            a = -4.0;
                        }
                        j = 0.0;
                        break;
                    case ENUM_CURVE_KIND.F2:
                        // 単弦
                        s = (1.0 - Math.Cos(PI * t)) / 2.0;
                        v = PI / 2.0 * Math.Sin(PI * t);
                        a = PI * PI / 2.0 * Math.Cos(PI * t);
                        j = -PI * PI * PI / 2.0 * Math.Sin(PI * t);
                        break;
                    case ENUM_CURVE_KIND.F3:
                        // サイクロイド
                        s = t - Math.Sin(2.0 * PI * t) / (2.0 * PI);
                        v = 1.0 - Math.Cos(2.0 * PI * t);
                        a = 2.0 * PI * Math.Sin(2.0 * PI * t);
                        j = 4.0 * PI * PI * Math.Cos(2.0 * PI * t);
                        break;
                    case ENUM_CURVE_KIND.F11:
                        // 複弦(始点停留)
                        s = ((1.0 - Math.Cos(PI * t)) - (1.0 - Math.Cos(2.0 * PI * t)) / 4.0) / 2.0;
                        v = (PI * Math.Sin(PI * t) - PI / 2.0 * Math.Sin(2.0 * PI * t)) / 2.0;
                        a = PI * PI * (Math.Cos(PI * t) - Math.Cos(2.0 * PI * t)) / 2.0;
                        j = PI * PI * PI * (-Math.Sin(PI * t) + 2.0 * Math.Sin(2.0 * PI * t)) / 2.0;
                        break;
                    case ENUM_CURVE_KIND.F15:
                        // 7次多項式(4-5-6-7)
                        {
                            double t2 = t * t, t3 = t2 * t, t4 = t3 * t;
                            s = t4 * (35.0 - 84.0 * t + 70.0 * t2 - 20.0 * t3);
                            v = t3 * (140.0 - 420.0 * t + 420.0 * t2 - 140.0 * t3);
                            a = t2 * (420.0 - 1680.0 * t + 2100.0 * t2 - 840.0 * t3);
                            j = t * (840.0 - 5040.0 * t + 8400.0 * t2 - 4200.0 * t3);
                        }
                        break;
                    case ENUM_CURVE_KIND.ACC92:
                        // 5次多項式(3-4-5)
                        {
                            double t2 = t * t, t3 = t2 * t;
                            s = t3 * (10.0 - 15.0 * t + 6.0 * t2);
                            v = t2 * (30.0 - 60.0 * t + 30.0 * t2);
                            a = t * (60.0 - 180.0 * t + 120.0 * t2);
                            j = 60.0 - 360.0 * t + 360.0 * t2;
                        }
                        break;
                    default:
                        // 等速
                        s = t;
                        v = 1.0;
                        a = 0.0;
                        j = 0.0;
                        break;
                }
            }

            /// <summary>
            /// 加速度区分から求める(倍率前)
            /// </summary>
            private void EvaluateSegments(double t, out double s, out double v, out double a, out double j)
            {
                TAccelSegment segment = m_segments[0];
                foreach (TAccelSegment candidate in m_segments)
                {
                    if (candidate.start <= t)
                    {
                        segment = candidate;
                    }
                }
                EvaluateSegment(segment, t - segment.start, out s, out v, out a, out j);
            }

            /// <summary>
            /// 1区分の x(区分始端からの位置)での値
            /// </summary>
            private static void EvaluateSegment(TAccelSegment p_seg, double x, out double s, out double v, out double a, out double j)
            {
                a = p_seg.k;
                v = p_seg.v0 + p_seg.k * x;
                s = p_seg.s0 + p_seg.v0 * x + p_seg.k * x * x / 2.0;
                j = 0.0;
                if (p_seg.omega != 0.0 && p_seg.b != 0.0)
                {
                    double w = p_seg.omega;
                    double angle = w * x + p_seg.phi;
                    a += p_seg.b * Math.Sin(angle);
                    v -= p_seg.b / w * (Math.Cos(angle) - Math.Cos(p_seg.phi));
                    s -= p_seg.b / w * ((Math.Sin(angle) - Math.Sin(p_seg.phi)) / w - x * Math.Cos(p_seg.phi));
                    j = p_seg.b * w * Math.Cos(angle);
                }
            }

            /// <summary>
            /// 区分の始端の速度・変位を順に積分して入れ、終端の変位を返す
            /// </summary>
            private static double Integrate(List<TAccelSegment> p_segments, out double p_endVelocity)
            {
                double v = 0.0;
                double s = 0.0;
                for (int i = 0; i < p_segments.Count; i++)
                {
                    TAccelSegment segment = p_segments[i];
                    segment.v0 = v;
                    segment.s0 = s;
                    p_segments[i] = segment;
                    double a, j;
                    EvaluateSegment(segment, segment.width, out s, out v, out a, out j);
                }
                p_endVelocity = v;
                return s;
            }

            /// <summary>
            /// 山の面積(振幅1、山の長さ1)
            /// </summary>
            private static double LobeArea(TLobePiece[] p_lobe)
            {
                double area = 0.0;
                foreach (TLobePiece piece in p_lobe)
                {
                    area += piece.k * piece.width;
                    if (piece.omega != 0.0)
                    {
                        area += piece.b / piece.omega * (Math.Cos(piece.phi) - Math.Cos(piece.omega * piece.width + piece.phi));
                    }
                }
                return area;
            }

            /// <summary>
            /// 正の山(振幅1)と負の山を並べる。負の山の振幅は速度が終端で0になるように決め、間は加速度0とする
            /// </summary>
            private static List<TAccelSegment> MakeTwoLobes(TLobePiece[] p_first, double p_firstStart, double p_firstLength,
                TLobePiece[] p_second, double p_secondStart, double p_secondLength)
            {
                List<TAccelSegment> segments = new List<TAccelSegment>();
                AddLobe(segments, p_first, p_firstStart, p_firstLength, 1.0);
                double firstEnd = p_firstStart + p_firstLength;
                if (firstEnd < p_secondStart)
                {
                    segments.Add(new TAccelSegment() { start = firstEnd, width = p_secondStart - firstEnd });
                }
                double amplitude = -(p_firstLength * LobeArea(p_first)) / (p_secondLength * LobeArea(p_second));
                AddLobe(segments, p_second, p_secondStart, p_secondLength, amplitude);
                return segments;
            }

            /// <summary>
            /// 山を τ の区分にして加える
            /// </summary>
            private static void AddLobe(List<TAccelSegment> p_segments, TLobePiece[] p_lobe, double p_start, double p_length, double p_amplitude)
            {
                foreach (TLobePiece piece in p_lobe)
                {
                    p_segments.Add(new TAccelSegment()
                    {
                        start = p_start + piece.x0 * p_length,
                        width = piece.width * p_length,
                        k = piece.k * p_amplitude,
                        b = piece.b * p_amplitude,
                        omega = piece.omega / p_length,
                        phi = piece.phi,
                    });
                }
            }

            /// <summary>
            /// 片停留曲線の正の山と減速側
            /// </summary>
            private static void GetSingleDwellPieces(ENUM_CURVE_KIND p_kind, out TLobePiece[] p_lobe, out TLobePiece[] p_approach)
            {
                switch (p_kind)
                {
                    case ENUM_CURVE_KIND.F18:
                    case ENUM_CURVE_KIND.F19:
                        p_lobe = LOBE_TRAPEZOID;
                        p_approach = APPROACH_TRAPEZOID;
                        break;
                    case ENUM_CURVE_KIND.F20:
                    case ENUM_CURVE_KIND.F21:
                        p_lobe = LOBE_MOD_SINE;
                        p_approach = APPROACH_SINE;
                        break;
                    case ENUM_CURVE_KIND.F22:
                        p_lobe = LOBE_TRAPEZOID;
                        p_approach = APPROACH_SINE;
                        break;
                    default:
                        p_lobe = LOBE_SINE;
                        p_approach = APPROACH_SINE;
                        break;
                }
            }

            /// <summary>
            /// 正負の加速度の最大値が等しくなる(m=1)加速区間比
            /// </summary>
            private static double EqualPeakRatio(TLobePiece[] p_lobe, TLobePiece[] p_approach)
            {
                double lobeArea = LobeArea(p_lobe);
                double approachArea = LobeArea(p_approach);
                return approachArea / (lobeArea + approachArea);
            }

            /// <summary>
            /// 始点停留の片停留曲線の終端の正規化加速度の大きさ
            /// </summary>
            private static double EndAccelMagnitude(ENUM_CURVE_KIND p_kind, double p_ratio)
            {
                double s, v, a, j;
                Create(p_kind, false, p_ratio).Evaluate(1.0, out s, out v, out a, out j);
                return Math.Abs(a);
            }

            #endregion
        }

        #endregion
    }
}
