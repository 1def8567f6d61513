using UnityEngine;
using System.Collections.Generic;

namespace Configs
{
	/// <summary>
	/// Wallpaper with base and wall textures, an icon and prices.
	/// </summary>
	public class WallpaperConfig : IAssetContainer, IIconConfig, IPricedItem
	{
		public WallpaperConfig()
		{
			// Base texture scale defaults to one so the texture is not stretched when omitted.
			BaseTextureScale = Vector2.one;
			CoinPrice = 0;
			CrystalPrice = 0;
		}

		public string BaseTextureId { get; private set; }

		public string BackWallTextureId { get; private set; }

		public string SideWallTextureId { get; private set; }

		public string IconTextureId { get; private set; }

		public Vector2 BaseTextureScale { get; private set; }

		public int CoinPrice { get; private set; }

		public int CrystalPrice { get; private set; }

		/// <summary>
		/// The icon texture is not merged, so it is not preloaded with the other textures.
		/// </summary>
		public void MergeAssetIds(ICollection<string> assetIds)
		{
			if (BaseTextureId != null)
			{
				assetIds.Add(BaseTextureId);
			}

			if (BackWallTextureId != null)
			{
				assetIds.Add(BackWallTextureId);
			}

			if (SideWallTextureId != null)
			{
				assetIds.Add(SideWallTextureId);
			}
		}
	}
}
