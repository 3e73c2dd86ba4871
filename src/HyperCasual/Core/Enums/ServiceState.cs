/*
 * Two states a service can be in: running or paused.
 */
namespace HyperCasual.Core.Enums
{
	public enum ServiceState
	{
		Running,
		Paused
	}
}
