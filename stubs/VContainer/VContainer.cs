// Stand-in for VContainer: a small working DI container with the members the game calls
// (registrations with lifetimes, interfaces and keys; constructor, field, property and method
// injection; parent scopes), LifetimeScope and the Unity Instantiate extensions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace VContainer
{
    public enum Lifetime
    {
        Transient,
        Singleton,
        Scoped
    }

    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InjectAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class KeyAttribute : Attribute
    {
        public KeyAttribute(object key) { Key = key; }

        public object Key { get; }
    }

    public class VContainerException : Exception
    {
        /// <summary>
        /// The type argument is dropped in this stub; VContainer keeps it on the exception as
        /// InvalidType.
        /// </summary>
        public VContainerException(Type type, string message) : base(message) { }
    }

    public interface IObjectResolver
    {
        object Resolve(Type type, object key = null);

        void Inject(object instance);
    }

    public interface IContainerBuilder
    {
        RegistrationBuilder Register(RegistrationBuilder registrationBuilder);
    }

    public class RegistrationBuilder
    {
        internal readonly Type m_ImplementationType;
        internal readonly Lifetime m_Lifetime;
        internal readonly List<Type> m_InterfaceTypes = new List<Type>();
        internal Func<IObjectResolver, object> m_Factory;
        internal object m_Instance;
        internal object m_Key;

        internal RegistrationBuilder(Type implementationType, Lifetime lifetime)
        {
            m_ImplementationType = implementationType;
            m_Lifetime = lifetime;
        }

        public RegistrationBuilder As<TInterface>()
        {
            // No check is made that the implementation type implements TInterface; VContainer
            // throws when the type cannot be assigned to it.
            m_InterfaceTypes.Add(typeof(TInterface));
            return this;
        }

        public RegistrationBuilder AsSelf()
        {
            m_InterfaceTypes.Add(m_ImplementationType);
            return this;
        }

        public RegistrationBuilder Keyed(object key)
        {
            m_Key = key;
            return this;
        }
    }

    public static class ContainerBuilderExtensions
    {
        public static RegistrationBuilder Register<T>(this IContainerBuilder builder, Lifetime lifetime)
            => builder.Register(new RegistrationBuilder(typeof(T), lifetime));

        public static RegistrationBuilder Register<T>(this IContainerBuilder builder, Func<IObjectResolver, T> factory, Lifetime lifetime)
            => builder.Register(new RegistrationBuilder(typeof(T), lifetime) { m_Factory = r => factory(r) });

        public static RegistrationBuilder RegisterInstance<T>(this IContainerBuilder builder, T instance)
        {
            if (instance == null) throw new VContainerException(typeof(T), $"RegisterInstance of {typeof(T)} was given null");
            return builder.Register(new RegistrationBuilder(typeof(T), Lifetime.Singleton) { m_Instance = instance });
        }
    }

    public static class IObjectResolverExtensions
    {
        public static T Resolve<T>(this IObjectResolver resolver) => (T)resolver.Resolve(typeof(T));
    }

    public class ContainerBuilder : IContainerBuilder
    {
        private readonly List<RegistrationBuilder> m_Registrations = new List<RegistrationBuilder>();

        public RegistrationBuilder Register(RegistrationBuilder registrationBuilder)
        {
            m_Registrations.Add(registrationBuilder);
            return registrationBuilder;
        }

        /// <summary>
        /// What this container cannot resolve it asks of the parent.
        /// </summary>
        public IObjectResolver Build(IObjectResolver parent = null) => new Container(m_Registrations, parent as Container);
    }

    internal sealed class Container : IObjectResolver
    {
        private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private readonly Dictionary<(Type, object), RegistrationBuilder> m_Registrations = new Dictionary<(Type, object), RegistrationBuilder>();
        private readonly Container m_Parent;

        internal Container(IEnumerable<RegistrationBuilder> registrations, Container parent)
        {
            m_Parent = parent;
            foreach (RegistrationBuilder registration in registrations)
            {
                List<Type> types = registration.m_InterfaceTypes.Count > 0
                    ? registration.m_InterfaceTypes
                    : new List<Type> { registration.m_ImplementationType };
                // A later registration for the same type and key replaces the earlier one here,
                // while VContainer keeps them all and can hand them out together as an
                // IEnumerable.
                foreach (Type type in types) m_Registrations[(type, registration.m_Key)] = registration;
            }
        }

        public object Resolve(Type type, object key = null)
        {
            if (type == typeof(IObjectResolver) && key == null) return this;
            for (Container c = this; c != null; c = c.m_Parent)
            {
                if (c.m_Registrations.TryGetValue((type, key), out RegistrationBuilder registration)) return c.Produce(registration);
            }
            throw new VContainerException(type, $"No such registration of type: {type}" + (key == null ? "" : $" with key {key}"));
        }

        private object Produce(RegistrationBuilder registration)
        {
            if (registration.m_Instance != null) return registration.m_Instance;
            object instance = registration.m_Factory != null ? registration.m_Factory(this) : Create(registration.m_ImplementationType);
            // Scoped is cached on the registration just like Singleton, so every child scope that
            // reaches it shares one instance; in VContainer each scope gets its own Scoped
            // instance.
            if (registration.m_Lifetime != Lifetime.Transient) registration.m_Instance = instance;
            return instance;
        }

        /// <summary>
        /// Takes the [Inject] constructor, else the one with the most parameters, then injects the
        /// members.
        /// </summary>
        private object Create(Type type)
        {
            ConstructorInfo constructor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .OrderByDescending(c => c.IsDefined(typeof(InjectAttribute)))
                .ThenByDescending(c => c.GetParameters().Length)
                .First();
            object instance = constructor.Invoke(ResolveParameters(constructor));
            Inject(instance);
            return instance;
        }

        private object[] ResolveParameters(MethodBase method)
            => method.GetParameters().Select(p => Resolve(p.ParameterType, p.GetCustomAttribute<KeyAttribute>()?.Key)).ToArray();

        /// <summary>
        /// Fields, then properties, then methods marked [Inject], of any access, base classes first.
        /// </summary>
        public void Inject(object instance)
        {
            var types = new Stack<Type>();
            for (Type t = instance.GetType(); t != null && t != typeof(object); t = t.BaseType) types.Push(t);
            List<Type> chain = types.ToList();
            foreach (FieldInfo field in chain.SelectMany(t => t.GetFields(AllInstance)).Where(f => f.IsDefined(typeof(InjectAttribute))))
            {
                field.SetValue(instance, Resolve(field.FieldType, field.GetCustomAttribute<KeyAttribute>()?.Key));
            }
            foreach (PropertyInfo property in chain.SelectMany(t => t.GetProperties(AllInstance)).Where(p => p.IsDefined(typeof(InjectAttribute))))
            {
                property.SetValue(instance, Resolve(property.PropertyType, property.GetCustomAttribute<KeyAttribute>()?.Key));
            }
            foreach (MethodInfo method in chain.SelectMany(t => t.GetMethods(AllInstance)).Where(m => m.IsDefined(typeof(InjectAttribute))))
            {
                try
                {
                    method.Invoke(instance, ResolveParameters(method));
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }
}

namespace VContainer.Unity
{
    /// <summary>
    /// Builds its container on Awake (before the other scripts of its scene wake) with a parent: a
    /// scope kept across loads, which the host makes first. Then it injects autoInjectGameObjects.
    /// </summary>
    [DefaultExecutionOrder(-5000)]
    public class LifetimeScope : MonoBehaviour
    {
        public List<GameObject> autoInjectGameObjects = new List<GameObject>();

        public IObjectResolver Container { get; private set; }

        protected virtual void Awake()
        {
            // The parent is found only as a built scope on a kept object; VContainer takes it from
            // the scope's parent reference or from the project's root scope.
            LifetimeScope parent = FindObjectsOfScope().FirstOrDefault(s => s != this && s.Container != null && UnityEngine.Engine.IsKept(s.gameObject));
            var builder = new ContainerBuilder();
            Configure(builder);
            Container = builder.Build(parent?.Container);
            foreach (GameObject go in autoInjectGameObjects)
            {
                if (go != null) Container.InjectGameObject(go);
            }
        }

        protected virtual void Configure(IContainerBuilder builder)
        {
        }

        private static IEnumerable<LifetimeScope> FindObjectsOfScope()
            => UnityEngine.Engine.LiveComponents<LifetimeScope>();
    }

    public static class ObjectResolverUnityExtensions
    {
        public static void InjectGameObject(this IObjectResolver resolver, GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true)) resolver.Inject(behaviour);
        }

        public static T Instantiate<T>(this IObjectResolver resolver, T prefab, Transform parent) where T : Object
            => InstantiateInjected(resolver, prefab, () => Object.Instantiate(prefab, parent));

        public static T Instantiate<T>(this IObjectResolver resolver, T prefab, Vector3 position, Quaternion rotation) where T : Object
            => InstantiateInjected(resolver, prefab, () => Object.Instantiate(prefab, position, rotation));

        /// <summary>
        /// The clone is made inactive, injected whole, then activated, so [Inject] members are set
        /// before its Awake.
        /// </summary>
        private static T InstantiateInjected<T>(IObjectResolver resolver, T prefab, Func<T> instantiate) where T : Object
        {
            GameObject prefabObject = prefab as GameObject ?? ((Component)(Object)prefab).gameObject;
            bool wasActive = prefabObject.activeSelf;
            prefabObject.SetActive(false);
            T instance;
            try
            {
                instance = instantiate();
            }
            finally
            {
                prefabObject.SetActive(wasActive);
            }
            GameObject instanceObject = instance as GameObject ?? ((Component)(Object)instance).gameObject;
            resolver.InjectGameObject(instanceObject);
            instanceObject.SetActive(wasActive);
            return instance;
        }
    }
}
