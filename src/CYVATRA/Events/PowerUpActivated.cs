/*
 * Power-up event adding nothing to the inherited PowerUp reference and its reset.
 */
namespace CYVATRA.Events
{
    public sealed class PowerUpActivated : PowerUpEvent
    {
        public PowerUpActivated()
        {
        }
    }
}
