/*
 * Builds a booster from a config id by instantiating the type named in that config, so each such
 * type needs a (BoosterConfig, LocationLogic) constructor.
 */
using Configs;
using Utils;
using UnityEngine;

namespace Game.Boosters {
    public static class BoosterFactory {

        public static BoosterBase Create(string configId, Core.LocationLogic locationLogic) {
            var config = ConfigFactory.Instance.GetConfig<BoosterConfig>(configId);
            return (BoosterBase)ReflectionUtil.CreateInstance(config.TypeName, new object[] { config, locationLogic });
        }
    }
}
