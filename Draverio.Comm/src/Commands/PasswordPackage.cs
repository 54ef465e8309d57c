/*
 * Sends a password to the device as a length byte followed by the key bytes, taken from
 * Password_MD5 when set and otherwise from Password as ASCII.
 */
using Draverio.Common.Comm;
using System;
using System.Text;

namespace Draverio.Comm.Commands
{
    public abstract class PasswordPackage : F0F1F2Package
    {
        #region Fields
        private string  password;
        private byte[]  password_md5;
        #endregion
        #region Properties
        public string Password { get => password; set => password = value; }
        public byte[] Password_MD5 { get => password_md5; set => password_md5 = value; }
        #endregion
        #region Access
        /// <summary>
        /// Frame size is nine plus the key length: six header bytes, one length byte and two CRC
        /// bytes, so a 16-byte digest gives 25.
        /// </summary>
        public override int SizeOfWrite => (9 + ( password_md5 ?? Encoding.ASCII.GetBytes(password) )?.Length) ?? 0;
        #endregion
        #region Method
        protected override void _Write(byte[] data, int start, int count)
        {
            byte[] a = password_md5 ?? Encoding.ASCII.GetBytes(password);
            // The length takes one byte, so the key can be at most 255 bytes.
            data[start] = (byte)a.Length;
            Array.Copy(a, 0, data, start + 1, a.Length);
        }
        #endregion
    }
}
