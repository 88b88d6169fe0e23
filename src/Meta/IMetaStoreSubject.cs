/*
 * Lets handlers subscribe to, and unsubscribe from, a store-closed notification that has no
 * arguments.
 */
namespace Meta
{
    public interface IMetaStoreSubject
    {
        void RegisterToMetaStoreClosed(MetaStoreClosed handler);
        void UnRegisterToMetaStoreClosed(MetaStoreClosed handler);

        public delegate void MetaStoreClosed();
    }
}
