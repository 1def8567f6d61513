/*
 * Base view for penguin models. Setup finds fixed child paths under MainModel and caches the
 * animation, head bone, beak meshes and eyelid renderers, then shows open eyes and a closed beak.
 * The eyes close by showing eyelid meshes, and the beak switches between an open mesh and a closed
 * one. SetEyelidState, SetBeakState and PlayAnimation use the cached references, so they need
 * Setup first.
 */
using UnityEngine;


namespace Characters
{
    public abstract class PenguinCharacterViewBase : CharacterView
    {
        public enum BeakState
        {
            Closed,
            Open
        }

        /// <summary>
        /// Each bit marks a pair of lids as open; AllOpen is both bits set.
        /// </summary>
        [System.Flags]
        public enum EyelidState
        {
            AllClosed = 0,
            TopOpen = 1,
            BottomOpen = 2,
            AllOpen = 3,
            /// <summary>
            /// The state a blink ends in: both lids opening again.
            /// </summary>
            Opening = AllOpen
        }

        /// <summary>
        /// The meshes that all receive the body texture.
        /// </summary>
        private static readonly string[] bodyPartNames = new string[]
	    {
		    "MainModel/Body_Mesh",
		    "MainModel/BeakClosed_Mesh",
		    "MainModel/BeakOpen_Mesh",
		    "MainModel/LeftArm_Mesh",
		    "MainModel/RightArm_Mesh",
		    "MainModel/LeftFoot_Mesh",
		    "MainModel/RightFoot_Mesh"
	    };
        private const string headPartName = "MainModel/Head";

        /// <summary>
        /// Offset from the head bone for the frost breath effect.
        /// </summary>
        protected static readonly Vector3 FrostBreathFxOffset = new Vector3(0, 7, 15);

        protected Animation modelAnimation;
        protected Transform headTransform;
        protected Renderer beakOpenRenderer;
        protected Renderer beakClosedRenderer;
        protected Renderer eyelidTopLeftRenderer;
        protected Renderer eyelidTopRightRenderer;
        protected Renderer eyelidBottomLeftRenderer;
        protected Renderer eyelidBottomRightRenderer;
        /// <summary>
        /// Frame countdowns and current states, driven by the subclass's Update.
        /// </summary>
        protected int eyesUpdateCount = 0;
        protected int beakUpdateCount = 0;
        protected bool beakOpen = false;
        protected bool eyesOpen = true;


        public virtual void Setup()
        {
            modelAnimation = goTransform.Find("MainModel").animation;
            headTransform = goTransform.Find("MainModel/Root/Torso/Neck");
            beakOpenRenderer = goTransform.Find("MainModel/BeakOpen_Mesh").renderer;
            beakClosedRenderer = goTransform.Find("MainModel/BeakClosed_Mesh").renderer;
            eyelidTopLeftRenderer = goTransform.Find("MainModel/Left_Eye_Lid_Top").renderer;
            eyelidTopRightRenderer = goTransform.Find("MainModel/Right_Eye_Lid_Top").renderer;
            eyelidBottomLeftRenderer = goTransform.Find("MainModel/Left_Eye_Lid_Bottom").renderer;
            eyelidBottomRightRenderer = goTransform.Find("MainModel/Right_Eye_Lid_Bottom").renderer;
            SetEyelidState(EyelidState.AllOpen);
            SetBeakState(BeakState.Closed);
        }

        public void SetBodyTexture(Texture texture)
        {
            for (int i = 0; i < bodyPartNames.Length; i++)
            {
                goTransform.Find(bodyPartNames[i]).renderer.material.mainTexture = texture;
            }
        }

        public void SetHeadTexture(Texture texture)
        {
            // With several materials only the last receives the texture; with none, nothing
            // changes.
            Material[] headMaterials = goTransform.Find(headPartName).renderer.materials;
            int headMaterialsCount = headMaterials.Length;
            if (headMaterialsCount == 1)
                headMaterials[0].mainTexture = texture;
            else if (headMaterialsCount > 0)
                headMaterials[--headMaterialsCount].mainTexture = texture;
        }

        public void SetBodyExtraModel(GameObject model)
        {
            // The model takes the Root bone's world position and rotation before being parented,
            // so it sits on the bone.
            Transform bodyExtraBone = goTransform.Find("MainModel/Root");
            Transform modelTransform = model.transform;
            modelTransform.position = bodyExtraBone.position;
            modelTransform.rotation = bodyExtraBone.rotation;
            modelTransform.parent = bodyExtraBone;
        }

        protected virtual void SetEyelidState(EyelidState state)
        {
            // A lid mesh is shown when its open bit is clear. TopOpen (1) hides the top lids and
            // shows the bottom ones.
            eyelidTopRightRenderer.enabled = eyelidTopLeftRenderer.enabled = (state & EyelidState.TopOpen) == 0;
            eyelidBottomRightRenderer.enabled = eyelidBottomLeftRenderer.enabled = (state & EyelidState.BottomOpen) == 0;
        }

        protected virtual void SetBeakState(BeakState state)
        {
            beakOpenRenderer.enabled = state == BeakState.Open;
            beakClosedRenderer.enabled = state == BeakState.Closed;
            // Every opening spawns a frost breath particle, including each beak cycle run by the
            // subclass.
            if (state == BeakState.Open)
            {
                Gfx.GfxManager.Instance.CreateFrostBreathParticle(headTransform, FrostBreathFxOffset);
            }
        }

        public virtual void PlayAnimation(string name)
        {
            modelAnimation.CrossFade(name, 0.3f);
        }
    }
}
