// Stand-in for the native dialog plug-in: prints the dialog and waits for the host's answer.
using System;
using UnityEngine;

public class DialogManager {
	static DialogManager instance;
	public static DialogManager Instance { get { return instance ?? (instance = new DialogManager()); } }

	string[] labels = { "Yes", "No", "Close" };
	Action<bool> pending;

	public void SetLabel(string decide, string cancel, string close) { labels = new[] { decide, cancel, close }; }
	public void ShowSelectDialog(string title, string message, Action<bool> callback) {
		Host.Say("Dialog: " + title + ": " + message + " [" + labels[0] + "/" + labels[1] + "]");
		pending = callback;
	}

	/// <summary>The host's answer to the open dialog: true for the first button.</summary>
	public void Answer(bool decide) {
		var callback = pending;
		pending = null;
		if (callback != null) callback(decide);
	}
}
