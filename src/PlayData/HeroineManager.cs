/*
 * Keeps the heroines and their parameters: GainLike adds to a heroine's like and raises
 * NotifyLikeChanged, GainParam changes a parameter and raises NotifyParamChanged, each with the
 * signed change.
 */
using System;
using System.Collections.Generic;
using IxvoVex.UI;
using UnityEngine;

namespace IxvoVex.PlayData
{
    public class HeroineManager : Singleton<HeroineManager>
    {
        [SerializeField] private List<Heroine> heroines;

        private readonly Dictionary<HeroineParam, int> paramValues = new();

        public IReadOnlyList<Heroine> Heroines => heroines;

        public event Action<HeroineGainValueInfo> NotifyLikeChanged;
        public event Action<HeroineParam, int> NotifyParamChanged;

        public int GetParam(HeroineParam param) => paramValues.GetValueOrDefault(param);

        public void GainLike(int id, int value)
        {
            heroines[id].Like += value;
            NotifyLikeChanged?.Invoke(new HeroineGainValueInfo(id, value));
        }

        public void GainParam(HeroineParam param, int value)
        {
            paramValues[param] = GetParam(param) + value;
            NotifyParamChanged?.Invoke(param, value);
        }
    }
}
