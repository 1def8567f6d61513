/*
 * Per-level upgrade settings for a table layout: prices, a customer patience modifier, an added
 * food price, a description, a single prop, and the indices of the tables the level applies to. It
 * also holds shop tag and purchase effect positions for the layout as a whole and for its tables,
 * chairs and decorations. Arrays arrive through write-only underscore properties whose setters
 * wrap them in read-only lists, and callers read the IList properties. MergeAssetIds contributes
 * only the Prop's asset ids.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace Configs
{
	public class TableLayoutUpgradeConfig : IAssetContainer, IPricedItem, IUpgradeConfig
	{
		/// <summary>
		/// These defaults apply when the XML omits an element: both prices and the added food price
		/// are 0, and the patience modifier is 1.0 rather than 0.
		/// </summary>
		public TableLayoutUpgradeConfig()
		{
			CoinPrice = 0;
			CrystalPrice = 0;
			CustomerPatienceModifier = 1.0f;
			AddFoodPrice = 0;
		}
		
		public PropConfig Prop { get; set; }
		
		/// <summary>
		/// Props has no XML setter here and nothing in this class assigns it, so it stays null and
		/// only Prop feeds MergeAssetIds.
		/// </summary>
		[XmlIgnore]
		public IList<PropConfig> Props { get; private set; }
		
		/// <summary>
		/// Indices are read from the TableIndices XML array, and the list is null until that array
		/// is set.
		/// </summary>
		[XmlIgnore]
		public IList<int> TableIndices { get; private set; }
		
		[XmlArray("TableIndices")]
		[XmlArrayItem("int")]
		public int[] _TableIndices
		{
			get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
			set { TableIndices = new System.Collections.ObjectModel.ReadOnlyCollection<int>(value); }
		}
		
		[XmlIgnore]
		public IList<Vector3> ShopTagPositions { get; private set; }
		
		[XmlArray("ShopTagPositions")]
		[XmlArrayItem("Vector3")]
		public Vector3[] _ShopTagPositions
		{
			get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
			set { ShopTagPositions = new System.Collections.ObjectModel.ReadOnlyCollection<Vector3>(value); }
		}
		
		[XmlIgnore]
		public IList<Vector3> ShopPurchaseEffectPositions { get; private set; }
		
		[XmlArray("ShopPurchaseEffectPositions")]
		[XmlArrayItem("Vector3")]
		public Vector3[] _ShopPurchaseEffectPositions
		{
			get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
			set { ShopPurchaseEffectPositions = new System.Collections.ObjectModel.ReadOnlyCollection<Vector3>(value); }
		}
		
		/// <summary>
		/// The Table, Chair and Decoration prefixed pairs below repeat the shop tag and purchase
		/// effect position lists for each furniture kind in the layout.
		/// </summary>
		[XmlIgnore]
		public IList<Vector3> TableShopTagPositions { get; private set; }
		
		[XmlArray("TableShopTagPositions")]
		[XmlArrayItem("Vector3")]
		public Vector3[] _TableShopTagPositions
		{
			get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
			set { TableShopTagPositions = new System.Collections.ObjectModel.ReadOnlyCollection<Vector3>(value); }
		}
		
		[XmlIgnore]
		public IList<Vector3> TableShopPurchaseEffectPositions { get; private set; }
		
		[XmlArray("TableShopPurchaseEffectPositions")]
		[XmlArrayItem("Vector3")]
		public Vector3[] _TableShopPurchaseEffectPositions
		{
			get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
			set { TableShopPurchaseEffectPositions = new System.Collections.ObjectModel.ReadOnlyCollection<Vector3>(value); }
		}
		
		[XmlIgnore]
		public IList<Vector3> ChairShopTagPositions { get; private set; }
		
		[XmlArray("ChairShopTagPositions")]
		[XmlArrayItem("Vector3")]
		public Vector3[] _ChairShopTagPositions
		{
			get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
			set { ChairShopTagPositions = new System.Collections.ObjectModel.ReadOnlyCollection<Vector3>(value); }
		}
		
		[XmlIgnore]
		public IList<Vector3> ChairShopPurchaseEffectPositions { get; private set; }
		
		[XmlArray("ChairShopPurchaseEffectPositions")]
		[XmlArrayItem("Vector3")]
		public Vector3[] _ChairShopPurchaseEffectPositions
		{
			get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
			set { ChairShopPurchaseEffectPositions = new System.Collections.ObjectModel.ReadOnlyCollection<Vector3>(value); }
		}
		
		[XmlIgnore]
		public IList<Vector3> DecorationShopTagPositions { get; private set; }
		
		[XmlArray("DecorationShopTagPositions")]
		[XmlArrayItem("Vector3")]
		public Vector3[] _DecorationShopTagPositions
		{
			get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
			set { DecorationShopTagPositions = new System.Collections.ObjectModel.ReadOnlyCollection<Vector3>(value); }
		}
		
		[XmlIgnore]
		public IList<Vector3> DecorationShopPurchaseEffectPositions { get; private set; }
		
		[XmlArray("DecorationShopPurchaseEffectPositions")]
		[XmlArrayItem("Vector3")]
		public Vector3[] _DecorationShopPurchaseEffectPositions
		{
			get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
			set { DecorationShopPurchaseEffectPositions = new System.Collections.ObjectModel.ReadOnlyCollection<Vector3>(value); }
		}
		
		public string Description { get; set; }
		
		public int CoinPrice { get; set; }
		
		public int CrystalPrice { get; set; }
		
		public float CustomerPatienceModifier { get; set; }
		
		public int AddFoodPrice { get; set; }
		
		/// <summary>
		/// It is excluded from XML and has a private setter with no assignment in this class, so
		/// here it always reads false, unlike the settable flag in UpgradeConfig.
		/// </summary>
		[XmlIgnore]
		public bool IsHiddenInLocation { get; private set; }
		
		/// <summary>
		/// Adds the Prop's asset ids to the caller's collection; with no Prop the collection is
		/// left unchanged.
		/// </summary>
		public void MergeAssetIds(ICollection<string> assetIds)
		{
			if (Prop != null)
			{
				Prop.MergeAssetIds(assetIds);
			}
		}
	}
}
