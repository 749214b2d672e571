namespace Vortex.Core
{
	/// <summary>
	/// Interface to updatable objects
	/// </summary>
	public interface IUpdatable
	{
		/// <summary>
		/// Update object time-dependent behavior
		/// </summary>
		/// <param name="timeDelta">Time delta to update on</param>
		void Update(float timeDelta);
	}

}
