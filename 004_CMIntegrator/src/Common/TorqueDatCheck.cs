using System;

using CMIntegrator.Common;
using CMIntegrator.Properties;

namespace CMIntegrator.Common
{
    /// <summary>
    /// TrqParam.dat(トルク制御モードデータ)検査クラス
    /// </summary>
    public class TorqueDatCheck
    {
        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrMessage
        {
            get{ return m_ErrMessage; }
        }

        /// <summary>
        /// TrqParam.datの整合性検査
        /// </summary>
        /// <param name="p_errorAxisIndex">エラー軸インデックス</param>
        /// <param name="p_errorParamID">エラー項目ID</param>
        /// <param name="p_isEnableFirmDiffCheck">ファームウェアバージョンによるデータ有効・無効チェックを行う場合:true</param>
        /// <returns>0：正常、-1：異常</returns>
        public int CheckConsistencyAll( out int p_errorAxisIndex, out int p_errorParamID, bool p_isEnableFirmDiffCheck )
        {
            int retStatus = 0;
            p_errorAxisIndex = -1;
            p_errorParamID = -1;

            try
            {
                for ( int axisIndex = 0; axisIndex < App.Doc.AxisList.Count; ++axisIndex )
                {
                    if ( App.Doc.AxisList[ axisIndex ].IsVirtual == true )
                    {// 仮想軸はトルク切替対象外なので見ない
                        continue;
                    }

                    if ( App.Doc.AxisList[ axisIndex ].Parameter.IsEncoderAxis == true )
                    {// エンコーダ軸はトルク切替対象外なので見ない
                        continue;
                    }

                    int errorParamID = 0;
                    if ( CheckAxisParameter( axisIndex, out errorParamID ) != 0 )
                    {
                        p_errorAxisIndex = axisIndex;

                        p_errorParamID = errorParamID;

                        retStatus = -1;

                        break;
                    }
                }
            }
            catch ( Exception e )
            {
                CommonFunc.ProcException( e, true );
                retStatus = -1;
            }

            return retStatus;
        }

        /// <summary>
        /// 軸単位の検査処理
        /// </summary>
        private int CheckAxisParameter( int p_axisIndex, out int p_errorParamID )
        {
            int retStatus = 0;
            p_errorParamID = -1;

            try
            {
                foreach ( TorqueParamItemID paramID in
                    Enum.GetValues( typeof( TorqueParamItemID ) ) )
                {
                    if ( IsEnableParam( paramID ) &&
                        CheckAxisParameterItem( p_axisIndex, paramID ) != 0 )
                    {
                        p_errorParamID = (int)paramID;

                        SetErrMessage( p_axisIndex, paramID );

                        retStatus = -1;

                        break;
                    }
                }
            }
            catch ( Exception e )
            {
                CommonFunc.ProcException( e, true );
                retStatus = -1;
            }

            return retStatus;
        }

        /// <summary>
        /// 項目チェック
        /// </summary>
        private int CheckAxisParameterItem( int p_axisIndex, TorqueParamItemID p_paramID )
        {
            int retStatus = -1;

            try
            {
                CommonConst.ItemType itemType = GetItemType( p_axisIndex, p_paramID );
                if ( itemType == CommonConst.ItemType.ItemTypeNon ||
                    itemType == CommonConst.ItemType.ItemTypeSelNon )
                {// 未決定
                    return 0;
                }

                object value = GetItemValue( p_paramID, App.Doc.AxisList[ p_axisIndex ].Parameter );

                if ( IsItemRange( p_axisIndex, p_paramID, itemType, value ) == true )
                {
                    retStatus = 0;
                }
            }
            catch ( Exception e )
            {
                CommonFunc.ProcException( e, true );
                retStatus = -1;
            }

            return retStatus;
        }

        /// <summary>
        /// パラメータが有効かどうか
        /// </summary>
        private bool IsEnableParam( TorqueParamItemID p_paramID )
        {
            bool retStatus = false;

            try
            {
                retStatus = true;
            }
            catch ( Exception e )
            {
                CommonFunc.ProcException( e, true );
            }

            return retStatus;
        }

