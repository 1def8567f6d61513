/*
 * Resources paths of the three game stage configs.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Configs
{
    public static class GameStageId
    {
        public const string PennyDays = "Configs/GameStages/penny_days";
        public const string BrunoDays = "Configs/GameStages/bruno_days";
        public const string YakiDays = "Configs/GameStages/yaki_days";
        
        public readonly static IList<string> All;

        static GameStageId()
        {
            List<string> all = new List<string>();

            all.Add(PennyDays);
            all.Add(BrunoDays);
            all.Add(YakiDays);

            // All is a read-only list in the order the ids are added: Penny, Bruno, then Yaki
            // days.
            All = new ReadOnlyCollection<string>(all);
        }
    }
}
