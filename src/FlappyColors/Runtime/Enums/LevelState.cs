/*
 * Three states a level can be in: locked, unlocked or completed.
 */
namespace FlappyColors.Runtime.Enums
{
	public enum LevelState
	{
		Locked,
		Unlocked,
		Completed
	}
}
