// Stand-in for the Prime31 plug-ins: Etcetera (toast, alert, e-mail composer) prints what it would
// show; Facebook is a plain sign-in stand-in that opens a session with the asked permissions,
// raises the events and reports a post through the completion handler.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid {
	public static void showToast(string text, bool useShortDuration) { Host.Say("Toast: " + text); }
	public static void showAlert(string title, string message, string positiveButton) { Host.Say("Alert: " + title + ": " + message + " [" + positiveButton + "]"); }
	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML, string attachmentFilePath = "") {
		Host.Say("E-mail composer: to " + toAddress + ", subject " + subject + ": " + text + (attachmentFilePath == "" ? "" : ", attached " + attachmentFilePath));
	}
}

public enum FacebookSessionDefaultAudience { EVERYONE }

public static class FacebookManager {
	public static event Action sessionOpenedEvent, reauthorizationSucceededEvent;
	internal static void SessionOpened() { if (sessionOpenedEvent != null) sessionOpenedEvent(); }
	internal static void ReauthorizationSucceeded() { if (reauthorizationSucceededEvent != null) reauthorizationSucceededEvent(); }
}

public static class FacebookAndroid {
	static bool session;
	static readonly List<object> permissions = new List<object>();

	public static void init(bool printDebugLogs) { Host.Say("Facebook: init"); }
	public static bool isSessionValid() { return session; }
	public static List<object> getSessionPermissions() { return new List<object>(permissions); }
	public static void loginWithReadPermissions(string[] asked) {
		Host.Say("Facebook: login asking " + string.Join(", ", asked));
		// The session opens at once, raising sessionOpenedEvent inside this call; the real plug-in
		// shows a login and reports later, or fails.
		session = true;
		permissions.AddRange(asked);
		FacebookManager.SessionOpened();
	}
	public static void reauthorizeWithPublishPermissions(string[] asked, FacebookSessionDefaultAudience audience) {
		Host.Say("Facebook: publish permission asking " + string.Join(", ", asked));
		permissions.AddRange(asked);
		FacebookManager.ReauthorizationSucceeded();
	}
}

public class Facebook {
	public static Facebook instance = new Facebook();
	public void postImage(byte[] image, string message, Action<string, object> completionHandler) {
		Host.Say("Facebook: post of a " + image.Length + " byte image: " + message);
		// The handler runs within this call, with a null error and an id made from the message's
		// hash.
		completionHandler(null, "post id " + Math.Abs(message.GetHashCode()));
	}
}

namespace Prime31 {
	public static class Utils {
		public static void logObject(object obj) { Debug.Log(obj); }
	}
}
