using System.Collections.Generic;
using MelriRia;
using UnityEngine;

/// <summary>
/// A request to the game server: its fields are posted as a form to "&lt;server address&gt;/&lt;endpoint&gt;". A field set
/// twice keeps the later value. The reply goes to the completion callback, a failure to the failure callback (if any),
/// before sendRequest returns.
/// </summary>
public class ServerRequest {
	public delegate void OnCompletion(ServerResponse response);

	readonly Dictionary<string, string> fields = new Dictionary<string, string>();

	public static ServerRequest createRequest() {
		return new ServerRequest();
	}

	public void addField(string name, string value) {
		fields[name] = value;
	}

	public void addField(string name, int value) {
		fields[name] = value.ToString();
	}

	public void addFields(Dictionary<string, string> values) {
		foreach (KeyValuePair<string, string> field in values) {
			fields[field.Key] = field.Value;
		}
	}

	public void sendRequest(string endpoint) {
		sendRequest(endpoint, null, null);
	}

	public void sendRequest(string endpoint, OnCompletion onCompletion) {
		sendRequest(endpoint, onCompletion, null);
	}

	public void sendRequest(string endpoint, OnCompletion onCompletion, OnCompletion onFailure) {
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> field in fields) {
			form.AddField(field.Key, field.Value ?? string.Empty);
		}
		WWW www = new WWW(GameConfig.data.SERVER_URL.TrimEnd('/') + "/" + endpoint, form);
		if (www.error != null) {
			LogManager.sharedManager.LogWarnning("Request " + endpoint + " failed: " + www.error);
			if (onFailure != null) {
				onFailure(new ServerResponse(www.text, www.error));
			}
		} else if (onCompletion != null) {
			onCompletion(new ServerResponse(www.text, null));
		}
	}
}
