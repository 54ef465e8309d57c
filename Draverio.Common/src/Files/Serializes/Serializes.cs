/*
 * Saves and loads a project by passing this object graph through BinaryFormatter, then Deflate
 * compression, then DES encryption, and reversing those steps on load. BinderFromMitarixProIDE
 * maps type names to types through its lookup tables when names are written and read. Load sets
 * the formatter's binder from App.MC.MitarixProBinder. If the decrypted data cannot be inflated,
 * Load falls back to reading it uncompressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Reflection;
using System.Runtime.Serialization;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

namespace Draverio.Common.Files.Serializes
{
    /// <summary>
    /// When reading, names resolve first through S2T, then as types of the executing assembly, and
    /// otherwise throw. The assemblyName argument is used only in the error message.
    /// </summary>
    public class BinderFromMitarixProIDE : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            Type type = null;
            if (S2T.TryGetValue(typeName, out type)) return type;
            if ((type = executingAssembly.GetType(typeName)) != null) return type;
            throw new EntryPointNotFoundException(String.Format("找不到{0}（程序集：{1})", typeName, assemblyName));
        }

        /// <summary>
        /// For a type in T2S, the assembly name starts as mscorlib and is replaced by each
        /// AssemblyNameList entry that the mapped name starts with, so the last match wins.
        /// Example: with [Foo, Foo.Bar] and mapped name Foo.Bar.Baz, it becomes Foo.Bar.
        /// </summary>
        public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            if (T2S.TryGetValue(serializedType, out typeName))
            {
                assemblyName = "mscorlib";
                foreach (var item in AssemblyNameList)
                {
                    if (typeName.StartsWith(item)) assemblyName = item;
                }
            }
            else
            {
                var asm = serializedType.Assembly;
                // An unmapped type is written under its Name without namespace. Reading it back
                // succeeds only if S2T holds that short name or a type in the executing assembly
                // has it as its full name.
                typeName = serializedType.Name;
                assemblyName = asm.FullName;
            }
        }

        public Dictionary<string, Type> S2T { get; } = new Dictionary<string, Type>();
        public Dictionary<Type, string> T2S { get; } = new Dictionary<Type, string>();

        public List<string> AssemblyNameList { get; } = new List<string>();
    }

    [Serializable]
    public class ProjectSerializeFile
    {
        static ProjectSerializeFile _g_current = null;

        /// <summary>
        /// The same key and IV drive both Encrypt and Decrypt, so a file reads back only with these
        /// exact bytes.
        /// </summary>
        static readonly byte[] EncryptKey = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
        static readonly byte[] EncryptIV = new byte[] { 0x08, 0x07, 0x06, 0x05, 0x04, 0x03, 0x02, 0x01 };
        static readonly DESCryptoServiceProvider EncryptProvider = new DESCryptoServiceProvider();

        private Version _currentVersion;

        private IProject _proj;

        public static ProjectSerializeFile Current => _g_current;

        public ProjectSerializeFile(IProject _project)
        {
            _proj = _project;
            _currentVersion = App.Version_App;
        }

        public Version Version { get => _currentVersion; set => _currentVersion = value; }
        public IProject Project => _proj;

        /// <summary>
        /// The DeflateStream is disposed before ToArray so that its final compressed block reaches
        /// the memory stream. The compressed bytes are then encrypted, and the file is overwritten
        /// with the result.
        /// </summary>
        public void Save(string _filename)
        {
            using (MemoryStream mSAWR = new MemoryStream())
            {
                using (DeflateStream deflateStream = new DeflateStream(mSAWR, CompressionMode.Compress))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(deflateStream, this);
                }
                var data = Encrypt(mSAWR.ToArray());
                File.WriteAllBytes(_filename, data);
            }
        }

        /// <summary>
        /// Decrypts, inflates and deserializes with the binder. If inflating or deserializing
        /// throws, the decrypted bytes are deserialized again from position 0 without
        /// decompression. The first error's message then goes to App.MW.ShowUnder through its
        /// Dispatcher. An exception from the second attempt reaches the caller.
        /// </summary>
        public static ProjectSerializeFile Load(string _filename)
        {
            using (MemoryStream mSAWR = new MemoryStream(Decrypt(File.ReadAllBytes(_filename))))
            {
                using (DeflateStream deflateStream = new DeflateStream(mSAWR, CompressionMode.Decompress))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = App.MC.MitarixProBinder;
                    ProjectSerializeFile result = null;
                    try
                    {
                        result = (ProjectSerializeFile)bf.Deserialize(deflateStream);
                    }
                    catch(Exception exce)
                    {
                        mSAWR.Position = 0;
                        result = (ProjectSerializeFile)bf.Deserialize(mSAWR);
                        App.MW.Dispatcher.Invoke(()=>
                        {
                            App.MW.ShowUnder(exce.Message);
                        });
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// The CryptoStream is closed before ToArray so that the final padded block gets written.
        /// With the provider's default PKCS7 padding, the output length rounds up to a multiple of
        /// 8, adding a whole block when the input is already aligned: 20 bytes give 24, and 16 give
        /// 24.
        /// </summary>
        public static byte[] Encrypt(byte[] data)
        {
            MemoryStream mStream = null;
            CryptoStream cStream = null;
            byte[] bData = null;
            try
            {
                mStream = new MemoryStream();
                cStream = new CryptoStream(mStream,
                    EncryptProvider.CreateEncryptor(EncryptKey, EncryptIV), CryptoStreamMode.Write);
                cStream.Write(data, 0, data.Length);
                cStream.Close();
                cStream = null;
                bData = mStream.ToArray();
                mStream.Close();
                mStream = null;
                return bData;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (cStream != null)
                    cStream.Close();
                if (mStream != null)
                    mStream.Close();
            }
        }

        /// <summary>
        /// Closing the CryptoStream decrypts the last block and removes its padding. It throws when
        /// the padding does not check out, for example on data that did not come from Encrypt.
        /// </summary>
        public static byte[] Decrypt(byte[] data)
        {
            MemoryStream mStream = null;
            byte[] bData = null;
            try
            {
                mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream,
                    EncryptProvider.CreateDecryptor(EncryptKey, EncryptIV), CryptoStreamMode.Write);
                cStream.Write(data, 0, data.Length);
                cStream.Close();
                bData = mStream.ToArray();
                mStream.Close();
                mStream = null;
                return bData;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (mStream != null)
                    mStream.Close();
            }
        }
    }
}
