using Meta;
using Player;
using SceneManagment;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SceneManagement
{
    public class RunEndController : MonoBehaviour, IGameStateSubject
    {
        [SerializeField]
        private RunEndedView _runEndedView;

        private IGameStateSubject.GameEndedEvent _gameEndedEvent;
        private IOxygenSubject _oxygenSubject;
        private IMetaStoreSubject _metaStoreSubject;

        private PlayerData _playerData;
        
        /// <summary>
        /// oxygenSubject may be null, in which case no run ends from oxygen;
        /// metaStoreSubject must not be null.
        /// </summary>
        public void Init(IOxygenSubject oxygenSubject, IMetaStoreSubject metaStoreSubject, PlayerData playerData)
        {
            if (oxygenSubject != null)
            {
                oxygenSubject.RegisterToOxygenChangedEvent(OnOxygenChanged);
            }

            _oxygenSubject = oxygenSubject;
            _metaStoreSubject = metaStoreSubject;
            _metaStoreSubject.RegisterToMetaStoreClosed(OnMetaStoreClosed);

            _playerData = playerData;
        }

        /// <summary>
        /// _metaStoreSubject is used without a null check, so Init must run before this
        /// object is disabled.
        /// </summary>
        private void OnDisable()
        {
            _oxygenSubject?.UnRegisterToOxygenChangedEvent(OnOxygenChanged);
            _metaStoreSubject.UnRegisterToMetaStoreClosed(OnMetaStoreClosed);
        }

        private void OnOxygenChanged(float delta, float currentValue, float normalizedValue)
        {
            // The first update that leaves oxygen at or below zero ends the run; EndRun stops
            // listening, so later updates in the same frame do not end it again.
            if (currentValue <= 0f)
            {
                EndRun();
            }
        }

        private void EndRun()
        {
            // Input is stopped first so the player cannot act behind the run-ended screen; it is
            // turned back on only in OnMetaStoreClosed.
            Infra.InputProxyDispatcher.SetInputDispatchState(false);
            _oxygenSubject?.UnRegisterToOxygenChangedEvent(OnOxygenChanged);
            
            // The best score is updated before the run's score is banked; CurrentScore is cleared
            // only when the store closes.
            _playerData.BestScore = Mathf.Max(_playerData.BestScore, _playerData.CurrentScore);

            // The whole run score is added to the store balance, e.g. a balance of 120 and a run
            // of 45 give 165.
            _playerData.UpgradesData.TotalScore += _playerData.CurrentScore;
            
            _runEndedView.Show(_playerData.CurrentScore, _playerData.BestScore);
            _gameEndedEvent?.Invoke();
        }

        private void OnMetaStoreClosed()
        {
            // The score is cleared before the scene reloads so the next run starts from zero.
            _playerData.CurrentScore = 0;
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            // The dispatcher's flag is static, so it keeps its value through the scene reload.
            Infra.InputProxyDispatcher.SetInputDispatchState(true);
        }

        public void RegisterToGameEndedEvent(IGameStateSubject.GameEndedEvent handler)
        {
            _gameEndedEvent += handler;
        }

        public void UnRegisterToGameEndedEvent(IGameStateSubject.GameEndedEvent handler)
        {
            _gameEndedEvent -= handler;
        }
    }
}
