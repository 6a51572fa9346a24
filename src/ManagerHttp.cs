/*
 * Coroutines that wait for a WWW request to finish, then pass its text or bytes to the callback;
 * run them with StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ManagerHttp {

	public static IEnumerator GetText(string url, System.Action<string> callback){
		WWW www = new WWW(url);
		yield return www;
		callback(www.text);
	}

	public static IEnumerator GetBytes(string url, System.Action<byte[]> callback) {
		WWW www = new WWW(url);
		yield return www;
		callback(www.bytes);
	}
}
