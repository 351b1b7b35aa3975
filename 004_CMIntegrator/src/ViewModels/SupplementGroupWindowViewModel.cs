/*
 * Edits the interpolation (supplement) groups of the editable axis copy `App.Doc.AxisListEdit`
 * inside a wizard dialog, then commits that copy to the document. The constructor drops group
 * assignments above the edit model's group limit, builds the group list and cuts each group to
 * three editable slots; OK and Dispose set each group's minimum size back to
 * `App.MAX_SUPPLEMENT_AXIS`. On OK, old and new groups are compared to decide which axes get
 * rebuilt positioning tables. The edited lists are then swapped into the document, dependent views
 * are refreshed, and master-axis and EtherCAT slave numbers that point at unused axes are reset.
 * `InitializeCommand` is requeried after axis changes and grid drops, which updates
 * `IsInitialize`.
 */
using Livet.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CMIntegrator.Models;
using CMIntegrator.Common;
using CMIntegrator.Properties;

namespace CMIntegrator.ViewModels
{
	//---------------------------------------------------------
	// 機能	：	SupplementGroup設定ウィンドウ
	// 備考 ：  なし
	//---------------------------------------------------------
	public class SupplementGroupWindowViewModel : AxisViewModelBase, IWizardDialog
	{
		// フィールド定義
		#region フィールド定義

		private AxisList m_axisList = null;
		private SupplementGroupList m_supplementGroupList = null;
		private bool m_IsInitialize = false;
		/// <summary>
		/// `ExecuteOK` sets 0 and `ExecuteBack` sets 3, so 2 remains only when the dialog closes
		/// without either running.
		/// </summary>
		private int m_result = 2;

		#endregion

		// コンストラクタ
		#region コンストラクタ
		//---------------------------------------------------------
		// 機能	：	コンストラクタ
		// 引数 ：	なし
		// 戻り値：	なし
		//---------------------------------------------------------
		public SupplementGroupWindowViewModel()
		{
			// With no document, the constructor returns at once, leaving both lists and
			// `InitializeCommand` null.
			if(App.Doc == null) return;

			m_axisList = App.Doc.AxisListEdit;

			short maxSuplementGroup;
			// If the edit model code has no entry in the limit table, the constructor also stops
			// here, before the command and group list are built.
			if(!CommonConst.UNIT_MAXSUPPLEMENTGROUP_DICTIONARY.TryGetValue( App.KISYU_CD_EDIT, out maxSuplementGroup)) return;

			// 補間軸割付
			var onSupplementaryAxis = m_axisList.Where(x => (x as Axis).SupplementGroup != null && (x as Axis).SupplementGroup.No > maxSuplementGroup);
			// `ToList` fixes the result first because the loop changes `SupplementGroup`, which
			// the lazy `Where` reads. Example: with a limit of 4, an axis in group 6 loses its
			// group and its supplement axes, while one in group 4 is kept.
			foreach(var onSupplementaryAxis1 in onSupplementaryAxis.ToList())
			{
				(onSupplementaryAxis1 as Axis).SupplementGroup = null;
				(onSupplementaryAxis1 as Axis).Positioning.SupplementAxes.Clear();
			}

			// 初期化コマンド
			InitializeCommand = new ViewModelCommand( ExecuteInitialize, CanExecuteInitialize );

			// 補間グループ一覧を作成
			m_supplementGroupList = m_axisList.CreateSupplementGroupList();

			// 編集用の補間グループ一覧を最小3軸に調整する
			InterpolationMinimizeForEdit();
		}
		#endregion

		// プロパティ
		#region プロパティ
		//---------------------------------------------------------
		// 機能	：	軸リスト
		//---------------------------------------------------------
		public AxisList AxisList
		{
			get
			{
				// Returns the document's edit copy itself, so changes made through this property
				// act directly on `AxisListEdit` until OK commits it.
				return m_axisList;
			}
		}

