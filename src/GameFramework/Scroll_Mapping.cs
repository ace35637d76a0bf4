/*
 * Scrolls this object's material texture sideways as the player moves, which makes a looping
 * scrolling background. Start stores the player's starting position and the material's starting x
 * offset. Each frame the offset is recomputed from how far the player has moved, and any
 * OffsetAction subscriber receives it relative to that starting offset.
 */
using UnityEngine;
using System;

namespace GameFramework
{
    public class Scroll_Mapping : MonoBehaviour
    {
        private PlayerController playerController;
        private Rigidbody2D playerBody2D;
        private CameraController cameraCtrl;
        public float ScrollSpeed = 0.5f;
        private float realScrollSpeed;
        private float Offset;
        public Action<float> OffsetAction;
        private Renderer render;
        Vector3 playerpos;
        float xposs;
        void Start()
        {
            // GameObject.Find returns null when no active object has this exact name, and the
            // GetComponent call would then throw.
            GameObject tempPlayer = GameObject.Find("Player");
            playerController = tempPlayer.GetComponent<PlayerController>();
            playerBody2D = tempPlayer.GetComponent<Rigidbody2D>();


            GameObject tempCamera = GameObject.Find("Main Camera");
            cameraCtrl = tempCamera.GetComponent<CameraController>();
            render = GetComponent<Renderer>();
            playerpos = tempPlayer.transform.position;
            xposs = render.material.mainTextureOffset.x;
        }
        void Update()
        {
            if (playerController == null)
            {
                return;
            }
           
            // Example: player 10 units right of its start with ScrollSpeed 0.5 gives 10 * 0.15 *
            // 0.5 = 0.75.
            Offset = (playerController.transform.position.x - playerpos.x) * 0.15f * ScrollSpeed;
            // The C# float remainder keeps the sign of the distance, so the result lies between -1
            // and 1 and is negative when the player is left of its start.
            Offset %= (float)1;
            render.material.mainTextureOffset = new Vector2(Offset, 0);
            if (OffsetAction != null) {
                OffsetAction(Offset - xposs);
            }
        }
    }
}
