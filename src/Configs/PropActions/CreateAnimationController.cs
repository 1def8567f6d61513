/*
 * Prop action that looks up a type by its full name in the executing assembly and passes that
 * type, with the target object, to AnimationControllerBase.Create.
 */
using System;
using System.Reflection;
using Game.Gfx;
using UnityEngine;

namespace Configs.PropActions
{
    public class CreateAnimationController : IPropAction
    {
        public CreateAnimationController()
        {
        }

        public string AnimationControllerTypeName
        {
            get;

            // Serialization only
            set;
        }

        public void Apply(GameObject gameObject)
        {
            // Type lookup returns null when the name is not found in this assembly.
            Type type = Assembly.GetExecutingAssembly().GetType(this.AnimationControllerTypeName);
            AnimationControllerBase.Create(type, gameObject);
        }
    }
}
