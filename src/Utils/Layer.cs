namespace Utils
{
    /// <summary>
    /// Provides access to application's layer names.
    /// </summary>
    public static class Layer
    {
        /// <summary>
        /// Must match project layer names; an unknown name gives -1 from LayerMask.NameToLayer.
        /// </summary>
        public const string Obstacle = "Obstacle";

        public const string LightAffected = "LightAffected";

        public const string OverlayFX = "OverlayFX";

        public const string GeometryAbove = "GeometryAbove";
    }
}