        /// <summary>
        /// 項目のタイプを取得
        /// </summary>
        private CommonConst.ItemType GetItemType( int p_axisIndex, TorqueParamItemID p_paramID )
        {
            CommonConst.ItemType retType = CommonConst.ItemType.ItemTypeNon;

            try
            {
                switch ( p_paramID )
                {
                    case TorqueParamItemID.TorqueLimitFlag:
                        retType = CommonConst.ItemType.ItemTypeSelect;
                        break;
                    case TorqueParamItemID.TorqueLimit:
                        if ( App.Doc.AxisList[ p_axisIndex ].Parameter.TorqueLimitFlag ==
                            CMIntegrator.Models.AxisParameter.LimitEnabledFlag.Enabled )
                        {
                            retType = CommonConst.ItemType.ItemTypeDecUFloat;
                        }
                        else
                        {
                            retType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    default:
                        retType = CommonConst.ItemType.ItemTypeNon;
                        break;
                }
            }
            catch ( Exception e )
            {
                CommonFunc.ProcException( e, true );
            }

            return retType;
        }

        /// <summary>
        /// 項目の値を取得(パラメータのプロパティからそのままとってくる)
        /// </summary>
        private object GetItemValue( TorqueParamItemID p_paramID,
            CMIntegrator.Models.AxisParameter p_axisParameter )
        {
            object value = null;

            try
            {
                switch ( p_paramID )
                {
                    case TorqueParamItemID.TorqueLimitFlag:
                        value = p_axisParameter.TorqueLimitFlag;
                        break;
                    case TorqueParamItemID.TorqueLimit:
                        value = p_axisParameter.TorqueLimit;
                        break;

                    default:
                        value = null;
                        break;
                }
            }
            catch ( Exception e )
            {
                CommonFunc.ProcException( e, true );
            }

            return value;
        }

        /// <summary>
        /// 項目値の範囲チェック
        /// </summary>
        private bool IsItemRange( int p_axisIndex, TorqueParamItemID p_paramID,
            CommonConst.ItemType p_itemType, object p_value )
        {
            bool retStatus = true;

            try
            {
                object min = 0;
                object max = 0;
                if ( GetItemRange( p_axisIndex, p_paramID, out min, out max ) == false )
                {
                    retStatus = false;
                    return retStatus;
                }

                switch ( p_itemType )
                {
                    case CommonConst.ItemType.ItemTypeSelect:
                        retStatus = IsIncludeValueInSelectableElements( p_axisIndex,
                            p_paramID, p_value );
                        break;

                    case CommonConst.ItemType.ItemTypeDecUFloat:
                        // unsigned float
                        if ( ( (double)p_value < (double)min ) ||
                            ( (double)max < (double)p_value ) )
                        {
                            retStatus = false;
                        }
                        break;

                    case CommonConst.ItemType.ItemTypeNon:
                        break;
                }
            }
            catch ( Exception e )
            {
                CommonFunc.ProcException( e, true );
                retStatus = false;
            }

            return retStatus;
        }

        /// <summary>
        /// 項目値の範囲とり
        /// </summary>
        private bool GetItemRange( int p_axisIndex, TorqueParamItemID p_paramID, out object p_min,
            out object p_max )
        {
            p_min = null;
            p_max = null;
            bool retStatus = true;

            try
            {
                switch ( p_paramID )
                {
                    case TorqueParamItemID.TorqueLimitFlag:
                        break;

                    case TorqueParamItemID.TorqueLimit:
                        // 定格トルクに対する割合(%) ※軸パラメータのトルク判定値と同じ範囲
                        p_min = TORQUE_LIMIT_MIN;
                        p_max = TORQUE_LIMIT_MAX;
                        break;

                    default:
                        retStatus = false;
                        break;
                }
            }
            catch ( Exception e )
            {
                CommonFunc.ProcException( e, true );
                retStatus = false;
            }

            return retStatus;
        }

        /// <summary>
        /// エラーメッセージ文字列生成
        /// </summary>
        private void SetErrMessage( int p_axisIndex, TorqueParamItemID p_paramID )
        {
            string itemName = string.Empty;
            if ( string.IsNullOrEmpty( m_ErrMessage ) == true )
            {// 一番最初のエラー出力のみ

                switch ( p_paramID )
                {
                    case TorqueParamItemID.TorqueLimitFlag:
                        itemName = TTorqueParamItemName.IDS_TORQUE_PARAM_ITEMNAME01;
                        break;
                    case TorqueParamItemID.TorqueLimit:
                        itemName = TTorqueParamItemName.IDS_TORQUE_PARAM_ITEMNAME02;
                        break;
                }

                int axisNo = App.Doc.AxisList[ p_axisIndex ].No;
                string paramFileName = string.Empty;
                if ( axisNo <= 64 )
                {
                    paramFileName = string.Format( TTorqueParamItemName.IDS_TORQUE_PARAM_ITEMNAME03, axisNo );
                }
                else
                {
                    paramFileName = string.Format( TTorqueParamItemName.IDS_TORQUE_PARAM_ITEMNAME04, axisNo-100 );
                }

                m_ErrMessage = paramFileName + " - " + itemName + TTorqueParamItemName.IDS_TORQUE_PARAM_ITEMNAME00;
            }
        }

        /// <summary>
        /// 選択可能な値が含まれているかどうか
        /// </summary>
        private bool IsIncludeValueInSelectableElements( int p_axisIndex,
            TorqueParamItemID p_paramID, object p_value )
        {
            bool retStatus = false;

            switch ( p_paramID )
            {
                case TorqueParamItemID.TorqueLimitFlag:
                    retStatus = Enum.IsDefined( typeof( CMIntegrator.Models.AxisParameter.LimitEnabledFlag ), p_value );
                    break;
            }

            return retStatus;
        }

        // トルク制限値の下限(%)
        private const double TORQUE_LIMIT_MIN = 0.0;

        // トルク制限値の上限(%)
        private const double TORQUE_LIMIT_MAX = 500.0;

        // エラーメッセージ
        private string m_ErrMessage = string.Empty;

        /// <summary>
        /// パラメータ項目名
        /// </summary>
        /// <remarks>パラメータ項目で決まる文字列なのでクラス外参照の必要ないのでネストクラスにしておく</remarks>
        public struct TTorqueParamItemName
        {
            public static readonly string IDS_TORQUE_PARAM_ITEMNAME00 = Resources.DM0000_04_00060; // エラーメッセージ末尾文言
            public static readonly string IDS_TORQUE_PARAM_ITEMNAME01 = Resources.XM6007_00_00010; // トルク制限有効/無効
            public static readonly string IDS_TORQUE_PARAM_ITEMNAME02 = Resources.XM6007_00_00040; // トルク制限値
            public static readonly string IDS_TORQUE_PARAM_ITEMNAME03 = Resources.CM0000_00_00230; // 軸名(実軸)
            public static readonly string IDS_TORQUE_PARAM_ITEMNAME04 = Resources.CM6003_00_00090; // 軸名(仮想軸)
        }

        /// <summary>
        /// パラメータID
        /// </summary>
        /// <remarks>パラメータ項目で決まるEnumなのでクラス外参照の必要ないのでネストクラスにしておく</remarks>
        public enum TorqueParamItemID : int
        {
            TorqueLimitFlag = 0,
            TorqueLimit = 1
        }
    }
}
