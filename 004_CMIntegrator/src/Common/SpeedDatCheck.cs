/*
 * Checks the speed parameters of each non-virtual axis in the application document and builds an
 * error message for the first item that fails. CheckConsistencyAll walks the axis list and passes
 * each real axis to CheckAxisParameter, which walks the SpeedParamItemID values in ascending
 * order. Each item gets its type from GetItemType and its value from GetItemValue, and IsItemRange
 * judges it against the bounds from GetItemRange or against the declared enum members. The first
 * failure stops both loops and is reported through out parameters as a list index and an item ID;
 * it also fills m_ErrMessage, which ErrMessage exposes. Status codes are 0 for pass and -1 for a
 * failure or a caught exception.
 */
using System;

using CMIntegrator.Common;
using CMIntegrator.Properties;

namespace CMIntegrator.Common
{
    /// <summary>
    /// speed.dat検査クラス
    /// </summary>
    public class SpeedDatCheck
    {
        /// <summary>
        /// Holds the text that SetErrMessage built for the first failing item, and stays empty
        /// while every check has passed.
        /// </summary>
        public string ErrMessage
        {
            get{ return m_ErrMessage; }
        }

        /// <summary>
        /// speed.datの整合性検査
        /// </summary>
        public int CheckConsistencyAll( out int p_errorAxisIndex, out int p_errorParamID )
        {
            int retStatus = 0;
            // Both outputs stay -1 when every checked axis passes.
            p_errorAxisIndex = -1;
            p_errorParamID = -1;

            try
            {
                for ( int axisIndex = 0; axisIndex < App.Doc.AxisList.Count; ++axisIndex )
                {
                    // A virtual axis is skipped, so its index is never reported.
                    if ( App.Doc.AxisList[ axisIndex ].IsVirtual == true )
                    {// 仮想軸は見ない
                        continue;
                    }

                    int errorParamID = 0;
                    if ( CheckAxisParameter( axisIndex, out errorParamID ) != 0 )
                    {
                        // This is the position in AxisList, not the axis No that SetErrMessage
                        // puts into the message.
                        p_errorAxisIndex = axisIndex;

                        p_errorParamID = errorParamID;

                        retStatus = -1;

                        // Only the first failing axis is reported; later axes are not checked.
                        break;
                    }
                }
            }
            catch ( Exception e )
            {
                // An exception in this loop returns -1 and keeps whichever outputs were already
                // set.
                CommonFunc.ProcException( e, true );
                retStatus = -1;
            }

            return retStatus;
        }

