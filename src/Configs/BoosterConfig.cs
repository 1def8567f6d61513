/*
 * Holds a booster's type name, icon texture ID, crystal price and description, filled through
 * property setters.
 */
namespace Configs
{
    public class BoosterConfig: IIconConfig
    {
        public BoosterConfig()
        {
        }

        public string TypeName { get; set; }

        public string IconTextureId { get; set; }

        public int CrystalPrice { get; set; }

        public string Description { get; set; }
    }
}
