/*
 * First-person diver control: the mouse turns the camera within a clamped range, and movement
 * input from the dispatcher moves the rigidbody along the camera's facing.
 */
using Infra;
using UnityEngine;

namespace DefaultNamespace
{
    public class Player : MonoBehaviour
    {
        [SerializeField] 
        private Rigidbody _rigidbody;
        
        public Transform cameraTransform; 
        
        public float moveSpeed = 5f;

        public float rotationLimit = 20f;

        private float _xRotation;
        private float _yRotation;

        private void Start()
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        private void Update()
        {
            // Mouse Y drives pitch and Mouse X drives yaw.
            float pitch = Input.GetAxis("Mouse Y");
            float yaw = Input.GetAxis("Mouse X");
        
            handleCameraRotation(pitch, yaw);
        }

        private void Awake()
        {
            // Registering in Awake is paired with unregistering in OnDestroy, so the dispatcher
            // never keeps a handler for a destroyed player.
            InputProxyDispatcher.RegisterToMovementInput(HandleMovement);
        }

        private void OnDestroy()
        {
            InputProxyDispatcher.UnregisterToMovementInput(HandleMovement);
        }

        private void HandleMovement(float horizontal, float vertical)
        {
            Vector3 forward = cameraTransform.forward;
            Vector3 right = cameraTransform.right;
        
            Vector3 movement = forward * vertical + right * horizontal;
        
            // The handler runs once a frame from the dispatcher's Update, so the step is scaled by
            // the frame time.
            var newPosition = _rigidbody.position + movement * (moveSpeed * Time.deltaTime);

            // A step that would go below y = 1 is dropped entirely rather than clamped, so the
            // player cannot move downward past that height.
            if (newPosition.y >= 1)
            {
                _rigidbody.MovePosition(newPosition);
            }
        }

        private void handleCameraRotation(float pitch, float yaw)
        {
            // Subtracting means moving the mouse up lowers the x angle, which tilts the camera
            // upward.
            _xRotation -= pitch;
            _xRotation = Mathf.Clamp(_xRotation, -rotationLimit, rotationLimit);
        
            _yRotation += yaw;
            // Yaw shares the pitch limit, so with the default of 20 the camera turns at most 20°
            // either side.
            _yRotation = Mathf.Clamp(_yRotation, -rotationLimit, rotationLimit);

            cameraTransform.localRotation = Quaternion.Euler(_xRotation, _yRotation, 0f);
        }
    }
}
