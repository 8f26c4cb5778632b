/*
 * Carries a published asset's layout, interactivity, legacy chart and publisher email as a
 * JSON-serialisable object.
 */
using System.Text.Json.Serialization;

namespace ZallaRen.Analytics.PublishedAssetDtoService
{
   public class PublishedAsset
   {
      public PublishedAsset(AssetLayout layout, AssetInteractivity interactivity)
      {
         Layout = layout;
         Interactivity = interactivity;
      }

      /// <summary>
      /// Serialised under the JSON name Chart instead of the property name.
      /// </summary>
      [JsonPropertyName("Chart")]
      public LegacyAssetChart LegacyChart { get; set; }

      public AssetLayout Layout { get; set; }
      public AssetInteractivity Interactivity { get; set; }

      public string PublisherEmail { get; set; }
   }
}
