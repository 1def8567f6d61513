/*
 * Moves a character along smoothed paths and shows speech bubbles above it. FindPathToTarget
 * starts a path request on the Seeker. When the request succeeds, OnPathReady resamples the result
 * along a spline into pathPoints. Subclasses then walk those points with GetCurPathPoint,
 * GetNextPathPoint and MoveToNextPathPoint. Speech bubbles come from ResourceCache, sit at a fixed
 * height facing the main camera, and go back to the cache after their scale-out tween.
 */
using Pathfinding;
using System.Collections.Generic;
using UnityEngine;
using Utils;


namespace Characters
{
    public class CharacterView : MonoBehaviour
    {
        protected Transform goTransform;

        /// <summary>
        /// Target scale for the bubble's scale-in tween.
        /// </summary>
        private static readonly Vector3 SpeechBubbleScale = new Vector3(16, 16, 16);

        private List<Vector3> pathPoints = new List<Vector3>();
        private Seeker seeker;
        private int curPathPointIndex;
        /// <summary>
        /// One spline is shared by every view; SmoothPath sets its points and samples them within a
        /// single call.
        /// </summary>
        private static readonly PCubicSpline pathSpline = new PCubicSpline();
        private GameObject speechBubble;
        private CharacterLogic.PositionProvider speechBubblePositionProvider;

        protected virtual void Awake()
        {
            SpeedFactor = 1;
            // Stays false until the first successful path callback.
            IsPathReady = false;
            goTransform = transform;
            seeker = GetComponent<Seeker>();
            gameObject.AddComponent<Pathfinding.FunnelModifier>();
            MoveSpeed = 4;
        }

        protected void FindPathToTarget(Vector3 targetPosition)
        {
            // Cleared while the request is pending; only a successful callback sets it again.
            IsPathReady = false;
            targetPosition.y = 0;   // Make sure the target is not airborne and potentially out of NavMesh
            seeker.StartPath(goTransform.position, targetPosition, OnPathReady);
        }

        protected Vector3? GetCurPathPoint()
        {
            // Gives null once the index has moved past the last point, or when the list is empty.
            return curPathPointIndex < pathPoints.Count ? (Vector3?)pathPoints[curPathPointIndex] : null;
        }

        protected Vector3? GetNextPathPoint()
        {
            return curPathPointIndex + 1 < pathPoints.Count ? (Vector3?)pathPoints[curPathPointIndex + 1] : null;
        }

        /// <summary>
        /// Stops at Count and returns true once past the last point. With 3 points, index 2 becomes
        /// 3 and the call returns true; later calls stay at 3 and keep returning true.
        /// </summary>
        protected bool MoveToNextPathPoint()
        {
            if (curPathPointIndex < pathPoints.Count)
                curPathPointIndex++;
            return curPathPointIndex == pathPoints.Count;
        }

        #region Path smoothing

        private void OnPathReady(Path path)
        {
            // On error, IsPathReady stays false and the earlier points and index are kept.
            if (!path.error)
            {
                IsPathReady = true;
                curPathPointIndex = 0;
                // Two identical points mean the character is already at the target, so one point
                // replaces a zero-length smoothing.
                if (path.vectorPath.Count == 2 && path.vectorPath[0] == path.vectorPath[1])
                {
                    pathPoints.Clear();
                    pathPoints.Add(path.vectorPath[1]);
                }
                else
                {
                    SmoothPath(path.vectorPath, pathPoints, MoveSpeed * SpeedFactor);
                }
            }
            else
                Debug.Log("Pathfinding error: " + path.errorLog);
        }

        protected float MoveSpeed { get; set; }

        public float SpeedFactor { get; set; }

        private static void SmoothPath(List<Vector3> sourcePath, List<Vector3> targetPath, float speed)
        {
            pathSpline.SetPoints(sourcePath);
            // Roughly one sample per speed units of spline length, with at least one step, giving
            // nSteps + 1 points. For example, length 10 at speed 4 gives 2 steps and parameters 0,
            // 0.5 and 1.
            int nSteps = Mathf.FloorToInt(pathSpline.Length / speed);
            if (nSteps < 1)
                nSteps = 1;
            targetPath.Clear();
            targetPath.Capacity = nSteps + 1;
            for (int i = 0; i <= nSteps; i++)
            {
                float pathParam = SmoothPathEaseFunction(i, 0, 1, nSteps);
                Vector3 pathPoint = pathSpline.GetPoint(pathParam);
                targetPath.Add(pathPoint);
            }
        }

        /// <summary>
        /// Cosine ease from b to b + c over d: t = 0 gives b, t = d / 2 gives b + c / 2, and t = d
        /// gives b + c. Parameter steps are smallest near both ends.
        /// </summary>
        private static float SmoothPathEaseFunction(float t, float b, float c, float d)
        {
            return -c / 2 * ((float)System.Math.Cos(System.Math.PI * t / d) - 1) + b;
        }

        #endregion

        #region Speech bubble

        /// <summary>
        /// textureRect is a UV offset and scale. Null resets both to the full texture, so a reused
        /// pooled bubble does not keep an earlier rect.
        /// </summary>
        protected void AddSpeechBubble(Texture texture, Rect? textureRect = null, CharacterLogic.PositionProvider positionProvider = null)
        {
            GameObject speechBubble = Assets.ResourceCache.GetGameObjectInstance("Prefabs/Props/TexturedSpeechBubble");
            Transform child = speechBubble.transform.GetChild(0);
            Material material = child.renderer.material;
            material.mainTexture = texture;
            if (textureRect != null)
            {
                Rect r = (Rect)textureRect;
                material.mainTextureOffset = new Vector2(r.x, r.y);
                material.mainTextureScale = new Vector2(r.width, r.height);
            }
            else
            {
                material.mainTextureOffset = Vector2.zero;
                material.mainTextureScale = Vector2.one;
            }
            AddSpeechBubble(speechBubble, positionProvider);
        }

        protected void AddSpeechBubble(GameObject speechBubble, CharacterLogic.PositionProvider positionProvider = null)
        {
            this.speechBubble = speechBubble;
            speechBubblePositionProvider = positionProvider;
            UpdateSpeechBubbleTransform();
            Gfx.GfxManager.Instance.TweenScaleIn(speechBubble.transform, SpeechBubbleScale);
        }

        /// <summary>
        /// The bubble's height is always 65, whatever the y of the character or provider position.
        /// </summary>
        protected void UpdateSpeechBubbleTransform()
        {
            if (speechBubble != null)
            {
                Vector3 position = speechBubblePositionProvider != null ? speechBubblePositionProvider() : goTransform.position;
                speechBubble.transform.position = new Vector3(position.x, 65, position.z);
                speechBubble.transform.LookAt(Camera.main.transform, speechBubble.transform.up);
            }
        }

        protected void RemoveSpeechBubble()
        {
            if (speechBubble != null)
            {
                GameObject bubble = speechBubble;
                // The bubble is captured locally because the field may point to a newer bubble by
                // the time the tween ends. The field is cleared only if it still refers to this
                // bubble.
                Gfx.GfxManager.Instance.TweenScaleOut(bubble.transform, () =>
                {
                    Assets.ResourceCache.ReleaseGameObjectInstance(bubble);
                    if (speechBubble == bubble)
                        speechBubble = null;
                });
            }
        }

        protected bool IsPathReady { get; private set; }

        #endregion
    }
}
