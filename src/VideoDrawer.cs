/*
 * Loads a video clip through Addressables from videoFolderPath/key.mp4, points a VideoPlayer at a
 * new render texture the size of rectTransform, and shows that texture in a RawImage. Cancelling
 * the load releases the handle and leaves the view unchanged. A drawn clip's handle and texture
 * are held until the next draw or Clear, which destroys the textures, drops the clip, releases its
 * handle and hides the RawImage.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;
using UnityEngine.Video;
using Cysharp.Text;

namespace IxvoVex.UI
{
    [System.Serializable]
    public class VideoDrawer
    {
        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private VideoPlayer videoPlayer;
        [SerializeField] private RawImage rawImage;
        [SerializeField] private string videoFolderPath;
        private AsyncOperationHandle<VideoClip> clipHandle;
        
        public async UniTask DrawAsync(string key, System.Threading.CancellationToken token)
        {
            // With folder Videos and key intro, the address becomes Videos/intro.mp4.
            string path = ZString.Format("{0}/{1}.mp4", videoFolderPath, key);

            AsyncOperationHandle<VideoClip> handle = Addressables.LoadAssetAsync<VideoClip>(path);
            try
            {
                await handle.WithCancellation(token);
                videoPlayer.clip = handle.Result;
                // A clip drawn before without Clear lets go of its handle here.
                if (clipHandle.IsValid()) { clipHandle.Release(); }
                clipHandle = handle;

                const RenderTextureFormat renderTextureFormat = RenderTextureFormat.ARGB32;
                // The size is cut to whole pixels from sizeDelta, which equals the rect's actual
                // size only when its anchors coincide.
                int width = (int)rectTransform.sizeDelta.x;
                int height = (int)rectTransform.sizeDelta.y;
                // The third argument asks for a 16-bit depth buffer.
                RenderTexture renderTexture = new RenderTexture(width, height, 16, renderTextureFormat);
                
                Object.Destroy(videoPlayer.targetTexture);
                videoPlayer.targetTexture = renderTexture;
                rawImage.texture = renderTexture;
                renderTexture.Release();
                
                rawImage.gameObject.SetActive(true);
            }
            catch (System.OperationCanceledException) {
                handle.Release();
            }
        }

        public void Clear()
        {
            Object.Destroy(videoPlayer.targetTexture);
            videoPlayer.clip = null;
            if (clipHandle.IsValid()) { clipHandle.Release(); }
            
            Object.Destroy(rawImage.texture);
            rawImage.texture = null;
            rawImage.gameObject.SetActive(false);
        }
    }
}
