/*
 * Holds the achievement identifiers as compile-time string constants. Each value is a config path
 * under Configs/Achievements, ending in a lowercase snake-case name.
 */
namespace Configs
{
    /// <summary>
    /// Because these are const, their values are copied into every calling assembly at compile
    /// time, so callers must be rebuilt when a value changes.
    /// </summary>
    public static class AchievementId
    {
        /// <summary>
        /// Each string serves as the identifier, so it must match the config asset's path exactly,
        /// including case.
        /// </summary>
        public const string EarnCoinsTotal = "Configs/Achievements/earn_coins_total";
        public const string EarnCoinsInADay = "Configs/Achievements/earn_coins_in_a_day";
        public const string ServeLobster = "Configs/Achievements/serve_lobster";
        public const string ServeTiramisu = "Configs/Achievements/serve_tiramisu";
        public const string SeatCouples = "Configs/Achievements/seat_couples";
        public const string SeatPartyBoys = "Configs/Achievements/seat_party_boys";
        public const string SeatPartyGirls = "Configs/Achievements/seat_party_girls";
        public const string AllStarsInPennys = "Configs/Achievements/all_stars_in_pennys";
        public const string AllStarsInBrunos = "Configs/Achievements/all_stars_in_brunos";
        public const string AllStarsInYakis = "Configs/Achievements/all_stars_in_yakis";
        public const string UnlockBrunos = "Configs/Achievements/unlock_brunos";
        public const string UnlockYakis = "Configs/Achievements/unlock_yakis";
        public const string ImproveScore = "Configs/Achievements/improve_score";
        public const string DontLoseCustomer = "Configs/Achievements/dont_lose_customer";
        public const string ServeTempura = "Configs/Achievements/serve_tempura";
        public const string Use3Boosters = "Configs/Achievements/use_3_boosters";
    }
}
