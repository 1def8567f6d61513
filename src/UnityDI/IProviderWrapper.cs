namespace UnityDI
{
    /// <summary>
    /// Provides typeless access to object provider's methods.
    /// </summary>
    internal interface IProviderWrapper
    {
        /// <summary>
        /// Gets an object from an object provider.
        /// </summary>
        /// <param name="container">
        /// The container.
        /// </param>
        /// <returns>
        /// An object provided by an object provider.
        /// </returns>
        object GetObject(Container container);
    }
}
