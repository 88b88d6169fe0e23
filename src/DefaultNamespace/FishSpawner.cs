/*
 * Spawns random fish prefabs in batches at random points inside an ellipsoid around the spawner,
 * waiting a random interval between batches until it is deactivated or destroyed. Start begins
 * spawning, and init supplies the player that each spawned fish receives. Fish spawned before init
 * is called receive a null player. A counter lets only the most recently started loop keep
 * running, and an editor gizmo draws the spawn ellipsoid.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace DefaultNamespace
{
    public class FishSpawner : MonoBehaviour
    {
        [SerializeField] 
        private List<Fish> fishPrefabs = new();
        
        [SerializeField] 
        private int minFishPerSpawn;
        
        [SerializeField] 
        private int maxFishPerSpawn;

        [SerializeField] 
        private float spawnAreaWidth;
    
        [SerializeField] 
        private float spawnAreaHeight;
    
        [SerializeField] 
        private float spawnAreaDepth;
    
        [SerializeField, Range(0.2f, 10f)]
        private float minimumSpawnInterval = 2;
    
        [SerializeField, Range(0.2f,20f)]
        private float maximumSpawnInterval = 5 ;
        
        private Player player;
        
        public Transform Transform { get; private set; }

        private bool isSpawning;
        private int spawnLoop;

        private void Start()
        {
            Transform = transform;
            ActivateSpawner();
        }

        public void init(Player player)
        {
            this.player = player;
        }

        /// <summary>
        /// This guard stops a second call from starting a parallel loop while one is active.
        /// </summary>
        public void ActivateSpawner()
        {
            if (isSpawning)
                return;
            
            isSpawning = true;
            
            SpawnFish().Forget();
        }

        /// <summary>
        /// Only clears the flag, so the running loop exits after its current wait.
        /// </summary>
        public void DeactivateSpawner()
        {
            isSpawning = false;
        }
        
        private async UniTask SpawnFish()
        {
            // A loop started by a later ActivateSpawner supersedes this one.
            int loop = ++spawnLoop;
            // If the spawner is deactivated and reactivated within one wait, the old loop sees
            // isSpawning as true again, but its loop number no longer matches, so it exits.
            while (isSpawning && loop == spawnLoop)
            {
                // The int upper bound is excluded, so the +1 makes the maximum reachable: min 1
                // and max 3 give 1, 2 or 3 fish.
                var numberToSpawn = Random.Range(minFishPerSpawn, maxFishPerSpawn + 1);

                for (int i = 0; i < numberToSpawn; i++)
                {
                    int fishIndex = Random.Range(0, fishPrefabs.Count);

                    var fish = Instantiate(fishPrefabs[fishIndex], RandomSpawnPosition(), Quaternion.identity);
                
                    // pass player in to handle running away on fill
                    fish.init(player);
                }
            
                // destroyCancellationToken cancels the wait when this component is destroyed,
                // ending the loop.
                await UniTask.WaitForSeconds(
                    Random.Range(minimumSpawnInterval, maximumSpawnInterval),
                    cancellationToken: destroyCancellationToken);
            }
        }

        /// <summary>
        /// A point in the unit sphere is scaled per axis, giving a point inside an ellipsoid with
        /// radii width, height and depth around the spawner.
        /// </summary>
        private Vector3 RandomSpawnPosition()
        {
            Vector3 position = Random.insideUnitSphere;

            position = new Vector3(
                position.x * spawnAreaWidth,
                position.y * spawnAreaHeight,
                position.z * spawnAreaDepth
            ) + transform.position;

            return position;
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = new Color(0, 1, 0, 0.3f);
        
            Matrix4x4 oldMatrix = Gizmos.matrix;
        
            Gizmos.matrix = Matrix4x4.TRS(transform.position, Quaternion.identity, Vector3.one);
        
            // Unity's primitive sphere has a radius of 0.5, so doubling the scale makes the drawn
            // radii match the spawn radii.
            Gizmos.DrawWireMesh(CreateScaledSphereMesh(), Vector3.zero, Quaternion.identity, new Vector3(spawnAreaWidth, spawnAreaHeight, spawnAreaDepth) * 2f);

            Gizmos.matrix = oldMatrix;
        }

        /// <summary>
        /// Creates a temporary primitive only to take its shared sphere mesh, then destroys the
        /// object. This runs on every gizmo draw.
        /// </summary>
        Mesh CreateScaledSphereMesh()
        {
            GameObject gameObject = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            Mesh mesh = gameObject.GetComponent<MeshFilter>().sharedMesh;
            DestroyImmediate(gameObject); 

            return mesh;
        }
    }
}
