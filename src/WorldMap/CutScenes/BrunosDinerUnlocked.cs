/*
 * Supplies the padlock object name, the owner character view and a three-line welcome for one
 * diner's unlock cut scene. The base class runs the padlock animation and calls these hooks in
 * turn.
 */
using UI;
using UnityEngine;

namespace WorldMap.CutScenes
{
    public class BrunosDinerUnlocked : DinerUnlockedBase
    {
        public override void Setup()
        {
            Setup("diner_lock_brunos");
        }

        protected override UICharacterView CreateOwnerCharacter()
        {
            return new UIBrunoView();
        }

        protected override void OwnerCharacterAdded()
        {
            // The queue ends with Remove, which lets the base class dispose the view and raise
            // Completed. Without it the cut scene would never finish.
            OwnerCharacter
                .EnqueueSpeech(
                    "Ciao! I'm Bruno Bosca. This is my Italian diner. I'm very happy to meet you.",
                    new[] {"talk_short_hands_down_look_straight", "idle"}
                )
                .EnqueueSpeech(
                    "Penny's told me such wonderful things about you!",
                    new[] {"talk_short_left_hand_up_look_right", "idle"}
                )
                .EnqueueSpeech(
                    "Let's get started - Benvenuti... Welcome!",
                    new[] {"talk_short_hands_down_look_straight", "idle"}
                )
                .EnqueueCallback(OwnerCharacter.Remove);
        }
    }
}
