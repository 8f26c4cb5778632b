// Stand-in for the Prism library (Prism.Modularity): only the members that the parts call.
using System.Collections.ObjectModel;
using System.Reflection;
using Prism.Ioc;
using Prism.Logging;

namespace Prism.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }

    /// <summary>Names a module (by its module name) that must be initialized before the module it marks.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ModuleDependencyAttribute : Attribute
    {
        public ModuleDependencyAttribute(string moduleName)
        {
            ModuleName = moduleName;
        }

        public string ModuleName { get; }
    }

    public interface IModuleInfo
    {
        string ModuleName { get; }

        Type ModuleType { get; }

        Collection<string> DependsOn { get; }
    }

    public sealed class ModuleInfo : IModuleInfo
    {
        public ModuleInfo(string moduleName, Type moduleType, params string[] dependsOn)
        {
            ModuleName = moduleName;
            ModuleType = moduleType;
            DependsOn = new Collection<string>(dependsOn.ToList());
        }

        public string ModuleName { get; }

        public Type ModuleType { get; }

        public Collection<string> DependsOn { get; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<IModuleInfo> Modules { get; }

        IModuleCatalog AddModule(IModuleInfo moduleInfo);
    }

    public static class ModuleCatalogExtensions
    {
        /// <summary>
        /// Adds a module under its type name. It depends on the modules named here and on those
        /// its <see cref="ModuleDependencyAttribute"/>s name.
        /// </summary>
        public static IModuleCatalog AddModule(this IModuleCatalog catalog, Type moduleType, params string[] dependsOn)
        {
            var dependencies = dependsOn
                .Concat(moduleType.GetCustomAttributes<ModuleDependencyAttribute>().Select(a => a.ModuleName))
                .Distinct(StringComparer.Ordinal)
                .ToArray();
            return catalog.AddModule(new ModuleInfo(moduleType.Name, moduleType, dependencies));
        }
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<IModuleInfo> m_modules = new();

        public IEnumerable<IModuleInfo> Modules => m_modules;

        public IModuleCatalog AddModule(IModuleInfo moduleInfo)
        {
            if (m_modules.Any(m => m.ModuleName == moduleInfo.ModuleName))
                throw new ModularityException(moduleInfo.ModuleName, $"A module named '{moduleInfo.ModuleName}' is already in the catalog.");
            m_modules.Add(moduleInfo);
            return this;
        }
    }

    public class ModularityException : Exception
    {
        public ModularityException(string moduleName, string message, Exception? innerException = null)
            : base(message, innerException)
        {
            ModuleName = moduleName;
        }

        public string ModuleName { get; }
    }

    public interface IModuleInitializer
    {
        void Initialize(IModuleInfo moduleInfo);
    }

    /// <summary>Creates a module through the container, lets it register its types, then initializes it.</summary>
    public class ModuleInitializer : IModuleInitializer
    {
        private readonly IContainerExtension m_container;
        private readonly ILoggerFacade m_logger;

        public ModuleInitializer(IContainerExtension container, ILoggerFacade logger)
        {
            m_container = container;
            m_logger = logger;
        }

        public void Initialize(IModuleInfo moduleInfo)
        {
            try
            {
                var module = (IModule)m_container.Resolve(moduleInfo.ModuleType);
                module.RegisterTypes(m_container);
                module.OnInitialized(m_container);
            }
            catch (Exception ex) when (ex is not ModularityException)
            {
                m_logger.Log($"Module '{moduleInfo.ModuleName}' failed to initialize: {ex}", Category.Exception, Priority.High);
                throw new ModularityException(moduleInfo.ModuleName, $"An exception occurred while initializing module '{moduleInfo.ModuleName}': {ExceptionExtensions.GetRootException(ex).Message}", ex);
            }
        }
    }

    /// <summary>
    /// Exception types of the framework (such as a container's activation failure) that only wrap
    /// the exception that caused them; a module failure reports the first exception that is not one.
    /// </summary>
    public static class ExceptionExtensions
    {
        private static readonly HashSet<Type> s_frameworkExceptionTypes = new();

        public static void RegisterFrameworkExceptionType(Type frameworkExceptionType)
        {
            lock (s_frameworkExceptionTypes)
                s_frameworkExceptionTypes.Add(frameworkExceptionType);
        }

        public static Exception GetRootException(Exception exception)
        {
            lock (s_frameworkExceptionTypes)
            {
                while (exception.InnerException != null && s_frameworkExceptionTypes.Contains(exception.GetType()))
                    exception = exception.InnerException;
            }
            return exception;
        }
    }

    public interface IModuleManager
    {
        void Run();
    }

    /// <summary>Initializes every module of the catalog, each after the modules it depends on.</summary>
    public class ModuleManager : IModuleManager
    {
        private readonly IModuleInitializer m_initializer;
        private readonly IModuleCatalog m_catalog;
        private readonly ILoggerFacade m_logger;

        public ModuleManager(IModuleInitializer moduleInitializer, IModuleCatalog moduleCatalog, ILoggerFacade loggerFacade)
        {
            m_initializer = moduleInitializer;
            m_catalog = moduleCatalog;
            m_logger = loggerFacade;
        }

        public void Run()
        {
            foreach (var module in InDependencyOrder(m_catalog.Modules))
            {
                m_logger.Log($"Initializing module '{module.ModuleName}'.", Category.Debug, Priority.Low);
                m_initializer.Initialize(module);
            }
        }

        /// <summary>
        /// The modules in an order where each comes after the modules it depends on; a dependency
        /// that is not in the catalog, or a cycle, is an error.
        /// </summary>
        private static IReadOnlyList<IModuleInfo> InDependencyOrder(IEnumerable<IModuleInfo> modules)
        {
            var byName = modules.ToDictionary(m => m.ModuleName, StringComparer.Ordinal);
            var ordered = new List<IModuleInfo>();
            var state = new Dictionary<string, bool>(StringComparer.Ordinal); // false: visiting, true: done

            void Visit(IModuleInfo module)
            {
                if (state.TryGetValue(module.ModuleName, out bool done))
                {
                    if (!done)
                        throw new ModularityException(module.ModuleName, $"The dependencies of module '{module.ModuleName}' form a cycle.");
                    return;
                }

                state[module.ModuleName] = false;
                foreach (var dependency in module.DependsOn)
                {
                    if (!byName.TryGetValue(dependency, out var required))
                        throw new ModularityException(module.ModuleName, $"Module '{module.ModuleName}' depends on module '{dependency}', which is not in the catalog.");
                    Visit(required);
                }

                state[module.ModuleName] = true;
                ordered.Add(module);
            }

            foreach (var module in modules)
                Visit(module);
            return ordered;
        }
    }
}
