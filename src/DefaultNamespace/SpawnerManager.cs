/*
 * Passes the player to every spawner listed in the inspector so their fish can react to it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DefaultNamespace
{
    public class SpawnerManager : MonoBehaviour
    {
        [SerializeField] 
        private List<FishSpawner> fishSpawners;
      
        public void Init(Player player)
        {
            foreach (var spawner in fishSpawners)
            {
                spawner.init(player);
            }
        }
    }
}
