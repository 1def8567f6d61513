namespace UnityDI
{
    /// <summary>
    /// Interface that need to be implemented by an object that depends on
    /// another objects.
    /// </summary>
    public interface IDependent
    {
        /// <summary>
        /// Called when object dependencies were injected.
        /// </summary>
        void OnInjected();
    }
}
