/*
 * Holds a fixed catalogue of named devices and converts between an item number plus axis number
 * and a concrete UM address, in both directions. Each entry ties an item number to a UM word
 * address, a bit position, a data type and a per-axis stride. The constructor fills the catalogue
 * once. getDeviceAddress turns an item and axis into an upper word address and a lower bit index.
 * resolveDeviceInfo runs the other way: it classifies the word address with getDeviceArea and the
 * static range table, then finds the entry by exact or ranged address. Axis keys 1–64 are real
 * axes and 101–132 are virtual axes, held internally as 65–96; the selection properties rebuild
 * their lists for a bound view whenever the classification or item number changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Livet;
using CMTimeChart.ViewModels;

namespace CMTimeChart.Models
{
	/// <summary>
	/// Exposes the catalogue both as lookup methods and as Livet change-notifying properties for a
	/// picker. DEVICES_RESOLVEAREA_DICTIONARY keys are inclusive word-address ranges. Each value
	/// gives the area, the word from which per-axis blocks are counted, and the words per axis that
	/// resolveDeviceInfo divides by; that count is 0 for the bit areas, which are resolved through
	/// entry ranges instead. For some areas, counting starts after the range start: errors span
	/// 2704–5903 but axes are counted from 2752.
	/// </summary>
	public class DevicesReference : NotificationObject
	{
		/// <summary>
		/// 装置部の列挙型
		/// </summary>
		public enum EnumDevicesReFerenceClassfication
		{
			///<summary>
			///その他
			///</summary>
			NONE,
			///<summary>
			///W006:入力信号(1004h)
			///</summary>
			INPUT_FLAG_AREA,
			///<summary>
			///W007:出力信号(1005h)
			///</summary>
			OUTPUT_FLAG_AREA,
			///<summary>
			///W031:クラスA 軸モニタ(03BAh)
			///</summary>
			AXIS_MONITOR_AREA,
			///<summary>
			///W021:共通 IOミラー(03C9h)
			///</summary>
			IO_MIRROR_AREA,
			///<summary>
			///SW05:クラスA 運転指令速度係数(038Fh)
			///</summary>
			OPERATING_SPEED_MAGNIFICATION_AREA,
			///<summary>
			///W042:クラスA トルク制限(07E7h)
			///</summary>
			TORQUE_LIMIT_AREA,
			///<summary>
			///W036:クラスA エラー通知(0A9Ch)
			///</summary>
			ERROR_NOTIFICATION_AREA,
			///<summary>
			///W037:クラスA ワーニング通知(171Ch)
			///</summary>
			WARNING_NOTIFICATION_AREA,
			///<summary>
			///W041:クラスA 同期制御モニタ(23E8h)
			///</summary>
			SYNCHRONOUS_CONTROL_MONITOR_AREA,
			///<summary>
			///W081:クラスA 軸パラメータ(326Eh)
			///</summary>
			AXIS_PARAMETER_AREA,
			///<summary>
			///W031:クラスA 軸モニタ(AxisMonitor/2宛先) (0774h)
			///</summary>
			AXIS_MONITOR_2WORD_AREA,
		}

		/// <summary>
		/// 装置部の名称リスト＜装置部の列挙型, 装置部の名称>ディクショナリ
		/// </summary>
		public static readonly Dictionary<EnumDevicesReFerenceClassfication, string> DEVICES_REFERENCE_CLASSFICATIONNAME_DICTIONARY =
			new Dictionary<EnumDevicesReFerenceClassfication, string>
	    {
		    {EnumDevicesReFerenceClassfication.NONE, Properties.Resources.TC0000_10_00120},
			{EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA, Properties.Resources.TC0000_10_00010},
			{EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA, Properties.Resources.TC0000_10_00020},
			{EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA, Properties.Resources.TC0000_10_00040},
			{EnumDevicesReFerenceClassfication.IO_MIRROR_AREA, Properties.Resources.TC0000_10_00050},
			{EnumDevicesReFerenceClassfication.OPERATING_SPEED_MAGNIFICATION_AREA, Properties.Resources.TC0000_10_00060},
			{EnumDevicesReFerenceClassfication.TORQUE_LIMIT_AREA, Properties.Resources.TC0000_10_00070},
			{EnumDevicesReFerenceClassfication.ERROR_NOTIFICATION_AREA, Properties.Resources.TC0000_10_00080},
			{EnumDevicesReFerenceClassfication.WARNING_NOTIFICATION_AREA, Properties.Resources.TC0000_10_00090},
			{EnumDevicesReFerenceClassfication.SYNCHRONOUS_CONTROL_MONITOR_AREA,Properties.Resources.TC0000_10_00100},
			{EnumDevicesReFerenceClassfication.AXIS_PARAMETER_AREA,Properties.Resources.TC0000_10_00110},
	    };

		/// <summary>
		/// データ領域の範囲可変域検索ディクショナリ＜開始デバイス, 終了デバイス＞＜＜中分類装置部, 開始デバイス, 単位軸割り当て可能な信号数＞＞
		/// </summary>
		public static readonly Dictionary<Tuple<uint, uint>, Tuple<EnumDevicesReFerenceClassfication, uint, ushort>> DEVICES_RESOLVEAREA_DICTIONARY =
		new Dictionary<Tuple<uint, uint>, Tuple<EnumDevicesReFerenceClassfication, uint, ushort>>
	    {
			// 入力信号(1004h)(128-383)
			{
				Tuple.Create<uint, uint>(
					128, 383),
				Tuple.Create<EnumDevicesReFerenceClassfication, uint, ushort>(
					EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA, 128,
						0)
			},
			 // 出力信号(1005h)(384-759)
			{
				Tuple.Create<uint, uint>(
					384, 759),
				Tuple.Create<EnumDevicesReFerenceClassfication, uint, ushort>(
					EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA, 384,
						0)
			},
			// クラスA 軸モニタ(03BAh)(9792-12863)
			{
				Tuple.Create<uint, uint>(
					9792, 12863),
				Tuple.Create<EnumDevicesReFerenceClassfication, uint, ushort>(
					EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA, 9792,
						32)
			},
			// 共通 IOミラー(03C9h)(1152-1167)
			{
				Tuple.Create<uint, uint>(
					1152, 1167),
				Tuple.Create<EnumDevicesReFerenceClassfication, uint, ushort>(
					EnumDevicesReFerenceClassfication.IO_MIRROR_AREA, 1152,
						0)
			},
			// クラスA 運転指令速度係数(038Fh)(896-991)
			{
				Tuple.Create<uint, uint>(
					896, 991),
				Tuple.Create<EnumDevicesReFerenceClassfication, uint, ushort>(
					EnumDevicesReFerenceClassfication.OPERATING_SPEED_MAGNIFICATION_AREA, 896,
						1)
			},
			// クラスA トルク制限(07E7h)(1824-1903)
			{
				Tuple.Create<uint, uint>(
					1824, 1903),
				Tuple.Create<EnumDevicesReFerenceClassfication, uint, ushort>(
					EnumDevicesReFerenceClassfication.TORQUE_LIMIT_AREA, 1828,
						1)
			},
			// クラスA エラー通知(0A9Ch)(2704-5903)
			{
				Tuple.Create<uint, uint>(
					2704, 5903),
				Tuple.Create<EnumDevicesReFerenceClassfication, uint, ushort>(
					EnumDevicesReFerenceClassfication.ERROR_NOTIFICATION_AREA, 2752,
						32)
			},
			// クラスA ワーニング通知(171Ch)(5904-9103)
			{
				Tuple.Create<uint, uint>(
					5904, 9103),
				Tuple.Create<EnumDevicesReFerenceClassfication, uint, ushort>(
					EnumDevicesReFerenceClassfication.WARNING_NOTIFICATION_AREA, 5952,
						32)
			},
			// クラスA 同期制御モニタ(23E8h)(9104-9743)
			{
				Tuple.Create<uint, uint>(
					9104, 9743),
				Tuple.Create<EnumDevicesReFerenceClassfication, uint, ushort>(
					EnumDevicesReFerenceClassfication.SYNCHRONOUS_CONTROL_MONITOR_AREA, 9104,
						6)
			},
			// クラスA 軸パラメータ(326Eh)(12864-25151)
			{
				Tuple.Create<uint, uint>(
					12864, 25151),
				Tuple.Create<EnumDevicesReFerenceClassfication, uint, ushort>(
					EnumDevicesReFerenceClassfication.AXIS_PARAMETER_AREA, 12864,
						128)
			},
			// クラスA 軸モニタ(AxisMonitor/2宛先) (0774h)(1904-2095)
			{
				Tuple.Create<uint, uint>(
					1904, 2095), 
				Tuple.Create<EnumDevicesReFerenceClassfication, uint, ushort>(
					EnumDevicesReFerenceClassfication.AXIS_MONITOR_2WORD_AREA, 1904,
						2) 
			}
	    };

		/// <summary>
		/// 装置部の構造体
		/// </summary>
		public struct TDEVICE_REFERENCE
		{
			/// <summary>
			/// 項目No
			/// </summary>
			public ushort	itemNo;
			/// <summary>
			/// 装置部の列挙型
			/// </summary>
			public EnumDevicesReFerenceClassfication	classification;
			/// <summary>
			/// 装置部の名称
			/// </summary>
			public string deviceName;
			/// <summary>
			/// データの種別
			/// </summary>
			public LoggingDevice.EnumDeviceType datatype;
			/// <summary>
			/// UMアドレス
			/// </summary>
			public uint startUmAddress;
			/// <summary>
			/// UMアドレス終端
			/// </summary>
			public uint endUmAddress;
			/// <summary>
			/// 単位軸割り当て可能な信号数。ビット単位であらわす
			/// </summary>
			public ushort axisBitOffset;
			/// <summary>
			/// 仮想軸に対しても信号在り
			/// </summary>
			public bool isEnableVirtualAxis;
			/// <summary>
			/// UMアドレスのビット位置。0～15
			/// </summary>
			public ushort startBitPosition;
			/// <summary>
			/// 軸番号に依存しないデバイス
			/// </summary>
			public bool isNotByAxis;
		}

		/// <summary>
		/// 装置部の名称リスト（デバイス項目名ほか一覧）
		/// </summary>
		private List<TDEVICE_REFERENCE> m_DevicesReferenceList;


		/// <summary>
		/// Builds the catalogue at once, so every lookup and property below can rely on
		/// m_DevicesReferenceList being filled. Nothing else in this class adds to it or clears it.
		/// </summary>
		public DevicesReference()
		{
			createDevicesReferenceList();
		}

		/// <summary>
		/// 装置部の名称リスト（デバイス項目名ほか一覧）
		/// </summary>
		public List<TDEVICE_REFERENCE> DevicesReferenceList
		{
			get
			{
				// Returns the list instance itself rather than a copy, so any change a caller
				// makes through it affects every lookup here.
				return this.m_DevicesReferenceList;
			}
		}

		/// <summary>
		/// Starts as NONE, the enum's first value, so until a classification is chosen
		/// SelectableDeviceItems lists every catalogue entry.
		/// </summary>
		private EnumDevicesReFerenceClassfication m_SelectedDeviceClassification;
		/// <summary>
		/// 装置部のEnum参照
		/// </summary>
		public EnumDevicesReFerenceClassfication SelectedDeviceClassification
		{
			get
			{
				return this.m_SelectedDeviceClassification;
			}
			set
			{
				if (this.m_SelectedDeviceClassification == value)
				{
					return;
				}
				this.m_SelectedDeviceClassification = value;

				// Besides this property, the item list, the axis list and the axis-selectable flag
				// all depend on the classification. SelectableAxisNoItems is announced before
				// IsAllowSelectAxisNo because the flag is recomputed only when the axis-list
				// getter runs. Raising the list first lets a listener refresh it before it reads
				// the flag.
				this.RaisePropertyChanged("SelectedDeviceClassification");
				this.RaisePropertyChanged("SelectableDeviceItems");
				this.RaisePropertyChanged("SelectableAxisNoItems");
				this.RaisePropertyChanged("IsAllowSelectAxisNo");
			}
		}

		/// <summary>
		/// 装置部の名称
		/// </summary>
		public ObservableCollection<KeyValuePair<EnumDevicesReFerenceClassfication, string>> SelectableClassificationItems
		{
			get
			{
				// Builds a new collection on each read by copying the static name table in its
				// enumeration order. The table is initialised once, so every read yields the same
				// pairs.
				ObservableCollection<KeyValuePair<EnumDevicesReFerenceClassfication, string>> items = new 
					ObservableCollection<KeyValuePair<EnumDevicesReFerenceClassfication, string>>();

				foreach (KeyValuePair<EnumDevicesReFerenceClassfication, string> item_ in DEVICES_REFERENCE_CLASSFICATIONNAME_DICTIONARY)
				{
					items.Add(new KeyValuePair<EnumDevicesReFerenceClassfication, string>(item_.Key, item_.Value));
				}

				return items;
			}
		}

		/// <summary>
		/// Defaults to 1, the first input-signal item, which SelectableDeviceItems contains while
		/// the classification is NONE.
		/// </summary>
		private UInt16 m_SelectedDeviceItemNo = 1;
		/// <summary>
		/// 項目Noの項番参照
		/// </summary>
		public UInt16 SelectedDeviceItemNo
		{
			get
			{
				// Looks the stored number up in the list for the current classification.
				// KeyValuePair is a struct, so a miss yields a pair whose Key is 0, and no
				// catalogue entry uses item number 0.
				KeyValuePair<UInt16, string> item = this.SelectableDeviceItems.FirstOrDefault(x => x.Key == this.m_SelectedDeviceItemNo);
				
				if (item.Key == 0)
				{
					// When the stored number is not in the current filtered list, the first listed
					// item is reported instead, and the backing field is left unchanged. Switching
					// back to a classification that contains the stored number therefore shows it
					// again. Example: a stored 1 under OUTPUT_FLAG_AREA reads as 101.
					return SelectableDeviceItems[0].Key;
				}
				return item.Key;
			}
			set
			{
				// Compares with the backing field, not with the getter's fallback. Assigning the
				// fallback value that is currently shown still stores it and raises the notices.
				if (this.m_SelectedDeviceItemNo == value)
				{
					return;
				}

				this.m_SelectedDeviceItemNo = value;

				// A different item can change whether the device depends on axes and whether it
				// has virtual axes, so the axis list and flag are announced again. The item list
				// itself does not depend on the item number, so it is not raised.
				this.RaisePropertyChanged("SelectedDeviceItemNo");
				this.RaisePropertyChanged("SelectableAxisNoItems");
				this.RaisePropertyChanged("IsAllowSelectAxisNo");
			}
		}
		/// <summary>
		/// 項目Noの項番リスト
		/// </summary>
		public ObservableCollection<KeyValuePair<UInt16, string>> SelectableDeviceItems
		{
			get
			{
				ObservableCollection<KeyValuePair<UInt16, string>> items = new
					ObservableCollection<KeyValuePair<UInt16, string>>();

				// NONE acts as a wildcard and lists every entry. Any other value lists only that
				// classification's entries. Both branches sort by item number rather than by
				// insertion order.
				if (this.SelectedDeviceClassification != EnumDevicesReFerenceClassfication.NONE)
				{
					foreach (var item_ in this.DevicesReferenceList.Where(
						(x) => { return x.classification == this.SelectedDeviceClassification; }).OrderBy(x => x.itemNo))
					{
						items.Add(new KeyValuePair<UInt16, string>(item_.itemNo, item_.deviceName));
					}
				}
				else
				{
					foreach (var item_ in this.DevicesReferenceList.OrderBy(x => x.itemNo))
					{
						items.Add(new KeyValuePair<UInt16, string>(item_.itemNo, item_.deviceName));
					}
				}

				return items;
			}
		}

		/// <summary>
		/// 軸番号選択可否
		/// </summary>
		private Boolean m_IsAllowSelectAxisNo = false;
		/// <summary>
		/// 軸番号選択可否
		/// </summary>
		public Boolean IsAllowSelectAxisNo
		{
			// Has no setter. m_IsAllowSelectAxisNo is written only as a side effect of reading
			// SelectableAxisNoItems, so this value reflects the last time that list was read.
			get { return this.m_IsAllowSelectAxisNo; }
		}

		/// <summary>
		/// 軸番号の項番リスト
		/// </summary>
		public ObservableCollection<KeyValuePair<UInt16, string>> SelectableAxisNoItems
		{
			get
			{
				TDEVICE_REFERENCE deviceInfo_;
				// Uses the effective item number from the getter, so the fallback first item
				// decides the axis list when the stored number is hidden by the classification
				// filter.
				Int32 rtn = this.getDeviceInfo(this.SelectedDeviceItemNo, out deviceInfo_);

				// 対応なし
				if (rtn != 0)
				{
					// Unknown item: returns no axis list and clears the flag.
					this.m_IsAllowSelectAxisNo = false;
					return null;
				}

				// 軸番号に依存しないデバイス
				if (deviceInfo_.isNotByAxis)
				{
					// Axis-independent devices, such as the IO mirror bits, have one address
					// shared by all axes, so no axis choice is offered. The getter returns null
					// here rather than an empty collection.
					this.m_IsAllowSelectAxisNo = false;
					return null;
				}
				// 軸番号に依存する
				this.m_IsAllowSelectAxisNo = true;
				ObservableCollection<KeyValuePair<UInt16, string>> items = new
					ObservableCollection<KeyValuePair<UInt16, string>>();

				// Real axes 1–64, each labelled through a resource format string whose only
				// argument is the axis number.
				for (UInt16 item_ = 1; item_ <= 64; item_ += 1)
				{
					items.Add(new KeyValuePair<UInt16, string>(item_, string.Format(Properties.Resources.TC1000_00_01700, item_)));
				}

				if (deviceInfo_.isEnableVirtualAxis)
				{
					for (UInt16 item_ = 1; item_ <= 32; item_ += 1)
					{
						// Virtual axes are keyed 101–132 while the label shows 1–32.
						// getDeviceAddress maps these keys back to internal axes 65–96, so key 101
						// becomes axis 65.
						UInt16 no_ = (UInt16)(100 + item_);

						items.Add(new KeyValuePair<UInt16, string>(no_, string.Format(Properties.Resources.TC1000_00_01690, item_)));
					}
				}
				// Returns a fresh collection on every read; it is never cached.
				return items;
			}
		}

		/// <summary>
		/// データ領域の範囲参照
		/// </summary>
		/// <param name="p_tgtAddress">調査対象のアドレス</param>
		/// <param name="p_AreaStartAddresss">登録済み開始デバイス（GetMenuAreaResult.bChangeArea == false）無し or 0</param>
		/// <param name="p_AxisWordOffset">単位軸割り当て可能な信号数 or 0</param>
		/// <returns>データ領域の範囲参照</returns>
		public EnumDevicesReFerenceClassfication getDeviceArea(UInt32 p_tgtAddress, out UInt32 p_AreaStartAddresss, out UInt16 p_AxisWordOffset)
		{
			// Outputs start at zero and the result at NONE, which is also what an address outside
			// every range returns.
			p_AreaStartAddresss = 0;
			p_AxisWordOffset = 0;
			EnumDevicesReFerenceClassfication rtn = EnumDevicesReFerenceClassfication.NONE;
			try
			{
				// Ranges are inclusive at both ends and no two overlap, so at most one entry
				// matches. Example: address 2800 lies in 2704–5903 and yields
				// ERROR_NOTIFICATION_AREA, start 2752 and 32 words per axis. Address 800 falls in
				// the gap between 759 and 896 and yields NONE.
				var target_ = DEVICES_RESOLVEAREA_DICTIONARY.Where(
						x => x.Key.Item1 <= p_tgtAddress && x.Key.Item2 >= p_tgtAddress);

				if (target_.Count() > 0)
				{
					// FirstOrDefault runs the filter again for each output. With non-overlapping
					// ranges, all three reads come from the same entry.
					rtn = target_.FirstOrDefault().Value.Item1;
					p_AreaStartAddresss = target_.FirstOrDefault().Value.Item2;

					p_AxisWordOffset = target_.FirstOrDefault().Value.Item3;
				}
			}
			catch (Exception e)
			{
				// Any exception resets all three outputs to their no-match values.
				rtn = EnumDevicesReFerenceClassfication.NONE;
				p_AreaStartAddresss = 0;
				p_AxisWordOffset = 0;
			}

			return rtn;
		}

		/// <summary>
		/// デバイスアドレス解決
		/// </summary>
		/// <param name="p_tgtDeviceNo">項目No</param>
		/// <param name="p_tgtAxisNo">項番</param>
		/// <param name="p_DeviceAddress_Upper">UMアドレス上位</param>
		/// <param name="p_DeviceAddress_Lower">UMアドレス下位</param>
		/// <param name="p_DeviceType">データ型</param>
		/// <returns></returns>
		public Int32 getDeviceAddress(UInt16 p_tgtDeviceNo, UInt16 p_tgtAxisNo,
			out UInt32 p_DeviceAddress_Upper, out UInt32 p_DeviceAddress_Lower, out LoggingDevice.EnumDeviceType p_DeviceType)
		{
			p_DeviceAddress_Upper = 0;
			p_DeviceAddress_Lower = 0;
			// Defaults returned by every early exit: both addresses 0 and type None.
			p_DeviceType = LoggingDevice.EnumDeviceType.None;

			// rtn stays -1 unless the word or bit branch of the switch below sets it to 0.
			Int32 rtn = -1;
			UInt16 axisNo = 0;

			// 軸番号を直軸にマッピング
			if (p_tgtAxisNo <= 100)
			{
				// Keys up to 100 are used unchanged. A key of 0 passes through here and is
				// rejected later unless the item is axis-independent.
				axisNo = p_tgtAxisNo;
			}
			else
			{
				// Virtual-axis keys above 100 are folded in behind the 64 real axes: 101 becomes
				// 65 and 132 becomes 96. This is the inverse of the mapping at the end of
				// resolveDeviceInfo.
				axisNo = (UInt16)(p_tgtAxisNo - 100 + 64);
			}

			// A miss returns the default struct, whose itemNo is 0. No entry uses 0, so that value
			// serves as the not-found marker.
			var targetDevice_ = this.DevicesReferenceList.FirstOrDefault(x => x.itemNo == p_tgtDeviceNo);


			if ( targetDevice_.itemNo == 0 )
			{
				return -1;
			}

			// 軸番号に依存しないデバイスであれば関係ない
			if (!targetDevice_.isNotByAxis)
			{
				// 軸番号が0の場合無処理を返す
				if (axisNo == 0)
				{
					// Axis-dependent items need an axis number of at least 1, because the address
					// formulas below use axisNo - 1.
					return -1;
				}
			}

			// 仮軸上限
			if (!targetDevice_.isEnableVirtualAxis)
			{
				// Items without virtual-axis signals only have room for 64 axes, so an internal
				// axis above 64 would address past their block.
				if (axisNo > 64)
				{
					return -1;
				}
				
			}
			// The type is reported even when the switch below returns -1, as it does for
			// FixedValue.
			p_DeviceType = targetDevice_.datatype;

			switch (targetDevice_.datatype)
			{
				case LoggingDevice.EnumDeviceType.U16:
				case LoggingDevice.EnumDeviceType.U32:
				case LoggingDevice.EnumDeviceType.I16:
				case LoggingDevice.EnumDeviceType.I32:
					// Word types: axisBitOffset holds the per-axis stride in bits, so dividing it
					// by WORD gives words per axis. Example: item 215 (start 9804, 32 words per
					// axis) at axis 3 gives 9804 + 32 × 2 = 9868, with lower 0.
					p_DeviceAddress_Upper = 
						(UInt32)(targetDevice_.startUmAddress +
						((targetDevice_.axisBitOffset / Common.CommonConst.TBITSIZE.WORD) * (axisNo - 1)));
					p_DeviceAddress_Lower = 0;
					rtn = 0;
					break;
				case LoggingDevice.EnumDeviceType.BIT:
					// Bit types: builds an absolute bit index from the start word, the per-axis
					// bit stride and the starting bit, then splits it back into word and bit.
					// Example with 16-bit words, as the 0–15 bit range implies: item 9 (word 178,
					// bit 1, 2 bits per axis) at axis 11 gives 178 × 16 + 20 + 1, which is word
					// 179, bit 5. Item 202 (word 9802, bit 3, 32 words per axis) at axis 2 gives
					// word 9834, bit 3.
					UInt64 allAddress = (targetDevice_.startUmAddress * Common.CommonConst.TBITSIZE.WORD) + 
						(UInt64)(targetDevice_.axisBitOffset * (axisNo - 1)) + 
						targetDevice_.startBitPosition;
					// Integer division and remainder by WORD split the bit index. IO mirror items
					// have a stride of 0, so any axis, including 0, gives the same word and bit.
					p_DeviceAddress_Upper = (UInt32)(allAddress / Common.CommonConst.TBITSIZE.WORD);
					p_DeviceAddress_Lower = (UInt32)(allAddress % Common.CommonConst.TBITSIZE.WORD);
					rtn = 0;
					break;
				// FixedValue and None leave rtn at -1 and both addresses at 0.
				case LoggingDevice.EnumDeviceType.FixedValue:
					// 定数には対応していない
					break;
				case LoggingDevice.EnumDeviceType.None:
				default:
					break;
			}

			return rtn;
		}

		/// <summary>
		/// デバイス基本情報取得
		/// </summary>
		/// <param name="p_tgtDeviceNo"></param>
		/// <param name="p_DeviceBaseInfo"></param>
		/// <returns></returns>
		public Int32 getDeviceInfo(UInt16 p_tgtDeviceNo, out TDEVICE_REFERENCE p_DeviceBaseInfo)
		{
			// Uses the same itemNo-0 not-found convention as getDeviceAddress; on a miss the
			// output is the default struct.
			p_DeviceBaseInfo = this.DevicesReferenceList.FirstOrDefault(x => x.itemNo == p_tgtDeviceNo);
			if (p_DeviceBaseInfo.itemNo == 0)
			{
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// デバイスアドレスからリソース項目を解決
		/// </summary>
		/// <param name="p_DeviceNodeAddress"></param>
		/// <param name="p_DeviceType"></param>
		/// <param name="p_DeviceAddress_Upper"></param>
		/// <param name="p_DeviceAddress_Lower"></param>
		/// <param name="p_DeviceInfo"></param>
		/// <param name="p_tgtAxisNo"></param>
		/// <returns></returns>
		public Int32 resolveDeviceInfo(UInt16 p_DeviceNodeAddress, LoggingDevice.EnumDeviceType p_DeviceType,
			UInt32 p_DeviceAddress_Upper, UInt32 p_DeviceAddress_Lower,
			out TDEVICE_REFERENCE p_DeviceInfo, out ushort p_tgtAxisNo)
		{
			// Outputs default to axis 0 and an empty struct whose classification is NONE, so
			// callers see no item on any -1 return.
			p_tgtAxisNo = 0;
			p_DeviceInfo = new TDEVICE_REFERENCE();

			// R-LINKの装置アドレスなので、0以外は無し
			if (p_DeviceNodeAddress != 0)
			{
				// Only node address 0 is accepted; any other value returns -1 before any lookup is
				// made.
				return -1;
			}

			TDEVICE_REFERENCE deviceInfo_;
			UInt32 deviceAreaStartAdress_;
			UInt16 deviceAxisWordOffset_; // worddevice
			UInt32 offsetAdrs_ = 0;

			// offsetAdrs_ and allAddress_ are only used by the stride-based word paths below; the
			// bit paths work from the entry's own start word.
			UInt32 allAddress_ = 0;    // bitdevice

			// Only the upper word address chooses the area. The lower bit index is used later, by
			// the bit lookups.
			EnumDevicesReFerenceClassfication areaType_ = this.getDeviceArea(p_DeviceAddress_Upper, out deviceAreaStartAdress_, out deviceAxisWordOffset_);
			switch(areaType_)
			{
					// デバイス管理の単位軸割り当て可能な信号数に依存するエリア軸0の可能性があるエリア
				case EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA:
				case EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA:
				case EnumDevicesReFerenceClassfication.IO_MIRROR_AREA:	
					// These areas are resolved only as bit devices, through the entry ranges;
					// word-typed requests return -1.
					if (p_DeviceType == LoggingDevice.EnumDeviceType.BIT)
					{
						// 引数のアドレスの範囲内にあるものを取得
						if (this.getDeviceInfoFromUmAddressRange(p_DeviceAddress_Upper, (ushort)p_DeviceAddress_Lower, out deviceInfo_) != 0)
						{
							return -1;
						}
						else
						{
							// getDeviceInfoFromUmAddressRange can report success after finding a
							// range but no entry with the matching bit, which leaves a default
							// struct. Checking for its NONE classification turns that case into
							// -1.
							if (deviceInfo_.classification != EnumDevicesReFerenceClassfication.NONE)
							{
								// The axis number is the bit distance from the entry's start word,
								// divided by its bits per axis, plus 1. Example with 16-bit words:
								// word 179, bit 5 against item 8 or 9 (word 178, 2 bits per axis)
								// gives (16 + 5) / 2 + 1 = 11. Bit 5 is odd, so the range lookup
								// picks item 9.
								p_DeviceInfo = deviceInfo_;

								if (!deviceInfo_.isNotByAxis)
								{
									// 項番を解決
									p_tgtAxisNo = (UInt16)(((p_DeviceAddress_Upper - deviceInfo_.startUmAddress) * Common.CommonConst.TBITSIZE.WORD +
										p_DeviceAddress_Lower) / deviceInfo_.axisBitOffset + 1);
								}
								else
								{
									// 軸番号に依存しない場合は0固定
									p_tgtAxisNo = 0;
								}
							}
							else
							{
								return -1;
							}
						}
					}
					else
					{
						return -1;
					}
					break;

					// デバイス管理の単位軸割り当て可能な信号数を使用、属している装置部の開始デバイスで除した商に１を加えている項番
					// ToruqeLimitAreaはビットデバイス対応
				case EnumDevicesReFerenceClassfication.TORQUE_LIMIT_AREA:
					// Torque limit mixes a bit entry (501, over words 1824–1827) with a word entry
					// (502, from 1828). The request type chooses between the range-based bit path
					// and the stride-based word path.
					if (p_DeviceType == LoggingDevice.EnumDeviceType.BIT)
					{
						// 引数のアドレスの範囲内にあるものを取得
						if (this.getDeviceInfoFromUmAddressRange(p_DeviceAddress_Upper, (ushort)p_DeviceAddress_Lower, out deviceInfo_) != 0)
						{
							return -1;
						}
						else
						{
							if (deviceInfo_.classification != EnumDevicesReFerenceClassfication.NONE)
							{
								p_DeviceInfo = deviceInfo_;

								if (!deviceInfo_.isNotByAxis)
								{
									// 項番を解決
									p_tgtAxisNo = (UInt16)(((p_DeviceAddress_Upper - deviceInfo_.startUmAddress) * Common.CommonConst.TBITSIZE.WORD +
										p_DeviceAddress_Lower) / deviceInfo_.axisBitOffset + 1);
								}
								else
								{
									// 軸番号に依存しない場合は0固定
									p_tgtAxisNo = 0;
								}
							}
							else
							{
								return -1;
							}
						}
					}
					else
					{
						// Word path: offsets count from 1828, the start stored in the area table,
						// at one word per axis. Example: address 1830 gives offset 2, axis 3, and
						// base address 1828 + 2 % 1 = 1828, which is item 502.
						offsetAdrs_ = (UInt32)(p_DeviceAddress_Upper - deviceAreaStartAdress_);

						// 軸番号を解決
						p_tgtAxisNo = (UInt16)((offsetAdrs_ / deviceAxisWordOffset_) + 1);

						// 指定アドレスから属する軸が確定しているので
						// 属する軸の先頭アドレスを算出
						// 属する軸が確定した先頭アドレスに加算し, 正しいデバイスを取得する.

						allAddress_ = deviceAreaStartAdress_ + (offsetAdrs_ % deviceAxisWordOffset_);

						// 本アドレスから項目を取得
						if (getDeviceInfoFromUmAddress(allAddress_, out deviceInfo_) != 0)
						{
							return -1;
						}
						else
						{
							// The exact-address lookup can fail, or return a default struct; both
							// cases end in -1.
							if (deviceInfo_.classification != EnumDevicesReFerenceClassfication.NONE)
							{
								p_DeviceInfo = deviceInfo_;
							}
							else
							{
								return -1;
							}
						}
					}

					break;

					// デバイス管理の単位軸割り当て可能な信号数を使用、属している装置部の開始デバイスで除した商に１を加えている項番
					// bitはアドレス参照
				case EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA:
				case EnumDevicesReFerenceClassfication.OPERATING_SPEED_MAGNIFICATION_AREA:
				case EnumDevicesReFerenceClassfication.ERROR_NOTIFICATION_AREA:
				case EnumDevicesReFerenceClassfication.WARNING_NOTIFICATION_AREA:
				case EnumDevicesReFerenceClassfication.SYNCHRONOUS_CONTROL_MONITOR_AREA:
				case EnumDevicesReFerenceClassfication.AXIS_PARAMETER_AREA:
				case EnumDevicesReFerenceClassfication.AXIS_MONITOR_2WORD_AREA:
					// Stride areas: the word offset from the area start splits into an axis
					// (quotient + 1) and a position inside one axis block (remainder). Adding the
					// remainder back to the area start gives the address of the entry's first-axis
					// copy. Example: 9870 in the axis monitor area (start 9792, 32 words per axis)
					// gives offset 78, axis 3, base 9792 + 14 = 9806, which is item 218.
					offsetAdrs_ = (UInt32)(p_DeviceAddress_Upper - deviceAreaStartAdress_);

					// 軸番号を解決
					p_tgtAxisNo = (UInt16)((offsetAdrs_ / deviceAxisWordOffset_) + 1);

					// 指定アドレスから属する軸が確定しているので
					// 属する軸の先頭アドレスを算出
					// 属する軸が確定した先頭アドレスに加算し, 正しいデバイスを取得する.

					allAddress_ = deviceAreaStartAdress_ + (offsetAdrs_ % deviceAxisWordOffset_);

					// Several bit entries share one base word, so the lower bit index must match
					// startBitPosition exactly. Example: word 9834, bit 3 gives offset 42, axis 2
					// and base 9802, and bit 3 then selects item 202 among items 201–206.
					if (p_DeviceType == LoggingDevice.EnumDeviceType.BIT)
					{
						// 本アドレスから項目を取得
						if (getDeviceInfoFromUmAddress(allAddress_, (ushort)p_DeviceAddress_Lower, out deviceInfo_) != 0)
						{
							return -1;
						}
						else
						{
							if (deviceInfo_.classification != EnumDevicesReFerenceClassfication.NONE)
							{
								p_DeviceInfo = deviceInfo_;
							}
							else
							{
								return -1;
							}
						}
					}
					else
					{
						// 本アドレスから項目を取得
						if (getDeviceInfoFromUmAddress(allAddress_, out deviceInfo_) != 0)
						{
							return -1;
						}
						else
						{
							// Word requests are matched by start address alone, and the first
							// catalogue entry at that address wins. A base address that holds no
							// entry start, such as 1905 in the two-word axis monitor area (offset
							// 1, base 1905), already fails in the lookup above.
							if (deviceInfo_.classification != EnumDevicesReFerenceClassfication.NONE)
							{
								p_DeviceInfo = deviceInfo_;
							}
							else
							{
								return -1;
							}
						}
					}
					break;

				case EnumDevicesReFerenceClassfication.NONE:
				default:
					// Addresses outside every table range, including the gaps between ranges,
					// cannot be resolved.
					return -1;
			}

			// 軸番号は解決済み
			if (p_tgtAxisNo <= 64)
			{
				// Internal axes 1–64 are kept as they are; 0 is also kept for axis-independent
				// items.
				p_tgtAxisNo = p_tgtAxisNo;
			}
			else
			{
				// Internal axes above 64 are shifted back to the 101-and-up virtual keys that the
				// axis list uses, so 65 becomes 101, mirroring getDeviceAddress.
				p_tgtAxisNo = (UInt16)(p_tgtAxisNo - 64 + 100);
			}


			return 0;
		}

		/// <summary>
		/// デバイスアドレスから解決
		/// </summary>
		/// <param name="p_tgtAddress"></param>
		/// <param name="p_DeviceInfo"></param>
		/// <returns></returns>
		public Int32 getDeviceInfoFromUmAddress(UInt32 p_tgtAddress, out TDEVICE_REFERENCE p_DeviceInfo)
		{
			// Matches on the start word only. Several bit entries share a start word (for example
			// items 201–206 at 9802), and this overload returns whichever of them was added first.
			p_DeviceInfo = new TDEVICE_REFERENCE();
			Int32 rtn = -1;
			try
			{
				var target_ = this.DevicesReferenceList.FirstOrDefault(x => x.startUmAddress == p_tgtAddress);

				// The default struct has a null deviceName, so a non-null name marks a hit. This
				// relies on every catalogue entry getting a name from the resources.
				if (target_.deviceName != null)
				{
					p_DeviceInfo = target_;
					rtn = 0;
				}
			}
			catch (Exception e )
			{ 
				rtn = -1; 
			}

			return rtn;
		}

		/// <summary>
		/// デバイスアドレスから解決（ビットデバイスのみ使用）
		/// </summary>
		/// <param name="p_tgtAddress">UMアドレス</param>
		/// <param name="p_startBitPosition">デバイスのビット位置</param>
		/// <param name="p_DeviceInfo"></param>
		/// <returns></returns>
		public Int32 getDeviceInfoFromUmAddress(UInt32 p_tgtAddress, UInt16 p_startBitPosition, out TDEVICE_REFERENCE p_DeviceInfo)
		{
			p_DeviceInfo = new TDEVICE_REFERENCE();
			Int32 rtn = -1;
			try
			{
				// Adds the bit position to the match, which is how bit entries sharing one word
				// are told apart.
				var target_ = this.DevicesReferenceList.FirstOrDefault(
					x => x.startUmAddress == p_tgtAddress && x.startBitPosition == p_startBitPosition);

				if (target_.deviceName != null)
				{
					p_DeviceInfo = target_;
					rtn = 0;
				}
			}
			catch (Exception e)
			{
				rtn = -1;
			}

			return rtn;
		}

		/// <summary>
		/// 指定アドレスから項目を取得（ビットデバイスのみ使用）
		/// </summary>
		/// <param name="p_tgtAddress"></param>
		/// <param name="p_bitPosition"></param>
		/// <param name="p_DeviceInfo"></param>
		/// <returns></returns>
		public Int32 getDeviceInfoFromUmAddressRange(UInt32 p_tgtAddress, UInt16 p_bitPosition, out TDEVICE_REFERENCE p_DeviceInfo)
		{
			p_DeviceInfo = new TDEVICE_REFERENCE();
			Int32 rtn = -1;
			try
			{
				// Finds the first entry whose start-to-end word range covers the address. Word
				// entries leave endUmAddress at its default of 0 and none starts at 0, so they
				// never match here; only bit entries are found.
				var target_ = this.DevicesReferenceList.FirstOrDefault(x =>
					x.startUmAddress <= p_tgtAddress && x.endUmAddress >= p_tgtAddress);

				if (target_.deviceName != null)
				{
					// One bit per axis: every axis bit in the range belongs to this single entry,
					// so no bit check is needed.
					if (target_.axisBitOffset == 1)
					{
						p_DeviceInfo = target_;
					}
					else
					{
						UInt16 startBit_ = 0;
						if (!target_.isNotByAxis)
						{
							// Several entries interleave in the same range, one per bit slot of an
							// axis, and the lower bit modulo the per-axis bit count gives the
							// slot. Only the in-word bit is used; this gives the same slot as the
							// full bit offset because the per-axis counts used in these areas, 2
							// and 8, divide a 16-bit word evenly.
							startBit_ = (UInt16)(p_bitPosition % target_.axisBitOffset);
						}
						else
						{
							// Axis-independent entries, the IO mirror ones with stride 0, are told
							// apart by their exact bit; this also avoids a modulo by 0.
							startBit_ = p_bitPosition;
						}

						// ビット位置を確認する必要ある
						var bitTarget_ = this.DevicesReferenceList.FirstOrDefault(x =>
							x.startUmAddress <= p_tgtAddress && x.endUmAddress >= p_tgtAddress && x.startBitPosition == startBit_);
						// If no entry has that slot, p_DeviceInfo stays default but rtn still
						// becomes 0. Callers detect this case through the NONE classification.
						if (bitTarget_.deviceName != null)
						{
							p_DeviceInfo = bitTarget_;
						}
					}
					rtn = 0;
				}
			}
			catch (Exception e)
			{
				rtn = -1;
			}

			return rtn;
		}

		/// <summary>
		/// 装置部の名称リスト（デバイス項目名ほか一覧）
		/// </summary>
		private void createDevicesReferenceList()
		{
			// Creates the list only if it is absent, then appends the entries unconditionally, so
			// calling this again would add a second copy. Insertion order matters, because the
			// address lookups take the first match.
			if (this.m_DevicesReferenceList == null)
			{
				this.m_DevicesReferenceList = new List<TDEVICE_REFERENCE>();
			}

			// Item numbers are grouped in hundreds per area: 1–25 input, 101–122 output, 201–225
			// axis monitor, 301–324 IO mirror, 401, 501–502, 601–608, 701–708, 801–802 and
			// 901–903. They must stay unique and non-zero, because 0 is the not-found marker and
			// lookups by number take the first match.
			TDEVICE_REFERENCE newItem_ = new TDEVICE_REFERENCE();

			#region ----- RA W006:入力信号(1004h) -----
            // 項番,装置部の列挙型,装置部の名称,データの種別,UMアドレス,UMアドレス終端,単位軸割り当て可能な信号数,仮想軸に対しても信号在り,UMアドレスのビット位置,軸番号に依存しない
            // W006:入力信号(1004h)
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 1,
				deviceName = Properties.Resources.TC0100_00_00090,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 134,
				endUmAddress = 137,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			// Item 1 covers words 134–137, which is 64 bits at one bit per axis with 16-bit words,
			// matching the 64 real axes. Its isEnableVirtualAxis is false, so getDeviceAddress
			// rejects axes above 64 for it.
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 2,
				deviceName = Properties.Resources.TC0100_00_00100,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 138,
				endUmAddress = 141,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			// Items 3–5, 7, 10–15 and 24–25 span six words, which holds 96 one-bit slots. That is
			// room for 64 real plus 32 virtual axes, which is why these items enable virtual axes.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 3,
				deviceName = Properties.Resources.TC0100_00_00110,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 144,
				endUmAddress = 149,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 4,
				deviceName = Properties.Resources.TC0100_00_00120,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 150,
				endUmAddress = 155,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 5,
				deviceName = Properties.Resources.TC0100_00_00130,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 156,
				endUmAddress = 161,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 6,
				deviceName = Properties.Resources.TC0100_00_00140,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 162,
				endUmAddress = 165,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 7,
				deviceName = Properties.Resources.TC0100_00_00150,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 172,
				endUmAddress = 177,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			// Items 8 and 9 share words 178–185 with two bits per axis. Item 8 owns the even bit
			// of each pair and item 9 the odd bit, as their startBitPosition of 0 and 1 shows.
			// Eight words hold 128 bits, which is 64 axes.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 8,
				deviceName = Properties.Resources.TC0100_00_00160,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 178,
				endUmAddress = 185,
				startBitPosition = 0,
				axisBitOffset = 2,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 9,
				deviceName = Properties.Resources.TC0100_00_00170,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 178,
				endUmAddress = 185,
				startBitPosition = 1,
				axisBitOffset = 2,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 10,
				deviceName = Properties.Resources.TC0100_00_00180,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 186,
				endUmAddress = 191,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 11,
				deviceName = Properties.Resources.TC0100_00_00190,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 192,
				endUmAddress = 197,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 12,
				deviceName = Properties.Resources.TC0100_00_00200,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 198,
				endUmAddress = 203,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 13,
				deviceName = Properties.Resources.TC0100_00_00210,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 204,
				endUmAddress = 209,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 14,
				deviceName = Properties.Resources.TC0100_00_00220,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 210,
				endUmAddress = 215,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 15,
				deviceName = Properties.Resources.TC0100_00_00230,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 216,
				endUmAddress = 221,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			// Items 16–23 share words 222–253 with eight bits per axis, one entry per bit 0–7.
			// Thirty-two words hold 512 bits, which is 64 axes.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 16,
				deviceName = Properties.Resources.TC0100_00_00240,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 222,
				endUmAddress = 253,
				startBitPosition = 0,
				axisBitOffset = 8,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 17,
				deviceName = Properties.Resources.TC0100_00_00250,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 222,
				endUmAddress = 253,
				startBitPosition = 1,
				axisBitOffset = 8,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 18,
				deviceName = Properties.Resources.TC0100_00_00260,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 222,
				endUmAddress = 253,
				startBitPosition = 2,
				axisBitOffset = 8,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 19,
				deviceName = Properties.Resources.TC0100_00_00270,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 222,
				endUmAddress = 253,
				startBitPosition = 3,
				axisBitOffset = 8,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 20,
				deviceName = Properties.Resources.TC0100_00_00280,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 222,
				endUmAddress = 253,
				startBitPosition = 4,
				axisBitOffset = 8,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 21,
				deviceName = Properties.Resources.TC0100_00_00290,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 222,
				endUmAddress = 253,
				startBitPosition = 5,
				axisBitOffset = 8,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 22,
				deviceName = Properties.Resources.TC0100_00_00300,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 222,
				endUmAddress = 253,
				startBitPosition = 6,
				axisBitOffset = 8,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 23,
				deviceName = Properties.Resources.TC0100_00_00310,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 222,
				endUmAddress = 253,
				startBitPosition = 7,
				axisBitOffset = 8,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			// Items 24 and 25 return to one bit per axis over six words, with virtual axes
			// enabled.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 24,
				deviceName = Properties.Resources.TC0100_00_00320,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 278,
				endUmAddress = 283,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.INPUT_FLAG_AREA,
				itemNo = 25,
				deviceName = Properties.Resources.TC0100_00_00330,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 284,
				endUmAddress = 289,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			#endregion

			#region ----- RB W007:出力信号(1005h)
			// Output signals follow the same layout rules as the inputs, inside the 384–759 area
			// range.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 101,
				deviceName = Properties.Resources.TC0100_00_00340,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 390,
				endUmAddress = 393,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 102,
				deviceName = Properties.Resources.TC0100_00_00350,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 396,
				endUmAddress = 399,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 103,
				deviceName = Properties.Resources.TC0100_00_00360,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 402,
				endUmAddress = 407,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 104,
				deviceName = Properties.Resources.TC0100_00_00370,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 408,
				endUmAddress = 413,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			// Items 105 and 106 pair up like items 8 and 9, but over twelve words: 192 bits, two
			// bits each, for 96 axes including the virtual ones.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 105,
				deviceName = Properties.Resources.TC0100_00_00380,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 414,
				endUmAddress = 425,
				startBitPosition = 0,
				axisBitOffset = 2,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 106,
				deviceName = Properties.Resources.TC0100_00_00390,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 414,
				endUmAddress = 425,
				startBitPosition = 1,
				axisBitOffset = 2,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 107,
				deviceName = Properties.Resources.TC0100_00_00400,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 426,
				endUmAddress = 431,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 108,
				deviceName = Properties.Resources.TC0100_00_00410,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 432,
				endUmAddress = 437,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 109,
				deviceName = Properties.Resources.TC0100_00_00420,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 438,
				endUmAddress = 443,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 110,
				deviceName = Properties.Resources.TC0100_00_00430,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 444,
				endUmAddress = 449,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 111,
				deviceName = Properties.Resources.TC0100_00_00440,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 450,
				endUmAddress = 455,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 112,
				deviceName = Properties.Resources.TC0100_00_00450,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 456,
				endUmAddress = 461,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 113,
				deviceName = Properties.Resources.TC0100_00_00460,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 462,
				endUmAddress = 467,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 114,
				deviceName = Properties.Resources.TC0100_00_00470,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 468,
				endUmAddress = 473,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 115,
				deviceName = Properties.Resources.TC0100_00_00480,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 474,
				endUmAddress = 479,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 116,
				deviceName = Properties.Resources.TC0100_00_00490,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 480,
				endUmAddress = 485,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 117,
				deviceName = Properties.Resources.TC0100_00_00500,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 486,
				endUmAddress = 491,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 118,
				deviceName = Properties.Resources.TC0100_00_00510,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 492,
				endUmAddress = 497,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			// Items 119 and 120 are another bit pair, over eight words, for real axes only.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 119,
				deviceName = Properties.Resources.TC0100_00_00520,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 498,
				endUmAddress = 505,
				startBitPosition = 0,
				axisBitOffset = 2,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 120,
				deviceName = Properties.Resources.TC0100_00_00530,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 498,
				endUmAddress = 505,
				startBitPosition = 1,
				axisBitOffset = 2,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 121,
				deviceName = Properties.Resources.TC0100_00_00540,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 510,
				endUmAddress = 515,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OUTPUT_FLAG_AREA,
				itemNo = 122,
				deviceName = Properties.Resources.TC0100_00_00550,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 516,
				endUmAddress = 521,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			#endregion

			#region ----- RC W031:クラスA 軸モニタ(03BAh)

			// Axis monitor bit entries are found by exact word and bit once the area stride is
			// removed, not through their range, so endUmAddress only spans one axis block. The
			// stride is 32 words per axis, so item 201 for axis 2 sits at word 9834, bit 2.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 201,
				deviceName = Properties.Resources.TC0100_00_00560,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 9802,
				endUmAddress = 9802 + 32, // 1軸分で終了
				startBitPosition = 2,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 202,
				deviceName = Properties.Resources.TC0100_00_00570,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 9802,
				endUmAddress = 9802 + 32, // 1軸分で終了
				startBitPosition = 3,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 203,
				deviceName = Properties.Resources.TC0100_00_00580,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 9802,
				endUmAddress = 9802 + 32, // 1軸分で終了
				startBitPosition = 4,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 204,
				deviceName = Properties.Resources.TC0100_00_00590,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 9802,
				endUmAddress = 9802 + 32, // 1軸分で終了
				startBitPosition = 5,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 205,
				deviceName = Properties.Resources.TC0100_00_00600,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 9802,
				endUmAddress = 9802 + 32, // 1軸分で終了
				startBitPosition = 6,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 206,
				deviceName = Properties.Resources.TC0100_00_00610,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 9802,
				endUmAddress = 9802 + 32, // 1軸分で終了
				startBitPosition = 7,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			// Items 207–214 are bits 0–7 of the next word, 9803, with the same 32-word stride.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 207,
				deviceName = Properties.Resources.TC0100_00_00620,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 9803,
				endUmAddress = 9803 + 32, // 1軸分で終了
				startBitPosition = 0,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 208,
				deviceName = Properties.Resources.TC0100_00_00630,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 9803,
				endUmAddress = 9803 + 32, // 1軸分で終了
				startBitPosition = 1,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 209,
				deviceName = Properties.Resources.TC0100_00_00640,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 9803,
				endUmAddress = 9803 + 32, // 1軸分で終了
				startBitPosition = 2,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 210,
				deviceName = Properties.Resources.TC0100_00_00650,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 9803,
				endUmAddress = 9803 + 32, // 1軸分で終了
				startBitPosition = 3,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 211,
				deviceName = Properties.Resources.TC0100_00_00660,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 9803,
				endUmAddress = 9803 + 32, // 1軸分で終了
				startBitPosition = 4,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 212,
				deviceName = Properties.Resources.TC0100_00_00670,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 9803,
				endUmAddress = 9803 + 32, // 1軸分で終了
				startBitPosition = 5,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 213,
				deviceName = Properties.Resources.TC0100_00_00680,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 9803,
				endUmAddress = 9803 + 32, // 1軸分で終了
				startBitPosition = 6,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 214,
				deviceName = Properties.Resources.TC0100_00_00690,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 9803,
				endUmAddress = 9803 + 32, // 1軸分で終了
				startBitPosition = 7,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			// Word entries leave endUmAddress unset (0), which keeps them out of
			// getDeviceInfoFromUmAddressRange; they are found by exact start address instead.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 215,
				deviceName = Properties.Resources.TC0100_00_00700,
				datatype = LoggingDevice.EnumDeviceType.U16,
				startUmAddress = 9804,
				startBitPosition = 0,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 216,
				deviceName = Properties.Resources.TC0100_00_00710,
				datatype = LoggingDevice.EnumDeviceType.I16,
				startUmAddress = 9805,
				startBitPosition = 0,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			// Item 217 is listed under the axis monitor classification but lives at word 1904.
			// That word lies inside the range the area table assigns to AXIS_MONITOR_2WORD_AREA,
			// two words per axis, so resolveDeviceInfo reaches the item through that area. Its
			// stride here is DWORD bits, which getDeviceAddress turns into DWORD / WORD words per
			// axis.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 217,
				deviceName = Properties.Resources.TC0100_00_00720,
				datatype = LoggingDevice.EnumDeviceType.I32,
				startUmAddress = 1904,
				startBitPosition = 0,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.DWORD),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			// Entries of 32-bit types take two words, so the next entry starts two words later:
			// 9806 is followed by 9808.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 218,
				deviceName = Properties.Resources.TC0100_00_00730,
				datatype = LoggingDevice.EnumDeviceType.I32,
				startUmAddress = 9806,
				startBitPosition = 0,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			// From item 219 on, axis monitor entries enable virtual axes. Ninety-six blocks of 32
			// words counted from 9792 end at 12863, the top of the area range.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 219,
				deviceName = Properties.Resources.TC0100_00_00740,
				datatype = LoggingDevice.EnumDeviceType.U16,
				startUmAddress = 9808,
				startBitPosition = 0,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 220,
				deviceName = Properties.Resources.TC0100_00_00750,
				datatype = LoggingDevice.EnumDeviceType.U16,
				startUmAddress = 9809,
				startBitPosition = 0,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 221,
				deviceName = Properties.Resources.TC0100_00_00760,
				datatype = LoggingDevice.EnumDeviceType.U16,
				startUmAddress = 9810,
				startBitPosition = 0,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 222,
				deviceName = Properties.Resources.TC0100_00_00770,
				datatype = LoggingDevice.EnumDeviceType.I32,
				startUmAddress = 9812,
				startBitPosition = 0,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 223,
				deviceName = Properties.Resources.TC0100_00_00780,
				datatype = LoggingDevice.EnumDeviceType.I32,
				startUmAddress = 9814,
				startBitPosition = 0,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 224,
				deviceName = Properties.Resources.TC0100_00_00790,
				datatype = LoggingDevice.EnumDeviceType.U16,
				startUmAddress = 9816,
				startBitPosition = 0,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA,
				itemNo = 225,
				deviceName = Properties.Resources.TC0100_00_00810,
				datatype = LoggingDevice.EnumDeviceType.I32,
				startUmAddress = 9820,
				startBitPosition = 0,
				axisBitOffset = (ushort)(Common.CommonConst.TBITSIZE.WORD * 32),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			#endregion ----- RC 

			#region ----- RD W021:共通 IOミラー(03C9h)

			// IO mirror entries are axis-independent: stride 0, isNotByAxis true, each one fixed
			// bit of word 1152 or 1160. Start and end words are equal, so the range lookup only
			// hits that word, and the exact bit then selects the entry.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 301,
				deviceName = Properties.Resources.TC0100_00_00830,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1152,
				endUmAddress = 1152,
				startBitPosition = 0,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 302,
				deviceName = Properties.Resources.TC0100_00_00840,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1152,
				endUmAddress = 1152,
				startBitPosition = 1,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 303,
				deviceName = Properties.Resources.TC0100_00_00850,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1152,
				endUmAddress = 1152,
				startBitPosition = 2,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 304,
				deviceName = Properties.Resources.TC0100_00_00860,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1152,
				endUmAddress = 1152,
				startBitPosition = 3,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 305,
				deviceName = Properties.Resources.TC0100_00_00870,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1152,
				endUmAddress = 1152,
				startBitPosition = 4,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 306,
				deviceName = Properties.Resources.TC0100_00_00880,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1152,
				endUmAddress = 1152,
				startBitPosition = 5,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 307,
				deviceName = Properties.Resources.TC0100_00_00890,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1152,
				endUmAddress = 1152,
				startBitPosition = 7,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 308,
				deviceName = Properties.Resources.TC0100_00_00900,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1152,
				endUmAddress = 1152,
				startBitPosition = 8,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 309,
				deviceName = Properties.Resources.TC0100_00_00910,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1152,
				endUmAddress = 1152,
				startBitPosition = 9,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 310,
				deviceName = Properties.Resources.TC0100_00_00920,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1152,
				endUmAddress = 1152,
				startBitPosition = 10,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 311,
				deviceName = Properties.Resources.TC0100_00_00930,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1152,
				endUmAddress = 1152,
				startBitPosition = 11,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 312,
				deviceName = Properties.Resources.TC0100_00_00940,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1152,
				endUmAddress = 1152,
				startBitPosition = 12,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 313,
				deviceName = Properties.Resources.TC0100_00_00950,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1152,
				endUmAddress = 1152,
				startBitPosition = 14,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 314,
				deviceName = Properties.Resources.TC0100_00_00960,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1152,
				endUmAddress = 1152,
				startBitPosition = 15,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			// Second IO mirror word, 1160; the area table range 1152–1167 covers both mirror
			// words.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 315,
				deviceName = Properties.Resources.TC0100_00_00970,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1160,
				endUmAddress = 1160,
				startBitPosition = 0,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 316,
				deviceName = Properties.Resources.TC0100_00_00980,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1160,
				endUmAddress = 1160,
				startBitPosition = 1,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 317,
				deviceName = Properties.Resources.TC0100_00_00990,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1160,
				endUmAddress = 1160,
				startBitPosition = 3,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 318,
				deviceName = Properties.Resources.TC0100_00_01000,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1160,
				endUmAddress = 1160,
				startBitPosition = 5,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 319,
				deviceName = Properties.Resources.TC0100_00_01010,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1160,
				endUmAddress = 1160,
				startBitPosition = 7,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 320,
				deviceName = Properties.Resources.TC0100_00_01020,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1160,
				endUmAddress = 1160,
				startBitPosition = 8,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 321,
				deviceName = Properties.Resources.TC0100_00_01030,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1160,
				endUmAddress = 1160,
				startBitPosition = 9,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 322,
				deviceName = Properties.Resources.TC0100_00_01040,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1160,
				endUmAddress = 1160,
				startBitPosition = 10,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 323,
				deviceName = Properties.Resources.TC0100_00_01050,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1160,
				endUmAddress = 1160,
				startBitPosition = 11,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.IO_MIRROR_AREA,
				itemNo = 324,
				deviceName = Properties.Resources.TC0100_00_01060,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1160,
				endUmAddress = 1160,
				startBitPosition = 12,
				axisBitOffset = 0,
				isEnableVirtualAxis = false,
				isNotByAxis = true,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			#endregion

			#region ----- RE SW05:クラスA 運転指令速度係数(038Fh)
			// One word per axis starting at 896. The area range 896–991 holds 96 words, one for
			// each real and virtual axis.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.OPERATING_SPEED_MAGNIFICATION_AREA,
				itemNo = 401,
				deviceName = Properties.Resources.TC0100_00_01070,
				datatype = LoggingDevice.EnumDeviceType.U16,
				startUmAddress = 896,
				startBitPosition = 0,
				axisBitOffset = (ushort)Common.CommonConst.TBITSIZE.WORD,
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			#endregion

			#region ----- RF W042:クラスA トルク制限(07E7h)
			// Item 501 is the torque area's bit entry, one bit per axis over four words, for real
			// axes only. Bit requests resolve it through this range, so the area table's start of
			// 1828 does not apply to it.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.TORQUE_LIMIT_AREA,
				itemNo = 501,
				deviceName = Properties.Resources.TC0100_00_01080,
				datatype = LoggingDevice.EnumDeviceType.BIT,
				startUmAddress = 1824,
				endUmAddress = 1827,
				startBitPosition = 0,
				axisBitOffset = 1,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			// Item 502 begins at 1828, the start the area table gives for torque limit, with one
			// word per axis, so word address 1828 + n − 1 resolves to axis n.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.TORQUE_LIMIT_AREA,
				itemNo = 502,
				deviceName = Properties.Resources.TC0100_00_01090,
				datatype = LoggingDevice.EnumDeviceType.U16,
				startUmAddress = 1828,
				startBitPosition = 0,
				axisBitOffset = Common.CommonConst.TBITSIZE.WORD,
				isEnableVirtualAxis = false,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			#endregion

			#region ----- RG W036:クラスA エラー通知(0A9Ch)

			// Error notification entries sit two words apart inside each 32-word axis block
			// counted from 2752, so item 601 at 2754 is offset 2 of axis 1. Ninety-six blocks from
			// 2752 end at 5823, within the 2704–5903 range.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.ERROR_NOTIFICATION_AREA,
				itemNo = 601,
				deviceName = Properties.Resources.TC0100_00_01100,
				datatype = LoggingDevice.EnumDeviceType.U32,
				startUmAddress = 2754,
				startBitPosition = 0,
				axisBitOffset = (ushort)(32 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.ERROR_NOTIFICATION_AREA,
				itemNo = 602,
				deviceName = Properties.Resources.TC0100_00_02630,
				datatype = LoggingDevice.EnumDeviceType.U32,
				startUmAddress = 2756,
				startBitPosition = 0,
				axisBitOffset = (ushort)(32 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.ERROR_NOTIFICATION_AREA,
				itemNo = 603,
				deviceName = Properties.Resources.TC0100_00_02640,
				datatype = LoggingDevice.EnumDeviceType.U32,
				startUmAddress = 2758,
				startBitPosition = 0,
				axisBitOffset = (ushort)(32 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.ERROR_NOTIFICATION_AREA,
				itemNo = 604,
				deviceName = Properties.Resources.TC0100_00_02650,
				datatype = LoggingDevice.EnumDeviceType.U32,
				startUmAddress = 2760,
				startBitPosition = 0,
				axisBitOffset = (ushort)(32 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.ERROR_NOTIFICATION_AREA,
				itemNo = 605,
				deviceName = Properties.Resources.TC0100_00_02660,
				datatype = LoggingDevice.EnumDeviceType.U32,
				startUmAddress = 2762,
				startBitPosition = 0,
				axisBitOffset = (ushort)(32 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.ERROR_NOTIFICATION_AREA,
				itemNo = 606,
				deviceName = Properties.Resources.TC0100_00_02670,
				datatype = LoggingDevice.EnumDeviceType.U32,
				startUmAddress = 2764,
				startBitPosition = 0,
				axisBitOffset = (ushort)(32 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.ERROR_NOTIFICATION_AREA,
				itemNo = 607,
				deviceName = Properties.Resources.TC0100_00_02680,
				datatype = LoggingDevice.EnumDeviceType.U32,
				startUmAddress = 2766,
				startBitPosition = 0,
				axisBitOffset = (ushort)(32 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.ERROR_NOTIFICATION_AREA,
				itemNo = 608,
				deviceName = Properties.Resources.TC0100_00_02690,
				datatype = LoggingDevice.EnumDeviceType.U32,
				startUmAddress = 2768,
				startBitPosition = 0,
				axisBitOffset = (ushort)(32 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			#endregion

			#region ----- RH W037:クラスA ワーニング通知(171Ch)

			// Warning entries use the same layout as the error entries: 32-word blocks counted
			// from 5952, with item 701 at offset 2. Ninety-six blocks end at 9023, inside
			// 5904–9103.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.WARNING_NOTIFICATION_AREA,
				itemNo = 701,
				deviceName = Properties.Resources.TC0100_00_01110,
				datatype = LoggingDevice.EnumDeviceType.U32,
				startUmAddress = 5954,
				startBitPosition = 0,
				axisBitOffset = (ushort)(32 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.WARNING_NOTIFICATION_AREA,
				itemNo = 702,
				deviceName = Properties.Resources.TC0100_00_02700,
				datatype = LoggingDevice.EnumDeviceType.U32,
				startUmAddress = 5956,
				startBitPosition = 0,
				axisBitOffset = (ushort)(32 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.WARNING_NOTIFICATION_AREA,
				itemNo = 703,
				deviceName = Properties.Resources.TC0100_00_02710,
				datatype = LoggingDevice.EnumDeviceType.U32,
				startUmAddress = 5958,
				startBitPosition = 0,
				axisBitOffset = (ushort)(32 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.WARNING_NOTIFICATION_AREA,
				itemNo = 704,
				deviceName = Properties.Resources.TC0100_00_02720,
				datatype = LoggingDevice.EnumDeviceType.U32,
				startUmAddress = 5960,
				startBitPosition = 0,
				axisBitOffset = (ushort)(32 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.WARNING_NOTIFICATION_AREA,
				itemNo = 705,
				deviceName = Properties.Resources.TC0100_00_02730,
				datatype = LoggingDevice.EnumDeviceType.U32,
				startUmAddress = 5962,
				startBitPosition = 0,
				axisBitOffset = (ushort)(32 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.WARNING_NOTIFICATION_AREA,
				itemNo = 706,
				deviceName = Properties.Resources.TC0100_00_02740,
				datatype = LoggingDevice.EnumDeviceType.U32,
				startUmAddress = 5964,
				startBitPosition = 0,
				axisBitOffset = (ushort)(32 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.WARNING_NOTIFICATION_AREA,
				itemNo = 707,
				deviceName = Properties.Resources.TC0100_00_02750,
				datatype = LoggingDevice.EnumDeviceType.U32,
				startUmAddress = 5966,
				startBitPosition = 0,
				axisBitOffset = (ushort)(32 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.WARNING_NOTIFICATION_AREA,
				itemNo = 708,
				deviceName = Properties.Resources.TC0100_00_02760,
				datatype = LoggingDevice.EnumDeviceType.U32,
				startUmAddress = 5968,
				startBitPosition = 0,
				axisBitOffset = (ushort)(32 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			#endregion

			#region ----- RI W041:クラスA 同期制御モニタ(23E8h)

			// Six words per axis starting at 9104; 96 blocks end at 9679, within 9104–9743. Item
			// 802 for axis 2 sits at 9105 + 6 = 9111.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.SYNCHRONOUS_CONTROL_MONITOR_AREA,
				itemNo = 801,
				deviceName = Properties.Resources.TC0100_00_01120,
				datatype = LoggingDevice.EnumDeviceType.U16,
				startUmAddress = 9104,
				startBitPosition = 0,
				axisBitOffset = (ushort)(6 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.SYNCHRONOUS_CONTROL_MONITOR_AREA,
				itemNo = 802,
				deviceName = Properties.Resources.TC0100_00_01130,
				datatype = LoggingDevice.EnumDeviceType.U16,
				startUmAddress = 9105,
				startBitPosition = 0,
				axisBitOffset = (ushort)(6 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			#endregion

			#region ----- RJ W081:クラスA 軸パラメータ(326Eh)

			// 128 words per axis counted from 12864, with item 901 at offset 42 of each block.
			// Ninety-six blocks end at 25151, exactly the top of the area range.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_PARAMETER_AREA,
				itemNo = 901,
				deviceName = Properties.Resources.TC0100_00_01140,
				datatype = LoggingDevice.EnumDeviceType.U16,
				startUmAddress = 12906,
				startBitPosition = 0,
				axisBitOffset = (ushort)(128 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_PARAMETER_AREA,
				itemNo = 902,
				deviceName = Properties.Resources.TC0100_00_01150,
				datatype = LoggingDevice.EnumDeviceType.U16,
				startUmAddress = 12907,
				startBitPosition = 0,
				axisBitOffset = (ushort)(128 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			// Item 903 is a 32-bit value at offset 44. Virtual key 101 (internal axis 65) places
			// it at 12908 + 128 × 64 = 21100.
			newItem_ = new TDEVICE_REFERENCE()
			{
				classification = EnumDevicesReFerenceClassfication.AXIS_PARAMETER_AREA,
				itemNo = 903,
				deviceName = Properties.Resources.TC0100_00_01160,
				datatype = LoggingDevice.EnumDeviceType.U32,
				startUmAddress = 12908,
				startBitPosition = 0,
				axisBitOffset = (ushort)(128 * (Common.CommonConst.TBITSIZE.WORD)),
				isEnableVirtualAxis = true,
				isNotByAxis = false,
			};
			this.m_DevicesReferenceList.Add(newItem_);
			#endregion
		}
    }
}
