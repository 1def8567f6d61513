/*
 * Names the collider shapes a caller can choose between.
 */
using Pathfinding.Serialization.JsonFx;
using UnityEngine;

namespace Pathfinding {
  public enum ColliderType {
    Sphere,
    Capsule,
    Ray
  }
}
