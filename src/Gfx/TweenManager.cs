/*
 * Drives HOTween animations for cameras and transforms and keeps, per target object, a list of
 * records pairing each running tween or sequence with its kind and an optional completion
 * callback. The scale methods first drop earlier scaling records for the target. They then start a
 * tween whose completion routes through OnTweenCompleted with the target as parameter, and store
 * the caller's callback in the new record. The callback therefore fires only if its record is
 * still present when the tween ends. Camera tweens hand their callback straight to HOTween. Remove
 * kills and forgets all tweens of a target, and Pause and Unpause act on every recorded tween.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using UnityEngine;

namespace Gfx {
    public class TweenManager {
        /// <summary>
        /// Durations are in seconds; the two bump durations are multiplied by the durationScale
        /// argument of ScaleBump.
        /// </summary>
        private const float ScaleBumpInDuration = 0.1f;
        private const float ScaleBumpOutDuration = 0.25f;
        private const float ScaleTargetDuration = 0.4f;
        private const float MoneyEarnedDuration = 0.6f;
        private const float MoneyEarnedPauseDuration = 0.3f;
        private readonly Vector3 MoneyEarnedOffset = new Vector3(0, 22, 0);
        private readonly Vector3 EarnedEffectOffset = new Vector3(0, 40, 0);
        /// <summary>
        /// Default peak scale factor for ScaleBump when its scale argument is null.
        /// </summary>
        private readonly float ScaleBumpGrow = 1.035f;

        /// <summary>
        /// Keyed by the tweened object, a Camera or a Transform; each list holds the records still
        /// tracked for it, and the entry is deleted when a removal path empties its list.
        /// </summary>
        private Dictionary<object, List<TweenRecord>> targetToTweenRecordsDict = new Dictionary<object, List<TweenRecord>>();

        /// <summary>
        /// Moves and rotates the camera's transform with the given ease, and tweens fieldOfView in
        /// parallel over the same duration. Both tweens are recorded under the camera itself, not
        /// its transform, so Remove(camera) kills both. Earlier camera records are not cleared
        /// first.
        /// </summary>
        public void TweenCamera(Camera target, float duration, Vector3 endPosition, Vector3 endRotation, float endFieldOfView, TweenDelegate.TweenCallback completeCallback, EaseType easeType) {
            TweenParms positionRotationTweenParams = new TweenParms()
                .Prop("position", endPosition)
                .Prop("rotation", Quaternion.Euler(endRotation))
                .Ease(easeType);
            // The callback goes to HOTween directly, so it runs on completion without
            // OnTweenCompleted. It is also stored in the record, but no code path invokes it from
            // there.
            if (completeCallback != null) {
                positionRotationTweenParams.OnComplete(completeCallback);
            }
            Tweener positionRotationTween = HOTween.To(target.transform, duration, positionRotationTweenParams);
            AddRecord(target, TweenKind.Camera, positionRotationTween, completeCallback);

            // The field-of-view tween is skipped when the camera is already at the target value.
            // It uses EaseInOutSine whatever easeType is, and it carries no callback.
            if (target.fieldOfView != endFieldOfView) {
                TweenParms fieldOfViewTweenParams = new TweenParms()
                    .Prop("fieldOfView", endFieldOfView)
                    .Ease(EaseType.EaseInOutSine);
                Tweener fieldOfViewTween = HOTween.To(target, duration, fieldOfViewTweenParams);
                AddRecord(target, TweenKind.Camera, fieldOfViewTween, null);
            }
        }

        /// <summary>
        /// Pops the transform from zero scale up to endScale over ScaleTargetDuration with an
        /// overshooting ease.
        /// </summary>
        public void ScaleIn(Transform target, Vector3 endScale, TweenDelegate.TweenCallback completeCallback) {
            // Once its record is dropped here, a scale tween started before this call no longer
            // finds a match in OnTweenCompleted, so its callback is not invoked.
            Remove(target, TweenKind.Scaling);

            // Scale is forced to zero first, so the tween always starts from nothing even if a
            // previous ScaleIn or ScaleOut was partway through.
            target.localScale = Vector3.zero;
            // Passing target as the OnComplete parameter lets OnTweenCompleted find this target's
            // record list.
            TweenParms tweenParms = new TweenParms()
                .Prop("localScale", endScale)
                .Ease(EaseType.EaseOutBack)
                .OnComplete(OnTweenCompleted, target);
            Tweener tween = HOTween.To(target, ScaleTargetDuration, tweenParms);
            AddRecord(target, TweenKind.Scaling, tween, completeCallback);
        }

        /// <summary>
        /// Shrinks the transform from its current scale to zero with EaseInBack over
        /// ScaleTargetDuration. Completion is reported the same way as in ScaleIn.
        /// </summary>
        public void ScaleOut(Transform target, TweenDelegate.TweenCallback completeCallback) {
            Remove(target, TweenKind.Scaling);

            TweenParms tweenParms = new TweenParms()
                .Prop("localScale", Vector3.zero)
                .Ease(EaseType.EaseInBack)
                .OnComplete(OnTweenCompleted, target);
            Tweener tween = HOTween.To(target, ScaleTargetDuration, tweenParms);
            AddRecord(target, TweenKind.Scaling, tween, completeCallback);
        }

        /// <summary>
        /// Plays an optional delay, a grow to a uniform scale and a shrink back to Vector3.one as
        /// one sequence. With scale null and durationScale 2, the transform grows to 1.035 in 0.2 s
        /// and returns to 1 in 0.5 s after any delay. The end scale is always one, whatever the
        /// scale was before.
        /// </summary>
        public void ScaleBump(Transform target, float? scale, float durationScale, float delay, TweenDelegate.TweenCallback completeCallback) {
            Remove(target, TweenKind.Scaling);

            // Completion is attached to the sequence, not to its inner tweens, so the callback
            // fires once, after the shrink.
            SequenceParms sequenceParms = new SequenceParms()
                .OnComplete(OnTweenCompleted, target);
            Vector3 biggerScale = Vector3.one * (scale.HasValue ? scale.Value : ScaleBumpGrow);
            TweenParms scaleInTweenParms = new TweenParms()
                .Prop("localScale", biggerScale)
                .Ease(EaseType.EaseInCubic);
            TweenParms scaleOutTweenParms = new TweenParms()
                .Prop("localScale", Vector3.one)
                .Ease(EaseType.EaseInCubic);

            Sequence sequence = new Sequence(sequenceParms);
            // A delay of zero or less adds no interval.
            if (delay > 0) {
                sequence.AppendInterval(delay);
            }
            sequence.Append(HOTween.To(target, ScaleBumpInDuration * durationScale, scaleInTweenParms));
            sequence.Append(HOTween.To(target, ScaleBumpOutDuration * durationScale, scaleOutTweenParms));
            // Play is called only after both steps are appended, so the sequence starts with its
            // full contents.
            sequence.Play();

            AddRecord(target, TweenKind.Scaling, sequence, completeCallback);
        }

        /// <summary>
        /// Handles completions of scale tweens and sequences, where parms[0] is the target given to
        /// OnComplete. Each matching record is removed before its callback runs.
        /// </summary>
        private void OnTweenCompleted(TweenEvent tweenEvent) {
            object target = ((object[]) tweenEvent.parms)[0];
            if (targetToTweenRecordsDict.ContainsKey(target)) {
                List<TweenRecord> tweenRecordList = targetToTweenRecordsDict[target];
                // Walking backward keeps indices valid after RemoveAt, and records that a callback
                // appends land past the current index and are not revisited.
                for (int i = tweenRecordList.Count - 1; i >= 0; --i) {
                    TweenRecord tweenRecord = tweenRecordList[i];
                    if (tweenRecord.Tween == tweenEvent.tween) {
                        tweenRecordList.RemoveAt(i);
                        if (tweenRecord.CompleteCallback != null) {
                            tweenRecord.CompleteCallback();
                        }
                    }
                }

                // The identity check covers a callback that called Remove(target) and then started
                // a new tween. The dictionary then holds a fresh list, which must not be deleted.
                if (tweenRecordList.Count == 0 && targetToTweenRecordsDict.ContainsKey(target) && targetToTweenRecordsDict[target] == tweenRecordList) {
                    targetToTweenRecordsDict.Remove(target);
                }
            }
        }

        /// <summary>
        /// Kills every recorded tween and sequence for the target, camera or scaling alike, and
        /// forgets them. Their completion callbacks are not invoked, and unknown targets are
        /// ignored.
        /// </summary>
        public void Remove(object target) {
            if (targetToTweenRecordsDict.ContainsKey(target)) {
                List<TweenRecord> tweenRecordList = targetToTweenRecordsDict[target];
                for (int i = tweenRecordList.Count - 1; i >= 0; --i) {
                    ABSTweenComponent tweenComponent = tweenRecordList[i].Tween;
                    if (tweenComponent is Tweener) {
                        HOTween.Kill(tweenComponent as Tweener);
                    } else if (tweenComponent is Sequence) {
                        HOTween.Kill(tweenComponent as Sequence);
                    }
                }
                targetToTweenRecordsDict.Remove(target);
            }
        }

        /// <summary>
        /// Drops only records of the given kind from the bookkeeping, and deletes the dictionary
        /// entry when nothing else remains.
        /// </summary>
        private void Remove(object target, TweenKind tweenKind) {
            if (targetToTweenRecordsDict.ContainsKey(target)) {
                List<TweenRecord> tweenRecordList = targetToTweenRecordsDict[target];
                for (int i = tweenRecordList.Count - 1; i >= 0; --i) {
                    if (tweenRecordList[i].TweenKind == tweenKind) {
                        tweenRecordList.RemoveAt(i);
                    }
                }

                if (tweenRecordList.Count == 0) {
                    targetToTweenRecordsDict.Remove(target);
                }
            }
        }

        /// <summary>
        /// Appends to the target's list, creating the list with the first record.
        /// </summary>
        private void AddRecord(object target, TweenKind tweenKind, ABSTweenComponent tween, TweenDelegate.TweenCallback completeCallback) {
            if (targetToTweenRecordsDict.ContainsKey(target)) {
                targetToTweenRecordsDict[target].Add(new TweenRecord { TweenKind = tweenKind, Tween = tween, CompleteCallback = completeCallback });
            } else {
                targetToTweenRecordsDict[target] = new List<TweenRecord> { new TweenRecord { TweenKind = tweenKind, Tween = tween, CompleteCallback = completeCallback } };
            }
        }

        /// <summary>
        /// Pauses every recorded tween; Unpause resumes them with Play. Tweens whose records were
        /// already dropped are not affected.
        /// </summary>
        public void Pause() {
            foreach (List<TweenRecord> tweenRecords in targetToTweenRecordsDict.Values) {
                for (int i = 0; i < tweenRecords.Count; i++) {
                    tweenRecords[i].Tween.Pause();
                }
            }
        }

        public void Unpause() {
            foreach (List<TweenRecord> tweenRecords in targetToTweenRecordsDict.Values) {
                for (int i = 0; i < tweenRecords.Count; i++) {
                    tweenRecords[i].Tween.Play();
                }
            }
        }

        /// <summary>
        /// Scaling records are replaced by each new scale call; Camera records stay until the
        /// public Remove is called for the camera.
        /// </summary>
        private enum TweenKind { Scaling, Camera }

        private struct TweenRecord {
            public TweenKind TweenKind;
            public ABSTweenComponent Tween;
            public TweenDelegate.TweenCallback CompleteCallback;
        }
    }
}
