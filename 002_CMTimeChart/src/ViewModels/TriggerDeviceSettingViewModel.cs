/*
 * Backs a dialog that edits one trigger condition: a compare method plus a comparison source and a
 * comparison target. The source can be a McUnit device picked from a DevicesReference or a slave
 * addressed by node, main index, sub index and bit. The target can be either of those or a fixed
 * value. The constructor takes an existing Trigger or builds an empty one, and
 * copyForLocalPropiety unpacks its stored addresses into the per-tab properties. The setters then
 * keep visibility flags, enabled flags and the compare-value properties in step. ExecuteOK
 * validates the input, writes it back through applyForTrigger, recomputes the stored device
 * addresses and closes the dialog with Result set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using CMTimeChart.Common;
using CMIntegrator.Common;
using CMTimeChart.Models;
using CMTimeChart.Properties;
using Trigger = CMTimeChart.Models.Trigger;

namespace CMTimeChart.ViewModels
{
	/// <summary>
	/// トリガ設定画面ビューモデル
	/// </summary>
	public class TriggerDeviceSettingViewModel : ViewModelBase
	{
		/// <summary>トリガデータ</summary>
		private Trigger		m_Trigger;

		#region 結果

		/// <summary>
		/// Tells the caller whether the dialog ended through an accepted OK. Within this class it
		/// is set only as the last step of ExecuteOK, after every range check has passed, so it
		/// stays false when the dialog is closed any other way.
		/// </summary>
		public bool Result
		{
			get { return m_result; }
			set
			{
				m_result = value;
			}
		}
		private bool m_result;

		#endregion

		#region トリガNo

		/// <summary>
		/// Zero-based trigger index taken from the constructor. The DispSet descriptions print it
		/// one-based with two digits, so 0 gives "T01:" and 11 gives "T12:".
		/// </summary>
		public UInt16 TriggerNo
		{
			get;
			set;
		}
		#endregion

		#region Triggerデータ

		/// <summary>
		/// The model object the dialog edits. When the constructor receives a trigger, this is that
		/// same instance, so applyForTrigger and ExecuteOK change the caller's object in place, and
		/// only when OK is accepted.
		/// </summary>
		public Trigger Trigger
		{
			get { return m_Trigger; }
			set
			{
				if (m_Trigger == value)
					return;

				m_Trigger = value;
				RaisePropertyChanged("Trigger");
			}
		}
		#endregion

		#region 比較元DB更新元アイテムリスト

		/// <summary>比較元DB更新元リスト取得</summary>
		public ObservableCollection<KeyValuePair<string, LoggingDevice.EnumLoggingTarget>> CompSourceLoggingTargetItems
		{
			// Builds a new list on every read. The source side offers only McUnit and Slave, so a
			// fixed value can never be picked as the comparison source in the dialog.
			get
			{
				var keyValues = new ObservableCollection<KeyValuePair<string, LoggingDevice.EnumLoggingTarget>>();

				keyValues.Add(new KeyValuePair<string, LoggingDevice.EnumLoggingTarget>(Resources.TC0100_00_00040, LoggingDevice.EnumLoggingTarget.McUnit));//MECHA
				keyValues.Add(new KeyValuePair<string, LoggingDevice.EnumLoggingTarget>(Resources.TC0100_00_00050, LoggingDevice.EnumLoggingTarget.Slave));//SLAVE

				return keyValues;
			}
		}
		#endregion

		#region 比較先DB更新元アイテムリスト

		/// <summary>比較先DB更新元リスト取得</summary>
		public ObservableCollection<KeyValuePair<string, LoggingDevice.EnumLoggingTarget>> CompTargetLoggingTargetItems
		{
			// Same as the source list plus FixedValue as a third entry, because only the
			// comparison target may be a constant.
			get
			{
				var keyValues = new ObservableCollection<KeyValuePair<string, LoggingDevice.EnumLoggingTarget>>();

				keyValues.Add(new KeyValuePair<string, LoggingDevice.EnumLoggingTarget>(Resources.TC0100_00_00040, LoggingDevice.EnumLoggingTarget.McUnit));//MECHA
				keyValues.Add(new KeyValuePair<string, LoggingDevice.EnumLoggingTarget>(Resources.TC0100_00_00050, LoggingDevice.EnumLoggingTarget.Slave));//SLAVE
				keyValues.Add(new KeyValuePair<string, LoggingDevice.EnumLoggingTarget>(Resources.TC0100_00_01470, LoggingDevice.EnumLoggingTarget.FixedValue));//固定値
				return keyValues;
			}
		}
		#endregion

		#region 比較先(値ref)テキスト

		/// <summary>比較先(値ref)テキスト</summary>
		public string CompTarget
		{
			// Label text chosen once in the constructor: ETrigSetTarget.A selects one resource
			// string and every other value selects the other.
			get { return m_CompTarget; }
			set
			{
				if (m_CompTarget == value)
					return;

				m_CompTarget = value;
				RaisePropertyChanged("CompTarget");
			}
		}
		private string m_CompTarget;
		#endregion

		#region デバイスタイプリスト
		/// <summary>デバイスタイプリスト</summary>
		public ObservableCollection<KeyValuePair<string, LoggingDevice.EnumDeviceType>> DeviceTypeItems
		{
			get
			{
				// Offers five data types. The FixedValue device type is not offered; ExecuteOK
				// assigns it to the target by code when the target is a constant.
				var keyValues = new ObservableCollection<KeyValuePair<string, LoggingDevice.EnumDeviceType>>();

				keyValues.Add(new KeyValuePair<string, LoggingDevice.EnumDeviceType>(Resources.TC0100_00_01210, LoggingDevice.EnumDeviceType.I16));//I16
				keyValues.Add(new KeyValuePair<string, LoggingDevice.EnumDeviceType>(Resources.TC0100_00_01220, LoggingDevice.EnumDeviceType.U16));//U16
				keyValues.Add(new KeyValuePair<string, LoggingDevice.EnumDeviceType>(Resources.TC0100_00_01230, LoggingDevice.EnumDeviceType.I32));//I32
				keyValues.Add(new KeyValuePair<string, LoggingDevice.EnumDeviceType>(Resources.TC0100_00_01240, LoggingDevice.EnumDeviceType.U32));//U32
				keyValues.Add(new KeyValuePair<string, LoggingDevice.EnumDeviceType>(Resources.TC0100_00_01250, LoggingDevice.EnumDeviceType.BIT));//BIT

				return keyValues;
			}
		}
		#endregion

		#region ビット位置リスト
		/// <summary>ビットリスト</summary>
		public ObservableCollection<KeyValuePair<string, UInt16>> SelectUseBitPositionItems
		{
			get
			{
				var keyValues = new ObservableCollection<KeyValuePair<string, UInt16>>();

				// Bit positions 0 to 15 for a 16-bit word. The key is the decimal text and the
				// value the same number, so "7" maps to 7.
				for (int i = 0; i < 16; i++)
				{
					keyValues.Add(new KeyValuePair<string, UInt16>(i.ToString(), (UInt16)i));
				}

				return keyValues;
			}
		}
		#endregion

		#region 比較方法リスト
		/// <summary>比較方法リスト</summary>
		public ObservableCollection<KeyValuePair<Trigger.EnumCompareMethod, string>> CompMethodItems
		{
			get
			{
				// Here the enum is the Key and the display symbol is the Value, the reverse of the
				// other item lists, where the text is the Key.
				var keyValues = new ObservableCollection<KeyValuePair<Trigger.EnumCompareMethod, string>>();

				keyValues.Add(new KeyValuePair<Trigger.EnumCompareMethod, string>(Trigger.EnumCompareMethod.EdgeOn, "↑"));
				keyValues.Add(new KeyValuePair<Trigger.EnumCompareMethod, string>(Trigger.EnumCompareMethod.EdgeOff, "↓"));
				keyValues.Add(new KeyValuePair<Trigger.EnumCompareMethod, string>(Trigger.EnumCompareMethod.EdgeOnOff, "↑↓"));
				keyValues.Add(new KeyValuePair<Trigger.EnumCompareMethod, string>(Trigger.EnumCompareMethod.Equal, "="));
				keyValues.Add(new KeyValuePair<Trigger.EnumCompareMethod, string>(Trigger.EnumCompareMethod.NotEqual, "<>"));
				keyValues.Add(new KeyValuePair<Trigger.EnumCompareMethod, string>(Trigger.EnumCompareMethod.GreaterEqual, "≧"));
				keyValues.Add(new KeyValuePair<Trigger.EnumCompareMethod, string>(Trigger.EnumCompareMethod.LessEqual, "≦"));

				return keyValues;
			}
		}
		#endregion

		#region 比較元タブ

		#region デバイス設定元

		/// <summary>デバイス設定元</summary>
		public LoggingDevice.EnumLoggingTarget CompSrc_LoggingTarget
		{
			// Changing the source target resets which panels show and which inputs are editable.
			// McUnit locks type and bit because both come from the device table. Slave unlocks the
			// type, and the bit only when the type is BIT. FixedValue only hides both panels. Any
			// other value shows and enables everything.
			get { return m_CompSrc_LoggingTarget; }
			set
			{
				if (m_CompSrc_LoggingTarget == value)
					return;

				m_CompSrc_LoggingTarget = value;
				RaisePropertyChanged("CompSrc_LoggingTarget");

				if (m_CompSrc_LoggingTarget == LoggingDevice.EnumLoggingTarget.McUnit)
				{
					// An item number of 0 counts as "nothing selected", so the type and bit are
					// only pulled from the device table when a real item is chosen.
					if (CompSrc_DevicesReference != null && CompSrc_SelectedDeviceItemNo != 0)
					{
						DevicesReference.TDEVICE_REFERENCE refDevice;
						CompSrc_DevicesReference.getDeviceInfo(CompSrc_SelectedDeviceItemNo, out refDevice);
						CompSrc_DeviceType = refDevice.datatype;
						CompSrc_UseBitPosition = refDevice.startBitPosition;
					}
					CompSrc_IsTargetMcUnitVisibility = Visibility.Visible;
					CompSrc_IsTargetSlaveVisibility = Visibility.Collapsed;
					CompSrc_IsEnabledDeviceType = false;
					CompSrc_IsEnabledUseBitPosition = false;
				}
				else if (m_CompSrc_LoggingTarget == LoggingDevice.EnumLoggingTarget.Slave)
				{
					CompSrc_IsTargetMcUnitVisibility = Visibility.Collapsed;
					CompSrc_IsTargetSlaveVisibility = Visibility.Visible;
					CompSrc_IsEnabledDeviceType = true;
					// Checks the type held before this change. copyForLocalPropiety assigns the
					// type right after the target, and that setter then corrects the flag.
					if (CompSrc_DeviceType == LoggingDevice.EnumDeviceType.BIT)
					{
						CompSrc_IsEnabledUseBitPosition = true;
					}
					else
					{
						CompSrc_IsEnabledUseBitPosition = false;
					}
				}
				else if (m_CompSrc_LoggingTarget == LoggingDevice.EnumLoggingTarget.FixedValue) //固定値
				{
					CompSrc_IsTargetMcUnitVisibility = Visibility.Collapsed;
					CompSrc_IsTargetSlaveVisibility = Visibility.Collapsed;
				}
				else
				{
					CompSrc_IsTargetMcUnitVisibility = Visibility.Visible;
					CompSrc_IsTargetSlaveVisibility = Visibility.Visible;
					CompSrc_IsEnabledDeviceType = true;
					CompSrc_IsEnabledUseBitPosition = true;
				}

				// Raised unconditionally because the flag setters above notify only when the value
				// actually changed.
				RaisePropertyChanged("CompSrc_IsEnabledDeviceType");
				RaisePropertyChanged("CompSrc_IsEnabledUseBitPosition");
				RaisePropertyChanged("CompSrc_IsTargetFixVal");
			}
		}
		LoggingDevice.EnumLoggingTarget m_CompSrc_LoggingTarget;
		#endregion

		#region メカトロユニット対象Visibility
		/// <summary>メカトロユニット対象Visibility</summary>
		public Visibility CompSrc_IsTargetMcUnitVisibility
		{
			get { return m_CompSrc_IsTargetMcUnitVisibility; }
			set
			{
				if (m_CompSrc_IsTargetMcUnitVisibility == value)
					return;

				m_CompSrc_IsTargetMcUnitVisibility = value;
				RaisePropertyChanged("CompSrc_IsTargetMcUnitVisibility");
			}
		}
		Visibility m_CompSrc_IsTargetMcUnitVisibility;
		#endregion

		#region 参照デバイスクラス
		/// <summary>参照デバイスクラス</summary>
		public DevicesReference CompSrc_DevicesReference
		{
			// Created in the constructor before copyForLocalPropiety runs, because the
			// classification, item number and axis properties dereference it directly.
			get { return m_CompSrc_DevicesReference; }
			set
			{
				if (m_CompSrc_DevicesReference == value)
					return;

				m_CompSrc_DevicesReference = value;
				RaisePropertyChanged("CompSrc_DevicesReference");
			}
		}
		DevicesReference m_CompSrc_DevicesReference;
		#endregion

		#region 選択デバイス分類
		/// <summary>選択デバイス分類</summary>
		public DevicesReference.EnumDevicesReFerenceClassfication CompSrc_SelectedDeviceClassification
		{
			// Pushes the new classification into the reference, then re-announces the item number
			// and axis, whose getters both read from that reference.
			get { return m_CompSrc_SelectedDeviceClassification; }
			set
			{
				if (m_CompSrc_SelectedDeviceClassification == value) { return; }

				m_CompSrc_SelectedDeviceClassification = value;
				m_CompSrc_DevicesReference.SelectedDeviceClassification = m_CompSrc_SelectedDeviceClassification;

				RaisePropertyChanged("CompSrc_SelectedDeviceClassification");
				RaisePropertyChanged("CompSrc_SelectedDeviceItemNo");
				RaisePropertyChanged("CompSrc_AxisNo");

				//設定画面
				if (m_CompSrc_LoggingTarget == LoggingDevice.EnumLoggingTarget.McUnit)
				{
					DevicesReference.TDEVICE_REFERENCE refDevice;
					// On a NORMAL lookup it writes the backing fields, not the setters. The BIT
					// check in the CompSrc_DeviceType setter therefore does not run here, and the
					// notifications are raised by hand instead. A lookup with any other result
					// code leaves the type and bit untouched.
					if (m_CompSrc_DevicesReference.getDeviceInfo(m_CompSrc_DevicesReference.SelectedDeviceItemNo, out refDevice) == (int)CMTimeChart.Common.TConditionNodeConst.eReplaceCode.NORMAL)
					{
						m_CompSrc_DeviceType = refDevice.datatype;
						m_CompSrc_UseBitPosition = refDevice.startBitPosition;

						RaisePropertyChanged("CompSrc_DeviceType");
						RaisePropertyChanged("CompSrc_UseBitPosition");
					}
				}

				// The compare value and its enabled state depend on the source data type, which
				// the lookup above may just have changed.
				RaisePropertyChanged("CompValueReal");
				RaisePropertyChanged("IsEnableCompValue");//比較値
			}
		}
		DevicesReference.EnumDevicesReFerenceClassfication m_CompSrc_SelectedDeviceClassification;
		#endregion

		#region 選択デバイス項目番号
		/// <summary>選択デバイス項目番号</summary>
		public UInt16 CompSrc_SelectedDeviceItemNo
		{
			// The reference holds the real selection. The field is a cache refreshed on every
			// read, which applyForTrigger relies on when it passes the field directly.
			get
			{
				m_CompSrc_SelectedDeviceItemNo = m_CompSrc_DevicesReference.SelectedDeviceItemNo;
				return m_CompSrc_SelectedDeviceItemNo;
			}
			set
			{
				// Compares against the reference rather than the cached field, so a stale cache
				// cannot suppress a real change.
				if (m_CompSrc_DevicesReference.SelectedDeviceItemNo == value)
					return;

				m_CompSrc_DevicesReference.SelectedDeviceItemNo = value;
				RaisePropertyChanged("CompSrc_SelectedDeviceItemNo");
				RaisePropertyChanged("CompSrc_AxisNo");

				//設定画面
				if (m_CompSrc_LoggingTarget == LoggingDevice.EnumLoggingTarget.McUnit)
				{
					// Mirrors the classification setter: on a NORMAL result it copies the item's
					// data type and start bit into the fields and notifies both, without touching
					// the enabled flags.
					DevicesReference.TDEVICE_REFERENCE refDevice;
					if (m_CompSrc_DevicesReference.getDeviceInfo(m_CompSrc_DevicesReference.SelectedDeviceItemNo, out refDevice) == (int)CMTimeChart.Common.TConditionNodeConst.eReplaceCode.NORMAL)
					{
						m_CompSrc_DeviceType = refDevice.datatype;
						m_CompSrc_UseBitPosition = refDevice.startBitPosition;

						RaisePropertyChanged("CompSrc_DeviceType");
						RaisePropertyChanged("CompSrc_UseBitPosition");
					}
				}
				RaisePropertyChanged("CompValueReal");
				RaisePropertyChanged("IsEnableCompValue");//比較値
			}
		}
		UInt16 m_CompSrc_SelectedDeviceItemNo;
		#endregion

		#region 選択デバイス軸番号
		/// <summary>選択デバイス軸番号</summary>
		public UInt16 CompSrc_AxisNo
		{
			// Returns the stored axis only if it is a key in the reference's selectable list.
			// FirstOrDefault yields a pair with Key 0 when nothing matches, so a missing axis
			// falls back to the first entry. For example, with keys {1, 2, 3}, a stored 5 returns
			// 1. A stored 0 is treated the same way.
			get
			{
				if (CompSrc_DevicesReference.SelectableAxisNoItems != null)
				{
					if (CompSrc_DevicesReference.SelectableAxisNoItems.FirstOrDefault(x => x.Key == m_CompSrc_AxisNo).Key == 0)
					{
						return CompSrc_DevicesReference.SelectableAxisNoItems[0].Key;
					}

					return m_CompSrc_AxisNo;
				}

				// Without a selectable list, axis 1 is reported whatever value is stored.
				return 1;
			}
			// Stores any value without checking it against the list; the getter applies the
			// fallback on each read.
			set
			{
				if (m_CompSrc_AxisNo == value)
				{
					return;
				}

				m_CompSrc_AxisNo = value;
				RaisePropertyChanged("CompSrc_AxisNo");
			}
		}
		UInt16 m_CompSrc_AxisNo;
		#endregion

		#region スレーブ対象時Visibility
		/// <summary>スレーブ対象時Visibility</summary>
		public Visibility CompSrc_IsTargetSlaveVisibility
		{
			get { return m_CompSrc_IsTargetSlaveVisibility; }
			set
			{
				if (m_CompSrc_IsTargetSlaveVisibility == value)
					return;

				m_CompSrc_IsTargetSlaveVisibility = value;
				RaisePropertyChanged("CompSrc_IsTargetSlaveVisibility");
			}
		}
		Visibility m_CompSrc_IsTargetSlaveVisibility;
		#endregion

		#region デバイスアドレス指定時ノードアドレス
		/// <summary>デバイスアドレス指定時ノードアドレス</summary>
		public UInt16 CompSrc_NodeAddress
		{
			get { return m_CompSrc_NodeAddress; }
			set
			{
				if (m_CompSrc_NodeAddress == value)
					return;

				m_CompSrc_NodeAddress = value;
				RaisePropertyChanged("CompSrc_NodeAddress");
			}
		}
		UInt16 m_CompSrc_NodeAddress;
		#endregion

		#region デバイスアドレス指定時メインインデックス
		/// <summary>デバイスアドレス指定時メインインデックス</summary>
		public UInt32 CompSrc_MainIndex
		{
			get { return m_CompSrc_MainIndex; }
			set
			{
				if (m_CompSrc_MainIndex == value)
					return;

				m_CompSrc_MainIndex = value;
				RaisePropertyChanged("CompSrc_MainIndex");
			}
		}
		UInt32 m_CompSrc_MainIndex;
		/// <summary>メインインデックス(16進文字列)</summary>
		public string CompSrc_MainIndexString
		{
			get
			{
				// Display form of the main index: CommonFunc.ConvHexStr with argument 4,
				// upper-cased and prefixed with "0x".
				return "0x" + CommonFunc.ConvHexStr(m_CompSrc_MainIndex, 4).ToUpper();
			}
			set
			{
				UInt32 val;
				// Lower-casing first lets both "0x" and "0X" be stripped before the hex parse, so
				// "0x1A00" and "1a00" both give 6656. Text that does not parse is ignored and the
				// previous index stays, which is how the empty strings assigned in
				// copyForLocalPropiety leave the value alone.
				if (!UInt32.TryParse(value.ToLower().Replace("0x", string.Empty), System.Globalization.NumberStyles.AllowHexSpecifier, null, out val))
					return;
				if (m_CompSrc_MainIndex == val)
					return;

				m_CompSrc_MainIndex = val;
				RaisePropertyChanged("CompSrc_MainIndex");
				RaisePropertyChanged("CompSrc_MainIndexString");
			}
		}
		#endregion

		#region デバイスアドレス指定時サブインデックス
		/// <summary>デバイスアドレス指定時サブインデックス</summary>
		public UInt16 CompSrc_SubIndex
		{
			get { return m_CompSrc_SubIndex; }
			set
			{
				if (m_CompSrc_SubIndex == value)
					return;

				m_CompSrc_SubIndex = value;
				RaisePropertyChanged("CompSrc_SubIndex");
			}
		}
		UInt16 m_CompSrc_SubIndex;
		/// <summary>サブインデックス(16進文字列)</summary>
		public string CompSrc_SubIndexString
		{
			get
			{
				return "0x" + CommonFunc.ConvHexStr(m_CompSrc_SubIndex, 2).ToUpper();
			}
			set
			{
				UInt16 val;
				// Parsed as a 16-bit hex number, so the text can exceed one byte; ExecuteOK
				// enforces 0 to 0xFF for slave sources.
				if (!UInt16.TryParse(value.ToLower().Replace("0x", string.Empty), System.Globalization.NumberStyles.AllowHexSpecifier, null, out val))
					return;
				if (m_CompSrc_SubIndex == val)
					return;

				m_CompSrc_SubIndex = val;
				RaisePropertyChanged("CompSrc_SubIndex");
				RaisePropertyChanged("CompSrc_SubIndexString");
			}
		}
		#endregion

		#region 選択デバイスタイプ
		/// <summary>選択デバイスタイプ</summary>
		public LoggingDevice.EnumDeviceType CompSrc_DeviceType
		{
			// Sets the bit-position enabled flag from the type alone, whatever the logging target.
			// Callers that need it locked for McUnit must set it again afterwards, as
			// copyForLocalPropiety does.
			get { return m_CompSrc_DeviceType; }
			set
			{
				if (m_CompSrc_DeviceType == value)
				{
					return;
				}

				m_CompSrc_DeviceType = value;
				RaisePropertyChanged("CompSrc_DeviceType");
				if (m_CompSrc_DeviceType == LoggingDevice.EnumDeviceType.BIT)
				{
					CompSrc_IsEnabledUseBitPosition = true;
				}
				else
				{
					CompSrc_IsEnabledUseBitPosition = false;
				}

				// Switching the source to or from BIT changes both the forced edge value in
				// CompValueReal and whether the value may be typed.
				RaisePropertyChanged("CompValueReal");
				RaisePropertyChanged("IsEnableCompValue");//比較値
			}
		}
		LoggingDevice.EnumDeviceType m_CompSrc_DeviceType;
		#endregion

		#region デバイスタイプ使用可否判定
		/// <summary>デバイスタイプ使用可否判定</summary>
		public bool CompSrc_IsEnabledDeviceType
		{
			get { return m_CompSrc_IsEnabledDeviceType; }
			set
			{
				if (m_CompSrc_IsEnabledDeviceType == value)
					return;

				m_CompSrc_IsEnabledDeviceType = value;
				RaisePropertyChanged("CompSrc_IsEnabledDeviceType");
			}
		}
		bool m_CompSrc_IsEnabledDeviceType;
		#endregion

		#region ビット位置
		/// <summary>ビット位置</summary>
		public UInt16 CompSrc_UseBitPosition
		{
			get { return m_CompSrc_UseBitPosition; }
			set
			{
				if (m_CompSrc_UseBitPosition == value)
					return;

				m_CompSrc_UseBitPosition = value;
				RaisePropertyChanged("CompSrc_UseBitPosition");
			}
		}
		UInt16 m_CompSrc_UseBitPosition;
		#endregion

		#region ビット位置使用可否判定
		/// <summary>ビット位置使用可否判定</summary>
		public bool CompSrc_IsEnabledUseBitPosition
		{
			get { return m_CompSrc_IsEnabledUseBitPosition; }
			set
			{
				if (m_CompSrc_IsEnabledUseBitPosition == value)
					return;

				m_CompSrc_IsEnabledUseBitPosition = value;
				RaisePropertyChanged("CompSrc_IsEnabledUseBitPosition");
			}
		}
		bool m_CompSrc_IsEnabledUseBitPosition;
		#endregion

		#region デバイス情報
		/// <summary>デバイス情報</summary>
		public DevicesReference.TDEVICE_REFERENCE CompSrc_DeviceInfo
		{
			// Turns the current selection into an upper/lower device address, then resolves that
			// address back into a table entry with a fresh DevicesReference. McUnit uses the
			// selected item and axis, Slave packs index, sub index, bit and type, and FixedValue
			// encodes the compare value. Any other target leaves both halves at 0. The resolved
			// axis number is discarded.
			get
			{
				UInt32 upper = 0;
				UInt32 lower = 0;
				CMTimeChart.Models.LoggingDevice.EnumDeviceType type;

				switch (CompSrc_LoggingTarget)
				{
					case LoggingDevice.EnumLoggingTarget.McUnit:
						{
							//デバイスアドレス取得
							CompTgt_DevicesReference.getDeviceAddress(CompSrc_SelectedDeviceItemNo, CompSrc_AxisNo, out upper, out lower, out type);
						}
						break;
					//スレーブ分
					case LoggingDevice.EnumLoggingTarget.Slave:
						{
							CMTimeChart.Models.LoggingDevice.GetDeviceAddressForSlave((UInt32)CompSrc_MainIndex, (UInt16)CompSrc_SubIndex, CompSrc_UseBitPosition, (CMTimeChart.Models.LoggingDevice.EnumDeviceType)CompSrc_DeviceType, out upper, out lower);
						}
						break;
					//固定値の場合
					case LoggingDevice.EnumLoggingTarget.FixedValue:
						{
							CMTimeChart.Models.LoggingDevice.GetDeviceAddressForFixedValue((UInt32)CompValueReal, out upper, out lower);
						}
						break;
					default:
						break;
				}
				// A new DevicesReference is built on every read, so each access repeats the full
				// lookup.
				DevicesReference devicesReference = new DevicesReference();
				DevicesReference.TDEVICE_REFERENCE deviceInfo;
				UInt16 axisNo;
				devicesReference.resolveDeviceInfo((UInt16)CompSrc_NodeAddress, CompSrc_DeviceType, upper, lower, out deviceInfo, out axisNo);

				return deviceInfo;
			}
		}
		#endregion

		#region デバイス情報文字列
		/// <summary>デバイス情報文字列</summary>
		public string CompSrc_Description
		{
			// Builds the summary text shown for the source. McUnit and Slave produce text only
			// when the upper address half is non-zero and return an empty string otherwise. The
			// getter caches the text in the backing field without raising a change.
			get
			{
				string desc = String.Empty;
				UInt32 upper = 0;
				UInt32 lower = 0;
				CMTimeChart.Models.LoggingDevice.EnumDeviceType type;

				switch (CompSrc_LoggingTarget)
				{
					case LoggingDevice.EnumLoggingTarget.McUnit:
						//デバイスアドレス取得
						CompTgt_DevicesReference.getDeviceAddress(CompSrc_SelectedDeviceItemNo, CompSrc_AxisNo, out upper, out lower, out type);
						break;
					//スレーブ分
					case LoggingDevice.EnumLoggingTarget.Slave:
						CMTimeChart.Models.LoggingDevice.GetDeviceAddressForSlave((UInt32)CompSrc_MainIndex, (UInt16)CompSrc_SubIndex, CompSrc_UseBitPosition, (CMTimeChart.Models.LoggingDevice.EnumDeviceType)CompSrc_DeviceType, out upper, out lower);
						break;
					//固定値の場合
					case LoggingDevice.EnumLoggingTarget.FixedValue:
						CMTimeChart.Models.LoggingDevice.GetDeviceAddressForFixedValue((UInt32)CompValueReal, out upper, out lower);
						break;
					default:
						break;
				}

				//LoggingTarget別
				switch (CompSrc_LoggingTarget)
				{
					case CMTimeChart.Models.LoggingDevice.EnumLoggingTarget.McUnit:
						if (upper != 0)
						{
							// Per-axis devices get an axis label. Axes up to 100 use one resource
							// format with the number itself. Higher axes use another format with
							// the number minus 100, so axis 103 is shown as 3 in the second
							// format.
							if (!CompSrc_DeviceInfo.isNotByAxis)
							{
								if (100 >= CompSrc_AxisNo)
								{
									desc = string.Format(Resources.TC1000_00_01700, CompSrc_AxisNo);
								}
								else
								{
									desc = string.Format(Resources.TC1000_00_01690, CompSrc_AxisNo - 100);
								}
								desc += ":";
							}
							// CompSrc_DeviceInfo is recomputed on each of its reads, so this line
							// repeats the address resolution done at the isNotByAxis check above.
							desc += CompSrc_DeviceInfo.deviceName;
						}
						break;
					case CMTimeChart.Models.LoggingDevice.EnumLoggingTarget.Slave:
						if (upper != 0)
						{
							// Node in decimal, main index as four hex digits, sub index as two.
							// For example, node 5, index 0x6041, sub 1 gives "Slave(5) 0x6041:01",
							// plus ":b3" when the type is BIT and the bit is 3.
							desc = "Slave(" + CompSrc_NodeAddress.ToString()
								+ ") 0x" + string.Format("{0:X4}", CompSrc_MainIndex)
								+ ":" + string.Format("{0:X2}", CompSrc_SubIndex);
							if (CompSrc_DeviceType == CMTimeChart.Models.LoggingDevice.EnumDeviceType.BIT)
							{
								desc += ":b" + CompSrc_UseBitPosition.ToString();
							}
						}
						break;
					case CMTimeChart.Models.LoggingDevice.EnumLoggingTarget.FixedValue:
						// Shows the upper half as produced by GetDeviceAddressForFixedValue,
						// printed in decimal after the fixed-value label.
						desc = Resources.TC0100_00_01470 + ":" + upper.ToString();
						break;
					default:
						break;
				}

				m_CompSrc_Description = desc;
				return m_CompSrc_Description;
			}
			set
			{
				if (m_CompSrc_Description == value) return;

				m_CompSrc_Description = value;
				RaisePropertyChanged("CompSrc_Description");
			}
		}
		string m_CompSrc_Description;
		#endregion

		#region デバイス情報文字列(多言語用：データ定義画面のみ)

		/// <summary>
		/// Same text as CompSrc_Description but prefixed with the one-based trigger number. For
		/// TriggerNo 2 it starts "T03:". An unresolved McUnit or Slave entry therefore yields just
		/// the prefix rather than an empty string.
		/// </summary>
		public string CompSrc_DescriptionDispSet
		{
			get
			{
				string desc = String.Empty;
				UInt32 upper = 0;
				UInt32 lower = 0;
				CMTimeChart.Models.LoggingDevice.EnumDeviceType type;

				switch (CompSrc_LoggingTarget)
				{
					case LoggingDevice.EnumLoggingTarget.McUnit:
						//デバイスアドレス取得
						CompTgt_DevicesReference.getDeviceAddress(CompSrc_SelectedDeviceItemNo, CompSrc_AxisNo, out upper, out lower, out type);
						break;
					//スレーブ分
					case LoggingDevice.EnumLoggingTarget.Slave:
						CMTimeChart.Models.LoggingDevice.GetDeviceAddressForSlave((UInt32)CompSrc_MainIndex, (UInt16)CompSrc_SubIndex, CompSrc_UseBitPosition, (CMTimeChart.Models.LoggingDevice.EnumDeviceType)CompSrc_DeviceType, out upper, out lower);
						break;
					//固定値の場合
					case LoggingDevice.EnumLoggingTarget.FixedValue:
						CMTimeChart.Models.LoggingDevice.GetDeviceAddressForFixedValue((UInt32)CompValueReal, out upper, out lower);
						break;
					default:
						break;
				}

				// TriggerNo + 1 is computed as int, so the largest UInt16 index prints as 65536
				// instead of wrapping to 0.
				desc = "T" + (TriggerNo + 1).ToString("00") + ":";
				//LoggingTarget別
				switch (CompSrc_LoggingTarget)
				{
					case CMTimeChart.Models.LoggingDevice.EnumLoggingTarget.McUnit:
						if (upper != 0)
						{
							if (!CompSrc_DeviceInfo.isNotByAxis)
							{
								if (100 >= CompSrc_AxisNo)
								{
									desc += string.Format(Resources.TC1000_00_01700, CompSrc_AxisNo);
								}
								else
								{
									desc += string.Format(Resources.TC1000_00_01690, CompSrc_AxisNo - 100);
								}
								desc += ":";
							}
							desc += CompSrc_DeviceInfo.deviceName;
						}
						break;
					case CMTimeChart.Models.LoggingDevice.EnumLoggingTarget.Slave:
						if (upper != 0)
						{
							desc +=
								"Slave(" + CompSrc_NodeAddress.ToString()
								+ ") 0x" + string.Format("{0:X4}", CompSrc_MainIndex)
								+ ":" + string.Format("{0:X2}", CompSrc_SubIndex);
							if (CompSrc_DeviceType == CMTimeChart.Models.LoggingDevice.EnumDeviceType.BIT)
							{
								desc += ":b" + CompSrc_UseBitPosition.ToString();
							}
						}
						break;
					case CMTimeChart.Models.LoggingDevice.EnumLoggingTarget.FixedValue:
						desc += Resources.TC0100_00_01470 + ":" + upper.ToString();
						break;
					default:
						break;
				}

				m_CompSrc_Description = desc;
				return m_CompSrc_Description;
			}
			set
			{
				if (m_CompSrc_Description == value) return;

				m_CompSrc_Description = value;
				RaisePropertyChanged("CompSrc_Description");
			}
		}
		#endregion
		#endregion

		#region 比較先タブ

		#region デバイス設定元
		/// <summary>デバイス設定元</summary>
		public LoggingDevice.EnumLoggingTarget CompTgt_LoggingTarget
		{
			// Same panel logic as the source side, plus the fixed-value panel, which is visible
			// only for FixedValue.
			get { return m_CompTgt_LoggingTarget; }
			set
			{
				if (m_CompTgt_LoggingTarget == value)
					return;

				m_CompTgt_LoggingTarget = value;
				RaisePropertyChanged("CompTgt_LoggingTarget");

				if (m_CompTgt_LoggingTarget == LoggingDevice.EnumLoggingTarget.McUnit)
				{
					// As on the source side, item number 0 means no McUnit item is chosen yet, so
					// no table lookup is made.
					if (CompTgt_DevicesReference != null && CompTgt_SelectedDeviceItemNo != 0)
					{
						DevicesReference.TDEVICE_REFERENCE refDevice;
						CompTgt_DevicesReference.getDeviceInfo(CompTgt_SelectedDeviceItemNo, out refDevice);
						CompTgt_DeviceType = refDevice.datatype;
						CompTgt_UseBitPosition = refDevice.startBitPosition;
					}
					CompTgt_IsTargetMcUnitVisibility = Visibility.Visible;
					CompTgt_IsTargetSlaveVisibility = Visibility.Collapsed;
					CompTgt_IsTargetFixValVisibility = Visibility.Collapsed;
					CompTgt_IsEnabledDeviceType = false;
					CompTgt_IsEnabledUseBitPosition = false;
				}
				else if (m_CompTgt_LoggingTarget == LoggingDevice.EnumLoggingTarget.Slave)
				{
					CompTgt_IsTargetMcUnitVisibility = Visibility.Collapsed;
					CompTgt_IsTargetSlaveVisibility = Visibility.Visible;
					CompTgt_IsTargetFixValVisibility = Visibility.Collapsed;
					CompTgt_IsEnabledDeviceType = true;
					if (CompTgt_DeviceType == LoggingDevice.EnumDeviceType.BIT)
					{
						CompTgt_IsEnabledUseBitPosition = true;
					}
					else
					{
						CompTgt_IsEnabledUseBitPosition = false;
					}
				}
				else if (m_CompTgt_LoggingTarget == LoggingDevice.EnumLoggingTarget.FixedValue) //固定値
				{
					CompTgt_IsTargetMcUnitVisibility = Visibility.Collapsed;
					CompTgt_IsTargetSlaveVisibility = Visibility.Collapsed;
					CompTgt_IsTargetFixValVisibility = Visibility.Visible;
				}
				else
				{
					CompTgt_IsTargetMcUnitVisibility = Visibility.Visible;
					CompTgt_IsTargetSlaveVisibility = Visibility.Visible;
					CompTgt_IsTargetFixValVisibility = Visibility.Visible;
					CompTgt_IsEnabledDeviceType = true;
					CompTgt_IsEnabledUseBitPosition = true;
				}

				RaisePropertyChanged("CompTgt_IsEnabledDeviceType");
				RaisePropertyChanged("CompTgt_IsEnabledUseBitPosition");
				// IsTargetFixVal is derived from the target, so it is re-announced here by hand.
				RaisePropertyChanged("IsTargetFixVal");
				// CompValueReal forces edge values only when the target is FixedValue, so both
				// compare-value properties must refresh whenever the target kind changes.
				RaisePropertyChanged("CompValueReal");
				RaisePropertyChanged("IsEnableCompValue");//比較値
			}
		}
		LoggingDevice.EnumLoggingTarget m_CompTgt_LoggingTarget;
		#endregion

		#region メカトロユニット対象Visibility
		/// <summary>メカトロユニット対象Visibility</summary>
		public Visibility CompTgt_IsTargetMcUnitVisibility
		{
			get { return m_CompTgt_IsTargetMcUnitVisibility; }
			set
			{
				if (m_CompTgt_IsTargetMcUnitVisibility == value)
					return;

				m_CompTgt_IsTargetMcUnitVisibility = value;
				RaisePropertyChanged("CompTgt_IsTargetMcUnitVisibility");
			}
		}
		Visibility m_CompTgt_IsTargetMcUnitVisibility;
		#endregion

		#region 参照デバイスクラス
		/// <summary>参照デバイスクラス</summary>
		public DevicesReference CompTgt_DevicesReference
		{
			get { return m_CompTgt_DevicesReference; }
			set
			{
				if (m_CompTgt_DevicesReference == value)
					return;

				m_CompTgt_DevicesReference = value;
				RaisePropertyChanged("CompTgt_DevicesReference");
			}
		}
		DevicesReference m_CompTgt_DevicesReference;
		#endregion

		#region 選択デバイス分類
		/// <summary>選択デバイス分類
		/// <remarks>CompTgt_DevicesReference.SelectedDeviceClassificationと同じ</remarks>
		/// </summary>
		public DevicesReference.EnumDevicesReFerenceClassfication CompTgt_SelectedDeviceClassification
		{
			get { return m_CompTgt_SelectedDeviceClassification; }
			set
			{
				// Compares against the reference's classification rather than the cached field.
				// Unlike the source side, it raises no compare-value notifications, since neither
				// CompValueReal nor IsEnableCompValue depends on the target's data type.
				if (m_CompTgt_DevicesReference.SelectedDeviceClassification == value) { return; }

				m_CompTgt_SelectedDeviceClassification = value;
				m_CompTgt_DevicesReference.SelectedDeviceClassification = m_CompTgt_SelectedDeviceClassification;

				RaisePropertyChanged("CompTgt_SelectedDeviceClassification");
				RaisePropertyChanged("CompTgt_SelectedDeviceItemNo");
				RaisePropertyChanged("CompTgt_AxisNo");

				//設定画面
				if (m_CompTgt_LoggingTarget == LoggingDevice.EnumLoggingTarget.McUnit)
				{
					DevicesReference.TDEVICE_REFERENCE refDevice;
					// On a NORMAL lookup it copies the item's type and start bit into the fields
					// and notifies both; any other result leaves them unchanged.
					if (m_CompTgt_DevicesReference.getDeviceInfo(m_CompTgt_DevicesReference.SelectedDeviceItemNo, out refDevice) == (int)CMTimeChart.Common.TConditionNodeConst.eReplaceCode.NORMAL)
					{
						m_CompTgt_DeviceType = refDevice.datatype;
						m_CompTgt_UseBitPosition = refDevice.startBitPosition;

						RaisePropertyChanged("CompTgt_DeviceType");
						RaisePropertyChanged("CompTgt_UseBitPosition");
					}
				}
			}
		}
		DevicesReference.EnumDevicesReFerenceClassfication m_CompTgt_SelectedDeviceClassification;
		#endregion

		#region 選択デバイス項目番号
		/// <summary>選択デバイス項目番号</summary>
		public UInt16 CompTgt_SelectedDeviceItemNo
		{
			get
			{
				// As on the source side, the reference is authoritative and the field is refreshed
				// as a cache on each read.
				m_CompTgt_SelectedDeviceItemNo = m_CompTgt_DevicesReference.SelectedDeviceItemNo;
				return m_CompTgt_SelectedDeviceItemNo;
			}
			set
			{
				if (m_CompTgt_DevicesReference.SelectedDeviceItemNo == value)
					return;

				m_CompTgt_DevicesReference.SelectedDeviceItemNo = value;
				RaisePropertyChanged("CompTgt_SelectedDeviceItemNo");
				RaisePropertyChanged("CompTgt_AxisNo");

				//設定画面
				if (m_CompTgt_LoggingTarget == LoggingDevice.EnumLoggingTarget.McUnit)
				{
					DevicesReference.TDEVICE_REFERENCE refDevice;
					if (m_CompTgt_DevicesReference.getDeviceInfo(m_CompTgt_DevicesReference.SelectedDeviceItemNo, out refDevice) == (int)CMTimeChart.Common.TConditionNodeConst.eReplaceCode.NORMAL)
					{
						m_CompTgt_DeviceType = refDevice.datatype;
						m_CompTgt_UseBitPosition = refDevice.startBitPosition;

						RaisePropertyChanged("CompTgt_DeviceType");
						RaisePropertyChanged("CompTgt_UseBitPosition");
					}
				}
			}
		}
		UInt16 m_CompTgt_SelectedDeviceItemNo;
		#endregion

		#region 選択デバイス軸番号
		/// <summary>選択デバイス軸番号</summary>
		public UInt16 CompTgt_AxisNo
		{
			get
			{
				// Same fallback as the source axis: a stored axis not among the selectable keys
				// reports the first key, and no list reports 1.
				if (CompTgt_DevicesReference.SelectableAxisNoItems != null)
				{
					if (CompTgt_DevicesReference.SelectableAxisNoItems.FirstOrDefault(x => x.Key == m_CompTgt_AxisNo).Key == 0)
					{
						return CompTgt_DevicesReference.SelectableAxisNoItems[0].Key;
					}

					return m_CompTgt_AxisNo;
				}

				return 1;
			}
			set
			{
				if (m_CompTgt_AxisNo == value)
					return;

				m_CompTgt_AxisNo = value;
				RaisePropertyChanged("CompTgt_AxisNo");
			}
		}
		UInt16 m_CompTgt_AxisNo;
		#endregion

		#region スレーブ対象時Visibility
		/// <summary>スレーブ対象時Visibility</summary>
		public Visibility CompTgt_IsTargetSlaveVisibility
		{
			get { return m_CompTgt_IsTargetSlaveVisibility; }
			set
			{
				if (m_CompTgt_IsTargetSlaveVisibility == value)
					return;

				m_CompTgt_IsTargetSlaveVisibility = value;
				RaisePropertyChanged("CompTgt_IsTargetSlaveVisibility");
			}
		}
		Visibility m_CompTgt_IsTargetSlaveVisibility;
		#endregion

		#region デバイスアドレス指定時ノードアドレス
		/// <summary>デバイスアドレス指定時ノードアドレス</summary>
		public UInt16 CompTgt_NodeAddress
		{
			get { return m_CompTgt_NodeAddress; }
			set
			{
				if (m_CompTgt_NodeAddress == value)
					return;

				m_CompTgt_NodeAddress = value;
				RaisePropertyChanged("CompTgt_NodeAddress");
			}
		}
		UInt16 m_CompTgt_NodeAddress;
		#endregion

		#region デバイスアドレス指定時メインインデックス
		/// <summary>デバイスアドレス指定時メインインデックス</summary>
		public UInt32 CompTgt_MainIndex
		{
			get { return m_CompTgt_MainIndex; }
			set
			{
				if (m_CompTgt_MainIndex == value)
					return;

				m_CompTgt_MainIndex = value;
				RaisePropertyChanged("CompTgt_MainIndex");
			}
		}
		UInt32 m_CompTgt_MainIndex;
		/// <summary>メインインデックス(16進文字列)</summary>
		public string CompTgt_MainIndexString
		{
			get
			{
				return "0x" + CommonFunc.ConvHexStr(m_CompTgt_MainIndex, 4).ToUpper();
			}
			set
			{
				UInt32 val;
				// Same prefix-insensitive hex parse as the source main index; unparsable text
				// leaves the index unchanged.
				if (!UInt32.TryParse(value.ToLower().Replace("0x", string.Empty), System.Globalization.NumberStyles.AllowHexSpecifier, null, out val))
					return;
				if (m_CompTgt_MainIndex == val)
					return;

				m_CompTgt_MainIndex = val;
				RaisePropertyChanged("CompTgt_MainIndex");
				RaisePropertyChanged("CompTgt_MainIndexString");
			}
		}
		#endregion

		#region デバイスアドレス指定時サブインデックス
		/// <summary>デバイスアドレス指定時サブインデックス</summary>
		public UInt16 CompTgt_SubIndex
		{
			get { return m_CompTgt_SubIndex; }
			set
			{
				if (m_CompTgt_SubIndex == value)
					return;

				m_CompTgt_SubIndex = value;
				RaisePropertyChanged("CompTgt_SubIndex");
			}
		}
		UInt16 m_CompTgt_SubIndex;
		/// <summary>サブインデックス(16進文字列)</summary>
		public string CompTgt_SubIndexString
		{
			get
			{
				return "0x" + CommonFunc.ConvHexStr(m_CompTgt_SubIndex, 2).ToUpper();
			}
			set
			{
				UInt16 val;
				// Parsed as 16-bit hex; ExecuteOK limits slave targets to 0 through 0xFF.
				if (!UInt16.TryParse(value.ToLower().Replace("0x", string.Empty), System.Globalization.NumberStyles.AllowHexSpecifier, null, out val))
					return;
				if (m_CompTgt_SubIndex == val)
					return;

				m_CompTgt_SubIndex = val;
				RaisePropertyChanged("CompTgt_SubIndex");
				RaisePropertyChanged("CompTgt_SubIndexString");
			}
		}
		#endregion

		#region 選択デバイスタイプ
		/// <summary>選択デバイスタイプ</summary>
		public LoggingDevice.EnumDeviceType CompTgt_DeviceType
		{
			get { return m_CompTgt_DeviceType; }
			set
			{
				if (m_CompTgt_DeviceType == value)
				{
					return;
				}

				// Only the bit-enable flag follows the target type. The compare value is governed
				// by the source type, so nothing else is re-announced.
				m_CompTgt_DeviceType = value;
				RaisePropertyChanged("CompTgt_DeviceType");
				if (m_CompTgt_DeviceType == LoggingDevice.EnumDeviceType.BIT)
				{
					CompTgt_IsEnabledUseBitPosition = true;
				}
				else
				{
					CompTgt_IsEnabledUseBitPosition = false;
				}
			}
		}
		LoggingDevice.EnumDeviceType m_CompTgt_DeviceType;
		#endregion

		#region デバイスタイプ使用可否判定
		/// <summary>デバイスタイプ使用可否判定</summary>
		public bool CompTgt_IsEnabledDeviceType
		{
			get { return m_CompTgt_IsEnabledDeviceType; }
			set
			{
				if (m_CompTgt_IsEnabledDeviceType == value)
					return;

				m_CompTgt_IsEnabledDeviceType = value;
				RaisePropertyChanged("CompTgt_IsEnabledDeviceType");
			}
		}
		bool m_CompTgt_IsEnabledDeviceType;
		#endregion

		#region ビット位置
		/// <summary>ビット位置</summary>
		public UInt16 CompTgt_UseBitPosition
		{
			get { return m_CompTgt_UseBitPosition; }
			set
			{
				if (m_CompTgt_UseBitPosition == value)
					return;

				m_CompTgt_UseBitPosition = value;
				RaisePropertyChanged("CompTgt_UseBitPosition");
			}
		}
		UInt16 m_CompTgt_UseBitPosition;
		#endregion

		#region ビット位置使用可否判定
		/// <summary>ビット位置使用可否判定</summary>
		public bool CompTgt_IsEnabledUseBitPosition
		{
			get { return m_CompTgt_IsEnabledUseBitPosition; }
			set
			{
				if (m_CompTgt_IsEnabledUseBitPosition == value)
					return;

				m_CompTgt_IsEnabledUseBitPosition = value;
				RaisePropertyChanged("CompTgt_IsEnabledUseBitPosition");
			}
		}
		bool m_CompTgt_IsEnabledUseBitPosition;
		#endregion

		#region 比較先デバイス情報
		/// <summary>比較先デバイス情報</summary>
		public DevicesReference.TDEVICE_REFERENCE CompTgt_DeviceInfo
		{
			// Same address-then-resolve path as CompSrc_DeviceInfo, driven by the target-side
			// properties. A FixedValue target is encoded from CompValueReal through
			// GetDeviceAddressForFixedValue.
			get
			{
				UInt32 upper = 0;
				UInt32 lower = 0;
				CMTimeChart.Models.LoggingDevice.EnumDeviceType type;

				switch (CompTgt_LoggingTarget)
				{
					case LoggingDevice.EnumLoggingTarget.McUnit:
						{
							//デバイスアドレス取得
							CompTgt_DevicesReference.getDeviceAddress(CompTgt_SelectedDeviceItemNo, CompTgt_AxisNo, out upper, out lower, out type);
						}
						break;
					//スレーブ分
					case LoggingDevice.EnumLoggingTarget.Slave:
						{
							CMTimeChart.Models.LoggingDevice.GetDeviceAddressForSlave((UInt32)CompTgt_MainIndex, (UInt16)CompTgt_SubIndex, CompTgt_UseBitPosition, (CMTimeChart.Models.LoggingDevice.EnumDeviceType)CompTgt_DeviceType, out upper, out lower);
						}
						break;
					//固定値の場合
					case LoggingDevice.EnumLoggingTarget.FixedValue:
						{
							CMTimeChart.Models.LoggingDevice.GetDeviceAddressForFixedValue((UInt32)CompValueReal, out upper, out lower);
						}
						break;
					default:
						break;
				}
				DevicesReference devicesReference = new DevicesReference();
				DevicesReference.TDEVICE_REFERENCE deviceInfo;
				UInt16 axisNo;
				devicesReference.resolveDeviceInfo((UInt16)CompTgt_NodeAddress, CompTgt_DeviceType, upper, lower, out deviceInfo, out axisNo);

				return deviceInfo;
			}
		}
		#endregion

		#region 固定値時Visibility
		/// <summary>固定値時Visibility</summary>
		public Visibility CompTgt_IsTargetFixValVisibility
		{
			get { return m_CompTgt_IsTargetFixValVisibility; }
			set
			{
				if (m_CompTgt_IsTargetFixValVisibility == value)
					return;

				m_CompTgt_IsTargetFixValVisibility = value;
				RaisePropertyChanged("CompTgt_IsTargetFixValVisibility");
			}
		}
		Visibility m_CompTgt_IsTargetFixValVisibility;
		#endregion

		#region 比較値
		/// <summary>ディスプレイ用比較値
		/// <remarks>固定値時に正規化できない値(ビットタイプ選択時の0以外の値)を表示する場合のために、ディスプレイ用比較値を使用する。
		/// それ以外の時はm_TriggerData.CompareTarget.CompValueと同じ値になる。
		///</remarks>
		/// </summary>
		public Int64 CompValueReal
		{
			// Display compare value. When the source is BIT and the target is a constant, the edge
			// methods force the value: EdgeOn gives 0, EdgeOff 1 and EdgeOnOff 0. The getter also
			// stores that value in the field without raising a change. Other methods, or other
			// source types, return the stored value untouched.
			get
			{
				if (m_CompSrc_DeviceType == LoggingDevice.EnumDeviceType.BIT
					&& m_CompTgt_LoggingTarget == LoggingDevice.EnumLoggingTarget.FixedValue)
				{
					switch (m_CompareMethod)
					{
						case Trigger.EnumCompareMethod.EdgeOn:
							{
								m_CompVaeluReal = 0;
								break;
							}
						case Trigger.EnumCompareMethod.EdgeOff:
							{
								m_CompVaeluReal = 1;
								break;
							}
						case Trigger.EnumCompareMethod.EdgeOnOff:
							{
								m_CompVaeluReal = 0;
								break;
							}
					}
				}
				// Example: source BIT, target FixedValue, method EdgeOff, stored value 0. The read
				// writes 1 into the field and returns 1; switching to Equal afterwards keeps
				// returning 1.
				return m_CompVaeluReal;
			}
			set
			{
				// The setter notifies only on a real change, so the forced write made by the
				// getter is not announced here.
				if (m_CompVaeluReal == value)
					return;

				m_CompVaeluReal = value;
				RaisePropertyChanged("CompValueReal");
			}
		}
		Int64 m_CompVaeluReal;
		#endregion

		#region 固定値対象であるか
		/// <summary>
		/// True when the target is anything other than FixedValue and false for a constant, so the
		/// binding enables the device inputs exactly when no fixed value is in use.
		/// </summary>
		public bool IsTargetFixVal
		{
			get
			{
				return !(CompTgt_LoggingTarget == LoggingDevice.EnumLoggingTarget.FixedValue);
			}
		}
		#endregion

		#region デバイス情報文字列
		/// <summary>デバイス情報文字列</summary>
		public string CompTgt_Description
		{
			// Target counterpart of CompSrc_Description. The same upper-half test, axis labels and
			// slave format apply, fed by the target-side properties.
			get
			{
				string desc = String.Empty;
				UInt32 upper = 0;
				UInt32 lower = 0;
				CMTimeChart.Models.LoggingDevice.EnumDeviceType type;

				switch (CompTgt_LoggingTarget)
				{
					case LoggingDevice.EnumLoggingTarget.McUnit:
						//デバイスアドレス取得
						CompTgt_DevicesReference.getDeviceAddress(CompTgt_SelectedDeviceItemNo, CompTgt_AxisNo, out upper, out lower, out type);
						break;
					//スレーブ分
					case LoggingDevice.EnumLoggingTarget.Slave:
						CMTimeChart.Models.LoggingDevice.GetDeviceAddressForSlave((UInt32)CompTgt_MainIndex, (UInt16)CompTgt_SubIndex, CompTgt_UseBitPosition, (CMTimeChart.Models.LoggingDevice.EnumDeviceType)CompTgt_DeviceType, out upper, out lower);
						break;
					//固定値の場合
					case LoggingDevice.EnumLoggingTarget.FixedValue:
						CMTimeChart.Models.LoggingDevice.GetDeviceAddressForFixedValue((UInt32)CompValueReal, out upper, out lower);
						break;
					default:
						break;
				}

				//LoggingTarget別
				switch (CompTgt_LoggingTarget)
				{
					case CMTimeChart.Models.LoggingDevice.EnumLoggingTarget.McUnit:
						if (upper != 0)
						{
							if (!CompTgt_DeviceInfo.isNotByAxis)
							{
								// Axis numbers up to 100 and above 100 use different resource
								// formats. The second receives the axis minus 100, so axis 101 is
								// passed as 1.
								if (100 >= CompTgt_AxisNo)
								{
									desc = string.Format(Resources.TC1000_00_01700, CompTgt_AxisNo);
								}
								else
								{
									desc = string.Format(Resources.TC1000_00_01690, CompTgt_AxisNo - 100);
								}
								desc += ":";
							}
							desc += CompTgt_DeviceInfo.deviceName;
						}
						break;
					case CMTimeChart.Models.LoggingDevice.EnumLoggingTarget.Slave:
						if (upper != 0)
						{
							desc = "Slave(" + CompTgt_NodeAddress.ToString()
								+ ") 0x" + string.Format("{0:X4}", CompTgt_MainIndex)
								+ ":" + string.Format("{0:X2}", CompTgt_SubIndex);
							if (CompTgt_DeviceType == CMTimeChart.Models.LoggingDevice.EnumDeviceType.BIT)
							{
								desc += ":b" + CompTgt_UseBitPosition.ToString();
							}
						}
						break;
					case CMTimeChart.Models.LoggingDevice.EnumLoggingTarget.FixedValue:
						// The fixed-value text shows the encoded upper half returned for
						// (UInt32)CompValueReal.
						desc = Resources.TC0100_00_01470 + ":" + upper.ToString();
						break;
					default:
						break;
				}

				m_CompTgt_Description = desc;
				return m_CompTgt_Description;
			}
			set
			{
				if (m_CompTgt_Description == value) return;

				m_CompTgt_Description = value;
				RaisePropertyChanged("CompTgt_Description");
			}
		}
		string m_CompTgt_Description;
		#endregion

		#region デバイス情報文字列(多言語用：データ定義画面のみ)

		/// <summary>
		/// Target counterpart of CompSrc_DescriptionDispSet. The "Tnn:" prefix is always present,
		/// even when the entry is unresolved and nothing follows it.
		/// </summary>
		public string CompTgt_DescriptionDispSet
		{
			get
			{
				string desc = String.Empty;
				UInt32 upper = 0;
				UInt32 lower = 0;
				CMTimeChart.Models.LoggingDevice.EnumDeviceType type;

				switch (CompTgt_LoggingTarget)
				{
					case LoggingDevice.EnumLoggingTarget.McUnit:
						//デバイスアドレス取得
						CompTgt_DevicesReference.getDeviceAddress(CompTgt_SelectedDeviceItemNo, CompTgt_AxisNo, out upper, out lower, out type);
						break;
					//スレーブ分
					case LoggingDevice.EnumLoggingTarget.Slave:
						CMTimeChart.Models.LoggingDevice.GetDeviceAddressForSlave((UInt32)CompTgt_MainIndex, (UInt16)CompTgt_SubIndex, CompTgt_UseBitPosition, (CMTimeChart.Models.LoggingDevice.EnumDeviceType)CompTgt_DeviceType, out upper, out lower);
						break;
					//固定値の場合
					case LoggingDevice.EnumLoggingTarget.FixedValue:
						CMTimeChart.Models.LoggingDevice.GetDeviceAddressForFixedValue((UInt32)CompValueReal, out upper, out lower);
						break;
					default:
						break;
				}

				// The prefix is built before the switch, so each case below appends with +=
				// instead of assigning.
				desc = "T" + (TriggerNo + 1).ToString("00") + ":";
				//LoggingTarget別
				switch (CompTgt_LoggingTarget)
				{
					case CMTimeChart.Models.LoggingDevice.EnumLoggingTarget.McUnit:
						if (upper != 0)
						{
							if (!CompTgt_DeviceInfo.isNotByAxis)
							{
								if (100 >= CompTgt_AxisNo)
								{
									desc += string.Format(Resources.TC1000_00_01700, CompTgt_AxisNo);
								}
								else
								{
									desc += string.Format(Resources.TC1000_00_01690, CompTgt_AxisNo - 100);
								}
								desc += ":";
							}
							desc += CompTgt_DeviceInfo.deviceName;
						}
						break;
					case CMTimeChart.Models.LoggingDevice.EnumLoggingTarget.Slave:
						if (upper != 0)
						{
							desc +=
								"Slave(" + CompTgt_NodeAddress.ToString()
								+ ") 0x" + string.Format("{0:X4}", CompTgt_MainIndex)
								+ ":" + string.Format("{0:X2}", CompTgt_SubIndex);
							if (CompTgt_DeviceType == CMTimeChart.Models.LoggingDevice.EnumDeviceType.BIT)
							{
								desc += ":b" + CompTgt_UseBitPosition.ToString();
							}
						}
						break;
					case CMTimeChart.Models.LoggingDevice.EnumLoggingTarget.FixedValue:
						desc += Resources.TC0100_00_01470 + ":" + upper.ToString();
						break;
					default:
						break;
				}

				m_CompTgt_Description = desc;
				return m_CompTgt_Description;
			}
			set
			{
				if (m_CompTgt_Description == value) return;

				m_CompTgt_Description = value;
				RaisePropertyChanged("CompTgt_Description");
			}
		}

		#endregion
		#endregion

		#region 比較値使用可否判定
		/// <summary>比較値使用可否判定</summary>
		public bool IsEnableCompValue
		{
			// The compare value can be typed for any non-BIT source. For a BIT source it is
			// enabled only for Equal, NotEqual, GreaterEqual and LessEqual; the edge methods and
			// unknown values disable it. For example, BIT with EdgeOn gives false, and U16 with
			// EdgeOn gives true.
			get
			{
				bool ret = false;

				if (CompSrc_DeviceType != LoggingDevice.EnumDeviceType.BIT)
				{
					ret = true;
					return ret;
				}

				switch (CompareMethod)
				{
					//1bit指定可能な比較方法
					case Trigger.EnumCompareMethod.Equal:
					case Trigger.EnumCompareMethod.NotEqual:
					case Trigger.EnumCompareMethod.GreaterEqual:
					case Trigger.EnumCompareMethod.LessEqual:
						ret = true;
						break;
					//比較値入力不要トリガ条件また選択不可
					case Trigger.EnumCompareMethod.EdgeOn:
					case Trigger.EnumCompareMethod.EdgeOff:
					case Trigger.EnumCompareMethod.EdgeOnOff:
					default:
						ret = false;
						break;

				}

				return ret;
			}
		}
		#endregion

		#region 比較方法
		/// <summary>比較方法</summary>
		public Trigger.EnumCompareMethod CompareMethod
		{
			// The method decides both the forced edge value and whether the value input is
			// enabled, so the setter re-announces both.
			get
			{
				return m_CompareMethod;
			}
			set
			{
				if (m_CompareMethod == value)
					return;

				m_CompareMethod = value;
				RaisePropertyChanged("CompareMethod");

				//比較値
				RaisePropertyChanged("IsEnableCompValue");
				RaisePropertyChanged("CompValueReal");
			}
		}
		/// <summary>バッファ比較方法</summary>
		private Trigger.EnumCompareMethod m_CompareMethod;
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="CompT"></param>
		/// <param name="triggerdata"></param>
		public TriggerDeviceSettingViewModel(Trigger.ETrigSetTarget CompT, Trigger triggerdata, UInt16 p_TriggerNo)
		{
			//比較先のテキスト表示を変更
			if (CompT == Trigger.ETrigSetTarget.A) { m_CompTarget = Resources.TC0100_00_01390; }
			else { m_CompTarget = Resources.TC0100_00_01400; }

			//トリガ番号
			TriggerNo = p_TriggerNo;

			//コンストラクタからの場合
			if (triggerdata == null)
			{
				//デフォルト設定
				Trigger = new Trigger();
				// With no trigger passed, the new Trigger gets its own source and target
				// LoggingDevice, each with its own DevicesReference, because ExecuteOK and
				// applyForTrigger dereference all four without checks.
				Trigger.CompareSource = new LoggingDevice();
				Trigger.CompareSource.DevicesReference = new DevicesReference();
				Trigger.CompareTarget = new LoggingDevice();
				Trigger.CompareTarget.DevicesReference = new DevicesReference();

				//デバイス参照情報を生成
				CompSrc_DevicesReference = new DevicesReference();
				// The view model keeps DevicesReference instances separate from those inside the
				// Trigger. They must exist before copyForLocalPropiety, whose McUnit branches and
				// classification setters use them.
				CompTgt_DevicesReference = new DevicesReference();

				//基底クラスのトリガ情報をコピー
				copyForLocalPropiety(Trigger);
			}
			//ダイアログ内からの場合
			else
			{
				//デフォルト設定
				Trigger = triggerdata;

				// Set before the references are created. Its setter only raises notifications, and
				// CompValueReal reads m_CompareMethod, so the forced edge value is correct from
				// the first read.
				CompareMethod = triggerdata.CompareMethod;
				// A stored FixedValue target keeps its constant as an unsigned CompValue, which is
				// converted to the signed display value according to the source type.
				// copyForLocalPropiety repeats this when the target's logging target is
				// FixedValue.
				if (triggerdata.CompareTarget.DeviceType == LoggingDevice.EnumDeviceType.FixedValue)
				{
					CompValueReal = CMTimeChart.Models.TriggerConditionsData.ConvFixedCompValueFromUint(triggerdata.CompareSource.DeviceType, triggerdata.CompareTarget.CompValue);
				}

				//デバイス参照情報を生成
				CompSrc_DevicesReference = new DevicesReference();
				// Fresh references for an existing trigger too; the selection inside them is
				// restored by copyForLocalPropiety from the stored addresses.
				CompTgt_DevicesReference = new DevicesReference();

				//基底クラスのトリガ情報をコピー
				copyForLocalPropiety(triggerdata);
			}
		}

		/// <summary>
		/// Nothing to prepare here; all state is built in the constructor.
		/// </summary>
		public override void Initialize()
		{
		}

		/// <summary>
		/// Runs when OK is pressed. Each failed check shows a warning and returns before
		/// applyForTrigger, so the Trigger stays unchanged and the dialog stays open. After writing
		/// back, it recomputes each side's device address from the Trigger's own fields, then sets
		/// Result and exits.
		/// </summary>
		protected override void ExecuteOK()
		{
			// Slave source limits: node 1 to 192, main index 0x1000 to 0xFFFF (4096 to 65535), sub
			// index 0 to 255. For example, a main index of 0x0FFF is rejected with the main-index
			// message.
			if (CompSrc_LoggingTarget == LoggingDevice.EnumLoggingTarget.Slave)
			{
				if (CompSrc_NodeAddress < 1 || CompSrc_NodeAddress > 192)
				{
					MessageBox.Show(String.Format(Resources.TC0100_00_02800, 1, 192),
						Resources.TC0100_00_01430,
						MessageBoxButton.OK,
						MessageBoxImage.Warning);

					return;
				}

				if (CompSrc_MainIndex < 0x1000 || CompSrc_MainIndex > 0xFFFF)
				{
					MessageBox.Show(String.Format(Resources.TC0100_00_02810, 0x1000, 0xFFFF),
						Resources.TC0100_00_01430,
						MessageBoxButton.OK,
						MessageBoxImage.Warning);

					return;
				}

				if (CompSrc_SubIndex < 0 || CompSrc_SubIndex > 255)
				{
					MessageBox.Show(String.Format(Resources.TC0100_00_02820, 0, 0xFF),
						Resources.TC0100_00_01430,
						MessageBoxButton.OK,
						MessageBoxImage.Warning);

					return;
				}
			}

			// Same limits for a slave target, each reported with its own target-specific message.
			if (CompTgt_LoggingTarget == LoggingDevice.EnumLoggingTarget.Slave)
			{
				if (CompTgt_NodeAddress < 1 || CompTgt_NodeAddress > 192)
				{
					MessageBox.Show(String.Format(Resources.TC0100_00_02830, 1, 192),
						Resources.TC0100_00_01430,
						MessageBoxButton.OK,
						MessageBoxImage.Warning);

					return;
				}
				if (CompTgt_MainIndex < 0x1000 || CompTgt_MainIndex > 0xFFFF)
				{
					MessageBox.Show(String.Format(Resources.TC0100_00_02840, 0x1000, 0xFFFF),
						Resources.TC0100_00_01430,
						MessageBoxButton.OK,
						MessageBoxImage.Warning);

					return;
				}
				if (CompTgt_SubIndex < 0 || CompTgt_SubIndex > 255)
				{
					MessageBox.Show(String.Format(Resources.TC0100_00_02850, 0, 0xFF),
						Resources.TC0100_00_01430,
						MessageBoxButton.OK,
						MessageBoxImage.Warning);

					return;
				}
			}


			UInt32 deviceAddressUpper;
			UInt32 deviceAddressLower;
			CMTimeChart.Models.LoggingDevice.EnumDeviceType deviceType;

			//アドレス変換が可能な場合、比較値チェック
			if (CompTgt_LoggingTarget == LoggingDevice.EnumLoggingTarget.FixedValue)
			{
				// The allowed range for a constant follows the source type: U16 0 to 65535, I16
				// -32768 to 32767, U32 0 to 4294967295, I32 -2147483648 to 2147483647, BIT 0 to 1.
				// Any other source type keeps min = max = 0, so only 0 passes. For example, 40000
				// against an I16 source is refused.
				Int64 max = 0;
				Int64 min = 0;

				switch (CompSrc_DeviceType)
				{
					case LoggingDevice.EnumDeviceType.U16:
						max = 0xFFFF;
						min = 0;
						break;

					case LoggingDevice.EnumDeviceType.I16:
						max = 0x7FFF;
						min = -32768;
						break;

					case LoggingDevice.EnumDeviceType.U32:
						max = 4294967295;
						min = 0;
						break;

					case LoggingDevice.EnumDeviceType.I32:
						max = 2147483647;
						min = -2147483648;
						break;

					case LoggingDevice.EnumDeviceType.BIT:
						max = 1;
						min = 0;
						break;

					default:
						break;
				}

				// Reads through the CompValueReal getter, so for a BIT source with an edge method
				// the forced 0 or 1 is what is checked.
				if (CompValueReal < min || CompValueReal > max)
				{
					MessageBox.Show(string.Format(Resources.TC0100_00_02930, min, max),
						Resources.TC0100_00_01430,
						MessageBoxButton.OK,
						MessageBoxImage.Warning);

					return;
				}
			}

			//タブ切り替え後に設定変更があった場合設定を反映する
			applyForTrigger(this.Trigger);

			//比較元に固定値が来ることは無いので条件分岐しない
			if (Trigger.CompareSource.LoggingTarget == LoggingDevice.EnumLoggingTarget.McUnit)
			{
				// The source side cannot be a constant, so the source is either McUnit or handled
				// as Slave below. For McUnit, address and data type come from the source's own
				// DevicesReference, and the slave-only fields are cleared.
				Trigger.CompareSource.NodeAddress = 0;//メカトロユニット対象の時はノードの設定不要

				Trigger.CompareSource.DevicesReference.getDeviceAddress(Trigger.CompareSource.DevicesReference.SelectedDeviceItemNo, Trigger.CompareSource.AxisNo,
					out deviceAddressUpper, out deviceAddressLower, out deviceType);

				Trigger.CompareSource.DeviceAddressUpper = deviceAddressUpper;
				Trigger.CompareSource.DeviceAddressLower = deviceAddressLower;
				// Overwrites the type written by applyForTrigger with the one the device table
				// reports for this address.
				Trigger.CompareSource.DeviceType = deviceType;

				// Device-backed sides carry no constant, so CompValue is reset to 0.
				Trigger.CompareSource.CompValue = 0;

				Trigger.CompareSource.MainIndex = 0;//メカトロユニット対象の時はインデックスの設定不要
				Trigger.CompareSource.MainIndexString = string.Empty;
				Trigger.CompareSource.SubIndex = 0;//メカトロユニット対象の時はインデックスの設定不要
				Trigger.CompareSource.SubIndexString = string.Empty;
				Trigger.CompareSource.UseBitPosition = 0;//メカトロユニット対象の時はビット位置の設定不要
			}
			else
			{
				//↓ビット位置もここで設定必要になる
				CMTimeChart.Models.LoggingDevice.GetDeviceAddressForSlave((UInt32)Trigger.CompareSource.MainIndex, (UInt16)Trigger.CompareSource.SubIndex, Trigger.CompareSource.UseBitPosition, (CMTimeChart.Models.LoggingDevice.EnumDeviceType)Trigger.CompareSource.DeviceType, out deviceAddressUpper, out deviceAddressLower);

				// Any source that is not McUnit takes this branch, and its address is re-packed
				// from the main index, sub index, bit and type stored by applyForTrigger.
				Trigger.CompareSource.DeviceAddressUpper = deviceAddressUpper;
				Trigger.CompareSource.DeviceAddressLower = deviceAddressLower;

				Trigger.CompareSource.CompValue = 0;
			}


			// The target has three forms: McUnit uses the device table, Slave uses the packed
			// index address, and everything else is treated as a constant.
			if (Trigger.CompareTarget.LoggingTarget == LoggingDevice.EnumLoggingTarget.McUnit)
			{
				Trigger.CompareTarget.NodeAddress = 0;//メカトロユニット対象の時はノードの設定不要

				Trigger.CompareTarget.DevicesReference.getDeviceAddress(Trigger.CompareTarget.DevicesReference.SelectedDeviceItemNo, Trigger.CompareTarget.AxisNo,
					out deviceAddressUpper, out deviceAddressLower, out deviceType);

				Trigger.CompareTarget.DeviceAddressUpper = deviceAddressUpper;
				Trigger.CompareTarget.DeviceAddressLower = deviceAddressLower;
				Trigger.CompareTarget.DeviceType = deviceType;

				Trigger.CompareTarget.CompValue = 0;

				Trigger.CompareTarget.MainIndex = 0;//メカトロユニット対象の時はインデックスの設定不要
				Trigger.CompareTarget.MainIndexString = string.Empty;
				Trigger.CompareTarget.SubIndex = 0;//メカトロユニット対象の時はインデックスの設定不要
				Trigger.CompareTarget.SubIndexString = string.Empty;
				Trigger.CompareTarget.UseBitPosition = 0;//メカトロユニット対象の時はビット位置の設定不要
			}
			else if (Trigger.CompareTarget.LoggingTarget == LoggingDevice.EnumLoggingTarget.Slave)
			{
				//↓ビット位置もここで設定必要になる
				CMTimeChart.Models.LoggingDevice.GetDeviceAddressForSlave((UInt32)Trigger.CompareTarget.MainIndex, (UInt16)Trigger.CompareTarget.SubIndex, Trigger.CompareTarget.UseBitPosition, (CMTimeChart.Models.LoggingDevice.EnumDeviceType)Trigger.CompareTarget.DeviceType, out deviceAddressUpper, out deviceAddressLower);
				Trigger.CompareTarget.DeviceAddressUpper = deviceAddressUpper;
				Trigger.CompareTarget.DeviceAddressLower = deviceAddressLower;
				Trigger.CompareTarget.CompValue = 0;
			}
			else
			{
				Trigger.CompareTarget.NodeAddress = 4096;//DeviceAddressが4096(ノードアドレス-1)以上は定数

				// Encodes the validated CompValueReal as the target's device address.
				CMTimeChart.Models.LoggingDevice.GetDeviceAddressForFixedValue(CompValueReal, out deviceAddressUpper, out deviceAddressLower);

				// The constant is stored as unsigned. Under default unchecked arithmetic a
				// negative I16 value such as -5 is stored as 4294967291. When the trigger is
				// reopened, that stored value and the source type go to
				// ConvFixedCompValueFromUint.
				Trigger.CompareTarget.CompValue = (uint)CompValueReal;

				Trigger.CompareTarget.DeviceAddressUpper = deviceAddressUpper;
				Trigger.CompareTarget.DeviceAddressLower = deviceAddressLower;
				// Marks the target as a constant. This is the type the constructor checks to
				// decide whether to convert CompValue back for display.
				Trigger.CompareTarget.DeviceType = CMTimeChart.Models.LoggingDevice.EnumDeviceType.FixedValue;

				Trigger.CompareTarget.MainIndex = 0;
				Trigger.CompareTarget.MainIndexString = string.Empty;
				Trigger.CompareTarget.SubIndex = 0;
				Trigger.CompareTarget.SubIndexString = string.Empty;
				Trigger.CompareTarget.UseBitPosition = 0;
			}

			// Set only after every check has passed and the Trigger has been updated, immediately
			// before the dialog exits.
			Result = true;
			base.ExecuteExit();
		}

		#region local method

		/// <summary>
		/// プロパティ色々設定
		/// </summary>
		/// <param name="p_TriggerData"></param>
		void copyForLocalPropiety(Trigger p_TriggerData)
		{
			// Unpacks a stored trigger into the view-model properties. For each side it assigns
			// the logging target first, then the type, then the fields for that kind of target.
			// That order matters because the logging-target and type setters reset the enabled
			// flags, which the branches below then correct.
			DevicesReference.TDEVICE_REFERENCE refDevice;
			UInt16 axisNo;
			//参照デバイス情報の共通部分をセットしておく

			#region Comp_Source
			CompSrc_LoggingTarget = p_TriggerData.CompareSource.LoggingTarget;
			// Assigned after the logging target, so the bit-enable flag recomputed here reflects
			// the stored type rather than the default one.
			CompSrc_DeviceType = p_TriggerData.CompareSource.DeviceType;

			switch (CompSrc_LoggingTarget)
			{
				// メカトロユニット対象
				case LoggingDevice.EnumLoggingTarget.McUnit:
					{
						// Converts the stored node, type and upper/lower address back into a table
						// entry and axis number, so the McUnit pickers can be pre-selected.
						CompSrc_DevicesReference.resolveDeviceInfo(p_TriggerData.CompareSource.NodeAddress
														, p_TriggerData.CompareSource.DeviceType
														, p_TriggerData.CompareSource.DeviceAddressUpper
														, p_TriggerData.CompareSource.DeviceAddressLower
														, out refDevice
														, out axisNo);

						CompSrc_IsTargetMcUnitVisibility = Visibility.Visible;//メカトロユニット対象visible
						CompSrc_IsTargetSlaveVisibility = Visibility.Collapsed;
						CompSrc_IsEnabledDeviceType = false;//デバイスタイプ選択不可

						// The classification is pushed into the reference first, then the item
						// number within it, then the axis. Each of these setters reads or writes
						// CompSrc_DevicesReference.
						CompSrc_SelectedDeviceClassification = refDevice.classification;
						CompSrc_SelectedDeviceItemNo = refDevice.itemNo;
						CompSrc_AxisNo = axisNo;


						CompSrc_NodeAddress = 0;
						CompSrc_MainIndex = 0;
						// The empty string fails the hex parse and is ignored; the index is
						// already 0 from the line above.
						CompSrc_MainIndexString = string.Empty;
						CompSrc_SubIndex = 0;
						CompSrc_SubIndexString = string.Empty;
						CompSrc_UseBitPosition = refDevice.startBitPosition;
						// Must follow the type assignment above, because the CompSrc_DeviceType
						// setter enables the bit position for BIT types even on a McUnit source.
						CompSrc_IsEnabledUseBitPosition = false;//ビット位置選択不可
					}
					break;
				//スレーブ対象
				case LoggingDevice.EnumLoggingTarget.Slave:
					{
						UInt32 mainIndex;
						UInt16 subIndex;
						UInt16 useBitPosition;

						// Splits the stored upper/lower address back into main index, sub index
						// and bit position, using the already assigned source type.
						CMTimeChart.Models.LoggingDevice.GetSlaveIndexFromDeviceAddress(CompSrc_DeviceType
																					, p_TriggerData.CompareSource.DeviceAddressUpper
																					, p_TriggerData.CompareSource.DeviceAddressLower
																						, out mainIndex
																						, out subIndex
																						, out useBitPosition);

						CompSrc_IsTargetMcUnitVisibility = Visibility.Collapsed;
						CompSrc_IsTargetSlaveVisibility = Visibility.Visible;//スレーブ対象visible
						CompSrc_IsEnabledDeviceType = true;//デバイスタイプ選択可
						CompSrc_SelectedDeviceClassification = CMTimeChart.Models.DevicesReference.EnumDevicesReFerenceClassfication.NONE;
						CompSrc_SelectedDeviceItemNo = 0;
						// Stored as 0, but the axis getter still reports the first selectable key,
						// or 1 when the reference has no list.
						CompSrc_AxisNo = 0;
						CompSrc_NodeAddress = p_TriggerData.CompareSource.NodeAddress;
						CompSrc_MainIndex = mainIndex;
						CompSrc_SubIndex = subIndex;
						CompSrc_UseBitPosition = useBitPosition;
						// The bit position is editable only for a BIT slave, matching what the
						// type setter decided.
						CompSrc_IsEnabledUseBitPosition = p_TriggerData.CompareSource.DeviceType == LoggingDevice.EnumDeviceType.BIT;
					}
					break;
				// Any other source target gets no field setup beyond what its logging-target
				// setter already applied.
				default:
					break;
			}
			#endregion

			#region Comp_Target
			CompTgt_LoggingTarget = p_TriggerData.CompareTarget.LoggingTarget;
			CompTgt_DeviceType = p_TriggerData.CompareTarget.DeviceType;

			switch (CompTgt_LoggingTarget)
			{
				//メカトロユニット対象
				case LoggingDevice.EnumLoggingTarget.McUnit:
					{
						// Same reverse lookup as the source side, using the target's stored node,
						// type and address.
						CompTgt_DevicesReference.resolveDeviceInfo(p_TriggerData.CompareTarget.NodeAddress
														, p_TriggerData.CompareTarget.DeviceType
														, p_TriggerData.CompareTarget.DeviceAddressUpper
														, p_TriggerData.CompareTarget.DeviceAddressLower
														, out refDevice
														, out axisNo);

						CompTgt_IsTargetMcUnitVisibility = Visibility.Visible;//メカトロユニット対象visible
						CompTgt_IsTargetSlaveVisibility = Visibility.Collapsed;
						CompTgt_IsEnabledDeviceType = false;//デバイスタイプ選択不可

						CompTgt_SelectedDeviceClassification = refDevice.classification;
						CompTgt_SelectedDeviceItemNo = refDevice.itemNo;
						CompTgt_AxisNo = axisNo;


						CompTgt_NodeAddress = 0;
						CompTgt_MainIndex = 0;
						CompTgt_MainIndexString = string.Empty;
						CompTgt_SubIndex = 0;
						CompTgt_SubIndexString = string.Empty;
						CompTgt_UseBitPosition = refDevice.startBitPosition;
						// Forced off after the type assignment, for the same reason as the source
						// side.
						CompTgt_IsEnabledUseBitPosition = false;//ビット位置選択不可

						CompTgt_IsTargetFixValVisibility = Visibility.Collapsed;
					}
					break;
				//スレーブ対象
				case LoggingDevice.EnumLoggingTarget.Slave:
					{
						UInt32 mainIndex;
						UInt16 subIndex;
						UInt16 useBitPosition;

						// Recovers index, sub index and bit from the target's stored address using
						// the target type.
						CMTimeChart.Models.LoggingDevice.GetSlaveIndexFromDeviceAddress(CompTgt_DeviceType
																					, p_TriggerData.CompareTarget.DeviceAddressUpper
																					, p_TriggerData.CompareTarget.DeviceAddressLower
																					, out mainIndex
																					, out subIndex
																					, out useBitPosition);

						CompTgt_IsTargetMcUnitVisibility = Visibility.Collapsed;
						CompTgt_IsTargetSlaveVisibility = Visibility.Visible;//スレーブ対象visible
						CompTgt_IsEnabledDeviceType = true;//デバイスタイプ選択可
						CompTgt_SelectedDeviceClassification = CMTimeChart.Models.DevicesReference.EnumDevicesReFerenceClassfication.NONE;
						CompTgt_SelectedDeviceItemNo = 0;
						CompTgt_AxisNo = 0;
						CompTgt_NodeAddress = p_TriggerData.CompareTarget.NodeAddress;
						CompTgt_MainIndex = mainIndex;
						CompTgt_SubIndex = subIndex;
						CompTgt_UseBitPosition = useBitPosition;
						CompTgt_IsEnabledUseBitPosition = p_TriggerData.CompareTarget.DeviceType == LoggingDevice.EnumDeviceType.BIT;

						CompTgt_IsTargetFixValVisibility = Visibility.Collapsed;
					}
					break;
				//固定値
				case LoggingDevice.EnumLoggingTarget.FixedValue:
					{
						// A constant target has no device, so every device field is cleared and
						// both device panels are hidden.
						CompTgt_IsTargetMcUnitVisibility = Visibility.Collapsed;//メカトロユニット対象
						CompTgt_IsTargetSlaveVisibility = Visibility.Collapsed;
						CompTgt_IsEnabledDeviceType = false;//デバイスタイプ選択不可

						CompTgt_SelectedDeviceClassification = CMTimeChart.Models.DevicesReference.EnumDevicesReFerenceClassfication.NONE;
						CompTgt_SelectedDeviceItemNo = 0;
						CompTgt_AxisNo = 0;
						CompTgt_NodeAddress = 0;
						CompTgt_MainIndex = 0;
						CompTgt_SubIndex = 0;
						CompTgt_UseBitPosition = 0;
						CompTgt_IsEnabledUseBitPosition = false;//ビット位置選択不可

						CompTgt_IsTargetFixValVisibility = Visibility.Visible;//固定値対象はvisible

						// Repeats the constructor's conversion, here keyed on the target's logging
						// target rather than its device type.
						CompValueReal = CMTimeChart.Models.TriggerConditionsData.ConvFixedCompValueFromUint(p_TriggerData.CompareSource.DeviceType, p_TriggerData.CompareTarget.CompValue);
					}
					break;

				default:
					break;
			}
			#endregion
		}

		/// <summary>
		/// 実際に設定保存するデータにコピー
		/// </summary>
		/// <param name="p_TriggerData"></param>
		void applyForTrigger(Trigger p_TriggerData)
		{
			// Copies the dialog state into the given Trigger, including the visibility and enabled
			// flags stored on each LoggingDevice. ExecuteOK calls it only after validation, and
			// afterwards overwrites parts of the address data.
			p_TriggerData.CompareMethod = this.CompareMethod;

			#region Comp_Source
			p_TriggerData.CompareSource.LoggingTarget = this.CompSrc_LoggingTarget;
			p_TriggerData.CompareSource.DeviceType = this.CompSrc_DeviceType;

			UInt32 deviceAddressUpper;
			UInt32 deviceAddressLower;

			//クラス変数初めの変更対象により処理変更
			switch (CompSrc_LoggingTarget)
			{
				//メカトロユニット対象
				case LoggingDevice.EnumLoggingTarget.McUnit:
					{
						//コントローラー共通部分
						p_TriggerData.CompareSource.IsTargetMcUnitVisibility = Visibility.Visible;
						p_TriggerData.CompareSource.IsTargetSlaveVisibility = Visibility.Collapsed;
						p_TriggerData.CompareSource.IsEnabledDeviceType = false;

						//具体な内容
						p_TriggerData.CompareSource.SelectedDeviceClassification = this.CompSrc_SelectedDeviceClassification;
						// Reading this property refreshes m_CompSrc_SelectedDeviceItemNo from the
						// reference, so the field passed to getDeviceAddress below is current.
						p_TriggerData.CompareSource.SelectedDeviceItemNo = this.CompSrc_SelectedDeviceItemNo;
						p_TriggerData.CompareSource.AxisNo = this.CompSrc_AxisNo;
						// Copies whatever node, index and bit values the properties still hold.
						// For McUnit, ExecuteOK then zeroes these fields on the Trigger.
						p_TriggerData.CompareSource.NodeAddress = this.CompSrc_NodeAddress;
						p_TriggerData.CompareSource.MainIndex = this.CompSrc_MainIndex;
						p_TriggerData.CompareSource.SubIndex = this.CompSrc_SubIndex;
						p_TriggerData.CompareSource.UseBitPosition = this.CompSrc_UseBitPosition;
						p_TriggerData.CompareSource.IsEnabledUseBitPosition = false;

						//UI画面からloggingDevice生成
						LoggingDevice.EnumDeviceType deviceType;
						// The data type reported here is discarded; ExecuteOK later takes it again
						// from the Trigger's own reference.
						CompTgt_DevicesReference.getDeviceAddress(this.m_CompSrc_SelectedDeviceItemNo, this.CompSrc_AxisNo
							, out deviceAddressUpper, out deviceAddressLower, out deviceType);

						p_TriggerData.CompareSource.DeviceAddressUpper = deviceAddressUpper;
						p_TriggerData.CompareSource.DeviceAddressLower = deviceAddressLower;

					}
					break;
				//スレーブ対象
				case LoggingDevice.EnumLoggingTarget.Slave:
					{
						//コントローラー共通部分
						p_TriggerData.CompareSource.IsTargetMcUnitVisibility = Visibility.Collapsed;
						p_TriggerData.CompareSource.IsTargetSlaveVisibility = Visibility.Visible;//スレーブ対象visible
						p_TriggerData.CompareSource.IsEnabledDeviceType = true;

						//具体な内容
						p_TriggerData.CompareSource.SelectedDeviceClassification = CMTimeChart.Models.DevicesReference.EnumDevicesReFerenceClassfication.NONE;
						p_TriggerData.CompareSource.SelectedDeviceItemNo = 0;
						p_TriggerData.CompareSource.AxisNo = 0;
						p_TriggerData.CompareSource.NodeAddress = this.CompSrc_NodeAddress;
						p_TriggerData.CompareSource.MainIndex = this.CompSrc_MainIndex;
						p_TriggerData.CompareSource.SubIndex = this.CompSrc_SubIndex;
						p_TriggerData.CompareSource.UseBitPosition = this.CompSrc_UseBitPosition;
						p_TriggerData.CompareSource.IsEnabledUseBitPosition = this.CompSrc_IsEnabledUseBitPosition;

						//UI画面からloggingDevice生成
						CMTimeChart.Models.LoggingDevice.GetDeviceAddressForSlave(this.CompSrc_MainIndex, this.CompSrc_SubIndex, this.CompSrc_UseBitPosition, this.CompSrc_DeviceType, out deviceAddressUpper, out deviceAddressLower);
						// Address packed from the validated main index, sub index, bit and type;
						// ExecuteOK recomputes it from the same values stored on the Trigger.
						p_TriggerData.CompareSource.DeviceAddressUpper = deviceAddressUpper;
						p_TriggerData.CompareSource.DeviceAddressLower = deviceAddressLower;

					}
					break;
				// Any other source target writes only its logging target and type; no address
				// fields are changed.
				default:
					break;
			}
			#endregion

			#region Comp_Target
			p_TriggerData.CompareTarget.LoggingTarget = this.CompTgt_LoggingTarget;
			p_TriggerData.CompareTarget.DeviceType = this.CompTgt_DeviceType;

			//クラス変数初めの変更対象により処理変更
			switch (CompTgt_LoggingTarget)
			{
				//メカトロユニット対象
				case LoggingDevice.EnumLoggingTarget.McUnit:
					{
						//コントローラー共通部分
						p_TriggerData.CompareTarget.IsTargetMcUnitVisibility = Visibility.Visible;
						p_TriggerData.CompareTarget.IsTargetSlaveVisibility = Visibility.Collapsed;
						p_TriggerData.CompareTarget.IsTargetFixValVisibility = Visibility.Collapsed;
						p_TriggerData.CompareTarget.IsEnabledDeviceType = false;

						//各個別内容
						p_TriggerData.CompareTarget.SelectedDeviceClassification = this.CompTgt_SelectedDeviceClassification;
						// As on the source side, reading the item number refreshes
						// m_CompTgt_SelectedDeviceItemNo from the reference before the address
						// lookup below uses the field.
						p_TriggerData.CompareTarget.SelectedDeviceItemNo = this.CompTgt_SelectedDeviceItemNo;
						p_TriggerData.CompareTarget.AxisNo = this.CompTgt_AxisNo;
						p_TriggerData.CompareTarget.NodeAddress = this.CompTgt_NodeAddress;
						p_TriggerData.CompareTarget.MainIndex = this.CompTgt_MainIndex;
						p_TriggerData.CompareTarget.SubIndex = this.CompTgt_SubIndex;
						p_TriggerData.CompareTarget.UseBitPosition = this.CompTgt_UseBitPosition;
						p_TriggerData.CompareTarget.IsEnabledUseBitPosition = false;

						//UI画面からloggingDevice生成
						LoggingDevice.EnumDeviceType deviceType;
						// The type output is discarded here; ExecuteOK takes the McUnit target
						// type from the Trigger's own reference afterwards.
						CompTgt_DevicesReference.getDeviceAddress(this.m_CompTgt_SelectedDeviceItemNo, this.CompTgt_AxisNo
							, out deviceAddressUpper, out deviceAddressLower, out deviceType);

						p_TriggerData.CompareTarget.DeviceAddressUpper = deviceAddressUpper;
						p_TriggerData.CompareTarget.DeviceAddressLower = deviceAddressLower;
					}
					break;
				//スレーブ対象
				case LoggingDevice.EnumLoggingTarget.Slave:
					{
						//コントローラー共通部分
						p_TriggerData.CompareTarget.IsTargetMcUnitVisibility = Visibility.Collapsed;
						p_TriggerData.CompareTarget.IsTargetSlaveVisibility = Visibility.Visible;//スレーブ対象visible
						p_TriggerData.CompareTarget.IsTargetFixValVisibility = Visibility.Collapsed;
						p_TriggerData.CompareTarget.IsEnabledDeviceType = true;

						//各個別内容
						p_TriggerData.CompareTarget.SelectedDeviceClassification = CMTimeChart.Models.DevicesReference.EnumDevicesReFerenceClassfication.NONE;
						p_TriggerData.CompareTarget.SelectedDeviceItemNo = 0;
						p_TriggerData.CompareTarget.AxisNo = 0;
						p_TriggerData.CompareTarget.NodeAddress = this.CompTgt_NodeAddress;
						p_TriggerData.CompareTarget.MainIndex = this.CompTgt_MainIndex;
						p_TriggerData.CompareTarget.SubIndex = this.CompTgt_SubIndex;
						p_TriggerData.CompareTarget.UseBitPosition = this.CompTgt_UseBitPosition;
						p_TriggerData.CompareTarget.IsEnabledUseBitPosition = this.CompTgt_IsEnabledUseBitPosition;

						//UI画面からloggingDevice生成
						CMTimeChart.Models.LoggingDevice.GetDeviceAddressForSlave(this.CompTgt_MainIndex, this.CompTgt_SubIndex, this.CompTgt_UseBitPosition, this.CompTgt_DeviceType, out deviceAddressUpper, out deviceAddressLower);

						p_TriggerData.CompareTarget.DeviceAddressUpper = deviceAddressUpper;
						p_TriggerData.CompareTarget.DeviceAddressLower = deviceAddressLower;
					}
					break;
				//固定値対象
				case LoggingDevice.EnumLoggingTarget.FixedValue:
					{
						//コントローラー共通部分
						p_TriggerData.CompareTarget.IsTargetMcUnitVisibility = Visibility.Collapsed;
						p_TriggerData.CompareTarget.IsTargetSlaveVisibility = Visibility.Collapsed;
						p_TriggerData.CompareTarget.IsTargetFixValVisibility = Visibility.Visible;
						p_TriggerData.CompareTarget.IsEnabledDeviceType = false;

						// Every device field is cleared for a constant target. CompValue itself is
						// written later by ExecuteOK, together with the FixedValue device type.
						p_TriggerData.CompareTarget.SelectedDeviceClassification = CMTimeChart.Models.DevicesReference.EnumDevicesReFerenceClassfication.NONE;
						p_TriggerData.CompareTarget.SelectedDeviceItemNo = 0;
						p_TriggerData.CompareTarget.AxisNo = 0;
						p_TriggerData.CompareTarget.NodeAddress = 0;
						p_TriggerData.CompareTarget.MainIndex = 0;
						p_TriggerData.CompareTarget.SubIndex = 0;
						p_TriggerData.CompareTarget.UseBitPosition = 0;
						p_TriggerData.CompareTarget.IsEnabledUseBitPosition = false;

						//UI画面からloggingDevice生成
						CMTimeChart.Models.LoggingDevice.GetDeviceAddressForFixedValue((UInt32)CompValueReal, out deviceAddressUpper, out deviceAddressLower);


						// The address encodes (UInt32)CompValueReal. ExecuteOK encodes the
						// constant again after this call, from the same CompValueReal.
						p_TriggerData.CompareTarget.DeviceAddressUpper = deviceAddressUpper;
						p_TriggerData.CompareTarget.DeviceAddressLower = deviceAddressLower;
					}
					break;
				// Unknown target kinds leave the address fields as they were; only the logging
				// target and type written above change.
				default:
					break;
			}
			#endregion
		}
		#endregion
	}
}
