using UnityDI.Finders;

namespace UnityDI.Providers
{
    /// <summary>
    /// An interface implemented by object providers. Object provider is an
    /// object that knows how to get a desired object.
    /// </summary>
    /// <remarks>
    /// Class is intented to use internally by a <see cref="Container"/>.
    /// </remarks>
    /// <typeparam name="T">
    /// Type of provided object.
    /// </typeparam>
    public interface IObjectProvider<T> where T : class
    {
        /// <summary>
        /// Gets an object.
        /// </summary>
        /// <param name="container">
        /// The container.
        /// </param>
        /// <returns>
        /// An object instance.
        /// </returns>
        T GetObject(Container container);
    }
}
