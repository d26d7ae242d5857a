using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Fetches a URL on a coroutine of the host and hands the result, or the error, to the handlers
/// together with the caller's download ID.
/// </summary>
public static class BBDownloader
{
	public static void download(MonoBehaviour host, string url, Action<string, WWW> onSuccess, Action<string, string> onError, string downloadID)
	{
		host.StartCoroutine(fetch(url, onSuccess, onError, downloadID));
	}

	private static IEnumerator fetch(string url, Action<string, WWW> onSuccess, Action<string, string> onError, string downloadID)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null) {
			onError(downloadID, www.error);
		} else {
			onSuccess(downloadID, www);
		}
	}
}
