/*
 * Exposes two view notifications, each with a paired register and unregister method. One is a
 * close click with no arguments, and the other is an option click that carries the chosen
 * BaseMetaShopOption.
 */
using Meta;

namespace UI
{
    public interface IMetaStoreViewSubject
    {
        void RegisterToMetaStoreClosedClicked(MetaStoreCloseClicked handler);
        void UnRegisterToMetaStoreClosedClicked(MetaStoreCloseClicked handler);

        void RegisterToOptionClicked(MetaStoreOptionClicked handler);
        void UnRegisterToOptionClicked(MetaStoreOptionClicked handler);
        public delegate void MetaStoreCloseClicked();
        public delegate void MetaStoreOptionClicked(BaseMetaShopOption shopOption);
    }
}
