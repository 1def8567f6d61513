/*
 * Prop action that passes its configured layer name and the given game object to
 * GameObjectUtil.SetLayerRecursively.
 */
using UnityEngine;
using Utils;

namespace Configs.PropActions
{
    public class SetLayer : IPropAction
    {
        public SetLayer()
        {
        }

        public string Layer
        {
            get;

            // Serialization only
            set;
        }

        public void Apply(GameObject gameObject)
        {
            GameObjectUtil.SetLayerRecursively(gameObject, this.Layer);
        }
    }
}
