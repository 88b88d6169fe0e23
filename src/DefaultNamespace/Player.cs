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
            // Mouse Y drives pitch and Mouse X drives yaw, despite the parameter names.
            float horizontal = Input.GetAxis("Mouse Y");
            float vertical = Input.GetAxis("Mouse X");
        
            handleCameraRotation(horizontal, vertical);
        }

        private void Awake()
        {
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
            var positionSwitch = _rigidbody.position + movement * (moveSpeed * Time.deltaTime);

            // Moves that would take the diver below height 1 are dropped entirely, not clamped.
            if (positionSwitch.y >= 1)
            {
                _rigidbody.MovePosition(positionSwitch);
            }
        }

        private void handleCameraRotation(float horizontal, float vertical)
        {
            _xRotation -= horizontal;
            // Pitch and yaw are both held within plus or minus rotationLimit degrees.
            _xRotation = Mathf.Clamp(_xRotation, -rotationLimit, rotationLimit);
        
            _yRotation += vertical;
            _yRotation = Mathf.Clamp(_yRotation, -rotationLimit, rotationLimit);

            cameraTransform.localRotation = Quaternion.Euler(_xRotation, _yRotation, 0f);
        }
    }
}
