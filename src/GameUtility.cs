/*
 * FindDeepChild walks root's subtree level by level, asking Match at each transform whether the
 * path's segments lead down from it. The generic form gives null when either the path or the
 * component is absent.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameUtility
{
    /// <summary>
    /// Finds the slash path under root at any depth, nearest first; else what root's own Find gives.
    /// </summary>
    public static Transform FindDeepChild(GameObject root, string path)
    {
        string[] names = path.Split('/');
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(root.transform);
        while (queue.Count > 0)
        {
            Transform parent = queue.Dequeue();
            // Segments start at parent's children, not at parent itself. For "Scroll View/Grid", a
            // node matches only if it has a child Scroll View that holds a child Grid.
            Transform found = Match(parent, names, 0);
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in parent)
            {
                queue.Enqueue(child);
            }
        }
        return root.transform.Find(path);
    }

    public static T FindDeepChild<T>(GameObject root, string path) where T : Component
    {
        Transform found = FindDeepChild(root, path);
        return found == null ? null : found.GetComponent<T>();
    }

    private static Transform Match(Transform parent, string[] names, int index)
    {
        if (index == names.Length)
        {
            return parent;
        }
        foreach (Transform child in parent)
        {
            if (child.name == names[index])
            {
                // Same-named siblings are all tried before giving up.
                Transform found = Match(child, names, index + 1);
                if (found != null)
                {
                    return found;
                }
            }
        }
        return null;
    }
}
