/*
 * Static helpers shared across the application: hex and array formatting, bit tests on flag words
 * and arrays, unit and model-name lookups, language and culture setup, file and folder handling,
 * process launching, and a few WPF window, dispatcher and visual-tree utilities. Many methods
 * catch their own exceptions and return an empty string, false or -1 instead of throwing, and
 * ProcException is the common sink that shows a message box. State is shared through the static
 * App settings (model limits, language names and codes, temporary folder paths) and through two
 * static caches here: the application title and values parsed from appSettings.
 * InitialLanguageName fills App.Reg_Language and App.EtherCatLanguage from a numeric index,
 * SetLanguage turns a language name into the thread culture, and SetInfragisticsResourceLanguage
 * and openManualFile read App.Reg_Language, so those readers give the expected result only after
 * it has been set.
 */
namespace CMIntegrator.Common
{
    using static CMIntegrator.Models.AxisParameter;
    using CMIntegrator.Properties;
    using EcViewModel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Configuration;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Management;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Threading;

    /// <summary>
    /// All members are static, so the two caches below live for the whole process and are shared by
    /// every caller.
    /// </summary>
    public static class CommonFunc
    {
        /// <summary>
        /// Cache for GetApplicationName; an empty value means "not looked up yet or lookup failed",
        /// so an empty result is looked up again on the next call.
        /// </summary>
        private static string m_applicationName = string.Empty;
        /// <summary>
        /// Cache of values already parsed by GetInitialValue, keyed by appSettings key and stored
        /// boxed, so a key is read and converted from configuration at most once after a successful
        /// parse.
        /// </summary>
        private static Dictionary<string, object> m_initialValueDictionary = new Dictionary<string, object>();

        /// <summary>
        /// Formats a signed 16-bit value as lowercase hex with the header in front, padded with
        /// zeros on the left to p_padSize digits; padding never truncates, and any exception gives
        /// an empty string.
        /// </summary>
        public static string ConvHexStr(short p_value, ushort p_padSize, string p_HeaderString = "0x")
        {
            string str = string.Empty;
            try
            {
                // Negative shorts come out as their 16-bit two's complement, for example -1 with
                // pad 4 gives "0xffff", not a minus sign.
                str = p_HeaderString + Convert.ToString(p_value, 0x10).PadLeft((int)p_padSize, '0');
            }
            catch (Exception)
            {
                str = string.Empty;
            }
            return str;
        }

        /// <summary>
        /// Same as the short overload for an unsigned 16-bit value; for example 0x1A with pad 4
        /// gives "0x001a".
        /// </summary>
        public static string ConvHexStr(ushort p_value, ushort p_padSize, string p_HeaderString = "0x")
        {
            string str = string.Empty;
            try
            {
                // Widening to int first keeps values above 0x7FFF positive, so 0xFFFF prints as
                // "ffff" with no sign handling needed.
                str = p_HeaderString + Convert.ToString((int)p_value, 0x10).PadLeft((int)p_padSize, '0');
            }
            catch (Exception)
            {
                str = string.Empty;
            }
            return str;
        }

        /// <summary>
        /// Same formatting for a 32-bit signed value; negative values print as eight hex digits of
        /// their two's complement, so -1 gives "0xffffffff".
        /// </summary>
        public static string ConvHexStr(int p_value, ushort p_padSize, string p_HeaderString = "0x")
        {
            string str = string.Empty;
            try
            {
                str = p_HeaderString + Convert.ToString(p_value, 0x10).PadLeft((int)p_padSize, '0');
            }
            catch (Exception)
            {
                str = string.Empty;
            }
            return str;
        }

        /// <summary>
        /// Same formatting for an unsigned 32-bit value.
        /// </summary>
        public static string ConvHexStr(uint p_value, ushort p_padSize, string p_HeaderString = "0x")
        {
            string str = string.Empty;
            try
            {
                // Widening to long keeps values above 0x7FFFFFFF positive, so the result has at
                // most eight digits and never a sign.
                str = p_HeaderString + Convert.ToString((long)p_value, 0x10).PadLeft((int)p_padSize, '0');
            }
            catch (Exception)
            {
                str = string.Empty;
            }
            return str;
        }

        /// <summary>
        /// Joins the hex text of array elements with the delimiter; p_convSize 0 means the whole
        /// array, otherwise at most p_convSize elements, and when nothing is written the
        /// p_NullString text is returned instead.
        /// </summary>
        public static string ConvNumAryToStr(short[] p_tgtAry, int p_convSize, ushort p_padSize, string p_HeaderString = "0x", string p_DelimiterString = ",", string p_NullString = "Null")
        {
            string str = string.Empty;
            int num = 0;
            try
            {
                if (p_convSize != 0)
                {
                    // A size larger than the array is cut to the array length; a negative size
                    // makes the loop run zero times, which ends in p_NullString.
                    num = Math.Min(p_tgtAry.Length, p_convSize);
                }
                else
                {
                    num = p_tgtAry.Length;
                }
                for (int i = 0; i < num; i++)
                {
                    str = str + ConvHexStr(p_tgtAry[i], p_padSize, p_HeaderString);
                    // The delimiter goes only between elements, so {1,2,3} with size 2 and pad 2
                    // gives "0x01,0x02" with no trailing comma.
                    if (i < (num - 1))
                    {
                        str = str + p_DelimiterString;
                    }
                }
                // Reached for an empty array or a count of zero or less; a null array throws
                // instead and the catch returns an empty string.
                if (str == string.Empty)
                {
                    str = p_NullString;
                }
            }
            catch (Exception)
            {
                str = string.Empty;
            }
            return str;
        }

        /// <summary>
        /// Unsigned 16-bit version of the array join; counting, delimiter and empty-result rules
        /// are the same as the short version.
        /// </summary>
        public static string ConvNumAryToStr(ushort[] p_tgtAry, int p_convSize, ushort p_padSize, string p_HeaderString = "0x", string p_DelimiterString = ",", string p_NullString = "Null")
        {
            string str = string.Empty;
            int num = 0;
            try
            {
                if (p_convSize != 0)
                {
                    num = Math.Min(p_tgtAry.Length, p_convSize);
                }
                else
                {
                    num = p_tgtAry.Length;
                }
                for (int i = 0; i < num; i++)
                {
                    str = str + ConvHexStr(p_tgtAry[i], p_padSize, p_HeaderString);
                    if (i < (num - 1))
                    {
                        str = str + p_DelimiterString;
                    }
                }
                if (str == string.Empty)
                {
                    str = p_NullString;
                }
            }
            catch (Exception)
            {
                str = string.Empty;
            }
            return str;
        }

        /// <summary>
        /// 32-bit signed version of the array join, using the int ConvHexStr so negative elements
        /// print as eight hex digits.
        /// </summary>
        public static string ConvNumAryToStr(int[] p_tgtAry, int p_convSize, ushort p_padSize, string p_HeaderString = "0x", string p_DelimiterString = ",", string p_NullString = "Null")
        {
            string str = string.Empty;
            int num = 0;
            try
            {
                if (p_convSize != 0)
                {
                    num = Math.Min(p_tgtAry.Length, p_convSize);
                }
                else
                {
                    num = p_tgtAry.Length;
                }
                for (int i = 0; i < num; i++)
                {
                    str = str + ConvHexStr(p_tgtAry[i], p_padSize, p_HeaderString);
                    if (i < (num - 1))
                    {
                        str = str + p_DelimiterString;
                    }
                }
                if (str == string.Empty)
                {
                    str = p_NullString;
                }
            }
            catch (Exception)
            {
                str = string.Empty;
            }
            return str;
        }

