using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Configs;
using System.Collections.ObjectModel;

namespace Saves
{
	/// <summary>
	/// The user profile.
	/// </summary>
	/// <description>
	/// Wrapper of a dictionary of scalar values. Serialization is done with a custom format.
	/// </description>
	public class UserProfile
	{
		private const string Magic = "PDSAVE";
		private const int FormatVersion = 1;

		private const string Key_CreatedInBundleVersion = "_createdInBundleVersion";
		private const string Key_SavedInBundleVersion = "_savedInBundleVersion";
		private const string Key_Guid = "_guid";
		private const string Key_TimeStamp = "_timeStamp";
		private const string Key_IsSoundMuted = "_isSoundMuted";
		private const string Key_IsGamingServiceDisabled = "_isGamingServiceDisabled";
		private const string Key_IsCharacterSelected = "_isCharacterSelected";
		private const string Key_IsMale = "_isMale";
		private const string Key_IsGamePlayed = "_isGamePlayed";
		private const string Key_IsDressUpUnlocked = "_isDressUpUnlocked";
		private const string Key_StageId = "_stageId";
		private const string Key_DayId = "_dayId";
		private const string Key_LastStartedDayId = "_lastStartedDayId";
		private const string Key_ScoreImprovedCount = "_scoreImprovedCount";
		private const string Key_MaxCoinAmount = "_maxCoinAmount";
		private const string Key_CoinAmount = "_coinAmount";
		private const string Key_CoinAmountAcquired = "_coinAmountAcquired";
		private const string Key_CoinAmountSpent = "_coinAmountSpent";
		private const string Key_CrystalAmount = "_crystalAmount";
		private const string Key_CrystalAmountAcquired = "_crystalAmountAcquired";
		private const string Key_CrystalAmountSpent = "_crystalAmountSpent";
		private const string Key_StarAmount = "_starAmount";
		private const string Key_WallpaperId = "_wallpaperId";
		private const string Key_SkatesId = "_skatesId";
		private const string Key_PreviousBoosterId_Free = "_prevBoosterId_Free";
		private const string Key_BoosterId_Free = "_boosterId_Free";
		private const string Key_BoosterId_0 = "_boosterId_0";
		private const string Key_BoosterId_1 = "_boosterId_1";
		private const string Key_BoosterId_2 = "_boosterId_2";
		private const string Key_EntertainmentId_0 = "_entertainmentId_0";
		private const string Key_EntertainmentId_1 = "_entertainmentId_1";
		private const string Key_EntertainmentId_2 = "_entertainmentId_2";
		private const string Key_RewardItemIndex = "_rewardItemIndex";
		private const string Key_MaleAvatarBodyConfigId = "_maleAvatarBodyConfigId";
		private const string Key_FemaleAvatarBodyConfigId = "_femaleAvatarBodyConfigId";
		private const string Key_MaleHeadwearConfigId = "_maleHeadwearConfigId";
		private const string Key_FemaleHeadwearConfigId = "_femaleHeadwearConfigId";
		private const string Key_MaleHeadAccessoryConfigId = "_maleHeadAccessoryConfigId";
		private const string Key_FemaleHeadAccessoryConfigId = "_femaleHeadAccessoryConfigId";
		private const string Key_MaleNeckwearConfigId = "_maleNeckwearConfigId";
		private const string Key_FemaleNeckwearConfigId = "_femaleNeckwearConfigId";
		private const string Key_MaleFootwearConfigId = "_maleFootwearConfigId";
		private const string Key_FemaleFootwearConfigId = "_femaleFootwearConfigId";

		private const string KeyPrefix_ItemUpgradeLevel = "_iUpLv@";
		private const string KeyPrefix_ItemAmount = "_iAmn@";
		private const string KeyPrefix_IsStagePlayed = "_isStagePlayed@";
		private const string KeyPrefix_IsStageStarPrerequisiteWaived = "_isStageStarPrerequisiteWaived@";
		private const string KeyPrefix_IsStageUnlockedShown = "_isStageUnlockedShown@";
		private const string KeyPrefix_IsTutorialShown = "_isTutorialShown@";
		private const string KeyPrefix_DayMaxEarned = "_dMxEr@";
		private const string KeyPrefix_DayIsGoalCompleted = "_dGlCm@";
		private const string KeyPrefix_DayIsExpertGoalCompleted = "_dXpCm@";
		private const string KeyPrefix_DayIsChallengeCompleted = "_dChCm@";
		private const string KeyPrefix_DayIsChallengeRewardClaimed = "_dChRwCl@";
		private const string KeyPrefix_IsAchivementEarned = "_achEr@";

		private bool supressSave;

		private Dictionary<string, int> ints = new Dictionary<string, int>();
		private Dictionary<string, bool> bools = new Dictionary<string, bool>();
		private Dictionary<string, string> strings = new Dictionary<string, string>();

		private AvatarConfigImpl avatarConfig = new AvatarConfigImpl();

		private string[] entertainmentIds = new string[3];

		private UserProfile()
		{
		}

		public event EventHandler CoinAmountChanged;
		public event EventHandler CrystalAmountChanged;

		/// <summary>
		/// Starts from defaults. CreateFromBytes instead leaves unread keys at their zero or empty
		/// value.
		/// </summary>
		public static UserProfile CreateNew()
		{
			UserProfile profile = new UserProfile();
			profile.SetDefaults();
			return profile;
		}
		
