/*
 * Extension methods for querying and reshaping a Unity object's transform hierarchy: fetching
 * components by an interface type, reading and setting parents, and listing or searching children.
 * The search methods walk the tree with an explicit stack instead of recursion, so deep
 * hierarchies cannot overflow the call stack, and each one includes the starting object itself in
 * what it examines. Results come back as new arrays or lists owned by the caller, and nothing is
 * cached between calls.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace DaltaRa.Unity.Ext
{
    public static class GameObjectExt
    {
        /// <summary>
        /// The non-generic GetComponents overloads take a Type, so T may be an interface rather
        /// than a Component subclass. CopyTo then casts each Component into the T[] one element at
        /// a time. An empty result gives an empty array, and with recursive set the object's own
        /// components are included alongside those of its descendants.
        /// </summary>
        public static T[] GetComponentsByInterface<T>(this MonoBehaviour val, bool recursive = false)
        {
            var interfaces = recursive
                                 ? val.GetComponentsInChildren(typeof (T))
                                 : val.GetComponents(typeof (T));
            var interfaceArray = new T[interfaces.Length];
            interfaces.CopyTo(interfaceArray, 0);
            return interfaceArray;
        }

        /// <summary>
        /// Same lookup for a GameObject rather than a MonoBehaviour, producing the same kind of
        /// array.
        /// </summary>
        public static T[] GetComponentsByInterface<T>(this GameObject val, bool recursive = false)
        {
            var interfaces = recursive ? val.GetComponentsInChildren(typeof(T)) : val.GetComponents(typeof(T));
            var interfaceArray = new T[interfaces.Length];
            interfaces.CopyTo(interfaceArray, 0);

            return interfaceArray;
        }

        /// <summary>
        /// A root object has no parent transform, so null is returned instead of an exception.
        /// </summary>
        public static GameObject GetParent(this GameObject val)
        {
            GameObject result = null;
            var parentTransform = val.transform.parent;
            if (parentTransform != null)
            {
                result = parentTransform.gameObject;
            }

            return result;
        }

        /// <summary>
        /// val will become a child of parent (like parenting objects in unity inspector by drag & drop)
        /// </summary>
        public static void SetParent(this GameObject val, GameObject parent, bool forceSet = false,
                                     bool keepLocalTransform = false)
        {
            var valTransform = val.transform;

            if (parent != null)
            {
                // An existing parent blocks the move unless forceSet is true; in that case the
                // hierarchy is left unchanged and only an error is logged.
                if (valTransform.parent == null || forceSet == true)
                {
                    // Assigning transform.parent keeps the world pose, so the local values would
                    // shift. Saving and restoring them keeps the object placed relative to its new
                    // parent, e.g. localPosition (1,0,0) stays (1,0,0) instead of being
                    // recomputed.
                    if (keepLocalTransform == true)
                    {
                        Vector3 prevLocalPos = valTransform.localPosition;
                        Vector3 prevLocalScale = valTransform.localScale;
                        Quaternion prevLocalRotation = valTransform.localRotation;

                        var parentTransform = parent.transform;
                        valTransform.parent = parentTransform;

                        valTransform.localPosition = prevLocalPos;
                        valTransform.localScale = prevLocalScale;
                        valTransform.localRotation = prevLocalRotation;
                    }
                    else
                    {
                        var parentTransform = parent.transform;
                        valTransform.parent = parentTransform;
                    }
                }
                else
                {
                    Debug.LogError("Tried to set the parent when one already exists for " + val.name);
                }
            }
            else
            {
                // A null parent detaches the object whatever forceSet is, and the object keeps its
                // world pose.
                valTransform.parent = null;
            }
        }

        /// <summary>
        /// Only direct children, in sibling index order; a leaf gives an empty array.
        /// </summary>
        public static GameObject[] GetImmediateChildren(this GameObject val)
        {
            var childCount = val.gameObject.transform.childCount;

            var children = new GameObject[childCount];
            for (var childIndex = 0; childIndex < childCount; childIndex++)
            {
                var child = val.gameObject.transform.GetChild(childIndex).gameObject;
                children[childIndex] = child;
            }

            return children;
        }

        public static List<GameObject> GetAllChildrenRecursive(this GameObject val)
        {
            return GetAllChildrenRecursive(val.transform);
        }

        /// <summary>
        /// Children are pushed in index order and popped in reverse, so a root with children A then
        /// B yields root, B, B's subtree, A, A's subtree.
        /// </summary>
        public static List<GameObject> GetAllChildrenRecursive(this Transform val)
        {
            var children = new List<GameObject>();

            var stack = new Stack<Transform>();

            stack.Push(val);
            while (stack.Count > 0)
            {
                var curNode = stack.Pop();

                children.Add(curNode.gameObject);
                var numChildren = curNode.childCount;
                for (var childIndex = 0; childIndex < numChildren; childIndex++)
                {
                    var child = curNode.GetChild(childIndex);
                    stack.Push(child);
                }
            }

            return children;
        }

        /// <summary>
        /// Returns null when no match exists instead of failing on a null transform.
        /// </summary>
        public static GameObject FindChild(this GameObject val, string childName)
        {
            var childTransform = val.transform.FindChild(childName);
            return childTransform != null ? childTransform.gameObject : null;
        }

        /// <summary>
        /// Uses the same depth-first pop order, so the starting transform is tested first, and
        /// among same-named siblings the one with the higher index wins. Returns null when nothing
        /// matches.
        /// </summary>
        public static Transform FindChildRecursive(this Transform val, string childName)
        {
            var stack = new Stack<Transform>();

            stack.Push(val);
            while (stack.Count > 0)
            {
                var curNode = stack.Pop();

                if (curNode.name == childName)
                {
                    return curNode;
                }

                var numChildren = curNode.childCount;

                for (var childIndex = 0; childIndex < numChildren; childIndex++)
                {
                    var child = curNode.GetChild(childIndex);
                    stack.Push(child);
                }
            }

            return null;
        }

        /// <summary>
        /// Collects every name match, including the starting transform, in the same traversal
        /// order; the list is empty when none match.
        /// </summary>
        public static List<GameObject> FindAllChildrenOfName(this Transform val, string childName)
        {
            var children = new List<GameObject>();

            var stack = new Stack<Transform>();

            stack.Push(val);

            while (stack.Count > 0)
            {
                var curNode = stack.Pop();

                if (curNode.name == childName)
                    children.Add(curNode.gameObject);

                var numChildren = curNode.childCount;

                for (var childIndex = 0; childIndex < numChildren; childIndex++)
                {
                    var child = curNode.GetChild(childIndex);
                    stack.Push(child);
                }
            }

            return children;
        }
    }
}
