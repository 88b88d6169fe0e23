/*
 * Meta store panel that takes the place of the in-game UI and lists one purchase row per
 * configured shop option. Rows are created on the first Show, reused afterwards and matched to
 * config.ShopOptions by index. Each row's button goes through HandleOptionPressed, which raises
 * the option-clicked event and then redraws that row from the upgrade data. The close button hides
 * the panel and raises the close event.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Meta;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class MetaStoreView : MonoBehaviour, IMetaStoreViewSubject
    {
        [SerializeField]
        private Button _closeButton;

        [SerializeField]
        private GameObject _optionsRoot;

        [SerializeField]
        private GameObject _storeOptionPrefab;

        [SerializeField]
        private TextMeshProUGUI _currentBalance;

        [SerializeField]
        private GameObject _inGameUi;
        
        /// <summary>
        /// Null until the first Show, which is how Show knows it must build the rows.
        /// </summary>
        [ItemCanBeNull]
        private List<StoreOptionView> _storeOptionViews;
        
        private event IMetaStoreViewSubject.MetaStoreCloseClicked OnCloseClicked;
        private event IMetaStoreViewSubject.MetaStoreOptionClicked OnOptionClicked;
        
        private void Awake()
        {
            _closeButton.onClick.AddListener(HandleCloseClicked);
        }
        
        public void Show(MetaStoreConfig config, PlayerMetaUpgradesData playerMetaUpgradesData)
        {
            _inGameUi.SetActive(false);
            gameObject.SetActive(true);
            _currentBalance.text = playerMetaUpgradesData.TotalScore.ToString();

            // Rows are built only once; later Show calls only re-initialise them, so the row count
            // stays at the option count seen on the first call.
            if (_storeOptionViews == null)
            {
                _storeOptionViews = new List<StoreOptionView>();
                for (int i = 0; i < config.ShopOptions.Count; i++)
                {
                    var instantiatedStoreOption = Instantiate(_storeOptionPrefab, _optionsRoot.transform);
                    var storeOptionView = instantiatedStoreOption.GetComponent<StoreOptionView>();
                    _storeOptionViews.Add(storeOptionView);
                }
            }

            for (int i = 0; i < _storeOptionViews.Count; i++)
            {
                var storeOptionView = _storeOptionViews[i];
                var option = config.ShopOptions[i];
                // A copy of i is made on each iteration, so each row's callback holds its own
                // index rather than the loop variable's final value.
                int copiedIndex = i;
                // init replaces the row's earlier listener, so reopening the store does not stack
                // callbacks. The callback captures the upgrade data passed to this Show call.
                storeOptionView.init(
                    option.GetDescription(playerMetaUpgradesData), 
                    option.GetPrice(playerMetaUpgradesData),
                    () => HandleOptionPressed(option, copiedIndex, playerMetaUpgradesData));
            }
        }

        public void Hide()
        {
            _inGameUi.SetActive(true);
            gameObject.SetActive(false);
        }

        public void SetCurrentBalance(int balance)
        {
            _currentBalance.text = balance.ToString();
        }

        public void RegisterToMetaStoreClosedClicked(IMetaStoreViewSubject.MetaStoreCloseClicked handler)
        {
            OnCloseClicked += handler;
        }

        public void UnRegisterToMetaStoreClosedClicked(IMetaStoreViewSubject.MetaStoreCloseClicked handler)
        {
            OnCloseClicked -= handler;
        }

        public void RegisterToOptionClicked(IMetaStoreViewSubject.MetaStoreOptionClicked handler)
        {
            OnOptionClicked += handler;
        }

        public void UnRegisterToOptionClicked(IMetaStoreViewSubject.MetaStoreOptionClicked handler)
        {
            OnOptionClicked -= handler;
        }

        private void HandleCloseClicked()
        {
            Hide();
            OnCloseClicked?.Invoke();
        }

        private void HandleOptionPressed(BaseMetaShopOption shopOption, int index, PlayerMetaUpgradesData playerMetaUpgradesData)
        {
            // Listeners are invoked before the row is read back, so any change they make to the
            // upgrade data, such as a purchase, shows up in the new price and description.
            OnOptionClicked?.Invoke(shopOption);
            
            var storeOptionView = _storeOptionViews[index];
            int price = shopOption.GetPrice(playerMetaUpgradesData);
            string description = shopOption.GetDescription(playerMetaUpgradesData);
            storeOptionView.ChangeValues(description, price);
        }
    }
}