		public static UserProfile CreateFromBytes(byte[] bytes)
		{
			UserProfile profile = new UserProfile();

			try
			{
				using (MemoryStream stream = new MemoryStream(bytes))
				using (BinaryReader reader = new BinaryReader(stream))
				{
					// The magic and the version are skipped at the moment, since there is no requirement to read them.
					reader.ReadString();
					// The reader must consume exactly what Serialize writes first: one
					// length-prefixed string, then one Int32. Changing the header on either side
					// shifts every later read.
					reader.ReadInt32();

					// The sections must be read in the same order Serialize writes them: ints,
					// then bools, then strings. Each section begins with its own count.
					int intCount = reader.ReadInt32();
					for (int i = 0; i < intCount; i++)
					{
						string key = reader.ReadString();
						int value = reader.ReadInt32();
						// Assigning by index rather than calling Add means a duplicate key in the
						// data keeps the last value instead of throwing. It also writes the
						// dictionary directly, so no save is triggered while loading.
						profile.ints[key] = value;
					}

					int boolCount = reader.ReadInt32();
					for (int i = 0; i < boolCount; i++)
					{
						string key = reader.ReadString();
						bool value = reader.ReadBoolean();
						profile.bools[key] = value;
					}

					int stringCount = reader.ReadInt32();
					for (int i = 0; i < stringCount; i++)
					{
						string key = reader.ReadString();
						string value = reader.ReadString();
						profile.strings[key] = value;
					}
				}
			}
			catch (Exception exception)
			{
				Debug.Log("Cannot deserialize UserProfile: " + exception.Message + "\n" + exception.StackTrace);
				// Discards whatever was read before the failure so that a half-filled profile
				// never escapes.
				profile = null;
			}

			return profile;
		}
		
		/// <summary>
		/// The shared profile held by SaveManager, which may differ from a profile created but not
		/// installed there.
		/// </summary>
		public static UserProfile Current
		{
			get
			{
				return SaveManager.Instance.UserProfile;
			}
		}
		
		/// <summary>
		/// Serialize to bytes.
		/// </summary>
		public byte[] Serialize()
		{
			// Make sure that the "last saved bundle version" is always up-to-date.
			this.strings[Key_SavedInBundleVersion] = "1.4.0";
			// Stored as a decimal string of UTC ticks in the strings section, since the format
			// only holds int32 values and not 64-bit ones. TimeStamp parses it back.
			this.strings[Key_TimeStamp] = DateTime.UtcNow.Ticks.ToString();

			byte[] data;

			// The 16384-byte initial capacity sets the minimum length of the returned array,
			// because GetBuffer is used instead of ToArray.
			using (MemoryStream stream = new MemoryStream(16384))
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				writer.Write(Magic);
				writer.Write(FormatVersion);

				// The serialization format is as following:
				// [ int count ] [ key | int32 value ]...
				// [ int count ] [ key | bool value ]...
				// [ int count ] [ key | string value ]...
	
				writer.Write(this.ints.Count);
				foreach (KeyValuePair<string, int> entry in this.ints)
				{
					writer.Write(entry.Key);
					writer.Write(entry.Value);
				}
	
				writer.Write(this.bools.Count);
				foreach (KeyValuePair<string, bool> entry in this.bools)
				{
					writer.Write(entry.Key);
					writer.Write(entry.Value);
				}
	
				writer.Write(this.strings.Count);
				foreach (KeyValuePair<string, string> entry in this.strings)
				{
					writer.Write(entry.Key);
					writer.Write(entry.Value);
				}

				// GetBuffer returns the whole backing array, which is at least 16384 bytes and
				// longer than the data written, so the result carries trailing zero bytes after
				// the last string entry. The reader stops after the three counted sections, so the
				// padding is never parsed.
				data = stream.GetBuffer();
			}

			return data;
		}

		/// <summary>
		/// Sets default values.
		/// </summary>
		public void SetDefaults()
		{
			// SetDefaults calls the same setters that normally save. Suppressing here avoids one
			// save per default value and avoids saving a half-initialised profile.
			this.supressSave = true;

			this.ints.Clear();
			this.strings.Clear();
			this.bools.Clear();

			// The following ordering is kind of important: "non-data" fields are declared first,
			// follows with primary fields, then derived fields.

			SetString(Key_CreatedInBundleVersion, "1.4.0");
			SetString(Key_Guid, System.Guid.NewGuid().ToString());

			// IsMale is set first because the avatar properties pick their male or female key from
			// it. The body and headwear ids below are still written by key directly, for both
			// sexes.
			IsMale = true;
			SetString(Key_MaleAvatarBodyConfigId, "Configs/Avatar/Body/male_default");
			SetString(Key_FemaleAvatarBodyConfigId, "Configs/Avatar/Body/female_default");
			SetString(Key_FemaleHeadwearConfigId, "Configs/Avatar/Headwear/female_default");

			StageId = "Configs/GameStages/penny_days";
			DayId = "Configs/GameStages/Penny/day_001";
			WallpaperId = "Configs/Wallpapers/basic_wallpaper";
			SkatesId = "Configs/Skates/waiter_skates";

			// The default wallpaper, both default bodies and the female default headwear are
			// granted with an amount of 1, so HasItem reports them as owned from the start.
			SetItemAmount(WallpaperId, 1);
			SetItemAmount("Configs/Avatar/Body/male_default", 1);
			SetItemAmount("Configs/Avatar/Body/female_default", 1);
			SetItemAmount("Configs/Avatar/Headwear/female_default", 1);

			// No save is issued when suppression ends, so the defaults are written only by the
			// next setter call or by an explicit save.
			this.supressSave = false;
		}

