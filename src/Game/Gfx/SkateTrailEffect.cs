using UnityEngine;
using System.Collections.Generic;
using Assets;

namespace Game.Gfx
{
    /**
    * Skate trail effect creator.
    */
    public class SkateTrailEffect
    {
        private Dictionary<int, Trail> idToTrailDict = new Dictionary<int, Trail>();
        private IList<Trail> trails = new List<Trail>();

        private Transform parent;
        private float width;
        /// <summary>
        /// Kept squared so the distance check can compare sqrMagnitude without a square root.
        /// </summary>
        private float minSegmentLengthSquared;
        private byte alphaFadeRate;

        /**
        * The pool for the skateboard trail objects.
        */
        private Stack<Trail> trailPool = new Stack<Trail>();

        /**
        * @param width      The width of the trail in world units
        * @param minSegmentLength  The minimum length of a trail segment in world units
        * @param alphaFadeRate   The rate at which the trail should fade, measured as alpha (0 = infinite, 255 = 1 frame).
        */
        public SkateTrailEffect(Transform parent, float width, float minSegmentLength=1, byte alphaFadeRate=30)
        {
            this.parent = parent;
            this.width = width;
            this.minSegmentLengthSquared = minSegmentLength*minSegmentLength;
            this.alphaFadeRate = alphaFadeRate;
            Color = UnityEngine.Color.white;
        }

        /// <summary>
        /// Static, so ids stay unique across all effects and are never reused; a stopped id cannot
        /// be confused with a later trail.
        /// </summary>
        private static int TrailIdCount = 1;

        /**
        * Start a new trail following the parent transform and return its id.
        */
        public int Start(float offset)
        {
            int id = TrailIdCount++;

            Trail trail;
            if (trailPool.Count == 0)
            {
                trail = new Trail(this);
            }
            else
            {
                 trail = trailPool.Pop();
            }
            idToTrailDict[id] = trail;
            trails.Add(trail);

            trail.Setup(offset);

            return id;
        }

        /**
        * Stop the trail.  It will continue to show for a while until it completely fades.
        * Then it will be removed.
        */
        public void Stop(int trailId)
        {
            // Unknown or already stopped ids are ignored. The trail keeps fading and is pooled by
            // Update once it is invisible.
            if (idToTrailDict.ContainsKey(trailId))
            {
                idToTrailDict[trailId].Stop();
                idToTrailDict.Remove(trailId);
            }
        }


        /**
        * Update all skateboard trails.
        */
        public void Update()
        {
            // Iterates backwards because completed trails are removed from the list during the
            // loop.
            for (int i=trails.Count-1; i >= 0; i--)
            {
                var trail = trails[i];

                trail.Update();

                if (trail.Completed)
                {
                    trail.Deactivate();
                    trails.Remove(trail);
                    trailPool.Push(trail);
                }
            }
        }

        public Color32 Color
        {
            get;
            set;
        }

        /**
        * A skate trail consists of series of segments.  A segment is tracked by its previous and end points.
        * When a segment becomes sufficiently faded, it is automatically removed.
        */
        private class Trail
        {
            /// <summary>
            /// Vertices stop being added near the 16-bit index limit of 65535, so the mesh stays
            /// indexable.
            /// </summary>
            private const int MaxVerticesCount = 65500;

            private GameObject go;
            private MeshFilter filter;
            private MeshRenderer render;
            private Vector3 lastParentPosition;

            private float offset;

            private bool stopped;
            private bool active;
            private SkateTrailEffect effect;
            /// <summary>
            /// Vertices come in pairs, left then right edge, with a matching color pair at the same
            /// index.
            /// </summary>
            private List<Vector3> verts = new List<Vector3>();
            private List<Color32> colors = new List<Color32>();
            private Mesh mesh = new Mesh();

            public Trail(SkateTrailEffect effect)
            {
                this.effect = effect;
                go = new GameObject("SkateTrail");
                filter = go.AddComponent<MeshFilter>();
                render = go.AddComponent<MeshRenderer>();

                mesh.MarkDynamic();
                render.material = (Material) ResourceCache.GetAsset("Materials/SkateTrailMaterial");
                filter.mesh = mesh;
            }

