/*
 * Shows the end-of-run screen. Show frees and reveals the cursor, hides the in-game UI and fills
 * both score texts. The shop button hides this view and opens the meta store, so Init must set the
 * store controller before that button is pressed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI{
    public class RunEndedView : MonoBehaviour{
        [SerializeField] private Button _toShopButton;
        [SerializeField] private TextMeshProUGUI _runScoreText;
        [SerializeField] private TextMeshProUGUI _bestScoreText;
        [SerializeField] private GameObject InGameUi;
        private MetaStoreController _metaStoreController;

        public void Init(MetaStoreController metaStoreController){
            _metaStoreController = metaStoreController;
        }
        /// <summary>
        /// The listener exists only while the object is active, and OnDisable removes it, so
        /// re-enabling never adds a second one.
        /// </summary>
        private void OnEnable(){
            _toShopButton.onClick.AddListener(TransitionToShop);
        }

        private void OnDisable(){
            _toShopButton.onClick.RemoveListener(TransitionToShop);
        }

        public void Show(int score, int bestScore){
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            InGameUi.SetActive(false);
            this.gameObject.SetActive(true);
            _runScoreText.text = score.ToString();
            _bestScoreText.text = bestScore.ToString();
        }

        public void Hide(){
            this.gameObject.SetActive(false);
        }

        private void TransitionToShop(){
            Hide();
            _metaStoreController.Show();
        }
    }
}
