/*
 * Avatar view for the dress-up scene that plays a blink sound whenever the eyelids enter the
 * opening state, and reports a fixed blink delay factor of 4.
 */
namespace DressUp
{
	using Characters;
	using Configs;
    using Sounds;

    public class PenguinAvatarView : PenguinCharacterView
    {
		protected override void SetEyelidState(PenguinCharacterViewBase.EyelidState state)
		{
			base.SetEyelidState(state);
			if (state == PenguinCharacterViewBase.EyelidState.Opening)
			{
				SoundManager.Instance.PlayFxSingle("SoundFx/penguin_blink");
			}
		}

        public override int EyeBlinkDelayFactor { get { return 4; } }
    }
}
