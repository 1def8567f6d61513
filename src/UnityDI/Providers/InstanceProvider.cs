namespace UnityDI.Providers
{
    /// <summary>
    /// Hands out an object that was made outside the container.
    /// </summary>
    public sealed class InstanceProvider<T> : IObjectProvider<T> where T : class
    {
        private readonly T instance;

        public InstanceProvider(T instance)
        {
            this.instance = instance;
        }

        public T GetObject(Container container)
        {
            return instance;
        }
    }
}
