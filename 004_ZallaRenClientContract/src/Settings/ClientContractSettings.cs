using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace ZallaRen.ClientContract.Settings;

/// <summary>
/// Derived by all settings types.
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName ="$icontractsettings-type", IgnoreUnrecognizedTypeDiscriminators =true, UnknownDerivedTypeHandling =JsonUnknownDerivedTypeHandling.FailSerialization)]
[JsonDerivedType(typeof(BrowseSettings),"browsesettings")]
[JsonDerivedType(typeof(BrowseVisibleColumnsSettings), "browsevisiblecolumnssettings")]
[JsonDerivedType(typeof(ContactSupportSettings), "contactsupportsettings")]
[JsonDerivedType(typeof(OnboardingSettings), "onboardingsettings")]
[JsonDerivedType(typeof(LanguageSettings), "languagesettings")]
[JsonDerivedType(typeof(MainSettings), "mainsettings")]
[JsonDerivedType(typeof(AssetDownloadSettings), "assetdownloadsettings")]
[JsonDerivedType(typeof(AssetAuthorSettings), "assetauthorsettings")]
[JsonDerivedType(typeof(AssetAccessDefaultSettings), "assetaccessdefaultsettings")]
public abstract record ClientContractSettings
{}
