/*
 * Power-up event adding nothing to the inherited PowerUp reference and its reset.
 */
namespace CYVATRA.Events
{
    public sealed class PowerUpDeactivated : PowerUpEvent
    {
        public PowerUpDeactivated()
        {
        }
    }
}
