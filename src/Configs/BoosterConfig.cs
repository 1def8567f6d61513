namespace Configs
{
    public class BoosterConfig: IIconConfig
    {
        public BoosterConfig()
        {
        }

        /// <summary>
        /// Identifies the booster type by name.
        /// </summary>
        public string TypeName { get; private set; }

        public string IconTextureId { get; private set; }

        public int CrystalPrice { get; private set; }

        public string Description { get; private set; }
    }
}
