/*
 * Stores an MSAL token cache in a file encrypted with Windows DPAPI for the current user, with
 * extra entropy decoded from Base64. RegisterCache hooks both notifications onto a cache. Before
 * each access, any existing file is read, decrypted and loaded into the cache. After an access,
 * the cache is re-encrypted and the file rewritten, but only when the cache changed.
 */
using Microsoft.Identity.Client;
using System;
using System.IO;
using System.Security.Cryptography;

namespace ZallaRen.Communication.OAuth {
    public class FileTokenCacheHelper {
        readonly string m_cacheFilePath;
        readonly byte[] m_additionalEntropy;
        public FileTokenCacheHelper(string cacheFilePath, string additionalEntropyBase64) {
            m_cacheFilePath = cacheFilePath;
            // Throws FormatException if the string is not valid Base64.
            m_additionalEntropy = Convert.FromBase64String(additionalEntropyBase64);
        }
        public void RegisterCache(ITokenCache tokenCache) {
            tokenCache.SetBeforeAccess(BeforeAccessNotification);
            tokenCache.SetAfterAccess(AfterAccessNotification);
        }
        private void BeforeAccessNotification(TokenCacheNotificationArgs args) {
            if (File.Exists(m_cacheFilePath)) {
                var encryptedDataFromFile = File.ReadAllBytes(m_cacheFilePath);
                // Decryption needs the same Windows user and the same entropy that encrypted the
                // file; otherwise it throws CryptographicException.
                var unencryptedData = ProtectedData.Unprotect(encryptedDataFromFile, m_additionalEntropy, DataProtectionScope.CurrentUser);
                args.TokenCache.DeserializeMsalV3(unencryptedData);
            }
        }
        private void AfterAccessNotification(TokenCacheNotificationArgs args) {
            // Skipping unchanged accesses avoids rewriting the file after every read-only lookup.
            if (args.HasStateChanged) {
                var unencryptedData = args.TokenCache.SerializeMsalV3();
                var encryptedDataToSaveToFile = ProtectedData.Protect(unencryptedData, m_additionalEntropy,  DataProtectionScope.CurrentUser);
                File.WriteAllBytes(m_cacheFilePath, encryptedDataToSaveToFile);
            }
        }
    }
}
