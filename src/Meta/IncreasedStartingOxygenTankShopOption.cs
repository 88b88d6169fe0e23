/*
 * Shop option that adds a fixed amount to the starting oxygen tank upgrade per purchase.
 */
using UnityEngine;

namespace Meta
{
    public class IncreasedStartingOxygenTankShopOption : BaseMetaShopOption
    {
        [SerializeField]
        private float _increaseAmount;
        public override string GetDescription(PlayerMetaUpgradesData playerMetaUpgradesData)
        {
            return $"Increase starting oxygen tank by {_increaseAmount}";
        }

        public override int GetPrice(PlayerMetaUpgradesData playerMetaUpgradesData)
        {
            // A new property's AmountBought is 0, so the first purchase costs exactly basePrice
            // and each later one adds priceIncreasePerPurchase.
            return basePrice + (priceIncreasePerPurchase * playerMetaUpgradesData.IncreasedStartingOxygenTank.AmountBought);
        }

        public override void Apply(PlayerMetaUpgradesData playerMetaUpgradesData)
        {
            // Adds to Value and raises the purchase count in one call.
            playerMetaUpgradesData.IncreasedStartingOxygenTank.setValue(playerMetaUpgradesData.IncreasedStartingOxygenTank.Value + _increaseAmount);
        }
    }
}
