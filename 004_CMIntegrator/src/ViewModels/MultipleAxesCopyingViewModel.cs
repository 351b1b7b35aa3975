/*
 * Drives the dialog that copies a source axis, or one cell of it, to several other axes picked
 * with check boxes. The constructor stores the grid, the source axis and the optional cell, then
 * Initialize sets the title and the caption texts and shows the 32- and 64-axis areas by model
 * code. Assigning View scans the view's logical tree for check boxes, wires them to
 * OnChangeIsChecked and maps each group check box to an axis-number range. OK runs Copy, which
 * passes each checked axis number to the grid's IXamDataGridInformation and asks whether to go on
 * after a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


using CMIntegrator.Views;
using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.Properties;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.Editors;

namespace CMIntegrator.ViewModels {
	/// <summary>
	/// 複数軸コピーダイアログのビューモデル
	/// </summary>
	public class MultipleAxesCopyingViewModel : ViewModelBase {

		/// <summary>
		/// Caption choices for the first virtual axis group check box; Initialize picks one by
		/// model code.
		/// </summary>
		private static readonly string VIRTUAL_AXIS_CHECKBOX_NAME_01_16
			= "01 - 1_6";
		private static readonly string VIRTUAL_AXIS_CHECKBOX_NAME_01_08
			= "01 - 0_8";

		/// <summary>
		/// 複数軸コピーダイアログのビュー
		/// </summary>
		public MultipleAxesCopyingView View {
			get {
				return view;
			}
			set {
				// The equality check keeps InitializeFromView from running twice for one view,
				// which would add the same keys to groupRangeDictionary again and make
				// Dictionary.Add throw.
				if (view == value)
					return;

				view = value;
				InitializeFromView();
			}
		}
		/// <summary>複数軸コピーダイアログのビュー</summary>
		private MultipleAxesCopyingView view;

		/// <summary>対象のデータグリッド</summary>
		public XamDataGridEx Grid { get; set; }

		/// <summary>コピー元の軸</summary>
		public Axis SourceAxis { get; set; }

		/// <summary>コピー元のセル</summary> 
		public Cell SourceCell { get; set; }

		/// <summary>
		/// タイトルバー
		/// </summary>
		public string TitleBar {
			get {
				return titleBar;
			}
			set {
				if (titleBar == value) {
					return;
				}

				titleBar = value;
				RaisePropertyChanged("TitleBar");
			}
		}
		/// <summary>タイトルバー</summary>
		private string titleBar = string.Empty;

		/// <summary>
		/// コピー元軸名
		/// </summary>
		public string SourceAxisName {
			get {
				return sourceAxisName;
			}
			set {
				if (sourceAxisName == value) {
					return;
				}

				sourceAxisName = value;
				RaisePropertyChanged("SourceAxisName");
			}
		}
		/// <summary>コピー元軸名</summary>
		private string sourceAxisName = string.Empty;

		/// <summary>
		/// コピー元項目名
		/// </summary>
		public string SourceItemName {
			get {
				return sourceItemName;
			}
			set {
				if (sourceItemName == value) {
					return;
				}

				sourceItemName = value;
				RaisePropertyChanged("SourceItemName");
			}
		}
		/// <summary>コピー元項目名</summary>
		private string sourceItemName = string.Empty;

		/// <summary>
		/// 複数軸選択エリア32軸用
		/// </summary>
		public Visibility AxisSelect32Visible {
			get {
				return axisSelect32Visible;
			}
			set {
				if (axisSelect32Visible == value) {
					return;
				}

				axisSelect32Visible = value;
				RaisePropertyChanged("AxisSelect32Visible");
			}
		}
		/// <summary>複数軸選択エリア32軸用</summary>
		private Visibility axisSelect32Visible = Visibility.Collapsed;

		/// <summary>
		/// 複数軸選択エリア64軸用
		/// </summary>
		public Visibility AxisSelect64Visible {
			get {
				return axisSelect64Visible;
			}
			set {
				if (axisSelect64Visible == value) {
					return;
				}

				axisSelect64Visible = value;
				RaisePropertyChanged("AxisSelect64Visible");
				return;
			}
		}
		/// <summary>複数軸選択エリア64軸用</summary>
		private Visibility axisSelect64Visible = Visibility.Collapsed;


		/// <summary>
		/// 第一仮想軸群のチェックボックス名用
		/// </summary>
		public string CaptionVirtualAxisGroup1 {
			get {
				return captionVirtualAxisGroup1;
			}
			set {
				if (captionVirtualAxisGroup1 == value) {
					return;
				}

				captionVirtualAxisGroup1 = value;
				RaisePropertyChanged("CaptionVirtualAxisGroup1");
			}
		}
		/// <summary>第一仮想軸群のチェックボックス名用</summary>
		private string captionVirtualAxisGroup1 = string.Empty;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="xamDataGrid">対象のデータグリッド</param>
		/// <param name="sourceAxis">コピー元の軸</param>
		/// <param name="sourceCell">コピー元のセル</param>
		public MultipleAxesCopyingViewModel(XamDataGridEx xamDataGrid, Axis sourceAxis, Cell sourceCell) {
			Grid = xamDataGrid;
			SourceAxis = sourceAxis;

			// With no cell the whole axis is copied; SourceCell then stays null, and Initialize,
			// InitializeFromView and Copy all test for that.
			if (sourceCell != null) {
				SourceCell = sourceCell;

				string aCrossArea = sourceCell.Field.Label.ToString();
				object aValue = sourceCell.Value;

				// For a combo editor the value is replaced by its DisplayValue text, so a cell
				// labelled Mode whose combo shows Relative gives the item name "Mode [Relative]".
				ValueEditor editorWithCombo = ((ValuePresenter)CellValuePresenter.FromCell(sourceCell)).Editor;

				// コンボエディタの場合はテキストを表示する
				if (editorWithCombo is XamComboEditor) aValue = (editorWithCombo as XamComboEditor).DisplayValue;

				// コピー元項目名
				SourceItemName = string.Format("{0} [{1}]", aCrossArea, aValue);
			}
			
			// Initialize runs after SourceCell is set because it picks the title from it.
			Initialize();
		}

		/// <summary>
		/// 複数軸コピーダイアログのビューを元に初期化する処理
		/// </summary>
		public void InitializeFromView() {
			if (View == null) {
				return;
			}

			// For a whole-axis copy SourceItemName stays empty, so its caption is hidden.
			if (SourceCell == null) {
				View.SourceItemCaption.Visibility = Visibility.Collapsed;
			}

			// 複数軸コピーダイアログのビューからチェックボックスを再帰的に検索して追加
			AddAxisCheckBoxRecursion(view);

			// 各軸群の軸番号の範囲を追加
			TAxisGroupRange axisGroupRange1;
			// Ranges are inclusive and are compared with the numeric Tags of the axis boxes: real
			// axes 1–64 in four blocks of 16, virtual axes 101–132 in two blocks, and AllAxes
			// spans 1–132 so it covers both.
			axisGroupRange1.minNumber = 1;
			axisGroupRange1.maxNumber = 16;
			groupRangeDictionary.Add(View.RealAxisGroup1, axisGroupRange1);

			TAxisGroupRange axisGroupRange2;
			axisGroupRange2.minNumber = 17;
			axisGroupRange2.maxNumber = 32;
			groupRangeDictionary.Add(View.RealAxisGroup2, axisGroupRange2);

			TAxisGroupRange axisGroupRange3;
			axisGroupRange3.minNumber = 33;
			axisGroupRange3.maxNumber = 48;
			groupRangeDictionary.Add(View.RealAxisGroup3, axisGroupRange3);

			TAxisGroupRange axisGroupRange4;
			axisGroupRange4.minNumber = 49;
			axisGroupRange4.maxNumber = 64;
			groupRangeDictionary.Add(View.RealAxisGroup4, axisGroupRange4);

			TAxisGroupRange virtualAxisGroup1;
			virtualAxisGroup1.minNumber = 101;
			virtualAxisGroup1.maxNumber = 116;
			groupRangeDictionary.Add(View.VirtualAxisGroup1, virtualAxisGroup1);

			TAxisGroupRange virtualAxisGroup2;
			virtualAxisGroup2.minNumber = 117;
			virtualAxisGroup2.maxNumber = 132;
			groupRangeDictionary.Add(View.VirtualAxisGroup2, virtualAxisGroup2);

			TAxisGroupRange virtualAxisGroup3;
			virtualAxisGroup3.minNumber = 1;
			virtualAxisGroup3.maxNumber = 132;
			groupRangeDictionary.Add(View.AllAxes, virtualAxisGroup3);
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		/// <remarks>コンストラクタから呼ばれる処理</remarks>
		public override void Initialize() {
			// SourceAxis is dereferenced without a check, so the constructor needs a non-null
			// axis.
			SourceAxisName = SourceAxis.Name;

			if (SourceCell == null)
				TitleBar = Properties.Resources.CM6009_00_00010;
			else
				TitleBar = Properties.Resources.CM6009_00_00020;

			// A model code not listed here leaves both areas collapsed and the virtual caption
			// empty, which are the field defaults.
			switch (App.KISYU_CD) {
				case CommonConst.TKISYU_CD.AFP7MC16EC:
					AxisSelect32Visible = Visibility.Collapsed;
					AxisSelect64Visible = Visibility.Collapsed;
					CaptionVirtualAxisGroup1 = VIRTUAL_AXIS_CHECKBOX_NAME_01_08;
					break;
				case CommonConst.TKISYU_CD.AFP7MC32EC:
					AxisSelect32Visible = Visibility.Visible;
					AxisSelect64Visible = Visibility.Collapsed;
					CaptionVirtualAxisGroup1 = VIRTUAL_AXIS_CHECKBOX_NAME_01_16;
					break;
				case CommonConst.TKISYU_CD.AFP7MC64EC:
					AxisSelect32Visible = Visibility.Visible;
					AxisSelect64Visible = Visibility.Visible;
					CaptionVirtualAxisGroup1 = VIRTUAL_AXIS_CHECKBOX_NAME_01_16;
					break;
			}
		}

		// ==========================================================
		/// <summary>
		/// OKボタンが押されたときの処理
		/// </summary>
		protected override void ExecuteOK() {
			base.ExecuteOK();

			// Copy runs between the base OK and exit steps, so the dialog still closes when Copy
			// returns early.
			Copy();

			base.ExecuteExit();
		}

		// ==========================================================

		/// <summary>
		/// チェック状態の変化の際に呼ばれるイベントハンドラ
		/// </summary>
		/// <param name="sender">チェック状態が変化したチェックボックス</param>
		/// <param name="e">イベント引数</param>
		private void OnChangeIsChecked(object sender, RoutedEventArgs e) {
			// Setting IsChecked below fires Checked or Unchecked on other boxes, which re-enter
			// this handler; the flag makes those nested calls return at once, so only the outer
			// call does the update.
			if (isEventHandleCancel) {
				return;
			}
			isEventHandleCancel = true;

			CheckBox checkBox = sender as CheckBox;

			// 軸群の場合は配下の軸をすべて変更する
			if (groupRangeDictionary.ContainsKey(checkBox)) {
				// ローカルに関数を作って、それで使う
				Func<CheckBox, bool> isAxisNoInGroup = x =>
					int.Parse(x.Tag.ToString()) >= groupRangeDictionary[checkBox].minNumber
					&& int.Parse(x.Tag.ToString()) <= groupRangeDictionary[checkBox].maxNumber;

				// Disabled boxes (the source axis and unused axes) keep their state; for example,
				// checking the 17–32 group checks each enabled box tagged 17 through 32.
				foreach (var axis in axisCheckBoxList.Where(x => x.IsEnabled).Where(isAxisNoInGroup)) {
					axis.IsChecked = checkBox.IsChecked;
				}
			}

			// すべての軸群を更新する
			foreach (var key in groupRangeDictionary.Keys) {
				Func<CheckBox, bool> isAxisNoInGroup = x =>
					int.Parse(x.Tag.ToString()) >= groupRangeDictionary[key].minNumber
					&& int.Parse(x.Tag.ToString()) <= groupRangeDictionary[key].maxNumber;

				var objList = axisCheckBoxList.Where(x => x.IsEnabled).Where(isAxisNoInGroup);

				// Each group is recomputed from its enabled members: it is checked only if it has
				// at least one enabled axis and all of them are checked, so a group whose axes are
				// all disabled stays unchecked.
				key.IsChecked = (objList.Count() > 0 && objList.All(x => x.IsChecked == true)) ? true : false;
			}

			isEventHandleCancel = false;
		}

		/// <summary>
		/// コピー処理
		/// </summary>
		private void Copy() {
			IXamDataGridInformation aDataGridInfo = null;

			// Without an IXamDataGridInformation data context nothing is copied.
			if (!(Grid.DataContext is IXamDataGridInformation))
				return;

			// XamDataGridのDataContextを利用して分岐する
			aDataGridInfo = Grid.DataContext as IXamDataGridInformation;

			// Once the user chooses to continue, isWorning is true and every later result is OR'd
			// with it, so no further prompt appears.
			bool isWorning = false;

			// チェックされた項目のうち、IsChecked=Trueで番号が整数であるものを数値に変換して、整数のリストを返す。
			foreach (var i in axisCheckBoxList.Where(x => x.IsChecked == true).Select(x => int.Parse(x.Tag.ToString()))) {
				bool ret = false;

				if (SourceCell == null) {
					ret = aDataGridInfo.AxisCopy(Grid, SourceAxis, i) || isWorning;
				} else {
					ret = aDataGridInfo.ItemCopy(Grid, SourceAxis, SourceCell, i) || isWorning;
				}

				// Answering No skips the remaining axes; axes already copied are not undone here.
				if (!ret) {
					if (MessageBox.Show(Resources.DM6009_03_00010 + Environment.NewLine + Environment.NewLine
						+ Resources.DM6009_03_00020, "Control Motion Integrator", MessageBoxButton.YesNo,
						MessageBoxImage.Exclamation)
						== MessageBoxResult.No)
						return;

					isWorning = true;
				}
			}
		}

		/// <summary>
		/// 複数軸コピーダイアログのビューからチェックボックスを再帰的に検索して追加する処理
		/// </summary>
		/// <param name="obj">検索対象の要素</param>
		private void AddAxisCheckBoxRecursion(DependencyObject obj) {
			// Every check box gets the handler, but only boxes whose Tag parses as an integer
			// count as axis boxes.
			foreach (var child in LogicalTreeHelper.GetChildren(obj)) {
				if (child is CheckBox) {
					CheckBox checkbox = child as CheckBox;
					// イベントハンドラを追加する
					checkbox.Checked += new RoutedEventHandler(OnChangeIsChecked);
					checkbox.Unchecked += new RoutedEventHandler(OnChangeIsChecked);

					int axisNo = 0;
					if (checkbox.Tag != null && int.TryParse(checkbox.Tag.ToString(), out axisNo)) {
						axisCheckBoxList.Add(checkbox);

						// コピー元の軸は選択できないようにする。
						// また、使用していない軸も選択できないようにする
						if (axisNo == SourceAxis.No || App.Doc.AxisList.All(x => x.No != axisNo)) {
							checkbox.IsEnabled = false;
						}
					}
				}

				// LogicalTreeHelper can return plain objects such as strings, so the search only
				// goes into DependencyObject children.
				if (child is DependencyObject) {
					AddAxisCheckBoxRecursion((DependencyObject)child);
				}
			}
		}

		/// <summary>チェックボックスのリスト</summary>
		private List<CheckBox> axisCheckBoxList = new List<CheckBox>();

		/// <summary>軸群のチェックボックスに対応した軸系番号の範囲の情報を記録したDictionary</summary>
		private Dictionary<CheckBox, TAxisGroupRange> groupRangeDictionary = new Dictionary<CheckBox, TAxisGroupRange>();

		/// <summary>イベントのハンドリングを禁止したかどうか</summary>
		private bool isEventHandleCancel = false;

		/// <summary>軸群の軸番号の範囲</summary>
		private struct TAxisGroupRange {
			public int minNumber;
			public int maxNumber;
		}
	}
}
