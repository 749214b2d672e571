namespace Vortex.Core.Transitions
{
	/// <summary>
	/// Transition approximation function.
	/// </summary>
	public enum ApproximFunc
	{
		/// <summary>
		/// Square approximation function
		/// </summary>
		Square, 
		
		/// <summary>
		/// Linear approximation function
		/// </summary>
		Linear, 
		
		/// <summary>
		/// Quadratic approximation function.
		/// </summary>
		Quadratic, 
		
		/// <summary>
		/// Cubic approximation function.
		/// </summary>
		Cubic
	};
	
	/// <summary>
	/// Transition completion event - <see cref="Transition.OnComplete"/>
	/// </summary>
	/// <param name="state">Completed transition state</param>
	public delegate void TransitionCompleteHandler( int state );

	/// <summary>
	/// Transition update event - <see cref="Transition.OnUpdate"/>
	/// </summary>
	/// <param name="state">Current transition state</param>
	/// <param name="value">Current transition value in range 0 .. 1</param>
	public delegate void TransitionUpdateHandler(int state, float value);
}
