// Stand-in for the OneP InfinityScrollView plugin: a list view that builds its items from a prefab under its content.
// Setup(count) gives the content exactly count items (reusing the ones it has, making copies of the prefab, named
// "<prefab name> <index>", for the rest) and calls each item's Reload with its index. Every item exists at once:
// nothing is drawn, so nothing is recycled.
using System.Collections.Generic;
using UnityEngine;

namespace OneP.InfinityScrollView
{
    public class InfinityScrollView : MonoBehaviour
    {
        // The item template: the scene gives an object carrying an InfinityBaseItem (best kept inactive).
        public GameObject itemPrefab;
        // Where the items go: content.GetChild(i) is item i.
        public RectTransform content;

        public void Setup(int count)
        {
            var items = new List<Transform>();
            for (int i = 0; i < content.childCount; i++)
            {
                items.Add(content.GetChild(i));
            }
            for (int i = count; i < items.Count; i++)
            {
                items[i].SetParent(null);
                Destroy(items[i].gameObject);
            }
            for (int i = 0; i < count; i++)
            {
                GameObject item;
                if (i < items.Count)
                {
                    item = items[i].gameObject;
                }
                else
                {
                    item = Instantiate(itemPrefab, content);
                    item.name = itemPrefab.name + " " + i;
                }
                item.SetActive(true);
                InfinityBaseItem baseItem = item.GetComponent<InfinityBaseItem>();
                if (baseItem != null)
                {
                    baseItem.Reload(this, i);
                }
            }
        }
    }

    public class InfinityBaseItem : MonoBehaviour
    {
        public int Index { get; private set; }

        public virtual void Reload(InfinityScrollView _infinity, int _index)
        {
            Index = _index;
        }
    }
}
