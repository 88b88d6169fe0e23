/*
 * Polls Unity's legacy Input once per frame and turns it into static C# events. Listeners
 * subscribe through the static Register and Unregister pairs and need no reference to the
 * dispatcher instance. A single static flag mutes all dispatch, for example when a run ends; while
 * it is off, Update returns before any polling and no event fires. Because the events are static,
 * a subscriber that is destroyed without unregistering stays in the invocation list, so
 * AlbumManager unregisters in OnDisable.
 */
using UnityEngine;

namespace Infra
{
    public class InputProxyDispatcher : MonoBehaviour
    {
        /// <summary>
        /// Static, so the setting persists across scene reloads and applies to every dispatcher
        /// instance.
        /// </summary>
        private static bool _shouldDispatchInput = true;
        
        /// <summary>
        /// Each input has its own delegate type and private static event, so only this class can
        /// raise them.
        /// </summary>
        public delegate void OnMovementInput(float horizontal, float vertical);
        private static event OnMovementInput _movementInput;
        
        public delegate void OnLookAroundHeld(float horizontal, float vertical);
        private static event OnLookAroundHeld _lookAroundHeld;
        
        public delegate void OnCapturePressed();
        private static event OnCapturePressed _capturePressed;
        
        public delegate void OnBlowBubblePressed();
        private static event OnBlowBubblePressed _blowBubblePressed;
        
        public delegate void OnBlowBubbleHeld();
        private static event OnBlowBubbleHeld _blowBubbleHeld;
        
        public delegate void OnBlowBubbleReleased();
        private static event OnBlowBubbleReleased _blowBubbleReleased;
        
        public delegate void OnAlbumPressed();
        private static event OnAlbumPressed _albumPressed;

        public delegate void OnCaptureTogglePressed();
        private static event OnCaptureTogglePressed _captureTogglePressed;

        private void Update()
        {
            if (!_shouldDispatchInput)
            {
                return;
            }
            
            // Within a frame, movement is sent first and then the buttons. A Space press fires
            // Pressed and Held in the same frame, because GetKeyDown and GetKey are both true on
            // that frame.
            TryInvokeMovementInput();
            TryInvokeLookAroundHeld();
            TryInvokeCapturePressed();
            TryInvokeBlowBubblePressed();
            TryInvokeBlowBubbleHeld();
            TryInvokeBlowBubbleReleased();
            TryInvokeAlbumPressed();
            TryInvokeCaptureTogglePressed();
        }

        /// <summary>
        /// The flag is read only at the top of Update, so turning it off from inside a handler does
        /// not stop the remaining checks of the current frame.
        /// </summary>
        public static void SetInputDispatchState(bool shouldDispatch)
        {
            _shouldDispatchInput = shouldDispatch;
        }
        
        /// <summary>
        /// Adding the same handler twice makes it run twice per event; one Unregister removes one
        /// copy.
        /// </summary>
        public static void RegisterToMovementInput(OnMovementInput handler)
        {
            _movementInput += handler;
        }

        /// <summary>
        /// Removing a handler that was never added does nothing.
        /// </summary>
        public static void UnregisterToMovementInput(OnMovementInput handler)
        {
            _movementInput -= handler;
        }
        
        public static void RegisterToLookAroundHeld(OnLookAroundHeld handler)
        {
            _lookAroundHeld += handler;
        }

        public static void UnregisterToLookAroundHeld(OnLookAroundHeld handler)
        {
            _lookAroundHeld -= handler;
        }
        
        public static void RegisterToCapturePressed(OnCapturePressed handler)
        {
            _capturePressed += handler;
        }

        public static void UnregisterToCapturePressed(OnCapturePressed handler)
        {
            _capturePressed -= handler;
        }
        
        public static void RegisterToBlowBubblePressed(OnBlowBubblePressed handler)
        {
            _blowBubblePressed += handler;
        }

        public static void UnregisterToBlowBubblePressed(OnBlowBubblePressed handler)
        {
            _blowBubblePressed -= handler;
        }
        
        public static void RegisterToBlowBubbleHeld(OnBlowBubbleHeld handler)
        {
            _blowBubbleHeld += handler;
        }

        public static void UnregisterToBlowBubbleHeld(OnBlowBubbleHeld handler)
        {
            _blowBubbleHeld -= handler;
        }
        
        public static void RegisterToBlowBubbleReleased(OnBlowBubbleReleased handler)
        {
            _blowBubbleReleased += handler;
        }

        public static void UnregisterToBlowBubbleReleased(OnBlowBubbleReleased handler)
        {
            _blowBubbleReleased -= handler;
        }
        
        public static void RegisterToAlbumPressed(OnAlbumPressed handler)
        {
            _albumPressed += handler;
        }

        public static void UnregisterToAlbumPressed(OnAlbumPressed handler)
        {
            _albumPressed -= handler;
        }

        public static void RegisterToCaptureTogglePressed(OnCaptureTogglePressed handler)
        {
            _captureTogglePressed += handler;
        }
        
        public static void UnregisterToCaptureTogglePressed(OnCaptureTogglePressed handler)
        {
            _captureTogglePressed -= handler;
        }
        
        private void TryInvokeMovementInput()
        {
            float horizontal = Input.GetAxis("Horizontal");
            float vertical = Input.GetAxis("Vertical");

            // The event fires only on frames where an axis is non-zero, so listeners get no
            // explicit stop once both axes read exactly 0.
            if (horizontal != 0f || vertical != 0f)
            {
                _movementInput?.Invoke(horizontal, vertical);
            }
        }

        private void TryInvokeLookAroundHeld()
        {
        }

        private void TryInvokeCapturePressed()
        {
            // Mouse button 0 is the primary button, and this fires once per press.
            if (Input.GetMouseButtonDown(0))
            {
                _capturePressed?.Invoke();
            }
        }
        
        private void TryInvokeBlowBubblePressed()
        {
            // Pressed fires only on the frame Space goes down. Held fires on every frame it stays
            // down, including that first frame. Released fires on the frame it comes up.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                _blowBubblePressed?.Invoke();
            }
        }
        
        private void TryInvokeBlowBubbleHeld()
        {
            if (Input.GetKey(KeyCode.Space))
            {
                _blowBubbleHeld?.Invoke();
            }
        }
        
        private void TryInvokeBlowBubbleReleased()
        {
            if (Input.GetKeyUp(KeyCode.Space))
            {
                _blowBubbleReleased?.Invoke();
            }
        }

        private void TryInvokeAlbumPressed()
        {
            // Q is the album key; AlbumManager toggles the album on this event.
            if (Input.GetKeyDown(KeyCode.Q))
            {
                _albumPressed?.Invoke();
            }
        }

        private void TryInvokeCaptureTogglePressed()
        {
            // Mouse button 1 is the secondary button, and this fires once per press.
            if (Input.GetMouseButtonDown(1))
            {
                _captureTogglePressed?.Invoke();
            }
        }
    }
}
