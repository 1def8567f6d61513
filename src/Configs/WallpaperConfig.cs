/*
 * Wallpaper configuration naming base, back wall, side wall and icon textures, with a base texture
 * scale defaulting to one and coin and crystal prices.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Configs
{
	public class WallpaperConfig : IAssetContainer, IIconConfig, IPricedItem
	{
		public WallpaperConfig()
		{
			BaseTextureScale = Vector2.one;
			CoinPrice = 0;
			CrystalPrice = 0;
		}

		public string BaseTextureId { get; set; }

		public string BackWallTextureId { get; set; }

		public string SideWallTextureId { get; set; }

		public string IconTextureId { get; set; }

		public Vector2 BaseTextureScale { get; set; }

		public int CoinPrice { get; set; }

		public int CrystalPrice { get; set; }

		/// <summary>
		/// Adds the three wall texture ids and skips any that are null; the icon texture id is not
		/// added.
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
