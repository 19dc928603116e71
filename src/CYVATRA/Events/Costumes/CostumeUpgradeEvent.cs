/*
 * Costume event that also carries a Skill, which the inherited pool reset leaves as it is.
 */
namespace CYVATRA.Events.Costumes
{
    using CYVATRA.Game.Dolphin;

    public sealed class CostumeUpgradeEvent : AbstractCostumeEvent
    {
        public CostumeUpgradeEvent()
        {
        }

        public Skill Skill { get; set; }
    }
}
