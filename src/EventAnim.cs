/*
 * Opens the event dialog, then destroys the GameObject that carries this component.
 */
using UnityEngine;

	public class EventAnim : MonoBehaviour
	{
		public void ShowDialog() {
			UIManager.Instance.ShowDialog(DialogName.UIEventDialog);
			NGUITools.Destroy(gameObject);
		}
	}
