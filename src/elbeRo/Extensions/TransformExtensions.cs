using UnityEngine;

namespace elbeRo.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// The first transform called name among all descendants, searched level by level, or
        /// null. The transform itself is not looked at.
        /// </summary>
        public static Transform FindDeepChild(this Transform parent, string name)
        {
            var queue = new System.Collections.Generic.Queue<Transform>();
            queue.Enqueue(parent);
            while (queue.Count > 0)
            {
                Transform current = queue.Dequeue();
                for (int i = 0; i < current.childCount; i++)
                {
                    Transform child = current.GetChild(i);
                    if (child.name == name)
                    {
                        return child;
                    }
                    queue.Enqueue(child);
                }
            }
            return null;
        }
    }
}
