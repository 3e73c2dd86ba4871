/*
 * Declares a contract for types that provide a parameterless Initialize step.
 */
namespace HyperCasual.Core.Interfaces
{
	public interface IInitializable
	{
		void Initialize ();
	}
}
