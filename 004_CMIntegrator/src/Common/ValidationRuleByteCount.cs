/*
 * Checks that a value's text fits within MaxBytes bytes when encoded with the configured Encoding.
 * When it does not, the check fails with a formatted resource message that includes the limit.
 */
using System;
using System.Text;
using System.Windows.Controls;
using CMIntegrator.Properties;

namespace CMIntegrator.Common {
    /// <summary>
    /// コメントの文字列長のエラー
    /// </summary>
    public class ValidationRuleByteCount : ValidationRule {
        #region constructor

        /// <summary>
        /// With the default Unicode (UTF-16) encoding, each BMP character takes two bytes, so the
        /// 256-byte default allows 128 such characters.
        /// </summary>
        public ValidationRuleByteCount() {
            this.MaxBytes = 256;             // 通常のコメントは256byte
            this.Encoding = Encoding.Unicode;
        }

        public ValidationRuleByteCount( int maxbytes, Encoding encoding ) {
            this.MaxBytes = maxbytes;
            this.Encoding = encoding;
        }
        #endregion

        #region public property

        public int MaxBytes { get; set; }

        public Encoding Encoding { get; set; }

        #endregion

        #region override
        /// <summary>
        /// このエラーチェック
        /// </summary>
        /// <param name="value">文字列</param>
        /// <param name="cultureInfo">文化情報</param>
        /// <returns></returns>
        public override ValidationResult Validate( object value, System.Globalization.CultureInfo cultureInfo ) {
            ValidationResult result = null;

            // value.ToString() is called directly, so a null value throws here instead of
            // producing a result. The limit is inclusive, so text of exactly MaxBytes bytes still
            // passes.
            string strValue = value.ToString();
            int bytesInValue = this.Encoding.GetByteCount( strValue );
            if( bytesInValue <= MaxBytes ) {
                result = new ValidationResult( true, null );
            } else {
                result = new ValidationResult( false, String.Format( Resources.DM0000_04_00070, this.MaxBytes ) );
            }

            return result;
        }
        #endregion
    }
}
