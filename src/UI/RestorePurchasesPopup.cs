/*
 * Shows a message popup while store purchases are restored. If the profile already owns the
 * starter pack, it reports success at once. Otherwise it listens for purchases, asks the store to
 * restore, arms a 30-second timeout and shows the device activity indicator. Clicks are ignored
 * until ShowResult ends the wait.
 */
using System;
using Utils;
using Services.Store;

namespace UI
{
	public class RestorePurchasesPopup : UIMessagePopup
	{
		private bool isRestoring = true;
		private int delayId = -1;

		public RestorePurchasesPopup () : base("Restoring your purchases. Please wait...", MessageButtons.OK)
		{
			Setup();
		}
		
		private void Setup() {
			if (Saves.UserProfile.Current.HasItem("Configs/StoreItems/starter_pack")) {
				ShowResult(true);
			} else {
				StoreService.Instance.ProductPurchased += OnProductPurchased;

				StoreService.Instance.RestoreProducts();
				delayId = DelayedInvocation.Invoke(OnTimeout, 30.0f);

				UnityEngine.Handheld.StartActivityIndicator();	
			}
		}

		protected override void OnClick(dfControl source)
		{
			if (!isRestoring) {
				base.OnClick(source);
			}
		} 

		private void OnTimeout() {
			ShowResult(false);
		}
		
		private void OnProductPurchased(object sender, Events.EventArgs<string> args) {
			// Any purchase event ends the wait, but it counts as success only for the starter
			// pack.
			ShowResult(args.Value == "Configs/StoreItems/starter_pack");
		}

		private void ShowResult(bool isSuccessful) {
			// -1 means no timeout was scheduled.
			if (delayId != -1) {
				DelayedInvocation.CancelInvoke(delayId);
			}
			isRestoring = false;
			MessageText = isSuccessful ? "Successfully restored your purchases!" : "Restoring purchases failed, please try again later";
			UnityEngine.Handheld.StopActivityIndicator();	
		}

		#region IDisposable implementation

		public override void Dispose ()
		{
			StoreService.Instance.ProductPurchased -= OnProductPurchased;
			base.Dispose ();
		}
		#endregion
	}
}
