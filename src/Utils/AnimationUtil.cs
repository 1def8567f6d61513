/*
 * Registers configured clips on a Unity Animation. Each config id is resolved through
 * ConfigFactory to an AnimationConfig. Its ClipId is loaded via AssetManager, and the clip is
 * added under the config's Name. Speed and wrap mode are then set on the animation state looked up
 * by that same name. The list overload repeats these steps for each id in order.
 */
using UnityEngine;
using System.Collections.Generic;
using Configs;
using Assets;

namespace Utils
{
    /// <summary>
    /// Helpers for adding configured animation clips to an animation component.
    /// </summary>
    public static class AnimationUtil
    {
        public static void AddAnimationClip(Animation animation, string configId)
        {
            AnimationConfig animationConfig = ConfigFactory.Instance.GetConfig<AnimationConfig>(configId);

            string name = animationConfig.Name;
            AnimationClip clip = AssetManager.Instance.GetAnimationClip(animationConfig.ClipId);
            animation.AddClip(clip, name);
            // The state can be indexed by name only after AddClip has registered the clip under
            // that name, so these lines must follow it.
            animation[name].speed = animationConfig.Speed;
            animation[name].wrapMode = animationConfig.WrapMode;
        }

        public static void AddAnimationClip(Animation animation, IList<string> configIds)
        {
            // The singletons are fetched once and reused for every id. Otherwise each id is
            // handled just as in the single-id overload.
            ConfigFactory configFactory = ConfigFactory.Instance;
            AssetManager assetManager = AssetManager.Instance;
                                        
            for (int i = 0; i < configIds.Count; i++)
            {
               AnimationConfig animationConfig = configFactory.GetConfig<AnimationConfig>(configIds[i]);

               string name = animationConfig.Name;
               AnimationClip clip = assetManager.GetAnimationClip(animationConfig.ClipId);               

               animation.AddClip(clip, name);
               animation[name].speed = animationConfig.Speed;
               animation[name].wrapMode = animationConfig.WrapMode;
            }
        }
    }
}
