// Stands in for LINQ to GameObject (namespace Unity.Linq), an outside library that no registry
// serves: the traversals that the client calls, over the engine stand-in's hierarchy.
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Linq
{
    public static class GameObjectExtensions
    {
        /// <summary>The direct children of the object, in sibling order.</summary>
        public static IEnumerable<GameObject> Children(this GameObject origin)
        {
            if (origin == null) yield break;
            foreach (Transform child in origin.transform)
            {
                yield return child.gameObject;
            }
        }

        /// <summary>The parent, its parent and so on up to the root, nearest first.</summary>
        public static IEnumerable<GameObject> Parents(this GameObject origin)
        {
            if (origin == null) yield break;
            for (var parent = origin.transform.parent; parent != null; parent = parent.parent)
            {
                yield return parent.gameObject;
            }
        }
    }
}
