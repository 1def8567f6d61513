/*
 * Dresses the back and side walls with wallpaper textures from the current wallpaper config, and
 * reapplies them whenever the logic's config changes.
 */
using Assets;
using UnityEngine;

namespace Game.LocationItems
{
    public class WallpaperView : 
        MonoBehaviour
    {
        #region Fields
        private WallpaperLogic logic;
        /// <summary>
        /// Two material copies: the back wall uses one, and the left and right walls share the
        /// other.
        /// </summary>
        private Material backWallMaterial;
        private Material sideWallMaterial;
        #endregion

        #region Setup

        /// <summary>
        /// Needs the WallpaperLogic on this object to already hold a config, because CreateTextures
        /// reads it right away.
        /// </summary>
        public void Setup(GameObject backWall, GameObject leftWall, GameObject rightWall)
        {
            UnityEngine.Object assetObject = ResourceCache.GetAsset("Materials/SimpleBlendMaterial");
            // Instantiate clones the cached material, so texture changes here leave the cached
            // asset untouched.
            backWallMaterial = (Material)UnityEngine.Object.Instantiate(assetObject);
            sideWallMaterial = (Material)UnityEngine.Object.Instantiate(assetObject);

            backWall.renderer.material = backWallMaterial;
            leftWall.renderer.material = rightWall.renderer.material = sideWallMaterial;

            logic = GetComponent<WallpaperLogic>();
            logic.ConfigChanged += OnConfigChanged;

            CreateTextures();
        }

        private void CreateTextures()
        {
            Texture backWallDecalTexture = AssetManager.Instance.GetTexture(this.logic.Config.BackWallTextureId);
            Texture sideWallDecalTexture = AssetManager.Instance.GetTexture(this.logic.Config.SideWallTextureId);

            // _Tex_2 takes the decal texture for each wall, and _Tex_1 the shared base texture.
            this.backWallMaterial.SetTexture("_Tex_2", backWallDecalTexture);
            this.sideWallMaterial.SetTexture("_Tex_2", sideWallDecalTexture);

            // With no base texture id, _Tex_1 is set to null so a previous wallpaper's base does
            // not linger after a config change.
            if( logic.Config.BaseTextureId != null )
            {
                Texture baseTexture = AssetManager.Instance.GetTexture(this.logic.Config.BaseTextureId);
                this.backWallMaterial.SetTexture("_Tex_1", baseTexture);
                this.sideWallMaterial.SetTexture("_Tex_1", baseTexture);
                
                this.backWallMaterial.SetTextureScale("_Tex_1", this.logic.Config.BaseTextureScale);
                this.sideWallMaterial.SetTextureScale("_Tex_1", this.logic.Config.BaseTextureScale);
            }
            else
            {
                this.backWallMaterial.SetTexture("_Tex_1", null);
                this.sideWallMaterial.SetTexture("_Tex_1", null);
            }
        }

        private void OnConfigChanged(object sender, System.EventArgs args)
        {
            CreateTextures();
        }
        #endregion

        #region Properties

        public WallpaperLogic Logic
        {
            get { return this.logic; }
        }
        #endregion
    }
}
