namespace Services.Stat
{
    /// <summary>
    /// Service that allows game statistics logging.
    /// </summary>
    public interface IStatService
    {
        /// <summary>
        /// Gets value indicating whether logging events is supported or not.
        /// </summary>
        bool IsSupported { get; }

        /// <summary>
        /// Starts session.
        /// </summary>
        void StartSession();

        /// <summary>
        /// Ends session.
        /// </summary>
        void EndSession();

        /// <summary>
        /// Logs no-parameter game event.
        /// </summary>
        /// <param name="name">
        /// Name of event.
        /// </param>
        void LogEvent(string name);

        /// <summary>
        /// Logs game event with string named parameter.
        /// </summary>
        /// <param name="name">
        /// Name of event.
        /// </param>
        /// <param name="paramName">
        /// Name of parameter.
        /// </param>
        /// <param name="paramValue">
        /// Parameter value.
        /// </param>
        void LogEvent(string name, string paramName, string paramValue);
    }
}
