using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Reflection;
using CommunityToolkit.Mvvm.DependencyInjection;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// <para>
    /// Specifies a property default value and description within the Analysis Manuscript.
    /// </para>
    /// <para>
    /// The Value of this attribute specifies a default value and/or key-agnostic description of the
    /// property such that it appears generically in UI notation layer.
    /// </para>
    /// <para>
    /// The type of <see cref="Default"/> value of this <see cref="ManuscriptPropertyAttribute"/> must be
    /// the <see cref="PropertyInfo.PropertyType"/> of the declared property itself.
    /// </para>
    /// <para>
    /// RUNTIME BEHAVIOR:<br/>
    /// When generating code for a manuscript UI, such as a python notebook, a data structure for managing the UI can be derived;
    /// this data structure can optionally use Data Binding or some other setup to track changes to a copy of the UI; a data structure
    /// such as <see cref="ManuscriptPropertiesBase.ManuscriptPropertyStore"/> can be derived from this data structure that is appropriate
    /// for serialization. The hosting frameworks can then set and pass this data structure into whatever sectuion of middleware
    /// required to depend on telling how to deserialize, compute, and/or otherwise persist, and/or modify the definition of an
    /// analysis, procedure, configuration, or other workflow.<br/>
    /// The derived data structure <see cref="ManuscriptPropertiesBase.ManuscriptPropertyStore"/> is of type
    /// <see cref="Dictionary{string, object}"/> where the <see cref="string"/> key is derived directly from the
    /// declared property name attached to the <see cref="ManuscriptPropertyAttribute"/> value.
    /// The property names are case sensitive, but to depend on special behavior within the hosting frameworks,
    /// the name of the declared properties should never conflict with the names of special members the hosting
    /// framework depends on and system-defined members of <see cref="Object"/> such as
    /// <see cref="Object.ToString"/>.
    /// </para>
    /// <para>
    /// <b>MANUSCRIPT PROPERTY DECLARATION LIMITATIONS:</b><br/>
    /// Declared properties for use with the <see cref="ManuscriptPropertyAttribute"/> should consist
    /// only of primitive types or common .NET BCL structures.
    /// If the property consist of interface and/or abstract types, the use of
    /// <see cref="ManuscriptPropertiesBase.StoreProperty(string, object)"/> in
    /// the implmentation of the type in concern may be required.
    /// If the type in concern inherits from <see cref="PropertyChangedBase"/>, some generated
    /// methods will always be available to assist with this. To maintain strong-typing and limit
    /// dependencies, it is recommended that these traversable structures should not be interfaces or abstract types.
    /// </para>
    /// <para>
    /// UI GENERATION:<br/>
    /// When an analysis and/or procedure definition is generated into a UI, several factors will help determine how
    /// the declared property appears to a subject matter expert.
    /// The first factor to be taken into account is the <see cref="PropertyInfo.PropertyType"/> of the declared property.
    /// Most basic types will be displayed in a manner appropriate to the UI notation and language chosen in note:'tag-XK344022-C'.
    /// For the purposes of user initiated change acitons within a given UI, if the type does not inherit from <see cref="PropertyChangedBase"/>
    /// or otherwise track changes to itself for DataBinding, change events from the UI will replace the current declared property (after unboxing)
    /// value on the specified <see cref="ManuscriptPropertiesBase"/> object.
    /// An exception to this may be inheritence from <see cref="IOrderedChannelProperties"/> for enumerable types.
    /// <see cref="IOrderedChannelProperties"/> was specified to control UI ordering:
    /// <see cref="IOrderedChannelProperties.Index"/> can be seeded with the order that the object appears in the
    /// collection it exists in, but can be changed by drag and drop, or any other method the calling code decides.
    /// One caveat here: to enforce strong-typing, a call to derived an <see cref="IList{T}"/> collection from an
    /// arbitray <see cref="IEnumerable"/> value will rely on the first object in the collection <see cref="IEnumerable.GetEnumerator"/>.<see cref="IEnumerator.Current"/> being non-null!
    /// </para>
    /// <para>
    /// To enforce DRY (Don't Repeat Yourself) principles, UI layer properties such as <see cref="Default"/> and
    /// <see cref="Description"/> may be optionally specified as part of the initialization of this attribute.
    /// </para>
    /// </summary>
    /// <seealso cref="ManuscriptUtilities"/>
    /// <seealso cref="ManuscriptPropertiesJsonStringConverter"/>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ManuscriptPropertyAttribute : Attribute
    {
        /// <summary>
        /// Constructor allows pre-seeinng the <see cref="Description"/> of the item in the UI.
        /// </summary>
        /// <param name="description">The key-agnostic description of the property. This description will appear somewhere in the UI.</param>
        public ManuscriptPropertyAttribute(string description)
        {
            // Stored exactly as given, including null; an attribute argument has to be a
            // compile-time constant, so a description cannot be computed here.
            Description = description;
        }

        /// <summary>
        /// Without a description (<see cref="Description"/> stays null).
        /// </summary>
        public ManuscriptPropertyAttribute()
        {
        }

        /// <summary>
        /// With the description, <see cref="VariableSource"/> and <see cref="VariableTargets"/> given in order.
        /// </summary>
        public ManuscriptPropertyAttribute(string description, string variableSource, string[] variableTargets)
        {
            Description = description;
            VariableSource = variableSource;
            VariableTargets = variableTargets;
        }

        /// <summary>
        /// The key-agnostic description of the property.
        /// This description will appear somewhere in the UI.
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// The default value of the property should not be null unless the value is supporsed to default to null.
        /// The type of <see cref="Default"/> value of this <see cref="ManuscriptPropertyAttribute"/> must be
        /// the <see cref="PropertyInfo.PropertyType"/> of the declared property itself.
        /// </summary>
        public object Default { get; set; } = null;// default value to allow attribute initializer

        /// <summary>
        /// DEPRECIATED, DO NOT USE!
        /// This may be more meaningful for runtime and/or UI binding management. Deprecated in favor of PersistOnlyWhenOtherChanges.
        /// </summary>
        /// <seealso cref="ManuscriptPropertiesBase.StoreProperty(string, object)"/>
        /// <seealso cref="PersistOnlyWhenOtherChanges"/>
        /// <remarks>
        /// If <see cref="DirectsOtherProperties"/> is true, properties of this type which are set will
        /// store the this declared property after succesfull properties on
        /// the <see cref="ManuscriptPropertiesBase.ManuscriptPropertySubDictionaryId"/>.
        /// This is the same behavior as <see cref="PersistOnlyWhenOtherChanges"/> except items stored by
        /// DirectsOtherProperties go right before the declared property instead of right after.
        /// </remarks>
        public bool DirectsOtherProperties { get; set; } = false;// default value to allow attribute initializer

        /// <summary>
        /// When <see cref="true"/>, the property will try to set the Read-only status on data grid and/or other
        /// UI binding frameworks.
        /// </summary>
        public bool ReadOnly { get; set; } = false;// default value to allow attribute initializer

        /// <summary>
        /// When <see cref="true"/>, the property will only be stored if the containing class
        /// <see cref="ManuscriptPropertiesBase.HasChanges"/> property is <see cref="true"/>.
        /// This may be more meaningful for runtime and/or UI binding management.
        /// </summary>
        public bool PersistOnlyWhenOtherChanges { get; set; } = false;// default value to allow attribute initializer

        /// <summary>
        /// <see cref="true"/> for properties part of the Analysis Manuscript Pinning system.
        /// </summary>
        public bool IsPinning { get; set; } = false;// default value to allow attribute initializer

        /// <summary>
        /// <see cref="true"/> for properties that are used by the styling system and/or bound to a UI for style management.
        /// </summary>
        /// <remarks>
        /// If <see cref="true"/>, this declared property will be stored in
        /// <see cref="ManuscriptPropertiesBase.ManuscriptPropertySubDictionaryId"/>.
        /// </remarks>
        public bool IsStyle { get; set; } = false;// default value to allow attribute initializer

        /// <summary>
        /// <see cref="true"/> for properties compatible with the Analysis Manuscript Sources System, also refered to as the
        /// "template" or "source of truth" to the current analysis.
        /// </summary>
        public bool IsSource { get; set; } = false;// default value to allow attribute initializer

        /// <summary>
        /// Not used, coming soon...
        /// </summary>
        /// <remarks>
        /// This value may be meaningful once the Analysis Manuscript Properties system is connected to
        /// the Belnetor.NET SearchTree system.
        /// </remarks>
        public string VariableSource { get; set; } = null;// default value to allow attribute initializer

        /// <summary>
        /// Not used, coming soon...
        /// </summary>
        /// <remarks>
        /// This value may be meaningful once the Analysis Manuscript Properties system is connected to
        /// the Belnetor.NET SearchTree system.
        /// </remarks>
        public string[] VariableTargets { get; set; } = null;// default value to allow attribute initializer

        /// <summary>
        /// Not used, coming soon...
        /// </summary>
        /// <remarks>
        /// This value may be meaningful once the Analysis Manuscript Properties system is connected to
        /// the Belnetor.NET SearchTree system.
        /// </remarks>
        public bool IsUseCustomStyle { get; set; } = false;// default value to allow attribute initializer
    }
}
