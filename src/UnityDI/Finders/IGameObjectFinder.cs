using UnityEngine;

namespace UnityDI.Finders
{
    /// <summary>
    /// An interface that need to be implemeted by game object finders.
    /// </summary>
    public interface IGameObjectFinder
    {
        /// <summary>
        /// Searches the path of game objeect in scene.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <returns>
        /// A GameObject object.
        /// </returns>
        GameObject Find(string path);
    }
}
