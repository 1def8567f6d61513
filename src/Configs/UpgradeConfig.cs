/*
 * Standard per-level upgrade settings read from XML: coin and crystal prices, a customer patience
 * modifier, an added food price, a location-hidden flag, a description, shop tag and purchase
 * effect positions, and either one Prop or a Props array. Array properties are write-only: their
 * setters wrap the arrays in read-only lists and their getters throw.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;

namespace Configs
{
	public class UpgradeConfig : IAssetContainer, IPricedItem, IUpgradeConfig
	{
		/// <summary>
		/// If the XML omits these elements, prices stay at 0, the hidden flag stays false and the
		/// patience modifier stays at 1.0.
		/// </summary>
		public UpgradeConfig()
		{
			CoinPrice = 0;
			CrystalPrice = 0;
			IsHiddenInLocation = false;
			CustomerPatienceModifier = 1.0f;
			AddFoodPrice = 0;
		}

		public PropConfig Prop { get; set; }

		[XmlIgnore]
		public IList<PropConfig> Props { get; private set; }

		[XmlArray("Props")]
		[XmlArrayItem("PropConfig")]
		public PropConfig[] _Props
		{
			get { throw new InvalidOperationException("Cannot retrieve property directly."); }
			set { Props = new System.Collections.ObjectModel.ReadOnlyCollection<PropConfig>(value); }
		}

		public int CoinPrice { get; set; }

		public int CrystalPrice { get; set; }

		public float CustomerPatienceModifier { get; set; }

		public int AddFoodPrice { get; set; }

		public bool IsHiddenInLocation { get; set; }

		public string Description { get; set; }
		
		[XmlIgnore]
		public IList<Vector3> ShopTagPositions { get; private set; }
		
		[XmlArray("ShopTagPositions")]
		[XmlArrayItem("Vector3")]
		public Vector3[] _ShopTagPositions
		{
			get { throw new InvalidOperationException("Cannot retrieve property directly."); }
			set { ShopTagPositions = new System.Collections.ObjectModel.ReadOnlyCollection<Vector3>(value); }
		}
		
		[XmlIgnore]
		public IList<Vector3> ShopPurchaseEffectPositions { get; private set; }
		
		[XmlArray("ShopPurchaseEffectPositions")]
		[XmlArrayItem("Vector3")]
		public Vector3[] _ShopPurchaseEffectPositions
		{
			get { throw new InvalidOperationException("Cannot retrieve property directly."); }
			set { ShopPurchaseEffectPositions = new System.Collections.ObjectModel.ReadOnlyCollection<Vector3>(value); }
		}
		
		/// <summary>
		/// A set Props list takes precedence over Prop, even when it is empty, and Prop is used
		/// only when Props is null; subclasses may override this.
		/// </summary>
		public virtual void MergeAssetIds(ICollection<string> assetIds)
		{
			IList<PropConfig> props = Props;
			if (props != null)
			{
				for (int i = 0; i < props.Count; i++)
				{
					props[i].MergeAssetIds(assetIds);
				}
			}
			else if (Prop != null)
			{
				Prop.MergeAssetIds(assetIds);
			}
		}
	}
}
