using System.IO;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace CMIntegrator.Common
{
    public class IconManager
    {
        // アイコン情報の整理のため列挙型キーで管理
        public enum IconKeys
        {
            /// <summary>[なし]</summary>
            NONE = 0,
            /// <summary>[新規ファイル]</summary>
            NEW_FILE,
            /// <summary>[ファイルを開く]</summary>
            OPEN_FILE,
            /// <summary>[ファイルを保存]</summary>
            SAVE_FILE,
            /// <summary>[オブジェクトをコピー]</summary>
            COPY_OBJECT,
            /// <summary>[オブジェクトを貼り付け]</summary>
            PASTE_OBJECT,
            /// <summary>[検索]</summary>
            EDIT_FIND,
            /// <summary>[ダウンロード]</summary>
            ONLINE_TRACE_DOWNLOAD,
            /// <summary>[計測開始]</summary>
            ONLINE_TRACE_START,
            /// <summary>[計測停止]</summary>
            ONLINE_TRACE_STOP,
            /// <summary>[計測データアップロード]</summary>
            ONLINE_TRACE_DATA_UPLD,
            /// <summary>[フレーム時間間隔幅 UP]</summary>
            VIEW_TSCALE_ZOOM_IN,
            /// <summary>[フレーム時間間隔幅 DOWN]</summary>
            VIEW_TSCALE_ZOOM_OUT,
            /// <summary>[カーソル（A,B）選択]</summary>
            CURSOR_SELECT_AB,
            /// <summary>[カーソル　A　へ移動]</summary>
            CURSOR_MOVETO_A,
            /// <summary>[カーソル　B　へ移動]</summary>
            CURSOR_MOVETO_B,
            /// <summary>[カーソル　T　へ移動]</summary>
            CURSOR_MOVETO_T,
            /// <summary>[アップロード]</summary>
            UPLOAD_PLC,
            /// <summary>[ダウンロード]</summary>
            DOWNLOAD_PLC,
            /// <summary>[データモニタ]</summary>
            DATA_MONITOR,
            /// <summary>[ツール稼動]</summary>
            TOOL_OPERATION,
            /// <summary>[パラメータとデータの確認]</summary>
            PARAMETER_CHECK,
            /// <summary>[軸パラメータ設定]</summary>
            AXIS_PARAMETER,
            /// <summary>[カムパターン設定]</summary>
            CAM_PATTERN,
            /// <summary>[バージョン情報]</summary>
            VERSION_INFORMATION
        }

        // アイコンを格納しているアセンブリ(CMIntegrator)のリソースのパス
        // CMTimeChart から使う場合も CMIntegrator のリソースを読む
        private static readonly string RESOURCE_PATH = "/" + typeof(IconManager).Assembly.GetName().Name + ";component";

        //アイコンをキャッシュする為の辞書
        private Dictionary<IconKeys, BitmapImage> iconDictionary = new Dictionary<IconKeys, BitmapImage>();

        //アイコンのグレーバージョンをキャッシュする為の辞書
        private Dictionary<IconKeys, BitmapImage> grayIconDictionary = new Dictionary<IconKeys, BitmapImage>();

        // コンストラクタでアイコン情報を登録しておく
        public IconManager()
        {
            // 画像、登録名称、グレー版画像
            AddIconImageFile("/icon/NewDocumentHS.png", IconKeys.NEW_FILE, "/icon/NewDocumentHS_gray.png");
            AddIconImageFile("/icon/openHS.png", IconKeys.OPEN_FILE, "/icon/openHS_gray.png");
            AddIconImageFile("/icon/saveHS.png", IconKeys.SAVE_FILE, "/icon/saveHS_gray.png");
            AddIconImageFile("/icon/CopyHS.png", IconKeys.COPY_OBJECT, "/icon/CopyHS_gray.png");
            AddIconImageFile("/icon/PasteHS.png", IconKeys.PASTE_OBJECT, "/icon/PasteHS_gray.png");
            AddIconImageFile("/icon/TCToolbar_EDIT_FIND.png", IconKeys.EDIT_FIND, "/icon/TCToolbar_EDIT_FIND_gray.png");
            AddIconImageFile("/icon/TCToolbar_ONLINE_TRACE_DOWNLOAD.png", IconKeys.ONLINE_TRACE_DOWNLOAD, "/icon/TCToolbar_ONLINE_TRACE_DOWNLOAD_gray.png");
            AddIconImageFile("/icon/TCToolbar_ONLINE_TRACE_START.png", IconKeys.ONLINE_TRACE_START, "/icon/TCToolbar_ONLINE_TRACE_START_gray.png");
            AddIconImageFile("/icon/TCToolbar_ONLINE_TRACE_STOP.png", IconKeys.ONLINE_TRACE_STOP, "/icon/TCToolbar_ONLINE_TRACE_STOP_gray.png");
            AddIconImageFile("/icon/TCToolbar_ONLINE_TRACE_DATA_UPLD.png", IconKeys.ONLINE_TRACE_DATA_UPLD, "/icon/TCToolbar_ONLINE_TRACE_DATA_UPLD_gray.png");
            AddIconImageFile("/icon/TCToolbar_VIEW_TSCALE_ZOOM_IN.png", IconKeys.VIEW_TSCALE_ZOOM_IN, "/icon/TCToolbar_VIEW_TSCALE_ZOOM_IN_gray.png");
            AddIconImageFile("/icon/TCToolbar_VIEW_TSCALE_ZOOM_OUT.png", IconKeys.VIEW_TSCALE_ZOOM_OUT, "/icon/TCToolbar_VIEW_TSCALE_ZOOM_OUT_gray.png");
            AddIconImageFile("/icon/TCToolbar_CURSOR_SELECT_AB.png", IconKeys.CURSOR_SELECT_AB, "/icon/TCToolbar_CURSOR_SELECT_AB_gray.png");
            AddIconImageFile("/icon/TCToolbar_CURSOR_MOVETO_A.png", IconKeys.CURSOR_MOVETO_A, "/icon/TCToolbar_CURSOR_MOVETO_A_gray.png");
            AddIconImageFile("/icon/TCToolbar_CURSOR_MOVETO_B.png", IconKeys.CURSOR_MOVETO_B, "/icon/TCToolbar_CURSOR_MOVETO_B_gray.png");
            AddIconImageFile("/icon/TCToolbar_CURSOR_MOVETO_T.png", IconKeys.CURSOR_MOVETO_T, "/icon/TCToolbar_CURSOR_MOVETO_T_gray.png");
            AddIconImageFile("/icon/CMIToolbar_UPLOAD_PLC.png", IconKeys.UPLOAD_PLC, "/icon/CMIToolbar_UPLOAD_PLC_gray.png");
            AddIconImageFile("/icon/CMIToolbar_DOWNLOAD_PLC.png", IconKeys.DOWNLOAD_PLC, "/icon/CMIToolbar_DOWNLOAD_PLC_gray.png");
            AddIconImageFile("/icon/CMIToolbar_DATA_MONITOR.png", IconKeys.DATA_MONITOR, "/icon/CMIToolbar_DATA_MONITOR_gray.png");
            AddIconImageFile("/icon/CMIToolbar_TOOL_OPERATION.png", IconKeys.TOOL_OPERATION, "/icon/CMIToolbar_TOOL_OPERATION_gray.png");
            AddIconImageFile("/icon/CMIToolbar_PARAMETER_CHECK.png", IconKeys.PARAMETER_CHECK, "/icon/CMIToolbar_PARAMETER_CHECK_gray.png");
            AddIconImageFile("/icon/CMIToolbar_AXIS_PARAMETER.png", IconKeys.AXIS_PARAMETER, "/icon/CMIToolbar_AXIS_PARAMETER_gray.png");
            AddIconImageFile("/icon/CMIToolbar_CAM_PATTERN.png", IconKeys.CAM_PATTERN, "/icon/CMIToolbar_CAM_PATTERN_gray.png");
            AddIconImageFile("/icon/CMIToolbar_VERSION_INFORMATION.png", IconKeys.VERSION_INFORMATION, "/icon/CMIToolbar_VERSION_INFORMATION_gray.png");
        }
        /// <summary>
        /// アイコンを取得する。
        /// 取得失敗の場合はnullが返却される。
        /// </summary>
        /// <param name="key">登録名称</param>
        /// <param name="isUseFullColor">フルカラー版使用フラグ</param>
        /// <returns>アイコン</returns>
        public BitmapImage GetIconImage(IconKeys key, bool isUseFullColor = true)
        {
            if (iconDictionary.ContainsKey(key)) {
                if(isUseFullColor == false && grayIconDictionary.ContainsKey(key) == true) {
                    return grayIconDictionary[key];
                } else {
                    return iconDictionary[key];
                }
            } else {
                return null;
            }
        }

        //アイコン画像を登録する
        public void AddIconImageFile(string filename, IconKeys key, string grayFileName = null)
        {
            var image = new BitmapImage();

            // 登録済みのキーは登録しない
            if (iconDictionary.ContainsKey(key))
            {
                return;
            }

            try
            {
                var stream = Application.GetResourceStream(new System.Uri(RESOURCE_PATH + filename, System.UriKind.Relative)).Stream;
                byte[] streamBuf = new byte[stream.Length];
                stream.Read(streamBuf, 0, streamBuf.Length);

                using (var memoryStream = new MemoryStream(streamBuf))
                {
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = memoryStream;
                    image.EndInit();
                    memoryStream.Close();
                    image.Freeze();
                }
                iconDictionary.Add(key, image);
            }
            catch (System.Exception)
            {
#if DEBUG
                MessageBox.Show("AddChartImageFile:画像ファイル展開出来ませんでした", "AddChartImageFile",
                                            MessageBoxButton.OK, MessageBoxImage.Warning);
#endif
            }

            // グレー画像が指定されていない場合
            if(grayFileName == null) {
                return;
            }

            var grayImage = new BitmapImage();
            try {
                var grayStream = Application.GetResourceStream(new System.Uri(RESOURCE_PATH + grayFileName, System.UriKind.Relative)).Stream;
                byte[] grayStreamBuf = new byte[grayStream.Length];
                grayStream.Read(grayStreamBuf, 0, grayStreamBuf.Length);

                using (var memoryStream = new MemoryStream(grayStreamBuf)) {
                    grayImage.BeginInit();
                    grayImage.CacheOption = BitmapCacheOption.OnLoad;
                    grayImage.StreamSource = memoryStream;
                    grayImage.EndInit();
                    memoryStream.Close();
                    grayImage.Freeze();
                }
                grayIconDictionary.Add(key, grayImage);
            } catch(System.Exception) { }
        }

    }
}
