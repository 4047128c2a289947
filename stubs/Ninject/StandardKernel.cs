// Stand-in for Ninject: a kernel that binds services to implementations and resolves constructors for real.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ninject.Syntax;

namespace Ninject
{
    public interface IKernel : IResolutionRoot
    {
        IBindingToSyntax<T> Bind<T>();
    }

    public class StandardKernel : IKernel
    {
        private readonly Dictionary<Type, Binding> _bindings = new Dictionary<Type, Binding>();

        public IBindingToSyntax<T> Bind<T>()
        {
            var binding = new Binding<T>(typeof(T));
            // Rebinding replaces the earlier binding here; Ninject keeps both and throws on Get
            // because the binding is ambiguous.
            _bindings[typeof(T)] = binding;
            return binding;
        }

        public object Get(Type service)
        {
            lock (_bindings)
            {
                Binding binding;
                if (!_bindings.TryGetValue(service, out binding))
                {
                    return Create(service);
                }
                if (binding.IsSingleton && binding.Instance != null)
                {
                    return binding.Instance;
                }
                object instance = binding.Instance ?? Create(binding.Implementation);
                if (binding.IsSingleton)
                {
                    binding.Instance = instance;
                }
                return instance;
            }
        }

        private object Create(Type type)
        {
            if (type.IsAbstract || type.IsInterface)
            {
                throw new ActivationException("No binding for " + type.FullName);
            }
            // Picks the constructor with the most parameters outright; Ninject prefers an [Inject]
            // constructor, then the one whose parameters it can resolve.
            ConstructorInfo constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Get(p.ParameterType)).ToArray());
        }
    }

    public class ActivationException : Exception
    {
        public ActivationException(string message) : base(message)
        {
        }
    }
}
