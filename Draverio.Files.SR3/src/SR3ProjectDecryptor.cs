/*
 * Sorts a file by its leading header bytes and turns it into a readable in-memory stream. Assert
 * only reports whether the header matches one of four known markers. DecryptFile chooses a path
 * from the header: it decrypts with a password the user is prompted for, unwraps a checksum, gives
 * no result for certificate or dongle headers, or else copies the whole file. PasswordNeeded
 * reflects only the most recent DecryptFile call.
 */
namespace Draverio.Files.SR3 {
  using System;
  using System.IO;
  using System.Linq;

  using Draverio.Common;
  using static Draverio.Common.App;
  using Draverio.Files.SR3.Decrypts;

  public class SR3ProjectDecryptor {
    /// <summary>
    /// Both methods size their header buffer from this marker, so the other markers must keep its
    /// 16-byte length to compare equal.
    /// </summary>
    public static byte[] ENCRYPTION_MAGIC = System.Convert.FromBase64String("EwWoAIt1C06e3lqgKVMPOg==");
    public static byte[] DONGLE_MAGIC = System.Convert.FromBase64String("OQGNoTkuGUCa9lICQltthw==");
    public static byte[] CERT_ENCRYPTION_MAGIC = System.Convert.FromBase64String("FaQaEAOaLU+KOV4TA5IZmA==");
    public static byte[] CHECKSUM_MAGIC = System.Convert.FromBase64String("I4ntMxS9k0uNqV2RCMUyNQ==");

    public bool Assert(string filename) {
      FileStream file = null;
      try {
        byte[] magic = new byte[ENCRYPTION_MAGIC.Length];
        file = File.OpenRead(filename);
        // A failure to open or read is caught below and reported as false rather than thrown.
        file.Read(magic, 0, magic.Length);
        if (magic.SequenceEqual(ENCRYPTION_MAGIC)) {
          return true;
        } else if (magic.SequenceEqual(CHECKSUM_MAGIC)) {
          return true;
        } else if (magic.SequenceEqual(CERT_ENCRYPTION_MAGIC)) {
          return true;
        } else if (magic.SequenceEqual(DONGLE_MAGIC)) {
          return true;
        }
        return false;
      } catch (Exception) {
        return false;
      } finally {
        if (file != null) {
          file.Close();
        }
      }
    }

    private bool passwordneeded;

    public System.IO.Stream DecryptFile(string filename) {
      FileStream file = null;
      MemoryStream stream = new MemoryStream();
      // The flag is reset on every call, so it never carries over from an earlier file.
      this.passwordneeded = false;
      try {
        byte[] magic = new byte[ENCRYPTION_MAGIC.Length];
        file = File.OpenRead(filename);
        file.Read(magic, 0, magic.Length);
        if (magic.SequenceEqual(ENCRYPTION_MAGIC)) {
          // The flag is set before the prompt, so a cancelled prompt still reports that a password
          // was needed.
          this.passwordneeded = true;
          var encryptor = new PasswordDecryptor();
          bool cancel;
          var password = MC.CodeSysPasswordAcquire(out cancel);
          if (cancel) {
            return null;
          }
          // The header is passed along because the file position is already past it.
          encryptor.LoadPasswordStream(magic, password, file, stream);
        } else if (magic.SequenceEqual(CHECKSUM_MAGIC)) {
          var encryptor = new ChecksumEncryptor();
          encryptor.LoadChecksumStream(magic, file, stream);
        } else if (magic.SequenceEqual(CERT_ENCRYPTION_MAGIC) || magic.SequenceEqual(DONGLE_MAGIC)) {
          return null;
        } else {
          var encryptor = new StreamCopier();
          // The header was already read, so the file is rewound and copied whole, header included.
          file.Position = 0;
          encryptor.Copy(file, stream);
        }
      } catch (Exception) {
        return null;
      } finally {
        if (file != null) {
          file.Close();
        }
      }
      // The stream is rewound so callers read from the start; a failed read returns null
      // rather than an exception.
      stream.Position = 0;
      return stream;
    }

    public bool PasswordNeeded { get { return this.passwordneeded; } }
  }
}
