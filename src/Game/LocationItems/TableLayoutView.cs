/*
 * Drives the visuals of a table layout that lives on the same object as TableLayoutLogic. Setup
 * finds the TableView on each logic table, forwards their money pickups, hides tables not in the
 * current upgrade's TableIndices, builds three proxy views for table, chair and decoration
 * upgrades, and creates an optional outline prop. The layout's own peek, apply and revert switch
 * table visibility and the outline, while each proxy fans its peek, apply and revert out to every
 * TableView. Presses are answered by asking each table in turn, and UpdateFx emits a
 * happy-customer particle above occupied tables at a throttled rate. Setup needs
 * TableLayoutLogic.Setup to have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using App;
using Configs;
using Events;
using Gfx;
using Sounds;
using Utils;

namespace Game.LocationItems
{
    public class TableLayoutView : MonoBehaviour, ILocationPlaceView, IUpgradableItemView
    {
        /// <summary>
        /// Template for the sub-item upgrade views. The public peek, apply and revert each run over
        /// all table views and call a per-view hook, and each subclass chooses which TableView
        /// methods those hooks call.
        /// </summary>
        private abstract class UpgradeViewProxyBase : IUpgradableItemView
        {
            public UpgradeViewProxyBase(TableLayoutView tableLayoutView, IUpgradableItemLogic logic)
            {
                TableLayoutView = tableLayoutView;
                Logic = logic;
            }

            /// <summary>
            /// Plays the upgrade sound once, then previews on each table. Subclasses call this
            /// first and then add their own burst.
            /// </summary>
            public virtual void PeekUpgrade()
            {
                SoundManager.Instance.PlayFx("SoundFx/diamond_up");
                // The method group resolves to the protected abstract overload that takes one
                // TableView.
                TableLayoutView.tableViews.ForEach(PeekUpgrade);
            }

            public void ApplyUpgrade()
            {
                TableLayoutView.tableViews.ForEach(ApplyUpgrade);
            }

            public void RevertUpgrade()
            {
                TableLayoutView.tableViews.ForEach(RevertUpgrade);
            }

            public TableLayoutView TableLayoutView {
                get;
                private set;
            }

            public IUpgradableItemLogic Logic {
                get;
                private set;
            }

            protected abstract void PeekUpgrade(TableView view);
            protected abstract void ApplyUpgrade(TableView view);
            protected abstract void RevertUpgrade(TableView view);

            public abstract void ShowPurchasedFx(float delay);
        }

        private class TableUpgradeViewProxy : UpgradeViewProxyBase
        {
            public TableUpgradeViewProxy(TableLayoutView tableLayoutView, IUpgradableItemLogic logic)
                : base(tableLayoutView, logic)
            {
            }

            public override void PeekUpgrade()
            {
                base.PeekUpgrade();
                // Burst positions come from the layout's current upgrade config, not the next one,
                // since only the table sub-item is being upgraded.
                TableLayoutUpgradeConfig config = TableLayoutView.logic.GetUpgradeConfig(false) as TableLayoutUpgradeConfig;
                TableLayoutView.ShowPurchaseEffect(config.TableShopPurchaseEffectPositions);
            }

            protected override void PeekUpgrade(TableView view)
            {
                view.PeekTableUpgrade();
            }

            protected override void ApplyUpgrade(TableView view)
            {
                view.ApplyTableUpgrade();
            }

            protected override void RevertUpgrade(TableView view)
            {
                view.RevertTableUpgrade();
            }

            public override void ShowPurchasedFx(float delay)
            {
                // Each table shows its own table-purchased effect after the same delay.
                for (int i = 0; i < TableLayoutView.tableViews.Count; i++) {
                    TableLayoutView.tableViews[i].ShowTablePurchasedFx(delay);
                }
            }
        }

        private class ChairUpgradeViewProxy : UpgradeViewProxyBase
        {
            public ChairUpgradeViewProxy(TableLayoutView tableLayoutView, IUpgradableItemLogic logic)
                : base(tableLayoutView, logic)
            {
            }

            public override void PeekUpgrade()
            {
                base.PeekUpgrade();
                // Same pattern as the table proxy, using the chair burst positions.
                TableLayoutUpgradeConfig config = TableLayoutView.logic.GetUpgradeConfig(false) as TableLayoutUpgradeConfig;
                TableLayoutView.ShowPurchaseEffect(config.ChairShopPurchaseEffectPositions);
            }

            protected override void PeekUpgrade(TableView view)
            {
                view.PeekChairUpgrade();
            }

            protected override void ApplyUpgrade(TableView view)
            {
                view.ApplyChairUpgrade();
            }

            protected override void RevertUpgrade(TableView view)
            {
                view.RevertChairUpgrade();
            }

            public override void ShowPurchasedFx(float delay)
            {
                // Each table shows its own chair-purchased effect after the same delay.
                for (int i = 0; i < TableLayoutView.tableViews.Count; i++) {
                    TableLayoutView.tableViews[i].ShowChairPurchasedFx(delay);
                }
            }
        }

        private class DecorationUpgradeViewProxy : UpgradeViewProxyBase
        {
            public DecorationUpgradeViewProxy(TableLayoutView tableLayoutView, IUpgradableItemLogic logic)
                : base(tableLayoutView, logic)
            {
            }

            public override void PeekUpgrade()
            {
                base.PeekUpgrade();
                // Same pattern as the table proxy, using the decoration burst positions.
                TableLayoutUpgradeConfig config = TableLayoutView.logic.GetUpgradeConfig(false) as TableLayoutUpgradeConfig;
                TableLayoutView.ShowPurchaseEffect(config.DecorationShopPurchaseEffectPositions);
            }

            protected override void PeekUpgrade(TableView view)
            {
                view.PeekDecorationUpgrade();
            }

            protected override void ApplyUpgrade(TableView view)
            {
                view.ApplyDecorationUpgrade();
            }

            protected override void RevertUpgrade(TableView view)
            {
                view.RevertDecorationUpgrade();
            }

            public override void ShowPurchasedFx(float delay)
            {
                // Each table shows its own decoration-purchased effect after the same delay.
                for (int i = 0; i < TableLayoutView.tableViews.Count; i++) {
                    TableLayoutView.tableViews[i].ShowDecorationPurchasedFx(delay);
                }
            }
        }

        /// <summary>
        /// Re-raised from every TableView, keeping the table as sender.
        /// </summary>
        public event EventHandler<EventArgs<int, Vector3>> MoneyPickedUp;

        private TableLayoutLogic logic;

        /// <summary>
        /// Filled in the order of logic.Tables, so index i here lines up with index i in
        /// TableIndices and in the logic's table list.
        /// </summary>
        private readonly List<TableView> tableViews = new List<TableView>();
        /// <summary>
        /// Time of the last happy particle for each table, used to throttle UpdateFx.
        /// </summary>
        private readonly Dictionary<TableView, float> tableViewToFxEmitTime = new Dictionary<TableView, float>();

        private bool isHappyCustomerFxStarted;
        private ParticleSystem happyCustomerParticle;

        public void Setup()
        {
            // The logic sits on the same object, and its Setup must already have created the
            // tables.
            logic = GetComponent<TableLayoutLogic>();

            // Find all tables
            IList<GameObject> tableGameObjects = logic.Tables;
            for (int i = 0; i < tableGameObjects.Count; i++) {
                TableView tableView = tableGameObjects[i].GetComponent<TableView>();
                tableView.MoneyPickedUp += OnMoneyPickedUp;
                tableViews.Add(tableView);
            }

            // Shows only the tables listed for the current upgrade level.
            SetViewsVisibility(false);

            TableUpgradeView = new TableUpgradeViewProxy(this, logic.TableUpgradeLogic);
            ChairUpgradeView = new ChairUpgradeViewProxy(this, logic.ChairUpgradeLogic);
            DecorationUpgradeView = new DecorationUpgradeViewProxy(this, logic.DecorationUpgradeLogic);

            // The outline prop comes from the current level's config; when present it is created
            // at the origin and kept hidden until needed.
            PropConfig upgradeOutlineProp = logic.GetUpgradeConfig(false).Prop;
            if (upgradeOutlineProp != null) {
                UpgradeOutline = PropUtil.Create(upgradeOutlineProp, Vector3.zero, null);
                UpgradeOutline.SetActive(false);
            } else {
                UpgradeOutline = null;
            }

            // Runs after the visibility change, so only tables active in the hierarchy update the
            // pathfinding graph.
            UpdateAstarGraph();
        }

        // Events

        private void OnMoneyPickedUp(object sender, EventArgs<int, Vector3> args)
        {
            MoneyPickedUp(sender, args);
        }

        // Upgrades

        private void SetViewsVisibility(bool peekingNextUpgrade)
        {
            // With true, uses the next level's config. Example: with five tables and TableIndices
            // {0, 1, 2}, tables 3 and 4 become invisible.
            TableLayoutUpgradeConfig config = logic.GetUpgradeConfig(peekingNextUpgrade) as TableLayoutUpgradeConfig;
            for (int i = 0; i < tableViews.Count; i++) {
                tableViews[i].IsVisible = config.TableIndices.Contains(i);
            }
        }

        private void ShowPurchaseEffect(IList<Vector3> effectPositions)
        {
            // A null list means the config has no burst for this purchase.
            if (effectPositions != null) {
                for (int i = 0; i < effectPositions.Count; i++) {
                    GfxManager.Instance.CreateStarBurstParticle(effectPositions[i], AppQualityOptions.SmallStarBurstParticleCount);
                }
            }
        }

        public IUpgradableItemLogic Logic {
            get {
                return logic;
            }
        }
        
        // Implements IUpgradableItemView

        public void ShowPurchasedFx(float delay)
        {
            // Uses the third table view as the anchor, so at least three tables are required. The
            // table bumps to 1.04 scale, and the sound and burst follow after the same delay.
            TableView tableView = tableViews[2];
            GfxManager.Instance.TweenScaleBump(tableView.transform, 1.04f, 1f, delay);
            DelayedInvocation.Invoke(CreatePurchasedBurst, delay);
        }

        private void CreatePurchasedBurst()
        {
            SoundManager.Instance.PlayFx("SoundFx/diamond_up");
            // With no bounds found, only the sound plays.
            Bounds? tableBounds = GameObjectUtil.GetBounds(tableViews[2].gameObject);
            if (tableBounds != null) {
                GfxManager.Instance.CreateStarBurstParticle(tableBounds.Value.center, AppQualityOptions.SmallStarBurstParticleCount);
            }
        }

        /// <summary>
        /// Previews the next level: shows its tables, hides the outline when that level has no
        /// prop, and bursts at its positions. The peek throws when the layout is already maxed.
        /// </summary>
        public void PeekUpgrade()
        {
            SoundManager.Instance.PlayFx("SoundFx/diamond_up");
            SetViewsVisibility(true);
            TableLayoutUpgradeConfig config = logic.GetUpgradeConfig(true) as TableLayoutUpgradeConfig;
            if (config.Prop == null) {
                if (UpgradeOutline != null) {
                    UpgradeOutline.SetActive(false);
                }
            }
            ShowPurchaseEffect(config.ShopPurchaseEffectPositions);
        }

        public void ApplyUpgrade()
        {
            // IsMaxedUpgrade is checked first because peeking past the maximum throws. The outline
            // is destroyed when no next level exists or the next level has no prop.
            TableLayoutUpgradeConfig config = logic.IsMaxedUpgrade ? null : logic.GetUpgradeConfig(true) as TableLayoutUpgradeConfig;
            if (config == null || config.Prop == null) {
                if (UpgradeOutline != null) {
                    Destroy(UpgradeOutline);
                    UpgradeOutline = null;
                }
            }
            // Visibility is not changed here, so tables keep what PeekUpgrade showed; the graph is
            // then refreshed for the tables that are now active.
            UpdateAstarGraph();
        }

        public void RevertUpgrade()
        {
            // Restores the current level's visibility and shows the outline again when the current
            // level has a prop.
            SetViewsVisibility(false);
            TableLayoutUpgradeConfig config = logic.GetUpgradeConfig(false) as TableLayoutUpgradeConfig;
            if (config.Prop != null) {
                if (UpgradeOutline != null) {
                    UpgradeOutline.SetActive(true);
                }
            }
        }

        public IUpgradableItemView TableUpgradeView {
            get;
            private set;
        }

        public IUpgradableItemView ChairUpgradeView {
            get;
            private set;
        }

        public IUpgradableItemView DecorationUpgradeView {
            get;
            private set;
        }

        // Implements ILocationPlaceView

        public ILocationPlaceLogic GetPressedLogic()
        {
            // The first table in list order that reports a pressed logic wins.
            for (int i = 0; i < tableViews.Count; i++) {
                ILocationPlaceLogic logic = tableViews[i].GetPressedLogic();
                if (logic != null) {
                    return logic;
                }
            }
            return null;
        }

        public int PressPriority {
            get {
                return 2;
            }
        }

        // Own methods

        private void UpdateAstarGraph()
        {
            // Hidden tables are skipped, so they do not affect the graph.
            for (int i = 0; i < tableViews.Count; i++) {
                if (tableViews[i].gameObject.activeInHierarchy) {
                    tableViews[i].UpdateAstarGraph();
                }
            }
        }

        public void StartHappyCustomerFx()
        {
            // The flag makes repeated calls do nothing. After a stop, the next start creates a new
            // particle object.
            if (!isHappyCustomerFxStarted) {
                isHappyCustomerFxStarted = true;
                happyCustomerParticle = GfxManager.Instance.CreateParticle(Vector3.zero, "Prefabs/Gfx/HappyParticle");
                // The particle is created at the origin; UpdateFx moves it above each table before
                // emitting.
                happyCustomerParticle.enableEmission = true;
            }
        }

        public void StopHappyCustomerFx()
        {
            if (isHappyCustomerFxStarted) {
                isHappyCustomerFxStarted = false;
                // Turns emission off but keeps the particle object.
                happyCustomerParticle.enableEmission = false;
            }
        }

        /// <summary>
        /// Each call emits one particle above every active table that has a customer group, at most
        /// once per 1.2 seconds of real time per table. Example: last emit at 10.0, now 11.0 gives
        /// a delta of 1.0 and no emit; at 11.3 it emits. Using realtimeSinceStartup keeps the rate
        /// independent of the time scale.
        /// </summary>
        public void UpdateFx()
        {
            if (isHappyCustomerFxStarted) {
                float curTime = Time.realtimeSinceStartup;
                for (int i = 0; i < tableViews.Count; i++) {
                    TableView tableView = tableViews[i];
                    if (tableView.Logic.CustomerGroup != null && tableView.gameObject.activeInHierarchy) {
                        if (!tableViewToFxEmitTime.ContainsKey(tableView)) {
                            // A table seen for the first time starts at time 0, so it emits on its
                            // first pass.
                            tableViewToFxEmitTime[tableView] = 0.0f;
                        }
                        float deltaTime = curTime - tableViewToFxEmitTime[tableView];
                        if (deltaTime >= 1.2f) {
                            // One shared particle is moved to each table in turn, offset by the
                            // table config's FxPosition, before it emits.
                            happyCustomerParticle.transform.position = tableViews[i].transform.position + tableViews[i].Logic.TableConfig.FxPosition;
                            happyCustomerParticle.Emit(1);
                            tableViewToFxEmitTime[tableView] = curTime;
                        }
                    }
                }
            }
        }

        public GameObject UpgradeOutline {
            get;
            private set;
        }
    }
}
