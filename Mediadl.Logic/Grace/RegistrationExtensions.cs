/*
 * Each shorthand issues one Export or ExportFactory call on the registration block, then adds an
 * As or AsKeyed type and the singleton lifestyle where the method asks for them. ExportFrom
 * returns a builder bound to the same block, so exports of values taken from another service can
 * be chained after it.
 */
using System;
using Grace.DependencyInjection;

namespace Mediadl.Grace
{
    /// <summary>
    /// Registration shorthands used by the composition root, written over Grace's own export API.
    /// </summary>
    public static class RegistrationExtensions
    {
        public static void RegisterSingleton<TService, TImplementation>(this IExportRegistrationBlock registration)
            where TImplementation : TService
        {
            registration.Export<TImplementation>().As<TService>().Lifestyle.Singleton();
        }

        public static void RegisterSingleton<TImplementation>(this IExportRegistrationBlock registration)
        {
            registration.Export<TImplementation>().Lifestyle.Singleton();
        }

        /// <summary>
        /// The key lets several implementations of one service coexist; they are found only by
        /// locating with the same key.
        /// </summary>
        public static void RegisterSingleton<TService, TImplementation>(this IExportRegistrationBlock registration, object key)
            where TImplementation : TService
        {
            registration.Export<TImplementation>().AsKeyed<TService>(key).Lifestyle.Singleton();
        }

        public static void RegisterSingleton<TService>(this IExportRegistrationBlock registration, Func<IExportLocatorScope, TService> factory)
        {
            registration.ExportFactory(factory).Lifestyle.Singleton();
        }

        public static void RegisterSingleton<TService>(this IExportRegistrationBlock registration, Func<IExportLocatorScope, TService> factory, object key)
        {
            registration.ExportFactory(factory).AsKeyed<TService>(key).Lifestyle.Singleton();
        }

        /// <summary>
        /// No lifestyle is applied here, so the factory follows Grace's default lifestyle rather
        /// than being shared.
        /// </summary>
        public static void RegisterType<TService>(this IExportRegistrationBlock registration, Func<IExportLocatorScope, TService> factory)
        {
            registration.ExportFactory(factory);
        }

        public static void RegisterType<TService, TImplementation>(this IExportRegistrationBlock registration)
            where TImplementation : TService
        {
            registration.Export<TImplementation>().As<TService>();
        }

        public static MemberExportBuilder<T> ExportFrom<T>(this IExportRegistrationBlock registration)
        {
            return new MemberExportBuilder<T>(registration);
        }
    }

    /// <summary>
    /// Exports members of an already registered service as services of their own.
    /// </summary>
    public class MemberExportBuilder<T>
    {
        private readonly IExportRegistrationBlock _registration;

        public MemberExportBuilder(IExportRegistrationBlock registration)
        {
            _registration = registration;
        }

        /// <summary>
        /// Grace resolves T to call the member function, so T must be registered; as a singleton
        /// the member is read once and that value is reused.
        /// </summary>
        public MemberExportBuilder<T> MemberAsSingleton<TMember>(Func<T, TMember> member)
        {
            _registration.ExportFactory(member).Lifestyle.Singleton();
            return this;
        }

        /// <summary>
        /// configure receives the raw factory export, so the caller chooses lifestyle, key or
        /// exported type itself.
        /// </summary>
        public MemberExportBuilder<T> Member<TMember>(Func<T, TMember> member, Action<IFluentExportInstanceConfiguration<TMember>> configure)
        {
            configure(_registration.ExportFactory(member));
            return this;
        }
    }
}
