/*
 * Provides password-based AES encryption for files and strings, and can hide an encrypted file
 * behind a decoy file and later cut it back out. Each encrypt and decrypt method builds a fresh
 * Aes instance and fills its key and IV from GenerateKeyFromPassword. While SALTKEYWORD is
 * unchanged, the same password gives the same key and IV, so nothing besides the ciphertext has to
 * be stored. The file methods stream through 1024-byte buffers and report failure as false, while
 * the string methods let exceptions reach the caller. The decoy pair works in order: the
 * four-argument EncryptFile writes decoy, ciphertext and an 8-byte offset, and Separation reads
 * that offset back to extract the ciphertext for DecryptFile.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ControlLibrary
{
    public static class Crypt
    {

        #region 暗号化・復号化関連API

        /// <summary>
        /// Its UTF-8 bytes are the PBKDF2 salt for every derived key. The field is public and
        /// writable, so changing it at run time changes every key, and data encrypted before the
        /// change no longer decrypts with the same password.
        /// </summary>
        public static string SALTKEYWORD = "salt_length_8Byte_over";

        /// <summary>
        /// キー・IV 生成
        /// </summary>
        /// <param name="password">暗号化文字列</param>
        /// <param name="keySize">キーサイズ</param>
        /// <param name="key">キー</param>
        /// <param name="blockSize"></param>
        /// <param name="iv"></param>
        private static void GenerateKeyFromPassword(string password, int keySize, out byte[] key, int blockSize, out byte[] iv)
        {
            var saltBytes = Encoding.UTF8.GetBytes(SALTKEYWORD);
            // One PBKDF2 output covers both key and IV: with Aes.Create's usual 256-bit key and
            // 128-bit block this is (256 + 128) / 8 = 48 bytes.
            var keyBytesLength = (keySize + blockSize) / 8;
            // PBKDF2 with SHA-256 and 1000 iterations over the UTF-8 password; identical inputs
            // give identical bytes, which is what lets the decrypt methods rebuild the encryptor's
            // key and IV.
            var workBytes = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), saltBytes, 1000, HashAlgorithmName.SHA256, keyBytesLength);

            // The first keySize/8 bytes (32 in the example) become the key and the next
            // blockSize/8 (16) the IV, so the two ranges never overlap.
            key = workBytes.Take(keySize / 8).ToArray();
            iv = workBytes.Skip(keySize / 8).Take(blockSize / 8).ToArray();
        }

        /// <summary>
        /// ファイル暗号化
        /// </summary>
        /// <param name="sourceFile">暗号化元</param>
        /// <param name="destFile">暗号化先</param>
        /// <param name="password">暗号化文字列</param>
        /// <returns></returns>
        public static bool EncryptFile(string sourceFile, string destFile, string password)
        {
            using Aes aes = Aes.Create();
            // Aesオブジェクトを作る
            // キー自動生成
            GenerateKeyFromPassword(password, aes.KeySize, out var key, aes.BlockSize, out var iv);
            aes.Key = key;
            aes.IV = iv;

            ICryptoTransform? enc = null;
            try
            {
                // FileMode.Create truncates an existing destination, so a failure later in the
                // copy leaves a partial file there even though false is returned.
                using var inputFs = new FileStream(sourceFile, FileMode.Open, FileAccess.Read);
                using var outputFs = new FileStream(destFile, FileMode.Create, FileAccess.Write);
                // 暗号化準備
                enc = aes.CreateEncryptor();
                // Declared after the file streams, so it is disposed first at the end of the try
                // block; that disposal writes the final padded block into outputFs before outputFs
                // itself closes.
                using var encStream = new CryptoStream(outputFs, enc, CryptoStreamMode.Write);
                var buffer = new byte[1024];
                int ret;
                // Copies plaintext in chunks of up to 1024 bytes until Read returns 0 at end of
                // file; only the ret bytes actually read are passed on.
                while (0 < (ret = inputFs.Read(buffer, 0, buffer.Length)))
                {
                    encStream.Write(buffer, 0, ret);
                }
            }
            catch (Exception)
            {
                // 失敗したとき
                return false;
            }
            finally
            {
                // Runs after the using declarations inside try have been disposed, on both the
                // success and the failure path; enc is still null if the failure came before
                // CreateEncryptor.
                enc?.Dispose();
            }
            // 成功したとき
            return true;
        }

        /// <summary>
        /// ファイル復号化
        /// </summary>
        /// <param name="sourceFile">復号化対象</param>
        /// <param name="destFile">復号化ファイル</param>
        /// <param name="password">パスワード</param>
        /// <returns></returns>
        public static bool DecryptFile(string sourceFile, string destFile, string password)
        {
            using Aes aes = Aes.Create();
            // Aesオブジェクトを作る
            // キー自動生成
            GenerateKeyFromPassword(password, aes.KeySize, out var key, aes.BlockSize, out var iv);
            aes.Key = key;
            aes.IV = iv;

            ICryptoTransform? dec = null;
            try
            {
                using var inputFs = new FileStream(sourceFile, FileMode.Open, FileAccess.Read);
                using var outputFs = new FileStream(destFile, FileMode.Create, FileAccess.Write);
                // 復号化準備
                dec = aes.CreateDecryptor();
                // Decryption happens on read: ciphertext is pulled from inputFs and plain bytes
                // come out of decStream.
                using var decStream = new CryptoStream(inputFs, dec, CryptoStreamMode.Read);
                var buffer = new byte[1024];
                int ret;
                // Padding is checked when the stream reaches the last block. A mismatch, such as
                // one from a wrong password, raises a CryptographicException that is caught below,
                // and earlier blocks may already have been written to destFile by then.
                while (0 < (ret = decStream.Read(buffer, 0, buffer.Length)))
                {
                    outputFs.Write(buffer, 0, ret);
                }
            }
            catch (Exception)
            {
                // 失敗したとき
                return false;
            }
            finally
            {
                dec?.Dispose();
            }
            return true;
        }

        /// <summary>
        /// ファイル復号化
        /// </summary>
        /// <param name="sourceFile">復号化対象</param>
        /// <param name="password">パスワード</param>
        /// <returns></returns>
        public static string DecryptUTF8(string sourceFile, string password)
        {
            // GetTempFileName creates an empty file, which DecryptFile overwrites and the finally
            // block deletes whether or not decryption worked.
            var tmpPath = Path.GetTempFileName();
            var result = string.Empty;
            try
            {
                // A false from DecryptFile leaves result empty, so the return value is the same
                // for a failed decryption and for an empty plaintext.
                if (DecryptFile(sourceFile, tmpPath, password))
                {
                    result = File.ReadAllText(tmpPath, Encoding.UTF8);
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            finally
            {
                File.Delete(tmpPath);
            }
            return result;
        }

        /// <summary>
        /// 文字列暗号化
        /// </summary>
        /// <param name="sourceString">暗号化対象</param>
        /// <param name="password">パスワード</param>
        /// <returns></returns>
        public static string EncryptString(string sourceString, string password)
        {
            using var aes = Aes.Create();
            // Aesオブジェクトを作る
            // キー自動生成
            GenerateKeyFromPassword(password, aes.KeySize, out var key, aes.BlockSize, out var iv);
            aes.Key = key;
            aes.IV = iv;

            // 暗号化対象
            var bSourceString = Encoding.UTF8.GetBytes(sourceString);
            // 暗号化準備
            using var enc = aes.CreateEncryptor();
            // TransformFinalBlock pads to whole 16-byte blocks: 5 UTF-8 bytes become 16 bytes of
            // ciphertext, which Base64 turns into 24 characters, and an empty string still yields
            // one 16-byte block.
            var bEncryptString = enc.TransformFinalBlock(bSourceString, 0, bSourceString.Length);
            // 文字列に変換
            return Convert.ToBase64String(bEncryptString);
        }

        /// <summary>
        /// 文字列復号化
        /// </summary>
        /// <param name="sourceString">復号化対象</param>
        /// <param name="password">パスワード</param>
        /// <returns></returns>
        public static string DecryptString(string sourceString, string password)
        {
            using var aes = Aes.Create();
            // Aesオブジェクトを作る
            // キー自動生成
            GenerateKeyFromPassword(password, aes.KeySize, out var key, aes.BlockSize, out var iv);
            aes.Key = key;
            aes.IV = iv;

            // 暗号化対象
            var bSourceString = Convert.FromBase64String(sourceString);
            // 暗号化準備
            using var dec = aes.CreateDecryptor();
            // There is no try block here: invalid Base64 throws FormatException from the line
            // above, and bad padding, such as from a wrong password, throws from this call, both
            // straight to the caller.
            var bDecryptionString = dec.TransformFinalBlock(bSourceString, 0, bSourceString.Length);
            // 文字列に変換
            return Encoding.UTF8.GetString(bDecryptionString);
        }

        /// <summary>
        /// ファイルをダミーファイルにくっつける暗号化
        /// </summary>
        /// <param name="sourceFile">暗号化元</param>
        /// <param name="destFile">暗号化先</param>
        /// <param name="disguise">ダミー</param>
        /// <param name="password">暗号化文字列</param>
        /// <returns></returns>
        public static bool EncryptFile(string sourceFile, string destFile, string disguise, string password)
        {
            // Produces the layout [decoy bytes][ciphertext][8-byte decoy length]. The temp file
            // holds the ciphertext between the two copy steps, and the finally block deletes it,
            // also on the early false return.
            var tmpPath = Path.GetTempFileName();
            try
            {
                // ベースファイルのサイズ
                int ret;
                var buffer = new byte[1024];
                long dataSize;
                // ダミーデータ
                using (var disguiseFs = new FileStream(disguise, FileMode.Open, FileAccess.Read))
                using (var destFs = new FileStream(destFile, FileMode.Create, FileAccess.Write))
                {
                    while (0 < (ret = disguiseFs.Read(buffer, 0, buffer.Length)))
                    {
                        destFs.Write(buffer, 0, ret);
                    }
                    // After the copy, the length equals the decoy's size and marks where the
                    // ciphertext will start; a 2000-byte decoy, for example, gives 2000.
                    dataSize = destFs.Length;
                }
                // 暗号化
                if (false == EncryptFile(sourceFile, tmpPath, password))
                {
                    return false;
                }
                // 暗号化ファイルのデータ
                using (var encryptedFs = new FileStream(tmpPath, FileMode.Open, FileAccess.Read))
                using (var addFs = new FileStream(destFile, FileMode.Append, FileAccess.Write))
                {
                    // The decoy streams were closed when their using block ended, so destFile can
                    // be reopened in Append mode and the ciphertext lands right after the decoy.
                    while (0 < (ret = encryptedFs.Read(buffer, 0, buffer.Length)))
                    {
                        addFs.Write(buffer, 0, ret);
                    }
                    // The trailer stores the offset as the 8 bytes of BitConverter.GetBytes(long),
                    // in this machine's byte order, and Separation reads it back with
                    // BitConverter.ToInt64.
                    addFs.Write(BitConverter.GetBytes(dataSize), 0, 8);
                }
            }
            catch (Exception)
            {
                // 失敗したとき
                return false;
            }
            finally
            {
                File.Delete(tmpPath);
            }
            // 成功したとき
            return true;
        }

        /// <summary>
        /// ダミーとの分離
        /// </summary>
        /// <param name="sourceFile">分離元</param>
        /// <param name="destFile">分離先</param>
        /// <returns></returns>
        public static bool Separation(string sourceFile, string destFile)
        {
            try
            {
                int ret;
                var buffer = new byte[1024];
                using var sourceFs = new FileStream(sourceFile, FileMode.Open, FileAccess.Read);
                using var outputFs = new FileStream(destFile, FileMode.Create, FileAccess.Write);
                // 後ろ8バイトを読み込む
                var fsSize = sourceFs.Seek(-8, SeekOrigin.End);
                // Seek returned length - 8 as fsSize, which is where the trailer starts and
                // therefore where the ciphertext ends. A file shorter than 8 bytes makes the Seek
                // throw, and the method returns false.
                if (8 != sourceFs.Read(buffer, 0, 8))
                {
                    return false;
                }
                // 暗号化ファイル先頭
                var size = BitConverter.ToInt64(buffer, 0);
                // Jumps to the stored decoy length, the first ciphertext byte; from here on, size
                // tracks the absolute position after each read.
                sourceFs.Seek(size, SeekOrigin.Begin);
                while (0 < (ret = sourceFs.Read(buffer, 0, buffer.Length)))
                {
                    size += ret;
                    // バッファ途中に戻しファイル配置
                    if (fsSize < size)
                    {
                        // Trims the part of the chunk that reaches into the trailer. Example: a
                        // 2000-byte decoy and 48-byte ciphertext give file length 2056 and fsSize
                        // 2048; the read from 2000 returns 56, size becomes 2056, and ret drops by
                        // 8 to 48, so only ciphertext is written.
                        ret -= (int)(size - fsSize);
                        // A negative value means the chunk started beyond fsSize, so the stored
                        // offset pointed past the ciphertext. Zero means the previous chunk ended
                        // exactly at fsSize and only trailer bytes remain.
                        if (ret < 0)
                        {
                            return false;
                        }
                        else if (ret == 0)
                        {
                            break;
                        }
                    }
                    outputFs.Write(buffer, 0, ret);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