        /// <summary>
        /// Unsigned 32-bit version of the array join, using the uint ConvHexStr.
        /// </summary>
        public static string ConvNumAryToStr(uint[] p_tgtAry, int p_convSize, ushort p_padSize, string p_HeaderString = "0x", string p_DelimiterString = ",", string p_NullString = "Null")
        {
            string str = string.Empty;
            int num = 0;
            try
            {
                if (p_convSize != 0)
                {
                    num = Math.Min(p_tgtAry.Length, p_convSize);
                }
                else
                {
                    num = p_tgtAry.Length;
                }
                for (int i = 0; i < num; i++)
                {
                    str = str + ConvHexStr(p_tgtAry[i], p_padSize, p_HeaderString);
                    if (i < (num - 1))
                    {
                        str = str + p_DelimiterString;
                    }
                }
                if (str == string.Empty)
                {
                    str = p_NullString;
                }
            }
            catch (Exception)
            {
                str = string.Empty;
            }
            return str;
        }

        /// <summary>
        /// Byte version of the array join; each byte is widened to short before formatting.
        /// </summary>
        public static string ConvNumAryToStr(byte[] p_tgtAry, int p_convSize, ushort p_padSize, string p_HeaderString = "0x", string p_DelimiterString = ",", string p_NullString = "Null")
        {
            string str = string.Empty;
            int num = 0;
            try
            {
                if (p_convSize != 0)
                {
                    num = Math.Min(p_tgtAry.Length, p_convSize);
                }
                else
                {
                    num = p_tgtAry.Length;
                }
                for (int i = 0; i < num; i++)
                {
                    // A byte is never negative, so the short overload prints 0x00 to 0xff without
                    // two's complement digits.
                    str = str + ConvHexStr((short)p_tgtAry[i], p_padSize, p_HeaderString);
                    if (i < (num - 1))
                    {
                        str = str + p_DelimiterString;
                    }
                }
                if (str == string.Empty)
                {
                    str = p_NullString;
                }
            }
            catch (Exception)
            {
                str = string.Empty;
            }
            return str;
        }

