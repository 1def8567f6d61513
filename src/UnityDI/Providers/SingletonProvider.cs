namespace UnityDI.Providers
{
    /// <summary>
    /// Creates its object on the first request, builds it up and hands out that one object since.
    /// </summary>
    public sealed class SingletonProvider<T> : IObjectProvider<T> where T : class, new()
    {
        private T instance;

        public T GetObject(Container container)
        {
            if (instance == null)
            {
                instance = new T();
                container.BuildUp(instance);
            }
            return instance;
        }
    }
}