		/// <summary>
		/// Gets the int for a key.
		/// </summary>
		public int GetInt(string key)
		{
			// A missing key reads as 0, the same as a stored 0. Callers cannot tell "never set"
			// from zero.
			return this.ints.ContainsKey(key) ? this.ints[key] : 0;
		}

        public string GetString(string key)
        {
            // A missing key reads as an empty string, which the avatar code treats as "no prop
            // selected".
            return this.strings.ContainsKey(key) ? this.strings[key] : string.Empty;
        }

        public bool GetBool(string key)
        {
            return this.bools.ContainsKey(key) ? this.bools[key] : false;
        }

        /// <summary>
        /// Sets the int for a key.
        /// </summary>
        public void SetInt(string key, int value)
		{
			// Every change saves at once through SaveManager unless supressSave is set. Repeated
			// setters therefore cost one save each.
			this.ints[key] = value;

			if (!this.supressSave)
			{
				SaveManager.Instance.SaveLocalUserProfile();
			}
		}

		/// <summary>
		/// Sets the string for a key.
		/// </summary>
		public void SetString(string key, string value)
		{
			// A null value is stored as an empty string, because the strings section is written
			// with BinaryWriter, which cannot write a null string.
			this.strings[key] = (value == null) ? string.Empty : value;

			if (!this.supressSave)
			{
				SaveManager.Instance.SaveLocalUserProfile();
			}
		}
		
		public void SetBool(string key, bool value)
		{
			this.bools[key] = value;

			if (!this.supressSave)
			{
				SaveManager.Instance.SaveLocalUserProfile();
			}
		}

		public long TimeStamp
		{
			get
			{
				long timestamp;
				// Returns 0 when the profile has never been serialized or the stored text is not a
				// valid 64-bit number.
				bool success = Int64.TryParse(GetString(Key_TimeStamp), out timestamp);
				return success ? timestamp : 0L;
			}
		}

		public string Guid
		{
			get
			{
				return GetString(Key_Guid);
			}
		}

		public void SelectCharacter(bool isMale)
		{
			IsCharacterSelected = true;
			IsMale = isMale;
		}

		# region Items

		/// <summary>
		/// Gets the item upgrade level.
		/// </summary>
		/// <description>
		/// For any invalid upgrade level the method simply returns 0.
		/// </description>
		public int GetItemUpgradeLevel(string itemId)
		{
			string key = KeyPrefix_ItemUpgradeLevel + itemId;
			return this.GetInt(key);
		}

		/// <summary>
		/// Sets the level of the item upgrade.
		/// </summary>
		public void SetItemUpgradeLevel(string itemId, int level)
		{
			string key = KeyPrefix_ItemUpgradeLevel + itemId;
			this.SetInt(key, level);
		}

		/// <summary>
		/// Increases the item upgrade level by 1.
		/// </summary>
		/// <param name="itemId">Item identifier.</param>
		public void IncreaseItemUpgradeLevel(string itemId)
		{
			string key = KeyPrefix_ItemUpgradeLevel + itemId;
			int level = this.GetInt(key);

			this.SetInt(key, level + 1);
		}

		/// <summary>
		/// Gets a value indicating whether the user has a given item.
		/// </summary>
		public bool HasItem(string itemId)
		{
			string key = KeyPrefix_ItemAmount + itemId;
			return this.GetInt(key) > 0;
		}

		/// <summary>
		/// Gets the amount of a given item.
		/// </summary>
		public int GetItemAmount(string itemId)
		{
			string key = KeyPrefix_ItemAmount + itemId;
			return this.GetInt(key);
		}

		/// <summary>
		/// Sets the amount of a given item.
		/// </summary>
		public void SetItemAmount(string itemId, int amount)
		{
			string key = KeyPrefix_ItemAmount + itemId;
			this.SetInt(key, amount);
		}

		# endregion Items

		# region Stages

		/// <summary>
		/// Gets a value indicating whether a stage is played.
		/// </summary>
		public bool IsStagePlayed(string stageId)
		{
			string key = KeyPrefix_IsStagePlayed + stageId;
			return this.GetBool(key);
		}

		/// <summary>
		/// Sets the stage played.
		/// </summary>
		public void SetIsStagePlayed(string stageId)
		{
			string key = KeyPrefix_IsStagePlayed + stageId;
			this.SetBool(key, true);
		}

		/// <summary>
		/// Gets a value indicating whether the stage star prerequisite for a given stage is waived.
		/// </summary>
		/// <description>
		/// Once waived, the prerequisite will not be reverted to unfulfilled
		/// even if the user accumulates less stars for whatever reason.
		/// The stage star prerequisite is only waived once on the first fulfillment.
		/// </description>
		public bool IsStageStarPrerequisiteWaived(string stageId)
		{
			string key = KeyPrefix_IsStageStarPrerequisiteWaived + stageId;
			return this.GetBool(key);
		}

		public void SetStageStarPrerequisiteWaived(string stageId)
		{
			string key = KeyPrefix_IsStageStarPrerequisiteWaived + stageId;
			this.SetBool(key, true);
		}

		/// <summary>
		/// Gets a value indicating whether the UI for a given "unlocked" stage has been shown.
		/// </summary>
		public bool IsStageUnlockedShown(string stageId)
		{
			string key = KeyPrefix_IsStageUnlockedShown + stageId;
			return this.GetBool(key);
		}

