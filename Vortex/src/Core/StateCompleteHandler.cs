namespace Vortex.Core
{
	/// <summary>
	/// State completion delegate - for <see cref="State{T}.OnComplete"/> event
	/// </summary>
	/// <typeparam name="T">State object type</typeparam>
	/// <param name="state">State object reference</param>
	public delegate void StateCompleteHandler<T>(State<T> state);
}
