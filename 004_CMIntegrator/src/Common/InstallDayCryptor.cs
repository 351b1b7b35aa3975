using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CMIntegrator.Common
{
    /// <summary>
    /// インストール日(レジストリに暗号化して保存)の復号
    /// (Base64 で保存された AES-CBC の暗号文。鍵と IV はこのクラスの定数)
    /// </summary>
    public class InstallDayCryptor
    {
        #region 定数定義

        /// <summary>
        /// 暗号鍵
        /// </summary>
        private static readonly byte[] CRYPT_KEY = Encoding.ASCII.GetBytes("CMIntegratorInstallDayCryptKey01");

        /// <summary>
        /// 初期化ベクタ
        /// </summary>
        private static readonly byte[] CRYPT_IV = Encoding.ASCII.GetBytes("CMIInstallDayIV1");

        #endregion

        #region メソッド

        /// <summary>
        /// 暗号化されたインストール日を復号する
        /// </summary>
        /// <param name="p_crypted">暗号化文字列</param>
        /// <param name="p_plain">復号したインストール日</param>
        /// <returns>成功：true 失敗：false</returns>
        public bool Decrypt(string p_crypted, ref string p_plain)
        {
            try
            {
                byte[] cipher = Convert.FromBase64String(p_crypted);
                using (Aes aes = Aes.Create())
                using (ICryptoTransform decryptor = aes.CreateDecryptor(CRYPT_KEY, CRYPT_IV))
                using (StreamReader reader = new StreamReader(new CryptoStream(new MemoryStream(cipher), decryptor, CryptoStreamMode.Read), Encoding.UTF8))
                {
                    p_plain = reader.ReadToEnd();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
    }
}
