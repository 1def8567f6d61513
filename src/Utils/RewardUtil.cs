/*
 * Decides whether two one-off cosmetic rewards can be claimed and maps a reward step to a reward
 * config id. Each one-off reward pairs a read-only check with a claim method that only stores a
 * profile flag. The check reads that flag first, so claiming makes every later check return false.
 * The step table is a fixed array read through a clamped index, so any integer is accepted.
 */
using Saves;
using Sounds;
using UnityEngine;

namespace Utils
{
	/// <summary>
	/// Reward utility.
	/// </summary>
	public static class RewardUtil
	{
		/// <summary>
		/// Gets a value indicating whether this instance can claim easter
		/// egg reward.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance can claim easter egg reward; otherwise,
		/// <c>false</c>.
		/// </value>
		public static bool CanClaimEasterEggReward2015
		{
			// Reads UserProfile.Current on every access with nothing cached, so the result follows
			// the profile as it changes.
			get
			{
				// The only writer of this flag here is ClaimEasterEggReward2015, which sets it
				// true, so once claimed this stays false.
				if (UserProfile.Current.GetBool("easterEggReward2015Claimed"))
				{
					return false;
				}
				
				// Both ids must match exactly: DayId must be Penny day 15 while LastStartedDayId
				// is Penny day 20. Any other pairing, including day 20 for both, gives false.
				return UserProfile.Current.DayId == "Configs/GameStages/Penny/day_015" &&
					UserProfile.Current.LastStartedDayId == "Configs/GameStages/Penny/day_020";
			}
		}
		
