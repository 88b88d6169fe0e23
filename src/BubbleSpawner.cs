/*
 * Spawns a bubble on blow press, grows it while the button is held and lets it float on release,
 * while holding and movement both drain an oxygen tank. Init applies bought upgrades, then resets
 * the current size and the tank. Each drain raises the oxygen event with the amount, the raw level
 * and a 0 to 1 fraction of the starting tank. _bubble is shared by the three blow handlers, so
 * Held and Released rely on a Pressed having spawned it first.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Infra;
using Player;
using UnityEngine;

public class BubbleSpawner : MonoBehaviour, IOxygenSubject
{
    [SerializeField] private List<Bubble> _bubblePrefabs;
    [SerializeField] private Transform _bubbleSpawnPoint;
    [SerializeField] private float _magnitudeIncreaseRate = 0.1f;
    [SerializeField] private float _minMagnitude = 1f;
    [SerializeField] private float _maxMagnitude = 1f;
    [SerializeField] private float _startingOxygenTank = 100;
    [SerializeField] private float _bubblesOxygenTankDecreaseRate = 10;
    [SerializeField] private float _movementOxygenTankDecreaseRate = 10;


    private Bubble _bubble;
    private float _currentMagnitude = 0;
    private float _currentOxygenLevel;
    
    private event IOxygenSubject.OxygenChangedEvent _oxygenChangedEvent;
    
    private void Awake()
    {
        _currentMagnitude = _minMagnitude;
        _currentOxygenLevel = _startingOxygenTank;

        InputProxyDispatcher.RegisterToBlowBubblePressed(BubbleSpawnHandler);
        InputProxyDispatcher.RegisterToBlowBubbleHeld(BubbleChargeHandler);
        InputProxyDispatcher.RegisterToBlowBubbleReleased(BubbleReleaseHandler);
        InputProxyDispatcher.RegisterToMovementInput(PlayerMovedHandler);
    }

    /// <summary>
    /// Adds the bought upgrades to the sizes and the starting tank and takes them off the drain
    /// rates.
    /// </summary>
    public void Init(PlayerMetaUpgradesData upgradesData)
    {
        _minMagnitude += upgradesData.IncreaseMinBubbleSize.Value;
        _maxMagnitude += upgradesData.IncreaseMaxBubbleSize.Value;
        _startingOxygenTank += upgradesData.IncreasedStartingOxygenTank.Value;
        _bubblesOxygenTankDecreaseRate -= upgradesData.SlowBubblesOxygenTankDecreaseRate.Value;
        _movementOxygenTankDecreaseRate -= upgradesData.SlowMovementOxygenTankDecreaseRate.Value;
        _currentMagnitude = _minMagnitude;
        _currentOxygenLevel = _startingOxygenTank;
    }

    private void Start()
    {
        // Start runs after the Awake calls of the scene's objects, so listeners added during
        // another object's Awake get this full-tank report with delta 0 and normalized 1.
        _oxygenChangedEvent?.Invoke(0, _currentOxygenLevel, 1);
    }

    private void OnDestroy()
    {
        InputProxyDispatcher.UnregisterToBlowBubblePressed(BubbleSpawnHandler);
        InputProxyDispatcher.UnregisterToBlowBubbleHeld(BubbleChargeHandler);
        InputProxyDispatcher.UnregisterToBlowBubbleReleased(BubbleReleaseHandler);
        InputProxyDispatcher.UnregisterToMovementInput(PlayerMovedHandler);

    }

    private void SpawnBubble(float magnitude)
    {
        Bubble bubblePrefab = _bubblePrefabs[UnityEngine.Random.Range(0, _bubblePrefabs.Count)];
        _bubble = Instantiate(bubblePrefab, _bubbleSpawnPoint.position, Quaternion.identity, transform);
        // Blow press passes 0, so a new bubble is invisible until the first held frame scales it.
        _bubble.transform.localScale = Vector3.one * magnitude;
    }

    private void BubbleSpawnHandler()
    {
        SpawnBubble(0);
    }

    private void BubbleChargeHandler()
    {
        // Growth starts from _currentMagnitude, not from the spawned scale of 0. With min 1, max
        // 2, rate 0.1 and a 0.02 s frame, the bubble jumps to 1.002; with the default min and max
        // both 1, it stays at 1.
        _currentMagnitude = Mathf.Min(_maxMagnitude, _currentMagnitude + _magnitudeIncreaseRate * Time.deltaTime);
        _bubble.transform.localScale = Vector3.one * _currentMagnitude;
        ReduceOxygenLevel(Time.deltaTime * _bubblesOxygenTankDecreaseRate);
    }

    private void BubbleReleaseHandler()
    {
        // Detaching from the spawner stops the released bubble from following it, and the size
        // goes back to the minimum for the next bubble.
        _bubble.transform.parent = null;
        _bubble.Float();
        _currentMagnitude = _minMagnitude;
    }

    private void PlayerMovedHandler(float horizontal, float vertical)
    {
        ReduceOxygenLevel(Time.deltaTime * _movementOxygenTankDecreaseRate);
    }

    private void ReduceOxygenLevel(float amount)
    {
        _currentOxygenLevel -= amount;
        // The raw level may drop below zero and is passed on unchanged, but the fraction is
        // floored at 0: level 50 of 100 gives 0.5, and level -5 gives 0.
        float normalizedValue = Mathf.Clamp01(Mathf.Max(_currentOxygenLevel, 0) / _startingOxygenTank);
        _oxygenChangedEvent?.Invoke(amount, _currentOxygenLevel, normalizedValue);
    }

    public void RegisterToOxygenChangedEvent(IOxygenSubject.OxygenChangedEvent handler)
    {
        _oxygenChangedEvent += handler;
    }

    public void UnRegisterToOxygenChangedEvent(IOxygenSubject.OxygenChangedEvent handler)
    {
        _oxygenChangedEvent -= handler;
    }
}
