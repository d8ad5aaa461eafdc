/*
 * Tests the static Ioc registry. A later registration replaces an earlier one for the same
 * interface. An instance resolves to itself, a type gives a new object on each call unless true is
 * passed, and a factory's result is returned. For an unregistered interface TryResolve gives null
 * and Resolve throws InvalidOperationException.
 */
using System;
using Intuit.Dalvevik.Map.Factory;
using Xunit;

namespace Intuit.Dalvevik.Map.Tests
{
    public class IocTests
    {
        public interface IService { }
        public interface IOther { }
        public interface IMissing { }
        public class Service : IService, IOther { }

        [Fact]
        public void ServicesResolveAsRegistered()
        {
            var instance = new Service();
            Ioc.Register<IService>(instance);
            Assert.Same(instance, Ioc.Resolve<IService>());

            Ioc.Register<IService, Service>();
            Assert.NotSame(Ioc.Resolve<IService>(), Ioc.Resolve<IService>());
            Ioc.Register<IOther, Service>(true);
            Assert.Same(Ioc.Resolve<IOther>(), Ioc.Resolve<IOther>());
            Ioc.Register<IOther>(() => instance);
            Assert.Same(instance, Ioc.TryResolve<IOther>());

            Assert.Null(Ioc.TryResolve<IMissing>());
            Assert.Throws<InvalidOperationException>(() => Ioc.Resolve<IMissing>());
        }
    }
}
