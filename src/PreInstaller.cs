/*
 * Wires the scene's controllers together in Awake from the single PlayerData instance. The bubble
 * spawner gets its upgrades first, then serves as the oxygen subject for the oxygen controller and
 * the run-end controller. The capture controller feeds the score controller, and the run-end
 * controller is passed as the game state source to the album manager and the capture toggler.
 */
using DefaultNamespace;
using Infra;
using Meta;
using Player;
using SceneManagement;
using UI;
using UnityEngine;

public class PreInstaller : MonoBehaviour
{
    [SerializeField] private BubbleSpawner _bubbleSpawner;
    [SerializeField] private CaptureController _captureController;
    [SerializeField] private OxygenController _oxygenController;
    [SerializeField] private ScoreController _scoreController;
    [SerializeField] private RunEndController runEndController;
    [SerializeField] private AlbumManager _albumManager;
    [SerializeField] private CaptureToggler _captureToggler;
    [SerializeField] private ScreenshotManager _screenshotManager;
    [SerializeField] private DefaultNamespace.Player _player;
    [SerializeField] private MetaStoreController _metaStoreController;
    [SerializeField] private RunEndedView _runEndedView;
    [SerializeField] private SpawnerManager _spawnerManager;
    private void Awake()
    {
        var playerData = PlayerData.GetInstance();
        _bubbleSpawner.Init(playerData.UpgradesData);
        _oxygenController.Init(_bubbleSpawner);
        _scoreController.Init(_captureController, playerData);
        _metaStoreController.Init(playerData.UpgradesData);
        runEndController.Init(_bubbleSpawner, _metaStoreController, playerData);
        _albumManager.Init(runEndController);
        _captureToggler.Init(runEndController);
        _runEndedView.Init(_metaStoreController);
        _spawnerManager.Init(_player);
    }
}
