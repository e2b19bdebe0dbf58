using System;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using UnityEngine.UI;
using Component = UnityEngine.Component;

namespace TORBENIA.Util
{
    public static class MonobehaviourHelpers
    {
        /// <summary>
        /// Checks to see if current behaviour has a particular component
        /// </summary>
        /// <typeparam name="T">Type of component to check for</typeparam>
        /// <param name="behaviour">Current behaviour</param>
        public static T CheckComponentExists<T>(this MonoBehaviour behaviour)
           where T : Component
        {
            // The comparison with null uses Unity's overloaded ==, so a destroyed component also
            // counts as missing.
            var component = behaviour.GetComponent<T>();

            if (component == null)
            {
                throw new Exception(string.Format("Component of type '{0}' is missing", typeof(T).ToString()));
            }

            return component;
        }

        /// <summary>
        /// Checks to see if current behaviour has a particular component and populates the serialised reference with it
        /// </summary>
        /// <typeparam name="T">Type of component to check for</typeparam>
        /// <param name="behaviour">Current behaviour</param>
        /// <param name="variable">Serialised reference field to populate</param>
        public static void CheckComponentExists<T>(this MonoBehaviour behaviour, ref T variable)
           where T : Component
        {
            // A reference already assigned in the Inspector is kept; only an empty one is filled
            // from this GameObject.
            if (variable == null)
            {
                variable = behaviour.GetComponent<T>();

                if (variable == null)
                {
                    throw new Exception(string.Format("Component of type '{0}' is missing", typeof(T).ToString()));
                }
            }
        }

        /// <summary>
        /// Checks to see if the reference has been provided for a serialised property
        /// </summary>
        /// <typeparam name="T">Type of reference</typeparam>
        /// <param name="reference">Reference provided</param>
        public static void CheckReferenceSet<T>(this MonoBehaviour behaviour, T reference)
        {
            // T is unconstrained, so for a value type this is never null and never throws; a
            // destroyed Unity object is not caught here because the comparison is on the generic
            // T.
            if (reference == null)
            {
                throw new Exception(string.Format("Reference of type '{0}' is missing", typeof(T).ToString()));
            }
        }

        /// <summary>
        /// Checks to see if one or more reference(s) have been provided for a serialised array property
        /// </summary>
        /// <typeparam name="T">Type of array reference</typeparam>
        /// <param name="arrayReference">Array reference provided</param>
        public static void CheckArrayReferenceSet<T>(this MonoBehaviour behaviour, T[] arrayReference)
        {
            // An empty array fails the same way as an unassigned one; at least one element is
            // required.
            if (arrayReference == null || arrayReference.Length == 0)
            {
                throw new Exception(string.Format("Array reference of type '{0}' is missing or requires at least one reference", typeof(T).ToString()));
            }
        }

        /// <summary>
        /// Checks to see if one or more reference(s) have been provided for a serialised list property
        /// </summary>
        /// <typeparam name="T">Type of list reference</typeparam>
        /// <param name="listReference">List reference provided</param>
        public static void CheckListReferenceSet<T>(this MonoBehaviour behaviour, List<T> listReference)
        {
            if (listReference == null || listReference.Count == 0)
            {
                throw new Exception(string.Format("List reference of type '{0}' is missing or requires at least one reference", typeof(T).ToString()));
            }
        }

        /// <summary>
        /// Checks to see if current behaviour has a child transform component
        /// </summary>
        /// <param name="behaviour">Current behaviour</param>
        /// <param name="childName">Name of the child transform</param>
        public static Transform CheckChildTransformExists(this MonoBehaviour behaviour, string childName)
        {
            // Transform.Find searches direct children by name, or a path written with "/"; it does
            // not search deeper by name alone.
            var childTransform = behaviour.transform.Find(childName);

            if (childTransform == null)
            {
                throw new Exception(string.Format("Child transform '{0}' not found", childName));
            }

            return childTransform;
        }

        /// <summary>
        /// Checks to see if current behaviour has a particular child component
        /// </summary>
        /// <typeparam name="T">Type of component to check for</typeparam>
        /// <param name="behaviour">Current behaviour</param>
        public static T CheckChildComponentExists<T>(this MonoBehaviour behaviour)
        {
            // GetComponentInChildren also checks this GameObject itself and by default skips
            // inactive children.
            T childComponent = behaviour.GetComponentInChildren<T>();

            if (childComponent == null)
            {
                throw new Exception(string.Format("Child component of type '{0}' is missing", typeof(T).ToString()));
            }

            return childComponent;
        }

        /// <summary>
        /// Checks to see if current behaviour has a particular child component and populates the serialised reference with it
        /// </summary>
        /// <typeparam name="T">Type of component to check for</typeparam>
        /// <param name="behaviour">Current behaviour</param>
        public static void CheckChildComponentExists<T>(this MonoBehaviour behaviour, ref T variable)
            where T : Component
        {
            if (variable == null)
            {
                // A value already assigned is kept; only a null one is looked up.
                variable = behaviour.GetComponentInChildren<T>();

                if (variable == null)
                {
                    throw new Exception(string.Format("Child component of type '{0}' is missing", typeof(T).ToString()));
                }
            }
        }

        /// <summary>
        /// Checks to see if current behaviour has particular child components
        /// </summary>
        /// <typeparam name="T">Type of component to check for</typeparam>
        /// <param name="behaviour">Current behaviour</param>
        public static T[] CheckChildComponentsExist<T>(this MonoBehaviour behaviour)
        {
            var childComponents = behaviour.GetComponentsInChildren<T>();

            if (childComponents == null || childComponents.Length == 0)
            {
                throw new Exception(string.Format("Child components of type '{0}' are missing", typeof(T).ToString()));
            }

            return childComponents;
        }

        /// <summary>
        /// Checks to see if current behaviour has a particular parent component
        /// </summary>
        /// <typeparam name="T">Type of component to check for</typeparam>
        /// <param name="behaviour">Current behaviour</param>
        public static T CheckParentComponentExists<T>(this MonoBehaviour behaviour)
        {
            // GetComponentInParent also checks this GameObject first before walking up the
            // parents.
            var parentComponent = behaviour.GetComponentInParent<T>();

            if (parentComponent == null)
            {
                throw new Exception(string.Format("Parent component of type '{0}' is missing", typeof(T).ToString()));
            }

            return parentComponent;
        }
    }
}
