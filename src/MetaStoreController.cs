/*
 * Connects the meta store view to the player's upgrade data. It shows the store, forwards the
 * view's close click as its own closed event, mirrors balance changes into the view, and sells an
 * option when the balance covers its price. Init must supply the data before Show, a purchase or
 * OnDestroy use it.
 */
using Meta;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MetaStoreController : MonoBehaviour, IMetaStoreSubject
{
    [SerializeField] private MetaStoreConfig _metaStoreConfig;
    [SerializeField] private MetaStoreView _metaStoreView;

    private PlayerMetaUpgradesData _playerMetaUpgradesData;

    private event IMetaStoreSubject.MetaStoreClosed OnMetaStoreClosed; 
    
    private void Awake()
    {
        // View events are subscribed here, before Init, and released in OnDestroy; Init must run
        // before OnDestroy, which uses the upgrades data.
        _metaStoreView.RegisterToMetaStoreClosedClicked(HandleMetaStoreClosed);
        _metaStoreView.RegisterToOptionClicked(HandleOptionClicked);
    }

    private void OnDestroy()
    {
        _playerMetaUpgradesData.UnRegisterToBalanceChangedEvent(HandleBalanceChanged);
        _metaStoreView.UnRegisterToMetaStoreClosedClicked(HandleMetaStoreClosed);
    }
    
    public void Init(PlayerMetaUpgradesData upgradesData)
    {
        _playerMetaUpgradesData = upgradesData;
        // Balance updates reach the view only through this subscription.
        _playerMetaUpgradesData.RegisterToBalanceChangedEvent(HandleBalanceChanged);
    }

    public void Show()
    {
        _metaStoreView.Show(_metaStoreConfig, _playerMetaUpgradesData);
    }
    
    public void RegisterToMetaStoreClosed(IMetaStoreSubject.MetaStoreClosed handler)
    {
        OnMetaStoreClosed += handler;
    }
    
    public void UnRegisterToMetaStoreClosed(IMetaStoreSubject.MetaStoreClosed handler)
    {
        OnMetaStoreClosed -= handler;
    }
    
    private void HandleMetaStoreClosed()
    {
        OnMetaStoreClosed?.Invoke();
    }
    
    private void HandleBalanceChanged(int balance)
    {
        _metaStoreView.SetCurrentBalance(balance);
    }
    
    private void HandleOptionClicked(BaseMetaShopOption shopOption)
    {
        // Buying is all or nothing. With balance 10, a price of 15 is refused, while a price of 8
        // leaves 2; that setter change pushes the new balance to the view before Apply runs.
        if (_playerMetaUpgradesData.TotalScore < shopOption.GetPrice(_playerMetaUpgradesData))
        {
            return;
        }
        
        _playerMetaUpgradesData.TotalScore -= shopOption.GetPrice(_playerMetaUpgradesData);
        shopOption.Apply(_playerMetaUpgradesData);
    }
}
