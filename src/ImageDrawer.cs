/*
 * Shows a sprite chosen by key from an atlas after waiting until the atlas reference is non-null,
 * and clears the image if the token is cancelled instead.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using UnityEngine.U2D;

namespace IxvoVex.UI
{
    [System.Serializable]
    public class ImageDrawer
    {
        [SerializeField] private UnityEngine.UI.Image image;

        public async UniTask DrawAsync(SpriteAtlas spriteAtlas, string key, System.Threading.CancellationToken token)
        {
            try
            {
                await UniTask.WaitWhile(() => spriteAtlas == null, PlayerLoopTiming.Update, token);
                Sprite sprite = spriteAtlas.GetSprite(key);
                image.sprite = sprite;
                // The sprite becomes a bool through Unity's implicit object conversion, so a key
                // the atlas does not contain hides the image.
                image.gameObject.SetActive(sprite);
            }
            catch (System.OperationCanceledException) { Clear(); }
        }

        public void Clear()
        {
            Object.Destroy(image.sprite);
            image.sprite = null;
            image.gameObject.SetActive(false);
        }
    }
}
