/*
 * Power-ups: double jump, parachute, and DealDoubleJumpAndParachute as a separate third value (2).
 */
namespace CYVATRA.PowerUp
{
	public enum PowerUpType
	{
		DoubleJump,
		Parachute,

        DealDoubleJumpAndParachute
    }
}
