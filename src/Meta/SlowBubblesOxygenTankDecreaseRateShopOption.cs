/*
 * Shop option that adds _decreaseRate to the stored bubble oxygen drain upgrade on each purchase.
 */
using UnityEngine;

namespace Meta
{
    public class SlowBubblesOxygenTankDecreaseRateShopOption : BaseMetaShopOption
    {
        [SerializeField]
        private float _decreaseRate;
        public override string GetDescription(PlayerMetaUpgradesData playerMetaUpgradesData)
        {
            return $"Decrease rate at which oxygen is consumed from making bubbles by {_decreaseRate}";
        }

        public override int GetPrice(PlayerMetaUpgradesData playerMetaUpgradesData)
        {
            // Pricing is linear, like the other options, but tracks only this property's own
            // purchase count, so buying other upgrades leaves this price unchanged.
            return basePrice + (priceIncreasePerPurchase * playerMetaUpgradesData.SlowBubblesOxygenTankDecreaseRate.AmountBought);
        }

        public override void Apply(PlayerMetaUpgradesData playerMetaUpgradesData)
        {
            // The value adds up across purchases: three purchases at 0.1 from a start of 0 leave
            // about 0.3.
            playerMetaUpgradesData.SlowBubblesOxygenTankDecreaseRate.setValue(playerMetaUpgradesData.SlowBubblesOxygenTankDecreaseRate.Value + _decreaseRate);
        }
    }
}
