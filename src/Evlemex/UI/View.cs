using UnityEngine;

namespace Evlemex.UI
{
	/// <summary>
	/// A screen object: shown and hidden by switching its GameObject on and off.
	/// </summary>
	public class View : MonoBehaviour, IView
	{
		//  METHODS

		public virtual void Show()
		{
			this.gameObject.SetActive(true);
		}

		public virtual void Hide()
		{
			this.gameObject.SetActive(false);
		}
	}
}
