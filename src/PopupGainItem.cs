/*
 * Queues item and heroine-parameter changes reported by Player, Pub and HeroineManager events, and
 * shows them as stacked popups drawn from a fixed pool of PopupGainItemEntity objects. Each frame
 * Update first decides on paging, then moves queued entries into idle entities and re-stacks them.
 * When two or more entries wait at once, the visible popups are cleared and a batch is shown; if
 * more remain than fit, the rest wait for the next page, half the display time later. Entities
 * report their own closing through NotifyClose, which keeps activeItemList in step. Init must run
 * before Update, since it creates the list and the queue.
 */
using System.Collections.Generic;
using System.Linq;
using IxvoVex.EventBus;
using IxvoVex.GameConfig;
using IxvoVex.GameItemDB;
using IxvoVex.PlayData;
using Sirenix.Serialization;
using UnityEngine;

namespace IxvoVex.UI
{
    public class PopupGainItem : PopupGroupBase
    {
        [SerializeField] int spacing = 20;
        [SerializeField] float pagingTime;
        [SerializeField] float displayTime = 2f;
        [SerializeField] List<PopupGainItemEntity> itemList;
        /// <summary>
        /// Replaced with a fresh queue in Init, so whatever is serialized here does not survive
        /// startup.
        /// </summary>
        [OdinSerialize] Queue<QueueItem> queue = new();

        /// <summary>
        /// Entities currently shown, oldest first; entries leave through OnClose, or all at once
        /// when Close clears the list.
        /// </summary>
        List<PopupGainItemEntity> activeItemList;

        /// <summary>
        /// While paging, one pool entity is held back, so a pool of 4 shows 3 per page.
        /// </summary>
        int Max => IsPaging ? VisibleMax : itemList.Count;

        int VisibleMax => itemList.Count - 1; //次表示分を除いた値
        float PagingSettingTime => displayTime / 2;
        bool IsPaging => pagingTime > 0; //ページング中

        public bool IsRunning => activeItemList.Count > 0;