		/// <summary>
		/// Sets the stage unlocked UI shown.
		/// </summary>
		public void SetStageUnlockedShown(string stageId)
		{
			string key = KeyPrefix_IsStageUnlockedShown + stageId;
			this.SetBool(key, true);
		}

		/// <summary>
		/// Gets a value indicating whether the tutorial for a given day has been shown.
		/// </summary>
		public bool IsTutorialShown(string dayId)
		{
			string key = KeyPrefix_IsTutorialShown + dayId;
			return this.GetBool(key);
		}

		/// <summary>
		/// Sets the tutorial for a given day shown.
		/// </summary>
		public void SetTutorialShown(string dayId)
		{
			string key = KeyPrefix_IsTutorialShown + dayId;
			this.SetBool(key, true);
		}

		# endregion Stages

		# region Achivements

		/// <summary>
		/// Gets a value indicating whether the achivement has already been earned.
		/// </summary>
		public bool IsAchivementEarned(string achivementId)
		{
			string key = KeyPrefix_IsAchivementEarned + achivementId;
			return this.GetBool(key);
		}

		public void SetAchivementEarned(string achivementId)
		{
			string key = KeyPrefix_IsAchivementEarned + achivementId;
			this.SetBool(key, true);
		}

		# endregion Achivements

		# region Days

		public int GetMaxEarned(string dayId)
		{
			string key = KeyPrefix_DayMaxEarned + dayId;
			return this.GetInt(key);
		}

		/// <summary>
		/// Records the results of a day's run.
		/// </summary>
		/// <description>
		/// The new score will be recorded only if it is better than the existing one, 
		/// which means the coin you earned in this run will be less than the "earned"
		/// given as parameter.
		/// </description>
		/// <param name="dayId">Day identifier.</param>
		/// <param name="goal">Goal score.</param>
		/// <param name="expertGoal">Expert goal score.</param>
		/// <param name="earned">Coin you earned in this run.</param>
		/// <param name="challengeCompleted">If set to <c>true</c> challenge completed.</param>
		public void SetDayResult(string dayId, int goal, int expertGoal, int earned, bool challengeCompleted)
		{
			// Suppressing saves batches the many SetInt and SetBool calls below into one save at
			// the end. Without it every coin, star and flag update would save the profile on its
			// own.
			this.supressSave = true;

			string maxEarnedKey = KeyPrefix_DayMaxEarned + dayId;
			int max = this.GetInt(maxEarnedKey);
			// Only the improvement over the stored best is credited. For example, a previous best
			// of 120 and an earned 150 give a delta of 30, so CoinAmount and MaxCoinAmount each
			// rise by 30. An earned 100 gives a delta of -20, and nothing changes.
			int delta = earned - max;

			if (delta > 0)
			{
				// New high score.

				this.CoinAmount += delta;
				this.MaxCoinAmount += delta;

				this.SetInt(maxEarnedKey, earned);

				// Goal and expert-goal stars are checked only when the best score improves. Each
				// is awarded at most once per day, guarded by its completed flag.
				if (earned >= goal && !this.IsGoalCompleted(dayId))
				{
					this.StarAmount++;

					string key = KeyPrefix_DayIsGoalCompleted + dayId;
					this.SetBool(key, true);
				}
					
				if (earned >= expertGoal && !this.IsExpertGoalCompleted(dayId))
				{
					this.StarAmount++;

					string key = KeyPrefix_DayIsExpertGoalCompleted + dayId;
					this.SetBool(key, true);
				}

				// A stored best of 0 is treated as a first play, so the improvement counter rises
				// only when a positive earlier best is beaten.
				if (max > 0)
				{
					this.ScoreImprovedCount++;
				}
			}

			// The challenge star does not depend on the score improving. It is granted once per
			// day on the first completed challenge.
			if (challengeCompleted && !this.IsChallengeCompleted(dayId))
			{
				this.StarAmount++;

				string key = KeyPrefix_DayIsChallengeCompleted + dayId;
				this.SetBool(key, true);
			}

			// The flag is cleared before the explicit save. The flag is set without saving its
			// previous value, so a nested call to SetDayResult or SetDefaults would also re-enable
			// saving early.
			this.supressSave = false;
			SaveManager.Instance.SaveLocalUserProfile();
		}

