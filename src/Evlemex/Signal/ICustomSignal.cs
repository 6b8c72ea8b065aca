namespace Evlemex.Signal
{
	/// <summary>
	/// Marks a class as a signal of the signal system.
	/// </summary>
	public interface ICustomSignal
	{
	}
}
