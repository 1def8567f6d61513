/*
 * Builds and maintains the on-screen parts of a restaurant table: the table, chair and decoration
 * props, money, food, top item and fixing-stage models, plus two box colliders. Setup must run
 * first. It takes the TableLogic on the same GameObject, subscribes to its events, copies
 * positions from the table config and builds every model at the current upgrade level. After that,
 * the logic's events drive all model swaps and effects. The shop drives upgrade previews in a
 * fixed order: a Peek call hides the current models and shows the next level, then Apply keeps the
 * preview or Revert restores the old models.
 */
using App;
using Assets;
using Characters;
using Configs;
using Events;
using Game.Gfx;
using Gfx;
using Holoville.HOTween.Core;
using Sounds;
using UnityEngine;
using Utils;

namespace Game.LocationItems
{
    public class TableView :
        MonoBehaviour,
        ILocationPlaceView
    {
        /// <summary>
        /// TableLogic fetched in Setup; every handler and model builder reads the table config,
        /// world position and upgrade logic through it, so no other member works before Setup.
        /// </summary>
        private TableLogic logic;
        /// <summary>
        /// Starts true; read again whenever chairs are created or restored, so new chairs match the
        /// visibility last set through IsVisible.
        /// </summary>
        private bool isVisible = true;
        private BoxCollider tableCollider;
        private BoxCollider chairCollider;
        private GameObject moneyModel;
        /// <summary>
        /// Local offset from the table config, used as the money model's localPosition; the
        /// matching world point is moneyPosition + logic.Position, as in OnMoneyPickedUp.
        /// </summary>
        private Vector3 moneyPosition;
        /// <summary>
        /// World-space point (config FxPosition plus table position), computed once in Setup and
        /// shared by dust, heart, star and money-free effects.
        /// </summary>
        private Vector3 fxPosition;
        /// <summary>
        /// True while a press bump tween runs; OnScaleBumpCompleted clears it, so repeated presses
        /// during the bump neither restart it nor replay the click sound.
        /// </summary>
        private bool playingPressedFx;

        private GameObject chairColliderGO;
        private GameObject topItemModel;
        private GameObject tableModel;
        /// <summary>
        /// The prev* fields hold models hidden by a Peek*Upgrade call until the matching Apply or
        /// Revert; they are null otherwise.
        /// </summary>
        private GameObject prevTableModel;
        private System.Collections.Generic.IList<GameObject> prevChairModels;
        /// <summary>
        /// Holds either the decoration prop or the current fixing-stage asset, both placed at
        /// TopItemPosition; OnFixingProgressChanged replaces or destroys whichever is there.
        /// </summary>
        private GameObject decorationModel;
        private GameObject prevDecorationModel;
        /// <summary>
        /// Id of the fixing asset now shown, compared against the stage picked from progress so the
        /// model is only rebuilt when the stage changes.
        /// </summary>
        private string fixingAssetId;
        /// <summary>
        /// Fixing asset ids ordered from first to last stage, set through CreateFixingAssets; must
        /// be filled before any progress event arrives while the table is unfixed.
        /// </summary>
        private System.Collections.Generic.IList<string> fixingAssetIds;

        #region Food
        /// <summary>
        /// Parallel to foodPositions: slot i holds the model placed at foodPositions[i], or null
        /// when that slot is empty.
        /// </summary>
        private System.Collections.Generic.IList<GameObject> foodModels = new System.Collections.Generic.List<GameObject>();
        private System.Collections.Generic.IList<Vector3> foodPositions = new System.Collections.Generic.List<Vector3>();
        #endregion

        #region Chairs
        private System.Collections.Generic.IList<GameObject> chairModels = new System.Collections.Generic.List<GameObject>();
        #endregion

        /// <summary>
        /// Glow particle kept running while money lies on the table; stopped and cleared on pickup.
        /// </summary>
        private ParticleSystem moneyParticle;

        #region Esvents
        public event System.EventHandler<EventArgs<int, Vector3>> MoneyPickedUp;
        #endregion

        #region Setup

        /// <summary>
        /// Must be called once before anything else. It subscribes to the logic's events first,
        /// then fills positions, builds models and finally adds the colliders.
        /// </summary>
        public void Setup()
        {
            gameObject.layer = LayerMask.NameToLayer("Obstacle");

            logic = GetComponent<TableLogic>();
            
            logic.MoneyAdded += OnMoneyAdded;
            logic.MoneyPickedUp += OnMoneyPickedUp;
            logic.FoodAdded += OnFoodAdded;
            logic.FoodRemoved += OnFoodRemoved;
            logic.TopItemAdded += OnTopItemAdded;
            logic.TopItemRemoved += OnTopItemRemoved;
            logic.CoupleArrivedAtDecorated += OnCoupleArrivedAtDecorated;
            logic.PartyCustomerArrivedAtParty += OnPartyCustomerArrivedAtParty;
			logic.FixingStarted += OnFixingStarted;
			logic.FixingStopped += OnFixingStopped;
			logic.FixingProgressChanged += OnFixingProgressChanged;

            moneyPosition = logic.TableConfig.MoneyPosition;
            fxPosition = logic.TableConfig.FxPosition + logic.Position;

            // Each configured slot also gets a null model entry, so foodModels and foodPositions
            // share indexes and the food handlers can assign by slot number directly.
            System.Collections.Generic.IList<Vector3> foodPositions = logic.TableConfig.FoodPositions;
            for (int i = 0; i < foodPositions.Count; i++)
            {
                this.foodPositions.Add(foodPositions[i]);
                this.foodModels.Add(null);
            }

            // False means the current upgrade level, not the next one.
            CreateTableModel(false);
            CreateChairModels(false);
            CreateDecorationModel(false);

            // The table collider sits on this object and the chair collider on a child, so
            // GetPressedLogic can test each one and UpdateAstarGraph can merge both.
            tableCollider = gameObject.AddComponent<BoxCollider>();
            tableCollider.center = logic.TableConfig.ColliderCenter;
            tableCollider.size = logic.TableConfig.ColliderSize;

            chairColliderGO = new GameObject("ChairCollider");
            // The child is placed at the table position before parenting, so the config's chair
            // collider center is an offset from the table.
            chairColliderGO.transform.position = logic.Position;
            chairColliderGO.transform.parent = transform;
            chairColliderGO.layer = LayerMask.NameToLayer("Obstacle");

            chairCollider = chairColliderGO.AddComponent<BoxCollider>();
            chairCollider.center = logic.TableConfig.ChairColliderCenter;
            chairCollider.size = logic.TableConfig.ChairColliderSize;
        }

        /// <summary>
        /// Merges both colliders' bounds into one box, so a single graph update covers the table
        /// and its chairs; relies on the colliders made in Setup.
        /// </summary>
        public void UpdateAstarGraph()
        {
            Bounds graphUpdateBounds = this.tableCollider.bounds;
            graphUpdateBounds.Encapsulate(this.chairCollider.bounds);
            AstarPath.active.UpdateGraphs(graphUpdateBounds);
        }

        /// <summary>
        /// The dust cloud is keyed by this transform, which is how OnFixingStopped finds and
        /// removes it.
        /// </summary>
        private void OnFixingStarted(object sender, System.EventArgs args)
        {
            GfxManager.Instance.CreateDustCloud(this.transform, this.fxPosition);
        }

        private void OnFixingStopped(object sender, System.EventArgs args)
        {
            GfxManager.Instance.RemoveDustCloud(this.transform);
        }

        private void OnPartyCustomerArrivedAtParty(object sender, System.EventArgs args)
        {
            GfxManager.Instance.CreateParticle(this.fxPosition, "Prefabs/Gfx/HeartBurstParticle", 7, 0.0f);
        }

        private void OnCoupleArrivedAtDecorated(object sender, System.EventArgs args)
        {
            SoundManager.Instance.PlayFx("SoundFx/couple_seated", false);
            GfxManager.Instance.CreateParticle(this.fxPosition, "Prefabs/Gfx/HeartBurstParticle", 7, 0.0f);
        }
        #endregion
        
        #region Top item logic

        /// <summary>
        /// Looks up the prop config by the id carried in the event and places it at
        /// TopItemPosition, offset by the table position and parented to the table.
        /// </summary>
        private void OnTopItemAdded(object sender, EventArgs<string> args)
        {
            Vector3 position = this.logic.TableConfig.TopItemPosition + logic.Position;
            PropConfig propConfig = ConfigFactory.Instance.GetConfig<PropConfig>(args.Value);
            this.topItemModel = PropUtil.Create(propConfig, position, this.transform);
        }

        /// <summary>
        /// Guards against a removal with no top item; nulling the field makes later removals do
        /// nothing.
        /// </summary>
        private void OnTopItemRemoved(object sender, System.EventArgs args)
        {
            if (this.topItemModel != null)
            {
                AssetManager.Instance.DestroyGameObjectInstance(topItemModel);
                this.topItemModel = null;
            }
        }

        /// <summary>
        /// Picks a fixing stage by scaling progress onto the asset list, so progress 0 maps to the
        /// first id and 1 to the last. With 5 ids, progress 0.6 gives 0.6 × 4 = 2.4, which rounds
        /// to index 2.
        /// </summary>
        private void OnFixingProgressChanged(object sender, System.EventArgs args)
        {
            // Once fixed, the stage model is destroyed and the id cleared, so any later unfixed
            // progress builds a model again.
            if (this.logic.IsFixed)
            {
                if (this.decorationModel != null)
                {
                    AssetManager.Instance.DestroyGameObjectInstance(this.decorationModel);
                    this.decorationModel = null;
                    this.fixingAssetId = null;
                }
            }
            else
            {
                int fixingAssetsIndex = Mathf.RoundToInt(this.logic.FixingProgress * (this.fixingAssetIds.Count - 1));
                // Progress events within one stage leave the model alone; only a change of stage
                // id destroys and rebuilds it.
                if (this.fixingAssetId != this.fixingAssetIds[fixingAssetsIndex])
                {
                    this.fixingAssetId = this.fixingAssetIds[fixingAssetsIndex];

                    if (this.decorationModel != null)
                    {
                        AssetManager.Instance.DestroyGameObjectInstance(this.decorationModel);
                    }

                    this.decorationModel = AssetManager.Instance.GetGameObjectInstance(this.fixingAssetId);
                    Vector3 position = this.logic.TableConfig.TopItemPosition + logic.Position;
                    this.decorationModel.transform.position = position;
                    this.decorationModel.transform.parent = this.transform;
                }
            }
        }

        /// <summary>
        /// Only stores the list; no model exists until the next progress event.
        /// </summary>
        public void CreateFixingAssets(System.Collections.Generic.IList<string> fixingAssetIds)
        {
            this.fixingAssetIds = fixingAssetIds;
        }

        public void CreateStarFlow()
        {
            GfxManager.Instance.CreateStarFlowParticle(fxPosition);
        }
        #endregion

        #region Visibility

        /// <summary>
        /// The setter does nothing when the value is unchanged. Chairs are toggled one by one
        /// because CreateChairModels does not pass this transform as their parent.
        /// </summary>
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    
                    gameObject.SetActive(isVisible);

                    for (int i = 0; i < chairModels.Count; i++)
                    {
                        chairModels[i].SetActive(isVisible);
                    }
                }
            }
        }
        #endregion

        #region Models
        /// <summary>
        /// peekingNextUpgrade selects the next level's prop. The field is overwritten without
        /// destroying the old model, so the caller must keep it (PeekTableUpgrade stores it in
        /// prevTableModel).
        /// </summary>
        private void CreateTableModel(bool peekingNextUpgrade)
        {
            var upgradeConfig = logic.LayoutLogic.TableUpgradeLogic.GetUpgradeConfig(peekingNextUpgrade);
            tableModel = PropUtil.Create(upgradeConfig.Prop, logic.Position, transform);
        }

        /// <summary>
        /// Clears the list without destroying the chairs it held, then adds one chair per seat
        /// place. Callers that replace chairs keep their own copy of the old ones first.
        /// </summary>
        private void CreateChairModels(bool peekingNextUpgrade)
        {
            chairModels.Clear();

            var seatPlaces = logic.TableConfig.SeatPlaces;
            for (int i = 0; i < seatPlaces.Count; i++)
            {
                var configPosition = seatPlaces[i].Position;
                var position = configPosition + logic.Position;

                var upgradeConfig = logic.LayoutLogic.ChairUpgradeLogic.GetUpgradeConfig(peekingNextUpgrade);
                GameObject chairModel = PropUtil.Create(upgradeConfig.Prop, position);
                // The chair first looks at the seat's Direction offset by the table position. It
                // is then turned -90 degrees about the vertical axis through the seat, so its
                // final heading is a quarter turn from that look direction.
                chairModel.transform.LookAt(seatPlaces[i].Direction + logic.Position);
                chairModel.transform.RotateAround(position, Vector3.up, -90.0f);
                chairModels.Add(chairModel);
                // Chairs built while the table is hidden start inactive, matching IsVisible.
                if (!this.isVisible)
                {
                    chairModel.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Does nothing for an undecorated table. The LightAffected layer is applied to the whole
        /// prop hierarchy, not just its root.
        /// </summary>
        private void CreateDecorationModel(bool peekingNextUpgrade)
        {
            if (logic.IsDecorated)
            {
                var upgradeConfig = logic.LayoutLogic.DecorationUpgradeLogic.GetUpgradeConfig(peekingNextUpgrade);
                var position = logic.TableConfig.TopItemPosition + logic.Position;

                this.decorationModel = PropUtil.Create(upgradeConfig.Prop, position, this.transform);
                GameObjectUtil.SetLayerRecursively(decorationModel, "LightAffected");
            }
        }
        #endregion

        #region Money logic
        /// <summary>
        /// The money model is chosen by the group's worst mood, scaled in from 0.3 to full size,
        /// then marked with a one-off star burst and a lasting glow kept in moneyParticle.
        /// </summary>
        void OnMoneyAdded(object sender, System.EventArgs args)
        {
            string tablewareId;
            // With no customer group, the worst mood's money model is used.
            if (logic.CustomerGroup == null)
            {
                tablewareId = "Prefabs/Props/Money_03";
            }
            else
            {
                var worstMood = logic.CustomerGroup.WorstMood;
                // Worst maps to Money_03, Average to Money_02, and any other mood to Money_01.
                tablewareId =
                    worstMood == Characters.CustomerLogic.CustomerMood.Worst ? "Prefabs/Props/Money_03" :
                    worstMood == Characters.CustomerLogic.CustomerMood.Average ? "Prefabs/Props/Money_02" :
                    "Prefabs/Props/Money_01";
            }

            // Taken from ResourceCache, so OnMoneyPickedUp releases it back through ResourceCache
            // rather than AssetManager.
            moneyModel = ResourceCache.GetGameObjectInstance(tablewareId);
            moneyModel.transform.parent = gameObject.transform;
            moneyModel.transform.localPosition = moneyPosition;

            moneyModel.transform.localScale = Vector3.one * 0.3f;
            GfxManager.Instance.TweenScaleIn(moneyModel.transform, Vector3.one);

            GfxManager.Instance.CreateParticle(moneyModel.transform.position, "Prefabs/Gfx/StarBurstParticle", AppQualityOptions.SmallStarBurstParticleCount);
            this.moneyParticle = GfxManager.Instance.CreateParticle(moneyModel.transform.position, "Prefabs/Gfx/StarGlowFlowParticle", 0, 3.0f);
            // An X rotation of 270 degrees turns the particle's local Z axis to point straight up.
            moneyParticle.transform.localEulerAngles = new Vector3(270, 0, 0);

            SoundManager.Instance.PlayFx("SoundFx/money_paid", false);
        }

        /// <summary>
        /// Relies on the moneyModel set by an earlier OnMoneyAdded. The burst and the event read
        /// its world position before it is released and nulled.
        /// </summary>
        void OnMoneyPickedUp(object sender, System.EventArgs args)
        {
            var starFlowParticle = GfxManager.Instance.CreateParticle(moneyModel.transform.position, "Prefabs/Gfx/RayBurstParticle", 12);
            starFlowParticle.transform.localEulerAngles = new Vector3(270, 0, 0);

            // Raised before the release, so subscribers still get the money model's live world
            // position along with the amount.
            MoneyPickedUp(this, new EventArgs<int, Vector3>(logic.MoneyAmount, moneyModel.transform.position));

            ResourceCache.ReleaseGameObjectInstance(moneyModel);
            moneyModel = null;

            var animationController = AnimationControllerBase.Create<MoneyAmountAnimationController>();
            // The amount animation uses the world point of the money spot, because the model is
            // already gone.
            animationController.Setup(logic.MoneyAmount, moneyPosition + logic.Position);

            SoundManager.Instance.PlayFx("SoundFx/money_picked_up", false);

            // The glow is told to stop emitting rather than destroyed; the null check covers a
            // pickup without a glow.
            if (this.moneyParticle != null)
            {
                GfxManager.Instance.StopParticleEmission(this.moneyParticle);
                this.moneyParticle = null;
            }
        }
        #endregion

        #region Food logic
        /// <summary>
        /// Value1 is the slot index and Value2 the food config id. The slot index must be below the
        /// number of configured food positions.
        /// </summary>
        void OnFoodAdded(object sender, EventArgs<int, string> args)
        {
            FoodConfig foodConfig = ConfigFactory.Instance.GetConfig<FoodConfig>(args.Value2);
            GameObject foodModel = AssetManager.Instance.GetGameObjectInstance(foodConfig.ModelId);
            foodModel.transform.parent = gameObject.transform;
            foodModel.transform.localPosition = foodPositions[args.Value1];

            foodModels[args.Value1] = foodModel;
        }

        /// <summary>
        /// The slot is cleared before the model is released, so the slot no longer refers to a
        /// released instance.
        /// </summary>
        void OnFoodRemoved(object sender, EventArgs<int, string> args)
        {
            GameObject model = foodModels[args.Value1];
            foodModels[args.Value1] = null;

            AssetManager.Instance.ReleaseGameObjectInstance(model);
        }

        
        #endregion


        #region Input logic

        /// <summary>
        /// Counts as pressed when the logic reports its group pressed or either collider is hit. It
        /// returns the TableLogic so the press is routed to it, and null otherwise.
        /// </summary>
        public ILocationPlaceLogic GetPressedLogic()
        {
            if (logic.IsGroupPressed ||
                InputUtil.IsPressed(tableCollider) || InputUtil.IsPressed(chairCollider))
            {
                if (!playingPressedFx)
                {
                    playingPressedFx = true;
                    GfxManager.Instance.TweenScaleBump(transform, OnScaleBumpCompleted);
                    SoundManager.Instance.PlayFx("SoundFx/click_game_object", false);
                }
                return logic;
            }
            return null;
        }

        public int PressPriority
        {
            // The trash bin view reports BelowNormal here instead.
            get { return (int)LocationItems.PressPriority.Normal; }
        }

        private void OnScaleBumpCompleted()
        {
            playingPressedFx = false;
        }
        #endregion
        #region Purchases

        /// <summary>
        /// For table, chair and decoration purchases alike, the burst is placed at the center of
        /// the table model's bounds; the particle is skipped when GetBounds has no value, but the
        /// sound still plays.
        /// </summary>
        private void CreatePurchasedBurst()
        {
            SoundManager.Instance.PlayFx("SoundFx/diamond_up", false);
            Bounds? bounds = tableModel.gameObject.GetBounds();
            if (bounds.HasValue)
            {
                GfxManager.Instance.CreateStarBurstParticle(bounds.Value.center, AppQualityOptions.SmallStarBurstParticleCount);
            }
        }

        #region Table
        public void ShowTablePurchasedFx(float delay)
        {
            // The scale bump (1.04 back to 1.00) and the delayed burst share the same delay, so
            // sound and particles start with the bump.
            GfxManager.Instance.TweenScaleBump(this.tableModel.transform, 1.04f, 1.00f, delay, null);
            DelayedInvocation.Invoke(CreatePurchasedBurst, delay);
        }
        #endregion

        #region Chair
        public void ShowChairPurchasedFx(float delay)
        {
            for (int i = 0; i < chairModels.Count; i++)
            {
                GfxManager.Instance.TweenScaleBump(chairModels[i].transform, 1.04f, 1.00f, delay, null);
            }
            DelayedInvocation.Invoke(CreatePurchasedBurst, delay);
        }
        #endregion

        #region Decoration
        public void ShowDecorationPurchasedFx(float delay)
        {
            // Without a decoration model there is nothing to bump and no burst is played.
            if (this.decorationModel != null)
            {
                GfxManager.Instance.TweenScaleBump(this.decorationModel.transform, 1.04f, 1.00f, delay, null);
                DelayedInvocation.Invoke(CreatePurchasedBurst, delay);
            }
        }
        #endregion

        #region Upgrades

        #region Table
        /// <summary>
        /// Each Peek must be followed by exactly one Apply or Revert. Apply destroys the kept old
        /// model; Revert destroys the preview and reactivates the old one. Both use prevTableModel
        /// and then null it.
        /// </summary>
        public void PeekTableUpgrade()
        {
            this.tableModel.SetActive(false);
            this.prevTableModel = tableModel;
            CreateTableModel(true);
        }

        public void ApplyTableUpgrade()
        {
            AssetManager.Instance.DestroyGameObjectInstance(this.prevTableModel);
            this.prevTableModel = null;
        }

        public void RevertTableUpgrade()
        {
            AssetManager.Instance.DestroyGameObjectInstance(this.tableModel);
            this.prevTableModel.SetActive(true);
            this.tableModel = this.prevTableModel;
            this.prevTableModel = null;
        }
        #endregion

        #region Chair
        public void PeekChairUpgrade()
        {
            for (int i = 0; i < chairModels.Count; i++)
            {
                chairModels[i].SetActive(false);
            }
            // The copy is required because CreateChairModels clears this same list object before
            // refilling it.
            this.prevChairModels = new System.Collections.Generic.List<GameObject>(chairModels);
            CreateChairModels(true);
        }

        public void ApplyChairUpgrade()
        {
            for (int i = 0; i < this.prevChairModels.Count; i++)
            {
                AssetManager.Instance.DestroyGameObjectInstance(this.prevChairModels[i]);
            }
            this.prevChairModels = null;
        }

        public void RevertChairUpgrade()
        {
            for (int i = 0; i < this.chairModels.Count; i++)
            {
                AssetManager.Instance.DestroyGameObjectInstance(this.chairModels[i]);
            }

            // Old chairs are reactivated only when the table is visible; otherwise they stay
            // inactive like every chair of a hidden table.
            if (isVisible)
            {
                for (int i = 0; i < this.prevChairModels.Count; i++)
                {
                    this.prevChairModels[i].SetActive(true);
                }
            }

            this.chairModels = this.prevChairModels;
            this.prevChairModels = null;
        }
        #endregion

        #region Decoration
        /// <summary>
        /// Assumes a decorated table already has decorationModel set; undecorated tables skip the
        /// preview and the later Apply or Revert.
        /// </summary>
        public void PeekDecorationUpgrade()
        {
            if (logic.IsDecorated)
            {
                this.decorationModel.SetActive(false);
                this.prevDecorationModel = decorationModel;
                CreateDecorationModel(true);
            }
        }

        public void ApplyDecorationUpgrade()
        {
            if (logic.IsDecorated)
            {
                AssetManager.Instance.DestroyGameObjectInstance(prevDecorationModel);
                this.prevDecorationModel = null;
            }
        }

        public void RevertDecorationUpgrade()
        {
            if (logic.IsDecorated)
            {
                AssetManager.Instance.DestroyGameObjectInstance(this.decorationModel);
                this.prevDecorationModel.SetActive(true);
                this.decorationModel = this.prevDecorationModel;
                this.prevDecorationModel = null;
            }
        }
        #endregion
        #endregion
        #endregion

        public TableLogic Logic
        {
            get { return logic; }
        }
    }
}
