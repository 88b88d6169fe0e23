/*
 * Settings asset for the default wandering fish. It adds the per-segment time range, the sine
 * shaping of waypoint heights, and the values that control fleeing from the player.
 */
using DG.Tweening;
using UnityEngine;

namespace DefaultNamespace
{
    [CreateAssetMenu(fileName = "FishDefaultSettings", menuName = "ScriptableObjects/FishMovementSettings/Default", order = 2)]
    public class FishDefaultMovementSettings : FishMovementSettings
    {
        /// <summary>
        /// Multiplied by the segment count, the waypoints less one, to give the path tween length.
        /// </summary>
        [Tooltip("the time between each waypoint")]
        public float minPathDuration = 3f;
        /// <summary>
        /// Upper bound of the per-segment time. Each new path draws one value between min and max
        /// and applies it to every segment.
        /// </summary>
        public float maxPathDuration = 7f;
        
        [Header("sine lerp settings")]
        public float sineWaveMultiplier1 = 1f;
        public float sineWaveMultiplier2 = 1.3f;
        public float sineWaveAmplitude = 2f;

        [Header("Running Away Settings")]
        public bool doesRunAway = true;
        public float RunAwayDistance;
        public float RunAwayTimeSecs;
        /// <summary>
        /// A fish flees once the player is at or below this distance, and keeps fleeing while the
        /// player stays inside it.
        /// </summary>
        public float RunAwayThreshold;
    }
}
