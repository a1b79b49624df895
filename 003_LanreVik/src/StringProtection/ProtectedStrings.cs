/*
 * Decrypts one embedded manifest resource of its own assembly on first use, then serves strings
 * from the decrypted buffer, each stored as a 4-byte length followed by that many UTF-16 bytes.
 * GetString drives that path through the cast-and-call wrappers near the end of the class, which
 * take object arguments and forward them to stream, reflection and crypto calls. The decrypted
 * buffer is static state shared by every later call, so the resource is read and decrypted once,
 * as long as the result is non-empty. Separate Rijndael helpers encrypt text to Base64 with an
 * MD5-derived IV and decrypt raw bytes with a fixed IV, beside Base64, file and reflection
 * helpers.
 */
namespace StringProtection
{
    using System;
    //引用系統服務
    using System.Runtime.InteropServices;    

    /// <summary>
    /// Static-only helper surface; every member that holds state is static, so all callers in the
    /// process share one decrypted buffer.
    /// </summary>
    internal class ProtectedStrings
    {
        /// <summary>
        /// 寫入記憶體
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "WriteProcessMemory")]
        internal static extern Int32 WriteProcessMemory(IntPtr p0, IntPtr p1, [In, Out] byte[] p2, UInt32 p3, out IntPtr p4);

        /// <summary>
        /// 讀取記憶體
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "ReadProcessMemory")]
        internal static extern Int32 ReadProcessMemory(IntPtr p0, IntPtr p1, [In, Out] byte[] p2, UInt32 p3, out IntPtr p4);

        /// <summary>
        /// 開啟處理程序
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "OpenProcess")]
        internal static extern IntPtr OpenProcess(uint p0, int p1, uint p2);

        /// <summary>
        /// 關閉控制代碼
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
        internal static extern Int32 CloseHandle(IntPtr p0);

        static int[] offsets;
        static int step;
        static bool initialized;
        static System.Collections.SortedList cache;
        static int cacheSize;
        static byte[] spareBytesA;
        static byte[] spareBytesB;
        /// <summary>
        /// Holds the whole decrypted resource; an empty array is the sentinel GetString uses to
        /// mean the resource has not been loaded yet.
        /// </summary>
        static byte[] decryptedStrings;
        static byte[] spareBytesC;
        static long position;
        static IntPtr nativeHandleA;
        static IntPtr nativeHandleB;
        static object nameTable;

        /// <summary>
        /// Gives every array an empty, non-null value so that GetString can test
        /// decryptedStrings.Length without a null check.
        /// </summary>
        static ProtectedStrings()
        {
            spareBytesA = new byte[0];
            spareBytesB = new byte[0];
            decryptedStrings = new byte[0];
            spareBytesC = new byte[0];
            nativeHandleA = IntPtr.Zero;
            nativeHandleB = IntPtr.Zero;
            nameTable = new string[0];
            offsets = new int[0];
            step = 1;
            initialized = false;
            cache = new System.Collections.SortedList();
            cacheSize = 0;
            position = 0L;
        }

        /// <summary>
        /// 由加密資源中取出指定位移的字串
        /// </summary>
        internal static string GetString(int offset)
        {
            // Runs the load only while the buffer is empty, so the resource is decrypted on the
            // first call and reused afterwards; a resource that decrypts to zero bytes would be
            // reloaded on every call.
            if (decryptedStrings.Length == 0)
            {
                Type ownType = GetTypeFromHandle(typeof(ProtectedStrings).TypeHandle);
                // GetManifestResourceStream returns null when no resource has this name, and the
                // BinaryReader constructor then throws ArgumentNullException out of GetString.
                System.IO.BinaryReader reader = new System.IO.BinaryReader((System.IO.Stream)GetResourceStream(ownType.Assembly, "e16b7f18-58b7-4665-94b3-03d4a81ed1e0"));
                // Rewinds to the start so that the whole stream, as measured by GetLength, is read
                // in one call.
                SetPosition(GetBaseStream(reader), 0L);
                // Sets a process-wide static, so it affects every RSACryptoServiceProvider created
                // later in the process, not only this class.
                SetUseMachineKeyStore(true);
                byte[] encrypted = (byte[])ReadBytes(reader, (int)GetLength(GetBaseStream(reader)));

                // 資源解密金鑰（佔位值）
                byte[] key = new byte[32];
                // Sixteen bytes, matching the 128-bit block size that CBC mode needs for its IV.
                byte[] iv = new byte[] { 10, 97, 123, 71, 93, 72, 134, 111, 31, 249, 98, 12, 179, 243, 90, 251 };

                byte[] token = (byte[])GetPublicKeyToken(GetAssemblyName(GetTypeFromHandle(typeof(ProtectedStrings).TypeHandle).Assembly));
                // An assembly without a strong name yields an empty token, which leaves the IV
                // unchanged; a signed assembly therefore decrypts with a different IV than an
                // unsigned build of the same resource.
                if (token != null && token.Length > 0)
                {
                    // Token bytes 0 to 7 overwrite the odd IV positions 1, 3, … 15, while the even
                    // positions keep their fixed values.
                    iv[1] = token[0];
                    iv[3] = token[1];
                    iv[5] = token[2];
                    iv[7] = token[3];
                    iv[9] = token[4];
                    iv[11] = token[5];
                    iv[13] = token[6];
                    iv[15] = token[7];
                }

                // RijndaelManaged uses a 128-bit block and PKCS7 padding by default; only the mode
                // is set explicitly.
                System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged();
                SetMode(rijndael, System.Security.Cryptography.CipherMode.CBC);
                System.Security.Cryptography.ICryptoTransform decryptor = (System.Security.Cryptography.ICryptoTransform)CreateDecryptor(rijndael, key, iv);
                System.IO.MemoryStream output = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream crypto = new System.Security.Cryptography.CryptoStream(output, decryptor, System.Security.Cryptography.CryptoStreamMode.Write);
                WriteToStream(crypto, encrypted, 0, encrypted.Length);
                // Needed to decrypt the last block and strip its padding; without it, ToArray
                // would miss the final block. A wrong key, IV or corrupt resource throws
                // CryptographicException here.
                FlushFinalBlock(crypto);
                // The array is taken before the streams are closed, because closing the crypto
                // stream also closes the memory stream underneath it.
                decryptedStrings = (byte[])ToArray(output);
                CloseStream(output);
                CloseStream(crypto);
                CloseReader(reader);
            }

            // Reads the 4-byte length prefix at offset in machine byte order. It sits outside the
            // try, so an offset with fewer than four bytes left throws to the caller instead of
            // returning "".
            int length = ToInt32(decryptedStrings, offset);
            try
            {
                // Example: length bytes 0A 00 00 00 at offset 0 give length 10, so bytes 4 to 13
                // are copied and decode to five UTF-16 characters.
                byte[] text = new byte[length];
                CopyArray(decryptedStrings, offset + 4, text, 0, length);
                return (string)DecodeString(GetUnicodeEncoding(), text, 0, text.Length);
            }
            catch
            {
                // A negative length or one that runs past the buffer makes the allocation or
                // Array.Copy throw, and the caller then gets an empty string.
                return "";
            }
        }

        internal static string DecodeBase64Unicode(string e)
        {
            "{11111-22222-50001-00000}".Trim();
            // Throws FormatException on text that is not valid Base64. Example: "QQBCAA==" gives
            // bytes 41 00 42 00, which decode as UTF-16LE to "AB".
            byte[] bytes = System.Convert.FromBase64String(e);
            return System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        }

        internal static object GetLocation(object e)
        {
            try
            {
                // Looks up a public instance property named Location by reflection, so it works
                // for any type that exposes one, such as Assembly.
                return e.GetType().GetProperty("Location").GetValue(e, new object[0]).ToString();
            }
            catch
            {
                // Covers a null argument, a type without Location (GetProperty returns null) and a
                // null property value alike.
                return "";
            }
        }

        internal static byte[] ReadAllBytes(string e)
        {
            byte[] buffer;
            using (System.IO.FileStream stream = new System.IO.FileStream(e, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                int offset = 0;
                // The length is read once up front; the buffer is sized to it and the file cannot
                // be written by others while it is open, since only FileShare.Read is granted.
                int remaining = (int)stream.Length;
                buffer = new byte[remaining];
                int read;
                // Stream.Read may return fewer bytes than asked, so the loop advances offset and
                // shrinks remaining by each count; a 10-byte file read as 6 then 4 ends with
                // offset 10 and remaining 0.
                for (; remaining > 0; offset += read, remaining -= read)
                {
                    read = stream.Read(buffer, offset, remaining);
                }
            }
            return buffer;
        }

        internal static byte[] Decrypt(byte[] e)
        {
            System.IO.MemoryStream output = new System.IO.MemoryStream();
            // Rijndael.Create defaults to CBC mode, a 128-bit block and PKCS7 padding, which the
            // 16-byte IV below matches.
            System.Security.Cryptography.Rijndael rijndael = System.Security.Cryptography.Rijndael.Create();
            // 金鑰（佔位值）
            rijndael.Key = new byte[32];
            rijndael.IV = new byte[] { 8, 45, 82, 42, 70, 69, 4, 97, 245, 115, 28, 240, 116, 217, 80, 122 };
            System.Security.Cryptography.CryptoStream crypto = new System.Security.Cryptography.CryptoStream((System.IO.Stream)output, rijndael.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write);
            crypto.Write(e, 0, e.Length);
            // Closing flushes the final block and removes the padding, so it must come before
            // ToArray; invalid padding throws CryptographicException here.
            crypto.Close();
            return output.ToArray();
        }

        internal byte[] ReservedA()
        {
            return null;
        }

        internal byte[] ReservedB()
        {
            return null;
        }

        internal byte[] Marker20001A()
        {
            string e = "{11111-22222-20001-00001}";
            if (e.Length > 0) return new byte[] { 1, 2 };
            return new byte[] { 1, 2 };
        }

        internal byte[] Marker20001B()
        {
            string e = "{11111-22222-20001-00002}";
            if (e.Length > 0) return new byte[] { 1, 2 };
            return new byte[] { 1, 2 };
        }

        internal byte[] Marker30001A()
        {
            string e = "{11111-22222-30001-00001}";
            if (e.Length > 0) return new byte[] { 1, 2 };
            return new byte[] { 1, 2 };
        }

        internal byte[] Marker30001B()
        {
            string e = "{11111-22222-30001-00002}";
            if (e.Length > 0) return new byte[] { 1, 2 };
            return new byte[] { 1, 2 };
        }

        internal byte[] Marker40001A()
        {
            string e = "{11111-22222-40001-00001}";
            if (e.Length > 0) return new byte[] { 1, 2 };
            return new byte[] { 1, 2 };
        }

        internal byte[] Marker40001B()
        {
            string e = "{11111-22222-40001-00002}";
            if (e.Length > 0) return new byte[] { 1, 2 };
            return new byte[] { 1, 2 };
        }

        internal byte[] Marker50001A()
        {
            string e = "{11111-22222-50001-00001}";
            if (e.Length > 0) return new byte[] { 1, 2 };
            return new byte[] { 1, 2 };
        }

        internal byte[] Marker50001B()
        {
            string e = "{11111-22222-50001-00002}";
            if (e.Length > 0) return new byte[] { 1, 2 };
            return new byte[] { 1, 2 };
        }

        internal static string Encrypt(string e, string x)
        {
            byte[] plain = System.Text.Encoding.Unicode.GetBytes(e);
            // 金鑰（佔位值）
            byte[] key = new byte[32];
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // MD5 yields exactly 16 bytes, the size of the IV, so the same x always gives the same
            // IV and equal input text gives equal ciphertext.
            byte[] iv = md5.ComputeHash(System.Text.Encoding.Unicode.GetBytes(x));
            System.IO.MemoryStream output = new System.IO.MemoryStream();
            System.Security.Cryptography.Rijndael rijndael = System.Security.Cryptography.Rijndael.Create();
            rijndael.Key = key;
            rijndael.IV = iv;
            System.Security.Cryptography.CryptoStream crypto = new System.Security.Cryptography.CryptoStream((System.IO.Stream)output, rijndael.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write);
            crypto.Write(plain, 0, plain.Length);
            crypto.Close();
            // Reversing this needs Base64 decoding, the same key and the MD5 of the same x as IV.
            return System.Convert.ToBase64String(output.ToArray());
        }

        /// <summary>
        /// These wrappers only cast their object arguments to the concrete type and call one
        /// member; an argument of the wrong type throws InvalidCastException.
        /// </summary>
        internal static Type GetTypeFromHandle(RuntimeTypeHandle e)
        {
            return Type.GetTypeFromHandle(e);
        }

        internal static object GetResourceStream(object e, object x)
        {
            return ((System.Reflection.Assembly)e).GetManifestResourceStream((string)x);
        }

        internal static object GetBaseStream(object e)
        {
            return ((System.IO.BinaryReader)e).BaseStream;
        }

        internal static void SetPosition(object e, long x)
        {
            ((System.IO.Stream)e).Position = x;
        }

        internal static void SetUseMachineKeyStore(bool e)
        {
            System.Security.Cryptography.RSACryptoServiceProvider.UseMachineKeyStore = e;
        }

        internal static long GetLength(object e)
        {
            return ((System.IO.Stream)e).Length;
        }

        internal static object ReadBytes(object e, int x)
        {
            return ((System.IO.BinaryReader)e).ReadBytes(x);
        }

        internal static object GetAssemblyName(object e)
        {
            return ((System.Reflection.Assembly)e).GetName();
        }

        internal static object GetPublicKeyToken(object e)
        {
            return ((System.Reflection.AssemblyName)e).GetPublicKeyToken();
        }

        internal static void SetMode(object e, System.Security.Cryptography.CipherMode x)
        {
            ((System.Security.Cryptography.SymmetricAlgorithm)e).Mode = x;
        }

        internal static object CreateDecryptor(object e, object x, object y)
        {
            return ((System.Security.Cryptography.SymmetricAlgorithm)e).CreateDecryptor((byte[])x, (byte[])y);
        }

        internal static void WriteToStream(object e, object x, int y, int count)
        {
            ((System.IO.Stream)e).Write((byte[])x, y, count);
        }

        internal static void FlushFinalBlock(object e)
        {
            ((System.Security.Cryptography.CryptoStream)e).FlushFinalBlock();
        }

        internal static object ToArray(object e)
        {
            return ((System.IO.MemoryStream)e).ToArray();
        }

        internal static void CloseStream(object e)
        {
            ((System.IO.Stream)e).Close();
        }

        internal static void CloseReader(object e)
        {
            ((System.IO.BinaryReader)e).Close();
        }

        internal static int ToInt32(object e, int x)
        {
            // Throws when fewer than four bytes follow index x, which is why GetString cannot
            // catch a bad offset here.
            return BitConverter.ToInt32((byte[])e, x);
        }

        internal static void CopyArray(object e, int x, object y, int destinationIndex, int length)
        {
            // Throws ArgumentException when the source range runs past either array; GetString
            // relies on this to fall back to "".
            Array.Copy((Array)e, x, (Array)y, destinationIndex, length);
        }

        internal static object GetUnicodeEncoding()
        {
            return System.Text.Encoding.Unicode;
        }

        internal static object DecodeString(object e, object x, int y, int count)
        {
            // Decodes bytes y to y+count−1; with UTF-16 an odd count leaves a trailing byte that
            // becomes a replacement character.
            return ((System.Text.Encoding)e).GetString((byte[])x, y, count);
        }

        internal static bool AlwaysTrue()
        {
            return true;
        }

        internal static bool AlwaysFalse()
        {
            return false;
        }

        /// <summary>
        /// Carries no data: the constructor discards its argument, so applying the attribute only
        /// marks the target.
        /// </summary>
        internal class ProtectedAttribute : System.Attribute
        {
            public ProtectedAttribute(object e)
            {
            }
            internal class Marker<T>
            {
                public Marker()
                {
                }
            }
        }
    }
}
