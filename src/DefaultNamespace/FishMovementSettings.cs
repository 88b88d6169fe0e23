/*
 * Base fish settings: speed is the x step between waypoints, and flipFrequency is the chance out
 * of 99 that the fish reverses after a path.
 */
using UnityEngine;

namespace DefaultNamespace
{
    [CreateAssetMenu(fileName = "FishMovementSettings", menuName = "ScriptableObjects/FishMovementSettings/Base", order = 1)]
    public class FishMovementSettings : ScriptableObject
    {
        [Header("Base Parameters")]
        public float speed = 5f;

        [Range(1, 100)]
        public int flipFrequency = 50;
    }
}
