/*
 * Holds fixed quality settings and particle budgets picked by one flag, IsHiEndDevice. Because
 * that flag is a readonly false, every value takes its low-end branch.
 */
using UnityEngine;

namespace App
{
	public static class AppQualityOptions
	{
		/// <summary>
		/// Declared before the fields that read it, so static initialization in textual order sets
		/// it first.
		/// </summary>
		public static readonly bool IsHiEndDevice = false;

		public static readonly int MaxFrostBreathParticleCount = IsHiEndDevice ? 4 : 0; // must include h + 1 particle buffer
		public static readonly int SmallStarBurstParticleCount = IsHiEndDevice ? 12 : 6;
		public static readonly int LargeStarBurstParticleCount = IsHiEndDevice ? 24 : 12;
		public static readonly int XLargeStarBurstParticleCount = IsHiEndDevice ? 200 : 100;

		public static readonly int XSmallStarFallParticleEmissionRate = IsHiEndDevice ? 4 : 2;
		public static readonly int SmallStarFallParticleEmissionRate = IsHiEndDevice ? 40 : 20;
		public static readonly int LargeStarFallParticleEmissionRate = IsHiEndDevice ? 80 : 40;
		public static readonly int XLargeStarFallParticleEmissionRate = IsHiEndDevice ? 160 : 80;

		public static void ApplyQualitySettings()
		{
			// With the flag false, anti-aliasing is off and skinning uses one bone weight per
			// vertex.
			QualitySettings.antiAliasing = IsHiEndDevice ? 2 : 0;
			QualitySettings.blendWeights = IsHiEndDevice ? BlendWeights.TwoBones : BlendWeights.OneBone;
		}
	}
}
