/*
 * The selector, the slider item and the slot groups, driven by their public calls and by taps on
 * their ButtonBase, as a player's taps reach them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoVex.Example;
using IxvoVex.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace IxvoVex.Tests
{
    public class ControlTests : SceneTest
    {
        private class Slot : SelectableGUIBase
        {
        }

        /// <summary>Fills dataList, hands each slot its data and wires the slots to OnSelected, as the game's groups do.</summary>
        private class Group : SelectableGUIGroupBase
        {
            /// <summary>
            /// Opens the inherited dataList to the test so it can read each entry's IsSelected.
            /// </summary>
            public List<SelectableGUIData> Data => dataList;

            /// <summary>
            /// Each id is paired with the slot at the same index of itemList, so the test must set
            /// itemList with at least as many slots as ids before calling this.
            /// </summary>
            public void Setup(params int[] itemIds)
            {
                Init();
                for (int i = 0; i < itemIds.Length; i++)
                {
                    dataList.Add(new SelectableGUIData(itemIds[i]));
                    itemList[i].SetData(dataList[i]);
                    itemList[i].NotifySelectedData += OnSelected;
                }
            }
        }

        private class RegisterableSlot : RegisterableGUIBase
        {
        }

        private class RegisterableGroup : RegisterableGUIGroupBase
        {
        }

        /// <summary>
        /// Calls the click handler directly with no pointer data, as a tap on that button would.
        /// </summary>
        private static void Tap(ButtonBase button) => button.OnPointerClick(null);

        [Fact]
        public void HorizontalSelectorMovesOnlyWhenTheTapListenerRunsTheShift()
        {
            HorizontalSelector selector = PopupScene.Add<HorizontalSelector>("Selector");
            TextMeshProUGUI label = PopupScene.Add<TextMeshProUGUI>("Label", selector);
            ButtonBase left = PopupScene.Add<ButtonBase>("Left", selector);
            ButtonBase right = PopupScene.Add<ButtonBase>("Right", selector);
            Engine.SetFields(selector, ("label", label), ("shiftLeftButton", left), ("shiftRightButton", right));
            List<Action> taps = new();
            List<int> values = new();
            selector.NotifyTap += taps.Add;
            selector.NotifyValueChanged += values.Add;
            selector.Init();
            selector.Setup(new List<string> { "a", "b", "c" }, 1);

            // Setup started at index 1, "b"; a right tap only hands a shift action to NotifyTap,
            // so the label keeps "b" until the test runs that action, which moves to index 2, "c",
            // and reports 2 once.
            Tap(right);
            Assert.Equal("b", label.text);
            taps.Single()();
            Assert.Equal(("c", 2), (label.text, values.Single()));

            // Index 2 is the last of three, so a further right tap is expected to raise no second
            // NotifyTap.
            Tap(right);
            Assert.Single(taps);

            // After Clear, Setup with no index is expected to start at the first entry, "d", with
            // both arrow buttons active.
            selector.Clear();
            selector.Setup(new List<string> { "d", "e" });
            Assert.Equal(("d", true, true), (label.text, left.gameObject.activeSelf, right.gameObject.activeSelf));
        }

        [Fact]
        public void SliderItemShowsTheFlooredPercentWhenTheSliderMoves()
        {
            RectTransform rect = PopupScene.Add("Item");
            // The item is off while its fields are filled, so they are already set when
            // SetActive(true) turns it on.
            rect.gameObject.SetActive(false);
            SliderItem item = rect.gameObject.AddComponent<SliderItem>();
            Slider slider = PopupScene.Add<Slider>("Slider", item);
            TextMeshProUGUI label = PopupScene.Add<TextMeshProUGUI>("Label", item);
            Engine.SetFields(item, ("slider", slider), ("label", label), ("typeId", 1));
            item.gameObject.SetActive(true);

            // 0.456 is 45.6 percent, which is floored to 45 and shown with a smaller percent sign.
            slider.value = 0.456f;
            Assert.Equal("45<size=75%> %", label.text);
        }

        [Fact]
        public void SelectableGroupSelectsOneEntryByTapAndResetsWhenItIsTurnedOff()
        {
            Group group = PopupScene.Add<Group>("Group");
            List<SelectableGUIBase> slots = new();
            List<ButtonBase> buttons = new();
            for (int i = 0; i < 3; i++)
            {
                buttons.Add(PopupScene.Add<ButtonBase>($"Slot{i}", group));
                slots.Add(Engine.SetFields(buttons[i].gameObject.AddComponent<Slot>(), ("button", buttons[i])));
            }

            Engine.SetFields(group, ("itemList", slots));
            group.Setup(10, 20, 30);
            List<int> ids = new();
            // Subscribed after Setup, so ids records only the changes that the taps cause.
            group.NotifySelectedItemIdChanged += ids.Add;

            Tap(buttons[1]);
            Tap(buttons[2]);
            // Slot 2's tap moves the selection off slot 1, so only the third entry is expected to
            // be selected.
            Assert.Equal(new[] { false, false, true }, group.Data.Select(d => d.IsSelected));
            // A second tap on the selected entry clears it and reports 0, after the 20 and 30 from
            // the first two taps.
            Tap(buttons[2]);
            Assert.Equal(new[] { 20, 30, 0 }, ids);
        }

        [Fact]
        public void RegisterableGroupFillsSlotsInOrderRemovesByItsButtonAndSelects()
        {
            RegisterableGroup group = PopupScene.Add<RegisterableGroup>("Group");
            List<RegisterableGUIBase> slots = new();
            List<ButtonBase> selects = new();
            List<ButtonBase> removes = new();
            for (int i = 0; i < 3; i++)
            {
                selects.Add(PopupScene.Add<ButtonBase>($"Slot{i}", group));
                removes.Add(PopupScene.Add<ButtonBase>("Remove", selects[i]));
                slots.Add(Engine.SetFields(selects[i].gameObject.AddComponent<RegisterableSlot>(), ("button", selects[i]), ("removeButton", removes[i])));
            }

            Engine.SetFields(group, ("itemList", slots));
            group.Init();
            group.Add(10, 1, false);
            group.Add(20, 2, true);
            // Two adds fill the first two slots in order and leave the third hidden; the remove
            // button shows only for the add whose last argument was true.
            Assert.Equal(new[] { true, true, false }, slots.Select(slot => slot.gameObject.activeSelf));
            Assert.Equal(new[] { false, true }, removes.Take(2).Select(remove => remove.gameObject.activeSelf));

            // Tapping the first slot selects its id, 10; tapping the second slot's remove button
            // then hides that slot.
            Tap(selects[0]);
            Assert.Equal(10, group.SelectedItemId);
            Tap(removes[1]);
            Assert.Equal(new[] { true, false, false }, slots.Select(slot => slot.gameObject.activeSelf));

            // RemoveAtLast takes off 30, the entry added last, which leaves only 10 in DataList.
            group.Add(30, 3, true);
            group.RemoveAtLast();
            Assert.Equal(new[] { 10 }, group.DataList.Select(data => data.ItemId));
        }
    }
}
