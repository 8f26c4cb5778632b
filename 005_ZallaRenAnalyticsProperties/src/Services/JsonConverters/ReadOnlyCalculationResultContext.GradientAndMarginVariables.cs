/*
 * Supplies System.Text.Json metadata and a fast write path for two variable types.
 * GradientVariableSerializeHandler writes a gradient variable as one JSON object, handing nested
 * values to other type infos of this context. The MarginVariable property resolves its type info
 * through Options once and caches it, and Create_MarginVariable builds that info on demand.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Metadata = System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
  public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
  {
    #region JsonTypeInfo metadata for GradientVariable

    private void GradientVariableSerializeHandler( System.Text.Json.Utf8JsonWriter writer, ZallaRen.AnalyticsProperties.Variables.GradientVariable? value )
    {
      // A null variable becomes a JSON null literal instead of an empty object.
      if ( value == null )
      {
        writer.WriteNullValue();
        return;
      }

      writer.WriteStartObject();

      writer.WritePropertyName( PropName_GradientColor );
      // The gradient color is written by its own handler, so it appears as a nested value under
      // this property name.
      GradientColorSerializeHandler( writer, value.GradientColor );
      writer.WriteString( PropName_TypeName, value.TypeName );
      writer.WritePropertyName( PropName_InstanceType );
      // Enum-like and restriction values go through the context's type infos, so any converters
      // registered there shape their output.
      JsonSerializer.Serialize( writer, value.InstanceType, VariableType );
      writer.WriteString( PropName_Name, value.Name );
      writer.WriteString( PropName_Description, value.Description );
      writer.WriteString( PropName_DescriptionOrName, value.DescriptionOrName );
      writer.WritePropertyName( PropName_Restriction );
      JsonSerializer.Serialize( writer, value.Restriction, VariableRestriction );
      writer.WriteBoolean( PropName_SupportsRestrictions, value.SupportsRestrictions );
      writer.WriteString( PropName_Error, value.Error );
      writer.WriteString( PropName_BaseName, value.BaseName );
      // The cast reads the ChannelId declared on ChannelIdPropertiesBase, not a same-named member
      // that the derived type might declare.
      writer.WriteString( PropName_ChannelId, ( (ChannelIdPropertiesBase)value ).ChannelId );

      writer.WriteEndObject();
    }
    #endregion

    #region MarginVariable
    /// <summary>
    /// The first read asks Options for the info; later reads return the cached field.
    /// </summary>
    public Metadata.JsonTypeInfo<Variables.MarginVariable> MarginVariable => _MarginVariable ??= (Metadata.JsonTypeInfo<Variables.MarginVariable>)Options.GetTypeInfo( typeof( Variables.MarginVariable ) );

    private Metadata.JsonTypeInfo<Variables.MarginVariable> Create_MarginVariable( JsonSerializerOptions options )
    {
      // A converter found for this type at runtime takes precedence over the generated object
      // metadata.
      if ( !TryGetTypeInfoForRuntimeCustomConverter<Variables.MarginVariable>( options, out Metadata.JsonTypeInfo<Variables.MarginVariable> jsonTypeInfo ) )
      {
        Metadata.JsonObjectInfoValues<Variables.MarginVariable> objectInfo = new()
        {
          ObjectCreator = static () => new Variables.MarginVariable(),
          ObjectWithParameterizedConstructorCreator = null,
          PropertyMetadataInitializer = _ => MarginVariablePropInit( options ),
          ConstructorParameterMetadataInitializer = null,
          ConstructorAttributeProviderFactory = static () => typeof( Variables.MarginVariable ).GetConstructor( System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Array.Empty<Type>(), modifiers: null ),
          SerializeHandler = MarginVariableSerializeHandler
        };

        jsonTypeInfo = Metadata.JsonMetadataServices.CreateObjectInfo<Variables.MarginVariable>( options, objectInfo );
        // A null value leaves number handling to whatever the options specify.
        jsonTypeInfo.NumberHandling = null;
      }

      // Both paths mark this context as the resolver that produced the info.
      jsonTypeInfo.OriginatingResolver = this;
      return jsonTypeInfo;
    }

    #endregion MarginVariable
  }
}
