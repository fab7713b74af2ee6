/*
 * Drags a panel sideways with the mouse while swiping is on. SetActiveSwipe(true) stores where the
 * pointer and the panel start. Update then eases the panel's x toward that start x plus the
 * pointer's horizontal offset, and keeps it between leftBorderX and half the screen width.
 */
namespace BraroLia
{
    //Вьюшка.
    using UnityEngine;
    using UnityEngine.UI;

    public class SwipePanelLevel : MonoBehaviour {

        private Transform tr;

        private Vector3 target;
        private Vector3 targetStart;

        private Vector3 posStart;

        public float speed = 1f;

        public bool isOn = false;

        private float px;

        public float leftBorderX;

        private void Awake() {
            tr = GetComponent<Transform>();
        }

        public void SetActiveSwipe(bool b) {
            isOn = b;

            // Turning the swipe off leaves the panel where it is, because Update stops at once.
            // The start values are refreshed only when swiping turns on.
            if (!isOn) return;

            targetStart = Input.mousePosition;

            posStart = tr.position;
            px = tr.position.x;
        }

        private void Update() {
            if (!isOn) return;

            target = posStart + new Vector3((Input.mousePosition - targetStart).x, 0, 0);

            px = Mathf
                .Lerp(px, target.x, Time.deltaTime * speed);

            tr.position = new Vector3(px, tr.position.y, tr.position.z);

            // For example, with Screen.width 1080 the right limit is 540. When the panel goes past
            // a limit, px is reset to that limit, so the next Lerp starts from the clamped spot
            // and not from the overshoot.
            int x = Screen.width / 2;

            if (leftBorderX > tr.position.x) {
                tr.position = new Vector3(leftBorderX, 
                    tr.position.y, tr.position.z);

                px = leftBorderX;
            } else if (tr.position.x > x) {
                tr.position = new Vector3(x, tr.position.y, tr.position.z);
                px = x;
            }
        }
    }
}
