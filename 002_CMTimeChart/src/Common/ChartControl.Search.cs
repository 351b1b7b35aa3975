/*
 * Finds a sample in one logged device's data that meets a chosen condition, searching forward or
 * backward from a start sample, and moves the chart cursor to that sample's time. Find looks up
 * the device and its trigger condition data in App.Doc and turns the device's raw samples into a
 * List<long>: bit samples become 0 or 1, and word samples are read by their declared width and
 * sign. It passes that list to the getFindIndex_ helper picked by the search type. Each helper
 * skips the start sample, scans in the given direction and returns the first matching index
 * through an out parameter. Find multiplies that index by the time per sample and calls JumpCursor
 * in milliseconds; each failure on the way returns false before JumpCursor is reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CMTimeChart.Models;


namespace CMTimeChart.Common
{
	/// <summary>
	/// チャート操作クラス
	/// </summary>
	public partial class ChartControl
	{

		#region 検索処理

		/// <summary>
		/// 検索
		/// </summary>
		/// <param name="p_SearchType">検索タイプ</param>
		/// <param name="p_tgtDevicePrimaryKey">検索対象デバイスのID</param>
		/// <param name="p_Value1">任意の値1</param>
		/// <param name="p_Value2">任意の値2</param>
		/// <param name="p_StartPosition">探索開始位置</param>
		/// <param name="p_searchDirection">探索方向</param>
		/// <returns></returns>
		public static bool Find(CommonConst.EnumSearchType p_SearchType, ushort p_tgtDevicePrimaryKey,  long p_Value1, long p_Value2, ushort p_StartPosition, CommonConst.EnumSearchDirection p_searchDirection)
		{
			// Time covered by one sample in the converted list; it is set once the trigger
			// condition data is known and is later multiplied by the found index.
			double addWidth = 0;
			//データ取込管理表から表示対象トリガ監視条件データを取得
			var dev = App.Doc.TriggerConditionDataList.GetDevice(p_tgtDevicePrimaryKey);
			// A key with no registered device ends the search before any sample data is read.
			if (dev == null)
			{
				return false;
			}

			//対象となる監視条件データが取込できているかチェック（取込エラー有無と対象データ有無をチェック）
			if (App.Doc.TriggerConditionDataList.Count < dev.TriggerNo)
			{
				return false;
			}
			// TriggerNo is used directly as a zero-based index into TriggerConditionDataList,
			// after the count check above.
			var triggerConditionData = App.Doc.TriggerConditionDataList[(int)dev.TriggerNo];

			//検索条件に該当するデバイスのデータ取得
			if (triggerConditionData.LoggingData == null)
			{
				return false;
			}
			// Step between samples is the communication cycle value divided by 1000.0, times the
			// sampling multiple. With (int)App.CommunicationCycle = 500 and SamplingCycleMultiple
			// = 4, this gives 0.5 * 4 = 2.0, so each sample index moves the cursor 2 ms.
			addWidth = ((int)App.CommunicationCycle / 1000.0) * triggerConditionData.SamplingCycleMultiple;

			//検索条件に該当するデバイスのデータ取得
			List<long> findSourceDataList = new List<long>();
			// Bit devices and word-type devices keep their samples in separate lists, so the
			// device type picks both the list and the converter. The list entry is matched by
			// devicePrimaryKey.
			if (dev.DeviceType != LoggingDevice.EnumDeviceType.BIT)
			{
				//データ型：DWORDのサンプリングデータリスト
				LoggingData.TLoggingDataListForDWord srcDWList = triggerConditionData.LoggingData.LoggingDataListForWordOrDwordList
					.FirstOrDefault(x => x.devicePrimaryKey == p_tgtDevicePrimaryKey );
				// An empty sample list for the device means there is nothing to search.
				if (srcDWList.loggingDataList.Count == 0)
				{
					return false;
				}
				// Word values are read according to the device's own type, so the search values
				// compared against them later must use the same signed or unsigned reading.
				findSourceDataList = convFindSouceDataListFromWordDevice(dev.DeviceType, srcDWList);
			}
			else
			{
				//データ型：BITのサンプリングデータリスト
				LoggingData.TLoggingDataListForBit srcBitList = triggerConditionData.LoggingData.LoggingDataListForBitList
					.FirstOrDefault(x => x.devicePrimaryKey == p_tgtDevicePrimaryKey);
				if (srcBitList.loggingDataList.Count == 0)
				{
					return false;
				}
				// Bit samples become strictly 0 or 1, which are the values the edge and ON/OFF
				// searches compare against.
				findSourceDataList = convFindSouceDataListFromBitDevice(dev.DeviceType, srcBitList);
			}
			// The converters return an empty list for types they reject, such as a FixedValue
			// device, so those searches end here too. This check also means the Max and Min
			// searches never run on an empty list.
			if (findSourceDataList.Count == 0)
			{
				return false;
			}

			//サンプリングデータリストよりより見つかったindexを求める。
			ushort findIndex = 0;
			// Each case passes its helper the same list, start and direction. Only the value
			// searches also use p_Value1, and only the two range searches use p_Value2. A search
			// type not listed here leaves findIndex at 0, so the cursor goes to 0 ms and true is
			// returned.
			switch (p_SearchType)
			{
				// The bit searches also run on word devices, where they compare the converted
				// values with 0 and 1.
				case CommonConst.EnumSearchType.FindBitUp:
					if (!getFindIndex_FindBitUp(findSourceDataList, p_StartPosition, p_searchDirection, out findIndex))
					{
						return false;
					}
					break;
				case CommonConst.EnumSearchType.FindBitDown:
					if (!getFindIndex_FindBitDown(findSourceDataList, p_StartPosition, p_searchDirection, out findIndex))
					{
						return false;
					}
					break;
				case CommonConst.EnumSearchType.FindBitOn:
					if (!getFindIndex_FindBitOn(findSourceDataList, p_StartPosition, p_searchDirection, out findIndex))
					{
						return false;
					}
					break;
				case CommonConst.EnumSearchType.FindBitOff:
					if (!getFindIndex_FindBitOff(findSourceDataList, p_StartPosition, p_searchDirection, out findIndex))
					{
						return false;
					}
					break;
				// The max and min searches look for the extreme of the whole list, not just the
				// part after or before the start.
				case CommonConst.EnumSearchType.FindMaxValue:
					if (!getFindIndex_FindMaxValue(findSourceDataList, p_StartPosition, p_searchDirection, out findIndex))
					{
						return false;
					}
					break;
				case CommonConst.EnumSearchType.FindMinValue:
					if (!getFindIndex_FindMinValue(findSourceDataList, p_StartPosition, p_searchDirection, out findIndex))
					{
						return false;
					}
					break;
				// p_Value1 is compared unchanged with the converted long values, so it must be
				// given in the device's signed or unsigned reading.
				case CommonConst.EnumSearchType.FindEq:
					if (!getFindIndex_FindEq(findSourceDataList, p_StartPosition, p_searchDirection, p_Value1, out findIndex))
					{
						return false;
					}
					break;
				case CommonConst.EnumSearchType.FindNe:
					if (!getFindIndex_FindNe(findSourceDataList, p_StartPosition, p_searchDirection, p_Value1, out findIndex))
					{
						return false;
					}
					break;
				case CommonConst.EnumSearchType.FindLe:
					if (!getFindIndex_FindLe(findSourceDataList, p_StartPosition, p_searchDirection, p_Value1, out findIndex))
					{
						return false;
					}
					break;
				case CommonConst.EnumSearchType.FindGe:
					if (!getFindIndex_FindGe(findSourceDataList, p_StartPosition, p_searchDirection, p_Value1, out findIndex))
					{
						return false;
					}
					break;
				case CommonConst.EnumSearchType.FindLt:
					if (!getFindIndex_FindLt(findSourceDataList, p_StartPosition, p_searchDirection, p_Value1, out findIndex))
					{
						return false;
					}
					break;
				case CommonConst.EnumSearchType.FindGt:
					if (!getFindIndex_FindGt(findSourceDataList, p_StartPosition, p_searchDirection, p_Value1, out findIndex))
					{
						return false;
					}
					break;
				// The range searches accept the two bounds in either order, because the helper
				// swaps them.
				case CommonConst.EnumSearchType.FindInRange:
					if (!getFindIndex_FindInRange(findSourceDataList, p_StartPosition, p_searchDirection, p_Value1, p_Value2, out findIndex))
					{
						return false;
					}
					break;
				case CommonConst.EnumSearchType.FindOutRange:
					if (!getFindIndex_FindOutRange(findSourceDataList, p_StartPosition, p_searchDirection, p_Value1, p_Value2, out findIndex))
					{
						return false;
					}
					break;
			}
			
			//カーソルをジャンプさせる
			int moveMsec = (int)(findIndex * addWidth);
			ChartControl.JumpCursor(CommonConst.EnumTimeScaleUnitType.Millisecond, moveMsec);
			return true;
		}


		/// <summary>
		/// データ型:WORD以上のデバイスのサンプリングデータリストから探索対象データリストを生成する
		/// </summary>
		/// <param name="p_tgtDeviceType">探索対象のデバイス型</param>
		/// <param name="p_srcDataList">元データ</param>
		/// <returns>探索対象データリスト</returns>
		private static List<long> convFindSouceDataListFromWordDevice(LoggingDevice.EnumDeviceType p_tgtDeviceType, LoggingData.TLoggingDataListForDWord p_srcDataList)
		{
			// Converts word-type samples to long according to the device type. BIT and FixedValue
			// types get an empty list back, which Find treats as nothing to search.
			List<long> result = new List<long>();

			//元データがbitデバイスなら戻り値なし
			if (p_tgtDeviceType == LoggingDevice.EnumDeviceType.BIT || p_tgtDeviceType == LoggingDevice.EnumDeviceType.FixedValue)
			{
				return result;
			}

			var srcDataList = p_srcDataList.loggingDataList;
			for (int i = 0; i < p_srcDataList.loggingDataList.Count; i++)
			{
				long findSourceData = 0;
				// Each cast keeps only the bits of that width and reads them as signed or
				// unsigned. For a raw 0xFFFF, U16 gives 65535 and I16 gives -1; for a raw
				// 0xFFFFFFFF, I32 gives -1. A type not handled below adds 0 for every sample, so
				// the list still has one entry per sample.
				switch (p_tgtDeviceType)
				{
					case LoggingDevice.EnumDeviceType.U16:
						findSourceData = (ushort)srcDataList[i];
						break;
					case LoggingDevice.EnumDeviceType.I16:
						findSourceData = (short)srcDataList[i];
						break;
					case LoggingDevice.EnumDeviceType.U32:
						findSourceData = srcDataList[i];
						break;
					case LoggingDevice.EnumDeviceType.I32:
						findSourceData = (int)srcDataList[i];
						break;
				}
				// One entry is added per sample, so list indices match sample indices, and Find
				// later turns those indices into time.
				result.Add(findSourceData);
			}

			return result;
		}

		/// <summary>
		/// データ型:BITのサンプリングデータリストから探索対象データリストを生成する
		/// </summary>
		/// <param name="p_tgtDeviceType">探索対象のデバイス型</param>
		/// <param name="p_srcDataList">元データ</param>
		/// <returns>探索対象データリスト</returns>
		private static List<long> convFindSouceDataListFromBitDevice(LoggingDevice.EnumDeviceType p_tgtDeviceType, LoggingData.TLoggingDataListForBit p_srcDataList)
		{
			// Converts bit samples to 0 and 1; any type other than BIT gets an empty list.
			List<long> result = new List<long>();

			//探索対象デバイスがbitリスト以外なら戻り値なし
			if (p_tgtDeviceType != LoggingDevice.EnumDeviceType.BIT)
			{
				return result;
			}

			var srcDataList = p_srcDataList.loggingDataList;
			for (int i = 0; i < p_srcDataList.loggingDataList.Count; i++)
			{
				long findSourceData = 0;
				// Any positive raw value counts as ON (1); zero and negative values count as OFF
				// (0).
				findSourceData = srcDataList[i] > 0 ? 1 : 0;
				result.Add(findSourceData);
			}

			return result;
		}


		// 具体的な検索方法の実装


		/// <summary>
		/// 検索：bitパルス立ち上がり
		/// </summary>
		/// <param name="p_srcDataList">探索対象のデバイス型で作成した探索対象リスト</param>
		/// <param name="p_startPosition">探索開始位置</param>
		/// <param name="p_searchDirection">探索方向</param>
		/// <param name="p_findIndex">探索結果</param>
		/// <returns>検索成功か否か</returns>
		private static bool	getFindIndex_FindBitUp(List<long> p_srcDataList, ushort p_startPosition, CommonConst.EnumSearchDirection p_searchDirection, out ushort p_findIndex)
		{
			// Finds a rising edge, a 0 followed by a 1, and reports the index of the 1. The out
			// value is set to 0 first so that every return path has assigned it; it only has
			// meaning when true is returned.
			p_findIndex = 0;
			bool getFindData = false;
			switch (p_searchDirection)
			{
				case CommonConst.EnumSearchDirection.FindNext:
					// A forward search needs at least two samples after the start. The sum is
					// computed in int, so it cannot wrap at the ushort limit.
					if (p_startPosition +2 >= p_srcDataList.Count)
					{
						return false;
					}
					//探索開始位置+1から探索する
					for (int i = p_startPosition+1; i < p_srcDataList.Count-1; i++)
					{
						//一つ前が0で今が1ならOK
						if (p_srcDataList[i] == 0 && p_srcDataList[i + 1] == 1)
						{
							// Each pair checked is (i, i+1), with i starting at start+1, so the
							// nearest edge reported is at start+2. With list [0,0,1,1] and start
							// 0, i = 1 matches and 2 is returned. With start 1, the only pair
							// checked is (2,3), and the search fails.
							p_findIndex = (ushort)(i + 1);
							getFindData = true;
							break;
						}
					}
					break;
				case CommonConst.EnumSearchDirection.FindPrevious:
					// A backward search from the first sample has nothing before it.
					// p_startPosition is unsigned, so this test only catches 0.
					if (p_startPosition <= 0)
					{
						return false;
					}
					//探索開始位置から探索する
					for (int i = p_startPosition - 2; i >= 0; i--)
					{
						//一つ前が0で今が1ならOK
						if (p_srcDataList[i] == 0 && p_srcDataList[i + 1] == 1)
						{
							// Backward pairs start at (start-2, start-1), so the latest edge
							// reported is at start-1. With list [0,1,1,1] and start 3, i = 1
							// fails, then i = 0 matches and 1 is returned. With start 1, the loop
							// starts at -1 and finds nothing.
							p_findIndex = (ushort)(i + 1);
							getFindData = true;
							break;
						}
					}
					break;
				default:
					return false;
			}
			// False here means the scan reached the end of the list in that direction without a
			// match.
			return getFindData;
		}



		/// <summary>
		/// 検索：bitパルス立下り
		/// </summary>
		/// <param name="p_srcDataList">探索対象のデバイス型で作成した探索対象リスト</param>
		/// <param name="p_startPosition">探索開始位置</param>
		/// <param name="p_searchDirection">探索方向</param>
		/// <param name="p_findIndex">探索結果</param>
		/// <returns>検索成功か否か</returns>
		private static bool getFindIndex_FindBitDown(List<long> p_srcDataList, ushort p_startPosition, CommonConst.EnumSearchDirection p_searchDirection, out ushort p_findIndex)
		{
			// Finds a falling edge, a 1 followed by a 0, and reports the index of the 0. It uses
			// the same bounds as the rising-edge search.
			p_findIndex = 0;
			bool getFindData = false;
			switch (p_searchDirection)
			{
				case CommonConst.EnumSearchDirection.FindNext:
					if (p_startPosition + 2 >= p_srcDataList.Count)
					{
						return false;
					}
					//探索開始位置+1から探索する
					for (int i = p_startPosition+1; i < p_srcDataList.Count - 1; i++)
					{
						//一つ前が1で今が0ならOK
						if (p_srcDataList[i] == 1 && p_srcDataList[i + 1] == 0)
						{
							// With list [1,1,0] and start 0, the only pair checked is (1,2), which
							// matches, so 2 is returned.
							p_findIndex = (ushort)(i+1);
							getFindData = true;
							break;
						}
					}
					break;
				case CommonConst.EnumSearchDirection.FindPrevious:
					if (p_startPosition <= 0)
					{
						return false;
					}
					//探索開始位置から探索する
					for (int i = p_startPosition-2; i >= 0; i--)
					{
						//一つ前が1で今が0ならOK
						if (p_srcDataList[i] == 1 && p_srcDataList[i + 1] == 0)
						{
							// The backward scan stops at pair (0,1), so index 0 is never reported
							// as an edge by either edge search.
							p_findIndex = (ushort)(i + 1);
							getFindData = true;
							break;
						}
					}
					break;
				default:
					return false;
			}
			return getFindData;
		}

		/// <summary>
		/// 検索：bitパルスON
		/// </summary>
		/// <param name="p_srcDataList">探索対象のデバイス型で作成した探索対象リスト</param>
		/// <param name="p_startPosition">探索開始位置</param>
		/// <param name="p_searchDirection">探索方向</param>
		/// <param name="p_findIndex">探索結果</param>
		/// <returns>検索成功か否か</returns>
		private static bool getFindIndex_FindBitOn(List<long> p_srcDataList, ushort p_startPosition, CommonConst.EnumSearchDirection p_searchDirection, out ushort p_findIndex)
		{
			// Finds the nearest sample equal to 1, not counting the start sample. Unlike the edge
			// searches, a forward search needs only one sample beyond the start.
			p_findIndex = 0;
			bool getFindData = false;
			switch (p_searchDirection)
			{
				case CommonConst.EnumSearchDirection.FindNext:
					// With Count = 5, a forward search works for starts 0 to 3; start 4 is the
					// last sample and returns false.
					if (p_startPosition + 1 >= p_srcDataList.Count)
					{
						return false;
					}
					//探索開始位置+1から探索する
					for (int i = p_startPosition+1; i < p_srcDataList.Count; i++)
					{
						if (p_srcDataList[i] == 1)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				case CommonConst.EnumSearchDirection.FindPrevious:
					if (p_startPosition <= 0)
					{
						return false;
					}
					//探索開始位置から探索する
					for (int i = p_startPosition-1; i >= 0; i--)
					{
						// The backward scan begins at start-1, so with start 1 only index 0 is
						// checked.
						if (p_srcDataList[i] == 1)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				default:
					return false;
			}
			return getFindData;
		}

		/// <summary>
		/// 検索：bitパルスOFF
		/// </summary>
		/// <param name="p_srcDataList">探索対象のデバイス型で作成した探索対象リスト</param>
		/// <param name="p_startPosition">探索開始位置</param>
		/// <param name="p_searchDirection">探索方向</param>
		/// <param name="p_findIndex">探索結果</param>
		/// <returns>検索成功か否か</returns>
		private static bool getFindIndex_FindBitOff(List<long> p_srcDataList, ushort p_startPosition, CommonConst.EnumSearchDirection p_searchDirection, out ushort p_findIndex)
		{
			// Works like the ON search but matches samples equal to 0; on a bit list, that is any
			// sample whose raw value was not positive.
			p_findIndex = 0;
			bool getFindData = false;
			switch (p_searchDirection)
			{
				case CommonConst.EnumSearchDirection.FindNext:
					if (p_startPosition + 1 >= p_srcDataList.Count)
					{
						return false;
					}
					//探索開始位置+1から探索する
					for (int i = p_startPosition+1; i < p_srcDataList.Count; i++)
					{
						if (p_srcDataList[i] == 0)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				case CommonConst.EnumSearchDirection.FindPrevious:
					if (p_startPosition <= 0)
					{
						return false;
					}
					//探索開始位置から探索する
					for (int i = p_startPosition-1; i >= 0; i--)
					{
						if (p_srcDataList[i] == 0)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				default:
					return false;
			}
			return getFindData;
		}

		/// <summary>
		/// 検索：デバイス値 最大
		/// </summary>
		/// <param name="p_srcDataList">探索対象のデバイス型で作成した探索対象リスト</param>
		/// <param name="p_startPosition">探索開始位置</param>
		/// <param name="p_searchDirection">探索方向</param>
		/// <param name="p_findIndex">探索結果</param>
		/// <returns>検索成功か否か</returns>
		private static bool getFindIndex_FindMaxValue(List<long> p_srcDataList, ushort p_startPosition, CommonConst.EnumSearchDirection p_searchDirection, out ushort p_findIndex)
		{
			// Finds the nearest sample, excluding the start, that equals the largest value in the
			// whole list. Max would throw on an empty list, but Find rules that out before
			// calling.
			p_findIndex = 0;
			bool getFindData = false;
			// The maximum is taken over all samples, so a forward search fails when every copy of
			// it lies at or before the start. With [5,9,3,9] and start 1, a forward search returns
			// 3. With start 3, a forward search returns false, while a backward search from 3
			// returns 1.
			long maxValue = p_srcDataList.Max();
			switch (p_searchDirection)
			{
				case CommonConst.EnumSearchDirection.FindNext:
					if (p_startPosition + 1 >= p_srcDataList.Count)
					{
						return false;
					}
					//探索開始位置+1から探索する
					for (int i = p_startPosition+1; i < p_srcDataList.Count; i++)
					{
						if (p_srcDataList[i] == maxValue)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				case CommonConst.EnumSearchDirection.FindPrevious:
					if (p_startPosition <= 0)
					{
						return false;
					}
					//探索開始位置から探索する
					for (int i = p_startPosition-1; i >= 0; i--)
					{
						if (p_srcDataList[i] == maxValue)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				default:
					return false;
			}
			return getFindData;
		}


		/// <summary>
		/// 検索：デバイス値 最小
		/// </summary>
		/// <param name="p_srcDataList">探索対象のデバイス型で作成した探索対象リスト</param>
		/// <param name="p_startPosition">探索開始位置</param>
		/// <param name="p_searchDirection">探索方向</param>
		/// <param name="p_findIndex">探索結果</param>
		/// <returns>検索成功か否か</returns>
		private static bool getFindIndex_FindMinValue(List<long> p_srcDataList, ushort p_startPosition, CommonConst.EnumSearchDirection p_searchDirection, out ushort p_findIndex)
		{
			// Mirrors the max search using the smallest value in the whole list. With [4,2,7,2]
			// and start 1, a forward search returns 3; a backward search checks only index 0,
			// which holds 4, and returns false.
			p_findIndex = 0;
			bool getFindData = false;
			long minValue = p_srcDataList.Min();
			switch (p_searchDirection)
			{
				case CommonConst.EnumSearchDirection.FindNext:
					if (p_startPosition + 1 >= p_srcDataList.Count)
					{
						return false;
					}
					//探索開始位置+1から探索する
					for (int i = p_startPosition+1; i < p_srcDataList.Count; i++)
					{
						if (p_srcDataList[i] == minValue)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				case CommonConst.EnumSearchDirection.FindPrevious:
					if (p_startPosition <= 0)
					{
						return false;
					}
					//探索開始位置から探索する
					for (int i = p_startPosition-1; i >= 0; i--)
					{
						if (p_srcDataList[i] == minValue)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				default:
					return false;
			}
			return getFindData;
		}


		/// <summary>
		/// 検索：一致
		/// </summary>
		/// <param name="p_srcDataList">探索対象のデバイス型で作成した探索対象リスト</param>
		/// <param name="p_startPosition">探索開始位置</param>
		/// <param name="p_searchDirection">探索方向</param>
		/// <param name="p_value">探索対象値</param>
		/// <param name="p_findIndex">探索結果</param>
		/// <returns>検索成功か否か</returns>
		private static bool getFindIndex_FindEq(List<long> p_srcDataList, ushort p_startPosition, CommonConst.EnumSearchDirection p_searchDirection, long p_value, out ushort p_findIndex)
		{
			// Finds the nearest sample, excluding the start, whose converted value equals p_value.
			// Because I16 and I32 devices are converted as signed, a raw 0xFFFF on an I16 device
			// matches a p_value of -1, not 65535.
			p_findIndex = 0;
			bool getFindData = false;
			switch (p_searchDirection)
			{
				case CommonConst.EnumSearchDirection.FindNext:
					if (p_startPosition + 1 >= p_srcDataList.Count)
					{
						return false;
					}
					//探索開始位置+1から探索する
					for (int i = p_startPosition+1; i < p_srcDataList.Count; i++)
					{
						if (p_srcDataList[i] == p_value)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				case CommonConst.EnumSearchDirection.FindPrevious:
					if (p_startPosition <= 0)
					{
						return false;
					}
					//探索開始位置から探索する
					for (int i = p_startPosition-1; i >= 0; i--)
					{
						if (p_srcDataList[i] == p_value)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				default:
					return false;
			}
			return getFindData;
		}

		/// <summary>
		/// 検索：不一致
		/// </summary>
		/// <param name="p_srcDataList">探索対象のデバイス型で作成した探索対象リスト</param>
		/// <param name="p_startPosition">探索開始位置</param>
		/// <param name="p_searchDirection">探索方向</param>
		/// <param name="p_value">探索対象値</param>
		/// <param name="p_findIndex">探索結果</param>
		/// <returns>検索成功か否か</returns>
		private static bool getFindIndex_FindNe(List<long> p_srcDataList, ushort p_startPosition, CommonConst.EnumSearchDirection p_searchDirection, long p_value, out ushort p_findIndex)
		{
			// Finds the nearest sample, excluding the start, that differs from p_value. On a list
			// where every value equals p_value, it returns false in both directions.
			p_findIndex = 0;
			bool getFindData = false;
			switch (p_searchDirection)
			{
				case CommonConst.EnumSearchDirection.FindNext:
					if (p_startPosition + 1 >= p_srcDataList.Count)
					{
						return false;
					}
					//探索開始位置+1から探索する
					for (int i = p_startPosition+1; i < p_srcDataList.Count; i++)
					{
						if (p_srcDataList[i] != p_value)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				case CommonConst.EnumSearchDirection.FindPrevious:
					if (p_startPosition <= 0)
					{
						return false;
					}
					//探索開始位置から探索する
					for (int i = p_startPosition-1; i >= 0; i--)
					{
						if (p_srcDataList[i] != p_value)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				default:
					return false;
			}
			return getFindData;
		}

		/// <summary>
		/// 検索：以下
		/// </summary>
		/// <param name="p_srcDataList">探索対象のデバイス型で作成した探索対象リスト</param>
		/// <param name="p_startPosition">探索開始位置</param>
		/// <param name="p_searchDirection">探索方向</param>
		/// <param name="p_value">探索対象値</param>
		/// <param name="p_findIndex">探索結果</param>
		/// <returns>検索成功か否か</returns>
		private static bool getFindIndex_FindLe(List<long> p_srcDataList, ushort p_startPosition, CommonConst.EnumSearchDirection p_searchDirection, long p_value, out ushort p_findIndex)
		{
			// Finds the nearest sample at or below p_value. The comparison is between signed
			// longs, so on an I16 device a raw 0x8000 reads as -32768 and matches any p_value of
			// -32768 or more.
			p_findIndex = 0;
			bool getFindData = false;
			switch (p_searchDirection)
			{
				case CommonConst.EnumSearchDirection.FindNext:
					if (p_startPosition + 1 >= p_srcDataList.Count)
					{
						return false;
					}
					//探索開始位置+1から探索する
					for (int i = p_startPosition+1; i < p_srcDataList.Count; i++)
					{
						if (p_srcDataList[i] <= p_value)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				case CommonConst.EnumSearchDirection.FindPrevious:
					if (p_startPosition <= 0)
					{
						return false;
					}
					//探索開始位置から探索する
					for (int i = p_startPosition-1; i >= 0; i--)
					{
						if (p_srcDataList[i] <= p_value)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				default:
					return false;
			}
			return getFindData;
		}

		/// <summary>
		/// 検索：以上
		/// </summary>
		/// <param name="p_srcDataList">探索対象のデバイス型で作成した探索対象リスト</param>
		/// <param name="p_startPosition">探索開始位置</param>
		/// <param name="p_searchDirection">探索方向</param>
		/// <param name="p_value">探索対象値</param>
		/// <param name="p_findIndex">探索結果</param>
		/// <returns>検索成功か否か</returns>
		private static bool getFindIndex_FindGe(List<long> p_srcDataList, ushort p_startPosition, CommonConst.EnumSearchDirection p_searchDirection, long p_value, out ushort p_findIndex)
		{
			// Finds the nearest sample at or above p_value. With [1,5,3], p_value 3 and a forward
			// search from 0, it stops at index 1, because 5 is the first qualifying sample after
			// the start.
			p_findIndex = 0;
			bool getFindData = false;
			switch (p_searchDirection)
			{
				case CommonConst.EnumSearchDirection.FindNext:
					if (p_startPosition + 1 >= p_srcDataList.Count)
					{
						return false;
					}
					//探索開始位置+1から探索する
					for (int i = p_startPosition+1; i < p_srcDataList.Count; i++)
					{
						if (p_srcDataList[i] >= p_value)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				case CommonConst.EnumSearchDirection.FindPrevious:
					if (p_startPosition <= 0)
					{
						return false;
					}
					//探索開始位置から探索する
					for (int i = p_startPosition-1; i >= 0; i--)
					{
						if (p_srcDataList[i] >= p_value)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				default:
					return false;
			}
			return getFindData;
		}

		/// <summary>
		/// 検索：未満
		/// </summary>
		/// <param name="p_srcDataList">探索対象のデバイス型で作成した探索対象リスト</param>
		/// <param name="p_startPosition">探索開始位置</param>
		/// <param name="p_searchDirection">探索方向</param>
		/// <param name="p_value">探索対象値</param>
		/// <param name="p_findIndex">探索結果</param>
		/// <returns>検索成功か否か</returns>
		private static bool getFindIndex_FindLt(List<long> p_srcDataList, ushort p_startPosition, CommonConst.EnumSearchDirection p_searchDirection, long p_value, out ushort p_findIndex)
		{
			// Strict form of the at-or-below search: a sample equal to p_value does not match.
			p_findIndex = 0;
			bool getFindData = false;
			switch (p_searchDirection)
			{
				case CommonConst.EnumSearchDirection.FindNext:
					if (p_startPosition + 1 >= p_srcDataList.Count)
					{
						return false;
					}
					//探索開始位置+1から探索する
					for (int i = p_startPosition+1; i < p_srcDataList.Count; i++)
					{
						if (p_srcDataList[i] < p_value)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				case CommonConst.EnumSearchDirection.FindPrevious:
					if (p_startPosition <= 0)
					{
						return false;
					}
					//探索開始位置から探索する
					for (int i = p_startPosition-1; i >= 0; i--)
					{
						if (p_srcDataList[i] < p_value)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				default:
					return false;
			}
			return getFindData;
		}


		/// <summary>
		/// 検索：超過
		/// </summary>
		/// <param name="p_srcDataList">探索対象のデバイス型で作成した探索対象リスト</param>
		/// <param name="p_startPosition">探索開始位置</param>
		/// <param name="p_searchDirection">探索方向</param>
		/// <param name="p_value">探索対象値</param>
		/// <param name="p_findIndex">探索結果</param>
		/// <returns>検索成功か否か</returns>
		private static bool getFindIndex_FindGt(List<long> p_srcDataList, ushort p_startPosition, CommonConst.EnumSearchDirection p_searchDirection, long p_value, out ushort p_findIndex)
		{
			// Strict form of the at-or-above search. With [1,3,4], p_value 3 and a forward search
			// from 0, index 1 is skipped and 2 is returned.
			p_findIndex = 0;
			bool getFindData = false;
			switch (p_searchDirection)
			{
				case CommonConst.EnumSearchDirection.FindNext:
					if (p_startPosition + 1 >= p_srcDataList.Count)
					{
						return false;
					}
					//探索開始位置+1から探索する
					for (int i = p_startPosition+1; i < p_srcDataList.Count; i++)
					{
						if (p_srcDataList[i] > p_value)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				case CommonConst.EnumSearchDirection.FindPrevious:
					if (p_startPosition <= 0)
					{
						return false;
					}
					//探索開始位置から探索する
					for (int i = p_startPosition-1; i >= 0; i--)
					{
						if (p_srcDataList[i] > p_value)
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				default:
					return false;
			}
			return getFindData;
		}

		/// <summary>
		/// 検索：範囲内
		/// </summary>
		/// <param name="p_srcDataList">探索対象のデバイス型で作成した探索対象リスト</param>
		/// <param name="p_startPosition">探索開始位置</param>
		/// <param name="p_searchDirection">探索方向</param>
		/// <param name="p_rangeStart">探索対象範囲1</param>
		/// <param name="p_rangeEnd">探索対象範囲2</param>
		/// <param name="p_findIndex">探索結果</param>
		/// <returns>検索成功か否か</returns>
		private static bool getFindIndex_FindInRange(List<long> p_srcDataList, ushort p_startPosition, CommonConst.EnumSearchDirection p_searchDirection, long p_rangeStart, long p_rangeEnd, out ushort p_findIndex)
		{
			// Finds the nearest sample, excluding the start, that lies within the two bounds, with
			// both ends included.
			p_findIndex = 0;
			bool getFindData = false;

			//渡された引数より値の大きいほうを終了の値、小さいほうを開始の値にする
			if(p_rangeStart > p_rangeEnd)
			{
				// The bounds may come in either order; after the swap, p_rangeStart is the smaller
				// one. Called with 10 and 3, the range becomes 3 to 10.
				long tmpV = p_rangeStart;
				p_rangeStart = p_rangeEnd;
				p_rangeEnd = tmpV;
			}
			switch (p_searchDirection)
			{
				case CommonConst.EnumSearchDirection.FindNext:
					if (p_startPosition + 1 >= p_srcDataList.Count)
					{
						return false;
					}
					//探索開始位置+1から探索する
					for (int i = p_startPosition+1; i < p_srcDataList.Count; i++)
					{
						// Both bounds count as inside: with range 3 to 10, samples 3 and 10 are
						// found, while 2 and 11 are not.
						if ((p_srcDataList[i] >= p_rangeStart) && (p_srcDataList[i] <= p_rangeEnd))
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				case CommonConst.EnumSearchDirection.FindPrevious:
					if (p_startPosition <= 0)
					{
						return false;
					}
					//探索開始位置から探索する
					for (int i = p_startPosition-1; i >= 0; i--)
					{
						if ((p_srcDataList[i] >= p_rangeStart) && (p_srcDataList[i] <= p_rangeEnd))
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				default:
					return false;
			}
			return getFindData;
		}

		/// <summary>
		/// 検索：範囲外
		/// </summary>
		/// <param name="p_srcDataList">探索対象のデバイス型で作成した探索対象リスト</param>
		/// <param name="p_startPosition">探索開始位置</param>
		/// <param name="p_searchDirection">探索方向</param>
		/// <param name="p_rangeStart">探索対象範囲1</param>
		/// <param name="p_rangeEnd">探索対象範囲2</param>
		/// <param name="p_findIndex">探索結果</param>
		/// <returns>検索成功か否か</returns>
		private static bool getFindIndex_FindOutRange(List<long> p_srcDataList, ushort p_startPosition, CommonConst.EnumSearchDirection p_searchDirection, long p_rangeStart, long p_rangeEnd, out ushort p_findIndex)
		{
			// Finds the nearest sample, excluding the start, that lies strictly outside the two
			// bounds. This is the exact complement of the in-range test, so a sample equal to
			// either bound does not match.
			p_findIndex = 0;
			bool getFindData = false;
			
			//渡された引数より値の大きいほうを終了の値、小さいほうを開始の値にする
			if(p_rangeStart > p_rangeEnd)
			{
				// Orders the bounds the same way as the in-range search, so the test below also
				// works when the higher bound is passed first.
				long tmpV = p_rangeStart;
				p_rangeStart = p_rangeEnd;
				p_rangeEnd = tmpV;
			}
			switch (p_searchDirection)
			{
				case CommonConst.EnumSearchDirection.FindNext:
					if (p_startPosition + 1 >= p_srcDataList.Count)
					{
						return false;
					}
					//探索開始位置+1から探索する
					for (int i = p_startPosition+1; i < p_srcDataList.Count; i++)
					{
						// With range 3 to 10, samples 2 and 11 match, while 3 and 10 do not.
						if ((p_srcDataList[i] < p_rangeStart) || (p_srcDataList[i] > p_rangeEnd))
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				case CommonConst.EnumSearchDirection.FindPrevious:
					if (p_startPosition <= 0)
					{
						return false;
					}
					//探索開始位置から探索する
					for (int i = p_startPosition-1; i >= 0; i--)
					{
						if ((p_srcDataList[i] < p_rangeStart) || (p_srcDataList[i] > p_rangeEnd))
						{
							p_findIndex = (ushort)i;
							getFindData = true;
							break;
						}
					}
					break;
				default:
					return false;
			}
			return getFindData;
		}
		#endregion

	}

}
