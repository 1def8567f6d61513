using UnityEngine;

namespace Game.Gfx
{
    /// <summary>
    /// Switches a TV between its programme and the static of a broken set. The TV model holds a
    /// "DefaultScreen" and a "BrokenScreen" child; one shows at a time, the programme at first.
    /// </summary>
    public class TvAnimationControllerBase : AnimationControllerBase
    {
        private GameObject defaultScreen;
        private GameObject brokenScreen;

        protected override void Setup()
        {
            defaultScreen = transform.Find("DefaultScreen").gameObject;
            brokenScreen = transform.Find("BrokenScreen").gameObject;
            PlayDefaultAnimation();
        }

        public void PlayBrokenAnimation()
        {
            defaultScreen.SetActive(false);
            brokenScreen.SetActive(true);
        }

        public void PlayDefaultAnimation()
        {
            brokenScreen.SetActive(false);
            defaultScreen.SetActive(true);
        }
    }
}
