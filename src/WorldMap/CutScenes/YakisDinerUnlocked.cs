using UI;
using UnityEngine;

namespace WorldMap.CutScenes
{
    public class YakisDinerUnlocked : DinerUnlockedBase
    {
        public override void Setup()
        {
            Setup("diner_lock_yakis");
        }

        protected override UICharacterView CreateOwnerCharacter()
        {
            return new UIYakiView();
        }

        /// <summary>
        /// Yaki's lines queue after the lock animation; the final Remove lets the base raise
        /// Completed.
        /// </summary>
        protected override void OwnerCharacterAdded()
        {
            OwnerCharacter
                .EnqueueSpeech(
                    "Konnichiwa! I'm Yaki Tori and this is my Japanese diner.",
                    new[] { "talk_short_hands_down", "idle" }
                )
                .EnqueueSpeech(
                    "Penny and Bruno can't stop talking about how awesome you are!",
                    new[] { "talk_short_left_hand_up", "idle" }
                )
                .EnqueueSpeech(
                    "I'm sure we'll have great fun working together. Welcome!",
                    new[] { "talk_short_hands_down", "idle" }
                )
                .EnqueueCallback(OwnerCharacter.Remove);
        }
    }
}
