/*
 * Lets handlers subscribe to balance changes. Each notification carries the current balance as an
 * int.
 */
namespace Meta
{
    public interface IMetaUpgradeDataSubject
    {
        public delegate void BalanceChangedEvent(int currentBalance);

        void RegisterToBalanceChangedEvent(BalanceChangedEvent balanceChangedEvent);
        void UnRegisterToBalanceChangedEvent(BalanceChangedEvent balanceChangedEvent);
    }
}
