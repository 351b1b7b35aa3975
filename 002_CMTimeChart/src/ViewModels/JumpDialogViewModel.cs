/*
 * Backs a dialog that moves the chart cursor to a chosen position, measured in a chosen time unit.
 * The constructor restores the last jump stored on App.Doc and then computes the allowed range.
 * Each change of PointClass recomputes that range, so m_MaxValueTime and the shown range text
 * follow the current unit. ExecuteOK checks MovePosition against m_MaxValueTime and calls
 * ChartControl.JumpCursor. It then writes the unit and value back to App.Doc, so the next dialog
 * opens with them.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using System.Collections.Generic;


using CMTimeChart.Common;
using CMTimeChart.Models;

namespace CMTimeChart.ViewModels
{
	public class JumpDialogViewModel : ViewModelBase
	{
		private LoggingDevice m_LoggingDevice;
		private CommonConst.EnumTimeScaleUnitType m_PointClass = CommonConst.EnumTimeScaleUnitType.Millisecond;
		private string m_PointPossibleRange = "[ 0 - 0 ]";
		private int m_MovePosition;
		/// <summary>
		/// Upper bound for MovePosition in the current unit. Only UpdateRange sets it, and
		/// CheckInputValue reads it.
		/// </summary>
		private int m_MaxValueTime;
		private bool m_result = false;

		public JumpDialogViewModel()
		{

			if ( App.Doc == null )
                return;
			if ( App.Doc.LastJumpIsEnable )
			{
				this.PointClass = App.Doc.LastJumpType;
				this.MovePosition = App.Doc.LastJumpValue;
			}

			// Called even after the PointClass setter may have run. When the stored unit equals
			// the Millisecond default, that setter returns early and would leave the range at "[ 0
			// - 0 ]".
			this.UpdateRange();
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

		/// <summary>
		/// Builds a fresh list on each read, pairing a resource label with each unit.
		/// NumberOfSampling is not offered here, although UpdateRange handles it.
		/// </summary>
		public ObservableCollection<KeyValuePair<string, CommonConst.EnumTimeScaleUnitType>> PointClassItems
		{
			get
			{
				return new ObservableCollection<KeyValuePair<string, CommonConst.EnumTimeScaleUnitType>>()
				{
					new KeyValuePair<string,CommonConst.EnumTimeScaleUnitType>(Properties.Resources.TC0100_00_02940, CommonConst.EnumTimeScaleUnitType.Microsecond),
					new KeyValuePair<string,CommonConst.EnumTimeScaleUnitType>(Properties.Resources.TC0100_00_01660, CommonConst.EnumTimeScaleUnitType.Millisecond),
					new KeyValuePair<string,CommonConst.EnumTimeScaleUnitType>(Properties.Resources.TC0100_00_01670, CommonConst.EnumTimeScaleUnitType.Second),
					new KeyValuePair<string,CommonConst.EnumTimeScaleUnitType>(Properties.Resources.TC0100_00_01680, CommonConst.EnumTimeScaleUnitType.Minute),
					new KeyValuePair<string,CommonConst.EnumTimeScaleUnitType>(Properties.Resources.TC0100_00_01690, CommonConst.EnumTimeScaleUnitType.Hour)
				};
			}
		}

		public CommonConst.EnumTimeScaleUnitType PointClass
		{
			get
			{
				return m_PointClass;
			}
			set
			{
				if ( m_PointClass == value )
                    return;
				m_PointClass = value;
				this.RaisePropertyChanged("PointClass");
				this.UpdateRange();
			}
		}

		public string PointPossibleRange
		{
			get
			{
				return m_PointPossibleRange;
			}
			set
			{
				if ( m_PointPossibleRange == value )
                    return;
				m_PointPossibleRange = value;
				this.RaisePropertyChanged("PointPossibleRange");
			}
		}

		public int MovePosition
		{
			get
			{
				return m_MovePosition;
			}
			set
			{
				if ( m_MovePosition == value )
                    return;
				m_MovePosition = value;
				this.RaisePropertyChanged("MovePosition");
			}
		}

		/// <summary>
		/// When the check fails, the cursor and the stored last jump stay unchanged.
		/// </summary>
		protected override void ExecuteOK()
		{
			if ( !this.CheckInputValue() )
                return;
			ChartControl.JumpCursor( this.PointClass, this.MovePosition );
			App.Doc.LastJumpIsEnable = true;
			CommonConst.EnumTimeScaleUnitType param1 = this.PointClass;
			App.Doc.LastJumpType = param1;
			App.Doc.LastJumpValue = this.MovePosition;
		}

        protected override void ExecuteExit()
        {
            base.ExecuteExit();
		}

		private void UpdateRange()
		{
			// Index of the last scale time: with 1001 scale times this is 1000.
			int maxValueSamplingCount = ( App.Doc.MainFrame.ChartView.ChartData.XAxis.XAxisScaleTimes.Count - 1 );
			// A unit not matched by any case below keeps the maximum at 0.
			this.m_MaxValueTime = 0;
			switch ( this.PointClass )
			{
				case CommonConst.EnumTimeScaleUnitType.NumberOfSampling:
					this.m_MaxValueTime = ( maxValueSamplingCount - 1 );
					break;
				case CommonConst.EnumTimeScaleUnitType.Microsecond:
					// Multiplies in long so the product cannot overflow int, then clamps to
					// int.MaxValue. With 1000 samples and a CommunicationCycle of 500 this gives
					// 500000. The Millisecond case then gives 500 and the Second case 0, because
					// each integer division truncates.
					this.m_MaxValueTime = ( int )Math.Min( ( long )maxValueSamplingCount * ( int )App.CommunicationCycle, int.MaxValue );
					break;
				case CommonConst.EnumTimeScaleUnitType.Millisecond:
					this.m_MaxValueTime = ( int )( ( long )maxValueSamplingCount * ( int )App.CommunicationCycle / 1000 );
					break;
				case CommonConst.EnumTimeScaleUnitType.Second:
					this.m_MaxValueTime = ( int )( ( long )maxValueSamplingCount * ( int )App.CommunicationCycle / 1000 / 1000 );
					break;
				case CommonConst.EnumTimeScaleUnitType.Minute:
					this.m_MaxValueTime = ( int )( ( long )maxValueSamplingCount * ( int )App.CommunicationCycle / 1000 / 1000 / 60 );
					break;
				case CommonConst.EnumTimeScaleUnitType.Hour:
					this.m_MaxValueTime = ( int )( ( long )maxValueSamplingCount * ( int )App.CommunicationCycle / 1000 / 1000 / 60 / 60 );
					break;
			}
			// Produces text such as "[ 0 - 500 ]".
			this.PointPossibleRange = string.Format( "[ 0 - {0:d} ]", this.m_MaxValueTime );
		}

		private bool CheckInputValue()
		{
			bool isOK = true;
			// Both ends are inclusive, so 0 and m_MaxValueTime themselves are accepted.
			if ( this.MovePosition < 0 || this.MovePosition > this.m_MaxValueTime )
			{				
				MessageBox.Show(Properties.Resources.TC0100_00_02860, "CMTimeChart", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				isOK = false;
			}
			return isOK;
		}
	}
}
