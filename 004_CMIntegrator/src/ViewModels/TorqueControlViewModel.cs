/*
 * Builds the list of axis parameters shown by the torque control view from the document's
 * supplement groups and axis list. Initialize detaches the old handlers and clears the old list,
 * then collects the used supplement group axes in group order. It appends the remaining
 * non-encoder axes numbered 64 or below, binds the new list and reattaches handlers to it. With no
 * document, the constructor only seeds one empty parameter. When nothing qualifies, the first
 * parameter numbered above 100 is shown and the main frame's torque control cell visibility is
 * switched on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using CMIntegrator.Models;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// トルク制御ビューのViewModel
    /// </summary>
    public class TorqueControlViewModel : UserControlViewModel
    {
        #region フィールド
        /// <summary>軸の一覧</summary>
        private AxisList m_axies;
        /// <summary>トルク指令パラメータ一覧</summary>
        private AxisParameterList m_params;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// インスタンスを生成する。
        /// </summary>
        public TorqueControlViewModel()
        {
            // 途中でバックエンドを切り替えるので、それぞれのバックエンドから参照出来るようにインスタンスを保持
            if ( null == App.Doc )
            {
                // プレゼンテーションのみモードの場合には、フレームを保持
                AxisParameters = new AxisParameterList();
                AxisParameters.Add( new AxisParameter() );
                // Returning here leaves the instance unregistered on App.Doc; Initialize reads
                // App.Doc unconditionally, so it needs a document.
                return;
            }

            App.Doc.TorqueControlView = this;
        }
        #endregion

        #region バインドプロパティ
        /// <summary>
        /// トルク指令パラメータ一覧を取得・設定する。
        /// </summary>
        public AxisParameterList AxisParameters
        {
            get { return m_params; }
            set
            {
                m_params = value;
                // The notification is raised on every assignment, even with the same list
                // instance, which the fallback path in Initialize relies on to refresh the
                // binding.
                RaisePropertyChanged( "AxisParameters" );
            }
        }

        public ObservableCollection<KeyValuePair<string, AxisParameter.LimitEnabledFlag>> TorqueLimitEnabledFlagItems
        {
            get
            {
                // A fresh collection is built on every get, holding two pairs of resource text and
                // flag: Disabled first, then Enabled.
                ObservableCollection<KeyValuePair<string, AxisParameter.LimitEnabledFlag>> list = new ObservableCollection<KeyValuePair<string, AxisParameter.LimitEnabledFlag>>();
                list.Add( new KeyValuePair<string, AxisParameter.LimitEnabledFlag>( Properties.Resources.CM0000_00_00300, AxisParameter.LimitEnabledFlag.Disabled ) );
                list.Add( new KeyValuePair<string, AxisParameter.LimitEnabledFlag>( Properties.Resources.CM0000_00_00310, AxisParameter.LimitEnabledFlag.Enabled ) );
                return list;
            }
        }
        #endregion

        #region メソッド
        #region パブリックメソッド
        #region UserControlViewModelの実装

        /// <summary>
        /// 各ビューの初期化を行う。
        /// </summary>
        public override void Initialize()
        {
            // Handlers come off the current list before it is cleared, so its items stop reporting
            // here; AddListerHandler later attaches to the replacement list.
            RemoveListerHandler();

            if ( null != m_params )
            {
                m_params.Clear();
            }

            // トルク指令パラメータ一覧を初期化する
            AxisParameterList paramListTemp = new AxisParameterList();

            // トルク指令パラメータ用の軸一覧を初期化する
            List<Int32> axisNoList = new List<Int32>();

            // 補助軸グループ一覧を取得する
            SupplementGroupList supGroupList = App.Doc.SupplementGroupList;

            // 使用する補助軸の軸No一覧を作成する
            for ( Int32 i = 0; i < supGroupList.Count; i++ )
            {
                // Each group is treated as four slots, and its first used ones are taken from the
                // front of AxisList; for example, FreeAxisCount 1 yields the axes at indices 0, 1
                // and 2.
                Int32 axisCount = 4 - supGroupList[i].FreeAxisCount;
                for ( Int32 j = 0; j < axisCount; j++ )
                {
                    Axis axis = supGroupList[i].AxisList[j];
                    axisNoList.Add( axis.No );
                }
            }

            // 軸の一覧からトルク指令パラメータ一覧を取得する
            m_axies = App.Doc.AxisList;
            AxisParameterList axisParamList = m_axies.AxisParamList;

            // 使用する補助軸を「手先効果器」から順序良く集める
            for ( Int32 i = 0; i < axisNoList.Count; i++ )
            {
                // Group axes numbered above 100 are dropped, and the rest keep their group order
                // ahead of every other axis.
                Int32 axisNo = axisNoList[i];

                // 仮想実軸はトルク切替対象外なのでスキップ
                if ( 100 < axisNo )
                {
                    continue;
                }

                // トルク指令パラメータ一覧から、軸Noが一致するものを抽出する
                for ( Int32 j = 0; j < axisParamList.Count; j++ )
                {
                    AxisParameter axisParam = (AxisParameter)axisParamList[j];
                    if ( axisNo == axisParam.No )
                    {
                        // バインド用のトルク指令パラメータ一覧に追加
                        paramListTemp.Add( axisParam );
                        // Only the first parameter with a matching number is taken.
                        break;
                    }
                }
            }

            // 残りの軸を順序良く集める
            for ( Int32 i = 0; i < axisParamList.Count; i++ )
            {
                AxisParameter axisParam = (AxisParameter)axisParamList[i];   // 軸パラメータ

                // エンコーダ軸・仮想軸はトルク切替対象外なのでスキップ
                Int32 axisNo = axisParam.No;
                // For example, a non-encoder axis numbered 64 continues to the next check, while
                // 65 is skipped.
                if ( true == axisParam.IsEncoderAxis || 64 < axisNo )
                {
                    continue;
                }

                // 一致軸は今回対象外なのでスキップ
                if ( true == axisNoList.Contains( axisNo ) )
                {
                    // This keeps an axis already added from its group from appearing twice.
                    continue;
                }

                // バインド用のトルク指令パラメータ一覧に追加
                paramListTemp.Add( axisParam );
            }

            AxisParameters = paramListTemp;

            AddListerHandler( m_params );

            // If the list is empty and no parameter is numbered above 100, neither visibility call
            // runs and the view stays bound to the empty list.
            if ( paramListTemp.Count() == 0 )
            {
                var limit_prm = App.Doc.AxisList.AxisParamList.Where( p => 100 < p.No );
                if ( 0 < limit_prm.Count() )
                {
                    paramListTemp.Add( limit_prm.ElementAt( 0 ) );
                    // The same list is assigned again only to raise the change notification after
                    // the fallback item is added.
                    AxisParameters = paramListTemp;
                    App.Doc.MainFrame.ChangeTorqueControlCellVisibility( true );
                    return;
                }
            }
            else
            {
                // The normal, non-empty case turns the cell visibility off.
                App.Doc.MainFrame.ChangeTorqueControlCellVisibility( false );
            }
        }

        #endregion
        #endregion

        #region オーバーライド
        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
            // Handlers are detached here as well as in Initialize, after the base disposal runs.
            RemoveListerHandler();
        }

        protected override void axis_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            base.axis_PropertyChanged( sender, e );
        }
        #endregion
        #endregion
    }
}
