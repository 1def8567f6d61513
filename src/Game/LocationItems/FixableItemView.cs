/*
 * Shows a broken item as a model with a flat collider, plays a dust cloud while it is being fixed,
 * and removes the model once it is fixed. It listens to the FixableItemLogic on the same
 * GameObject. The GameObject is deactivated after the fix.
 */
using UnityEngine;
using System;

namespace Game.LocationItems
{
	public class FixableItemView : MonoBehaviour, ILocationPlaceView
	{
        private static readonly Vector3 ColliderSize = new Vector3(40f, 2f, 40f);
        
        private BoxCollider viewCollider;
        private GameObject model;
        private FixableItemLogic logic;
        
        public FixableItemView()
        {
            
            
        }
        public void Setup(string assetId)
        {
            logic = GetComponent<FixableItemLogic>();
            logic.FixingProgressChanged += OnFixingProgressChanged;
            logic.FixingStarted += OnFixingStarted;
            logic.FixingStopped += OnFixingStopped;

            viewCollider = base.gameObject.AddComponent<BoxCollider>();
            viewCollider.size = ColliderSize;
            
            model = Assets.AssetManager.Instance.GetGameObjectInstance(assetId);
            model.transform.position = this.transform.position;
            model.transform.parent = this.transform;
            
            foreach (Transform child in model.transform)
            {
                // Only direct children of the model are changed. Queue 2100 draws them after
                // Unity's default opaque geometry queue of 2000.
                child.renderer.material.renderQueue = 2100;
            }
        }

        private void OnFixingStarted (object sender, System.EventArgs args)
        {
            // The cloud is keyed by this transform, and the stop handler removes it by the same
            // key.
            global::Gfx.GfxManager.Instance.CreateDustCloud (this.transform, this.transform.position);
        }
        
        private void OnFixingStopped (object sender, System.EventArgs args)
        {
            global::Gfx.GfxManager.Instance.RemoveDustCloud (this.transform);
        }

        private void OnFixingProgressChanged (object sender, System.EventArgs args)
        {
            // The model != null check keeps the destroy from running twice.
            if (logic.IsFixed && model != null)
            {
                Assets.AssetManager.Instance.DestroyGameObjectInstance (model);
                this.gameObject.SetActive (false);
                model = null;
            }
        }
        
        public ILocationPlaceLogic GetPressedLogic()
        {
            // Only an unfixed item can be pressed.
            return !logic.IsFixed && Utils.InputUtil.IsPressed(viewCollider) ? logic : null;
        }
        
        public int PressPriority
        {
            get
            {
                return 0;
            }
        }
	}
}
