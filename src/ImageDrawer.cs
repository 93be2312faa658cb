/*
 * Shows a sprite chosen by key from an atlas after waiting until getSpriteAtlas returns one,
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

        public async UniTask DrawAsync(System.Func<SpriteAtlas> getSpriteAtlas, string key, System.Threading.CancellationToken token)
        {
            try
            {
                await UniTask.WaitWhile(() => getSpriteAtlas() == null, PlayerLoopTiming.Update, token);
                Sprite sprite = getSpriteAtlas().GetSprite(key);
                // Each lookup returns a new copy, so the one shown before is destroyed.
                Object.Destroy(image.sprite);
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