		//---------------------------------------------------------
		// 機能	：	軸No.一覧（エンコーダ背面なし）
		//---------------------------------------------------------
		public AxisList AxisListNotEncoder
		{
			get
			{
				// Builds a new filtered list on each access, leaving out axes of the encoder slave
				// type.
				return new AxisList(m_axisList.Where(x => (x as Axis).AxisType != CommonConst.SlaveType.Encordor).ToList());
			}
		}


		//---------------------------------------------------------
		// 機能	：	補間グループリスト
		//---------------------------------------------------------
		public SupplementGroupList SupplementGroupList
		{
			get
			{
				return m_supplementGroupList;
			}
		}

		//---------------------------------------------------------
		// 機能	：	初期化コマンド
		//---------------------------------------------------------
		public ICommand InitializeCommand
		{
			// Assigned only in the constructor, so it stays null when the constructor returns
			// early.
			get;
			private set;
		}

		//---------------------------------------------------------
		// 機能	：	処理結果
		//---------------------------------------------------------
		public int Result
		{
			get { return m_result; }
			private set { m_result = value; }
		}

		//---------------------------------------------------------
		// 機能	：	補間接続設定一覧
		//---------------------------------------------------------
		public XamDataGridSupplementGroup SupplementGroupGrid { get; set; }
		
		//---------------------------------------------------------
		// 機能	：	初期化済みプロパティ
		//---------------------------------------------------------
		public bool IsInitialize
		{
			get
			{
				return m_IsInitialize;
			}
			set
			{
				// Raising the change notice lets bindings to `IsInitialize` refresh whenever
				// `CanExecuteInitialize` recomputes it.
				m_IsInitialize = value;
				// プロパティ変更通知
				RaisePropertyChanged( "IsInitialize" );
			}
		}

		#endregion

		// 関数
		#region 関数

		#region Public関数
		//---------------------------------------------------------
		// 機能	：	初期化
		// 引数 ：	なし
		// 戻り値：	なし
		//---------------------------------------------------------
		public override void Initialize()
		{
			// `SupplementGroupGrid` must be assigned before `Initialize` runs, because the `Drop`
			// handler is attached to it here.
			SupplementGroupGrid.Drop += new DragEventHandler( SupplementGroupGrid_Drop );
			IsInitialize = false;
		}
		//---------------------------------------------------------
		// 機能	：	リソースの解放
		// 引数 ：	なし
		// 戻り値：	なし
		//---------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			RemoveListerHandler();

			// Detaching with a newly built delegate works because delegates compare equal by
			// target and method.
			SupplementGroupGrid.Drop -= new DragEventHandler( SupplementGroupGrid_Drop );

			// 補間グループの最小軸数制限を最大に戻す
			SetAllAxisListMinSize( App.MAX_SUPPLEMENT_AXIS );

			// Base disposal runs last, after the handlers are detached and group sizes are
			// restored.
			base.Dispose( disposing );
		}
		#endregion

