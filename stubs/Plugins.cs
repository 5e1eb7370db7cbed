// Stand-ins for native device plug-ins (not their code): the mail/alert/web-view plug-in
// (EtceteraBinding, EtceteraAndroid) and the Java side of the publisher's Android library reached
// through AndroidJavaClass. They are device screens and services: each call writes what the device
// would show or receive to the console.
using System;

public static class EtceteraBinding
{
	// Whether mail is set up on the device; the host may change it.
	public static bool s_emailAvailable = true;
	public static bool isEmailAvailable() { return s_emailAvailable; }
	public static void showMailComposer(string toAddress, string subject, string body, bool isHTML)
	{
		UnityEngine.Debug.Log("Mail composer: to '" + toAddress + "', subject '" + subject + "', body '" + body + "'");
	}
	public static void showAlertWithTitleMessageAndButton(string title, string message, string buttonTitle)
	{
		UnityEngine.Debug.Log("Alert: " + title + " / " + message + " [" + buttonTitle + "]");
	}
}

public static class EtceteraAndroid
{
	public static void showWebView(string title, string url) { UnityEngine.Debug.Log("Web view: " + url); }
}

namespace UnityEngine
{
	public class AndroidJavaClass : IDisposable
	{
		string m_className;
		public AndroidJavaClass(string className) { m_className = className; }
		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("Java call: " + m_className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
		public void Dispose() { }
	}
}
