/*
 * Fades a full-screen preloader texture in over half a second while the device activity indicator
 * spins, then starts local-user authentication and reports Ready. Continue is allowed only after
 * Ready; it fades the sprite out, then unloads the texture, destroys the sprite object and raises
 * Completed. A chain of popups lets the player choose between cloud and local save data when a
 * remote conflict is reported. Cancelling either confirmation returns to the first choice.
 */
using Assets;
using Events;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Saves;
using Localization;
using Services.Gaming;
using UI;
using UnityEngine;

namespace Scenes
{
	public class PreloaderTransition : SceneTransitionBase
	{
		private const float InDuration  = 0.5f;
		private const float OutDuration = 0.5f;

		/// <summary>
		/// Full-screen texture sprite, set to null in OnCompleted once its game object is
		/// destroyed.
		/// </summary>
		private dfTextureSprite sprite;
		/// <summary>
		/// Set only by DoOnReady; Continue throws until it is true.
		/// </summary>
		private bool ready;


		public PreloaderTransition()
		{
			sprite = UIManager.Instance.AddControl<dfTextureSprite>();
			sprite.IsInteractive = false;
			// Starts invisible so the tween below fades it from 0 to 1 over InDuration.
			sprite.Opacity = 0;

			sprite.name = "PreloaderTransition";

			sprite.Texture = ResourceCache.GetAsset("UI/PreloaderScreen") as Texture;

			ScaleZoom(sprite,
			          AssetClassificationUtil.ClassifiedScreenWidth,
			          AssetClassificationUtil.ClassifiedScreenHeight);

			TweenParms parms = new TweenParms()
										.Prop("Opacity", 1)
										.OnComplete(OnReady)
										.AutoKill(true);

			HOTween.To(sprite, InDuration, parms);

			Handheld.StartActivityIndicator();
		}

		/// <summary>
		/// Scales content to cover the target area while keeping its aspect ratio, then centres it
		/// so any overflow is cropped equally on both sides. Example: target 1024x768 (ratio
		/// 1.333), content 512x512 (ratio 1). Since 1 &lt; 1.333, h becomes 1024 / 1 = 1024 and w
		/// stays 1024. Position is (0, ceil(-256 / 2)) = (0, -128).
		/// </summary>
		private void ScaleZoom(dfControl content, float targetWidth, float targetHeight)
		{
			float targ = targetWidth / targetHeight;
			float curr = content.Width / content.Height;
			// The ratio is NaN when width and height are both zero; the content is then left
			// unsized.
			if (!float.IsNaN(curr))
			{
				float w = targetWidth;
				float h = targetHeight;
				if (curr < targ)
				{
					h = targetWidth / curr;
				}
				else
				{
					w = targetHeight * curr;
				}

				content.Size = new Vector2(w, h);
				content.RelativePosition = new Vector3(Mathf.Ceil((targetWidth - w) / 2.0f), Mathf.Ceil((targetHeight - h) / 2.0f));
			}
		}

		private void OnReady()
		{
			Handheld.StopActivityIndicator();
			
			// Authentication is only started here; DoOnReady follows at once without waiting for
			// its result.
			GamingService.Instance.AuthenticateLocalUser();

			DoOnReady();
    }

    private void DoOnReady()
    {
      ready = true;
      RaiseReadyEvent();
    }

		/// <summary>
		/// On a successful sign-in it asks SaveManager whether remote data conflicts; on failure it
		/// goes straight to ready.
		/// </summary>
		private void OnLocalUserAuthenticated(object sender, EventArgs<bool> args)
		{
			GamingService.Instance.LocalUserAuthenticated -= OnLocalUserAuthenticated;
			
			if(args.Value)
			{
				SaveManager.Instance.RequestRemoteDataConflictStatus(RemoteDataConflictStatusCallback);
			}
			else
			{
				DoOnReady();
			}
		}

    private void RemoteDataConflictStatusCallback(bool hasConflict)
    {
      Debug.Log("Remote conflict status: " + hasConflict);

      if (hasConflict)
      {
				ShowChooseSavePopup();
      }
      else
      {
        DoOnReady();
      }
    }
		
		private void ShowChooseSavePopup()
		{
			UIMessagePopup choosePopup = new UIMessagePopup(
				LocalizationManager.String("cloud_save_available"), 
				UIMessagePopup.MessageButtons.OKCancel);
				
			choosePopup.Closed += OnCloudSavePromptClosed;
		}
		
		/// <summary>
		/// OK opens the confirmation for using the cloud save, and Cancel opens the one for using
		/// the local save.
		/// </summary>
		private void OnCloudSavePromptClosed(object sender, System.EventArgs args)
		{
			UIMessagePopup popup = sender as UIMessagePopup;
			popup.Closed -= OnCloudSavePromptClosed;
			
			if(popup.CloseResult == UIMessagePopup.OkResult)
			{
				UIMessagePopup choosePopup = new UIMessagePopup(LocalizationManager.String("replace_local_save_with_cloud_prompt"), UIMessagePopup.MessageButtons.OKCancel);
				choosePopup.Closed += OnUseCloudSaveConfirmationClosed;
			}
			else
			{
				UIMessagePopup choosePopup = new UIMessagePopup(LocalizationManager.String("replace_cloud_save_with_local_prompt"), UIMessagePopup.MessageButtons.OKCancel);
				choosePopup.Closed += OnUseLocalSaveConfirmationClosed;
			}
		}
		
		private void OnUseCloudSaveConfirmationClosed(object sender, System.EventArgs args)
		{
			UIMessagePopup popup = sender as UIMessagePopup;
			popup.Closed -= OnUseCloudSaveConfirmationClosed;
			
			if(popup.CloseResult == UIMessagePopup.OkResult)
			{
				SaveManager.Instance.ResolveRemoteConflict(true);
				
				DoOnReady();
			}
			else
			{
				// Declining returns to the first choice, so the flow ends only with a confirmed
				// choice.
				ShowChooseSavePopup();
			}
		}
		
		private void OnUseLocalSaveConfirmationClosed(object sender, System.EventArgs args)
		{
			UIMessagePopup popup = sender as UIMessagePopup;
			popup.Closed -= OnUseLocalSaveConfirmationClosed;
			
			if(popup.CloseResult == UIMessagePopup.OkResult)
			{
				// Passes false where the cloud confirmation passes true.
				SaveManager.Instance.ResolveRemoteConflict(false);
				
				DoOnReady();
			}
			else
			{
				ShowChooseSavePopup();
			}
		}

		public override void Continue()
		{
			// Continue before the fade-in finishes is an error here, unlike SceneTransition, which
			// ignores it.
			if (!ready) { throw new System.InvalidOperationException("Transition is not ready"); }

			TweenParms parms = new TweenParms()
															.Prop("Opacity", 0)
															.OnComplete(OnCompleted)
															.AutoKill(true);

			HOTween.To(sprite, OutDuration, parms);
		}

		private void OnCompleted()
		{
			Texture texture = sprite.Texture;
			// The sprite's texture reference is cleared before Resources.UnloadAsset so the sprite
			// does not hold the unloaded asset.
			sprite.Texture = null;
			Resources.UnloadAsset(texture);

			Object.Destroy(sprite.gameObject);
			sprite = null;

			RaiseCompletedEvent();
		}
	}
}
