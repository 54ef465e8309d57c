/*
 * Wraps a project together with the application version so it can be saved to and loaded from a
 * file. Save serializes the whole object with BinaryFormatter through a DeflateStream into memory,
 * then DES-encrypts the compressed bytes and writes them out. Load reverses this: it decrypts,
 * then inflates and deserializes using the binder from App.MC. If the inflated read throws, Load
 * deserializes the decrypted bytes directly as uncompressed data and passes the first exception's
 * message to App.MW.ShowUnder.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Compression;

namespace Draverio.Common.Files.Serializes
{
    /// <summary>
    /// 工程序列化文件
    /// </summary>
    [Serializable]
    public class ProjectSerializeFile
    {
        /// <summary>
        /// 当前序列化访问
        /// </summary>
        public static ProjectSerializeFile Current { get { return _g_current; } }

        /// <summary>
        /// 构建序列化文件
        /// </summary>
        /// <param name="_project"></param>
        public ProjectSerializeFile(IProject _project)
        {
            _proj = _project;
            // Stamped with the running app's version at construction; being a serialized field, it
            // keeps the version a file was saved with.
            _currentVersion = App.Version_App;
        }

        // 版本
        Version _currentVersion = null;
        /// <summary>
        /// Serialized along with this object, so the project's whole object graph must be
        /// serializable for Save to work.
        /// </summary>
        IProject _proj = null;

        // 当前序列化
        static ProjectSerializeFile _g_current = null;

        /// <summary>
        /// 版本访问
        /// </summary>
        public Version Version { get => _currentVersion; set => _currentVersion = value; }

        /// <summary>
        /// 获取工程
        /// </summary>
        public IProject Project { get => _proj; }

        /// <summary>
        /// 保存序列化文件
        /// </summary>
        /// <param name="_filename"></param>
        public void Save(string _filename)
        {
            using (var ms = new MemoryStream())
            {
                byte[] array;
                // Disposing the DeflateStream flushes its last compressed block and also closes
                // ms; ToArray still works on a closed MemoryStream.
                using (DeflateStream defStream = new DeflateStream(ms, CompressionMode.Compress))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(defStream, this);
                }
                // Bytes are compressed first and then encrypted; Load undoes the two steps in
                // reverse order.
                array = Encrypt(ms.ToArray());
                File.WriteAllBytes(_filename, array);
            }
        }

        /// <summary>
        /// 加载序列化文件
        /// </summary>
        /// <param name="_filename"></param>
        /// <returns></returns>
        public static ProjectSerializeFile Load(string _filename)
        {
            byte[] array = File.ReadAllBytes(_filename);
            array = Decrypt(array);
            using (var memr = new MemoryStream(array))
            using (DeflateStream defStream = new DeflateStream(memr, CompressionMode.Decompress))
            {
                // The binder taken from App.MC.MitarixProBinder maps stored type names back to
                // types during deserialization.
                BinaryFormatter bf = new BinaryFormatter() { Binder = App.MC.MitarixProBinder };
                ProjectSerializeFile psf = null;
                try
                {
                    psf = (ProjectSerializeFile)bf.Deserialize(defStream);
                }
                catch (Exception exce)
                {
                    // Rewinds the decrypted bytes and reads them as uncompressed serialized data;
                    // if this also fails, the exception propagates out of Load.
                    memr.Position = 0;
                    psf = (ProjectSerializeFile)bf.Deserialize(memr);
                    // Dispatcher.Invoke blocks until App.MW.ShowUnder has run on that dispatcher's
                    // thread.
                    App.MW.Dispatcher.Invoke(() =>
                    {
                        App.MW.ShowUnder(exce.Message);
                    });
                }
                return psf;
            }
        }

        // 加密密钥
        private static readonly byte[] EncryptKey = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };

        // 加密向量
        private static readonly byte[] EncryptIV = new byte[] { 8, 7, 6, 5, 4, 3, 2, 1 };

        // 加密服务
        private static readonly DESCryptoServiceProvider EncryptProvider = new DESCryptoServiceProvider();

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Encrypt(byte[] data)
        {
            // Pipes data through a DES encryptor built from the static key and IV into memory.
            // Closing the CryptoStream writes the final padded block, so it must happen before
            // ToArray; with the default PKCS7 padding, 20 input bytes give 24, and 16 also give
            // 24.
            MemoryStream swEncrypt = null;
            CryptoStream csEncrypt = null;
            byte[] arrRet = null;
            try
            {
                swEncrypt = new MemoryStream();
                csEncrypt = new CryptoStream(swEncrypt, EncryptProvider.CreateEncryptor(EncryptKey, EncryptIV), CryptoStreamMode.Write);
                csEncrypt.Write(data, 0, data.Length);
                csEncrypt.Close();
                // Each stream is set to null after closing, so the finally block does not close it
                // again.
                csEncrypt = null;
                arrRet = swEncrypt.ToArray();
                swEncrypt.Close();
                swEncrypt = null;
                return arrRet;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Streams are still non-null here only when an exception interrupted the steps
                // above.
                if (csEncrypt != null)
                    csEncrypt.Close();
                if (swEncrypt != null)
                    swEncrypt.Close();
            }
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Decrypt(byte[] data)
        {
            // Mirrors Encrypt with a decryptor and the same key and IV. Closing the CryptoStream
            // removes the padding, and input that is not a whole number of 8-byte blocks, or that
            // has bad padding, throws a CryptographicException there.
            MemoryStream msDecrypt = null;
            byte[] arrRet = null;
            try
            {
                msDecrypt = new MemoryStream();
                var csDecrypt = new CryptoStream(msDecrypt, EncryptProvider.CreateDecryptor(EncryptKey, EncryptIV), CryptoStreamMode.Write);
                csDecrypt.Write(data, 0, data.Length);
                csDecrypt.Close();
                arrRet = msDecrypt.ToArray();
                msDecrypt.Close();
                msDecrypt = null;
                return arrRet;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (msDecrypt != null)
                    msDecrypt.Close();
            }
        }
    }
}
