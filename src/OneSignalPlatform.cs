/*
 * Platform layer for OneSignal push notifications. It sets log levels, registers for push, sends,
 * gets and deletes tags, passes on app pause changes, requests ids and raises the
 * received-notification event from a JSON string.
 */
using System.Collections.Generic;

public interface OneSignalPlatform
{
	void SetLogLevel(OneSignal.LOG_LEVEL logLevel, OneSignal.LOG_LEVEL visualLevel);

	void RegisterForPushNotifications();

	void SendTag(string tagName, string tagValue);

	void SendTags(IDictionary<string, string> tags);

	void GetTags();

	void DeleteTag(string key);

	void DeleteTags(IList<string> keys);

	void OnApplicationPause(bool paused);

	void IdsAvailable();

	void FireNotificationReceivedEvent(string jsonString, OneSignal.NotificationReceived notificationReceived);
}
