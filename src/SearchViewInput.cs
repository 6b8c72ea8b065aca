/*
 * Forwards each UI button and value-change event to the injected ISearchListener, using a method
 * of the same name. The ?. operator makes an event that arrives before injection do nothing
 * instead of throwing.
 */
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.UI;
using TMPro;
using UnityEngine;

namespace Evlemex.OpenCoop
{
	public class SearchViewInput : MonoBehaviour
    {
		//  PROPERTIES

		//  FIELDS

		private ISearchListener searchListener;

		//	METHODS

		[Zenject.InjectAttribute]
		public void Inject(ISearchListener searchListener)
		{
			this.searchListener = searchListener;
		}

		public void OnSearchOfflineButton()
        {
			this.searchListener?.OnSearchOfflineButton();
        }

		public void OnCancelOfflineSearchButton()
		{
			this.searchListener?.OnCancelOfflineSearchButton();
		}

		public void OnBackOfflineButton()
		{
			this.searchListener?.OnBackOfflineButton();
		}

		public void OnSearchOnlineButton()
        {
			this.searchListener?.OnSearchOnlineButton();
		}

		public void OnCancelOnlineSearchButton()
        {
			this.searchListener?.OnCancelOnlineSearchButton();
		}

		public void OnBackOnlineButton()
        {
			this.searchListener?.OnBackOnlineButton();
		}

		public void OnCancelAutoCreateButton() 
		{
			this.searchListener?.OnCancelAutoCreateButton();
		}

		public void OnValueChanged() 
		{
			this.searchListener?.OnValueChanged();
		}
	}
}
