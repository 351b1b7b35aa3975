/*
 * Asks MewtocolManager whether a tool communication is in progress and turns the code it returns
 * into a result for the EC axis-count change. On 0 it reports no error and returns false. On any
 * other code it closes the Mewtocol connection, sets p_nRet to -1, picks a resource message for
 * the case and returns true.
 */
using System.Windows;

using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.Properties;
using System.ComponentModel.Design;

namespace CMIntegrator.ViewModels {
	/// <summary>
	/// メインフレームのビューモデル
	/// </summary>
	public partial class MainFrameViewModel : ViewModelBase {
		/// <summary>
		/// 軸変化ダイアログの種類
		/// </summary>
		private enum AxisChangeDialogType {
			/// <summary>軸使用設定</summary>
			AxisUseSetting,
			/// <summary>軸使用コメント</summary>
			AxisUseComment,
			/// <summary>補間グループ</summary>
			SupplementGroup,
		}

		/// <summary>
		/// 軸数変更のためのコミュニケーション開始コマンド生成
		/// </summary>
		/// <param name="p_nRet">0以外はESTLAERROR</param>		
		/// <param name="p_errorMessage">エラー文言</param>
		/// <returns>true 通信無し</returns>
		private bool checkIsCommunicatingToolCommForEc(ref int p_nRet, ref string p_errorMessage) {
			int ret = -1;
			ret = MewtocolManager.MewIsCommunicatingToolComm();
			switch (ret) {
				case 1: {
						// An online connection gets a full MewComClose, otherwise only
						// MewComCloseOnlyStatus is called; the same pair of calls repeats in every
						// nonzero branch.
						if (MewtocolManager.IsMewCommOnline) {
							MewtocolManager.MewComClose();
						} else {
							MewtocolManager.MewComCloseOnlyStatus();
						}
						p_nRet = -1;
						p_errorMessage = Properties.Resources.DM4004_04_00130;
					}
					return true;
				case -2: {//CommunicationHandle　User名が不一致のため、Open待ち
						if (MewtocolManager.IsMewCommOnline) {
							MewtocolManager.MewComClose();
						} else {
							MewtocolManager.MewComCloseOnlyStatus();
						}
						p_nRet = -1;
						p_errorMessage = Properties.Resources.DM4004_04_00140;
					}
					return true;
				default: {
						if (MewtocolManager.IsMewCommOnline) {
							MewtocolManager.MewComClose();
						} else {
							MewtocolManager.MewComCloseOnlyStatus();
						}					
					p_errorMessage = Properties.Resources.DM4004_04_00150;
					p_nRet = -1;
						return true;
					}
				// Only a result of 0 returns false and leaves p_errorMessage empty; case order
				// does not matter in a C# switch, so 0 never reaches default even though it is
				// listed after it.
				case 0: {
						p_nRet = 0;
						p_errorMessage = string.Empty;
						return false;
					}
			}
		}

    }
}
