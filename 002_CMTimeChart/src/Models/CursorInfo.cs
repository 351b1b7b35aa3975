/*
 * Holds the shared state of the chart's three cursors, A, B and T: each cursor's scale position,
 * whether it is shown, whether A and B are selected, and whether A and B are selected together,
 * plus the logging device in use. Every property follows one pattern: the setter returns early on
 * an unchanged value, and otherwise stores it and raises PropertyChanged with the property's name,
 * so bound views refresh only on real changes. No setter checks or adjusts any other property, so
 * rules that link selection and visibility are left to the callers.
 */
using System.Windows;
using Livet;
using CMTimeChart.Common;

namespace CMTimeChart.Models
{
    /// <summary>
    /// Before any assignment, every cursor position is 0, every flag is false and LoggingDevice is
    /// null.
    /// </summary>
    public class CursorInfo : NotificationObject
    {
        private LoggingDevice m_LoggingDevice;
        private int m_CursorDataA;
        private int m_CursorDataB;
        private int m_CursorDataT;
        private bool m_CursorVisibledA;
        private bool m_CursorVisibledB;
        private bool m_CursorVisibledT;
        /// <summary>
        /// Selection of A and B is stored apart from SimultaneousSelection, and setting one of
        /// these flags leaves the others unchanged.
        /// </summary>
        private bool m_CursorSelectedA;
        private bool m_CursorSelectedB;
        private bool m_SimultaneousSelection;

        /// <summary>
        /// 使用ロガー
        /// </summary>
        public LoggingDevice LoggingDevice
        {
            get { return m_LoggingDevice; }
            set
            {
                // Assigning the device already held raises no event, so setting the same device
                // again does not make bound views refresh.
                if (m_LoggingDevice == value)
                    return;
                m_LoggingDevice = value;
                // The string must match the property name exactly, because bindings look the
                // property up by this text; renaming the property means changing this literal too.
                RaisePropertyChanged("LoggingDevice");
            }
        }

        /// <summary>
        /// カーソルAの目盛
        /// </summary>
        public int CursorDataA
        {
            get { return m_CursorDataA; }
            set
            {
                if (m_CursorDataA == value)
                    return;
                m_CursorDataA = value;
                RaisePropertyChanged("CursorDataA");
            }
        }

        /// <summary>
        /// カーソルBの目盛
        /// </summary>
        public int CursorDataB
        {
            get { return m_CursorDataB; }
            set
            {
                if (m_CursorDataB == value)
                    return;
                m_CursorDataB = value;
                RaisePropertyChanged("CursorDataB");
            }
        }

        /// <summary>
        /// カーソルTの目盛
        /// </summary>
        public int CursorDataT
        {
            get { return m_CursorDataT; }
            set
            {
                // Cursor positions are plain ints with no range check, so a negative or
                // out-of-chart value is stored and published unchanged.
                if (m_CursorDataT == value)
                    return;
                m_CursorDataT = value;
                RaisePropertyChanged("CursorDataT");
            }
        }

        /// <summary>
        /// カーソルAの表示
        /// </summary>
        public bool CursorVisibledA
        {
            get { return m_CursorVisibledA; }
            set
            {
                if (m_CursorVisibledA == value)
                    return;
                m_CursorVisibledA = value;
                RaisePropertyChanged("CursorVisibledA");
            }
        }

        /// <summary>
        /// カーソルBの表示
        /// </summary>
        public bool CursorVisibledB
        {
            get { return m_CursorVisibledB; }
            set
            {
                if (m_CursorVisibledB == value)
                    return;
                m_CursorVisibledB = value;
                RaisePropertyChanged("CursorVisibledB");
            }
        }

        /// <summary>
        /// カーソルTの表示
        /// </summary>
        public bool CursorVisibledT
        {
            get { return m_CursorVisibledT; }
            set
            {
                if (m_CursorVisibledT == value)
                    return;
                m_CursorVisibledT = value;
                RaisePropertyChanged("CursorVisibledT");
            }
        }

        /// <summary>
        /// カーソルAの選択
        /// </summary>
        public bool CursorSelectedA
        {
            get { return m_CursorSelectedA; }
            set
            {
                if (m_CursorSelectedA == value)
                    return;
                m_CursorSelectedA = value;
                RaisePropertyChanged("CursorSelectedA");
            }
        }

        /// <summary>
        /// カーソルBの選択
        /// </summary>
        public bool CursorSelectedB
        {
            get { return m_CursorSelectedB; }
            set
            {
                if (m_CursorSelectedB == value)
                    return;
                m_CursorSelectedB = value;
                RaisePropertyChanged("CursorSelectedB");
            }
        }

        /// <summary>
        /// カーソルAとBの同時選択
        /// </summary>
        public bool SimultaneousSelection
        {
            get { return m_SimultaneousSelection; }
            set
            {
                if (m_SimultaneousSelection == value)
                    return;
                m_SimultaneousSelection = value;
                RaisePropertyChanged("SimultaneousSelection");
            }
        }
    }
}
