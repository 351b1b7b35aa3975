/*
 * Helpers that pack and unpack LZH archives by passing a command string to the native Unlha
 * function, convert between byte arrays and 16-bit word arrays, read and write whole binary files,
 * and delete a folder tree with retries. The archive, conversion and file methods send caught
 * exceptions to CommonFunc.ProcException; out parameters are set to null and zero first, so those
 * values are what remain if the work fails and the handler returns. DirectoryForceDelete swallows
 * its errors and never reports failure.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace CMIntegrator.Common
{
    /// <summary>
    /// ファイル操作クラス
    /// </summary>
    public static class FileOperationManager
    {
        private const string ZIPEXTENSION = ".lzh";
        /// <summary>
        /// Switch string placed right after the command letter in both the pack and restore
        /// commands.
        /// </summary>
        private const string LHA_OPTION = "-y1 -n1 -jsb0 -gm0";

        // *********************************************************************
        // ¡ LZH関連で使用しているDLLのインポート
        // *********************************************************************
        [DllImport("unlha32.dll")]
        private static extern int Unlha(Int32 hwnd, String szCmdLine, String szOutput, Int32 dwSize);

        /// <summary>
        /// lzh 圧縮処理
        /// </summary>
        /// <param name="lzhFile">圧縮先ファイル名</param>
        /// <param name="path">圧縮元パス</param>
        /// <param name="targetFile">対象ファイル</param>
        /// <exception cref="System.Exception">Exception</exception>
        public static bool LzhPack(string lzhFile, string path, string targetFile)
        {
            Boolean funcResult = false;
            try
            {
                // Builds a command of the form: a, the options, the quoted archive path, the
                // quoted base folder with a trailing backslash, then targetFile as given, ending
                // in a NUL character. For example, lzhFile "d.lzh", path "C:\w" and targetFile
                // "*.txt" give a <options> "C:\w\d.lzh" "C:\w\" *.txt.
                string cmd = "a " + LHA_OPTION + " " + Convert.ToString('"') + path + @"\" + lzhFile + Convert.ToString('"') + " " + Convert.ToString('"') + path + @"\" + Convert.ToString('"') + " " + targetFile + "\0";
                // No window handle and no output buffer are passed. Only -1 counts as failure; any
                // other return value is treated as success.
                if (Unlha(0, cmd, null, 0) == -1)
                {
                    return false;
                }

                funcResult = true;
            }
            catch (Exception ex)
            {
                // This also catches load errors raised by the DllImport call, such as a missing
                // unlha32.dll.
                CommonFunc.ProcException(ex, true);
            }

            return funcResult;
        }

        /// <summary>
        /// lzh 解凍処理
        /// </summary>
        /// <param name="p_sPath"></param>
        /// <param name="p_sTargetFile"></param>
        /// <param name="p_sMeltTargetFolder"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception">Exception</exception>
        public static bool LzhRestore(string p_sPath, string p_sTargetFile, string p_sMeltTargetFolder)
        {
            Boolean funcResult = false;
            try
            {
                // Extract command: x, the options, the quoted archive p_sPath\p_sTargetFile, then
                // the quoted destination folder with a trailing backslash. No file list is given.
                string cmd = "x " + LHA_OPTION + " " + Convert.ToString('"') + p_sPath + @"\" + p_sTargetFile + Convert.ToString('"') + " " + Convert.ToString('"') + p_sMeltTargetFolder + @"\" + Convert.ToString('"') + "\0";
                if (Unlha(0, cmd, null, 0) == -1)
                {
                    return false;
                }

                funcResult = true;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }

            return funcResult;
        }

        /// <summary>
        /// Byte列をWord列に変換
        /// </summary>
        /// <param name="p_ByteData">入力ByteData</param>
        /// <param name="p_WordData">出力WordData</param>
        /// <param name="p_WordLength">変数長</param>
        public static void ByteToWord(Byte[] p_ByteData, out UInt16[] p_WordData, out int p_WordLength)
        {
            p_WordData = null;
            p_WordLength = 0;
            try
            {
                // Integer division drops an odd trailing byte. For example, 5 input bytes give 2
                // words, and byte 4 is ignored. A null input throws here and is handled by the
                // catch block.
                p_WordData = new UInt16[p_ByteData.Length / 2];
                for (int i = 0; i < p_WordData.Length; i++)
                {
                    // BitConverter uses the machine's byte order. On a little-endian machine, the
                    // bytes 0x34, 0x12 become 0x1234.
                    p_WordData[i] = BitConverter.ToUInt16(p_ByteData, (i * 2));
                }
                p_WordLength = p_WordData.Length;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
        }

        /// <summary>
        /// Word列をByte列に変換
        /// </summary>
        /// <param name="p_WordData">入力WordData</param>
        /// <param name="p_ByteData">出力ByteData</param>
        /// <param name="p_ByteLength">出力長</param>
        public static void WordToByte(Int16[] p_WordData, out Byte[] p_ByteData, out int p_ByteLength)
        {
            p_ByteData = null;
            p_ByteLength = 0;
            try
            {
                // Each signed Int16 takes two bytes at offset index*2. The input is Int16, not the
                // UInt16 that ByteToWord produces, so its output must be cast before it is passed
                // back in.
                p_ByteData = new Byte[p_WordData.Length * 2];
                for (int index = 0; index < p_WordData.Length; index++)
                {
                    // On a little-endian machine, -2 (0xFFFE) is written as FE FF.
                    Array.Copy(BitConverter.GetBytes(p_WordData[index]), 0, p_ByteData, index * 2, 2);
                }
                p_ByteLength = p_ByteData.Length;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
        }

        /// <summary>
        /// バイナリファイル書き込み
        /// </summary>
        /// <param name="p_FilePath">書き込み用ファイルパス</param>
        /// <param name="p_WriteData">書き込みデータ</param>
        public static void FileWriteByteData(String p_FilePath, Byte[] p_WriteData)
        {
            FileStream fs = null;

            try
            {
                // FileMode.Create replaces an existing file, so its old contents are discarded.
                fs = new FileStream(p_FilePath, FileMode.Create);
                BinaryWriter bw = new BinaryWriter(fs);

                bw.Write(p_WriteData);

                fs.Close();
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
            finally
            {
                // Closes the stream if an exception skipped the earlier Close. Closing a stream
                // that is already closed has no effect.
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// ファイル読み込み
        /// </summary>
        /// <param name="p_sFileFullPath">ファイルパス</param>
        /// <param name="p_FileData">読み込んだデータ</param>
        public static void ReadFileBynary(String p_sFileFullPath, out byte[] p_FileData)
        {
            p_FileData = null;
            FileStream rFs = null;
            try
            {
                //指定ファイルをFileStreamで開く
                rFs = new FileStream(p_sFileFullPath, FileMode.Open, FileAccess.Read);

                // The buffer is sized to the whole file length, and the file is read with a single
                // Read call.
                Byte[] arrByteData = new byte[rFs.Length];

                //ストリームから配列に読み込む
                rFs.Read(arrByteData, 0, arrByteData.Length);

                //ストリームを閉じる
                rFs.Close();

                // The out parameter gets a copy of the read buffer.
                p_FileData = new byte[arrByteData.Length];
                arrByteData.CopyTo(p_FileData, 0);
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
            finally
            {
                if (rFs != null) rFs.Close();
            }
        }

        /// <summary>
        /// フォルダを強制的に削除します
        /// </summary>
        /// <param name="tgtDirectoryPath">削除対象フォルダパス</param>
        /// <param name="retryCount">削除失敗時再トライ回数</param>
        /// <param name="retryInterval">再トライ時ウエイト(ms)</param>
        public static void DirectoryForceDelete(string tgtDirectoryPath, int retryCount = 0, int retryInterval = 0)
        {
            // Each pass makes one full delete attempt. The loop repeats only after a failure while
            // retries remain.
            Boolean retryFlg = true;

            while (retryFlg)
            {
                try
                {
                    // A folder that does not exist ends the loop with no error, including on a
                    // retry after an earlier pass removed it.
                    if (Directory.Exists(tgtDirectoryPath) == false)
                    {
                        break;
                    }

                    // フォルダ内ファイルの削除
                    foreach (String file in Directory.GetFiles(tgtDirectoryPath))
                    {
                        // Resetting the attributes to Normal clears read-only flags so File.Delete
                        // can remove the file.
                        File.SetAttributes(file, FileAttributes.Normal);
                        File.Delete(file);
                    }

                    // フォルダ内フォルダの削除
                    foreach (String subDirectory in Directory.GetDirectories(tgtDirectoryPath))
                    {
                        // Subfolders get a single attempt because the recursive call uses the
                        // default counts. If a subfolder is left behind, the non-recursive
                        // Directory.Delete below throws, and this level retries.
                        DirectoryForceDelete(subDirectory);
                    }

                    // フォルダの削除
                    Directory.Delete(tgtDirectoryPath, false);

                    retryFlg = false;
                }
                catch (Exception)
                {
                    // Any exception is swallowed, so the caller cannot tell whether the delete
                    // succeeded.
                    retryFlg = true;
                }

                if (retryFlg)
                {
                    // There are retryCount + 1 attempts in total. With retryCount 2, the counter
                    // goes 1, 0, then -1 after the third failure, which stops the loop. The sleep
                    // still runs once after that final failure.
                    retryCount--;
                    if (retryCount < 0)
                    {
                        retryFlg = false;
                    }
                    // 再試行時ウエイト
                    System.Threading.Thread.Sleep(retryInterval);
                }
            }
        }
    }
}
