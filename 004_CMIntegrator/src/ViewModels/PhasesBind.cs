/*
 * Holds one cam phase's values for display. Changing StartPhase, Displacement or CurveTypePattern
 * calls back into the attached CamPatternSettingViewModelList with this phase's No. These setters
 * raise nothing themselves, and ForeColor is the only property that raises PropertyChanged. No and
 * EndPhase are plain properties with no callback.
 */
using CMIntegrator.Common;
using CMIntegrator.Models;

namespace CMIntegrator.ViewModels {
	/// <summary>
	/// 1フェーズの設定情報
	/// </summary>
	public class PhasesBind : Model {
		#region 画面表示用データ

		/// <summary>カムパターン設定ビューモデルリスト</summary>
		public CamPatternSettingViewModelList CamPatternSettingVML {
			// The list can be set but not read from outside and serves only the update callbacks,
			// which are skipped while it is null.
			private get {
				return m_camPatternSettingVML;
			}
			set {
				if (m_camPatternSettingVML == value)
					return;

				m_camPatternSettingVML = value;
			}
		}

		private CamPatternSettingViewModelList m_camPatternSettingVML;

		/// <summary>フェーズ番号</summary>
		public int No {
			get;
			set;
		}

		/// <summary>フェーズ開始位置</summary>
		public double StartPhase {
			get {
				return m_startPhase;
			}
			set {
				if (m_startPhase == value)
					return;

				m_startPhase = value;

				// No must be set before StartPhase changes because the callback identifies the
				// phase by it; an equal value returns early and triggers no update.
				if (m_camPatternSettingVML != null) {
					m_camPatternSettingVML.UpdateStartPhase(No);
				}
			}
		}
		/// <summary>フェーズ開始位置</summary> 
		private double m_startPhase;

		/// <summary>フェーズ終了位置</summary>
		public double EndPhase {
			get;
			set;
		}

		/// <summary>フェーズ変位</summary>
		public double Displacement {
			get {
				return m_displacement;
			}
			set {
				if (m_displacement == value)
					return;

				m_displacement = value;

				if (m_camPatternSettingVML != null) {
					m_camPatternSettingVML.UpdateDisplacement(No);
				}
			}
		}
		/// <summary>フェーズ変位</summary> 
		private double m_displacement;

		/// <summary>カーブタイプ</summary>
		public CCam.ENUM_CURVE_INDEX CurveTypePattern {
			get {
				return m_curveTypePattern;
			}
			set {
				if (m_curveTypePattern == value)
					return;

				m_curveTypePattern = value;

				if (m_camPatternSettingVML != null) {
					m_camPatternSettingVML.UpdateCurveType(No);
				}
			}
		}
		/// <summary>カーブタイプ</summary> 
		private CCam.ENUM_CURVE_INDEX m_curveTypePattern;

		/// <summary>変位文字色</summary>
		public string ForeColor {
			get {
				return m_foreColor;
			}
			set {
				// Raises on every set, even when the value is unchanged, unlike the other setters.
				m_foreColor = value;
				RaisePropertyChanged("ForeColor");
			}
		}
		private string m_foreColor = "Black";

		#endregion
	}
}
