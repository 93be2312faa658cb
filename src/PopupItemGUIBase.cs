/*
 * Draws an item's icon in a popup row: Setup has its ImageDrawer draw the sprite named by the item
 * id from its SpriteAtlas, until the object is destroyed.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.U2D;

namespace IxvoVex.UI
{
    public class PopupItemGUIBase : MonoBehaviour
    {
        [SerializeField] private ImageDrawer imageDrawer;
        [SerializeField] private SpriteAtlas spriteAtlas;

        public virtual void Setup(int itemId, int value = 0)
        {
            imageDrawer.DrawAsync(() => spriteAtlas, itemId.ToString(), this.GetCancellationTokenOnDestroy()).Forget();
        }
    }
}