        /// <summary>
        /// Returns the first pooled entity whose GameObject is inactive, as checked with
        /// activeInHierarchy.
        /// </summary>
        PopupGainItemEntity GetIdleItem
        {
            get
            {
                foreach (var item in itemList)
                {
                    if (item.IsActive == false)
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        UISound GetUISound(QueueItem item)
        {
            if (item.itemType == ItemType.房中術)
            {
                return (item.num < 0) ? UISound.房中術忘却 : UISound.房中術;
            }

            // Relies on enum order: every ItemType declared from クエストアイテム to 設計図 counts as an
            // ordinary item, and ヒロインパラメータ or anything outside that range gets no sound here.
            if (item.itemType >= ItemType.クエストアイテム && item.itemType <= ItemType.設計図)
            {
                return (item.num < 0) ? UISound.アイテム消費 : UISound.アイテム取得;
            }

            return UISound.none;
        }

        void OnEnable()
        {
            Player.Instance.NotifyGainGameItem += OnGainGameItem;
            Player.Instance.NotifyGainFoodItem += OnGainFoodItem;
            Player.Instance.NotifyGainCostumeItem += OnGainCostumeItem;
            Pub.Instance.NotifyGainPubItem += OnGainPubItem;
            HeroineManager.Instance.NotifyParamChanged += OnHeroineParamChanged;
        }

        /// <summary>
        /// Disabling here runs OnDisable, so the event handlers are removed while quitting.
        /// </summary>
        void OnApplicationQuit()
        {
            enabled = false;
        }

        void OnDisable()
        {
            Player.Instance.NotifyGainGameItem -= OnGainGameItem;
            Player.Instance.NotifyGainFoodItem -= OnGainFoodItem;
            Player.Instance.NotifyGainCostumeItem -= OnGainCostumeItem;
            Pub.Instance.NotifyGainPubItem -= OnGainPubItem;
            HeroineManager.Instance.NotifyParamChanged -= OnHeroineParamChanged;
        }

        void Update()
        {
            UpdatePagingTime();
            UpdateItem();
        }

        internal override void Init()
        {
            queue = new Queue<QueueItem>();
            activeItemList = new List<PopupGainItemEntity>(itemList.Count);

            foreach (var item in itemList)
            {
                item.Init();
                // Subscribed once per entity; every entity Clear, including closes from its own
                // timer, reports back to OnClose.
                item.NotifyClose += OnClose;
            }
        }

        internal override void Clear()
        {
            queue.Clear();
            pagingTime = 0;
            Close();
        }

        public override void Close()
        {
            activeItemList.Clear();

            foreach (var item in itemList)
            {
                item.Clear();
            }
        }

        /// <summary>
        /// A new entry during paging drops every page still waiting and the popups on screen, so it
        /// starts a fresh batch.
        /// </summary>
        public void Add(ItemType itemType, int itemId, int num = 1)
        {
            if (IsPaging)
            {
                Clear();
            }

            queue.Enqueue(new QueueItem(itemType, itemId, num));
        }

        void UpdatePagingTime()
        {
            if (IsPaging) //ページング中
            {
                pagingTime -= Time.deltaTime;
                if (pagingTime <= 0) //ページング切り替え
                {
                    UpdatePaging();
                }
            }
            else if (queue.Count >= 2) //ページング開始
            {
                // Two or more entries arriving in the same frame first wipe the popups already on
                // screen, even if the batch then fits without paging.
                UpdatePaging();
            }
        }

        void UpdatePaging()
        {
            Close();

            // Example with 4 entities and displayTime 2: 5 queued entries exceed VisibleMax 3, so
            // paging starts with pagingTime 1 and UpdateItem shows 3; one second later the
            // remaining 2 no longer exceed 3, so paging ends and both are shown together.
            if (queue.Count > VisibleMax)
            {
                // The page sound comes from the first entry of the page, whether it is a gain or a
                // loss.
                SoundEventBus.PlayUiSe(GetUISound(queue.Peek()));

                pagingTime = PagingSettingTime;
            }
            else
            {
                pagingTime = 0;
            }
        }

        void UpdateItem()
        {
            while (queue.Count > 0 && activeItemList.Count < Max)
            {
                var item = queue.Dequeue();

                // Only the entry that empties the queue plays a sound, so a batch makes one sound,
                // and a loss at the end of a batch makes none.
                if (queue.Count == 0 && item.num > 0)
                {
                    SoundEventBus.PlayUiSe(GetUISound(item));
                }

                activeItemList.Add(GetIdleItem);

                // Open activates the entity, which takes it out of the idle set that GetIdleItem
                // scans.
                activeItemList.Last().Open(item, displayTime);
            }

            UpdateLayout();
        }

        void UpdateLayout()
        {
            if (IsPaging == false)
            {
                // Without paging, one entity is kept free: the oldest is cleared until fewer than
                // the pool size remain, and each Clear removes it from the list through OnClose,
                // which is what ends this loop.
                while (activeItemList.Count >= itemList.Count)
                {
                    activeItemList[0].Clear();
                }
            }

            for (var i = 0; i < activeItemList.Count; i++)
            {
                var item = activeItemList[i];
                // The newest entry sits at pos 0 (y = 0) and older ones stack upward; with height
                // 60 and spacing 20, the oldest of three goes to y = 160.
                var pos = activeItemList.Count - 1 - i;

                var targetPos = (item.RectTransform.rect.height + spacing) * pos;

                LeanTween.moveY(item.RectTransform, targetPos, 0.2f);
            }
        }

        void OnClose(PopupGainItemEntity item)
        {
            activeItemList.Remove(item);
        }

        void OnGainGameItem(int itemId, int value)
        {
            Add(ItemType.クエストアイテム, itemId, value);
        }

        void OnGainFoodItem(int itemId, int value)
        {
            Add(ItemType.食材アイテム, itemId, value);
        }

        void OnGainCostumeItem(int itemId, int value)
        {
            Add(ItemType.衣装, itemId, value);
        }

        void OnGainPubItem(int itemId, int value)
        {
            Add(ItemType.房中術, itemId, value);
        }

        void OnHeroineParamChanged(HeroineParam paramType, int value)
        {
            Add(ItemType.ヒロインパラメータ, (int)paramType, value);
        }

        /// <summary>
        /// Record of one change; num is signed, and a negative value selects the consume or forget
        /// sounds.
        /// </summary>
        public struct QueueItem
        {
            public readonly ItemType itemType;
            public readonly int itemId;
            public readonly int num;

            public QueueItem(ItemType itemType, int itemId, int num)
            {
                this.itemType = itemType;
                this.itemId = itemId;
                this.num = num;
            }
        }
    }
}
