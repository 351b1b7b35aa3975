/*
 * Lets the user pick a cam resolution from a fixed list and confirms it only if the resulting cam
 * limit is not below the current cam count. The combo box shows resolution texts and writes the
 * chosen index into ID. ID turns that index into a resolution and, together with App.MAX_AXIS,
 * looks up the maximum cam count, falling back to 256. MaxCams repeats the same lookup on every
 * read. ExecuteOK compares that limit with CurrentCamCount and either shows a message or sets
 * Result and closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using CMIntegrator.Common;
using Livet.Messaging;
using CMIntegrator.Properties;


namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// カムパターン　分解能
    /// </summary>
    public class CamPatternResolutionViewModel : ViewModelBase
    {
        #region  Fields
        
        /// <summary>
        /// DialogResult
        /// </summary>
        private bool m_result;

        /// <summary>
        /// ComboBoxのインデックス
        /// </summary>
        private int m_id;

        /// <summary>
        /// 生成できる最大カム数
        /// </summary>
        private int m_maxCams = 256;

        #endregion  --Fields--


        #region  Properties

        /// <summary>
        /// ComboBoxのItemsSourceとして使用するDictionary
        /// </summary>
        public ObservableCollection<KeyValuePair<string,int>> SelectResolutionItems
        {
            get
            {
                // A new collection is built on every read. Each key is the resolution as text, and
                // each value is the combo index written into ID. That index is then looked up in
                // RESOLUTION_DICTIONARY, so the order of these Adds must match that dictionary's
                // keys.
                var dict = new ObservableCollection<KeyValuePair<string, int>>();
                ushort resolution = CommonConst.RESOLUTION_1024;
                dict.Add(new KeyValuePair<string, int>(resolution.ToString(), 0));

                resolution = CommonConst.RESOLUTION_2048;
                dict.Add(new KeyValuePair<string, int>(resolution.ToString(), 1));

                resolution = CommonConst.RESOLUTION_4096;
                dict.Add(new KeyValuePair<string, int>(resolution.ToString(), 2));

                resolution = CommonConst.RESOLUTION_8192;
                dict.Add(new KeyValuePair<string, int>(resolution.ToString(), 3));

                resolution = CommonConst.RESOLUTION_16384;
                dict.Add(new KeyValuePair<string, int>(resolution.ToString(), 4));

                resolution = CommonConst.RESOLUTION_32768;
                dict.Add(new KeyValuePair<string, int>(resolution.ToString(), 5));

                return dict;
            }
        }

        /// <summary>
        /// OKボタンで「はい」をクリックしたかどうか
        /// </summary>
        public bool Result
        {
            get
            {
                return this.m_result;
            }
            set
            {
                this.m_result = value;
            }
        }

        public int ID
        {
            get
            {
                return this.m_id;
            }
            set
            {
                // Recalculation happens only when the index actually changes, so reselecting the
                // same item leaves MaxCams as it is.
                if (this.m_id != value)
                {
                    this.m_id = value;
                    this.RaisePropertyChanged("ID");

                    ushort resolution = CommonConst.RESOLUTION_1024;
                    // An index missing from the dictionary is treated as 1024, so a lookup still
                    // gets a valid resolution.
                    if (!CommonConst.RESOLUTION_DICTIONARY.TryGetValue(this.m_id, out resolution))
                    {
                        resolution = CommonConst.RESOLUTION_1024;
                    }
                    int maxCams = 0;
                    // Tuple compares by value, so a freshly built key finds an existing entry. The
                    // key pairs the resolution with App.MAX_AXIS, and a missing pair gives 256,
                    // the same as the field's initial value.
                    if (!CommonConst.MAX_CAMS_DICTIONARY.TryGetValue(new Tuple<ushort, short>(resolution, (short)App.MAX_AXIS), out maxCams))
                    {
                        this.MaxCams = 256;
                    }
                    else
                    {
                        this.MaxCams = maxCams;
                    }
                }
            }
        }

        /// <summary>
        /// プロジェクトの制御軸数
        /// </summary>
        public int MaxAxis { get; set; }

        /// <summary>
        /// 生成できる最大カム数
        /// </summary>
        public int MaxCams
        {
            get
            {
                // With no document loaded, the getter returns 256 without touching the stored
                // value or raising a notification.
                if (App.Doc == null)
                {
                    return 256;
                }

                ushort resolution = CommonConst.RESOLUTION_1024;
                if (!CommonConst.RESOLUTION_DICTIONARY.TryGetValue(this.m_id, out resolution))
                {
                    resolution = CommonConst.RESOLUTION_1024;
                }

                int maxCams = 0;
                if (!CommonConst.MAX_CAMS_DICTIONARY.TryGetValue(new Tuple<ushort, short>(resolution, (short)App.MAX_AXIS), out maxCams))
                {
                    // The getter repeats ID's lookup, so the result follows the current m_id and
                    // App.MAX_AXIS even if they changed elsewhere. Writing through the setter
                    // raises MaxCams only when the value differs.
                    this.MaxCams = 256;
                }
                else
                {
                    this.MaxCams = maxCams;
                }
                return this.m_maxCams;
            }
            set
            {
                if (this.m_maxCams != value)
                {
                    this.m_maxCams = value;
                    this.RaisePropertyChanged("MaxCams");
                }
            }
        }

        /// <summary>
        /// 現在のカム数
        /// </summary>
        public int CurrentCamCount { get; set; }

        #endregion  --Properties--

        #region  ExecuteCommands

        #region  OK

        protected override void ExecuteOK()
        {
            // For example, with a limit of 128 and 130 existing cams, the message is shown, the
            // dialog stays open and Result stays false.
            if (MaxCams < CurrentCamCount)
            {
                this.Messenger.Raise(new InformationMessage(Resources.DM6004_04_00010,
                    CommonConst.ERROR_TITLE_MSG_CMINTEGRATOR,
                    MessageBoxImage.Asterisk,
                    CommonConst.INFORMATION_MSG));
                return;
            }

            // Result is set before ExecuteExit so the caller can read the confirmation after the
            // dialog closes.
            this.Result = true;
            this.ExecuteExit();
        }

        #endregion  --OK--

        #endregion  --ExecuteCommands--
    }
}
