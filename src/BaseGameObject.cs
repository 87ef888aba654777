using UnityEngine;

namespace RenbeDor
{
    /// <summary>
    /// A script that can take keys: it registers with the InputManager when it wakes.
    /// </summary>
    public class BaseGameObject : MonoBehaviour
    {
        protected virtual void Awake()
        {
            InputManager.Register(this);
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        /// <summary>
        /// Returns true when the key was used, so nobody else is offered it.
        /// </summary>
        public virtual bool ProcessKey(KeyCode key)
        {
            return false;
        }
    }
}
