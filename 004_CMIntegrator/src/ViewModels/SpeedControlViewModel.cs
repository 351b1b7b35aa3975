/*
 * Builds the axis parameter list that the speed control view shows, taking its data from the
 * document in App.Doc. Initialize collects the axes used by every supplement group and keeps those
 * numbered 100 or below. It then appends the remaining axes numbered below 65 and publishes the
 * result through AxisParameters, re-registering the change listeners. If nothing is collected, it
 * shows the first axis numbered above 100 instead and tells the main frame to switch its speed
 * control cells. The constructor registers this instance with App.Doc, or falls back to one
 * default parameter when there is no document.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using CMIntegrator.Models;
using CMIntegrator.Common;
using CMIntegrator.Properties;
using System;

namespace CMIntegrator.ViewModels
{
    public class SpeedControlViewModel : UserControlViewModel
    {
        #region 変数
        // 軸リスト
        private AxisList m_axies;

        /// <summary>
        /// 軸設定パラメータ群
        /// </summary>
        private AxisParameterList m_params;
        #endregion 変数



        #region プロパティ
        /// <summary>
        /// 軸設定パラメータ群
        /// </summary>
        public AxisParameterList AxisParameters
        {
            get
            {
                return m_params;
            }
            set
            {
                m_params = value;

                // プロパティ変更を通知
                RaisePropertyChanged("AxisParameters");
            }
        }
        /// <summary>
        /// AxisParameter.LimitEnabledFlagのListBox
        /// </summary>
        public ObservableCollection<KeyValuePair<string, AxisParameter.LimitEnabledFlag>> LimitEnabledFlagItems
        {
            get
            {
                return new ObservableCollection<KeyValuePair<string, AxisParameter.LimitEnabledFlag>>()
                {
                    new KeyValuePair<string, AxisParameter.LimitEnabledFlag>(Resources.CM0000_00_00300, AxisParameter.LimitEnabledFlag.Disabled),
                    new KeyValuePair<string, AxisParameter.LimitEnabledFlag>(Resources.CM0000_00_00310, AxisParameter.LimitEnabledFlag.Enabled)
                };
            }
        }
        #endregion プロパティ



        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SpeedControlViewModel()
        {
            // Without a document, a one-item list gives the bindings something to show.
            if (App.Doc != null)
            {
                App.Doc.SpeedControlView = this;
            }
            else
            {
                this.AxisParameters = new AxisParameterList() {
                    new AxisParameter(),
                };
            }
            return;
        }
        #endregion コンストラクタ


        #region publicメソッド

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            // リスナーハンドラの登録解除
            RemoveListerHandler();

            if (m_params != null)
            {
                m_params.Clear();
            }
            AxisParameterList spdlist = new AxisParameterList();
            List<int> vdlylist = new List<int>();
            // 選択されたスロットの補間グループが使用している軸のみ追加
            SupplementGroupList groups = App.Doc.SupplementGroupList;
            for (int i = 0; i < groups.Count; i++)
            {
                // Only the first 4 - FreeAxisCount entries of a group's AxisList count as used,
                // e.g. FreeAxisCount 1 takes indices 0 to 2.
                for (int j = 0; j < 4 - groups[i].FreeAxisCount; j++)
                {
                    Axis item = groups[i].AxisList[j];
                    vdlylist.Add(item.No);
                }
            }

            m_axies = App.Doc.AxisList;
            AxisParameterList axisParamList = m_axies.AxisParamList;
            for (int i = 0; i < vdlylist.Count; i++)
            {
                int num = vdlylist[i];

                //軸番号が101以上の場合は対象外
                if (num > 100)
                {
                    continue;
                }

                //軸リストから対象の軸を抽出し軸設定リストに追加
                for (int j = 0; j < axisParamList.Count; j++)
                {
                    // Matching is by No, and the search stops at the first parameter with that
                    // number.
                    var model = (AxisParameter)axisParamList[j];
                    if (num == model.No)
                    {
                        spdlist.Add(model);
                        break;
                    }
                }
            } 

            // 追加モジュールを除くフリー軸も加える
            for (int i = 0; i < axisParamList.Count; i++)
            {
                var model = (AxisParameter)axisParamList[i];
                // Unused axes below 65 are appended after the group axes, so the list shows group
                // axes first and free ones after them.
                if (model.No < 65 && !vdlylist.Contains(model.No))
                {
                    spdlist.Add(model);
                }
            }
            AxisParameters = spdlist;

            // Listeners are attached to the list just published. The fallback branch below adds to
            // and reassigns this same spdlist object.
            AddListerHandler(m_params);
            //速度制御が使っている軸なし／全スロットに補間が無い
            if (spdlist.Count() == 0)
            {
                var queryParams = App.Doc.AxisList.AxisParamList.Where(p => (100 < p.No));
                // If there is no axis above 100 either, the list stays empty and
                // ChangeSpeedControlCellVisibility is not called at all.
                if (0 < queryParams.Count())
                {
                    spdlist.Add(queryParams.ElementAt(0));
                    AxisParameters = spdlist;
                    App.Doc.MainFrame.ChangeSpeedControlCellVisibility(true);
                }
            }
            else
            {
                App.Doc.MainFrame.ChangeSpeedControlCellVisibility(false);
            }
        }


        #endregion publicメソッド



        #region protectedメソッド

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">false:ファイナライザから破棄</param>
        protected override void Dispose(bool disposing)
        {
            // Listener removal happens here after base disposal, as well as at the start of every
            // Initialize.
            base.Dispose(disposing);

            // リスナーハンドラの登録解除
            RemoveListerHandler();
        }

        /// <summary>
        /// axis_PropertyChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void axis_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.axis_PropertyChanged(sender, e);

        }
        #endregion protectedメソッド
    }
}
