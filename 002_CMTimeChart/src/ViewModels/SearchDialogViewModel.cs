/*
 * Backs a search dialog that finds positions in one logged device's data and steps to the next or
 * previous match. The device passed to the constructor decides the mode. BIT devices get the four
 * bit conditions and default to FindBitUp; other devices get the value conditions and default to
 * FindMaxValue. IsSearchValue1Enable and IsSearchValue2Enable are derived from the device and
 * SearchCondition, so the SearchCondition setter announces them too. SearchNextCommand and
 * SearchPrevCommand pass the condition, the device key and both values to ChartControl.Find with a
 * direction. They show a message when Find reports no match.
 */
using System.Windows;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Livet.Commands;

using CMTimeChart.Common;
using CMTimeChart.Models;

namespace CMTimeChart.ViewModels
{
	public class SearchDialogViewModel : ViewModelBase
	{
		private LoggingDevice m_LoggingDevice;
		private CommonConst.EnumSearchType m_SearchCondition = CommonConst.EnumSearchType.FindMaxValue;
		private bool m_result = false;		
		private bool m_IsNew;
		private long m_SearchValue1 = 0;
		private long m_SearchValue2 = 0;
		private ViewModelCommand m_SearchNextCommand;
		private ViewModelCommand m_SearchPrevCommand;

		/// <summary>
		/// A null device leaves LoggingDevice unset and the condition at its FindMaxValue default.
		/// It also leaves both search commands disabled, since their CanExecute checks need a
		/// device.
		/// </summary>
		public SearchDialogViewModel(LoggingDevice p_loggingdevice)
		{
			if ( p_loggingdevice != null )
			{
				m_LoggingDevice = p_loggingdevice;
				if ( m_LoggingDevice.DeviceType != LoggingDevice.EnumDeviceType.BIT )
				{

					// Already the field's initial value, so the setter returns early and raises no
					// change here.
					this.SearchCondition = CommonConst.EnumSearchType.FindMaxValue;
				}
				else
				{
					this.SearchCondition = CommonConst.EnumSearchType.FindBitUp;
				}
			}
		}

        /// <summary>
		/// Í³•ðÝ’è’l
		/// </summary>
		public bool Result
		{
			get { return m_result; }
			set { m_result = value; }
		}

		public LoggingDevice LoggingDevice
		{
			get
			{
				return m_LoggingDevice;
			}
			set
			{
				if ( m_LoggingDevice == value )
                    return;
				m_LoggingDevice = value;
				this.RaisePropertyChanged("LoggingDevice");
			}
		}

		public CommonConst.EnumSearchType SearchCondition
		{
			get
			{
				return m_SearchCondition;
			}
			set
			{
				if ( m_SearchCondition == value )
                    return;
				m_SearchCondition = value;
				this.RaisePropertyChanged("SearchCondition");
				// The enable flags have no fields of their own. They must be announced here for
				// bound inputs to re-read them after the condition changes.
				this.RaisePropertyChanged("IsSearchValue1Enable");
				this.RaisePropertyChanged("IsSearchValue2Enable"); 
			}
		}

		public long SearchValue1
		{
			get
			{
				return m_SearchValue1;
			}
			set
			{
				if ( m_SearchValue1 == value )
                    return;
				m_SearchValue1 = value;
				this.RaisePropertyChanged("SearchValue1");
			}
		}
		
		public long SearchValue2
		{
			get
			{
				return m_SearchValue2;
			}
			set
			{
				if ( m_SearchValue2 == value )
                    return;
				m_SearchValue2 = value;
				this.RaisePropertyChanged("SearchValue2");
			}
		}

		/// <summary>
		/// Builds a new list on each read. A BIT device gets four bit conditions; any other case
		/// gets ten value conditions, including when no device is set.
		/// </summary>
		public ObservableCollection<KeyValuePair<string, CommonConst.EnumSearchType>> SearchConditionItems
		{
			get
			{
				ObservableCollection<KeyValuePair<string, CommonConst.EnumSearchType>> items 
							= new ObservableCollection<KeyValuePair<string, CommonConst.EnumSearchType>>();
				if ( this.IsDeviceBIT )
				{
					items.Add( new KeyValuePair<string, CommonConst.EnumSearchType>(Properties.Resources.TC0100_00_01720 , CommonConst.EnumSearchType.FindBitUp) );
					items.Add( new KeyValuePair<string, CommonConst.EnumSearchType>(Properties.Resources.TC0100_00_01730 , CommonConst.EnumSearchType.FindBitDown) ); 
					items.Add( new KeyValuePair<string, CommonConst.EnumSearchType>(Properties.Resources.TC0100_00_01740 , CommonConst.EnumSearchType.FindBitOn) ); 
					items.Add( new KeyValuePair<string, CommonConst.EnumSearchType>(Properties.Resources.TC0100_00_01750 , CommonConst.EnumSearchType.FindBitOff) ); 
				}
				else
				{
					items.Add( new KeyValuePair<string, CommonConst.EnumSearchType>(Properties.Resources.TC0100_00_01610 , CommonConst.EnumSearchType.FindMaxValue) );
					items.Add( new KeyValuePair<string, CommonConst.EnumSearchType>(Properties.Resources.TC0100_00_01620 , CommonConst.EnumSearchType.FindMinValue) );
					items.Add( new KeyValuePair<string, CommonConst.EnumSearchType>(Properties.Resources.TC0100_00_01812 , CommonConst.EnumSearchType.FindEq) );
					items.Add( new KeyValuePair<string, CommonConst.EnumSearchType>(Properties.Resources.TC0100_00_01813 , CommonConst.EnumSearchType.FindNe) );
					items.Add( new KeyValuePair<string, CommonConst.EnumSearchType>(Properties.Resources.TC0100_00_01814 , CommonConst.EnumSearchType.FindLe) );
					items.Add( new KeyValuePair<string, CommonConst.EnumSearchType>(Properties.Resources.TC0100_00_01815 , CommonConst.EnumSearchType.FindGe) );
					items.Add( new KeyValuePair<string, CommonConst.EnumSearchType>(Properties.Resources.TC0100_00_01816 , CommonConst.EnumSearchType.FindLt) );
					items.Add( new KeyValuePair<string, CommonConst.EnumSearchType>(Properties.Resources.TC0100_00_01817 , CommonConst.EnumSearchType.FindGt) );
					items.Add( new KeyValuePair<string, CommonConst.EnumSearchType>(Properties.Resources.TC0100_00_01780 , CommonConst.EnumSearchType.FindInRange) );
					items.Add( new KeyValuePair<string, CommonConst.EnumSearchType>(Properties.Resources.TC0100_00_01790 , CommonConst.EnumSearchType.FindOutRange) );
				}

				return items;
			}
		}

