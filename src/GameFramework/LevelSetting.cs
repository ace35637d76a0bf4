/*
 * Applies per-level camera settings. At Start it finds the scene's CameraController and copies
 * this object's speed, x and y offsets and axis locks into it, so values set here in the editor
 * replace the controller's own values for that level. If the scene has no controller, nothing is
 * applied.
 */
using UnityEngine;

namespace GameFramework
{
    public class LevelSetting : MonoBehaviour
    {
        public bool lockedX = false;
        public bool lockedY = false;
        public float cameraSpeed = 0.3f;
        public float cameraOffsetX = 6f;
        public float cameraOffsetY = 2f;

        // Use this for initialization
        void Start()
        {
            CameraController cameraController = GameObject.FindObjectOfType(typeof(CameraController)) as CameraController;
            if (cameraController != null)
            {
                cameraController.cameraSpeed = cameraSpeed;
                cameraController.cameraOffsetX = cameraOffsetX;
                cameraController.cameraOffsetY = cameraOffsetY;

                cameraController.lockedX = lockedX;
                cameraController.lockedY = lockedY;
            }
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
