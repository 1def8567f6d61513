/*
 * Resources paths of the store item configs: six crystal packs, six coin packs and a starter pack.
 * The static constructor builds two read-only lists once. AllItemIds holds all thirteen ids, and
 * AllPurchasableItemIds holds the starter pack and the six crystal packs only, leaving out the
 * coin packs. Both lists put the starter pack first and then keep packs in index order 0 to 5.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Configs
{
    public static class StoreItemId
    {
        public const string CrystalPack_0 = "Configs/StoreItems/crystal_pack_0";
        public const string CrystalPack_1 = "Configs/StoreItems/crystal_pack_1";
        public const string CrystalPack_2 = "Configs/StoreItems/crystal_pack_2";
        public const string CrystalPack_3 = "Configs/StoreItems/crystal_pack_3";
        public const string CrystalPack_4 = "Configs/StoreItems/crystal_pack_4";
        public const string CrystalPack_5 = "Configs/StoreItems/crystal_pack_5";
        public const string CoinPack_0 = "Configs/StoreItems/coin_pack_0";
        public const string CoinPack_1 = "Configs/StoreItems/coin_pack_1";
        public const string CoinPack_2 = "Configs/StoreItems/coin_pack_2";
        public const string CoinPack_3 = "Configs/StoreItems/coin_pack_3";
        public const string CoinPack_4 = "Configs/StoreItems/coin_pack_4";
        public const string CoinPack_5 = "Configs/StoreItems/coin_pack_5";

        public const string StarterPack = "Configs/StoreItems/starter_pack";

        /// <summary>
        /// Both lists are ReadOnlyCollection wrappers over lists local to the static constructor,
        /// so no caller can add, remove or reorder ids.
        /// </summary>
        public readonly static IList<string> AllItemIds;
        public readonly static IList<string> AllPurchasableItemIds;

        static StoreItemId()
        {
            List<string> allItemIds = new List<string>();

            // Display starter pack first
            allItemIds.Add(StarterPack);

            allItemIds.Add(CrystalPack_0);
            allItemIds.Add(CrystalPack_1);
            allItemIds.Add(CrystalPack_2);
            allItemIds.Add(CrystalPack_3);
            allItemIds.Add(CrystalPack_4);
            allItemIds.Add(CrystalPack_5);

            allItemIds.Add(CoinPack_0);
            allItemIds.Add(CoinPack_1);
            allItemIds.Add(CoinPack_2);
            allItemIds.Add(CoinPack_3);
            allItemIds.Add(CoinPack_4);
            allItemIds.Add(CoinPack_5);

            AllItemIds = new ReadOnlyCollection<string>(allItemIds);

            // Coin packs are not added to this list. A new id must be added to each list it should
            // appear in, since the two lists are built separately.
            List<string> purchasableItemIds = new List<string>();

            // Display starter pack first
            purchasableItemIds.Add(StarterPack);

            purchasableItemIds.Add(CrystalPack_0);
            purchasableItemIds.Add(CrystalPack_1);
            purchasableItemIds.Add(CrystalPack_2);
            purchasableItemIds.Add(CrystalPack_3);
            purchasableItemIds.Add(CrystalPack_4);
            purchasableItemIds.Add(CrystalPack_5);

            AllPurchasableItemIds = new ReadOnlyCollection<string>(purchasableItemIds);
        }
    }
}
