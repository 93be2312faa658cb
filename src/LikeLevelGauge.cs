/*
 * A heroine's like gauge: it shows how far the like is into its level, from 0 to 1. GainValue
 * tweens the like to its new value over fillTime, so the gauge fills and starts again from empty
 * at each level end it passes; Clear stops the tween and empties the gauge.
 */
using IxvoVex.PlayData;
using UnityEngine;
using UnityEngine.UI;

namespace IxvoVex.UI
{
    public class LikeLevelGauge : MonoBehaviour
    {
        [SerializeField] private Slider slider;
        [SerializeField] private float fillTime = 0.5f;

        private Heroine heroine;
        private int like;

        private float LevelProgress(int like) => (float)(like - heroine.GetLikeLevel(like) * Heroine.LikePerLevel) / Heroine.LikePerLevel;

        public void Setup(Heroine heroine, int like)
        {
            this.heroine = heroine;
            this.like = like;
            slider.value = LevelProgress(like);
        }

        public void GainValue(int like)
        {
            LeanTween.value(gameObject, this.like, like, fillTime)
                .setOnUpdate(value => slider.value = LevelProgress((int)value));
            this.like = like;
        }

        public void Clear()
        {
            LeanTween.cancel((RectTransform)transform);
            slider.value = 0;
        }
    }
}
