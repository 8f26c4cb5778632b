using System;
using System.IO;
using System.Security.Cryptography;

namespace ZallaRen
{
        namespace WindowsClient
        {
            namespace OAuth
            {

                // Utility class to enable MSAL Token Cache to Secure Storage
                public class FileTokenCacheHelper
                {
                    private readonly string m_cacheFilePath;
                    private readonly string m_additionalEntropyBase64;

                    public FileTokenCacheHelper(string cacheFilePath, string additionalEntropyBase64)
                    {
                        m_cacheFilePath = cacheFilePath;
                        m_additionalEntropyBase64 = additionalEntropyBase64;
                    }

                    // Read when the token cache is first read or written, so that a program whose
                    // users sign in with a password is not stopped by it. Throws on a null or
                    // malformed Base64 string. The same entropy must be used for reading and
                    // writing, or Unprotect fails.
                    private byte[] AdditionalEntropy => Convert.FromBase64String(m_additionalEntropyBase64);

                    public void RegisterCache(Microsoft.Identity.Client.ITokenCache tokenCache)
                    {
                        // MSAL calls these handlers before and after each token cache access.
                        tokenCache.SetBeforeAccess(BeforeAccessNotification);
                        tokenCache.SetAfterAccess(AfterAccessNotification);
                    }

                    private void BeforeAccessNotification(Microsoft.Identity.Client.TokenCacheNotificationArgs args)
                    {
                        // With no file yet, the in-memory cache is left unchanged.
                        if (File.Exists(m_cacheFilePath))
                        {
                            byte[] encryptedData = File.ReadAllBytes(m_cacheFilePath);
                            // CurrentUser scope means only the same Windows account can decrypt;
                            // otherwise a CryptographicException is thrown.
                            byte[] decryptedData = ProtectedData.Unprotect(encryptedData, AdditionalEntropy, DataProtectionScope.CurrentUser);
                            // Merges into the in-memory cache instead of replacing it.
                            args.TokenCache.DeserializeMsalV3(decryptedData, shouldClearExistingCache:false);
                        }
                    }

                    private void AfterAccessNotification(Microsoft.Identity.Client.TokenCacheNotificationArgs args)
                    {
                        // if the access operation resulted in a cache update
                        if (args.HasStateChanged)
                        {
                            byte[] dataToProtect = args.TokenCache.SerializeMsalV3();
                            byte[] encryptedData = ProtectedData.Protect(dataToProtect, AdditionalEntropy, DataProtectionScope.CurrentUser);
                            // Overwrites the whole file with the full serialized cache.
                            File.WriteAllBytes(m_cacheFilePath, encryptedData);
                        }
                    }
                }

            }// OAuth
        }// WindowsClient

} // ZallaRen
