/*
 * The popups, started by PopupManager.Awake in the example's scene and driven by the game's
 * managers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoVex.EventBus;
using IxvoVex.Example;
using IxvoVex.GameConfig;
using IxvoVex.PlayData;
using IxvoVex.UI;
using UnityEngine;
using Xunit;

namespace IxvoVex.Tests
{
    /// <summary>
    /// Each test builds the popup scene afresh and subscribes to the UI sound event, so the sounds
    /// list holds only what that test caused.
    /// </summary>
    public class PopupTests : SceneTest, IDisposable
    {
        private readonly PopupScene scene;
        /// <summary>
        /// UI sounds raised through SoundEventBus, in the order they were raised, so tests can
        /// check both which sounds played and their sequence.
        /// </summary>
        private readonly List<UISound> sounds = new();

        public PopupTests()
        {
            scene = PopupScene.Build(90, 480);
            // The event is static and outlives the test instance, so Dispose must remove this
            // handler or later tests would keep filling an old list.
            SoundEventBus.NotifyPlayUiSe += sounds.Add;
        }

        public void Dispose()
        {
            SoundEventBus.NotifyPlayUiSe -= sounds.Add;
        }

        /// <summary>
        /// The texts of the active rows in row order, not in the order the gains arrived; inactive
        /// rows are skipped, so closed rows drop out.
        /// </summary>
        private IEnumerable<string> ShownRows => Enumerable.Range(0, PopupScene.RowCount).Where(i => scene.Rows[i].IsActive).Select(i => scene.RowTexts[i].text);

        /// <summary>
        /// The CanvasGroup alphas of the gain-item, message and tips popups, in that order, so one
        /// assertion covers whether all three are hidden.
        /// </summary>
        private IEnumerable<float> Alphas => new Component[] { scene.Manager.PopupGainItem, scene.Manager.PopupMessage, scene.Manager.PopupTips }
            .Select(group => group.gameObject.GetComponent<CanvasGroup>().alpha);

        [Fact]
        public void GainItemShowsEachGainAsARowAndClosesItAfterTheDisplayTime()
        {
            Player.Instance.GainGameItem(1, 1500);
            // 1500 is shown as "x1,500", with a thousands separator and an "x" prefix.
            Run(1, 0.25f);
            Assert.Equal(new[] { "x1,500" }, ShownRows);
            Assert.Equal(new[] { UISound.アイテム取得 }, sounds);

            Player.Instance.GainFoodItem(2, -3);
            Run(1, 0.25f);
            // A loss is drawn in the Down colour and without the "x" prefix.
            Assert.Equal(new[] { "x1,500", $"<color=#{ColorUtility.ToHtmlStringRGB(ColorDefine.Down)}>-3" }, ShownRows);

            // Frames are 0.25 s: the first row opened before the frame ending at 0.25 s. After 2.0
            // s both rows remain, and by 2.25 s the first has closed while the second is still
            // shown.
            Run(6, 0.25f);
            Assert.Equal(2, ShownRows.Count());
            Run(1, 0.25f);
            Assert.Single(ShownRows);
        }

        [Fact]
        public void GainItemPagesWhenMoreGainsArriveThanTheRowsHold()
        {
            for (int id = 1; id <= 5; id++)
            {
                Pub.Instance.GainPubItem(id, 2);
            }

            // Five gains arrive at once, but after one second only three rows are shown.
            Run(4, 0.25f);
            Assert.Equal(new[] { "x2", "x2", "x2" }, ShownRows);
            Run(1, 0.25f);
            // One frame later two rows are shown, matching the two of five gains that did not fit,
            // and the sound has played twice.
            Assert.Equal(2, ShownRows.Count());
            Assert.Equal(new[] { UISound.房中術, UISound.房中術 }, sounds);
        }

        [Fact]
        public void GainItemMovesAHeroineParameterGaugeAfterTheFlash()
        {
            HeroineManager.Instance.GainParam(HeroineParam.Charm, 40);
            // Thirty frames of 0.1 s outlast the first popup's display time, so only the second
            // gain's row is active below.
            Run(30);
            HeroineManager.Instance.GainParam(HeroineParam.Charm, 15);
            Run(1);
            int row = Enumerable.Range(0, PopupScene.RowCount).Single(i => scene.Rows[i].IsActive);
            Assert.Equal(40, scene.RowGauges[row].value);

            // The gauge stays at the old value of 40 for the first four frames, then jumps to 55
            // on the fifth, together with the rise sound.
            Run(3);
            Assert.Equal(40, scene.RowGauges[row].value);
            Run(1);
            Assert.Equal(55, scene.RowGauges[row].value);
            Assert.Equal(UISound.好感度上昇, sounds.Last());
        }

        [Fact]
        public void HeroineLikeFillsTheGaugeFromTheOldLikeAndHidesOnAViewChange()
        {
            HeroineManager.Instance.GainLike(0, 30);
            // The popup opens during GainLike itself, before any frame, with the gauge at the old
            // like of 0.9.
            Assert.Equal((true, "face1", "rank0", 0.9f), (scene.LikeContent.activeSelf, scene.LikeIcon.sprite.name, scene.LikeRank.sprite.name, scene.LikeGauge.value));

            Run(7);
            Assert.Equal(0.2f, scene.LikeGauge.value, 3);
            Run(6);
            // For heroine 0 the rank image stays rank0 and no particle shows, in contrast with
            // heroine 1 in the next test.
            Assert.Equal(("rank0", false), (scene.LikeRank.sprite.name, scene.RankUpParticle.activeSelf));

            ViewStateManager.Instance.ChangeView(ViewStateManager.ViewId.Menu);
            Assert.False(scene.LikeContent.activeSelf);
        }

        [Fact]
        public void HeroineLikeSwapsTheRankImageWithTheEffectWhenTheRankRises()
        {
            HeroineManager.Instance.GainLike(1, 30);
            // The rank image is swapped between frame 11 and frame 13, and the particle starts
            // with it; the popup sound comes before the level-up sound.
            Run(11);
            Assert.Equal("rank0", scene.LikeRank.sprite.name);
            Run(2);
            Assert.Equal(("rank1", true), (scene.LikeRank.sprite.name, scene.RankUpParticle.activeSelf));
            Assert.Equal(new[] { UISound.好感度UPポップ, UISound.好感度LvUP }, sounds);
        }

        [Fact]
        public void HeroineLikeShowsNothingForALossOrInTheFreiView()
        {
            // A negative gain opens nothing, and in the Frei view even a positive gain opens
            // nothing and plays no sound.
            HeroineManager.Instance.GainLike(0, -10);
            ViewStateManager.Instance.ChangeView(ViewStateManager.ViewId.Frei);
            HeroineManager.Instance.GainLike(0, 30);
            Run(3);
            Assert.False(scene.LikeContent.activeSelf);
            Assert.Empty(sounds);
        }

        [Fact]
        public void MessageWritesOneWindowEachAndCloseShutsAll()
        {
            PopupMessage message = scene.Manager.PopupMessage;
            message.SetSubtitlesMessage("subtitle");
            // The windows are ordered message, notice, subtitle, system; each setter activates
            // only its own window.
            Assert.Equal(new[] { false, false, true, false }, scene.MessageWindows.Select(window => window.activeSelf));
            message.SetMessage("message");
            message.SetNoticeMessage("notice");
            message.SetSystemMessage("system");
            Assert.Equal(new[] { "message", "notice", "subtitle", "system" }, scene.MessageLabels.Select(label => label.text));

            message.Close();
            Assert.DoesNotContain(true, scene.MessageWindows.Select(window => window.activeSelf));
        }

        [Fact]
        public void ManagerHidesThePopupsAndHoldsTheirCountdownsWhileADialogIsOpen()
        {
            Player.Instance.GainGameItem(1, 5);
            Run(1);
            DialogManager.Instance.Open();
            // While a dialog is open, all three popups sit at alpha 0, and three seconds pass
            // without the row closing, so its countdown is held.
            Assert.True(scene.Manager.IsBusy);
            Assert.Equal(new[] { 0f, 0f, 0f }, Alphas);
            Run(30);
            Assert.Single(ShownRows);

            DialogManager.Instance.Close();
            Assert.Equal(new[] { 1f, 1f, 1f }, Alphas);
            // The row opened after 0.1 s, and 2.3 more seconds after the dialog closes take it
            // past the 2.0 to 2.25 s point where a row closes.
            Run(23);
            Assert.Empty(ShownRows);
        }

        [Fact]
        public void ManagerClearsThePopupsOnBackTitleOrOnLeavingAnOverlayForAnotherView()
        {
            ViewStateManager views = ViewStateManager.Instance;
            views.ChangeView(ViewStateManager.ViewId.Frei);
            Player.Instance.GainGameItem(1, 5);
            Run(1);
            // Going from Frei to Menu only hides the popups: back in Frei the row is still there.
            // Leaving Menu for Title clears it.
            views.ChangeView(ViewStateManager.ViewId.Menu);
            Assert.Equal(new[] { 0f, 0f, 0f }, Alphas);
            views.ChangeView(ViewStateManager.ViewId.Frei);
            Assert.Single(ShownRows);

            views.ChangeView(ViewStateManager.ViewId.Menu);
            views.ChangeView(ViewStateManager.ViewId.Title);
            Assert.Empty(ShownRows);

            Player.Instance.GainGameItem(1, 5);
            Run(1);
            // BackTitle also clears a row that is showing.
            views.BackTitle();
            Assert.Empty(ShownRows);
        }
    }
}
