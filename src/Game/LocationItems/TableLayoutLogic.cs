/*
 * Builds and owns the tables of one layout config. Setup reads the layout config and the saved
 * upgrade level, asks the injected factory for one table object per configured position, re-raises
 * each table's waiter event, and seeds a random sequence over the table logics. Upgrade state is
 * split between the layout's own level and three nested proxies, one each for table, chair and
 * decoration items. Which tables count as in use comes from the current upgrade config's
 * TableIndices. GOFactory must be set before Setup, and Setup must run before any query, since
 * every query walks the tableLogics list that Setup fills.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityDI;
using UnityEngine;
using Configs;
using Utils;
using Saves;
namespace Game.LocationItems
{
	public class TableLayoutLogic: MonoBehaviour, IUpgradableItemLogic
	{
		/// <summary>
		/// Gives one sub-item (table, chair or decoration) its own upgrade level, read from the
		/// user profile under its config id, so each can be peeked and upgraded apart from the
		/// layout.
		/// </summary>
		private class TableItemUpgradeLogicProxy: IUpgradableItemLogic
		{
			private IUpgradableItemConfig config;
			private int upgradeLevel;
			/// <summary>
			/// The private constructor leaves the two static factories as the only way to build a
			/// proxy.
			/// </summary>
			private TableItemUpgradeLogicProxy () {}
			/// <summary>
			/// Loads the config as a TableConfig, while CreateTableItemUpgradeLogicProxy loads a
			/// plain UpgradableItemConfig; both start at the level stored in the profile.
			/// </summary>
			public static TableItemUpgradeLogicProxy CreateTableUpgradeLogic(string configId)
			{
				return new TableItemUpgradeLogicProxy () {
					ConfigId = configId,
					config = ConfigFactory.Instance.GetConfig<TableConfig>(configId),
					upgradeLevel = UserProfile.Current.GetItemUpgradeLevel(configId)
				};
			}
			public static TableItemUpgradeLogicProxy CreateTableItemUpgradeLogicProxy(string configId)
			{
				return new TableItemUpgradeLogicProxy () {
					ConfigId = configId,
					config = ConfigFactory.Instance.GetConfig<UpgradableItemConfig>(configId),
					upgradeLevel = UserProfile.Current.GetItemUpgradeLevel(configId)
				};
			}
			/// <summary>
			/// Re-reads the level from the profile rather than incrementing it, so the profile must
			/// already hold the new level.
			/// </summary>
			public void ApplyUpgrade()
			{
				upgradeLevel = UserProfile.Current.GetItemUpgradeLevel(ConfigId);
			}
			public string ConfigId {
				get;
				private set;
			}
			public bool IsMaxedUpgrade {
				get {
					return upgradeLevel >= config.MaxUpgradeLevel;
				}
			}
			/// <summary>
			/// With false, returns the config for the current level; with true, returns the next
			/// level's config. Example: at level 2 of max 3 a peek returns upgrade 3, and at level
			/// 3 it throws.
			/// </summary>
			public IUpgradeConfig GetUpgradeConfig(bool peekingNextUpgrade)
			{
				if (!peekingNextUpgrade) {
					return config.GetUpgrade(upgradeLevel);
				}
				if (IsMaxedUpgrade) {
					throw new InvalidOperationException("No next upgrade config, item is maxed");
				}
				return config.GetUpgrade(upgradeLevel + 1);
			}
		}
		/// <summary>
		/// Prop id handed to the chosen table by MakeRandomTableParty, which raises it through
		/// TopItemAdded.
		/// </summary>
		private const string PartyItemPropId = "Configs/TableTopItems/cupcake_candle";
		public event EventHandler WaiterArrived;
		/// <summary>
		/// Injected dependency, used in Setup to create each table object.
		/// </summary>
		[Dependency]
		public GameObjectFactory GOFactory {
			get;
			set;
		}
		private TableLayoutConfig config;
		private int upgradeLevel;
		private List<GameObject> tables = new List<GameObject>();
		/// <summary>
		/// Random order of tables that GetCreeperPath draws from.
		/// </summary>
		private Utils.RandomSequence<TableLogic> tableSequence;
		private IList<TableLogic> tableLogics = new List<TableLogic>();
		private int nextTableLogicIndex;
		public void Setup(string configId)
		{
			ConfigId = configId;
			config = ConfigFactory.Instance.GetConfig<TableLayoutConfig>(configId);
			upgradeLevel = UserProfile.Current.GetItemUpgradeLevel(configId);
			TableUpgradeLogic = TableItemUpgradeLogicProxy.CreateTableUpgradeLogic(config.TableId);
			ChairUpgradeLogic = TableItemUpgradeLogicProxy.CreateTableItemUpgradeLogicProxy(config.ChairId);
			DecorationUpgradeLogic = TableItemUpgradeLogicProxy.CreateTableItemUpgradeLogicProxy(config.DecorationId);
			for (int i = 0; i < config.TablePositions.Count; i++) {
				// TableDecorations may be shorter than TablePositions; positions past its end are
				// not decorated. Example: 5 positions and 3 flags leave tables 3 and 4 plain.
				bool isDecoration = (i < config.TableDecorations.Count) && config.TableDecorations[i];
				GameObject tableGO = GOFactory.CreateTable(this, isDecoration, config.TablePositions[i]);
				tables.Add(tableGO);
				TableLogic tableLogic = tableGO.GetComponent<TableLogic>();
				// The layout subscribes so listeners can watch one WaiterArrived event instead of
				// one per table.
				tableLogic.WaiterArrived += OnWaiterArrived;
				tableLogics.Add(tableLogic);
			}
			// Built after the loop so the sequence covers every table.
			tableSequence = new RandomSequence<TableLogic>(tableLogics);
		}
		public void MakeRandomTableParty()
		{
			// The current upgrade config's TableIndices limits the choice to tables that are in
			// use at this level.
			TableLayoutUpgradeConfig tableLayoutUpgradeConfig = GetUpgradeConfig(false) as TableLayoutUpgradeConfig;
			List<int> candidateTableLogicIndices = new List<int>();
			for (int i = 0; i < tableLogics.Count; i++) {
				// A candidate must be undecorated, not already a party, fully fixed, and listed
				// for the current level.
				if (!tableLogics[i].IsDecorated && !tableLogics[i].IsParty && tableLogics[i].IsFixed && tableLayoutUpgradeConfig.TableIndices.Contains(i)) {
					candidateTableLogicIndices.Add(i);
				}
			}
			CollectionUtil.Shuffle(candidateTableLogicIndices);
			// Needs at least one candidate; with an empty list, index 0 is out of range.
			int tableIndex = candidateTableLogicIndices[0];
			tableLogics[tableIndex].MakeParty(PartyItemPropId);
		}
		public IList<TableLogic> GetRandomFreeTables(int tableAmount)
		{
			TableLayoutUpgradeConfig tableLayoutUpgradeConfig = GetUpgradeConfig(false) as TableLayoutUpgradeConfig;
			List<int> candidateTableLogicIndices = new List<int>();
			for (int i = 0; i < tableLogics.Count; i++) {
				if (!tableLogics[i].IsDecorated && !tableLogics[i].IsParty && tableLogics[i].IsFixed && tableLayoutUpgradeConfig.TableIndices.Contains(i)) {
					candidateTableLogicIndices.Add(i);
				}
			}
			CollectionUtil.Shuffle(candidateTableLogicIndices);
			// tableAmount may not exceed the candidate count. Example: with 3 candidates, asking
			// for 4 fails at i = 3. The result is wrapped read-only.
			TableLogic[] result = new TableLogic[tableAmount];
			for (int i = 0; i < tableAmount; i++) {
				int tableIndex = candidateTableLogicIndices[i];
				result[i] = tableLogics[tableIndex];
			}
			return new ReadOnlyCollection<TableLogic>(result);
		}
		public void AutoPickUpMoney()
		{
			for (int i = 0; i < tableLogics.Count; i++) {
				tableLogics[i].AutoPickUpMoney();
			}
		}
		/// <summary>
		/// Draws tables from the random sequence until two active ones have been found. Inactive
		/// tables are skipped, so the loop ends only if some table is active.
		/// </summary>
		public IList<Vector3> GetCreeperPath()
		{
			IList<Vector3> positions = new List<Vector3>(2);
			while (positions.Count < 2) {
				TableLogic tableLogic = tableSequence.Next;
				if (tableLogic.gameObject.activeSelf) {
					positions.Add(tableLogic.CreeperPosition);
				}
			}
			return positions;
		}
		private void OnWaiterArrived(object sender, EventArgs args)
		{
			// Re-raises with the original table as sender, so listeners know which table the
			// waiter reached.
			WaiterArrived(sender, args);
		}
		public string ConfigId {
			get;
			private set;
		}
		public bool IsMaxedUpgrade {
			get {
				return upgradeLevel >= config.MaxUpgradeLevel;
			}
		}
		/// <summary>
		/// Same scheme as the proxy, but for the layout config; callers cast the result to
		/// TableLayoutUpgradeConfig.
		/// </summary>
		public IUpgradeConfig GetUpgradeConfig(bool peekingNextUpgrade)
		{
			if (!peekingNextUpgrade) {
				return config.GetUpgrade(upgradeLevel);
			}
			if (IsMaxedUpgrade) {
				throw new InvalidOperationException("No next upgrade config, item is maxed");
			}
			return config.GetUpgrade(upgradeLevel + 1);
		}
		public void ApplyUpgrade()
		{
			// As in the proxy, the level comes from the profile, which must already be updated.
			upgradeLevel = UserProfile.Current.GetItemUpgradeLevel(ConfigId);
		}
		public IUpgradableItemLogic TableUpgradeLogic {
			get;
			private set;
		}
		public IUpgradableItemLogic ChairUpgradeLogic {
			get;
			private set;
		}
		public IUpgradableItemLogic DecorationUpgradeLogic {
			get;
			private set;
		}
		/// <summary>
		/// Read-only view in creation order, which TableLayoutView.Setup uses to find each table's
		/// view.
		/// </summary>
		public IList<GameObject> Tables {
			get {
				return tables.AsReadOnly();
			}
		}
		/// <summary>
		/// True when no table has a group or money; also true when there are no tables.
		/// </summary>
		public bool AllTablesEmpty {
			get {
				for (int i = 0; i < tableLogics.Count; i++) {
					if (!tableLogics[i].IsEmpty) {
						return false;
					}
				}
				return true;
			}
		}
		/// <summary>
		/// Returns the first table in list order holding money, or null when none has any.
		/// </summary>
		public TableLogic TableWithMoney {
			get {
				for (int i = 0; i < tableLogics.Count; i++) {
					if (tableLogics[i].MoneyAmount > 0) {
						return tableLogics[i];
					}
				}
				return null;
			}
		}
	}
}
