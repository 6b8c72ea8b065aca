namespace Evlemex.UI
{
	/// <summary>
	/// Show and Hide are the only members; visibility state lives in the implementer.
	/// </summary>
	public interface IView
	{
		//  METHODS

		void Show();

		void Hide();
	}
}
