/*
 * Checks the container's singleton handling: a registered singleton is created only on its own
 * first Resolve and returned as the same instance after that. Its [Dependency] properties are
 * filled before OnInjected runs, and an unmarked property stays null.
 */
using Game;
using UnityDI;
using Xunit;

namespace Game.Tests
{
    public class ContainerTests
    {
        public class Dependent : IDependent
        {
            /// <summary>
            /// This counter is static and never reset, so the test compares against a count read
            /// before resolving rather than an absolute value.
            /// </summary>
            public static int Created;
            public Dependent() { Created++; }
            [Dependency] public GameObjectFactory Factory { get; set; }
            public GameObjectFactory Unmarked { get; set; }
            public GameObjectFactory FactoryWhenInjected;
            /// <summary>
            /// Copying Factory at callback time means a non-null copy proves the marked property
            /// was set before OnInjected ran.
            /// </summary>
            public void OnInjected() { FactoryWhenInjected = Factory; }
        }

        [Fact]
        public void SingletonIsMadeOnFirstResolveAndBuiltUpAsTheSceneControllersRegisterIt()
        {
            var container = new Container();
            container.RegisterSingleton<GameObjectFactory>();
            container.RegisterSingleton<Dependent>();
            container.RegisterInstance<Container>(container);
            int createdBefore = Dependent.Created;

            var factory = container.Resolve<GameObjectFactory>();
            Assert.Same(container, factory.DIContainer);
            Assert.Same(factory, container.Resolve<GameObjectFactory>());
            Assert.Equal(createdBefore, Dependent.Created);

            var dependent = container.Resolve<Dependent>();
            Assert.Equal(createdBefore + 1, Dependent.Created);
            Assert.Same(factory, dependent.FactoryWhenInjected);
            Assert.Null(dependent.Unmarked);
        }
    }
}
