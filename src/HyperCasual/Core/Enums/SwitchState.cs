/*
 * Two states a switch can be in: On, stored as 0, or Off.
 */
namespace HyperCasual.Core.Enums
{
	public enum SwitchState
	{
		On,
		Off
	}
}
