// Stand-in for MvvmCross's IoC container: written from the calls MyTV makes on it, not the library.
using System;
using System.Collections.Concurrent;
using System.Linq;
using MvvmCross.IoC;

namespace MvvmCross
{
    /// <summary>
    /// The static access point to the IoC provider the host set up.
    /// </summary>
    public static class Mvx
    {
        /// <summary>
        /// Settable here, while in MvvmCross this property is read-only and returns the provider
        /// instance that setup creates.
        /// </summary>
        public static IMvxIoCProvider IoCProvider { get; set; }
    }
}

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        bool CanResolve<T>() where T : class;
        bool CanResolve(Type type);
        bool TryResolve<T>(out T resolved) where T : class;
        T IoCConstruct<T>() where T : class;
        object IoCConstruct(Type type);
        void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class;
        void RegisterSingleton<TInterface>(Func<TInterface> factory) where TInterface : class;
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        void RegisterType<TInterface>(Func<TInterface> factory) where TInterface : class;
        void RegisterType(Type interfaceType, Type implementationType);
    }

    /// <summary>
    /// A container with constructor injection: a type is built through its public constructor with
    /// the most parameters that can all be resolved. An open generic registration (ILogger&lt;&gt;)
    /// serves each of its closed forms.
    /// </summary>
    public class MvxIoCContainer : IMvxIoCProvider
    {
        private readonly ConcurrentDictionary<Type, Func<object>> factories = new ConcurrentDictionary<Type, Func<object>>();
        private readonly ConcurrentDictionary<Type, Type> openGenerics = new ConcurrentDictionary<Type, Type>();

        public T Resolve<T>() where T : class => (T)this.Resolve(typeof(T));

        public object Resolve(Type type)
        {
            if (this.TryResolve(type, out var resolved))
            {
                return resolved;
            }

            // MvvmCross's container throws MvxIoCResolveException here rather than
            // InvalidOperationException, so a catch written for that type does not fire with this
            // stub.
            throw new InvalidOperationException($"Failed to resolve type {type.FullName}");
        }

        public bool CanResolve<T>() where T : class => this.CanResolve(typeof(T));

        public bool CanResolve(Type type) =>
            this.factories.ContainsKey(type)
            || (type.IsGenericType && this.openGenerics.ContainsKey(type.GetGenericTypeDefinition()));

        public bool TryResolve<T>(out T resolved) where T : class
        {
            var found = this.TryResolve(typeof(T), out var value);
            resolved = value as T;
            return found;
        }

        public T IoCConstruct<T>() where T : class => (T)this.IoCConstruct(typeof(T));

        /// <summary>
        /// Constructor cycles are not detected here, so a type that needs itself through its
        /// constructors is not caught, while MvvmCross's container by default detects such a cycle
        /// and throws.
        /// </summary>
        public object IoCConstruct(Type type)
        {
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => p.IsOptional || this.CanResolve(p.ParameterType)));
            if (constructor == null)
            {
                throw new InvalidOperationException($"No constructor of {type.FullName} can be resolved");
            }

            var arguments = constructor.GetParameters()
                .Select(p => this.CanResolve(p.ParameterType) ? this.Resolve(p.ParameterType) : p.DefaultValue)
                .ToArray();
            return constructor.Invoke(arguments);
        }

        public void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class =>
            this.factories[typeof(TInterface)] = () => instance;

        public void RegisterSingleton<TInterface>(Func<TInterface> factory) where TInterface : class =>
            this.factories[typeof(TInterface)] = Lazy(() => factory());

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface =>
            this.factories[typeof(TInterface)] = Lazy(() => this.IoCConstruct(typeof(TType)));

        public void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface =>
            this.RegisterType(typeof(TInterface), typeof(TType));

        public void RegisterType<TInterface>(Func<TInterface> factory) where TInterface : class =>
            this.factories[typeof(TInterface)] = () => factory();

        public void RegisterType(Type interfaceType, Type implementationType)
        {
            if (interfaceType.IsGenericTypeDefinition)
            {
                this.openGenerics[interfaceType] = implementationType;
                return;
            }

            this.factories[interfaceType] = () => this.IoCConstruct(implementationType);
        }

        private bool TryResolve(Type type, out object resolved)
        {
            if (this.factories.TryGetValue(type, out var factory))
            {
                resolved = factory();
                return true;
            }

            if (type.IsGenericType && this.openGenerics.TryGetValue(type.GetGenericTypeDefinition(), out var open))
            {
                resolved = this.IoCConstruct(open.MakeGenericType(type.GetGenericArguments()));
                return true;
            }

            resolved = null;
            return false;
        }

        private static Func<object> Lazy(Func<object> create)
        {
            var lazy = new Lazy<object>(create, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
            return () => lazy.Value;
        }
    }
}
