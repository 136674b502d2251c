// Stand-in for Windows' DPAPI memory protection (ProtectedMemory), which Mono does not implement
// (PlatformNotSupportedException). ProtectedMemory encrypts in place with AES under a key made
// once per process; ProtectedData and its scope are handed on to Mono's own System.Security.
// A program references this assembly instead of System.Security, which declares the same names.
extern alias MonoSecurity;

using MonoProtectedData = MonoSecurity::System.Security.Cryptography.ProtectedData;
using MonoDataProtectionScope = MonoSecurity::System.Security.Cryptography.DataProtectionScope;

namespace System.Security.Cryptography
{
    public enum MemoryProtectionScope
    {
        SameProcess = 0,
        CrossProcess = 1,
        SameLogon = 2
    }

    public enum DataProtectionScope
    {
        CurrentUser = 0,
        LocalMachine = 1
    }

    public static class ProtectedMemory
    {
        private static readonly byte[] key = CreateKey();

        private static byte[] CreateKey()
        {
            byte[] bytes = new byte[32];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
                random.GetBytes(bytes);
            return bytes;
        }

        public static void Protect(byte[] userData, MemoryProtectionScope scope)
        {
            Transform(userData, true);
        }

        public static void Unprotect(byte[] encryptedData, MemoryProtectionScope scope)
        {
            Transform(encryptedData, false);
        }

        private static void Transform(byte[] data, bool encrypt)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            // As with DPAPI, the length must be a multiple of 16 bytes.
            if (data.Length == 0 || data.Length % 16 != 0)
                throw new CryptographicException("The length of the data should be a multiple of 16 bytes.");
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.None;
                aes.Key = key;
                aes.IV = new byte[16];
                using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                {
                    byte[] result = transform.TransformFinalBlock(data, 0, data.Length);
                    Buffer.BlockCopy(result, 0, data, 0, data.Length);
                }
            }
        }
    }

    public static class ProtectedData
    {
        public static byte[] Protect(byte[] userData, byte[] optionalEntropy, DataProtectionScope scope)
        {
            return MonoProtectedData.Protect(userData, optionalEntropy, (MonoDataProtectionScope)scope);
        }

        public static byte[] Unprotect(byte[] encryptedData, byte[] optionalEntropy, DataProtectionScope scope)
        {
            return MonoProtectedData.Unprotect(encryptedData, optionalEntropy, (MonoDataProtectionScope)scope);
        }
    }
}
