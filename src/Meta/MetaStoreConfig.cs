/*
 * Ordered list of shop options; MetaStoreView matches its rows to it by index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Meta
{
    public class MetaStoreConfig : MonoBehaviour
    {
        public List<BaseMetaShopOption> ShopOptions;
    }
}
