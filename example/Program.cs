/*
 * The example: builds the popup scene, raises item gains through Player and a like gain through
 * HeroineManager, runs frames on the stand-in engine, and prints what the popups show.
 */
using System;
using System.Collections.Generic;
using IxvoVex.EventBus;
using IxvoVex.GameConfig;
using IxvoVex.PlayData;
using UnityEngine;

namespace IxvoVex.Example
{
    public static class Program
    {
        public static void Main()
        {
            List<UISound> sounds = new();
            SoundEventBus.NotifyPlayUiSe += sounds.Add;
            PopupScene scene = PopupScene.Build(90, 480);

            HeroineManager.Instance.GainLike(1, 30);
            Run(3);
            Player.Instance.GainGameItem(1, 1500);
            Run(3);
            Player.Instance.GainFoodItem(2, -3);
            Run(9);

            Console.WriteLine("Item popups:");
            for (int i = 0; i < PopupScene.RowCount; i++)
            {
                if (!scene.Rows[i].IsActive) { continue; }
                Vector2 position = ((RectTransform)scene.Rows[i].transform).anchoredPosition;
                Console.WriteLine($"  row {i}: \"{scene.RowTexts[i].text}\" at ({position.x}, {position.y})");
            }

            Console.WriteLine($"Like popup: shown {scene.LikeContent.activeSelf}, face {scene.LikeIcon.sprite.name}, " +
                              $"gauge {scene.LikeGauge.value:0.00}, rank {scene.LikeRank.sprite.name}, effect {scene.RankUpParticle.activeSelf}");
            Console.WriteLine($"Sounds: {string.Join(", ", sounds)}");
        }

        /// <summary>Runs frames of 0.1 s.</summary>
        private static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Step(0.1f);
            }
        }
    }
}
