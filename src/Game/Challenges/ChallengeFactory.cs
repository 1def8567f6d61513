/*
 * Instantiates the challenge type named in the config, so each such type needs a (ChallengeConfig,
 * LocationLogic) constructor.
 */
using Configs;
using Utils;
using UnityEngine;

namespace Game.Challenges {
    public static class ChallengeFactory {

        public static ChallengeBase Create(ChallengeConfig config, Core.LocationLogic locationLogic) {
            return (ChallengeBase)ReflectionUtil.CreateInstance(config.TypeName, new object[] { config, locationLogic });
        }
    }
}
