/*
 * Lists the avatar prop slots: the body plus each wearable category.
 */
namespace Configs
{
    public enum AvatarPropType
    {
        Body,
        Headwear,
        HeadAccessory,
        Neckwear,
        Footwear
    }
}
