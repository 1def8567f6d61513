/*
 * Gives render queue names their integer queue numbers.
 */
namespace Utils
{
    /// <summary>
    /// Enumerates standard render queues.
    /// </summary>
    public enum RenderQueue
    {
        Background = 1000,
        
        Geometry = 2000,

        AlphaTest = 2450,

        Transparent = 3000,

        Overlay = 4000,

        /// <summary>
        /// Sits just after Geometry, before AlphaTest.
        /// </summary>
        GeometryAbove = 2100,

        /// <summary>
        /// Sits just before Transparent.
        /// </summary>
        TransparentBelow = 2900
    }
}