        /// <summary>
        /// パラメータIDから行インデックスを取得
        /// </summary>
        private int GetRowIndex( SpeedParamItemID p_paramID )
        {
            // パラメータIDを行インデックスにそのまま転用
            return (int)p_paramID;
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
                // Enum.GetValues returns the members sorted by value, so SpeedLimitFlag (0) is
                // checked before SpeedLimit (1), whose type depends on that flag.
                foreach ( SpeedParamItemID paramID in
                    Enum.GetValues( typeof( SpeedParamItemID ) ) )
                {
                    // IsEnableParam returns true for every ID, so every item reaches
                    // CheckAxisParameterItem.
                    if ( IsEnableParam( paramID ) &&
                        CheckAxisParameterItem( p_axisIndex, paramID ) != 0 )
                    {
                        p_errorParamID = (int)paramID;

                        // The message is written only if no earlier failure has already set it.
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
        private int CheckAxisParameterItem( int p_axisIndex, SpeedParamItemID p_paramID )
        {
            // Starts as a failure, so a value out of range returns -1 without another assignment.
            int retStatus = -1;

            try
            {
                CommonConst.ItemType itemType = GetItemType( p_axisIndex, p_paramID );
                // An untyped item counts as passing without its value being read. An example is
                // SpeedLimit while its flag is not Enabled.
                if ( itemType == CommonConst.ItemType.ItemTypeNon ||
                    itemType == CommonConst.ItemType.ItemTypeSelNon )
                {// 未決定
                    return 0;
                }

                // The value is boxed from the axis's Parameter and keeps the property's own type.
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
        private bool IsEnableParam( SpeedParamItemID p_paramID )
        {
            bool retStatus = false;

            try
            {
                // Every ID is reported as enabled.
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
        private CommonConst.ItemType GetItemType( int p_axisIndex, SpeedParamItemID p_paramID )
        {
            CommonConst.ItemType retType = CommonConst.ItemType.ItemTypeNon;

            try
            {
                switch ( p_paramID )
                {
                    case SpeedParamItemID.SpeedLimitFlag:
                        retType = CommonConst.ItemType.ItemTypeSelect;
                        break;
                    case SpeedParamItemID.SpeedLimit:
                        // SpeedLimit is checked as an unsigned number only when the same axis's
                        // SpeedLimitFlag is Enabled; any other flag value leaves it untyped, and
                        // CheckAxisParameterItem then passes it.
                        if ( App.Doc.AxisList[ p_axisIndex ].Parameter.SpeedLimitFlag == 
                            CMIntegrator.Models.AxisParameter.LimitEnabledFlag.Enabled )
                        {
                            retType = CommonConst.ItemType.ItemTypeDecUInt;
                        }
                        else
                        {
                            retType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    // An ID without a case is untyped and so passes.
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
        private object GetItemValue( SpeedParamItemID p_paramID,
            CMIntegrator.Models.AxisParameter p_axisParameter )
        {
            object value = null;

            try
            {
                // IsItemRange relies on the boxed type returned here, because it unboxes the value
                // or tests it against the enum.
                switch ( p_paramID )
                {
                    case SpeedParamItemID.SpeedLimitFlag:
                        value = p_axisParameter.SpeedLimitFlag;
                        break;
                    case SpeedParamItemID.SpeedLimit:
                        value = p_axisParameter.SpeedLimit;
                        break;

                    default:
                        // An ID without a case yields null.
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
        private bool IsItemRange( int p_axisIndex, SpeedParamItemID p_paramID,
            CommonConst.ItemType p_itemType, object p_value )
        {
            bool retStatus = true;

            try
            {
                object min = 0;
                object max = 0;
                // An ID unknown to GetItemRange fails here before its type is looked at.
                // SpeedLimitFlag passes this step with null bounds, which the select branch does
                // not use.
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

                    // Unboxing with (uint) needs p_value, min and max to be boxed uint; any other
                    // boxed type throws InvalidCastException, and the catch below turns that into
                    // false. Example: a SpeedLimit of 5000 gives 0 <= 5000 <= 4294967295, so it
                    // passes.
                    case CommonConst.ItemType.ItemTypeDecUInt:
                        // unsigned
                        if ( ( (uint)p_value < (uint)min ) ||
                            ( (uint)max < (uint)p_value ) )
                        {
                            retStatus = false;
                        }
                        break;

                    // An untyped item needs no check and keeps true.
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
        private bool GetItemRange( int p_axisIndex, SpeedParamItemID p_paramID, out object p_min,
            out object p_max )
        {
            p_min = null;
            p_max = null;
            bool retStatus = true;

            try
            {
                switch ( p_paramID )
                {
                    case SpeedParamItemID.SpeedLimitFlag:
                        // A select item has no numeric range. Returning true with null bounds lets
                        // IsItemRange go on to the enum test.
                        break;

                    case SpeedParamItemID.SpeedLimit:
                        // The bounds span the whole uint range, so any uint value lies within
                        // them.
                        p_min = unchecked( (uint)0 );
                        p_max = unchecked( uint.MaxValue );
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
        private void SetErrMessage( int p_axisIndex, SpeedParamItemID p_paramID )
        {
            string itemName = string.Empty;
            // Only the first failure is recorded. Later calls leave the message as it is, because
            // nothing in this class clears it.
            if ( string.IsNullOrEmpty( m_ErrMessage ) == true )
            {// 一番最初のエラー出力のみ

                switch ( p_paramID )
                {
                    case SpeedParamItemID.SpeedLimitFlag:
                        itemName = TSpeedParamItemName.IDS_SPEED_PARAM_ITEMNAME01;
                        break;
                    case SpeedParamItemID.SpeedLimit:
                        itemName = TSpeedParamItemName.IDS_SPEED_PARAM_ITEMNAME02;
                        break;
                }

                int axisNo = App.Doc.AxisList[ p_axisIndex ].No;
                string paramFileName = string.Empty;
                // Axis numbers up to 64 use one format with the number as it is. Larger numbers
                // use a second format with 100 subtracted; for example, No 103 is written as 3.
                if ( axisNo <= 64 )
                {
                    paramFileName = string.Format( TSpeedParamItemName.IDS_SPEED_PARAM_ITEMNAME03, axisNo );
                }
                else
                {
                    paramFileName = string.Format( TSpeedParamItemName.IDS_SPEED_PARAM_ITEMNAME04, axisNo-100 );
                }

                // The message is the file name, " - ", the item name, then the trailing resource
                // text. The item name stays empty for an ID without a case.
                m_ErrMessage = paramFileName + " - " + itemName + TSpeedParamItemName.IDS_SPEED_PARAM_ITEMNAME00;
            }
        }

        /// <summary>
        /// przのSpecに選択可能な値が含まれているかどうか
        /// </summary>
        private bool IsIncludeValueInSelectableElements( int p_axisIndex,
            SpeedParamItemID p_paramID, object p_value )
        {
            // Any item ID other than SpeedLimitFlag is not selectable and yields false.
            bool retStatus = false;

            switch ( p_paramID )
            {
                case SpeedParamItemID.SpeedLimitFlag:
                    // Enum.IsDefined takes the boxed LimitEnabledFlag and is true only when its
                    // numeric value equals a declared member, so a flag holding an undeclared
                    // number fails.
                    retStatus = Enum.IsDefined( typeof( CMIntegrator.Models.AxisParameter.LimitEnabledFlag ), p_value );
                    break;
            }

            return retStatus;
        }

        // エラーメッセージ
        private string m_ErrMessage = string.Empty;

        /// <summary>
        /// パラメータ項目名
        /// </summary>
        /// <remarks>コードがごちゃごちゃするのでパラメータ項目で決まる文字列なのでクラス外参照の必要ないのでネストクラスにしておく</remarks>
        public struct TSpeedParamItemName
        {
            /// <summary>
            /// SetErrMessage uses these resource strings. 00 is appended after the item name, 01
            /// and 02 name the two items, and 03 and 04 are format strings that take the axis
            /// number.
            /// </summary>
            public static readonly string IDS_SPEED_PARAM_ITEMNAME00 = Resources.DM0000_04_00060; //見直し済み	@0391B
            public static readonly string IDS_SPEED_PARAM_ITEMNAME01 = Resources.DM5001_04_01370; //見直し済み	@0391B
            public static readonly string IDS_SPEED_PARAM_ITEMNAME02 = Resources.DM5001_04_01380; //見直し済み	@0391B
            public static readonly string IDS_SPEED_PARAM_ITEMNAME03 = Resources.CM0000_00_00230; //見直し済み	@0391B
            public static readonly string IDS_SPEED_PARAM_ITEMNAME04 = Resources.CM6003_00_00090; //見直し済み	@0391B
        }

        /// <summary>
        /// パラメータID
        /// </summary>
        /// <remarks>コードがごちゃごちゃするのでパラメータ項目で決まるEnumなのでクラス外参照の必要ないのでネストクラスにしておく</remarks>
        public enum SpeedParamItemID : int
        {
            /// <summary>
            /// These values serve as row indices through GetRowIndex, and they set the order in
            /// which CheckAxisParameter checks the items.
            /// </summary>
            SpeedLimitFlag = 0,
            SpeedLimit = 1
        }
    }
}
