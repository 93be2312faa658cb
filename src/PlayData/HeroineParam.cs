/*
 * The heroines' parameters.
 */
namespace IxvoVex.PlayData
{
    public enum HeroineParam
    {
        Stamina,
        Charm,
        Skill,
    }
}