		/// <summary>
		/// The number of times that the user earned additional coins for repeatedly playing a day.
		/// </summary>
		public int ScoreImprovedCount
		{
			get
			{
				return this.GetInt(Key_ScoreImprovedCount);
			}

			private set
			{
				this.SetInt(Key_ScoreImprovedCount, value);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the "goal" for a given day is completed.
		/// </summary>
		public bool IsGoalCompleted(string dayId)
		{
			string key = KeyPrefix_DayIsGoalCompleted + dayId;
			return this.GetBool(key);
		}

		/// <summary>
		/// Gets a value indicating whether the "expert goal" for a given day is completed.
		/// </summary>
		public bool IsExpertGoalCompleted(string dayId)
		{
			string key = KeyPrefix_DayIsExpertGoalCompleted + dayId;
			return this.GetBool(key);
		}

		/// <summary>
		/// Gets a value indicating whether the "challenge" for a given day is cleared.
		/// </summary>
		public bool IsChallengeCompleted(string dayId)
		{
			string key = KeyPrefix_DayIsChallengeCompleted + dayId;
			return this.GetBool(key);
		}

		/// <summary>
		/// Gets a value indicating whether the "challenge reward" for a given day is claimed.
		/// </summary>
		public bool IsChallengeRewardClaimed(string dayId)
		{
			string key = KeyPrefix_DayIsChallengeRewardClaimed + dayId;
			return this.GetBool(key);
		}

		/// <summary>
		/// Sets the challenge reward was claimed for a given day.
		/// </summary>
		public void SetChallengeRewardClaimed(string dayId)
		{
			string key = KeyPrefix_DayIsChallengeRewardClaimed + dayId;
			this.SetBool(key, true);
		}

		# endregion Days

		# region Fields

		/// <summary>
		/// The version of bundle at the time this profile is created.
		/// </summary>
		public string CreatedInBundleVersion
		{
			get
			{
				return GetString(Key_CreatedInBundleVersion);
			}
		}

		/// <summary>
		/// Is sound muted.
		/// </summary>
		public bool IsSoundMuted
		{
			get
			{
				return this.GetBool(Key_IsSoundMuted);
			}

			set
			{
				this.SetBool(Key_IsSoundMuted, value);
			}
		}

		public bool IsGamingServiceDisabled
		{
			get
			{
				return this.GetBool(Key_IsGamingServiceDisabled);
			}

			set
			{
				this.SetBool(Key_IsGamingServiceDisabled, value);
			}
		}
		
		public bool IsMale
		{
			get
			{
				return this.GetBool(Key_IsMale);
			}

			private set
			{
				this.SetBool(Key_IsMale, value);
			}
		}

		public Configs.IAvatarConfig AvatarConfig
		{
			get
			{
				return this.avatarConfig;
			}
		}

		public bool IsCharacterSelected
		{
			get
			{
				return this.GetBool(Key_IsCharacterSelected);
			}

			private set
			{
				this.SetBool(Key_IsCharacterSelected, value);
			}
		}

		public bool IsGamePlayed
		{
			get
			{
				return this.GetBool(Key_IsGamePlayed);
			}
		}
		
		public void SetGamePlayed()
		{
			this.SetBool(Key_IsGamePlayed, true);
		}

		public bool IsDressUpUnlocked
		{
			get
			{
				return this.GetBool(Key_IsDressUpUnlocked);
			}

			set
			{
				this.SetBool(Key_IsDressUpUnlocked, value);
			}
		}
		
		/// <summary>
		/// The last played stage.
		/// </summary>
		public string StageId
		{
			get
			{
				return this.GetString(Key_StageId);
			}

			set
			{
				this.SetString(Key_StageId, value);
			}
		}

		/// <summary>
		/// The last played day.
		/// </summary>
		public string DayId
		{
			get
			{
				return this.GetString(Key_DayId);
			}

			set
			{
				this.SetString(Key_DayId, value);
			}
		}

		/// <summary>
		/// The day identifier that this user last started playing.
		/// </summary>
		/// <description>
		/// Not the same as <see cref="DayId"/> that is updated to the next level after level ends.
		/// <see cref="LastStartedDayId"/> is updated when the user touches the "PLAY" button.
		/// </description>
		public string LastStartedDayId
		{
			get
			{
				return this.GetString(Key_LastStartedDayId);
			}

			set
			{
				this.SetString(Key_LastStartedDayId, value);
			}
		}

		/// <summary>
		/// Id of the previous booster used. Boosters are used for the "BoosterId_Free" field only.
		/// </summary>
		public string PreviousBoosterId_Free
		{
			get
			{
				return this.GetString(Key_PreviousBoosterId_Free);
			}

			set
			{
				this.SetString(Key_PreviousBoosterId_Free, value);
			}
		}

		/// <summary>
		/// Id of the booster selected for the next game run.
		/// </summary>
		public string BoosterId_Free
		{
			get
			{
				return this.GetString(Key_BoosterId_Free);
			}

			set
			{
				this.SetString(Key_BoosterId_Free, value);
			}
		}

		/// <summary>
		/// Id of the booster selected for the next game run.
		/// </summary>
		public string BoosterId_0
		{
			get
			{
				return this.GetString(Key_BoosterId_0);
			}

			set
			{
				this.SetString(Key_BoosterId_0, value);
			}
		}

		public string BoosterId_1
		{
			get
			{
				return this.GetString(Key_BoosterId_1);
			}

			set
			{
				this.SetString(Key_BoosterId_1, value);
			}
		}

		public string BoosterId_2
		{
			get
			{
				return this.GetString(Key_BoosterId_2);
			}

			set
			{
				this.SetString(Key_BoosterId_2, value);
			}
		}

		/// <summary>
		/// Id of the entertainment selected for the the game run.
		/// </summary>
		public string EntertainmentId_0
		{
			get
			{
				return this.GetString(Key_EntertainmentId_0);
			}

			set
			{
				this.SetString(Key_EntertainmentId_0, value);
			}
		}

		public string EntertainmentId_1
		{
			get
			{
				return this.GetString(Key_EntertainmentId_1);
			}

			set
			{
				this.SetString(Key_EntertainmentId_1, value);
			}
		}

		public string EntertainmentId_2
		{
			get
			{
				return this.GetString(Key_EntertainmentId_2);
			}

			set
			{
				this.SetString(Key_EntertainmentId_2, value);
			}
		}

		// Can only be read.
		public string[] EntertainmentIds
		{
			get
			{
				// Refreshes the one shared array on every read. All callers receive the same array
				// instance, and each read overwrites its contents.
				this.entertainmentIds[0] = this.EntertainmentId_0;
				this.entertainmentIds[1] = this.EntertainmentId_1;
				this.entertainmentIds[2] = this.EntertainmentId_2;
				return this.entertainmentIds;
			}
		}

		public int RewardItemIndex
		{
			get
			{
				return this.GetInt(Key_RewardItemIndex);
			}

			set
			{
				this.SetInt(Key_RewardItemIndex, value);
			}
		}

		/// <summary>
		/// Current coin amount.
		/// </summary>
		public int CoinAmount
		{
			get
			{
				return this.GetInt(Key_CoinAmount);
			}

			set
			{
				// The running totals are derived from the change. For example, going from 50 to 80
				// adds 30 to CoinAmountAcquired, and going from 80 to 65 adds 15 to
				// CoinAmountSpent. Setting the same value does nothing: no save and no event.
				int delta = value - this.CoinAmount;

				if (delta != 0)
				{
					if (delta > 0)
					{
						this.CoinAmountAcquired += delta;
					}
					else if (delta < 0)
					{
						this.CoinAmountSpent -= delta;
					}

					// The totals are updated, and each saves, before the amount itself, so one
					// change of CoinAmount performs two saves.
					this.SetInt(Key_CoinAmount, value);

					// The event fires only after the new value is stored, so handlers read the
					// updated amount.
					if (this.CoinAmountChanged != null)
					{
						this.CoinAmountChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		private int CoinAmountAcquired
		{
			get
			{
				return this.GetInt(Key_CoinAmountAcquired);
			}

			set
			{
				this.SetInt(Key_CoinAmountAcquired, value);
			}
		}

		private int CoinAmountSpent
		{
			get
			{
				return this.GetInt(Key_CoinAmountSpent);
			}

			set
			{
				this.SetInt(Key_CoinAmountSpent, value);
			}
		}
		
		/// <summary>
		/// Total amount of coins earned in the history.
		/// </summary>
		public int MaxCoinAmount
		{
			get
			{
				return this.GetInt(Key_MaxCoinAmount);
			}

			private set
			{
				this.SetInt(Key_MaxCoinAmount, value);
			}
		}

		/// <summary>
		/// Current crystal amount.
		/// </summary>
		public int CrystalAmount
		{
			get
			{
				return this.GetInt(Key_CrystalAmount);
			}

			set
			{
				// Same bookkeeping as CoinAmount: an increase is added to CrystalAmountAcquired,
				// and a decrease is added as a positive number to CrystalAmountSpent.
				int delta = value - this.CrystalAmount;

				if (delta != 0)
				{
					if (delta > 0)
					{
						this.CrystalAmountAcquired += delta;
					}
					else if (delta < 0)
					{
						this.CrystalAmountSpent -= delta;
					}

					this.SetInt(Key_CrystalAmount, value);

					if (this.CrystalAmountChanged != null)
					{
						this.CrystalAmountChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		private int CrystalAmountAcquired
		{
			get
			{
				return this.GetInt(Key_CrystalAmountAcquired);
			}

			set
			{
				this.SetInt(Key_CrystalAmountAcquired, value);
			}
		}

		private int CrystalAmountSpent
		{
			get
			{
				return this.GetInt(Key_CrystalAmountSpent);
			}

			set
			{
				this.SetInt(Key_CrystalAmountSpent, value);
			}
		}

		/// <summary>
		/// Total amount of stars earned in the history.
		/// </summary>
		public int StarAmount
		{
			get
			{
				return this.GetInt(Key_StarAmount);
			}

			private set
			{
				this.SetInt(Key_StarAmount, value);
			}
		}

		/// <summary>
		/// The Id of the selected set of skates.
		/// </summary>
		public string SkatesId
		{
			get
			{
				return this.GetString(Key_SkatesId);
			}

			private set
			{
				this.SetString(Key_SkatesId, value);
			}
		}

		/// <summary>
		/// The Id of the selected wallpapers.
		/// </summary>
		public string WallpaperId
		{
			get
			{
				return this.GetString(Key_WallpaperId);
			}

			set
			{
				this.SetString(Key_WallpaperId, value);
			}
		}

		/// <summary>
		/// The Id of the selected body configuration for male (or female) avatar.
		/// </summary>
		public string AvatarBodyConfigId
		{
			get
			{
				// The key depends on IsMale, so after switching character the same property reads
				// and writes the other sex's selection.
				string key = IsMale ? Key_MaleAvatarBodyConfigId : Key_FemaleAvatarBodyConfigId;
				return this.GetString(key);
			}

			set
			{
				string key = IsMale ? Key_MaleAvatarBodyConfigId : Key_FemaleAvatarBodyConfigId;
				this.SetString(key, value);
			}
		}

		/// <summary>
		/// The Id of the selected headwear configuration for male (or female) avatar.
		/// </summary>
		public string AvatarHeadwearConfigId
		{
			get
			{
				string key = IsMale ? Key_MaleHeadwearConfigId : Key_FemaleHeadwearConfigId;
				return this.GetString(key);
			}

			set
			{
				string key = IsMale ? Key_MaleHeadwearConfigId : Key_FemaleHeadwearConfigId;
				this.SetString(key, value);
			}
		}

		/// <summary>
		/// The Id of the selected head accessory configuration for male (or female) avatar.
		/// </summary>
		public string AvatarHeadAccessoryConfigId
		{
			get
			{
				string key = IsMale ? Key_MaleHeadAccessoryConfigId : Key_FemaleHeadAccessoryConfigId;
				return this.GetString(key);
			}

			set
			{
				string key = IsMale ? Key_MaleHeadAccessoryConfigId : Key_FemaleHeadAccessoryConfigId;
				this.SetString(key, value);
			}
		}

		/// <summary>
		/// The Id of the selected neckwear configuration for male (or female) avatar.
		/// </summary>
		public string AvatarNeckwearConfigId
		{
			get
			{
				string key = IsMale ? Key_MaleNeckwearConfigId : Key_FemaleNeckwearConfigId;
				return this.GetString(key);
			}

			set
			{
				string key = IsMale ? Key_MaleNeckwearConfigId : Key_FemaleNeckwearConfigId;
				this.SetString(key, value);
			}
		}

		/// <summary>
		/// The Id of the selected footwear configuration for male (or female) avatar.
		/// </summary>
		public string AvatarFootwearConfigId
		{
			get
			{
				string key = IsMale ? Key_MaleFootwearConfigId : Key_FemaleFootwearConfigId;
				return this.GetString(key);
			}

			set
			{
				string key = IsMale ? Key_MaleFootwearConfigId : Key_FemaleFootwearConfigId;
				this.SetString(key, value);
			}
		}

		/// <summary>
		/// A temp flag to tell Gameplay to open Shop by startup, or sequentially Entertainment.
		/// </summary>
		public bool OpenShopAtGameStart { get; set; }

		public AvatarPropType? OpenAvatarPropTypeInDressUp { get; set; }

		public string OpenAvatarPropIdInDressUp { get; set; }

		public bool OpenGameAfterDressUp { get; set; }

		# endregion Fields
			
		/// <summary>
		/// Dump all the values to a string.
		/// </summary>
		/// <returns>The dump.</returns>
		public string Dump()
		{
			StringBuilder builder = new StringBuilder();

			builder.AppendLine("*******************");
			builder.AppendLine("Strings:");
			// Keys are sorted so the dump is stable and easy to compare, since dictionary order is
			// not guaranteed.
			List<string> sorted = new List<string>(this.strings.Keys);
			sorted.Sort();
			for (int i = 0; i < sorted.Count; i++)
			{
				builder.AppendFormat("{0} : {1}\n", sorted[i], this.strings[sorted[i]]);
			}

			builder.AppendLine("*******************");
			builder.AppendLine("Ints:");
			sorted = new List<string>(this.ints.Keys);
			sorted.Sort();
			for (int i = 0; i < sorted.Count; i++)
			{
				builder.AppendFormat("{0} : {1}\n", sorted[i], this.ints[sorted[i]]);
			}

			builder.AppendLine("*******************");
			builder.AppendLine("Bools:");
			sorted = new List<string>(this.bools.Keys);
			sorted.Sort();
			for (int i = 0; i < sorted.Count; i++)
			{
				builder.AppendFormat("{0} : {1}\n", sorted[i], this.bools[sorted[i]]);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Caches the asset ids derived from the current profile's avatar selection. Each getter
		/// compares the cached config id with the current one and reloads only when it changed.
		/// </summary>
		private class AvatarConfigImpl : IAssetContainer, IAvatarConfig
		{
			private string bodyConfigId = string.Empty;
			private string headwearConfigId = string.Empty;
			private string headAccessoryConfigId = string.Empty;
			private string neckwearConfigId = string.Empty;
			private string footwearConfigId = string.Empty;

			private string bodyModelId = string.Empty;
			private string bodyTextureId = string.Empty;
			private string headTextureId = string.Empty;
			private string bodyExtraModelId = string.Empty;

			private IList<string> headwearModelIds;
			private IList<string> headAccessoryModelIds;
			private IList<string> neckwearModelIds;
			private IList<string> footwearModelIds;

			public string BodyModelId
			{
				get
				{
					ValidateBodyConfig();
					return this.bodyModelId;
				}
			}

			public string BodyTextureId
			{
				get
				{
					ValidateBodyConfig();
					return this.bodyTextureId;
				}
			}

			public string HeadTextureId
			{
				get
				{
					ValidateBodyConfig();
					return this.headTextureId;
				}
			}

			public string BodyExtraModelId
			{
				get
				{
					ValidateBodyConfig();
					return this.bodyExtraModelId;
				}
			}

			private void ValidateBodyConfig()
			{
				// Reads through UserProfile.Current, not the profile that owns this instance, so
				// the values follow whatever profile SaveManager currently holds.
				var currentBodyConfigId = UserProfile.Current.AvatarBodyConfigId;

				// The cache starts with empty ids, so the first call loads only if the current
				// body config id is not empty.
				if (this.bodyConfigId != currentBodyConfigId)
				{
					this.bodyConfigId = currentBodyConfigId;

					var bodyConfig = ConfigFactory.Instance.GetConfig<AvatarBodyConfig>(this.bodyConfigId);
					this.bodyModelId = bodyConfig.BodyModelId;
					this.bodyTextureId = bodyConfig.BodyTextureId;
					this.headTextureId = bodyConfig.HeadTextureId;
					this.bodyExtraModelId = bodyConfig.ExtraModelId;
				}
			}

			public IList<string> HeadwearModelIds
			{
				get
				{
					var currentHeadwearConfigId = UserProfile.Current.AvatarHeadwearConfigId;

					if (this.headwearConfigId != currentHeadwearConfigId)
					{
						this.headwearConfigId = currentHeadwearConfigId;

						// An empty id means no prop is selected, and the list becomes null rather
						// than empty.
						if (string.IsNullOrEmpty(this.headwearConfigId))
						{
							this.headwearModelIds = null;
						}
						else
						{
							var propConfig = ConfigFactory.Instance.GetConfig<AvatarPropConfig>(this.headwearConfigId);

							// ModelIds takes priority over a single ModelId. A lone ModelId is
							// wrapped in a read-only one-element list so callers always get a
							// list.
							if (propConfig.ModelIds != null)
							{
								// Can directly use this collection.
								this.headwearModelIds = propConfig.ModelIds;
							}
							else if (propConfig.ModelId != null)
							{
								// Create a single-value collection.
								this.headwearModelIds = new ReadOnlyCollection<string>(new List<string>() { propConfig.ModelId });
							}
							else
							{
								this.headwearModelIds = null;
							}
						}
					}

					return this.headwearModelIds;
				}
			}

			public IList<string> HeadAccessoryModelIds
			{
				get
				{
					var currentHeadAccessoryConfigId = UserProfile.Current.AvatarHeadAccessoryConfigId;

					if (this.headAccessoryConfigId != currentHeadAccessoryConfigId)
					{
						this.headAccessoryConfigId = currentHeadAccessoryConfigId;

						if (string.IsNullOrEmpty(this.headAccessoryConfigId))
						{
							this.headAccessoryModelIds = null;
						}
						else
						{
							var propConfig = ConfigFactory.Instance.GetConfig<AvatarPropConfig>(this.headAccessoryConfigId);

							if (propConfig.ModelIds != null)
							{
								// Can directly use this collection.
								this.headAccessoryModelIds = propConfig.ModelIds;
							}
							else if (propConfig.ModelId != null)
							{
								// Create a single-value collection.
								this.headAccessoryModelIds = new ReadOnlyCollection<string>(new List<string>() { propConfig.ModelId });
							}
							else
							{
								this.headAccessoryModelIds = null;
							}
						}
					}

					return this.headAccessoryModelIds;
				}
			}

			public IList<string> NeckwearModelIds
			{
				get
				{
					var currentNeckwearConfigId = UserProfile.Current.AvatarNeckwearConfigId;

					if (this.neckwearConfigId != currentNeckwearConfigId)
					{
						this.neckwearConfigId = currentNeckwearConfigId;

						if (string.IsNullOrEmpty(this.neckwearConfigId))
						{
							this.neckwearModelIds = null;
						}
						else
						{
							var propConfig = ConfigFactory.Instance.GetConfig<AvatarPropConfig>(this.neckwearConfigId);

							if (propConfig.ModelIds != null)
							{
								// Can directly use this collection.
								this.neckwearModelIds = propConfig.ModelIds;
							}
							else if (propConfig.ModelId != null)
							{
								// Create a single-value collection.
								this.neckwearModelIds = new ReadOnlyCollection<string>(new List<string>() { propConfig.ModelId });
							}
							else
							{
								this.neckwearModelIds = null;
							}
						}
					}

					return this.neckwearModelIds;
				}
			}

			public IList<string> FootwearModelIds
			{
				get
				{
					var currentFootwearConfigId = UserProfile.Current.AvatarFootwearConfigId;

					if (this.footwearConfigId != currentFootwearConfigId)
					{
						this.footwearConfigId = currentFootwearConfigId;

						if (string.IsNullOrEmpty(this.footwearConfigId))
						{
							this.footwearModelIds = null;
						}
						else
						{
							var propConfig = ConfigFactory.Instance.GetConfig<AvatarPropConfig>(this.footwearConfigId);
							// Unlike the other props, footwear uses only ModelIds. A config with
							// just ModelId yields null here.
							this.footwearModelIds = propConfig.ModelIds;
						}
					}

					return this.footwearModelIds;
				}
			}

			public void MergeAssetIds(ICollection<string> assetIds)
			{
				// Body model, body texture and head texture are always added, even when empty. The
				// extra body model is added only when present.
				assetIds.Add(this.BodyModelId);
				assetIds.Add(this.BodyTextureId);
				assetIds.Add(this.HeadTextureId);
				if (!string.IsNullOrEmpty(this.BodyExtraModelId))
				{
					assetIds.Add(this.BodyExtraModelId);
				}

				MergePropAssetIds(assetIds, this.FootwearModelIds);
				MergePropAssetIds(assetIds, this.HeadwearModelIds);
				MergePropAssetIds(assetIds, this.HeadAccessoryModelIds);
				MergePropAssetIds(assetIds, this.NeckwearModelIds);
			}

			private void MergePropAssetIds(ICollection<string> assetIds, IList<string> propAssetIds)
			{
				// A null list means no prop is selected or the config has no models, and nothing
				// is added.
				if (propAssetIds != null)
				{
					int count = propAssetIds.Count;
					// A single-entry list takes a direct path, and an empty list adds nothing.
					// Both paths add the same items as the loop.
					if (count == 1)
					{
						assetIds.Add(propAssetIds[0]);
					}
					else if (count > 0)
					{
						for (int i = 0; i < count; i++)
						{
							assetIds.Add(propAssetIds[i]);
						}
					}
				} // if (propAssetIds != null)
			}
		} // AvatarConfigImpl
	}
}
