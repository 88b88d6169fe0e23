/*
 * Shop option that adds a fixed amount to the max bubble size upgrade on each purchase.
 */
using UnityEngine;

namespace Meta
{
    public class IncreaseMaxBubbleSizeShopOption: BaseMetaShopOption
    {
        [SerializeField]
        private float _increaseAmount;
        public override string GetDescription(PlayerMetaUpgradesData playerMetaUpgradesData)
        {
            return $"Increase max bubble size by {_increaseAmount}";
        }

        public override int GetPrice(PlayerMetaUpgradesData playerMetaUpgradesData)
        {
            // Pricing is linear: with a base of 100, a step of 50 and two earlier purchases, the
            // price is 100 + 50*2 = 200.
            return basePrice + (priceIncreasePerPurchase * playerMetaUpgradesData.IncreaseMaxBubbleSize.AmountBought);
        }

        public override void Apply(PlayerMetaUpgradesData playerMetaUpgradesData)
        {
            // setValue also increments AmountBought, so the next GetPrice is one step higher.
            playerMetaUpgradesData.IncreaseMaxBubbleSize.setValue(playerMetaUpgradesData.IncreaseMaxBubbleSize.Value + _increaseAmount);
        }
    }
}
