// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): turns the host's pointer into the touch, swipe
// and double-tap gestures that CharController listens to.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        /// <summary>
        /// The object whose 2D collider is under the finger.
        /// </summary>
        public GameObject pickedObject;
        /// <summary>
        /// Seconds the finger has been held.
        /// </summary>
        public float actionTime;
        /// <summary>
        /// End minus start of the touch, in pixels.
        /// </summary>
        public Vector2 swipeVector;
    }

    public class EasyTouch : MonoBehaviour
    {
        public delegate void TouchHandler(Gesture gesture);

        public static event TouchHandler On_TouchStart, On_TouchDown, On_TouchUp, On_SwipeEnd, On_DoubleTap;

        public float swipeTolerance = 15f;
        public float doubleTapTime = 0.3f;
        public float doubleTapDistance = 30f;

        Vector2 startPos, lastTapPos;
        float actionTime, lastTapTime = float.MinValue;

        void Update()
        {
            Vector2 pos = Input.mousePosition;
            Collider2D picked = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(pos));
            Gesture gesture = new Gesture { pickedObject = picked != null ? picked.gameObject : null, actionTime = this.actionTime, swipeVector = pos - this.startPos };
            if (Input.GetMouseButtonDown(0))
            {
                this.startPos = pos;
                gesture.actionTime = this.actionTime = 0;
                gesture.swipeVector = new Vector2();
                On_TouchStart?.Invoke(gesture);
                bool isDouble = Time.time - this.lastTapTime <= this.doubleTapTime && (pos - this.lastTapPos).magnitude <= this.doubleTapDistance;
                this.lastTapTime = isDouble ? float.MinValue : Time.time;
                this.lastTapPos = pos;
                if (isDouble)
                {
                    On_DoubleTap?.Invoke(gesture);
                }
            }
            else if (Input.GetMouseButton(0))
            {
                gesture.actionTime = this.actionTime += Time.deltaTime;
                On_TouchDown?.Invoke(gesture);
            }
            if (Input.GetMouseButtonUp(0))
            {
                On_TouchUp?.Invoke(gesture);
                if (gesture.swipeVector.magnitude > this.swipeTolerance)
                {
                    On_SwipeEnd?.Invoke(gesture);
                }
            }
        }
    }
}
