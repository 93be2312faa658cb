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
            Run(0.3f);
            Player.Instance.GainGameItem(1, 1500);
            Run(0.3f);
            Player.Instance.GainFoodItem(2, -3);
            Run(0.9f);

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

        private static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.001f; t += 0.1f)
            {
                Engine.Step(0.1f);
            }
        }
    }
}
