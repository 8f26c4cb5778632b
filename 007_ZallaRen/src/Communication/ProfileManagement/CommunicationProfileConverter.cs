/*
 * Turns a CommunicationProfile into a JSON string and back, passing the password through the
 * EncryptionModifier so the text holds only its encrypted form. ConvertTo encrypts the password
 * and serializes a private record copy of the profile. ConvertFrom deserializes that record, tries
 * to decrypt the password and rebuilds the profile. Strings must be read back with a modifier able
 * to reverse the one that wrote them, or the password comes back empty.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.Json;
using ZallaRen.Common;
using ZallaRen.Settings2;

namespace ZallaRen.Communication.ProfileManagement;

/// <summary>
/// Converter to convert a <see cref="CommunicationProfile"/> from/to a 
/// string representation.
/// </summary>
public sealed class CommunicationProfileConverter : TypeConverter
{
    #region Private: Members

    private readonly EncryptionModifier m_encryptionModifier;    

    #endregion   
 
    #region Constructor

    /// <summary>
    /// Builds its own modifier with NullLogger, a ProtectedDataProtector and a Converter; the other
    /// constructor lets callers supply one.
    /// </summary>
    public CommunicationProfileConverter()
        : this(new EncryptionModifier(Common.Logging.NullLogger.Instance, new ProtectedDataProtector(), new Converter(Common.Logging.NullLogger.Instance)))
    {
    }

    public CommunicationProfileConverter(EncryptionModifier encryptionModifier)
    {
        m_encryptionModifier = encryptionModifier;
    }

    #endregion

    #region TypeConverter Members

    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType)
    {
        return sourceType == typeof(string);
    }

    public override bool CanConvertTo(ITypeDescriptorContext? context, Type? destinationType)
    {
        return destinationType == typeof(string);
    }

    public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
    {
        string? serializedProfile = value as string;

        if (serializedProfile == null)
        {
            return null;
        }

        // Text that is not valid JSON makes the deserializer throw JsonException rather than
        // return null.
        var profile = JsonSerializer.Deserialize<SerializedCommunicationProfile>(serializedProfile, JsonSerializerOptions.Default);
        // Null here means the text was the JSON literal null.
        if (profile == null)
        {
            return null;
        }

        // Try decrypting the encrypted password
        string? decryptedPassword = m_encryptionModifier.TryConvertBack(typeof(string), profile.Password, out object? tryConvertBackValue)
            ? (string)tryConvertBackValue!
            : null;

        // An all-zero or absent Id gets a fresh Guid. A password that cannot be decrypted becomes
        // an empty string, so loading still succeeds.
        return new CommunicationProfile(
            profile.Id == Guid.Empty ? Guid.NewGuid() : profile.Id,
            profile.Description,
            profile.Username,
            decryptedPassword ?? string.Empty,
            profile.ServerUrl);
    }

    public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
    {
        if (destinationType == typeof(string))
        {
            if (value is CommunicationProfile profile)
            {
                // Encrypt the password
                string? encryptedPassword = (string?)m_encryptionModifier.Convert(profile.Password);

                return JsonSerializer.Serialize(new SerializedCommunicationProfile(
                    profile.Id,
                    profile.Description,
                    profile.Username,
                    encryptedPassword!,                    
                    profile.ServerUrl), JsonSerializerOptions.Default);
            }
        }

        // An unsupported value or destination type yields null rather than an exception.
        return null;
    }

    #endregion

    #region Private Types: SerializedProfile

    /// <summary>
    /// Under the default options these property names are the JSON keys, so renaming one stops
    /// stored strings from reading back.
    /// </summary>
    private record SerializedCommunicationProfile(
        Guid Id,
        string Description,
        string Username,
        string Password,
        string ServerUrl);

    #endregion
}
