/*
 * Upgrade value paired with a purchase count. Each setValue call counts as one purchase, and Value
 * starts at default(T).
 */
namespace Meta
{
    public class PlayerMetaUpgradeProperty<T>
    {
        public T Value { get; private set; }
        
        public int AmountBought { get; private set; }

        public void setValue(T value)
        {
            Value = value;
            AmountBought++;
        }
    }
}
