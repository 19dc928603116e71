/*
 * Costume event adding nothing to the inherited CostumeItem and its reset.
 */
namespace CYVATRA.Events.Costumes
{
    using CYVATRA.Game.Costumes;

    public sealed class UnlockCostumeEvent : AbstractCostumeEvent
    {
        public UnlockCostumeEvent()
        {
        }
    }
}
