/*
 * Holds the bought upgrade amounts and the score balance shared by the store and gameplay, and
 * raises the balance event from the TotalScore setter. BubbleSpawner.Init reads the upgrade
 * values.
 */
using Meta;

public class PlayerMetaUpgradesData : IMetaUpgradeDataSubject
{
    public PlayerMetaUpgradeProperty<float> IncreaseMinBubbleSize = new PlayerMetaUpgradeProperty<float>();
    public PlayerMetaUpgradeProperty<float> IncreaseMaxBubbleSize = new PlayerMetaUpgradeProperty<float>();
    public PlayerMetaUpgradeProperty<float> IncreasedStartingOxygenTank = new PlayerMetaUpgradeProperty<float>();
    public PlayerMetaUpgradeProperty<float> SlowBubblesOxygenTankDecreaseRate = new PlayerMetaUpgradeProperty<float>();
    public PlayerMetaUpgradeProperty<float> SlowMovementOxygenTankDecreaseRate = new PlayerMetaUpgradeProperty<float>();
    
    private int _totalScore;
    public int TotalScore
    {
        get => _totalScore;
        set
        {
            // The event fires only on a real change: setting 10 over 10 is silent, while going
            // from 10 to 7 sends 7 to every handler.
            int previousValue = _totalScore;
            _totalScore = value;
            if (previousValue != _totalScore)
            {
                _onBalanceChanged?.Invoke(_totalScore);
            }
        }
    }
    
    private event IMetaUpgradeDataSubject.BalanceChangedEvent _onBalanceChanged; 
        
    public void RegisterToBalanceChangedEvent(IMetaUpgradeDataSubject.BalanceChangedEvent balanceChangedEvent)
    {
        _onBalanceChanged += balanceChangedEvent;
    }

    public void UnRegisterToBalanceChangedEvent(IMetaUpgradeDataSubject.BalanceChangedEvent balanceChangedEvent)
    {
        _onBalanceChanged -= balanceChangedEvent;
    }
}
