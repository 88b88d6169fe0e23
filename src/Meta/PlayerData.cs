/*
 * Holds one lazily created, shared record of the player's best and current scores and their meta
 * upgrades, reached through GetInstance.
 */
using UnityEngine;

namespace Meta{
    public class PlayerData{

        private static PlayerData _instance;

        public static PlayerData GetInstance(){
            if (_instance == null){
                _instance = new PlayerData();
            }
            return _instance;
        }
        
        public int BestScore;
        public int CurrentScore;

        public PlayerMetaUpgradesData UpgradesData = new PlayerMetaUpgradesData();
        
        /// <summary>
        /// Private, so GetInstance is the only way to get an instance.
        /// </summary>
        private PlayerData(){ }
    }
}
