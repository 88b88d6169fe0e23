/*
 * Keeps spawnerAmount FishSpawner instances around a centre transform, topping up the list every
 * frame and giving each new spawner the player reference.
 */
using System.Collections.Generic;
using DefaultNamespace;
using UnityEngine;

namespace Fish
{
    public class FishSpawnerManager : MonoBehaviour
    {
        [SerializeField]
        private Transform transform;
        
        [SerializeField]
        private float spawnerRadius;
        
        [SerializeField]
        private int spawnerAmount;
        
        [SerializeField]
        private FishSpawner spawnerPrefab;
        
        [SerializeField]
        private DefaultNamespace.Player player;

        private readonly List<FishSpawner>  _spawners = new List<FishSpawner>();
        
        private void Update()
        {
            RemoveFarSpawners();
            FillSpawners();
        }
        
        private void RemoveFarSpawners()
        {
        }
        
        private void FillSpawners()
        {
            for (int i = _spawners.Count; i < spawnerAmount; i++)
            {
                // Offsets scale with spawnerRadius r: x runs from -0.5r to r, and y from 0.02r-1.2
                // to 0.2r-1.2. z is a whole multiple of r from -2r to 2r, because the int overload
                // of Random.Range excludes its upper bound 3. With r=10 that gives x in -5..10, y
                // in -1.0..0.8 and z one of -20, -10, 0, 10 or 20.
                FishSpawner instantiatedSpawner = Instantiate(spawnerPrefab, transform.position + new Vector3(Random.Range(-0.5f, 1f)*spawnerRadius, Random.Range(0.1f, 1f)*spawnerRadius / 5f - 1.2f, Random.Range(-2, 3)*spawnerRadius), Quaternion.identity);
                instantiatedSpawner.init(player);
                _spawners.Add(instantiatedSpawner);
            }
        }
    }
}
