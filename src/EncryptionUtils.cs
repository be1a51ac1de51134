/*
 * Decryption of settings text that does not parse as XML. No decoder ships with this build, so,
 * like the DaltaRa settings readers, it refuses: the caller keeps the settings it had.
 */
using System;

public static class EncryptionUtils
{
    public static string Decrypt(string encryptedText)
    {
        throw new NotImplementedException("No decryption is available for encrypted settings.");
    }
}
