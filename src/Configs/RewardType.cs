/*
 * Kinds of reward: crystals, or an avatar prop for each wearable slot.
 */
namespace Configs
{
    public enum RewardType
    {
        Crystals,
        AvatarBody,
        AvatarHeadwear,
        AvatarHeadAccessory,
        AvatarNeckwear,
        AvatarFootwear
    }
}