		public bool IsNew
		{
			get { return m_IsNew; }
		}

		public bool IsLoggingDevice
		{
			get { return this.LoggingDevice != null; } 
		}

		public bool IsDeviceBIT
		{
			get { return (LoggingDevice != null && LoggingDevice.DeviceType == LoggingDevice.EnumDeviceType.BIT); } 
		}

		public bool IsSearchValue1Enable
		{
			// Value 1 is needed by every value condition except max and min, for example as the
			// threshold of FindGt.
			get { return (IsLoggingDevice && !IsDeviceBIT && 
				SearchCondition != CommonConst.EnumSearchType.FindMaxValue && 
				SearchCondition != CommonConst.EnumSearchType.FindMinValue);  } 
		}

		public bool IsSearchValue2Enable
		{
			// Value 2 is added to value 1 only for the two range conditions, as the other end of
			// the range.
			get { return (IsLoggingDevice && !IsDeviceBIT && 
				(SearchCondition == CommonConst.EnumSearchType.FindInRange || 
				SearchCondition == CommonConst.EnumSearchType.FindOutRange)); 
			} 
		}

		/// <summary>
		/// ŒŸõŽŸƒRƒ}ƒ“ƒh
		/// </summary>
		public ViewModelCommand SearchNextCommand
		{
			get
			{
				// Created on first read and then cached, so every binding gets the same command
				// instance.
				if( m_SearchNextCommand == null )
					m_SearchNextCommand = new ViewModelCommand ( ExecuteSearchNext, CanExecuteSearchNext );
				return m_SearchNextCommand;
			}
		}

		/// <summary>
		/// ŒŸõ‘OƒRƒ}ƒ“ƒh
		/// </summary>
		public ViewModelCommand SearchPrevCommand
		{
			get
			{
				if( m_SearchPrevCommand == null )
					m_SearchPrevCommand = new ViewModelCommand ( ExecuteSearchPrev, CanExecuteSearchPrev );
				return m_SearchPrevCommand;
			}
		}

		public override void Initialize()
		{
			
		}

		protected override void ExecuteOK()
		{
			// Only records acceptance; the searches themselves run through the Next and Prev
			// commands.
			this.Result = true;
		}

        protected override void ExecuteExit()
        {
            base.ExecuteExit();
        }

		private void ExecuteSearchNext()
		{
			// Both values are passed whatever the condition. Where an input is disabled, its value
			// is whatever was last entered, initially 0.
			if (ChartControl.Find(this.SearchCondition, this.LoggingDevice.DevicePrimaryKey, 
				this.SearchValue1, this.SearchValue2, CommonConst.EnumSearchDirection.FindNext) == false)
			{			
				MessageBox.Show(Properties.Resources.TC0100_00_02870, "CMTimeChart", MessageBoxButton.OK, MessageBoxImage.Asterisk);
			}
		}

		/// <summary>
		/// Guards the LoggingDevice.DevicePrimaryKey read in ExecuteSearchNext, which needs a
		/// device to be set.
		/// </summary>
		private bool CanExecuteSearchNext()
		{
			return (IsLoggingDevice);
		}

		private void ExecuteSearchPrev()
		{
			// Same call as the forward search, except that the direction is FindPrevious.
			if (ChartControl.Find(this.SearchCondition, this.LoggingDevice.DevicePrimaryKey , 
				this.SearchValue1, this.SearchValue2, CommonConst.EnumSearchDirection.FindPrevious) == false)
			{			
				MessageBox.Show(Properties.Resources.TC0100_00_02870, "CMTimeChart", MessageBoxButton.OK, MessageBoxImage.Asterisk);
			}
		}

		/// <summary>
		/// Same guard as CanExecuteSearchNext, for the LoggingDevice read in ExecuteSearchPrev.
		/// </summary>
		private bool CanExecuteSearchPrev()
		{
			return (this.IsLoggingDevice) ;
		}

	}
}
