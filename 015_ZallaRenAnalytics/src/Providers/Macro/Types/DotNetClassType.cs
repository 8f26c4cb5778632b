/*
 * Exposes a .NET type T to the macro system as a MacroType by reflecting over members that carry
 * macro attributes. Each member map (nested types, interfaces, constructors, functions,
 * properties) is built on first use and then reused; the async maps are cached as a single Task
 * that every caller awaits, so a faulted build stays faulted. Parameter and return types come from
 * MacroTypeAttribute on the member or on its .NET type, loaded through the shared
 * IMacroTypeLoader, or else from a small table of primitive mappings. Lookups try an exact
 * signature key first and then fall back to an assignability scan. Resolved members are
 * DotNetFunction delegates that invoke the reflected method and wrap results in DotNetInstance<>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

using ZallaRen.Analytics.Providers.Macro.Instances;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Utilities.Async;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class DotNetClassType<T>
        : DotNetModuleType<T>
    {
        /// <summary>
        /// Loads macro types named by attributes. It is passed on to every nested and interface
        /// type built here, so they resolve against the same loader.
        /// </summary>
        private readonly IMacroTypeLoader m_typeLoader;
        /// <summary>
        /// Resolved once per closed T and shared by every instance. Lazy's default mode also caches
        /// a thrown exception, so if T lacks a suitable attribute, each later public construction
        /// rethrows the same InvalidOperationException.
        /// </summary>
        private static readonly Lazy<(string, string)> TypeName = new Lazy<(string, string)>(DotNetClassType<T>.ResolveTypeName);

        /// <summary>
        /// The key pairs the static flag with the signature, so a static and an instance method
        /// with the same name and parameters get separate entries.
        /// </summary>
        private readonly Lazy<Task<Dictionary<(bool, FunctionSignature), MacroMember>>> m_functions;

        /// <summary>
        /// Set is null for read-only properties and for enum members. The signature always has an
        /// empty parameter list.
        /// </summary>
        private readonly Lazy<Task<Dictionary<(bool, FunctionSignature), (MacroMember Get, MacroMember Set)>>> m_properties;

        /// <summary>
        /// Keyed by a signature whose name is null, which is how constructor entries are told
        /// apart.
        /// </summary>
        private readonly Lazy<Task<Dictionary<FunctionSignature, MacroMember>>> m_constructors;

        private readonly Lazy<Dictionary<string, MacroType>> m_nestedTypes;

        private readonly Lazy<List<MacroType>> m_interfaces;

        #region Constructors

        /// <summary>
        /// Used directly and through Activator for attributed nested types. The macro name comes
        /// from T's own attribute via TypeName.
        /// </summary>
        public DotNetClassType(IMacroTypeLoader typeLoader)
            : this(TypeName.Value)
        {
            // Assigned after the chained constructor has returned. This is still early enough
            // because the Lazy factories only read the loader when first evaluated.
            m_typeLoader = typeLoader;
        }

        /// <summary>
        /// Used when the store and name come from some other attribute rather than T's own, as for
        /// interfaces and applied nested types.
        /// </summary>
        private DotNetClassType(IMacroTypeLoader typeLoader, string store, string name)
            : base(store, name)
        {
            m_typeLoader = typeLoader;

            m_nestedTypes = new Lazy<Dictionary<string, MacroType>>(ResolveNestedTypes);

            m_constructors = new Lazy<Task<Dictionary<FunctionSignature, MacroMember>>>(ResolveConstructors);
            m_functions = new Lazy<Task<Dictionary<(bool, FunctionSignature), MacroMember>>>(ResolveFunctions);
            m_properties = new Lazy<Task<Dictionary<(bool, FunctionSignature), (MacroMember Get, MacroMember Set)>>>(ResolveProperties);

            m_interfaces = new Lazy<List<MacroType>>(ResolveInterfaces);
        }

        /// <summary>
        /// Sets up the lazy maps but not the loader. The public constructor fills in the loader
        /// after this body runs.
        /// </summary>
        private DotNetClassType((string, string) value)
            : base(value.Item1, value.Item2)
        {
            m_nestedTypes = new Lazy<Dictionary<string, MacroType>>(ResolveNestedTypes);

            m_constructors = new Lazy<Task<Dictionary<FunctionSignature, MacroMember>>>(ResolveConstructors);
            m_functions = new Lazy<Task<Dictionary<(bool, FunctionSignature), MacroMember>>>(ResolveFunctions);
            m_properties = new Lazy<Task<Dictionary<(bool, FunctionSignature), (MacroMember Get, MacroMember Set)>>>(ResolveProperties);

            m_interfaces = new Lazy<List<MacroType>>(ResolveInterfaces);
        }

        #endregion
        #region MacroType

        public override bool TryGetType(string name, out MacroType type)
        {
            // The key is only the last '+'-separated segment of the nested name, matched with the
            // dictionary's default ordinal, case-sensitive string comparison.
            return m_nestedTypes.Value.TryGetValue(name, out type);
        }

        public override bool IsInterface => typeof(T).IsInterface;

        public override bool IsAssignableFrom(MacroType type)
        {
            // Values of one .NET type are assignable exactly to such types.
            if (base.IsAssignableFrom(type))
                return true;

            // Find the instances of macro types that implement the attributed .NET interface.
            return type != null && IsInterface && type.ImplementsInterface(this);
        }

        /// <summary>
        /// Built once from T's attributed interfaces and reused on every call.
        /// </summary>
        internal override IReadOnlyCollection<MacroType> GetInterfaces() => m_interfaces.Value;

        #endregion

        /// <summary>
        /// Each attributed interface becomes another DotNetClassType&lt;T&gt;, still closed over T,
        /// that carries the interface attribute's store and name. Interfaces without the attribute
        /// are skipped.
        /// </summary>
        private List<MacroType> ResolveInterfaces()
        {
            var interfaces = new List<MacroType>();

            // To be implemented, classes must have their interfaces attributed.
            foreach (var i in typeof(T).GetInterfaces())
            {
                var typeAttribute = i.GetCustomAttribute<MacroTypeAttribute>();

                if (typeAttribute != null)
                    interfaces.Add(new DotNetClassType<T>(m_typeLoader, typeAttribute.Store, typeAttribute.Name));
            }

            return interfaces;
        }

        private Dictionary<string, MacroType> ResolveNestedTypes()
        {
            var nestedTypes = new Dictionary<string, MacroType>();

            foreach (var type in typeof(T).GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Nested types need to be attributed.
                var typeAttribute = type.GetCustomAttribute<MacroTypeAttribute>();

                if (typeAttribute != null)
                {
                    // Goes through the public constructor, so the nested type's macro name comes
                    // from its own attribute through ResolveTypeName.
                    var macroType = (MacroType) Activator.CreateInstance(
                        typeof(DotNetClassType<>).MakeGenericType(type),
                        m_typeLoader);

                    // A NestedName of "Outer+Inner" is stored under "Inner". Dictionary.Add throws
                    // ArgumentException if two nested types end in the same segment.
                    nestedTypes.Add(typeAttribute.NestedName.Split('+').Last(), macroType);
                }
            }

            // For applied nested types, the tie to the macro type is through the attribute.
            foreach (var typeAttribute in typeof(T).GetCustomAttributes<MacroTypeAttribute>())
            {
                // Attributes without UnderlyingType describe T itself and are skipped here. Only
                // those naming both an underlying type and a nested name add an entry.
                if (typeAttribute.UnderlyingType != null && typeAttribute.NestedName != null)
                {
                    // However, the underlying .NET type may not itself be macro-type-tagged,
                    // so we providie a name hint here.
                    var name = typeAttribute.Name;
                    // With Name "A.B" and NestedName "C", the nested type is named "A.B+C".
                    name += '+' + typeAttribute.NestedName;

                    // The three-argument constructor is private, so Activator needs NonPublic |
                    // Instance to find it.
                    var macroType = (MacroType) Activator.CreateInstance(
                        typeof(DotNetClassType<>).MakeGenericType(typeAttribute.UnderlyingType),
                        BindingFlags.NonPublic | BindingFlags.Instance,
                        null,
                        new object[] {m_typeLoader, typeAttribute.Store, name},
                        null);

                    nestedTypes.Add(typeAttribute.NestedName.Split('+').Last(), macroType);
                }
            }

            return nestedTypes;
        }

        #region Resolve Member(s)

        /// <summary>
        /// Matching takes two steps: an exact key lookup, then a scan for the first constructor
        /// whose declared parameter types each accept the matching argument type. Returns null when
        /// neither step finds one.
        /// </summary>
        public override async Task<MacroMember> TryGetConstructor(IReadOnlyList<MacroType> parameterTypes)
        {
            var constructors = await m_constructors.Value.ConfigureAwait(false);

            if (constructors.TryGetValue(new FunctionSignature(null, parameterTypes), out var exactMatch))
                return exactMatch;

            // Candidates must have the same arity. Among several assignable candidates, dictionary
            // enumeration order decides which one wins.
            foreach (var constructor in constructors
                .Where(f => f.Key.Name == null && f.Key.Parameters.Count == parameterTypes.Count)
                .Where(f => f.Key.Parameters
                    .ZipSafe(parameterTypes, (p, a) => p.IsAssignableFrom(a))
                    .All(m => m)))
            {
                return constructor.Value;
            }

            return null;
        }

        /// <summary>
        /// Macro constructors are instance methods marked with MacroConstructorAttribute, not .NET
        /// constructors. Each parameter combination of a method becomes its own entry.
        /// </summary>
        private async Task<Dictionary<FunctionSignature, MacroMember>> ResolveConstructors()
        {
            var constructors = new Dictionary<FunctionSignature, MacroMember>();

            foreach (var method in typeof(T).GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
            {
                if (method.GetCustomAttribute<MacroConstructorAttribute>() == null)
                    continue;

                // Generic initialisers have no type argument to close them with, so they are
                // rejected, and the whole constructor map task faults.
                if (method.IsGenericMethodDefinition)
                    throw new NotSupportedException();

                foreach (var parameterTypes in await ParameterTypes(method, null)
                    .ConfigureAwait(false))
                {
                    var functionSignature = new FunctionSignature(null, parameterTypes);
                    var function = CreateConstructor(method, parameterTypes);

                    // Add throws if two combinations produce an equal signature.
                    constructors.Add(functionSignature, function);
                }
            }

            return constructors;
        }

        /// <inheritdoc />
        public override async Task<MacroMember> TryGetFunction(
            IMacroExecutionContext context,
            bool isStatic,
            string name,
            IReadOnlyList<MacroType> parameterTypes)
        {
            // Exact match on static flag, name and parameter types first. Failing that, the scan
            // below takes the first entry with the same static flag, name and arity whose
            // parameters each accept the corresponding argument type. Otherwise the result is
            // null.
            var functions = await m_functions.Value.ConfigureAwait(false);

            if (functions.TryGetValue((isStatic, new FunctionSignature(name, parameterTypes)), out var exactMatch))
                return exactMatch;

            foreach (var function in functions
                .Where(f => f.Key.Item1 == isStatic && f.Key.Item2.Name == name && f.Key.Item2.Parameters.Count == parameterTypes.Count)
                .Where(f => f.Key.Item2.Parameters
                    .ZipSafe(parameterTypes, (p, a) => p.IsAssignableFrom(a))
                    .All(m => m)))
            {
                return function.Value;
            }

            return null;
        }

        /// <summary>
        /// Collects every method marked with MacroFunctionAttribute, static or instance, public or
        /// not. Each method's return type is resolved once per closed method, and one entry is
        /// added per parameter combination.
        /// </summary>
        private async Task<Dictionary<(bool, FunctionSignature), MacroMember>> ResolveFunctions()
        {
            var functions = new Dictionary<(bool, FunctionSignature), MacroMember>();

            var methodFlags =
                BindingFlags.NonPublic | BindingFlags.Public |
                BindingFlags.Instance | BindingFlags.Static;

            foreach (var method in typeof(T).GetMethods(methodFlags))
            {
                if (method.GetCustomAttribute<MacroFunctionAttribute>() == null)
                    continue;

                MacroType returnType;
                Type returnInstanceType;

                // Generic methods must have exactly one type parameter. One closed method is
                // produced for each MacroTypeAttribute on the method, using that attribute's
                // UnderlyingType as the type argument.
                if (method.IsGenericMethodDefinition)
                {
                    if (method.GetGenericArguments().Length != 1)
                        throw new NotSupportedException();

                    foreach (var typeAttribute in method.GetCustomAttributes<MacroTypeAttribute>())
                    {
                        var genericMethod = method.MakeGenericMethod(typeAttribute.UnderlyingType);

                        var genericMacroTypeTask = m_typeLoader.TryLoadType(
                                null,
                                typeAttribute.Store,
                                typeAttribute.Name.Split('.'),
                                typeAttribute.NestedName?.Split('+'),
                                CachePreference.DownloadIfExpired)
                            .ConfigureAwait(false);

                        var genericMacroType = await genericMacroTypeTask;

                        // The loaded macro type is wrapped as a type-valued parameter and placed
                        // first in every signature of this closed method, so callers select the
                        // overload by passing the type as the first argument.
                        var macroTypeNameTypeReference = new MacroTypeType(genericMacroType);

                        // The return type is resolved from the closed method because it may depend
                        // on the type argument.
                        var macroTypeTask = ResolveReturnType(genericMethod).ConfigureAwait(false);
                        var macroType = await macroTypeTask;
                        returnType = macroType.ReturnType;
                        returnInstanceType = macroType.ReturnInstanceType;

                        foreach (var parameterTypes in await ParameterTypes(method, macroTypeNameTypeReference)
                            .ConfigureAwait(false))
                        {
                            var functionSignature = new FunctionSignature(method.Name, parameterTypes);
                            // argumentsSkip of 1 drops the leading type argument before the .NET
                            // method is invoked, since the type is already baked into
                            // genericMethod.
                            var function = DotNetClassType<T>.CreateFunction(genericMethod, parameterTypes, 1, returnType, returnInstanceType);

                            // The key uses the open method's name and static flag. Add throws if
                            // two attributes yield the same signature.
                            functions.Add((method.IsStatic, functionSignature), function);
                        }
                    }
                }
                else
                {
                    var macroTypeTask = ResolveReturnType(method).ConfigureAwait(false);
                    var macroType = await macroTypeTask;
                    returnType = macroType.ReturnType;
                    returnInstanceType = macroType.ReturnInstanceType;

                    foreach (var parameterTypes in await ParameterTypes(method, null)
                        .ConfigureAwait(false))
                    {
                        var functionSignature = new FunctionSignature(method.Name, parameterTypes);
                        // Non-generic methods receive every argument, so none are skipped.
                        var function = DotNetClassType<T>.CreateFunction(method, parameterTypes, 0, returnType, returnInstanceType);

                        functions.Add((method.IsStatic, functionSignature), function);
                    }
                }
            }

            return functions;
        }

        #endregion
        #region Resolve Property

        /// <summary>
        /// Properties have no parameters, so only an exact key lookup is made. A miss yields the
        /// default pair (null, null).
        /// </summary>
        public override async Task<(MacroMember, MacroMember)> TryGetProperty(
            IMacroExecutionContext context,
            bool isStatic,
            string name)
        {
            var properties = await m_properties.Value.ConfigureAwait(false);

            properties.TryGetValue((isStatic, new FunctionSignature(name, Array.Empty<MacroType>())), out var property);

            return property;
        }

        private async Task<Dictionary<(bool, FunctionSignature), (MacroMember Get, MacroMember Set)>> ResolveProperties()
        {
            // Property
            var properties = new Dictionary<(bool, FunctionSignature), (MacroMember Get, MacroMember Set)>();

            var propertyFlags = BindingFlags.NonPublic | BindingFlags.Public |
                                BindingFlags.Instance | BindingFlags.Static;

            foreach (var property in typeof(T).GetProperties(propertyFlags))
            {
                // Properties opt in with the same MacroFunctionAttribute as methods.
                if (property.GetCustomAttribute<MacroFunctionAttribute>() == null)
                    continue;

                // An attribute on the property takes precedence over one on the property's .NET
                // type. With neither, only the primitive mappings in FromType apply, and anything
                // else throws.
                var typeAttribute = property.GetCustomAttribute<MacroTypeAttribute>() ??
                                    property.PropertyType.GetCustomAttribute<MacroTypeAttribute>();

                MacroType propertyType;
                if (typeAttribute == null)
                {
                    propertyType = FromType(property.PropertyType);
                    if (propertyType == null)
                        throw new InvalidOperationException("Property macro type not specified.");
                }
                else
                {
                    var assemblyPathParts = typeAttribute.Name.Split('.');
                    var nestedParts = typeAttribute.NestedName?.Split('+');
                    propertyType = await m_typeLoader.TryLoadType(
                            null,
                            typeAttribute.Store,
                            assemblyPathParts,
                            nestedParts,
                            CachePreference.DownloadIfExpired)
                        .ConfigureAwait(false);

                    if (propertyType == null)
                        throw new InvalidOperationException("Property macro type not found.");
                }

                // The .NET property type picks the DotNetInstance<> closed type used to wrap
                // values read from the property.
                var returnInstanceType = typeof(DotNetInstance<>).MakeGenericType(property.PropertyType);

                var getFunctionSignature = new FunctionSignature(property.Name, Array.Empty<MacroType>());

                var get = new DotNetFunction(
                    property.Name,
                    propertyType,
                    Array.Empty<MacroType>(),
                    (c, i, a) =>
                    {
                        object value = null;

                        if (property.GetMethod.IsStatic)
                        {
                            value = property.GetMethod.Invoke(null, Array.Empty<object>());
                        }
                        else
                        {
                            // If the target cannot be unwrapped to T, value stays null and the
                            // getter returns an empty instance instead of failing, unlike the
                            // setter below.
                            if (i.TryUnwrap(out T parent))
                                value = property.GetMethod.Invoke(parent, Array.Empty<object>());
                        }

                        // DotNetInstance<> is built with just the macro type for a null value, or
                        // with the type and the value otherwise.
                        var instance = value == null
                            ? (MacroInstance) Activator.CreateInstance(returnInstanceType, propertyType)
                            : (MacroInstance) Activator.CreateInstance(returnInstanceType, propertyType, value);

                        return Task.FromResult(instance);
                    });

                MacroMember set = null;

                // Read-only properties keep a null Set, which callers receive as the second item
                // of the pair.
                if (property.SetMethod != null)
                {
                    set = new DotNetFunction(
                        property.Name,
                        null,
                        new[] {propertyType},
                        (c, i, a) =>
                        {
                            if (property.SetMethod.IsStatic)
                            {
                                // Arguments are passed positionally as their ValueObject. The
                                // setter's signature declares a single parameter of the property's
                                // macro type.
                                property.SetMethod.Invoke(null, a.Select(mi => mi.ValueObject).ToArray());
                            }
                            else
                            {
                                if (i.TryUnwrap(out T parent))
                                    property.SetMethod.Invoke(parent, a.Select(mi => mi.ValueObject).ToArray());
                                else
                                    return TaskUtilities.CreateCompletedTaskWithException<MacroInstance>(new InvalidOperationException("Cannot set property on empty value."));
                            }

                            // A successful set yields a null instance.
                            return Task.FromResult((MacroInstance) null);
                        });
                }

                // The static flag is taken from the getter. Dictionary.Add throws if two
                // properties share a name and static flag.
                properties.Add((property.GetMethod.IsStatic, getFunctionSignature), (get, set));
            }

            // Enum types also expose each named value as a static, read-only property whose type
            // is this macro type.
            if (typeof(T).IsEnum)
            {
                var returnInstanceType = typeof(DotNetInstance<>).MakeGenericType(typeof(T));

                // Names and values are paired by position. Both Enum.GetNames and Enum.GetValues
                // list members in the same order.
                foreach (var (name, value) in Enum.GetNames(typeof(T)).ZipSafe(Enum.GetValues(typeof(T)).Cast<T>()))
                {
                    var getFunctionSignature = new FunctionSignature(name, Array.Empty<MacroType>());

                    var get = new DotNetFunction(
                        name,
                        this,
                        Array.Empty<MacroType>(),
                        (c, i, a) => Task.FromResult((MacroInstance) Activator.CreateInstance(returnInstanceType, this, value)));

                    // An attributed static property with the same name as an enum member would
                    // collide here, and Add would throw.
                    properties.Add((true, getFunctionSignature), (get, null));
                }
            }

            return properties;
        }

        #endregion
        #region Resolve Macro Type of Types

        /// <summary>
        /// Builds the alternative parameter lists for a method. Each parameter gets a list of
        /// candidate macro types, and combination i takes candidate i from every parameter that has
        /// several candidates and the sole candidate from the rest. For parameters (x: [Integer],
        /// y: [String, Double]), max is 2 and the result is [[Integer, String], [Integer, Double]].
        /// A non-null genericParameter is prepended to every combination.
        /// </summary>
        private async Task<List<List<MacroType>>> ParameterTypes(
            MethodInfo method,
            MacroType genericParameter)
        {
            var attributes = new List<List<MacroType>>();

            var max = 0;

            foreach (var parameterInfo in method.GetParameters())
            {
                // The parameter's own attributes are used first, then those on its .NET type.
                // Several attributes give several alternative types for that parameter.
                var typeAttributes = Attribute.GetCustomAttributes(parameterInfo, typeof(MacroTypeAttribute));

                if (typeAttributes.Length == 0)
                    typeAttributes = Attribute.GetCustomAttributes(parameterInfo.ParameterType, typeof(MacroTypeAttribute));

                if (typeAttributes.Length == 0)
                {
                    // Without attributes, only the primitive mappings in FromType are accepted.
                    var macroType = FromType(parameterInfo.ParameterType) ??
                        throw new InvalidOperationException("Parameter macro type not specified.");

                    max = Math.Max(max, 1);

                    attributes.Add(new List<MacroType>(1) {macroType});
                }
                else
                {
                    // max ends up as the largest candidate count, so it is the number of
                    // combinations produced.
                    max = Math.Max(max, typeAttributes.Length);

                    var macroTypes = new List<MacroType>(typeAttributes.Length);

                    foreach (MacroTypeAttribute typeAttribute in typeAttributes)
                    {
                        var assemblyPathParts = typeAttribute.Name.Split('.');
                        var nestedParts = typeAttribute.NestedName?.Split('+');
                        // Any attributed type the loader cannot find fails the whole resolve with
                        // InvalidOperationException.
                        var macroType = await m_typeLoader.TryLoadType(
                                null,
                                typeAttribute.Store,
                                assemblyPathParts,
                                nestedParts,
                                CachePreference.DownloadIfExpired)
                            .ConfigureAwait(false) ?? throw new InvalidOperationException("Parameter macro type not found.");

                        macroTypes.Add(macroType);
                    }

                    attributes.Add(macroTypes);
                }
            }

            var parameterCombinations = new List<List<MacroType>>(max);

            if (max > 0)
            {
                for (var i = 0; i < max; i++)
                {
                    var combination = new List<MacroType>(attributes.Count);

                    if (genericParameter != null)
                        combination.Add(genericParameter);

                    foreach (var type in attributes)
                    {
                        // A single-candidate parameter reuses index 0 in every combination.
                        // Multi-candidate parameters are indexed by the combination number.
                        var macroType = type[type.Count == 1 ? 0 : i];

                        combination.Add(macroType);
                    }

                    parameterCombinations.Add(combination);
                }
            }
            else
            {
                // A method with no parameters still gets exactly one combination: empty, or
                // holding only the generic type parameter.
                var combination = new List<MacroType>(attributes.Count);

                if (genericParameter != null)
                    combination.Add(genericParameter);

                parameterCombinations.Add(combination);
            }

            return parameterCombinations;
        }

        #endregion

        /// <summary>
        /// Maps the five .NET types with built-in macro equivalents. Returns null for anything
        /// else, which callers turn into an error.
        /// </summary>
        private static MacroType FromType(Type type)
        {
            if (type == typeof(bool))
                return MacroType.Boolean;

            if (type == typeof(int))
                return MacroType.Integer;

            if (type == typeof(double))
                return MacroType.Double;

            if (type == typeof(string))
                return MacroType.String;

            if (type == typeof(DateTime))
                return MacroType.Date;

            return null;
        }

        private static (string Store, string Name) ResolveTypeName()
        {
            // Only an attribute without UnderlyingType names T itself. Those with one describe
            // applied nested types and are handled in ResolveNestedTypes.
            var typeAttribute = typeof(T).GetCustomAttributes<MacroTypeAttribute>()
                .FirstOrDefault(a => a.UnderlyingType == null);

            if (typeAttribute != null)
            {
                var name = typeAttribute.Name;

                if (typeAttribute.NestedName != null)
                    name += '+' + typeAttribute.NestedName;

                return (typeAttribute.Store, name);
            }

            throw new InvalidOperationException("Must have MacroTypeAttribute.");
        }

        /// <summary>
        /// The delegate ignores the target instance. It obtains a T from the execution context's
        /// resolver, runs the attributed initialiser on it with the arguments' values, and returns
        /// it wrapped with this macro type.
        /// </summary>
        private DotNetFunction CreateConstructor(MethodInfo method, List<MacroType> parameterTypes)
        {
            return new DotNetFunction(
                null,
                this,
                parameterTypes,
                async (c, i, a) =>
                {
                    var value = c.Resolver.Resolve<T>();

                    // If the initialiser returns a Task, it is awaited so initialisation finishes
                    // before the instance is handed back. Any other return value is discarded.
                    if (method.Invoke(value, a.Select(mi => mi.ValueObject).ToArray()) is Task task)
                        await task.ConfigureAwait(false);

                    return new DotNetInstance<T>(this, value);
                });
        }

        /// <summary>
        /// Resolves both the macro type of a method's result and the DotNetInstance&lt;&gt; type
        /// used to wrap it. For void methods both stay null, which CreateFunction treats as
        /// returning no instance.
        /// </summary>
        private async Task<(MacroType ReturnType, Type ReturnInstanceType)> ResolveReturnType(MethodInfo method)
        {
            MacroType returnType = null;
            Type returnInstanceType = null;

            if (method.ReturnType != typeof(void))
            {
                // An attribute on the return parameter takes precedence over any on the return
                // type.
                var typeAttribute = method.ReturnParameter?.GetCustomAttribute<MacroTypeAttribute>();

                if (typeAttribute == null)
                {
                    var typeAttributes = Attribute.GetCustomAttributes(method.ReturnType, typeof(MacroTypeAttribute));

                    // A return type with a single attribute uses it whatever its NestedName. With
                    // several attributes, the first without a NestedName is chosen.
                    if (typeAttributes.Length == 1 && typeAttributes[0] is MacroTypeAttribute macroTypeAttribute)
                        typeAttribute = macroTypeAttribute;
                    else
                        typeAttribute = typeAttributes.Cast<MacroTypeAttribute>().FirstOrDefault(t => t.NestedName == null);
                }

                if (typeAttribute == null)
                {
                    returnType = FromType(method.ReturnType);

                    if (returnType == null)
                        throw new InvalidOperationException("Return macro type not specified.");
                }
                else
                {
                    var assemblyPathParts = typeAttribute.Name.Split('.');
                    var nestedParts = typeAttribute.NestedName?.Split('+');
                    returnType = await m_typeLoader.TryLoadType(
                            null,
                            typeAttribute.Store,
                            assemblyPathParts,
                            nestedParts,
                            CachePreference.DownloadIfExpired)
                        .ConfigureAwait(false);

                    if (returnType == null)
                        throw new InvalidOperationException("Return macro type not found.");
                }

                // The wrapper type is closed over the method's declared .NET return type.
                returnInstanceType = typeof(DotNetInstance<>).MakeGenericType(method.ReturnType);
            }

            return (returnType, returnInstanceType);
        }

        /// <summary>
        /// Wraps a reflected method as a macro function. Static methods are invoked without a
        /// target; instance methods need a target that unwraps to T, or the returned task faults.
        /// Argument values are passed positionally after skipping argumentsSkip leading arguments.
        /// </summary>
        internal static DotNetFunction CreateFunction(
            MethodInfo method,
            List<MacroType> parameterTypes,
            int argumentsSkip,
            MacroType returnType,
            Type returnInstanceType)
        {
            return new DotNetFunction(
                method.Name,
                returnType,
                parameterTypes,
                (c, i, a) =>
                {
                    object value;

                    if (method.IsStatic)
                    {
                        // With argumentsSkip 1 and arguments [type, 5], only [5] reaches the
                        // method.
                        value = method.Invoke(null, a.Skip(argumentsSkip).Select(mi => mi.ValueObject).ToArray());
                    }
                    else
                    {
                        if (i.TryUnwrap(out T parent))
                            value = method.Invoke(parent, a.Skip(argumentsSkip).Select(mi => mi.ValueObject).ToArray());
                        else
                            return TaskUtilities.CreateCompletedTaskWithException<MacroInstance>(new InvalidOperationException("Cannot call function on empty value."));
                    }

                    // Void methods yield a null instance. A null result from a non-void method
                    // yields an empty instance of the return type, and any other result is wrapped
                    // together with its value.
                    var instance = returnInstanceType == null
                        ? default
                        : value == null ? (MacroInstance) Activator.CreateInstance(returnInstanceType, returnType) : (MacroInstance) Activator.CreateInstance(returnInstanceType, returnType, value);

                    return Task.FromResult(instance);
                });
        }
    }
}