            /// <summary>
            /// Shared scratch buffer for all trails; it is rebuilt before each use.
            /// </summary>
            static List<int> tris = new List<int>(64);
            public void Setup(float offset)
            {
                this.offset = offset;

                stopped = false;
                active = true;
                // Starting from the current position keeps a reused trail from joining up with
                // where it last ended.
                lastParentPosition = effect.parent.position;
                verts.Clear();
                colors.Clear();

                go.SetActive(true);
            }

            public void Stop()
            {
                stopped = true;
            }
            
            public bool Completed
            {
                get { return stopped && !active; }
            }

            public void Deactivate()
            {
                go.SetActive(false);
                mesh.Clear();
            }

            public void Update()
            {
                if (!stopped)
                {
                    UpdateGeometry();
                }

                if (active)
                {
                    UpdateColors();
                }
            }

            private void UpdateGeometry()
            {
                bool updateMesh = false;

                // Remove first segment if transparent
                if (verts.Count > 4)
                {
                    byte transon = colors[0].a;
                    if (transon == 0)
                    {
                        // Remove two vertices & colors which are the first segment
                        colors.RemoveRange(0, 2);
                        verts.RemoveRange(0, 2);
                        updateMesh = true;
                    }
                }

                Vector3 parentPosition = effect.parent.position;
                float sqrDistanceFromLastParent = (lastParentPosition - parentPosition).sqrMagnitude;
                if (sqrDistanceFromLastParent >= effect.minSegmentLengthSquared && verts.Count < MaxVerticesCount)
                {
                    lastParentPosition = parentPosition;
                    Vector3 right = effect.parent.right;
                    Vector3 offsetVector = right * offset;

                    Vector3 positionOffsetVector = right * effect.width / 2.0f;
                    verts.Add(parentPosition + offsetVector + positionOffsetVector);
                    verts.Add(parentPosition + offsetVector - positionOffsetVector );
                    colors.Add(effect.Color);
                    colors.Add(effect.Color);

                    // A new segment makes the trail visible again, even after it had fully faded
                    // while standing still.
                    active = true;
                    updateMesh = true;
                }

                if (updateMesh)
                {
                    mesh.Clear();
                    if (verts.Count >= 4)
                    {
                        tris.Clear();
                        // Each adjacent edge pair forms one quad of two triangles: 6 vertices give
                        // 2 quads and 12 indices.
                        int count = (verts.Count-2)/2;
                        for (int i=0; i < count; i++)
                        {
                            tris.Add(i*2); tris.Add(i*2+1); tris.Add(i*2+2);
                            tris.Add(i*2+1); tris.Add(i*2+3); tris.Add(i*2+2);
                        }

                        mesh.vertices = verts.ToArray();
                        mesh.triangles = tris.ToArray();
                        mesh.colors32 = colors.ToArray();
                    }
                }
            }

            private void UpdateColors()
            {
                int count = colors.Count;
                // With fewer than two pairs there is no quad to show, so nothing fades; a trail
                // stopped that early becomes inactive at once and completes.
                if (count >= 4)
                {
                    for (int i=0; i < count; i++)
                    {
                        Color32 c = colors[i];
                        if (c.a > 0)
                        {
                            // Clamps to 0 instead of letting the byte wrap; at a rate of 30, alpha
                            // 255 takes 9 frames to vanish.
                            if (c.a <= effect.alphaFadeRate)
                            {
                                c.a = 0;
                            }
                            else
                            {
                                c.a -= effect.alphaFadeRate;
                            }

                            colors[i] = c;
                        }
                    }

                    mesh.colors32 = colors.ToArray();

                    // If the last segment is invisible, no point in updating and therefore this effect is no longer active.
                    if (colors[count-1].a == 0)
                    {
                        active = false;
                    }
                }
                else if (stopped)
                {
                    active = false;
                }
            }
        }
    }
}
