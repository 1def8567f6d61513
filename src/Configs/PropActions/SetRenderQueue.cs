using UnityEngine;
using Utils;

namespace Configs.PropActions
{
    /// <summary>
    /// Prop action that sets the render queue on each direct child's material.
    /// </summary>
    public class SetRenderQueue : IPropAction
    {
        public SetRenderQueue()
        {
        }

        public RenderQueue RenderQueue
        {
            get;

            // Serialization only
            set;
        }

        public void Apply(GameObject gameObject)
        {
            // Search in direct children only
            foreach (Transform t in gameObject.transform)
            {
                // Grandchildren are left as they are. Reading .material makes a separate material
                // copy for each renderer, and a child with no renderer is skipped.
                if (t.renderer != null)
                {
                    t.renderer.material.renderQueue = (int)this.RenderQueue;
                }
            }
        }
    }
}