		#region Protected関数
		//---------------------------------------------------------
		// 機能	：	OKボタン処理
		// 引数 ：	なし
		// 戻り値：	なし
		//---------------------------------------------------------
		protected override void ExecuteOK()
		{
			// データ作成の場合は警告なし
			if( !App.IsCreating )
			{
				// 軸データを上書きします。\nよろしいですか？
				var result = MessageBox.Show( Resources.DM6001_02_00020 + "\n" + Resources.DM6001_02_00021,
					"Control Motion Integrator", MessageBoxButton.YesNo, MessageBoxImage.Warning );

				// NOが選択された場合
				if( result == MessageBoxResult.No ) return;
			}

			// 補間グループの最小軸数制限を最大に戻す
			SetAllAxisListMinSize( App.MAX_SUPPLEMENT_AXIS );

			// 使用軸の番号リストを作成
			AxisList.MakeSupplementAxis();
			// Sorted numbers of the axes that remain after editing; later steps test against this
			// list to find document axes, master references and slaves that are no longer used.
			var useAxisNoList = AxisList.Select( x => x.No ).OrderBy( x => x ).ToList();

			// 軸の変更によってポジショニングを再作成
			UpdatePositioningByAxisChange();

			// データ作成の場合は使用軸の初期化情報を解除する
			foreach(var useAxisList in App.Doc.AxisList.Where( x => !useAxisNoList.Contains( x.No ) ))
			{
				// Each document axis missing from the edited list loses its position and sync
				// initial-data state.
				App.Doc.Initial.ReleaseInitial( CommonConst.CheckDataID.PosData, useAxisList.No );
				App.Doc.Initial.ReleaseInitial( CommonConst.CheckDataID.SyncData, useAxisList.No );
			}

			// 補間グループ
			for( int maxIndex = 0; maxIndex < App.Doc.AxisList.Count; maxIndex++ )
			{

				// Old document axes get their positioning and auxiliary move data emptied before
				// the list is replaced.
				var axis = App.Doc.AxisList[maxIndex];
				// データのクリア
				// 副次引数データの削除
				foreach( var positioning in axis.Positioning.Positionings )
				{
					positioning.MovesAuxiliary.Clear();
				}
				axis.Positioning.Positionings.Clear();
				axis.Positioning.ClearSupplementAxes();
			}
			// The old list is emptied, then the edited list becomes the document list and
			// `AxisListEdit` is nulled; a new edit copy is needed before this dialog is built
			// again.
			App.Doc.AxisList.Clear();
			App.Doc.AxisList = AxisList;
			App.Doc.SupplementGroupList = SupplementGroupList;
			App.Doc.AxisListEdit = null;
			App.Doc.AxisList.SetAxisType();
			// メニュー再作成
			App.Doc.CreateMenuChildren();
			// ポジショニング画面の表示を更新
			App.Doc.MainFrame.ReloadPositioningView();
			// 軸パラメータ
			App.Doc.AxisParamSettingView.Initialize();
			// 速度制御パラメータ
			App.Doc.SpeedControlView.Initialize();
			// トルク制御パラメータ
			App.Doc.TorqueControlView.Initialize();

			// 使用軸以外がマスタ軸に割付されている場合は０軸で割付
			var scAxislist = AxisList.Where( x => (x as Axis).SynchronismParameter.MasterAxisNo != 0 ).Where( x => !useAxisNoList.Contains( (x as Axis).SynchronismParameter.MasterAxisNo ) );
			// Slaves whose master is an axis outside the use list are set back to master 0.
			// Example: use list {1,2,3} and master 5 gives 0, while master 2 is kept.
			foreach( var slaveAxis in scAxislist )
			{
				(slaveAxis as Axis).SynchronismParameter.MasterAxisNo = 0;
			}

			// 通信周期割付
			if( App.IsCreating )
			{
				// In create mode the sync tree is built fresh; otherwise it is rebuilt from the
				// existing sync parameters.
				App.Doc.SynchronismTree.Initialize( true );
			}
			else
			{
				App.Doc.SynchronismTree.InitializeFromSynchronismParameter();
			}

			// 軸ツリーのメニュー項目を作成
			( App.Doc.MainFrame.DataContext as MainFrameViewModel ).TreeMenuControl.CreateTreeMenuAxis();

			// The edit model's limits and model code become the active ones only after the axis
			// data has been swapped.
			App.MAX_SUPPLEMENT_GROUP = App.MAX_SUPPLEMENT_GROUP_EDIT;
			App.MAX_AXIS = App.MAX_AXIS_EDIT;
			App.KISYU_CD = App.KISYU_CD_EDIT;

			// 機種名称、機種説明を設定
			string strKisyuName = string.Empty;
			string strKisyuDescription = string.Empty;

			// Name and description for the committed model code are written to the EtherCAT master
			// below.
			CommonFunc.InitialKisyuName( App.KISYU_CD, out strKisyuName, out strKisyuDescription );

			
			// マスタ情報に機種名称、機種説明を再設定する
			int deviceChildIndex = 0;
			var deviceViewModel = (EcViewModel.TreeVM.DeviceViewModel)App.Doc.SettingEtherCatDialog.IoDevicesVm.Children[deviceChildIndex];
			App.Doc.SettingEtherCatDialog.MasterDescription = strKisyuDescription;
			App.Doc.SettingEtherCatDialog.MasterName = strKisyuName;

			// 使用軸以外のサーボ製品の軸番号をクリアする
			if( useAxisNoList.Count > 0 && App.Doc.SettingEtherCatDialog.TopMaster != null )
			{
				// Slaves under the top master whose axis number is not in the use list get axis
				// number 0; this is skipped when the use list is empty.
				var deviceVM = App.Doc.SettingEtherCatDialog.TopMaster;

				for( int index = 0; index < deviceVM.Children.Count; index++ )
				{
					var slave = (EcViewModel.TreeVM.SlaveViewModel)deviceVM.Children[index];
					// 使用軸以外の製品であれば軸番号をクリアする
					if( !useAxisNoList.Contains( slave.AxisNo ) )
					{
						slave.AxisNo = 0;
					}
				}
			}

			//「エンコーダ2nd系列表示チェック」の設定用に、「製品型式ごとのエンコーダ情報」リストを再作成する
			if( App.Doc.SettingEtherCatDialog.AxisIsEncorderList == null )
			{
				// The list is created on first use, then emptied and refilled with one entry for
				// each axis that has a non-virtual main axis, flagging encoder types.
				App.Doc.SettingEtherCatDialog.AxisIsEncorderList = new List<EcViewModel.MainDialogViewModel.TAxisKindData>();
			}
			App.Doc.SettingEtherCatDialog.AxisIsEncorderList.Clear();
			foreach(var axisBase in App.Doc.AxisList)
			{
				Axis axis;
				// `GetMainAxis` can yield null, and such axes are left out of the list.
				App.Doc.AxisList.GetMainAxis( axisBase.No, out axis );
				if( axis != null && !axis.IsVirtual )
				{
					var unitData = new EcViewModel.MainDialogViewModel.TAxisKindData();
					unitData.axisNo = (ushort)axisBase.No;
					unitData.isEncorder = axis.AxisType == CommonConst.SlaveType.Encordor;
					App.Doc.SettingEtherCatDialog.AxisIsEncorderList.Add( unitData );
				}
			}

			// 作成モードの場合
			if( App.IsCreating )
			{
				// カム作成ウィンドウ
				App.Doc.CamPatternView.Initialize();
				App.Doc.CamPatternView.Initialize();
			}
			else
			{
				// If the pair of resolution and axis count has no entry in the cam table,
				// `maxCamCount` stays 0, so `MaxCams` becomes 0.
				int maxCamCount = 0;

				// 最大カム数の更新
				if( !CommonConst.MAX_CAMS_DICTIONARY.TryGetValue( Tuple.Create( App.Doc.CamPatternView.CamPatternSettingVML.Resolution, (short)App.MAX_AXIS ), out maxCamCount ) )
				{
					Result = -1;
				}
				App.Doc.CamPatternView.CamPatternSettingVML.MaxCams = maxCamCount;
				// コマンド実行可能状態更新
				App.Doc.CamPatternView.CamPatternSettingVML.CanCamAdd();
				// The cam commands re-evaluate their enabled state after `MaxCams` changes.
				App.Doc.CamPatternView.CamPatternSettingVML.CanCamDelete();
				App.Doc.CamPatternView.CamPatternSettingVML.CanCamCopy();
				App.Doc.CamPatternView.CamPatternSettingVML.CanCamNumberChange();
			}

			// 同期パラメータの設定ウィンドウを閉じる
			UpdateSynchronismParameterSetting();

			App.Doc.MainFrame.SetActiveCell();


			// A result of 0 marks success for the wizard, and the window closes before garbage
			// collection is started asynchronously.
			this.Result = 0;
			base.ExecuteExit();

			CommonFunc.AsyncGcCollect();
		}
		//---------------------------------------------------------
		// 機能	：	OKボタン実行可否チェック
		// 引数 ：	なし
		// 戻り値：	true：実行可能　false：実行不可能
		//---------------------------------------------------------
		protected override bool CanExecuteOK()
		{
			return base.CanExecuteOK();
		}
		//---------------------------------------------------------
		// 機能	：	Backボタン実行処理
		// 引数 ：	なし
		// 戻り値：	なし
		//---------------------------------------------------------
		protected override void ExecuteBack()
		{
			// A result of 3 tells the wizard caller to step back, and no document data is changed.
			this.Result = 3;
			base.ExecuteExit();
		}

