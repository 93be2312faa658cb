/*
 * An asset holding the UI's shared art: the heroines' face icons and the like-rank images.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxvoVex.GameConfig
{
    public class UISettingData : ScriptableObject
    {
        [SerializeField] private List<Sprite> faceIcons;
        [SerializeField] private List<Sprite> likeRankImages;

        public IReadOnlyList<Sprite> FaceIcons => faceIcons;
        public IReadOnlyList<Sprite> LikeRankImages => likeRankImages;
    }
}
