/*
 * Base for a purchasable upgrade that prices itself and applies itself to the player's upgrade
 * data. The shown subclasses price each purchase as basePrice plus priceIncreasePerPurchase times
 * the number of earlier purchases.
 */
using UnityEngine;

namespace Meta
{
    public abstract class BaseMetaShopOption : MonoBehaviour
    {
        [SerializeField]
        protected int basePrice;
        
        [SerializeField]
        protected int priceIncreasePerPurchase;
        
        public abstract string GetDescription(PlayerMetaUpgradesData playerMetaUpgradesData);
        
        public abstract int GetPrice(PlayerMetaUpgradesData playerMetaUpgradesData);

        public abstract void Apply(PlayerMetaUpgradesData playerMetaUpgradesData);
    }
}
