/*
 * Reads the current user profile and gathers the configs for today's day, location, wallpaper and
 * skates. It also collects into one set every asset id the day needs. Each item adds the assets of
 * the upgrade level the profile records for it. The waiter avatar, table layout, entertainments,
 * special food, customers and foods add their assets as well. The constructor sets LocationConfig
 * before any step that reads location ids, and the HashSet drops assets that several configs
 * share.
 */
using System.Collections.Generic;

using Saves;

namespace Game.Core
{
	public class DayOptions
	{
		public Configs.DayConfig DayConfig { get; private set; }
		public Configs.LocationConfig LocationConfig { get; private set; }
		public Configs.WallpaperConfig WallpaperConfig { get; private set; }
		public string SkatesConfigId { get; private set; }

		public IList<string> EntertainmentIds
		{
			// A read-only wrapper over three slots in profile order (EntertainmentId_0 to _2),
			// including empty ones.
			get { return entertainmentIds.AsReadOnly(); }
		}

		/// <summary>
		/// Returns the field itself, not a copy, so changes made through it affect this object.
		/// </summary>
		public HashSet<string> AssetIds { get { return assetIds; } }


		public DayOptions()
		{
			UserProfile profile = UserProfile.Current;
			DayConfig = Configs.ConfigFactory.Instance.GetConfig<Configs.DayConfig>(profile.DayId);
			LocationConfig = this.SetupLocation(DayConfig.LocationId);

			WallpaperConfig = this.SetupWallpaper(profile.WallpaperId);

			DayConfig.MergeAssetIds(assetIds);

			this.SetupSkates(profile.SkatesId);

			this.SetupCounter(LocationConfig.CounterId);

			this.SetupCashRegister(LocationConfig.CashRegisterId);

			this.SetupTrashBin(LocationConfig.TrashBinId);

			this.SetupUpgradableItem(LocationConfig.RugId);
			this.SetupUpgradableItem(LocationConfig.CeilingLightId);
			this.SetupUpgradableItem(LocationConfig.CurtainId);
			this.SetupUpgradableItem(LocationConfig.WallPictureId);
			this.SetupUpgradableItem(LocationConfig.ClockId);

			this.SetupWaiter();

			this.SetupTableLayout();

			this.SetupEntertainment(profile.EntertainmentId_0);
			this.SetupEntertainment(profile.EntertainmentId_1);
			this.SetupEntertainment(profile.EntertainmentId_2);

			// The special food upgrade and the special food's assets are added only when the
			// location defines an upgrade id.
			if (LocationConfig.SpecialFoodUpgradeId != null)
			{
				this.SetupUpgradableItem(LocationConfig.SpecialFoodUpgradeId);
				var foodConfig = Configs.ConfigFactory.Instance.GetConfig<Configs.FoodConfig>(LocationConfig.SpecialFoodId);
				foodConfig.MergeAssetIds(assetIds);
			}

			for (int i = 0; i < DayConfig.CustomerIds.Count; i++)
			{
				var customerConfig = Configs.ConfigFactory.Instance.GetConfig<Configs.CharacterConfig>(DayConfig.CustomerIds[i]);
				customerConfig.MergeAssetIds(assetIds);
			}

			for (int i = 0; i < DayConfig.FoodIds.Count; i++)
			{
				var foodConfig = Configs.ConfigFactory.Instance.GetConfig<Configs.FoodConfig>(DayConfig.FoodIds[i]);
				foodConfig.MergeAssetIds(assetIds);
			}
		}


		/// <summary>
		/// The id is added even when null or empty, so the list keeps all three slots aligned with
		/// the profile. Only non-empty ids add assets.
		/// </summary>
		private void SetupEntertainment(string configId)
		{
			entertainmentIds.Add(configId);
			if (!string.IsNullOrEmpty(configId))
			{
				var config = Configs.ConfigFactory.Instance.GetConfig<Configs.EntertainmentConfig>(configId);
				config.MergeAssetIds(assetIds);
			}
		}


		private void SetupWaiter()
		{
			UserProfile profile = UserProfile.Current;
			Configs.IAvatarConfig avatarConfig = profile.AvatarConfig;
			avatarConfig.MergeAssetIds(assetIds);
		}


		private void SetupSkates(string skatesId)
		{
			SkatesConfigId = skatesId;
			this.SetupItem<Configs.SkatesConfig>(skatesId);
		}


		private Configs.LocationConfig SetupLocation(string configId)
		{
			var config = Configs.ConfigFactory.Instance.GetConfig<Configs.LocationConfig>(configId);
			config.MergeAssetIds(assetIds);

			return config;
		}


		private Configs.WallpaperConfig SetupWallpaper(string configId)
		{
			var config = Configs.ConfigFactory.Instance.GetConfig<Configs.WallpaperConfig>(configId);
			config.MergeAssetIds(assetIds);

			return config;
		}


		/// <summary>
		/// The layout's own upgrade level supplies its assets; the table, chair and decoration each
		/// add the assets of their own recorded level.
		/// </summary>
		private void SetupTableLayout()
		{
			UserProfile profile = UserProfile.Current;
			int upgradeLevel = profile.GetItemUpgradeLevel(LocationConfig.TableLayoutId);
			var config = Configs.ConfigFactory.Instance.GetConfig<Configs.TableLayoutConfig>(LocationConfig.TableLayoutId);
			var upgradeConfig = config.GetUpgrade(upgradeLevel);
			upgradeConfig.MergeAssetIds(assetIds);

			this.SetupItem<Configs.TableConfig>(config.TableId);
			this.SetupUpgradableItem(config.ChairId);
			this.SetupUpgradableItem(config.DecorationId);
		}


		private void SetupCounter(string configId)
		{
			this.SetupItem<Configs.CounterConfig>(configId);
		}


		private void SetupCashRegister(string configId)
		{
			this.SetupItem<Configs.CashRegisterConfig>(configId);
		}


		private void SetupTrashBin(string configId)
		{
			this.SetupItem<Configs.TrashBinConfig>(configId);
		}


		private void SetupUpgradableItem(string configId)
		{
			this.SetupItem<Configs.UpgradableItemConfig>(configId);
		}


		/// <summary>
		/// Looks up the profile's upgrade level for this id, gets the config as type T, and merges
		/// only that level's assets, not those of every level.
		/// </summary>
		private void SetupItem<T>(string configId) where T: Configs.IUpgradableItemConfig
		{
			UserProfile profile = UserProfile.Current;
			int upgradeLevel = profile.GetItemUpgradeLevel(configId);
			var config = Configs.ConfigFactory.Instance.GetConfig<T>(configId);
			var upgradeConfig = config.GetUpgrade(upgradeLevel);
			upgradeConfig.MergeAssetIds(assetIds);
		}


		private List<string> entertainmentIds = new List<string>(3);
		private HashSet<string> assetIds = new HashSet<string>();
	} // end of class DayOptions.
} // end of namespace Game.Core.