		/// <summary>
		/// Claims the easter egg 2015 reward.
		/// </summary>
		public static void ClaimEasterEggReward2015()
		{
			// Grants nothing itself. After this call CanClaimEasterEggReward2015 returns false.
			UserProfile.Current.SetBool("easterEggReward2015Claimed", true);
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance can Santa costume
		/// reward 2015.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance can Santa costume reward 2015; otherwise,
		/// <c>false</c>.
		/// </value>
		public static bool CanClaimSantaCostumeReward2015
		{
			get
			{
				// Checked first, so an already claimed reward returns false before any item
				// lookups.
				if (UserProfile.Current.GetBool("santaCostumeReward2015Claimed"))
				{
					return false;
				}
				
				// The costume set is chosen by IsMale, so a male profile wearing the female items
				// gets false.
				if (UserProfile.Current.IsMale)
				{
					// All five items must be owned and each one equipped in its matching avatar
					// slot. The && chain stops at the first failure, so owning four of five, or
					// owning all five but wearing other footwear, gives false.
					return UserProfile.Current.HasItem("Configs/Avatar/Body/male_santa_01") &&
						UserProfile.Current.HasItem("Configs/Avatar/HeadAccessory/male_beard_santa_01") &&
						UserProfile.Current.HasItem("Configs/Avatar/Footwear/male_santa_01") &&
						UserProfile.Current.HasItem("Configs/Avatar/Headwear/male_santa_01") &&
						UserProfile.Current.HasItem("Configs/Avatar/Neckwear/male_scarf_01") &&
						UserProfile.Current.AvatarBodyConfigId == "Configs/Avatar/Body/male_santa_01" &&
						UserProfile.Current.AvatarHeadAccessoryConfigId == "Configs/Avatar/HeadAccessory/male_beard_santa_01" &&
						UserProfile.Current.AvatarFootwearConfigId == "Configs/Avatar/Footwear/male_santa_01" &&
						UserProfile.Current.AvatarHeadwearConfigId == "Configs/Avatar/Headwear/male_santa_01" &&
						UserProfile.Current.AvatarNeckwearConfigId == "Configs/Avatar/Neckwear/male_scarf_01";
				}
				else
				{
					// Same five-slot rule with the female ids: owning the full set while wearing a
					// different neckwear still gives false.
					return UserProfile.Current.HasItem("Configs/Avatar/Body/female_santa_01") &&
						UserProfile.Current.HasItem("Configs/Avatar/HeadAccessory/female_beard_santa_01") &&
						UserProfile.Current.HasItem("Configs/Avatar/Footwear/female_santa_01") &&
						UserProfile.Current.HasItem("Configs/Avatar/Headwear/female_santa_01") &&
						UserProfile.Current.HasItem("Configs/Avatar/Neckwear/female_scarf_01") &&
						UserProfile.Current.AvatarBodyConfigId == "Configs/Avatar/Body/female_santa_01" &&
						UserProfile.Current.AvatarHeadAccessoryConfigId == "Configs/Avatar/HeadAccessory/female_beard_santa_01" &&
						UserProfile.Current.AvatarFootwearConfigId == "Configs/Avatar/Footwear/female_santa_01" &&
						UserProfile.Current.AvatarHeadwearConfigId == "Configs/Avatar/Headwear/female_santa_01" &&
						UserProfile.Current.AvatarNeckwearConfigId == "Configs/Avatar/Neckwear/female_scarf_01";
				}
			}
		}
		
		/// <summary>
		/// Claims the Santa costume reward 2015.
		/// </summary>
		public static void ClaimSantaCostumeReward2015()
		{
			// Sets the claimed flag only. After this call CanClaimSantaCostumeReward2015 returns
			// false whatever the outfit.
			UserProfile.Current.SetBool("santaCostumeReward2015Claimed", true);
		}
		
		/// <summary>
		/// Maps a reward step to a config id. Out-of-range indexes are clamped instead of throwing:
		/// -3 gives index 0 (crystal_pack_2), and 500 gives the last index, 183, which is also
		/// crystal_pack_2.
		/// </summary>
		public static string GetNextRewardConfigId(int index)
		{
			// Clamping against MaxRewardConfigIndex makes every step past the end of the table
			// repeat its final entry.
			index = Mathf.Clamp(index, 0, MaxRewardConfigIndex);
			return RewardConfigIds[index];
		}
		
		public static int MaxRewardConfigIndex
		{
			get
			{
				// The table holds 184 ids, so this is 183, and it follows the array length when
				// entries are added or removed.
				return RewardConfigIds.Length - 1;
			}
		}
		
		/// <summary>
		/// Read directly by GetNextRewardConfigId. Day 1 has six entries (indices 0 to 5), days 2
		/// to 23 have eight each, and day 24 has two, for 184 in all. Each eight-entry day opens
		/// with a dress_up id and has crystal_pack_4 in its fifth slot, so dress_up_001 is at index
		/// 6 and index 10 is crystal_pack_4. Day k opens at 6 + 8*(k-2), which puts dress_up_023 at
		/// 182. The day headings only group entries, and no code reads them.
		/// </summary>
		private static string[] RewardConfigIds =
		{
			// day 1
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			
			// day 2
			"Configs/Rewards/dress_up_001",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			
			// day 3
			"Configs/Rewards/dress_up_002",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			
			// day 4
			"Configs/Rewards/dress_up_003",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			
			// day 5
			"Configs/Rewards/dress_up_004",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			
			// day 6
			"Configs/Rewards/dress_up_005",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			
			// day 7
			"Configs/Rewards/dress_up_006",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			
			// day 8
			"Configs/Rewards/dress_up_007",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			
			// day 9
			"Configs/Rewards/dress_up_008",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			
			// day 10
			"Configs/Rewards/dress_up_009",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			
			// day 11
			"Configs/Rewards/dress_up_010",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			
			// day 12
			"Configs/Rewards/dress_up_011",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			
			// day 13
			"Configs/Rewards/dress_up_012",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",

			// day 14
			"Configs/Rewards/dress_up_013",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",

			// day 15
			"Configs/Rewards/dress_up_014",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			
			// day 16
			"Configs/Rewards/dress_up_015",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			
			// day 17
			"Configs/Rewards/dress_up_016",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			
			// day 18
			"Configs/Rewards/dress_up_017",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			
			// day 19
			"Configs/Rewards/dress_up_018",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			
			// day 20
			"Configs/Rewards/dress_up_019",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",

			// day 21
			"Configs/Rewards/dress_up_020",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",

			// day 22
			"Configs/Rewards/dress_up_021",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",

			// day 23
			"Configs/Rewards/dress_up_022",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_4",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",
			"Configs/Rewards/crystal_pack_2",

			// day 24
			"Configs/Rewards/dress_up_023",
			"Configs/Rewards/crystal_pack_2",
		};
	}
}
