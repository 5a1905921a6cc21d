// Stand-in for the FirstPersonController of Unity's standard assets: only what the game's scripts call.
// It does not walk or look about; it holds the cursor lock while it runs and turns its camera back.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        public MouseLook m_MouseLook = new MouseLook();

        void Update()
        {
            if (m_MouseLook.lockCursor)
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
        }

        // Turns the child camera back to the body's rotation.
        public void ResetCamera()
        {
            GetComponentInChildren<Camera>().transform.rotation = transform.rotation;
        }
    }

    public class MouseLook
    {
        public bool lockCursor = true;

        // Frees the cursor at once; a lock is taken by the controller on its next frame.
        public void SetCursorLock(bool value)
        {
            lockCursor = value;
            if (!value)
            {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
        }
    }
}
