/*
 * The layout groups and the fitters, run from Refresh, Setup, or the engine's OnEnable and Update.
 */
using System.Collections.Generic;
using IxvoVex.Example;
using IxvoVex.UI;
using TMPro;
using UnityEngine;
using Xunit;

namespace IxvoVex.Tests
{
    /// <summary>
    /// Each test starts from a new scene, builds its layout, then calls Refresh or Setup or steps
    /// frames before checking positions and sizes.
    /// </summary>
    public class LayoutTests : SceneTest
    {
        [Fact]
        public void CenteringLayoutGroupFitsTheRowAndRunsRightToLeftInReverse()
        {
            CenteringLayoutGroup group = PopupScene.Add<CenteringLayoutGroup>("Row");
            Engine.SetFields(group, ("spacing", new Vector2(10, 0)));
            RectTransform first = Rect("A", group, 100, 40);
            // The inactive child is skipped, so its 70 width and its spacing are not counted.
            Rect("Hidden", group, 70, 40).gameObject.SetActive(false);
            RectTransform second = Rect("B", group, 50, 40);

            group.Refresh();
            // 100 + 10 spacing + 50 = 160.
            Assert.Equal(160, ((RectTransform)group.transform).sizeDelta.x);
            Assert.Equal((0f, 0f), (first.anchoredPosition.x, first.pivot.x));
            // B starts after A's width plus the spacing: 100 + 10 = 110.
            Assert.Equal(110, second.anchoredPosition.x);

            Engine.SetFields(group, ("isReverse", true));
            group.Refresh();
            // In reverse, B gets pivot x 1, so its offset measures its right edge, running
            // leftward as -110.
            Assert.Equal((-110f, 1f), (second.anchoredPosition.x, second.pivot.x));
        }

        [Fact]
        public void FlexibleLayoutGroupWrapsRowsAndRunsLeftwardFromARightPivot()
        {
            FlexibleLayoutGroup group = PopupScene.Add<FlexibleLayoutGroup>("Flow");
            RectTransform rect = (RectTransform)group.transform;
            rect.sizeDelta = new Vector2(300, 200);
            List<RectTransform> items = new() { Rect("A", group, 100, 40), Rect("B", group, 100, 40), Rect("C", group, 100, 40) };
            Engine.SetFields(group, ("itemList", items));

            group.Refresh();
            // With the default layout, B sits at 100 + 20 = 120. C would end at 340, past the 300
            // width, so it wraps to y -40, one 40-high row down.
            Assert.Equal((120f, 0f), (items[1].anchoredPosition.x, items[1].anchoredPosition.y));
            Assert.Equal((0f, -40f), (items[2].anchoredPosition.x, items[2].anchoredPosition.y));
            // Anchored at the top, so row offsets grow downward.
            Assert.Equal(1f, items[2].anchorMin.y);

            rect.pivot = new Vector2(1, 1);
            group.Refresh();
            // With a right pivot, the items are placed from the last: C at 0 and B at -120 share
            // the first row, and A wraps to y -40.
            Assert.Equal((0f, -120f, 1f), (items[2].anchoredPosition.x, items[1].anchoredPosition.x, items[1].pivot.x));
            Assert.Equal((0f, -40f), (items[0].anchoredPosition.x, items[0].anchoredPosition.y));

            Engine.SetFields(group, ("verticalAlignment", 2));
            group.Refresh();
            // With the value 2, items anchor at y 0 and rows stack upward, so A's wrapped row sits
            // at 0 and the first row at 40.
            Assert.Equal((40f, 0f, 0f), (items[2].anchoredPosition.y, items[0].anchoredPosition.y, items[0].anchorMin.y));
        }

        [Fact]
        public void GridLayoutGroupCentresFourCellsARowAndCoversTheRowsInUse()
        {
            GridLayoutGroup grid = PopupScene.Add<GridLayoutGroup>("Grid");
            ((RectTransform)grid.transform).sizeDelta = new Vector2(500, 0);
            Engine.SetFields(grid, ("isCenter", true), ("autoSizing", true), ("maxGridCount", 8), ("cellSize", new Vector2(100, 100)));
            List<RectTransform> cells = new();
            for (int i = 0; i < 6; i++)
            {
                cells.Add(Rect($"Cell{i}", grid, 100, 100));
            }

            cells[1].gameObject.SetActive(false);
            grid.Refresh();

            // With cell 1 hidden, five cells are active and fill rows of four from x 20 at a 120
            // pitch: 20, 140, 260, 380. Cell 5 wraps to x 20 on the next row, 140 lower.
            Assert.Equal((20f, -40f), (cells[0].anchoredPosition.x, cells[0].anchoredPosition.y));
            Assert.Equal((140f, 380f), (cells[2].anchoredPosition.x, cells[4].anchoredPosition.x));
            Assert.Equal((20f, -180f), (cells[5].anchoredPosition.x, cells[5].anchoredPosition.y));
            // Two rows in use at a 140 pitch give a height of 280.
            Assert.Equal(280, ((RectTransform)grid.transform).sizeDelta.y);

            cells.ForEach(cell => cell.gameObject.SetActive(false));
            grid.Refresh();
            // With no active cells, the height collapses to 0.
            Assert.Equal(0, ((RectTransform)grid.transform).sizeDelta.y);
        }

