/*
 * The engine's part for the popups, as their scene would do it: builds the game's managers and the
 * popup canvas (PopupManager with PopupGainItem and a pool of four rows, PopupMessage with its four
 * windows, PopupTips and PopupHeroineLike with its gauge), sets their serialized fields, and
 * activates the canvas, so that PopupManager.Awake starts the popups. Blank sprites stand in for
 * art.
 */
using System.Collections.Generic;
using System.Linq;
using IxvoVex.GameConfig;
using IxvoVex.PlayData;
using IxvoVex.UI;
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace IxvoVex.Example
{
    /// <summary>
    /// Holds the built popup objects so a caller can raise gains and then read back what each popup
    /// shows; only Build creates one.
    /// </summary>
    public class PopupScene
    {
        /// <summary>
        /// Size of the gain-item row pool; Rows, RowTexts and RowGauges each get this many entries,
        /// index i in each list belonging to row i.
        /// </summary>
        public const int RowCount = 4;

        public PopupManager Manager;
        public readonly List<PopupGainItemEntity> Rows = new();
        public readonly List<TextMeshProUGUI> RowTexts = new();
        public readonly List<Slider> RowGauges = new();
        /// <summary>
        /// Each entry is the window's label object, which is also its content, so its activeSelf
        /// tells whether SetText has shown it; the order is message, notice, subtitles, system.
        /// </summary>
        public readonly List<GameObject> MessageWindows = new();
        public readonly List<TextMeshProUGUI> MessageLabels = new();
        public GameObject LikeContent;
        public Image LikeIcon, LikeRank;
        public Slider LikeGauge;
        public GameObject RankUpParticle;

        /// <summary>Adds a UI object, under parent when one is given.</summary>
        public static RectTransform Add(string name, Component parent = null)
        {
            // Passing RectTransform makes the new object's transform a RectTransform, which the
            // cast below depends on.
            GameObject go = new(name, typeof(RectTransform));
            // A null parent leaves the object at the root of the scene.
            go.transform.SetParent(parent?.transform);
            return (RectTransform)go.transform;
        }

        public static T Add<T>(string name, Component parent = null) where T : Component => Add(name, parent).gameObject.AddComponent<T>();

        /// <summary>
        /// Only the name is set, so printed sprite names and name lookups in the atlas identify it.
        /// </summary>
        private static Sprite Blank(string name) => new() { name = name };

        /// <summary>Heroine i starts with likes[i]; the parameters start at 0.</summary>
        public static PopupScene Build(params int[] likes)
        {
            // All managers share one object, and each Singleton Instance finds its own component
            // there.
            Transform managers = Add<Player>("Managers").transform;
            managers.gameObject.AddComponent<Pub>();
            managers.gameObject.AddComponent<ViewStateManager>();
            managers.gameObject.AddComponent<DialogManager>();
            // Heroine i gets likes[i] as its like, so Build(90, 480) makes heroine 0 with 90 and
            // heroine 1 with 480.
            Engine.SetFields(managers.gameObject.AddComponent<HeroineManager>(),
                ("heroines", likes.Select(like => Engine.SetFields(new Heroine(), ("like", like))).ToList()));
            // One more face icon than there are heroines (face0 to face2 for two heroines), and
            // three rank images: a like of 510 is level 5 and rank 1, so rank1 is picked, and
            // ranks up to 2 need likes below 1500.
            UISettingData settings = Engine.SetFields(ScriptableObject.CreateInstance<UISettingData>(),
                ("faceIcons", Enumerable.Range(0, likes.Length + 1).Select(i => Blank($"face{i}")).ToList()),
                ("likeRankImages", Enumerable.Range(0, 3).Select(i => Blank($"rank{i}")).ToList()));
            Engine.SetFields(managers.gameObject.AddComponent<GameConfigManager>(), ("uiSettingData", settings));

            PopupScene scene = new();
            SpriteAtlas atlas = new();
            // Sprites are named 0 to 9 because PopupItemGUIBase.Setup asks the atlas for the
            // sprite named by the item id, so only ids 0 to 9 have a sprite here.
            for (int id = 0; id < 10; id++)
            {
                atlas.Add(Blank(id.ToString()));
            }

            Transform canvas = Add("PopupCanvas");
            // The canvas stays inactive until every serialized field below is set, so no behaviour
            // under it gets Awake while its references are still null.
            canvas.gameObject.SetActive(false);
            PopupGainItem gainItem = Group<PopupGainItem>("PopupGainItem", canvas);
            for (int i = 0; i < RowCount; i++)
            {
                PopupGainItemEntity row = Add<PopupGainItemEntity>($"Row{i}", gainItem);
                ((RectTransform)row.transform).sizeDelta = new Vector2(400, 60);
                PopupItemGUIBase icon = Add<PopupItemGUIBase>("Icon", row);
                // The dotted path sets the Image inside the icon's nested ImageDrawer.
                Engine.SetFields(icon, ("imageDrawer.image", Add<Image>("Image", icon)), ("spriteAtlas", atlas));
                Slider gauge = Add<Slider>("Gauge", row);
                gauge.maxValue = 100;
                // The gauge runs from 0 to 100, and HeroineParamGUI writes parameter values
                // straight into it.
                HeroineParamGUI param = Engine.SetFields(gauge.gameObject.AddComponent<HeroineParamGUI>(), ("gauge", gauge));
                TextMeshProUGUI text = Add<TextMeshProUGUI>("Value", row);
                // One icon component serves all five ordinary item kinds, while heroine parameters
                // use the gauge's HeroineParamGUI instead.
                Engine.SetFields(row, ("rectTransform", row.transform), ("canvasGroup", row.gameObject.AddComponent<CanvasGroup>()),
                    ("bg", Add<Image>("Bg", row)), ("value", text), ("itemGUI.gameItem", icon), ("itemGUI.costumeItem", icon),
                    ("itemGUI.foodItem", icon), ("itemGUI.gatherItem", icon), ("itemGUI.pubItem", icon), ("itemGUI.heroineParam", param));
                scene.Rows.Add(row);
                scene.RowTexts.Add(text);
                scene.RowGauges.Add(gauge);
            }

            // ToList hands the group its own list, so later changes to Rows do not reach itemList.
            Engine.SetFields(gainItem, ("itemList", scene.Rows.ToList()));

            PopupMessage message = Group<PopupMessage>("PopupMessage", canvas);
            // Each name is both the child object's name and the PopupMessage field that receives
            // that window.
            foreach (string window in new[] { "message", "notice", "subtitles", "system" })
            {
                PopupMessageEntity entity = Add<PopupMessageEntity>(window, message);
                TextMeshProUGUI label = Add<TextMeshProUGUI>("Label", entity);
                label.gameObject.SetActive(false);
                // The inner SetFields returns the entity, which becomes the value of the
                // PopupMessage field named window.
                Engine.SetFields(message, (window, Engine.SetFields(entity, ("content", label.gameObject), ("label", label))));
                scene.MessageWindows.Add(label.gameObject);
                scene.MessageLabels.Add(label);
            }

            PopupHeroineLike heroineLike = Group<PopupHeroineLike>("PopupHeroineLike", canvas);
            scene.LikeContent = Add("Content", heroineLike).gameObject;
            // The like popup starts hidden, so Program's check of activeSelf shows whether it was
            // opened.
            scene.LikeContent.SetActive(false);
            scene.LikeIcon = Add<Image>("Face", scene.LikeContent.transform);
            scene.LikeRank = Add<Image>("Rank", scene.LikeContent.transform);
            scene.LikeGauge = Add<Slider>("Gauge", scene.LikeContent.transform);
            LikeLevelGauge likeGauge = Engine.SetFields(scene.LikeGauge.gameObject.AddComponent<LikeLevelGauge>(), ("slider", scene.LikeGauge));
            scene.RankUpParticle = Add("RankUp", heroineLike).gameObject;
            // The rank-up effect starts off, so being active afterwards means a rank change was
            // shown.
            scene.RankUpParticle.SetActive(false);
            Engine.SetFields(heroineLike, ("gui.content", scene.LikeContent), ("gui.icon", scene.LikeIcon), ("gui.rank", scene.LikeRank),
                ("gui.gauge", likeGauge), ("rankUpDirection.particle", scene.RankUpParticle));

            scene.Manager = Engine.SetFields(canvas.gameObject.AddComponent<PopupManager>(), ("popupGainItem", gainItem),
                ("popupMessage", message), ("popupTips", Group<PopupTips>("PopupTips", canvas)), ("popupHeroineLike", heroineLike));
            // Activating the canvas is the last step, after PopupManager has all four groups.
            canvas.gameObject.SetActive(true);
            return scene;
        }

        /// <summary>
        /// Creates the group under the canvas and sets its canvasGroup field to the CanvasGroup
        /// that GetComponent finds on the group's own object.
        /// </summary>
        private static T Group<T>(string name, Component canvas) where T : PopupGroupBase
        {
            T group = Add<T>(name, canvas);
            return Engine.SetFields(group, ("canvasGroup", group.gameObject.GetComponent<CanvasGroup>()));
        }
    }
}
