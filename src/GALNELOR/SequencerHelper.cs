/*
 * Names of the sequences in the sequence data: the kind of object followed by the sequence type,
 * e.g. "HeroAttack" or "BearAttack1".
 */
namespace GALNELOR
{
    public static class SequencerHelper
    {
        public static string GetHeroSequencerName(SequencerHeroType type)
        {
            return "Hero" + type.ToString();
        }

        public static string GetBearSequencerName(SequencerBearType type)
        {
            return "Bear" + type.ToString();
        }

        public static string GetWitchSequencerName(SequencerWitchType type)
        {
            return "Witch" + type.ToString();
        }

        public static string GetSusliksSequencerName(SequencerSusliksType type)
        {
            return "Susliks" + type.ToString();
        }
    }
}
