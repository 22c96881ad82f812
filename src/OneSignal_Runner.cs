/*
 * Initializes the OneSignal push SDK once at Start with the inspector app id, registering a
 * notification-opened handler.
 */
using UnityEngine;

public class OneSignal_Runner : MonoBehaviour
{

	public string _appId;

	void Start()
	{
		Init();
	}

	private void Init()
	{
		OneSignal.StartInit(_appId, null).HandleNotificationOpened(HandleNotificationOpened).EndInit();
	}

	private static void HandleNotificationOpened(OSNotificationOpenedResult result)
	{
	}
}
