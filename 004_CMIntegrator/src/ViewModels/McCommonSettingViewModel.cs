/*
 * Backs the shared-data settings tab by holding one McCommonSetting model, a one-element list
 * wrapping that same model, and fixed label/value pairs for each combo box. The constructor takes
 * one of two paths. When App.Doc is null, it builds and initialises a standalone model and stops
 * there. Otherwise it registers itself as App.Doc.McCommonSettingView and calls Initialize, which
 * loads the document's model. The McCommon and McCommonList setters raise a change notification
 * only when the assigned value differs from the stored one, and every combo-box item property
 * builds a fresh collection on each read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
///-------------------------------------------------
///<summary>
///共通データ一覧設定編集の共通格納
///編集中の通番、詳細画面の切替を行う
///</summary>
///<remarks>
/// FileName: McCommonSettingViewModel.cs
/// CreatDate: 2019/04/24
/// Update 2022/02/21
///</remarks>
///-------------------------------------------------
namespace CMIntegrator.ViewModels
{
  /// <summary>
  /// 共用データタブのViewModel
  /// </summary>
  public class McCommonSettingViewModel : ViewModelBase
  {
    #region フィールド
    /// <summary>
    /// 機能共通データ格納変数
    /// </summary>
    private Models.McCommonSetting m_mccommon;

    /// <summary>
    /// 機能共通データ格納リスト
    /// </summary>
    private List<Models.McCommonSetting> m_mccommonlist;
    #endregion

    #region コンストラクタ
    /// <summary>
    /// コンストラクター
    /// </summary>
    public McCommonSettingViewModel()
    {

      //初期起動時はApp.Doc == null
      if (App.Doc == null)
      {
        // Assigning through the setter stores the new object in m_mccommon before the next line
        // runs, so InitializeParameter can be called through the field; reversing these two steps
        // would dereference a null field.
        this.McCommon = new Models.McCommonSetting();
        // Parameters are set up only on this standalone path; in the other path the model comes
        // from App.Doc and is used as it is.
        this.m_mccommon.InitializeParameter();

        // The list holds the same object as McCommon, so anything bound to the list and anything
        // bound to McCommon see and edit one shared model.
        this.McCommonList = new List<Models.McCommonSetting> { McCommon };

        // Returning here skips both the registration on App.Doc and Initialize, which reads
        // App.Doc.McCommon and would fail on the null App.Doc.
        return;
      }

      //自身インスタンス
      App.Doc.McCommonSettingView = this;

      // Runs after the registration line, so App.Doc already points at this view model when
      // McCommon and McCommonList are first set and their change notifications fire.
      this.Initialize();
    }
    #endregion

    #region Propertys
    /// <summary>
    /// 機能共通データ格納変数
    /// </summary>
    public Models.McCommonSetting McCommon
    {
      // Returns the stored model without any lazy creation, so the value is whatever the
      // constructor or Initialize last assigned.
      get { return this.m_mccommon; }
      set
      {
        // Assigning the value already held exits early; for example, calling Initialize again
        // while App.Doc.McCommon is unchanged raises no McCommon notification.
        if(this.m_mccommon == value)
        {
          return;
        }
        this.m_mccommon = value;
        // Raised only after the field is updated, so a listener that reads McCommon in response
        // already sees the new value.
        this.RaisePropertyChanged(nameof(McCommon));
      }
    }

    /// <summary>
    /// 機能共通データ格納リスト
    /// </summary>
    public List<Models.McCommonSetting> McCommonList
    {
      // A plain List<T> raises no notifications of its own, so the view learns of new content only
      // when this property is given a new list.
      get { return this.m_mccommonlist; }
      set
      {
        // List<T> does not overload ==, so this compares references; a new list holding the same
        // model still counts as a change.
        if(this.m_mccommonlist == value)
        {
          return;
        }

        this.m_mccommonlist = value;
        // Because Initialize always builds a new list, every Initialize call ends with this
        // notification, even when the model in the list is unchanged.
        this.RaisePropertyChanged(nameof(McCommonList));
      }
    }

    // コミュニケーションサイクルコンボボックスに表示する内容
    public ObservableCollection<KeyValuePair<string, Models.McCommonSetting.Commcycle>> CommcycleItems
    {
      // The getter has no backing field, so each binding read receives a separate collection and
      // nothing is shared between readers.
      get
      {
        // Unlike the other combo boxes, each label here is the enum member's numeric value
        // converted to a string rather than a resource text, so the displayed text always matches
        // the underlying number.
        return new ObservableCollection<KeyValuePair<string, Models.McCommonSetting.Commcycle>> {
                    new KeyValuePair<string, Models.McCommonSetting.Commcycle> (((int)Models.McCommonSetting.Commcycle.cycle500).ToString(), Models.McCommonSetting.Commcycle.cycle500),
                    new KeyValuePair<string, Models.McCommonSetting.Commcycle> (((int)Models.McCommonSetting.Commcycle.cycle1000).ToString(), Models.McCommonSetting.Commcycle.cycle1000),
                    new KeyValuePair<string, Models.McCommonSetting.Commcycle> (((int)Models.McCommonSetting.Commcycle.cycle2000).ToString(), Models.McCommonSetting.Commcycle.cycle2000),
                    new KeyValuePair<string, Models.McCommonSetting.Commcycle> (((int)Models.McCommonSetting.Commcycle.cycle4000).ToString(), Models.McCommonSetting.Commcycle.cycle4000),
                };
      }
    }

    // エラー時の動作コンボボックスに表示する内容
    public ObservableCollection<KeyValuePair<string, Models.McCommonSetting.ErrorOperation>> ErrorOperationItems
    {
      get
      {
        // The two entries appear in the order written; each pairs a localised resource text with
        // the enum value it stands for.
        return new ObservableCollection<KeyValuePair<string, Models.McCommonSetting.ErrorOperation>> {
                    new KeyValuePair<string, Models.McCommonSetting.ErrorOperation>(CMIntegrator.Properties.Resources.CM6008_00_00090,
                        Models.McCommonSetting.ErrorOperation.AxisOperationContinue),
                    new KeyValuePair<string, Models.McCommonSetting.ErrorOperation>(CMIntegrator.Properties.Resources.CM6008_00_00110,
                        Models.McCommonSetting.ErrorOperation.StopAllaxe),
                };
      }
    }

    // EnabledDisabledコンボボックスに表示する内容
    public ObservableCollection<KeyValuePair<string, Models.McCommonSetting.EnabledDisabled>> EnabledDisabledItems
    {
      get
      {
        // Disabled is listed before Enabled, and the two labels come from different resource
        // groups.
        return new ObservableCollection<KeyValuePair<string, Models.McCommonSetting.EnabledDisabled>> {
                    new KeyValuePair<string, Models.McCommonSetting.EnabledDisabled>(CMIntegrator.Properties.Resources.CM0000_00_00290,
                        Models.McCommonSetting.EnabledDisabled.Disabled),
                    new KeyValuePair<string, Models.McCommonSetting.EnabledDisabled>(CMIntegrator.Properties.Resources.CM6008_00_00170,
                        Models.McCommonSetting.EnabledDisabled.Enabled),
                };
      }
    }

    // 実行/非実行指示コンボボックスに表示する内容
    public ObservableCollection<KeyValuePair<string, Models.McCommonSetting.ExecuteUnExecute>> ExecuteUnExecuteItems
    {
      get
      {
        // UnExecute is placed first, ahead of Execute, following the same negative-first order
        // used by the neighbouring lists.
        return new ObservableCollection<KeyValuePair<string, Models.McCommonSetting.ExecuteUnExecute>> {
                    new KeyValuePair<string, Models.McCommonSetting.ExecuteUnExecute>(CMIntegrator.Properties.Resources.CM6008_00_00160,
                        Models.McCommonSetting.ExecuteUnExecute.UnExecute),
                    new KeyValuePair<string, Models.McCommonSetting.ExecuteUnExecute>(CMIntegrator.Properties.Resources.CM6008_00_00080,
                        Models.McCommonSetting.ExecuteUnExecute.Execute),
                };
      }
    }

    // 通過/禁止指示コンボボックスに表示する内容
    public ObservableCollection<KeyValuePair<string, Models.McCommonSetting.PermitBan>> PermitBanItems
    {
      get
      {
        // Ban is listed before Permit; the key is the localised text and the value is the enum
        // member.
        return new ObservableCollection<KeyValuePair<string, Models.McCommonSetting.PermitBan>> {
                    new KeyValuePair<string, Models.McCommonSetting.PermitBan>(CMIntegrator.Properties.Resources.CM6008_00_00050,
                        Models.McCommonSetting.PermitBan.Ban),
                    new KeyValuePair<string, Models.McCommonSetting.PermitBan>(CMIntegrator.Properties.Resources.CM6008_00_00040,
                        Models.McCommonSetting.PermitBan.Permit),
                };
      }
    }

    /// <summary>
    /// 版数確認コンボボックスに表示する内容
    /// </summary>
    public ObservableCollection<KeyValuePair<string, Models.McCommonSetting.RevisionCheck>> RevisionCheckItems
    {
      // Like the other item properties, this one is rebuilt on every read, so edits made to a
      // returned collection are lost on the next read.
      get
      {
        // This list has five choices, from Disabled through the three common-setting comparisons
        // to IndividualAxisSetting, in that order.
        return new ObservableCollection<KeyValuePair<string, Models.McCommonSetting.RevisionCheck>> {
                    new KeyValuePair<string, Models.McCommonSetting.RevisionCheck>(CMIntegrator.Properties.Resources.CM6008_00_00190,
                        Models.McCommonSetting.RevisionCheck.Disabled),
                    new KeyValuePair<string, Models.McCommonSetting.RevisionCheck>(CMIntegrator.Properties.Resources.CM6008_00_00200,
                        Models.McCommonSetting.RevisionCheck.AllAxesCommonSettings_GreaterEqual),
                    new KeyValuePair<string, Models.McCommonSetting.RevisionCheck>(CMIntegrator.Properties.Resources.CM6008_00_00210,
                        Models.McCommonSetting.RevisionCheck.AllAxesCommonSettings_Equal),
                    new KeyValuePair<string, Models.McCommonSetting.RevisionCheck>(CMIntegrator.Properties.Resources.CM6008_00_00220,
                        Models.McCommonSetting.RevisionCheck.AllAxesCommonSettings_LesserEqual),
                    new KeyValuePair<string, Models.McCommonSetting.RevisionCheck>(CMIntegrator.Properties.Resources.CM6008_00_00230,
                        Models.McCommonSetting.RevisionCheck.IndividualAxisSetting),
                };
      }
    }

    /// <summary>
    /// PRG動作Monitorの設定に表示するItems
    /// </summary>
    public ObservableCollection<KeyValuePair<string, Models.McCommonSetting.PrgAction>> PrgActionItems
    {
      get
      {
        // The DelayStop entry uses resource CM6008_00_00060, the same text as DelayStop in
        // StopOperationItems, so both combo boxes show the same label for that choice.
        return new ObservableCollection<KeyValuePair<string, Models.McCommonSetting.PrgAction>>
        {
          new KeyValuePair<string, Models.McCommonSetting.PrgAction>(CMIntegrator.Properties.Resources.CM6008_00_00150,
            Models.McCommonSetting.PrgAction.ContinueOperation),
          new KeyValuePair<string, Models.McCommonSetting.PrgAction>(CMIntegrator.Properties.Resources.CM6008_00_00060,
            Models.McCommonSetting.PrgAction.DelayStop),
          new KeyValuePair<string, Models.McCommonSetting.PrgAction>(CMIntegrator.Properties.Resources.CM6008_00_00120,
            Models.McCommonSetting.PrgAction.ImmediateStop),
        };
      }
    }

    /// <summary>
    /// 異常Monitorの通知に表示するItems
    /// </summary>
    public ObservableCollection<KeyValuePair<string, Models.McCommonSetting.NotifyAbnormality>> NotifyAbnormalityItems
    {
      get
      {
        // NotNotified is listed before ToNotify, so it is the first item shown in the list.
        return new ObservableCollection<KeyValuePair<string, Models.McCommonSetting.NotifyAbnormality>>
        {
          new KeyValuePair<string, Models.McCommonSetting.NotifyAbnormality>(CMIntegrator.Properties.Resources.CM6008_00_00240,
            Models.McCommonSetting.NotifyAbnormality.NotNotified),
          new KeyValuePair<string, Models.McCommonSetting.NotifyAbnormality>(CMIntegrator.Properties.Resources.CM6008_00_00250,
            Models.McCommonSetting.NotifyAbnormality.ToNotify),
        };
      }
    }

    /// <summary>
    /// 補間動作Monitorの設定に表示するItems
    /// </summary>
    public ObservableCollection<KeyValuePair<string, Models.McCommonSetting.InterpolationOperationControl>> InterpolationOperationControlItems
    {
      get
      {
        // Pairs the two direction-deviation choices with their resource labels, with the allowing
        // choice listed first.
        return new ObservableCollection<KeyValuePair<string, Models.McCommonSetting.InterpolationOperationControl>> {
                    new KeyValuePair<string, Models.McCommonSetting.InterpolationOperationControl>(CMIntegrator.Properties.Resources.CM6008_00_00260,
                        Models.McCommonSetting.InterpolationOperationControl.AllowDirectionDeviation),
                    new KeyValuePair<string, Models.McCommonSetting.InterpolationOperationControl>(CMIntegrator.Properties.Resources.CM6008_00_00270,
                        Models.McCommonSetting.InterpolationOperationControl.DisallowDirectionDeviation),
                };
      }
    }

    /// <summary>
    /// モニタ値サイズの設定に表示するItems
    /// </summary>
    public ObservableCollection<KeyValuePair<string, Models.McCommonSetting.ValueWordSize>> MonitorValueSizeItems
    {
      get
      {
        // The one-word size is listed before the two-word size.
        return new ObservableCollection<KeyValuePair<string, Models.McCommonSetting.ValueWordSize>> {
                    new KeyValuePair<string, Models.McCommonSetting.ValueWordSize>(CMIntegrator.Properties.Resources.CM6008_00_00280,
                        Models.McCommonSetting.ValueWordSize.SizeIs1word),
                    new KeyValuePair<string, Models.McCommonSetting.ValueWordSize>(CMIntegrator.Properties.Resources.CM6008_00_00290,
                        Models.McCommonSetting.ValueWordSize.SizeIs2word),
                };
      }
    }

    /// <summary>
    /// ノードアドレス判定に表示するItems
    /// </summary>
    public ObservableCollection<KeyValuePair<string, Models.McCommonSetting.EnumNodeAddressDiscrimination>> NodeAddressDiscriminationItems
    {
      get
      {
        // Offers two choices: follow the station address setting, or follow the slave's setting.
        return new ObservableCollection<KeyValuePair<string, Models.McCommonSetting.EnumNodeAddressDiscrimination>> {
                    new KeyValuePair<string, Models.McCommonSetting.EnumNodeAddressDiscrimination>(CMIntegrator.Properties.Resources.CM6008_00_00310,
                        Models.McCommonSetting.EnumNodeAddressDiscrimination.FollowStationAddressSetting),
                    new KeyValuePair<string, Models.McCommonSetting.EnumNodeAddressDiscrimination>(CMIntegrator.Properties.Resources.CM6008_00_00320,
                        Models.McCommonSetting.EnumNodeAddressDiscrimination.FollowSettingOfSlave),
                };
      }
    }

    /// <summary>
    /// パラメータ(RUNFB)のItems
    /// </summary>
    public ObservableCollection<KeyValuePair<string, Models.McCommonSetting.RunOperation>> RunOperationItems
    {
      get
      {
        // AllAxesCommon is listed before IndividualAxis, and each carries its own resource label.
        return new ObservableCollection<KeyValuePair<string, Models.McCommonSetting.RunOperation>>
        {
                    new KeyValuePair<string, Models.McCommonSetting.RunOperation>(CMIntegrator.Properties.Resources.CM6008_00_00100,
                        Models.McCommonSetting.RunOperation.AllAxesCommon),
                    new KeyValuePair<string, Models.McCommonSetting.RunOperation>(CMIntegrator.Properties.Resources.CM6008_00_00070,
                        Models.McCommonSetting.RunOperation.IndividualAxis),
                };
      }
    }

    /// <summary>
    /// パラメータ(STOP)のItems
    /// </summary>
    public ObservableCollection<KeyValuePair<string, Models.McCommonSetting.StopOperation>> StopOperationItems
    {
      get
      {
        // DelayStop shares its label resource with PrgActionItems, while MomentStop has a separate
        // text.
        return new ObservableCollection<KeyValuePair<string, Models.McCommonSetting.StopOperation>>
        {
                    new KeyValuePair<string, Models.McCommonSetting.StopOperation>(CMIntegrator.Properties.Resources.CM6008_00_00060,
                        Models.McCommonSetting.StopOperation.DelayStop),
                    new KeyValuePair<string, Models.McCommonSetting.StopOperation>(CMIntegrator.Properties.Resources.CM6008_00_00030,
                        Models.McCommonSetting.StopOperation.MomentStop),
                };
      }
    }

    /// <summary>
    /// AMPパラメータセット有無(PR157)のItems
    /// </summary>
    public ObservableCollection<KeyValuePair<string, Models.McCommonSetting.AmpParaSetExist>> AmpParaSetExistItems
    {
      get
      {
        // The no-setting choice comes before the yes-setting choice, and each has its own resource
        // text.
        return new ObservableCollection<KeyValuePair<string, Models.McCommonSetting.AmpParaSetExist>>
        {
                    new KeyValuePair<string, Models.McCommonSetting.AmpParaSetExist>(CMIntegrator.Properties.Resources.CM6008_00_00010,
                        Models.McCommonSetting.AmpParaSetExist.ParameterSettingNo),
                    new KeyValuePair<string, Models.McCommonSetting.AmpParaSetExist>(CMIntegrator.Properties.Resources.CM6008_00_00020,
                        Models.McCommonSetting.AmpParaSetExist.ParameterSettingYes),
                };
      }
    }
    #endregion

    #region Method
    /// <summary>
    /// 画面項目初期処理
    /// </summary>
    public override void Initialize()
    {
      // Reads App.Doc without a null check, so Initialize may be called only once App.Doc exists;
      // the constructor guarantees this by returning early when it is null.
      this.McCommon = App.Doc.McCommon;

      // The list is rebuilt around the model just loaded so that it always wraps the current
      // McCommon; reusing the old list would leave it holding the previous model.
      this.McCommonList = new List<Models.McCommonSetting> { McCommon };
    }
    #endregion
  }
}
