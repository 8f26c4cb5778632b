using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Translations;
using ZallaRen.Common;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// Context for JSON serialization and deserialization that can be used even with restricted access codes, since the access codes cannot be referred to here. Note that these source-generated contexts do not support where the 
    /// objects are direct subclasses of generics that more generalized activation cannot be discovered. If you are having an issue where, upon serialization, a few properties will not get deserialized, you may need to either 
    /// register the property objects here that are subclasses of the declared types of the properties, or the object will need to be refactored to avoid this issue.
    /// </summary>
      // Note that if you just want to serialize/deserialize some new object that has inheritance and references Observables, just serialize/deserialize one of the objects that already is registered as a workaround.
        // Note that, even though these types are seemingly redundant if SerializableVariable<T> is covered, for some reason it changes how class hierarchies are treated in relation to polymorphic serialization. Below is variables that are registered separately:
       // For the three below, the Observables would not be serialized/deserialized if we didn't register the given object. 
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
