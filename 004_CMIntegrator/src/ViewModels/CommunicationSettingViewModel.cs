using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using CMIntegrator.Common;
using CMIntegrator.Properties;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// 通信設定画面viewmodel(MewtocolManager.ComSetから開く)
    /// シリアル(COMポート、ボーレート1200～230400、データ長、パリティ、ストップビット)またはEthernet(IPアドレス、ポート)を選びます。
    /// </summary>
    public class CommunicationSettingViewModel : ViewModelBase
    {
        #region 定数定義

        /// <summary>ボーレート(添字がTMEWOPEN.s_paddrrate)</summary>
        public static readonly int[] BAUDRATES = { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200, 230400 };

        /// <summary>COMポート番号の上限</summary>
        public const int COMPORT_MAX = 99;

        #endregion

        #region フィールド

        /// <summary>
        /// 実行結果
        /// <remarks>
        /// true:Okボタンクリック
        /// false:Cancelボタンクリック, ×ボタンクリック
        /// </remarks>
        /// </summary>
        private bool m_result;

        private bool m_isEthernet;
        private int m_comPort;
        private int m_baudRate;
        private int m_dataBits;
        private int m_parity;
        private int m_stopBits;
        private string m_ipAddress;
        private int m_ipPort;
        private int m_timeout;

        private ObservableCollection<int> m_comPortList = new ObservableCollection<int>();
        private ObservableCollection<int> m_baudRateList = new ObservableCollection<int>(BAUDRATES);
        private ObservableCollection<int> m_dataBitsList = new ObservableCollection<int>() { 7, 8 };
        private ObservableCollection<KeyValuePair<string, int>> m_parityList = new ObservableCollection<KeyValuePair<string, int>>()
        {
            new KeyValuePair<string, int>("None", 0),
            new KeyValuePair<string, int>("Odd", 1),
            new KeyValuePair<string, int>("Even", 2),
        };
        private ObservableCollection<int> m_stopBitsList = new ObservableCollection<int>() { 1, 2 };

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="p_setting">現在の通信設定</param>
        public CommunicationSettingViewModel(WrapMewtocolDLL.TMEWOPEN p_setting)
        {
            for (int i = 1; i <= COMPORT_MAX; i++)
            {
                m_comPortList.Add(i);
            }

            m_isEthernet = (p_setting.s_mewtype == WrapMewtocolDLL.MEWTYPE_ETHERNET);
            m_comPort = p_setting.s_bnocom;
            m_baudRate = (p_setting.s_paddrrate >= 0 && p_setting.s_paddrrate < BAUDRATES.Length) ? BAUDRATES[p_setting.s_paddrrate] : BAUDRATES[7];
            m_dataBits = p_setting.s_data;
            m_parity = p_setting.s_intparity;
            m_stopBits = p_setting.s_stop;
            m_ipAddress = p_setting.s_ipaddress ?? string.Empty;
            m_ipPort = p_setting.s_ipport;
            m_timeout = p_setting.s_timeout;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// OKで閉じたか
        /// </summary>
        public bool Result
        {
            get { return m_result; }
        }

        /// <summary>
        /// Ethernet接続か(falseはシリアル接続)
        /// </summary>
        public bool IsEthernet
        {
            get { return m_isEthernet; }
            set
            {
                if (m_isEthernet == value)
                    return;
                m_isEthernet = value;
                RaisePropertyChanged("IsEthernet");
                RaisePropertyChanged("IsSerial");
            }
        }

        /// <summary>
        /// シリアル接続か
        /// </summary>
        public bool IsSerial
        {
            get { return !m_isEthernet; }
            set { IsEthernet = !value; }
        }

        /// <summary>COMポート番号の一覧</summary>
        public ObservableCollection<int> ComPortList
        {
            get { return m_comPortList; }
        }

        /// <summary>COMポート番号</summary>
        public int ComPort
        {
            get { return m_comPort; }
            set
            {
                if (m_comPort == value)
                    return;
                m_comPort = value;
                RaisePropertyChanged("ComPort");
            }
        }

        /// <summary>ボーレートの一覧</summary>
        public ObservableCollection<int> BaudRateList
        {
            get { return m_baudRateList; }
        }

        /// <summary>ボーレート</summary>
        public int BaudRate
        {
            get { return m_baudRate; }
            set
            {
                if (m_baudRate == value)
                    return;
                m_baudRate = value;
                RaisePropertyChanged("BaudRate");
            }
        }

        /// <summary>データ長の一覧</summary>
        public ObservableCollection<int> DataBitsList
        {
            get { return m_dataBitsList; }
        }

        /// <summary>データ長</summary>
        public int DataBits
        {
            get { return m_dataBits; }
            set
            {
                if (m_dataBits == value)
                    return;
                m_dataBits = value;
                RaisePropertyChanged("DataBits");
            }
        }

        /// <summary>パリティの一覧(表示名、値)</summary>
        public ObservableCollection<KeyValuePair<string, int>> ParityList
        {
            get { return m_parityList; }
        }

        /// <summary>パリティ(0:なし 1:奇数 2:偶数)</summary>
        public int Parity
        {
            get { return m_parity; }
            set
            {
                if (m_parity == value)
                    return;
                m_parity = value;
                RaisePropertyChanged("Parity");
            }
        }

        /// <summary>ストップビットの一覧</summary>
        public ObservableCollection<int> StopBitsList
        {
            get { return m_stopBitsList; }
        }

        /// <summary>ストップビット</summary>
        public int StopBits
        {
            get { return m_stopBits; }
            set
            {
                if (m_stopBits == value)
                    return;
                m_stopBits = value;
                RaisePropertyChanged("StopBits");
            }
        }

        /// <summary>IPアドレス</summary>
        public string IPAddress
        {
            get { return m_ipAddress; }
            set
            {
                if (m_ipAddress == value)
                    return;
                m_ipAddress = value;
                RaisePropertyChanged("IPAddress");
            }
        }

        /// <summary>ポート番号</summary>
        public int IPPort
        {
            get { return m_ipPort; }
            set
            {
                if (m_ipPort == value)
                    return;
                m_ipPort = value;
                RaisePropertyChanged("IPPort");
            }
        }

        /// <summary>タイムアウト(秒)</summary>
        public int Timeout
        {
            get { return m_timeout; }
            set
            {
                if (m_timeout == value)
                    return;
                m_timeout = value;
                RaisePropertyChanged("Timeout");
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 通信設定の既定値(シリアル COM1 115200bps 8ビット 奇数パリティ 1ストップビット、Ethernet 192.168.1.5:9094)
        /// </summary>
        /// <returns>既定の通信設定</returns>
        public static WrapMewtocolDLL.TMEWOPEN DefaultSetting()
        {
            WrapMewtocolDLL.TMEWOPEN setting = new WrapMewtocolDLL.TMEWOPEN();
            setting.s_mewtype = WrapMewtocolDLL.MEWTYPE_SERIAL;
            setting.s_bnocom = 1;
            setting.s_paddrrate = 7;
            setting.s_data = 8;
            setting.s_intparity = 1;
            setting.s_stop = 1;
            setting.s_ipaddress = "192.168.1.5";
            setting.s_ipport = 9094;
            setting.s_timeout = 5;
            return setting;
        }

        /// <summary>
        /// 画面の設定をTMEWOPEN(MEWTOCOL DLLのオープン設定)にします
        /// </summary>
        /// <returns>通信設定</returns>
        public WrapMewtocolDLL.TMEWOPEN GetSetting()
        {
            WrapMewtocolDLL.TMEWOPEN setting = new WrapMewtocolDLL.TMEWOPEN();
            setting.s_mewtype = m_isEthernet ? WrapMewtocolDLL.MEWTYPE_ETHERNET : WrapMewtocolDLL.MEWTYPE_SERIAL;
            setting.s_bnocom = (short)m_comPort;
            setting.s_paddrrate = (short)Array.IndexOf(BAUDRATES, m_baudRate);
            setting.s_data = (short)m_dataBits;
            setting.s_intparity = (short)m_parity;
            setting.s_stop = (short)m_stopBits;
            setting.s_ipaddress = m_ipAddress;
            setting.s_ipport = m_ipPort;
            setting.s_timeout = m_timeout;
            return setting;
        }

        /// <summary>
        /// 設定値が正しいか
        /// </summary>
        /// <returns>正しければtrue</returns>
        public bool IsValidSetting()
        {
            if (m_isEthernet)
            {
                System.Net.IPAddress address;
                return !string.IsNullOrEmpty(m_ipAddress)
                    && m_ipAddress.Length < WrapMewtocolDLL.IPADDRESS_LENGTH
                    && m_ipAddress.Split('.').Length == 4
                    && System.Net.IPAddress.TryParse(m_ipAddress, out address)
                    && m_ipPort > 0 && m_ipPort <= 65535
                    && m_timeout > 0;
            }

            return m_comPort >= 1 && m_comPort <= COMPORT_MAX
                && Array.IndexOf(BAUDRATES, m_baudRate) >= 0
                && (m_dataBits == 7 || m_dataBits == 8)
                && m_parity >= 0 && m_parity <= 2
                && (m_stopBits == 1 || m_stopBits == 2);
        }

        #endregion

        #region OkCommand

        /// <summary>
        /// OK：設定値を確認して閉じる
        /// </summary>
        protected override void ExecuteOK()
        {
            if (!IsValidSetting())
            {
                ShowMessageBox(Resources.DM5001_04_00050, CommonConst.APP_TITLE);
                return;
            }

            m_result = true;
            ExecuteExit();
        }

        #endregion
    }
}
