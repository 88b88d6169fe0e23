/*
 * A single store row that shows a description and a price and forwards purchase clicks to a
 * callback.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class StoreOptionView : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI descriptionText;
        
        [SerializeField]
        private TextMeshProUGUI priceText;
        
        [SerializeField]
        private Button purchaseButton;

        public void init(string description, int price, Action onPurchaseCallback)
        {
            descriptionText.text = description;
            priceText.text = price.ToString();
            // Clearing first leaves exactly one callback on the button when a row is initialised
            // again.
            purchaseButton.onClick.RemoveAllListeners();
            purchaseButton.onClick.AddListener(() => onPurchaseCallback());
        }

        /// <summary>
        /// Updates only the text; the purchase callback set by init stays in place.
        /// </summary>
        public void ChangeValues(string description, int price)
        {
            descriptionText.text = description;
            priceText.text = price.ToString();
        }
    }
}
