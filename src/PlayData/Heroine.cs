/*
 * A heroine's like: every LikePerLevel points make a level and every LevelsPerRank levels a rank,
 * so a like of 510 is level 5 and rank 1. GetLikeRankImage takes the rank's image from
 * UISettingData.
 */
using System;
using IxvoVex.GameConfig;
using UnityEngine;

namespace IxvoVex.PlayData
{
    [Serializable]
    public class Heroine
    {
        public const int LikePerLevel = 100;
        public const int LevelsPerRank = 5;

        [SerializeField] private int like;

        public int Like
        {
            get => like;
            internal set => like = value;
        }

        public int LikeRank => GetLikeRank(GetLikeLevel(like));

        public int GetLikeLevel(int like) => like / LikePerLevel;
        public int GetLikeRank(int level) => level / LevelsPerRank;
        public Sprite GetLikeRankImage(int rank) => GameConfigManager.Instance.UISettingData.LikeRankImages[rank];
    }
}
