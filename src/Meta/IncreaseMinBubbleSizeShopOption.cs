/*
 * Shop option that raises the min bubble size upgrade by a fixed amount per purchase.
 */
using UnityEngine;

namespace Meta
{
    public class IncreaseMinBubbleSizeShopOption : BaseMetaShopOption
    {
        [SerializeField]
        private float _increaseAmount;
        public override string GetDescription(PlayerMetaUpgradesData playerMetaUpgradesData)
        {
            return $"Increase min bubble size by {_increaseAmount}";
        }

        public override int GetPrice(PlayerMetaUpgradesData playerMetaUpgradesData)
        {
            // The price grows by one step per purchase: a base of 20 and a step of 10 give 20, 30
            // and 40 for the first three purchases.
            return basePrice + (priceIncreasePerPurchase * playerMetaUpgradesData.IncreaseMinBubbleSize.AmountBought);
        }

        public override void Apply(PlayerMetaUpgradesData playerMetaUpgradesData)
        {
            // Adds to the stored value rather than replacing it; setValue also counts the
            // purchase.
            playerMetaUpgradesData.IncreaseMinBubbleSize.setValue(playerMetaUpgradesData.IncreaseMinBubbleSize.Value + _increaseAmount);
        }
    }
}
