/*
 * Takes a picture when capture is pressed while IsOn is set and the cooldown has passed, and
 * raises the fish-captured event once for each fish seen through a bubble. Fish come from a sphere
 * overlap around the camera, filtered by the camera frustum. Each is then tested by rays from its
 * bounds toward the camera. The screenshot is requested before any fish test runs.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Infra;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class CaptureController : MonoBehaviour, ICaptureSubject
{
    [SerializeField] private ScreenshotManager screenshotManager;
    [SerializeField] private LayerMask _fishesLayer;
    [SerializeField] private LayerMask _bubblesLayer;
    [SerializeField] private Camera _camera;

    [SerializeField] private float _fishesDetectionRadius = 100f;

    [SerializeField] private float cooldown;

    private float _lastCaptureTime;

    public bool IsOn { get; set; }
    private event ICaptureSubject.FishCapturedEvent _fishCapturedEvent;

    private void Awake()
    {
        InputProxyDispatcher.RegisterToCapturePressed(TakePicture);
    }

    private void OnDestroy()
    {
        InputProxyDispatcher.UnregisterToCapturePressed(TakePicture);
    }

    private void TakePicture()
    {
        // Cooldown is measured from the last accepted capture: with cooldown 2 and a capture at 10
        // s, a press at 11 s is ignored and one at 12 s goes through. Since _lastCaptureTime
        // starts at 0, presses before Time.time reaches the cooldown are ignored too.
        if (!IsOn || Time.time - _lastCaptureTime < cooldown)
        {
            return;
        }

        _lastCaptureTime = Time.time;
        screenshotManager.TakeScreenshot(cooldown);

        foreach (var fish in GetAllVisibleFishes())
        {
            if (IsFishVisibleThroughBubble(fish))
            {
                _fishCapturedEvent?.Invoke();
            }
        }
    }

    /// <summary>
    /// Enumerated lazily, so the overlap and frustum test run only when TakePicture's loop starts.
    /// A fish without a Renderer is skipped because it has no bounds to test against the frustum.
    /// </summary>
    private IEnumerable<Collider> GetAllVisibleFishes()
    {
        var detectedFishes = Physics.OverlapSphere(
            _camera.transform.position,
            _fishesDetectionRadius,
            _fishesLayer);
        
        var frustumPlanes = GeometryUtility.CalculateFrustumPlanes(_camera); // returns array
        
        foreach (Collider fish in detectedFishes)
        {
            // Get the fish's renderer (to use its bounds)
            Renderer fishRenderer;
            if (!fish.TryGetComponent(out fishRenderer))
            {
                Debug.Log($"Fish has no renderer.");
                continue; // Skip if there's no renderer
            }
            
            if (GeometryUtility.TestPlanesAABB(frustumPlanes, fishRenderer.bounds))
            {
                yield return fish;
            }
        }
    }

    private bool IsFishVisibleThroughBubble(Collider fish)
    {
        var cameraPosition = _camera.transform.position;
        
        // Tries up to nine points, the centre and the eight box corners, and stops at the first
        // ray that passes the bubble test, so one visible corner is enough.
        foreach (var rayPoint in GetColliderRayPoints(fish))
        {
            float distance = Vector3.Distance(rayPoint, cameraPosition);
            var direction = (cameraPosition - rayPoint).normalized;

            Debug.DrawRay(rayPoint, direction * distance, Color.red, 1f);

            // Each ray starts at the fish point and ends at the camera, so hit distances are
            // measured from the fish side.
            var hits = Physics.RaycastAll(rayPoint, direction, distance);
                
            if (DoesHaveDirectLineOfSight(hits))
            {
                return true;
            }
        }        
    
        return false;
    }

    private IEnumerable<Vector3> GetColliderRayPoints(Collider collider)
    {
        Bounds bounds = collider.bounds;
        yield return collider.transform.position;
        yield return bounds.min;
        yield return bounds.max;
        yield return new Vector3(bounds.min.x, bounds.min.y, bounds.max.z);
        yield return new Vector3(bounds.min.x, bounds.max.y, bounds.min.z);
        yield return new Vector3(bounds.max.x, bounds.min.y, bounds.min.z);
        yield return new Vector3(bounds.max.x, bounds.max.y, bounds.min.z);
        yield return new Vector3(bounds.min.x, bounds.max.y, bounds.max.z);
        yield return new Vector3(bounds.max.x, bounds.min.y, bounds.max.z);
    }

    /// <summary>
    /// Hits are sorted by distance from the ray origin, the fish point, so they run from the fish
    /// toward the camera. The first bubble-layer hit returns true, reaching the camera's own
    /// collider ends the search, and any other collider is passed over. The layer test shifts 1 by
    /// the layer index, so layer 4 checks mask bit 16.
    /// </summary>
    private bool DoesHaveDirectLineOfSight(RaycastHit[] hits)
    {
        // Sort hits by distance
        Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));

        // Check each hit going from camera to fish
        foreach (var hit in hits)
        {
            // If we hit a bubble first, the fish is visible
            if ((1 << hit.collider.gameObject.layer & _bubblesLayer) != 0)  // Check if the hit is on the bubble layer
            {
                return true;
            }

            // If we hit the camera, stop checking
            if (hit.collider.gameObject == _camera.gameObject)
            {
                break;
            }
        }
        
        return false;  // No clear line of sight to the fish
    }

    public void RegisterToFishCaughtEvent(ICaptureSubject.FishCapturedEvent handler)
    {
        _fishCapturedEvent += handler;
    }

    public void UnRegisterToFishCaughtEvent(ICaptureSubject.FishCapturedEvent handler)
    {
        _fishCapturedEvent -= handler;
    }
}
