/*
 * Adds one to the player's current score for each fish-captured event and shows the new total.
 * Init subscribes to the capture subject and OnDestroy unsubscribes, so Init must run before the
 * object is destroyed.
 */
using Meta;
using Player;
using UnityEngine;

public class ScoreController : MonoBehaviour
{
    [SerializeField] private ScoreView _scoreView;
    
    private ICaptureSubject _captureSubject;
    private PlayerData _playerData;
    
    public void Init(ICaptureSubject captureSubject, PlayerData playerData)
    {
        _captureSubject = captureSubject;
        _captureSubject.RegisterToFishCaughtEvent(OnFishCaught);
        _playerData = playerData;
    }

    private void OnFishCaught()
    {
        _playerData.CurrentScore++;
        Debug.Log("Fish captured!");
        _scoreView.SetScore(_playerData.CurrentScore);
    }

    private void OnDestroy()
    {
        _captureSubject.UnRegisterToFishCaughtEvent(OnFishCaught);
    }
}
