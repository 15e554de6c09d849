// Stand-ins for the ad, analytics, video-recording and native-dialog plug-ins: each call logs a line.
using System;
using UnityEngine;

/// Stands for the install and session analytics SDK.
public static class FoxPlugin
{
	public static void sendConversion(string name) => Debug.Log("FoxPlugin.sendConversion " + name);
	public static void sendStartSession() => Debug.Log("FoxPlugin.sendStartSession");
}

namespace GreeServiceTracker
{
	/// Stands for the ad tracker.
	public static class ServiceTracker
	{
		public static void SetUserId(string id) => Debug.Log("ServiceTracker.SetUserId " + id);
		public static void ShowInterstitial() => Debug.Log("ServiceTracker.ShowInterstitial");
	}
}

/// Stands for the icon-ad network.
public class AdManager
{
	public void Init() => Debug.Log("AdManager.Init");
	public void ShowIconAd() => Debug.Log("AdManager.ShowIconAd");
	public void HideIconAd() => Debug.Log("AdManager.HideIconAd");
	public void OnApplicationPause(bool paused) => Debug.Log("AdManager.OnApplicationPause " + paused);
	public void OnDisable() => Debug.Log("AdManager.OnDisable");
}

/// Stands for the gameplay video recorder.
public class VideoRecordManager : NullableSingletonMonoBehaviour<VideoRecordManager>
{
	public void StartRecording() => Debug.Log("VideoRecordManager.StartRecording");
	public void StopRecording(int stage, int score) => Debug.Log("VideoRecordManager.StopRecording " + stage + " " + score);
}

/// Stands for the phone's native dialog: it holds the callback until the host answers it.
public class DialogManager
{
	public static readonly DialogManager Instance = new DialogManager();
	private Action<bool> callback;

	public void SetLabel(string yes, string no) => Debug.Log("DialogManager.SetLabel " + yes + " / " + no);

	public void ShowSelectDialog(string message, Action<bool> callback)
	{
		Debug.Log("DialogManager.ShowSelectDialog " + message);
		this.callback = callback;
	}

	public void Answer(bool result)
	{
		Action<bool> answered = callback;
		callback = null;
		answered?.Invoke(result);
	}
}