        /// <summary>
        /// True when every character is 0-9, a-f or A-F; an empty string has no characters to fail
        /// and returns true, and a null string throws because ToCharArray is called on it.
        /// </summary>
        public static bool IsHexString(string hx)
        {
            foreach (char ch in hx.ToCharArray())
            {
                if (!Uri.IsHexDigit(ch))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds an input mask string from a value range: a leading "-", then one 'n' per integer
        /// digit of the longer of |min| and |max| with a floor of ten, then "." and p_afterDotCount
        /// more 'n' when that count is positive.
        /// </summary>
        public static string MakeMask(double min, double max, int p_afterDotCount)
        {
            string str = string.Empty;
            double d = min;
            double num2 = max;
            string str2 = string.Empty;
            string str3 = string.Empty;
            int num3 = 0;
            int num4 = 0;
            int num5 = 0;
            // min is negated unconditionally and the "-" is always added, so the mask always
            // allows a sign whatever the range.
            d *= -1.0;
            str = str + "-";
            if (num2 < 0.0)
            {
                num2 *= -1.0;
            }
            str2 = d.ToString();
            str3 = num2.ToString();
            // Only the text before the first '.' is counted; for min -123.4 and max 5000 the
            // counts are 3 and 4, so the larger one, 4, is used.
            num3 = str2.Split(new char[] { '.' })[0].Length;
            num4 = str3.Split(new char[] { '.' })[0].Length;
            if (num3 >= num4)
            {
                num5 = num3;
            }
            else
            {
                num5 = num4;
            }
            // The width never drops below ten digits; continuing the example, 4 becomes 10, and
            // with two decimals the result is "-nnnnnnnnnn.nn".
            if (num5 < 10)
            {
                num5 = 10;
            }
            for (int i = 0; i < num5; i++)
            {
                str = str + "n";
            }
            if (p_afterDotCount > 0)
            {
                str = str + ".";
                for (int j = 0; j < p_afterDotCount; j++)
                {
                    str = str + "n";
                }
            }
            return str;
        }

        /// <summary>
        /// Returns the folder of the executing assembly file without a trailing separator, which is
        /// why openManualFile passes it through complementPath.
        /// </summary>
        public static string getAppPath()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// Moves a window rectangle back onto a screen when it is not wholly inside one: it picks
        /// the screen it overlaps most, then shifts the window so the crossed edge lines up with
        /// that screen's edge; windowLeft and windowTop are changed in place.
        /// </summary>
        public static void AdjustWindowPosition(double windowWidth, double windowHeight, ref double windowLeft, ref double windowTop)
        {
            // num and num2 are the window's left and top, num3 and num4 its right and bottom, all
            // in the same coordinates as the screen bounds.
            double num = windowLeft;
            double num2 = windowTop;
            double num3 = num + windowWidth;
            double num4 = num2 + windowHeight;
            System.Windows.Forms.Screen[] allScreens = System.Windows.Forms.Screen.AllScreens;
            double num5 = 0.0;
            int num6 = 0;
            for (int i = 0; i < allScreens.Length; i++)
            {
                System.Drawing.Rectangle bounds = allScreens[i].Bounds;
                double num8 = bounds.X;
                double num9 = bounds.Y;
                double num10 = num8 + bounds.Width;
                double num11 = num9 + bounds.Height;
                // A window wholly inside any screen's full bounds is left where it is and the loop
                // stops at once.
                if ((((num >= num8) && (num2 >= num9)) && (num3 <= num10)) && (num4 <= num11))
                {
                    return;
                }
                double num12 = 0.0;
                double val = 0.0;
                double num14 = 0.0;
                // Horizontal overlap: a window crossing the left edge counts from that edge to its
                // right side, one crossing the right edge counts from its left side to that edge,
                // and one lying between both edges counts its full width; otherwise the overlap is
                // zero.
                if ((num < num8) && (num8 < num3))
                {
                    val = num3 - num8;
                }
                else if ((num < num10) && (num10 < num3))
                {
                    val = num10 - num;
                }
                else if ((num8 <= num) && (num3 <= num10))
                {
                    val = windowWidth;
                }
                // Vertical overlap is worked out the same way from the top and bottom edges.
                if ((num2 < num9) && (num9 < num4))
                {
                    num14 = num4 - num9;
                }
                else if ((num2 < num11) && (num11 < num4))
                {
                    num14 = num11 - num2;
                }
                else if ((num9 <= num2) && (num4 <= num11))
                {
                    num14 = windowHeight;
                }
                num12 = val * num14;
                // Strict less-than keeps the first screen found when two screens have the same
                // overlap area.
                if (num5 < num12)
                {
                    num5 = num12;
                    num6 = i;
                }
            }
            // No screen overlaps the window at all, so it is sent to the origin.
            if (num5 == 0.0)
            {
                windowLeft = 0.0;
                windowTop = 0.0;
            }
            else
            {
                System.Drawing.Rectangle rectangle2 = allScreens[num6].Bounds;
                double num15 = rectangle2.X;
                double num16 = rectangle2.Y;
                double num17 = 0.0;
                double num18 = 0.0;
                // On the primary screen the right and bottom limits come from the working area
                // size, which leaves out the taskbar, so a window crossing into it is pulled back
                // above or beside it.
                if (allScreens[num6].Primary)
                {
                    num17 = num15 + System.Windows.Forms.SystemInformation.WorkingArea.Width;
                    num18 = num16 + System.Windows.Forms.SystemInformation.WorkingArea.Height;
                }
                else
                {
                    num17 = num15 + rectangle2.Width;
                    num18 = num16 + rectangle2.Height;
                }
                // Example on a primary screen at 0,0 with a 1920-wide working area: a window at
                // left 1800 and width 400 has right 2200, crosses the right limit 1920, and gets
                // left 1920 - 400 = 1520.
                if ((num < num15) && (num15 < num3))
                {
                    windowLeft = num15;
                }
                else if ((num < num17) && (num17 < num3))
                {
                    windowLeft = num17 - windowWidth;
                }
                // Vertical correction uses the same rule; a window that crosses neither edge keeps
                // its top unchanged.
                if ((num2 < num16) && (num16 < num4))
                {
                    windowTop = num16;
                }
                else if ((num2 < num18) && (num18 < num4))
                {
                    windowTop = num18 - windowHeight;
                }
            }
        }

        /// <summary>
        /// Queues a full garbage collection on the calling thread's dispatcher at Background
        /// priority, so it runs after pending higher-priority work instead of blocking the caller
        /// now.
        /// </summary>
        public static void AsyncGcCollect()
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
            {
                // The second collection reclaims objects whose finalizers ran during
                // WaitForPendingFinalizers and so could not be freed by the first pass.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }), DispatcherPriority.Background, new object[0]);
        }

        /// <summary>
        /// Copies the source file into a gzip file at the destination in 4096-byte blocks,
        /// overwriting any existing destination; returns true on success and false on any
        /// exception.
        /// </summary>
        public static bool CompressGZip(string p_srcFilePath, string p_dstFilePath)
        {
            bool flag = false;
            try
            {
                int num;
                byte[] buffer = new byte[0x1000];
                using (FileStream stream = new FileStream(p_srcFilePath, FileMode.Open, FileAccess.Read))
                {
                    using (FileStream stream2 = new FileStream(p_dstFilePath, FileMode.Create))
                    {
                        // The gzip stream is disposed before the destination file stream, which
                        // writes the remaining compressed data and gzip trailer into the file
                        // before it is closed.
                        using (GZipStream stream3 = new GZipStream(stream2, CompressionMode.Compress))
                        {
                            while ((num = stream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                stream3.Write(buffer, 0, num);
                            }
                        }
                    }
                }
                // Reached only after all three streams are disposed, so true means the destination
                // file is complete; a failure after the destination was created can leave a
                // partial file there.
                flag = true;
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Reverse of CompressGZip: reads the gzip source and writes the uncompressed bytes to the
        /// destination, overwriting it; returns false on any exception, including a source that is
        /// not valid gzip data.
        /// </summary>
        public static bool DecompressGZip(string p_srcFilePath, string p_dstFilePath)
        {
            bool flag = false;
            try
            {
                int num;
                byte[] buffer = new byte[0x1000];
                using (FileStream stream = new FileStream(p_srcFilePath, FileMode.Open, FileAccess.Read))
                {
                    using (FileStream stream2 = new FileStream(p_dstFilePath, FileMode.Create))
                    {
                        using (GZipStream stream3 = new GZipStream(stream, CompressionMode.Decompress))
                        {
                            // Read returns 0 at the end of the compressed data, which ends the
                            // loop.
                            while ((num = stream3.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                stream2.Write(buffer, 0, num);
                            }
                        }
                    }
                }
                flag = true;
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Tests one bit of a 16-bit value by building the mask 2^bit; for value 0x0005 and bit 2
        /// the mask is 4 and the result is true.
        /// </summary>
        public static bool p_numCheckBitFlag(ushort p_numFlagValue, ushort p_numCheckBit)
        {
            return ((p_numFlagValue & ((ushort)Math.Pow(2.0, (double)p_numCheckBit))) > 0);
        }

        /// <summary>
        /// Tests bit p_numCheckBit across a byte array where bits 0-7 are in element 0, 8-15 in
        /// element 1 and so on; a bit past the end of the array gives false rather than an
        /// exception.
        /// </summary>
        public static bool checkBitFlag(byte[] p_numFlagValue, ushort p_numCheckBit)
        {
            ushort index = (ushort)(p_numCheckBit / ((byte)8));
            if (p_numFlagValue.Length <= index)
            {
                return false;
            }
            // For bit 10 the index is 10 / 8 = 1 and the bit inside that byte is 10 - 8 = 2, so
            // element 1 is masked with 4.
            return ((p_numFlagValue[index] & ((ushort)Math.Pow(2.0, (double)(p_numCheckBit - (index * 8))))) > 0);
        }

        /// <summary>
        /// Same as the byte version but with 16 bits per element, so bit 20 reads element 1, bit 4.
        /// </summary>
        public static bool checkBitFlag(ushort[] p_numFlagValue, ushort p_numCheckBit)
        {
            ushort index = (ushort)(p_numCheckBit / ((byte)0x10));
            if (p_numFlagValue.Length <= index)
            {
                return false;
            }
            return ((p_numFlagValue[index] & ((ushort)Math.Pow(2.0, (double)(p_numCheckBit - (index * 0x10))))) > 0);
        }

        /// <summary>
        /// Signed 16-bit version; the element widens to int with sign extension, but the mask is at
        /// most 0x8000, so bit 15 still tests the sign bit, for example -32768 with bit 15 gives
        /// true.
        /// </summary>
        public static bool checkBitFlag(short[] p_numFlagValue, ushort p_numCheckBit)
        {
            ushort index = (ushort)(p_numCheckBit / ((byte)0x10));
            if (p_numFlagValue.Length <= index)
            {
                return false;
            }
            return ((p_numFlagValue[index] & ((ushort)Math.Pow(2.0, (double)(p_numCheckBit - (index * 0x10))))) > 0);
        }

        /// <summary>
        /// Sets the model code and the per-model limits in the static App settings; returns false
        /// for an unknown code or an exception, but App.KISYU_CD and App.KISYU_CD_EDIT are assigned
        /// before the switch and keep the new code in that case too.
        /// </summary>
        public static bool InitialKisyuInfo(short p_KisyuCd, bool p_onEdit = false)
        {
            bool flag = true;
            // Only these two values are saved, because only they are put back in edit mode below.
            short savedKisyuCd = App.KISYU_CD;
            int savedMaxAxis = App.MAX_AXIS;
            App.KISYU_CD = p_KisyuCd;
            App.KISYU_CD_EDIT = App.KISYU_CD;
            try
            {
                switch (p_KisyuCd)
                {
                    case CommonConst.TKISYU_CD.AFP7MC16EC:
                        // Each known model sets axes 16, 32 or 64, virtual axes and supplement
                        // groups at half the axis count, 1000 table entries and 4 supplement axes.
                        App.MAX_AXIS = 0x10;
                        App.MAX_AXIS_EDIT = App.MAX_AXIS;
                        App.MAX_VIRTUAL_AXIS = 8;
                        App.MAX_TABLE_COUNT = 0x3e8;
                        App.MAX_SUPPLEMENT_GROUP = 8;
                        App.MAX_SUPPLEMENT_GROUP_EDIT = App.MAX_SUPPLEMENT_GROUP;
                        App.MAX_SUPPLEMENT_AXIS = 4;
                        break;

                    case CommonConst.TKISYU_CD.AFP7MC32EC:
                        App.MAX_AXIS = 0x20;
                        App.MAX_AXIS_EDIT = App.MAX_AXIS;
                        App.MAX_VIRTUAL_AXIS = 0x10;
                        App.MAX_TABLE_COUNT = 0x3e8;
                        App.MAX_SUPPLEMENT_GROUP = 0x10;
                        App.MAX_SUPPLEMENT_GROUP_EDIT = App.MAX_SUPPLEMENT_GROUP;
                        App.MAX_SUPPLEMENT_AXIS = 4;
                        break;

                    case CommonConst.TKISYU_CD.AFP7MC64EC:
                        App.MAX_AXIS = 0x40;
                        App.MAX_AXIS_EDIT = App.MAX_AXIS;
                        App.MAX_VIRTUAL_AXIS = 0x20;
                        App.MAX_TABLE_COUNT = 0x3e8;
                        App.MAX_SUPPLEMENT_GROUP = 0x20;
                        App.MAX_SUPPLEMENT_GROUP_EDIT = App.MAX_SUPPLEMENT_GROUP;
                        App.MAX_SUPPLEMENT_AXIS = 4;
                        break;

                    default:
                        flag = false;
                        break;
                }
            }
            catch (Exception exception)
            {
                flag = false;
                ProcException(exception, true);
            }
            // In edit mode the current model code and axis count are restored, while the *_EDIT
            // values and the other limits keep the values of the requested model.
            if (p_onEdit)
            {
                App.KISYU_CD = savedKisyuCd;
                App.MAX_AXIS = savedMaxAxis;
            }
            return flag;
        }

        /// <summary>
        /// Gives the display name and the part string for a model code; both outputs are always
        /// assigned and are empty strings when the code is unknown or an exception occurs.
        /// </summary>
        public static bool InitialKisyuName(short p_kisyuCd, out string o_kisyuName, out string o_kisyuPart)
        {
            bool flag = true;
            string kisyuName = string.Empty;
            string kisyuPart = string.Empty;
            try
            {
                switch (p_kisyuCd)
                {
                    case CommonConst.TKISYU_CD.AFP7MC16EC:
                        kisyuName = CommonConst.TAXIS_MODEL_NAME.AFP7MC16EC_NAME;
                        kisyuPart = "AFP7MC16EC";
                        break;

                    case CommonConst.TKISYU_CD.AFP7MC32EC:
                        kisyuName = CommonConst.TAXIS_MODEL_NAME.AFP7MC32EC_NAME;
                        kisyuPart = "AFP7MC32EC";
                        break;

                    case CommonConst.TKISYU_CD.AFP7MC64EC:
                        kisyuName = CommonConst.TAXIS_MODEL_NAME.AFP7MC64EC_NAME;
                        kisyuPart = "AFP7MC64EC";
                        break;

                    default:
                        flag = false;
                        break;
                }
            }
            catch (Exception exception)
            {
                flag = false;
                ProcException(exception, true);
            }
            o_kisyuName = kisyuName;
            o_kisyuPart = kisyuPart;
            return flag;
        }

        /// <summary>
        /// Maps the unit enum to a display name that includes the minimum step in brackets; a value
        /// not listed gives an empty string.
        /// </summary>
        public static string getUnitNameByInnerCD(AxisUnitSetting p_unitInnerCD)
        {
            switch (p_unitInnerCD)
            {
                case AxisUnitSetting.Pulse:
                    return "pulse";

                case AxisUnitSetting.Um:
                    return "um[Min0.1]";

                case AxisUnitSetting.Um2:
                    return "um[Min1]";

                case AxisUnitSetting.Inch:
                    return "inch[Min0.00001]";

                case AxisUnitSetting.Inch2:
                    return "inch[Min0.0001]";

                case AxisUnitSetting.Degree:
                    return "degree[Min0.1]";

                case AxisUnitSetting.Degree2:
                    return "degree[Min1]";
            }
            return string.Empty;
        }

        /// <summary>
        /// Same display names as getUnitNameByInnerCD but keyed by the integer codes 0, 0x100,
        /// 0x101, 0x200, 0x201, 0x300 and 0x301; any other integer gives an empty string.
        /// </summary>
        public static string getUnitNameByOuterCD(int p_unitCD)
        {
            string str = string.Empty;
            switch (p_unitCD)
            {
                case 0:
                    return "pulse";

                case 0x100:
                    return "um[Min0.1]";

                case 0x101:
                    return "um[Min1]";

                case 0x200:
                    return "inch[Min0.00001]";

                case 0x201:
                    return "inch[Min0.0001]";

                case 0x300:
                    return "degree[Min0.1]";

                case 0x301:
                    return "degree[Min1]";
            }
            return str;
        }

        /// <summary>
        /// Short form of the same integer codes, without the step text, so both codes of a pair
        /// give the same name.
        /// </summary>
        public static string getUnitNameShortByOuterCD(int p_unitCD)
        {
            string str = string.Empty;
            switch (p_unitCD)
            {
                case 0:
                    return "pulse";

                case 0x100:
                    return "um";

                case 0x101:
                    return "um";

                case 0x200:
                    return "inch";

                case 0x201:
                    return "inch";

                case 0x300:
                    return "degree";

                case 0x301:
                    return "degree";
            }
            return str;
        }

        /// <summary>
        /// Name used for speed units; both degree codes map to "rev", unlike the position names,
        /// which say "degree".
        /// </summary>
        public static string getUnitNameSpeedByOuterCD(int p_unitCD)
        {
            string str = string.Empty;
            switch (p_unitCD)
            {
                case 0:
                    return "pulse";

                case 0x100:
                case 0x101:
                    return "um";

                case 0x200:
                case 0x201:
                    return "inch";

                case 0x300:
                case 0x301:
                    return "rev";
            }
            return str;
        }

        /// <summary>
        /// Casts the integer to the unit enum, so it matches exactly the integers equal to those
        /// enum members' values; other integers give an empty string.
        /// </summary>
        public static string getUnitNamePositionByOuterCD(int p_unitCD)
        {
            string str = string.Empty;
            switch (((AxisUnitSetting)p_unitCD))
            {
                case AxisUnitSetting.Pulse:
                    return "pulse";

                case AxisUnitSetting.Um:
                    return "um";

                case AxisUnitSetting.Um2:
                    return "um";

                case AxisUnitSetting.Inch:
                    return "inch";

                case AxisUnitSetting.Inch2:
                    return "inch";

                case AxisUnitSetting.Degree:
                    return "degree";

                case AxisUnitSetting.Degree2:
                    return "degree";
            }
            return str;
        }

        /// <summary>
        /// Speed names with a per-second suffix for the same integer codes as
        /// getUnitNameSpeedByOuterCD; unknown codes give an empty string.
        /// </summary>
        public static string getUnitNameSpeedByOuterCDWithPerSecond(int p_unitCD)
        {
            string str = string.Empty;
            switch (p_unitCD)
            {
                case 0:
                    return "pulse/s";

                case 0x100:
                case 0x101:
                    return "um/s";

                case 0x200:
                case 0x201:
                    return "inch/s";

                case 0x300:
                case 0x301:
                    return "rev/s";
            }
            return str;
        }

        /// <summary>
        /// Maps the origin return method to its display constant; any value not listed gives a row
        /// of dashes instead of an empty string.
        /// </summary>
        public static string getOriginReturnCodeName(CommonConst.OrigineReturnCode p_originReturnCode)
        {
            string str = string.Empty;
            switch (p_originReturnCode)
            {
                case CommonConst.OrigineReturnCode.Dog1:
                    return CommonConst.TORIGINE_RETURN_CODE_NAME.DOG1;

                case CommonConst.OrigineReturnCode.Dog2:
                    return CommonConst.TORIGINE_RETURN_CODE_NAME.DOG2;

                case CommonConst.OrigineReturnCode.Dog3:
                    return CommonConst.TORIGINE_RETURN_CODE_NAME.DOG3;

                case CommonConst.OrigineReturnCode.Dog4:
                    return CommonConst.TORIGINE_RETURN_CODE_NAME.DOG4;

                case CommonConst.OrigineReturnCode.Limit1:
                    return CommonConst.TORIGINE_RETURN_CODE_NAME.LIMIT1;

                case CommonConst.OrigineReturnCode.Limit2:
                    return CommonConst.TORIGINE_RETURN_CODE_NAME.LIMIT2;

                case CommonConst.OrigineReturnCode.Origin:
                    return CommonConst.TORIGINE_RETURN_CODE_NAME.ORIGIN;

                case CommonConst.OrigineReturnCode.ContactStopper1:
                    return CommonConst.TORIGINE_RETURN_CODE_NAME.CONTACTSTOPPER1;

                case CommonConst.OrigineReturnCode.ContactStopper2:
                    return CommonConst.TORIGINE_RETURN_CODE_NAME.CONTACTSTOPPER2;

                case CommonConst.OrigineReturnCode.DataSet:
                    return CommonConst.TORIGINE_RETURN_CODE_NAME.DATASET;
            }
            return "--------";
        }

        /// <summary>
        /// Turns a language index 0 to 9 into the language name and code stored in App; any other
        /// index returns false and leaves both App values as they were.
        /// </summary>
        public static bool InitialLanguageName(short p_langCd)
        {
            bool flag = true;
            try
            {
                switch (p_langCd)
                {
                    case 0:
                        App.Reg_Language = "English";
                        // The codes set here are the same ones SetLanguage assigns for the same
                        // language name, so either path gives matching App.EtherCatLanguage
                        // values.
                        App.EtherCatLanguage = 0x409;
                        break;

                    case 1:
                        App.Reg_Language = "Japanese";
                        App.EtherCatLanguage = 0x411;
                        break;

                    case 2:
                        App.Reg_Language = "Chinese_s";
                        App.EtherCatLanguage = 0x804;
                        break;

                    case 3:
                        App.Reg_Language = "Chinese_t";
                        App.EtherCatLanguage = 0x404;
                        break;

                    case 4:
                        App.Reg_Language = "Korean";
                        App.EtherCatLanguage = 0x412;
                        break;

                    case 5:
                        App.Reg_Language = "Spanish";
                        App.EtherCatLanguage = 0x40a;
                        break;

                    case 6:
                        App.Reg_Language = "Italian";
                        App.EtherCatLanguage = 0x410;
                        break;

                    case 7:
                        App.Reg_Language = "German";
                        App.EtherCatLanguage = 0x407;
                        break;

                    case 8:
                        App.Reg_Language = "French";
                        App.EtherCatLanguage = 0x40c;
                        break;

                    case 9:
                        App.Reg_Language = "Thai";
                        App.EtherCatLanguage = 0x41e;
                        break;

                    default:
                        flag = false;
                        break;
                }
            }
            catch (Exception exception)
            {
                flag = false;
                ProcException(exception, true);
            }
            return flag;
        }

        /// <summary>
        /// Sets App.EtherCatLanguage and the current thread's culture and UI culture from a
        /// language name; an unknown name falls back to English, and App.Reg_Language itself is not
        /// changed here.
        /// </summary>
        public static void SetLanguage(string p_sLanguage)
        {
            string name = string.Empty;
            try
            {
                switch (p_sLanguage)
                {
                    case "Japanese":
                        App.EtherCatLanguage = 0x411;
                        name = "ja-JP";
                        break;

                    case "English":
                        App.EtherCatLanguage = 0x409;
                        name = "en-US";
                        break;

                    case "Chinese_s":
                        App.EtherCatLanguage = 0x804;
                        name = "zh-CN";
                        break;

                    case "Chinese_t":
                        App.EtherCatLanguage = 0x404;
                        name = "zh-TW";
                        break;

                    case "Korean":
                        App.EtherCatLanguage = 0x412;
                        name = "ko-KR";
                        break;

                    case "Spanish":
                        App.EtherCatLanguage = 0x40a;
                        name = "es-ES";
                        break;

                    case "Italian":
                        App.EtherCatLanguage = 0x410;
                        name = "it-IT";
                        break;

                    case "German":
                        App.EtherCatLanguage = 0x407;
                        name = "de-DE";
                        break;

                    case "French":
                        App.EtherCatLanguage = 0x40c;
                        name = "fr-FR";
                        break;

                    case "Thai":
                        App.EtherCatLanguage = 0x41e;
                        name = "th-TH";
                        break;

                    default:
                        App.EtherCatLanguage = 0x409;
                        name = "en-US";
                        break;
                }
                // Every branch of the switch assigns a culture name, so both cultures are set
                // whenever the switch completes.
                if (!string.IsNullOrEmpty(name))
                {
                    // Only the calling thread is affected, so culture-dependent formatting and
                    // resource lookups elsewhere in this class follow it only when they run on
                    // that thread.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(name);
                }
            }
            catch (Exception exception)
            {
                ProcException(exception, true);
            }
        }

        /// <summary>
        /// For any language other than Japanese or English, replaces the dock manager and editor
        /// library's built-in texts with the application's resource strings; for those two
        /// languages the library keeps its own texts.
        /// </summary>
        public static void SetInfragisticsResourceLanguage()
        {
            // The test reads App.Reg_Language, so it gives the intended result only after that
            // value has been set, for example by InitialLanguageName.
            if (!(App.Reg_Language == "Japanese") && !(App.Reg_Language == "English"))
            {
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("CloseAllButThisPaneMenuItem", Resources.CloseAllButThisPaneMenuItem);
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("CloseButtonToolTip", Resources.CloseButtonToolTip);
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("ClosePaneMenuItem", Resources.ClosePaneMenuItem);
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("DockablePaneMenuItem", Resources.DockablePaneMenuItem);
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("DocumentFilesMenuToolTip", Resources.DocumentFilesMenuToolTip);
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("DocumentPaneMenuItem", Resources.DocumentPaneMenuItem);
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("DocumentShowNavigatorToolTip", Resources.DocumentShowNavigatorToolTip);
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("FloatingPaneMenuItem", Resources.FloatingPaneMenuItem);
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("HidePaneMenuItem", Resources.HidePaneMenuItem);
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("MoveToNewHorizontalGroupPaneMenuItem", Resources.MoveToNewHorizontalGroupPaneMenuItem);
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("MoveToNewVerticalGroupPaneMenuItem", Resources.MoveToNewVerticalGroupPaneMenuItem);
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("MoveToNextGroupPaneMenuItem", Resources.MoveToNextGroupPaneMenuItem);
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("MoveToPreviousGroupPaneMenuItem", Resources.MoveToPreviousGroupPaneMenuItem);
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("PaneNavigatorActiveFilesLabel", Resources.PaneNavigatorActiveFilesLabel);
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("PaneNavigatorActiveToolWindowsLabel", Resources.PaneNavigatorActiveToolWindowsLabel);
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("PinButtonToolTip", Resources.PinButtonToolTip);
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("PinPaneMenuItem", Resources.PinPaneMenuItem);
                Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("PositionMenuToolTip", Resources.PositionMenuToolTip);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("IllegalOperationMessageAtLastCharacter", Resources.IllegalOperationMessageAtLastCharacter);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("IllegalOperationMessageCannotDelete", Resources.IllegalOperationMessageCannotDelete);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("IllegalOperationMessageCannotMoveToPrevCharacter", Resources.IllegalOperationMessageCannotMoveToPrevCharacter);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("IllegalOperationMessageGeneral", Resources.IllegalOperationMessageGeneral);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("IllegalOperationMessageNoMaskSpecified", Resources.IllegalOperationMessageNoMaskSpecified);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("IllegalOperationMessageNoNextEditSection", Resources.IllegalOperationMessageNoNextEditSection);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("IllegalOperationMessageNoPrevCharacter", Resources.IllegalOperationMessageNoPrevCharacter);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("IllegalOperationMessageNoPrevEditableCharacter", Resources.IllegalOperationMessageNoPrevEditableCharacter);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("IllegalOperationMessageNoPrevEditSection", Resources.IllegalOperationMessageNoPrevEditSection);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("LMSG_ValueConstraint_CannotConvert", Resources.LMSG_ValueConstraint_CannotConvert);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("LMSG_ValueConstraint_Enumeration", Resources.LMSG_ValueConstraint_Enumeration);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("LMSG_ValueConstraint_FixedValue", Resources.LMSG_ValueConstraint_FixedValue);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("LMSG_ValueConstraint_InvalidValue", Resources.LMSG_ValueConstraint_InvalidValue);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("LMSG_ValueConstraint_MaxExclusive", Resources.LMSG_ValueConstraint_MaxExclusive);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("LMSG_ValueConstraint_MaxInclusive", Resources.LMSG_ValueConstraint_MaxInclusive);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("LMSG_ValueConstraint_MaxLength", Resources.LMSG_ValueConstraint_MaxLength);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("LMSG_ValueConstraint_MinExclusive", Resources.LMSG_ValueConstraint_MinExclusive);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("LMSG_ValueConstraint_MinInclusive", Resources.LMSG_ValueConstraint_MinInclusive);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("LMSG_ValueConstraint_MinLength", Resources.LMSG_ValueConstraint_MinLength);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("LMSG_ValueConstraint_Nullable", Resources.LMSG_ValueConstraint_Nullable);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("LMSG_ValueConstraint_OutOfRange", Resources.LMSG_ValueConstraint_OutOfRange);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("LMSG_ValueConstraint_RegexPattern", Resources.LMSG_ValueConstraint_RegexPattern);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("MaskValidationErrorInputDoesNotMatchMask", Resources.MaskValidationErrorInputDoesNotMatchMask);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("MaskValidationErrorInvalidDate", Resources.MaskValidationErrorInvalidDate);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("MaskValidationErrorInvalidDayOfMonth", Resources.MaskValidationErrorInvalidDayOfMonth);
                Infragistics.Windows.Editors.Resources.Customizer.SetCustomizedString("TodayButtonCaption", Resources.TodayButtonCaption);
            }
        }

        /// <summary>
        /// Checks whether a code equals the value of any public static member of the model-code
        /// type, by reflection, so a model added there is accepted here without other changes.
        /// </summary>
        public static bool IsValidModelCode(short p_ModelCode)
        {
            Type type = typeof(CommonConst.TKISYU_CD);
            CommonConst.TKISYU_CD tkisyu_cd = default(CommonConst.TKISYU_CD);
            MemberInfo[] members = type.GetMembers(BindingFlags.Public | BindingFlags.Static);
            for (int i = 0; i < members.Length; i++)
            {
                // The instance passed to GetValue is ignored for static fields; each field value
                // is unboxed as short, so the fields are expected to be short values.
                if (((short)type.GetField(members[i].Name).GetValue(tkisyu_cd)) == p_ModelCode)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks up an axis number in the AXIS_NO table and returns its position through o_nIndex;
        /// a missing number gives false and -1.
        /// </summary>
        public static bool CheckAxiNo(int p_AxisNo, out int o_nIndex)
        {
            bool flag = false;
            int num = 0;
            o_nIndex = -1;
            try
            {
                // Array.IndexOf compares with object.Equals against the boxed int, so only
                // elements that are boxed ints with the same value match.
                num = Array.IndexOf(CommonConst.AXIS_NO, (object)p_AxisNo);
                if (num >= 0)
                {
                    o_nIndex = num;
                    flag = true;
                }
            }
            catch (Exception exception)
            {
                ProcException(exception, true);
            }
            return flag;
        }

        /// <summary>
        /// Common exception handler for this class: when dispMessage is true it shows a generic
        /// error message box, and any exception raised while doing so is swallowed so the handler
        /// itself never throws.
        /// </summary>
        public static void ProcException(Exception ex, bool dispMessage = true)
        {
            try
            {
                string.Concat(new object[] { ex.ToString(), "\n", ex.StackTrace.ToString().Trim() });
                if (dispMessage)
                {
                    MessageBox.Show(Resources.DM0000_04_00050 + "(Exception)", "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends one line, prefixed with local date and time to seven fractional digits and a
        /// comma, to the log file in UTF-8; an empty folder means the current directory, and
        /// exceptions reach the caller instead of giving false.
        /// </summary>
        public static bool WriteLogFile(string strLogFilePath, string strLogFileName, string strWriteData)
        {
            bool flag = false;
            string path = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(strLogFilePath))
                {
                    strLogFilePath = Directory.GetCurrentDirectory();
                }
                // In a custom format, "/" and ":" are the culture's date and time separators, so
                // the prefix text follows the thread culture set by SetLanguage.
                strWriteData = DateTime.Now.ToString("yyyy/MM/dd,HH:mm:ss.fffffff,") + strWriteData;
                using (StreamWriter writer = new StreamWriter(Path.Combine(strLogFilePath, strLogFileName), true, Encoding.GetEncoding("utf-8")))
                {
                    // The writer is flushed before both usings dispose, so the line is on disk
                    // when the method returns true.
                    using (TextWriter writer2 = TextWriter.Synchronized(writer))
                    {
                        writer2.WriteLine(strWriteData);
                        writer2.Flush();
                    }
                }
                flag = true;
            }
            catch
            {
                throw;
            }
            return flag;
        }

        /// <summary>
        /// Same contract as WriteLogFile without the synchronized wrapper; the finally block closes
        /// the writer even when writing throws.
        /// </summary>
        public static bool WriteLogFile_Org(string strLogFilePath, string strLogFileName, string strWriteData)
        {
            bool flag = false;
            StreamWriter writer = null;
            string path = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(strLogFilePath))
                {
                    strLogFilePath = Directory.GetCurrentDirectory();
                }
                strWriteData = DateTime.Now.ToString("yyyy/MM/dd,HH:mm:ss.fffffff,") + strWriteData;
                writer = new StreamWriter(Path.Combine(strLogFilePath, strLogFileName), true, Encoding.GetEncoding("utf-8"));
                writer.WriteLine(strWriteData);
                flag = true;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
            return flag;
        }

        /// <summary>
        /// Returns the assembly title, reading it once and caching it in m_applicationName.
        /// </summary>
        public static string GetApplicationName()
        {
            if (string.IsNullOrEmpty(m_applicationName))
            {
                try
                {
                    // When the assembly has no title attribute, the cast yields null and reading
                    // Title throws, so the catch shows a message and the cache stays empty, which
                    // repeats the lookup and message on every later call.
                    m_applicationName = ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute))).Title;
                }
                catch (Exception exception)
                {
                    ProcException(exception, true);
                    m_applicationName = string.Empty;
                }
            }
            return m_applicationName;
        }

        /// <summary>
        /// Reads a typed setting: the cache is checked first, then appSettings, and a value that
        /// parses is cached; result is changed only on success, and any failure gives false.
        /// </summary>
        public static bool GetInitialValue<T>(string key, ref T result)
        {
            try
            {
                if (string.IsNullOrEmpty(key))
                {
                    return false;
                }
                object obj2;
                if (m_initialValueDictionary.TryGetValue(key, out obj2))
                {
                    // If the same key was cached earlier as a different type, this cast throws and
                    // the outer catch returns false.
                    result = (T)obj2;
                    return true;
                }
                string str = ConfigurationManager.AppSettings[key];
                // A key that is not in appSettings gives null, as opposed to a present key with an
                // empty value, which is passed on to the parser.
                if (str == null)
                {
                    return false;
                }
                if (TryParse<T>(str, ref result))
                {
                    m_initialValueDictionary[key] = result;
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Converts a string to T through the type's TypeConverter; a null string or any conversion
        /// exception gives false and leaves result unchanged.
        /// </summary>
        public static bool TryParse<T>(string src, ref T result)
        {
            try
            {
                if (src != null)
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
                    if (converter != null)
                    {
                        result = (T)converter.ConvertFromString(src);
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Makes sure the per-user work folder exists and returns its path with a trailing
        /// backslash; returns 0 on success, or -1 with an empty path on any failure.
        /// </summary>
        public static int createWorkFolder(ref string pathWorkFolder)
        {
            int num = -1;
            try
            {
                // An empty path from getWorkFolderPath makes complementPath throw, which ends in
                // the catch and -1.
                string workFolderPath = complementPath(getWorkFolderPath());
                if (!Directory.Exists(workFolderPath))
                {
                    Directory.CreateDirectory(workFolderPath);
                }
                pathWorkFolder = workFolderPath;
                num = 0;
            }
            catch (Exception)
            {
                pathWorkFolder = string.Empty;
            }
            return num;
        }

        /// <summary>
        /// Joins the current user's local application data folder with a fixed relative subfolder;
        /// any exception gives an empty string.
        /// </summary>
        public static string getWorkFolderPath()
        {
            string str = string.Empty;
            try
            {
                str = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Lorvolin-ID SOLSAVIA Control\Control Motion Integrator");
            }
            catch (Exception)
            {
                str = string.Empty;
            }
            return str;
        }

        /// <summary>
        /// Same steps as createWorkFolder for the upload temporary folder stored in App; a null or
        /// empty App path throws inside complementPath and returns -1.
        /// </summary>
        public static int createWorkFolderForTempFiles_Upload(ref string pathWorkFolder)
        {
            int num = -1;
            try
            {
                string workFolderPathForTmpFiles_Upload = complementPath(getWorkFolderPathForTmpFiles_Upload());
                if (!Directory.Exists(workFolderPathForTmpFiles_Upload))
                {
                    Directory.CreateDirectory(workFolderPathForTmpFiles_Upload);
                }
                pathWorkFolder = workFolderPathForTmpFiles_Upload;
                num = 0;
            }
            catch (Exception)
            {
                pathWorkFolder = string.Empty;
            }
            return num;
        }

        /// <summary>
        /// Returns App.UsersTmpDataFolderForUpload as stored, with no trailing separator added.
        /// </summary>
        public static string getWorkFolderPathForTmpFiles_Upload()
        {
            string usersTmpDataFolderForUpload = string.Empty;
            try
            {
                usersTmpDataFolderForUpload = App.UsersTmpDataFolderForUpload;
            }
            catch (Exception)
            {
                usersTmpDataFolderForUpload = string.Empty;
            }
            return usersTmpDataFolderForUpload;
        }

        /// <summary>
        /// Same steps as createWorkFolder for the download temporary folder stored in App.
        /// </summary>
        public static int createWorkFolderForTempFiles_Download(ref string pathWorkFolder)
        {
            int num = -1;
            try
            {
                string workFolderPathForTmpFiles_Download = complementPath(getWorkFolderPathForTmpFiles_Download());
                if (!Directory.Exists(workFolderPathForTmpFiles_Download))
                {
                    Directory.CreateDirectory(workFolderPathForTmpFiles_Download);
                }
                pathWorkFolder = workFolderPathForTmpFiles_Download;
                num = 0;
            }
            catch (Exception)
            {
                pathWorkFolder = string.Empty;
            }
            return num;
        }

        /// <summary>
        /// Returns App.UsersTmpDataFolderForDownload as stored.
        /// </summary>
        public static string getWorkFolderPathForTmpFiles_Download()
        {
            string usersTmpDataFolderForDownload = string.Empty;
            try
            {
                usersTmpDataFolderForDownload = App.UsersTmpDataFolderForDownload;
            }
            catch (Exception)
            {
                usersTmpDataFolderForDownload = string.Empty;
            }
            return usersTmpDataFolderForDownload;
        }

        /// <summary>
        /// Same steps as createWorkFolder for the general temporary folder stored in App.
        /// </summary>
        public static int createWorkFolderForTempFiles(ref string pathWorkFolder)
        {
            int num = -1;
            try
            {
                string workFolderPathForTmpFiles = complementPath(getWorkFolderPathForTmpFiles());
                if (!Directory.Exists(workFolderPathForTmpFiles))
                {
                    Directory.CreateDirectory(workFolderPathForTmpFiles);
                }
                pathWorkFolder = workFolderPathForTmpFiles;
                num = 0;
            }
            catch (Exception)
            {
                pathWorkFolder = string.Empty;
            }
            return num;
        }

        /// <summary>
        /// Returns App.UsersTmpDataFolder as stored.
        /// </summary>
        public static string getWorkFolderPathForTmpFiles()
        {
            string usersTmpDataFolder = string.Empty;
            try
            {
                usersTmpDataFolder = App.UsersTmpDataFolder;
            }
            catch (Exception)
            {
                usersTmpDataFolder = string.Empty;
            }
            return usersTmpDataFolder;
        }

        /// <summary>
        /// Adds a backslash when the path does not already end with one, so "C:\a" becomes "C:\a\";
        /// an empty string throws because Substring gets a start of -1, and null throws as well.
        /// </summary>
        public static string complementPath(string p_strPath)
        {
            if (p_strPath.Substring(p_strPath.Length - 1, 1) != @"\")
            {
                return (p_strPath + @"\");
            }
            return p_strPath;
        }

        /// <summary>
        /// Word address to byte address, two bytes per word, so word 10 is byte 20.
        /// </summary>
        public static int convAddressWordToByte(int p_WordAddress)
        {
            return (p_WordAddress * 2);
        }

        /// <summary>
        /// Byte address to word address with integer division, so an odd byte 5 gives word 2 and -3
        /// gives -1, since division truncates toward zero.
        /// </summary>
        public static int convAddressByteToWord(int p_ByteAddress)
        {
            if (p_ByteAddress != 0)
            {
                return (p_ByteAddress / 2);
            }
            return 0;
        }

        /// <summary>
        /// Opens the PDF manual for the current language through the shell; returns true only when
        /// the file exists and was started.
        /// </summary>
        public static bool openManualFile(CommonConst.ManualKind p_ManualKind)
        {
            bool flag = false;
            try
            {
                string str = string.Empty;
                string str2 = string.Empty;
                // Both registry-style names and culture names are accepted; only Japanese, English
                // and simplified Chinese have a manual, and any other language returns false with
                // no message.
                switch (App.Reg_Language)
                {
                    case "Japanese":
                    case "ja-JP":
                        str2 = "JPN";
                        break;

                    case "English":
                    case "en-US":
                        str2 = "ENU";
                        break;

                    case "Chinese_s":
                    case "zh-CN":
                        str2 = "CHS";
                        break;

                    default:
                        str2 = string.Empty;
                        break;
                }
                if (str2 != string.Empty)
                {
                    // Only the ENG kind builds a file name, for example "CMIENU.pdf" for English;
                    // every other kind leaves it empty and returns false.
                    if (p_ManualKind != CommonConst.ManualKind.ENG)
                    {
                        str = string.Empty;
                    }
                    else
                    {
                        str = string.Format("CMI{0}.pdf", str2);
                    }
                    if (str != string.Empty)
                    {
                        // The manual is looked up in a Manual subfolder next to the executing
                        // assembly.
                        string fileName = complementPath(getAppPath()) + @"Manual\" + str;
                        if (File.Exists(fileName))
                        {
                            using (Process process = new Process())
                            {
                                process.StartInfo.FileName = fileName;
                                process.StartInfo.UseShellExecute = true;
                                // With shell execute, the PDF opens in whatever program the system
                                // associates with it; Close only releases this Process object and
                                // does not stop that program.
                                process.Start();
                                process.Close();
                            }
                            flag = true;
                        }
                        else
                        {
                            // A missing file is reported with its full path and returns false.
                            MessageBox.Show(Resources.DM1001_04_00190 + fileName, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }
                }
            }
            catch
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Maps the settings model's revision-check value onto the matching view model value; any
        /// value not listed becomes Disabled.
        /// </summary>
        public static MainDialogViewModel.RevisionCheck ConvertRevisionCheckCMItoEC(CMIntegrator.Models.McCommonSetting.RevisionCheck cmiRevision)
        {
            switch (cmiRevision)
            {
                case CMIntegrator.Models.McCommonSetting.RevisionCheck.Disabled:
                    return MainDialogViewModel.RevisionCheck.Disabled;

                case CMIntegrator.Models.McCommonSetting.RevisionCheck.AllAxesCommonSettings_Equal:
                    return MainDialogViewModel.RevisionCheck.Equal;

                case CMIntegrator.Models.McCommonSetting.RevisionCheck.AllAxesCommonSettings_GreaterEqual:
                    return MainDialogViewModel.RevisionCheck.GreaterEqual;

                case CMIntegrator.Models.McCommonSetting.RevisionCheck.AllAxesCommonSettings_LesserEqual:
                    return MainDialogViewModel.RevisionCheck.LesserEqual;

                case CMIntegrator.Models.McCommonSetting.RevisionCheck.IndividualAxisSetting:
                    return MainDialogViewModel.RevisionCheck.IndividualAxisSetting;
            }
            return MainDialogViewModel.RevisionCheck.Disabled;
        }

        /// <summary>
        /// Starts a program through the shell with the elevation verb, so the system asks the user
        /// for administrator rights; returns false when the file is missing or starting fails.
        /// </summary>
        public static bool RunWithAdministratorRights(string p_exeName, string p_arg, bool isEndWait)
        {
            if (!File.Exists(p_exeName))
            {
                return false;
            }
            ProcessStartInfo info = new ProcessStartInfo();
            info.UseShellExecute = true;
            info.FileName = p_exeName;
            // The runas verb only works with UseShellExecute set to true, which is set above.
            info.Verb = "runas";
            info.Arguments = p_arg;
            try
            {
                Process process = Process.Start(info);
                if (isEndWait)
                {
                    // When isEndWait is true the caller is blocked until the started program
                    // exits.
                    process.WaitForExit();
                }
            }
            catch (Win32Exception)
            {
                return false;
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts a program through the shell without elevation and hands back the Process object,
        /// which the caller owns and should dispose; p_RunProcess stays null when the file is
        /// missing or starting throws.
        /// </summary>
        public static bool RunApplication(string p_exeName, string p_arg, bool isEndWait, out Process p_RunProcess)
        {
            p_RunProcess = null;
            if (!File.Exists(p_exeName))
            {
                return false;
            }
            ProcessStartInfo info = new ProcessStartInfo();
            info.UseShellExecute = true;
            info.FileName = p_exeName;
            info.Arguments = p_arg;
            try
            {
                p_RunProcess = Process.Start(info);
                if (isEndWait)
                {
                    p_RunProcess.WaitForExit();
                }
            }
            catch (Win32Exception)
            {
                return false;
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lets the UI thread process pending work before continuing: a nested dispatcher frame
        /// runs until a Background-priority callback ends it, so all queued work at higher
        /// priority, such as rendering and input, is handled first.
        /// </summary>
        public static void DisplayDoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            DispatcherOperationCallback callback = delegate (object obj)
            {
                ((DispatcherFrame)obj).Continue = false;
                return null;
            };
            // The callback must be queued before PushFrame, since PushFrame blocks until the
            // frame's Continue becomes false.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, callback, frame);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Returns the horizontal and vertical scale from device-independent units to device
        /// pixels, for example 1.5 at 144 DPI, where 96 DPI gives 1.0.
        /// </summary>
        public static Point GetDpiScaleFactor(Visual visual)
        {
            PresentationSource source = PresentationSource.FromVisual(visual);
            // A visual not yet connected to a window has no presentation source, so 1.0 in both
            // directions is returned instead.
            if ((source != null) && (source.CompositionTarget != null))
            {
                return new Point(source.CompositionTarget.TransformToDevice.M11, source.CompositionTarget.TransformToDevice.M22);
            }
            return new Point(1.0, 1.0);
        }

        /// <summary>
        /// True when value divided by magnification is a whole number in int range: 1500 / 100
        /// gives "15" and true, 1550 / 100 gives "15.5" and false; a magnification of zero throws
        /// to the caller.
        /// </summary>
        public static bool TryParseInt(this decimal value, decimal magnification)
        {
            int num = 0;
            // Both ToString and int.TryParse use the current thread culture, so the check relies
            // on the text round-tripping through that culture.
            if (int.TryParse((value / magnification).ToString(), out num))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the volume serial number of the drive that holds the system folder through WMI;
        /// any failure gives false and an empty string.
        /// </summary>
        public static bool GetSystemInstallDriveVolumeSerialNumber(out string p_strVolumeSerialNumber)
        {
            p_strVolumeSerialNumber = string.Empty;
            bool flag = false;
            try
            {
                // The path root such as "C:\" is reduced to "C:", the form used as the key of a
                // Win32_LogicalDisk object path.
                string str = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)).Replace(@"\", string.Empty);
                ManagementObject mo = new ManagementObject(@"Win32_LogicalDisk=""" + str + @"""");
                // The WMI object is bound on this first property read, so a bad path or WMI error
                // surfaces here and ends in the catch.
                p_strVolumeSerialNumber = (string)mo.Properties["VolumeSerialNumber"].Value;
                flag = true;
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 値の指定ビットがONか(CMTimeChart：ロギングの起動フラグ、ロギングモニタ)
        /// </summary>
        /// <param name="p_numFlagValue">フラグの値(short, ushort)</param>
        /// <param name="p_numCheckBit">ビット位置(0～15)</param>
        /// <returns>ONでtrue</returns>
        public static bool checkBitFlag(int p_numFlagValue, ushort p_numCheckBit)
        {
            // The int is cut to its low 16 bits before the check, so 0x10001 is tested as 0x0001.
            return EcResources.EcFuncs.checkBitFlag((ushort)p_numFlagValue, p_numCheckBit);
        }

        /// <summary>
        /// 0xAARRGGBB の値を色にする
        /// </summary>
        /// <param name="p_argb">0xAARRGGBB</param>
        /// <returns>色</returns>
        public static Color ConvUintToColor(uint p_argb)
        {
            // Each shift moves one byte to the bottom and the byte cast drops the rest, so
            // 0x80112233 gives alpha 0x80, red 0x11, green 0x22 and blue 0x33.
            return Color.FromArgb((byte)(p_argb >> 24), (byte)(p_argb >> 16), (byte)(p_argb >> 8), (byte)p_argb);
        }

        /// <summary>
        /// 番号ごとに異なる描画色(16色を繰り返す)
        /// </summary>
        /// <param name="p_index">番号(0～)</param>
        /// <returns>色</returns>
        public static Color GetRgbColorFromIndex(int p_index)
        {
            uint[] colors = new uint[]
            {
                0xFFFF0000u, 0xFF00C000u, 0xFF0080FFu, 0xFFFFFF00u, 0xFFFF00FFu, 0xFF00FFFFu, 0xFFFF8000u, 0xFF8000FFu,
                0xFF80FF80u, 0xFFFF8080u, 0xFF8080FFu, 0xFFC0C000u, 0xFF00C0C0u, 0xFFC000C0u, 0xFFC0C0C0u, 0xFF804000u,
            };
            // The index wraps every 16 entries, so 17 gives the second color and a negative index
            // uses its absolute value; int.MinValue makes Math.Abs throw an OverflowException.
            return ConvUintToColor(colors[Math.Abs(p_index) % colors.Length]);
        }

        /// <summary>
        /// 要素自身から親へたどり、型名が一致する最初の要素を返す
        /// </summary>
        /// <param name="p_child">要素</param>
        /// <param name="p_typeName">親の型名(例："ScrollBar")</param>
        /// <returns>一致する親、なければnull</returns>
        public static DependencyObject FindParent(DependencyObject p_child, string p_typeName)
        {
            // The search starts with the element itself, so an element whose own type name matches
            // is returned.
            DependencyObject parent = p_child;
            while (parent != null)
            {
                // Only the runtime type's short name is compared, without namespace, so a type
                // derived from the named one does not match.
                if (parent.GetType().Name == p_typeName)
                {
                    return parent;
                }
                // Visual and 3D elements are walked through the visual tree and all others through
                // the logical tree, so content elements that have no visual parent can still reach
                // their container.
                parent = (parent is Visual || parent is System.Windows.Media.Media3D.Visual3D)
                    ? VisualTreeHelper.GetParent(parent)
                    : LogicalTreeHelper.GetParent(parent);
            }
            return null;
        }
    }
}
