// Stand-in for the Grace.Factory package, which no registry here serves: makes every interface
// that the filter accepts resolvable; each of its methods builds the method's return type, giving
// the method's arguments to the constructor parameters of the same names and taking the rest from
// the container.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Grace.DependencyInjection;
using Grace.DependencyInjection.Impl.CompiledStrategies;

namespace Grace.Factory
{
    public static class RegistrationBlockExtensions
    {
        public static IExportRegistrationBlock ExportInterfaceFactories(this IExportRegistrationBlock block, Func<Type, bool> filter = null)
        {
            block.AddMissingExportStrategyProvider(new InterfaceFactoryProvider(filter ?? (t => true)));
            return block;
        }

        private sealed class InterfaceFactoryProvider : IMissingExportStrategyProvider
        {
            private readonly Func<Type, bool> _filter;

            public InterfaceFactoryProvider(Func<Type, bool> filter)
            {
                _filter = filter;
            }

            public bool CanLocate(IInjectionScope scope, IActivationExpressionRequest request)
            {
                var type = request.ActivationType;
                return type.IsInterface && !type.IsGenericTypeDefinition && _filter(type);
            }

            public IEnumerable<IActivationStrategy> ProvideExports(IInjectionScope scope, IActivationExpressionRequest request)
            {
                if (!CanLocate(scope, request))
                    yield break;

                var type = request.ActivationType;
                var strategyType = typeof(SimpleFuncExportStrategy<>).MakeGenericType(type);
                var create = typeof(InterfaceFactoryProvider).GetMethod(nameof(CreateProxy), BindingFlags.NonPublic | BindingFlags.Static)
                                                             .MakeGenericMethod(type);
                var func = create.CreateDelegate(typeof(Func<,>).MakeGenericType(typeof(IExportLocatorScope), type));
                var strategy = (ConfigurableActivationStrategy)Activator.CreateInstance(strategyType, func, scope);
                strategy.AddExportAs(type);
                yield return strategy;
            }

            private static T CreateProxy<T>(IExportLocatorScope scope)
            {
                var proxy = DispatchProxy.Create(typeof(T), typeof(FactoryProxy));
                ((FactoryProxy)proxy).Scope = scope;
                return (T)proxy;
            }
        }

        /// <summary>
        /// Implements a factory interface: each call builds the method's return type.
        /// </summary>
        public class FactoryProxy : DispatchProxy
        {
            internal IExportLocatorScope Scope { get; set; }

            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                var given = targetMethod.GetParameters();
                var constructor = targetMethod.ReturnType.GetConstructors()
                                              .OrderByDescending(c => c.GetParameters().Length)
                                              .First();
                var values = constructor.GetParameters().Select(parameter =>
                {
                    var index = Array.FindIndex(given, g => g.Name == parameter.Name);
                    if (index >= 0)
                        return args[index];
                    if (parameter.HasDefaultValue && !Scope.CanLocate(parameter.ParameterType))
                        return parameter.DefaultValue;
                    return Scope.Locate(parameter.ParameterType);
                }).ToArray();
                return constructor.Invoke(values);
            }
        }
    }
}
