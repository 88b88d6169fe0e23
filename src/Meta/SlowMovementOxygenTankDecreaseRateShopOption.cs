/*
 * Shop option that adds _decreaseRate to the stored movement oxygen drain upgrade on each
 * purchase.
 */
using UnityEngine;

namespace Meta
{
    public class SlowMovementOxygenTankDecreaseRateShopOption : BaseMetaShopOption
    {
        [SerializeField]
        private float _decreaseRate;
        public override string GetDescription(PlayerMetaUpgradesData playerMetaUpgradesData)
        {
            // The text shows the step for one purchase, not the accumulated total.
            return $"Decrease rate at which oxygen is consumed from moving by {_decreaseRate}";
        }

        public override int GetPrice(PlayerMetaUpgradesData playerMetaUpgradesData)
        {
            // The price tracks only this property's AmountBought: a base of 50 and a step of 25
            // give 75 after one purchase.
            return basePrice + (priceIncreasePerPurchase * playerMetaUpgradesData.SlowMovementOxygenTankDecreaseRate.AmountBought);
        }

        public override void Apply(PlayerMetaUpgradesData playerMetaUpgradesData)
        {
            // Adds the step and records the purchase through setValue.
            playerMetaUpgradesData.SlowMovementOxygenTankDecreaseRate.setValue(playerMetaUpgradesData.SlowMovementOxygenTankDecreaseRate.Value + _decreaseRate);
        }
    }
}