		// 軸データ値が変更されたときの処理
		protected override void axis_PropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			// After base handling, requerying `InitializeCommand` reruns `CanExecuteInitialize`,
			// which refreshes `IsInitialize`.
			base.axis_PropertyChanged( sender, e );
			( InitializeCommand as ViewModelCommand ).RaiseCanExecuteChanged();
		}

		#endregion

		#region Private関数
		//---------------------------------------------------------
		// 機能	：	初期化ボタン処理
		// 引数 ：	なし
		// 戻り値：	なし
		//---------------------------------------------------------
		private void ExecuteInitialize()
		{
			// 初期化処理を行います。\nよろしいですか？
			var result = MessageBox.Show( Resources.DM6001_02_00030, "Control Motion Integrator", MessageBoxButton.YesNo, MessageBoxImage.Question );

			// NOが選択された場合
			if( result == MessageBoxResult.No ) return;

			// 補間軸をクリアする
			AxisList.ClearSupplementAxes();
			// Supplement assignments are cleared both on the axes and in the groups, so the two
			// views stay consistent.
			SupplementGroupList.ClearSupplementAxes();

			IsInitialize = false;
		}
		//---------------------------------------------------------
		// 機能	：	初期化ボタン実行可否チェック
		// 引数 ：	なし
		// 戻り値：	true：実行可能　false：実行不可能
		//---------------------------------------------------------
		private bool CanExecuteInitialize()
		{
			// Always returns true; its effect is the side effect of making `IsInitialize` mirror
			// `AxisList.IsSupplementAxes`, or false when there is no list.
			if( AxisList == null )
			{
				IsInitialize = false;
			}
			else
			{
				IsInitialize = AxisList.IsSupplementAxes;
			}

			return true;
		}

		//---------------------------------------------------------
		// 概 要：　同期パラメータ設定ウィンドウ表示
		// 引 数：　なし
		// 戻り値： なし
		//---------------------------------------------------------
		private void UpdateSynchronismParameterSetting()
		{
			// 同期パラメータの設定ウィンドウを閉じる
			App.Doc.MainFrame.CloseInvalidSynchronismParameterSettings();
		}

		//---------------------------------------------------------
		// 概 要：　軸の変更によってポジショニングを再作成
		// 引 数：　なし
		// 戻り値： なし
		//---------------------------------------------------------
		private void UpdatePositioningByAxisChange()
		{
			var changedAxisNumbers = new List<int>();
			// Walks to the larger of the two group counts. A group present in only one list marks
			// all of its axes as changed, so with 2 document groups and 3 edited groups, the axes
			// of edited group index 2 are added.
			int maxSupplementGroup = Math.Max( App.Doc.SupplementGroupList.Count, SupplementGroupList.Count );
			for( int supplementGroupIndex = 0; supplementGroupIndex < maxSupplementGroup; supplementGroupIndex++ )
			{
				if( App.Doc.SupplementGroupList.Count <= supplementGroupIndex )
				{
					changedAxisNumbers.AddRange( GetAxisNumberInSupplementGroup( SupplementGroupList[supplementGroupIndex] ) );
					continue;
				}
				else if( SupplementGroupList.Count <= supplementGroupIndex )
				{
					changedAxisNumbers.AddRange( GetAxisNumberInSupplementGroup( App.Doc.SupplementGroupList[supplementGroupIndex] ) );
					continue;
				}

				SupplementGroup mainSupplementGroup = App.Doc.SupplementGroupList[supplementGroupIndex];
				SupplementGroup editSupplementGroup = SupplementGroupList[supplementGroupIndex];
				// 自由軸の数量が異なる場合
				if( mainSupplementGroup.FreeAxisCount != editSupplementGroup.FreeAxisCount )
				{
					// A differing free-axis count marks the axes of both the old and the new
					// group.
					changedAxisNumbers.AddRange( GetAxisNumberInSupplementGroup( mainSupplementGroup ) );
					changedAxisNumbers.AddRange( GetAxisNumberInSupplementGroup( editSupplementGroup ) );
					continue;
				}

				// 軸検査
				int axisListCount = mainSupplementGroup.AxisList.Count;
				// Slots are compared by position using the old group's count; the first mismatch
				// adds both groups' axes and stops the scan.
				for( int supplementAxisIndex = 0; supplementAxisIndex < axisListCount; supplementAxisIndex++ )
				{
					if( mainSupplementGroup.AxisList[supplementAxisIndex].No != editSupplementGroup.AxisList[supplementAxisIndex].No )
					{
						changedAxisNumbers.AddRange( GetAxisNumberInSupplementGroup( mainSupplementGroup ) );
						changedAxisNumbers.AddRange( GetAxisNumberInSupplementGroup( editSupplementGroup ) );
						break;
					}
				}
			}
			// 重複している軸を削除
			changedAxisNumbers = changedAxisNumbers.Distinct().ToList();

			// ポジショニングテーブルを作成
			UpdatePositioning( changedAxisNumbers );
		}

		//---------------------------------------------------------
		// 概 要：　指定の補間軸グループの構成軸を軸NO一覧を取得
		// 引 数：　supplementGroup  ：指定の補間軸グループ
		// 戻り値： 軸NOリスト
		//---------------------------------------------------------
		private List<int> GetAxisNumberInSupplementGroup( SupplementGroup supplementGroup )
		{
			var axisNumbers = new List<int>( supplementGroup.AxisList.Count );
			foreach( Axis supplementAxis in supplementGroup.AxisList )
			{
				// Empty slots have numbers of 0 or less (blank axes use -1) and are skipped.
				if( 0 < supplementAxis.No )
				{
					axisNumbers.Add( supplementAxis.No );
				}
			}
			return axisNumbers;
		}

		//---------------------------------------------------------
		// 概 要：　ポジショニングを再作成
		// 引 数：　p_axisNumbers  ： ポジショニングを再作成する軸NO一覧
		// 戻り値： なし
		//---------------------------------------------------------
		private void UpdatePositioning( List<int> p_axisNumbers )
		{
			try
			{
				// データ作成の場合はクリアする
				if( App.IsCreating )
				{
					// In create mode every edited axis gets a fresh table of its own size, and the
					// changed list is ignored.
					foreach( Axis axis in AxisList )
					{
						axis.Positioning.InitializePositioningTable( axis.PositioningTableCount );
					}
					return;
				}

				// ポジショニングテーブルを作成
				foreach( Axis editAxis in AxisList )
				{
					Axis mainAxis = null;
					App.Doc.AxisList.GetMainAxis( editAxis.No, out mainAxis );
					// An edited axis reuses a clone of the old positioning only if its main axis
					// exists, the table sizes match and its number is not in the changed list.
					// Otherwise a fresh table is built; for example, table size 100 against 200
					// forces a rebuild.
					if( mainAxis != null 
						&& mainAxis.PositioningTableCount == editAxis.PositioningTableCount 
						&& !p_axisNumbers.Any( p => p == editAxis.No ) 
					) {
						editAxis.Positioning = mainAxis.Positioning.Clone() as AxisPositioning;
					}
					else
					{
						editAxis.Positioning.InitializePositioningTable( editAxis.PositioningTableCount );
					}
				}
			}
			catch( Exception ex )
			{
				// An exception ends the loop at that axis, leaving earlier axes already updated,
				// and is handed to `ProcException` with false.
				CommonFunc.ProcException( ex, false );
			}
		}

		//---------------------------------------------------------
		// 概 要：　補間軸グループの最小軸数制限を軸グループ毎に行う
		// 引 数：　なし
		// 戻り値： なし
		//---------------------------------------------------------
		private void InterpolationMinimizeForEdit()
		{
			for( int supplementGroupIndex = 0; supplementGroupIndex < SupplementGroupList.Count; supplementGroupIndex++ )
			{
				var supplementGroup = SupplementGroupList[supplementGroupIndex];

				AxisList editList = new AxisList();
				// 4軸目が設定されている場合は4軸目をクリアし、
				// 3軸までを空白の補間軸で初期化する
				bool updateAxis = false;
				// Index 3 is the fourth slot, so each group must hold at least four entries. If
				// that slot holds an axis, all slots are cleared and three blank axes replace
				// them, so [1,2,3,4] becomes [-1,-1,-1], while [1,2,-1,-1] becomes [1,2,-1].
				if( supplementGroup.AxisList[3].No > -1 )
				{
					updateAxis = true;
					supplementGroup.AxisList[3].ClearSupplement();
				}

				// 最小軸数を 3 に変更　　※3軸までの編集が可能です
				supplementGroup.AxisListMinSize = 3;
				// 編集グリッドは3軸までしか扱わないため、３軸設定しなおす
				for( int supplementAxisindex = 0; supplementAxisindex < 3; supplementAxisindex++ )
				{
					// 4軸目が設定されていた場合は
					// 空白の補間軸で初期化する
					if( updateAxis == true )
					{
						editList.Add( new Axis( -1, string.Empty, string.Empty ) );
						supplementGroup.AxisList[supplementAxisindex].ClearSupplement();
					}
					// 既存の軸設定値
					else
					{
						editList.Add( supplementGroup.AxisList[supplementAxisindex] );
					}
				}
				// Each group now holds exactly three entries, matching the three columns of the
				// edit grid.
				supplementGroup.AxisList = editList;
			}
		}

		//---------------------------------------------------------
		// 概 要：　全ての補間軸グループの最小軸数制限を指定値で行う
		// 引 数：　minSize：設定したい最小制限軸
		// 戻り値： なし
		//---------------------------------------------------------
		private void SetAllAxisListMinSize( int minSize )
		{
			// 最小制限軸数を最大に戻す
			for( int supplementGroupIndex = 0; supplementGroupIndex < SupplementGroupList.Count; supplementGroupIndex++ )
			{
				// Called from `ExecuteOK` and `Dispose` with `App.MAX_SUPPLEMENT_AXIS` to undo the
				// limit of 3 set for editing.
				SupplementGroupList[supplementGroupIndex].AxisListMinSize = minSize;
			}
		}
		#endregion

		#region イベント処理
		//---------------------------------------------------------
		// 概 要：　ドラッグ終了時の処理
		// 備 考：　活性、非活性の再設定のみ
		// 引 数：　sender ： Dropイベント引数
		//          e      ： イベントデータを含む配列
		// 戻り値： なし
		//---------------------------------------------------------
		private void SupplementGroupGrid_Drop( object sender, System.EventArgs e )
		{
			( InitializeCommand as ViewModelCommand ).RaiseCanExecuteChanged();
		}
		#endregion

		#endregion
	}
}
