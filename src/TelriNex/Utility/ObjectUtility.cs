/*
 * Scene lookup helpers that return null, or default for components, when nothing matches. They
 * also include recursive walks that set the static flag or the layer on an object and on all its
 * descendants. The two-name overloads first find the parent globally and then resolve the name
 * under it with Transform.Find.
 */
using UnityEngine;
using System.Collections.Generic;
namespace TelriNex.Utility
{
    public class ObjectUtility
    {
        public static GameObject FindObject(string name)
        {
            return GameObject.Find(name);
        }
        public static GameObject FindObject(string parentName, string name)
        {
            GameObject parent = FindObject(parentName);
            if (parent == null)
                return null;
            Transform child = parent.transform.Find(name);
            return child != null ? child.gameObject : null;
        }
        public static T FindComponent<T>(string name)
        {
            GameObject obj = FindObject(name);
            // When no object matches, GetComponent is not called and default(T) comes back.
            return obj != null ? obj.GetComponent<T>() : default(T);
        }
        public static T FindComponent<T>(string parentName, string name)
        {
            GameObject obj = FindObject(parentName, name);
            return obj != null ? obj.GetComponent<T>() : default(T);
        }
        public static T FindComponentInChild<T>(Transform ancestorNode, string name)
        {
            Transform t = FindObjectInChild(ancestorNode, name);
            return t != null ? t.GetComponent<T>() :  default(T);
        }
        public static Transform FindObjectInChild(Transform ancestorNode, string name)
        {
            // The search is depth-first and checks each child before its own subtree. For children
            // A, with a descendant X, and B, named X, the X under A is returned.
            for (int i = 0; i < ancestorNode.childCount; i++)
            {
                if (ancestorNode.GetChild(i).name == name)
                    return ancestorNode.GetChild(i);
                Transform t = FindObjectInChild(ancestorNode.GetChild(i), name);
                if (t != null)
                    return t;
            }
            return null;
        }

        /// <summary>
        /// Sets the flag on go and every descendant and appends each one to list in visit order. A
        /// child equal to exclude is skipped together with its whole subtree. go itself is never
        /// compared with exclude.
        /// </summary>
        public static void SetStatic(GameObject go, bool isstatic,List<GameObject> list, GameObject exclude = null)
        {
            go.isStatic = isstatic;
            list.Add(go);
            foreach (Transform t in go.transform)
            {
                if (t.gameObject == exclude)
                    continue;
                SetStatic(t.gameObject, isstatic, list, exclude);
            }
        }
        /// <summary>
        /// Applies the layer to go and, recursively, to all its descendants.
        /// </summary>
        public static void SetLayer(GameObject go,int layer)
        {
            go.layer = layer;
            foreach(Transform t in go.transform)
            {
                SetLayer(t.gameObject, layer);
            }

        }
    }
}
