/*
 * The image and video drawers, with the stand-in sprite atlas and Addressables.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using IxvoVex.Example;
using IxvoVex.UI;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.U2D;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace IxvoVex.Tests
{
    public class DrawerTests : SceneTest
    {
        [Fact]
        public void ImageDrawerShowsTheAtlasSpriteOfTheKeyAndHidesOtherwise()
        {
            Image image = PopupScene.Add<Image>("Image");
            ImageDrawer drawer = Engine.SetFields(new ImageDrawer(), ("image", image));
            SpriteAtlas atlas = new();
            atlas.Add(new Sprite { name = "7" });

            // The getter returns null for three frames, so no sprite is set yet; one frame after
            // it returns the atlas, the sprite for key "7" is shown and the image is active.
            SpriteAtlas loading = null;
            drawer.DrawAsync(() => loading, "7", CancellationToken.None).Forget();
            Run(3);
            Assert.Null(image.sprite);
            loading = atlas;
            Run(1);
            Sprite sprite = image.sprite;
            Assert.Equal(("7", true), (sprite.name, image.gameObject.activeSelf));

            // This draw's getter never gives an atlas, so the image stays as it was until the
            // token is cancelled; one frame later the image is hidden, its sprite is cleared and
            // the earlier sprite tests false, as a destroyed object does.
            CancellationTokenSource cancel = new();
            drawer.DrawAsync(() => null, "7", cancel.Token).Forget();
            Run(3);
            Assert.True(image.gameObject.activeSelf);
            cancel.Cancel();
            Run(1);
            Assert.Equal((false, null, false), (image.gameObject.activeSelf, image.sprite, (bool)sprite));

            // The atlas holds no "8", so the draw is expected to hide the image.
            image.gameObject.SetActive(true);
            drawer.DrawAsync(() => atlas, "8", CancellationToken.None).Forget();
            Run(1);
            Assert.False(image.gameObject.activeSelf);
        }

        [Fact]
        public void VideoDrawerPlaysTheLoadedClipIntoARenderTextureOfTheRectSize()
        {
            VideoPlayer player = PopupScene.Add<VideoPlayer>("Player");
            RawImage rawImage = PopupScene.Add<RawImage>("Screen");
            rawImage.gameObject.SetActive(false);
            // A parentless rect of 320.7 by 180.2 is expected to give a 320 by 180 texture, so the
            // fractions are dropped rather than rounded.
            VideoDrawer drawer = Engine.SetFields(new VideoDrawer(), ("rectTransform", Rect("Rect", null, 320.7f, 180.2f)),
                ("videoPlayer", player), ("rawImage", rawImage), ("videoFolderPath", "Videos"));
            VideoClip clip = new();
            Addressables.Register("Videos/intro.mp4", clip);

            CancellationTokenSource cancel = new();
            drawer.DrawAsync("intro", cancel.Token).Forget();
            // The token is cancelled before any frame runs, so the clip is never set and the raw
            // image stays off.
            cancel.Cancel();
            Run(1);
            Assert.Equal((null, false), (player.clip, rawImage.gameObject.activeSelf));

            drawer.DrawAsync("intro", CancellationToken.None).Forget();
            Run(1);
            RenderTexture texture = (RenderTexture)rawImage.texture;
            Assert.Equal((clip, texture, 320, 180, true), (player.clip, player.targetTexture, texture.width, texture.height, rawImage.gameObject.activeSelf));
            Assert.True(player.clip);

            // Clear is expected to destroy the render texture, unset the clip and the texture,
            // hide the raw image and leave the loaded clip testing false as well.
            drawer.Clear();
            Assert.Equal((false, null, null, false), ((bool)texture, player.clip, rawImage.texture, rawImage.gameObject.activeSelf));
            Assert.False(clip);
        }
    }
}