        [Fact]
        public void ImageTextPairLayoutGroupMeasuresAfterOneFrameOnTheFirstSetupOnly()
        {
            ImageTextPairLayoutGroup group = PopupScene.Add<ImageTextPairLayoutGroup>("Pair");
            group.gameObject.SetActive(false);
            RectTransform content = Rect("Content", group, 0, 0);
            TextMeshProUGUI label = PopupScene.Add<TextMeshProUGUI>("Label", content);
            label.fontSize = 20;
            Engine.SetFields(group, ("content", content), ("label", label), ("iconWidth", 32f), ("space", 8f));

            group.Setup("abcd");
            // On the first Setup, sizing waits a frame with the object still inactive.
            Assert.Equal((0f, false), (content.sizeDelta.x, group.gameObject.activeSelf));
            Run(1);
            // 80 = icon 32 + space 8 + text 40, and the height takes the 20 font size.
            Assert.Equal((80f, 20f, true), (content.sizeDelta.x, content.sizeDelta.y, group.gameObject.activeSelf));

            group.Setup("ab");
            // A later Setup resizes at once: 32 + 8 + 20 = 60.
            Assert.Equal(60, content.sizeDelta.x);
        }

        [Fact]
        public void FontSizeFitterShrinksHalfwayWhenTheTextIsTallerThanTheRect()
        {
            RectTransform rect = Rect("Text", null, 200, 50);
            TextMeshProUGUI text = rect.gameObject.AddComponent<TextMeshProUGUI>();
            text.text = "two\nlines";
            Engine.SetFields(rect.gameObject.AddComponent<FontSizeFitter>(), ("rectTransform", rect), ("text", text));

            Run(1);
            // After one frame, the two-line text in a 50-high rect has the font size reduced to
            // 32.5.
            Assert.Equal(32.5f, text.fontSize);

            text.text = "one line";
            Run(1);
            // Changing to one line, one frame brings the size to 40, so the size is recomputed
            // each frame from the current text.
            Assert.Equal(40f, text.fontSize);
        }

        [Fact]
        public void RectSizeFitterSizesTheChosenAxisToTheTextWithPadding()
        {
            RectTransform rect = Rect("Box", null, 10, 30);
            rect.gameObject.SetActive(false);
            TextMeshProUGUI text = PopupScene.Add<TextMeshProUGUI>("Label", rect);
            text.text = "hello";
            text.fontSize = 20;
            Engine.SetFields(rect.gameObject.AddComponent<RectSizeFitter>(), ("target", text), ("x", true), ("padding", new Vector2(10, 5)));

            // Fitting runs when the object becomes active.
            rect.gameObject.SetActive(true);
            // Only x is fitted: 50 for the text plus 10 on each side gives 70, while the height
            // keeps 30 and padding y is unused.
            Assert.Equal((70f, 30f), (rect.sizeDelta.x, rect.sizeDelta.y));
        }

        [Theory]
        [InlineData(1920, 1080, 1920, 1080)]
        [InlineData(2560, 1080, 2560, 1080)]
        [InlineData(1440, 1080, 1920, 1440)]
        public void ScreenSizeFitterCoversTheScreen(int screenWidth, int screenHeight, float width, float height)
        {
            Screen.SetResolution(screenWidth, screenHeight, true);
            RectTransform rect = Rect("Fill", null, 0, 0);
            rect.gameObject.AddComponent<ScreenSizeFitter>();

            // The size is the screen size times max(1920/w, 1080/h). For 1440×1080 the factor is
            // 4/3, giving 1920×1440, and a 2560×1080 screen keeps factor 1.
            Assert.Equal((width, height), (rect.sizeDelta.x, rect.sizeDelta.y));
        }
    }
}
