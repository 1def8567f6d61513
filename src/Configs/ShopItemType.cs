/*
 * Categories of shop items, from lighting and furniture to food and waiter gear.
 */
namespace Configs
{
    public enum ShopItemType
    {
        CeilingLight,

        Counter,

        Curtain,

        Entertainment,

        Food,

        Rug,

        Table,

        TableChair,

        TableDecoration,

        TableLayout,

        TrashBin,

        WaiterSkates,

        Wallpaper,

        WallPicture
    }
}
