/*
 * Routes key presses to registered BaseGameObjects. Each frame, Escape goes to ProcessKey when
 * keys are enabled. ProcessKey asks the objects from the last registered backwards and stops at
 * the first one that reports the key as used. The list is static, so every instance shares it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RenbeDor
{
    public class InputManager : MonoBehaviour
    {
        public static InputManager instance;
        public static bool isKeysEnabled = true;

        static List<BaseGameObject> objects = new List<BaseGameObject>();

        public static void Register(BaseGameObject obj)
        {
            // Destroyed entries compare equal to null, so they are pruned here before the new
            // object is added; registering the same object twice leaves it in the list twice.
            objects.RemoveAll(o => o == null);
            objects.Add(obj);
        }

        void Awake()
        {
            instance = this;
        }

        void Update()
        {
            if (isKeysEnabled && Input.GetKeyDown(KeyCode.Escape))
            {
                this.ProcessKey(KeyCode.Escape);
            }
        }

        /// <summary>
        /// Offers the key to the registered objects, newest first, until one uses it.
        /// </summary>
        public bool ProcessKey(KeyCode key)
        {
            objects.RemoveAll(o => o == null);
            for (int i = objects.Count - 1; i >= 0; i--)
            {
                if (objects[i].ProcessKey(key))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
