// Stand-in for Prime31's Facebook plug-in for Android (FacebookAndroid, FacebookAndroidManager): signs in at once, answers MenuDeath.
using UnityEngine;

public static class FacebookAndroid
{
	static string appId;
	static FacebookAndroidManager session; // signed in while its manager object lives: a new process (Engine.Reset) starts signed out

	public static void init(string applicationId)
	{
		appId = applicationId;
		Engine.Print("Facebook: init for app " + applicationId);
	}

	public static bool isSessionValid() { return session != null; }

	public static void showLoginDialog()
	{
		Engine.Print("Facebook: login dialog, " + (appId != null ? "signed in" : "not initialised"));
		if (appId != null) session = PluginAnswer.Later<FacebookAndroidManager>(m => m.loginSucceeded());
		else PluginAnswer.Later<FacebookAndroidManager>(m => m.loginFailed("FacebookAndroid.init was not called"));
	}

	public static void showPostMessageDialogWithOptions(string message, string link, string linkName, string linkToImage, string caption)
	{
		Engine.Print("Facebook: post \"" + message + "\"" + (isSessionValid() ? "" : ", not signed in"));
		if (isSessionValid()) PluginAnswer.Later<FacebookAndroidManager>(m => m.dialogCompleted());
		else PluginAnswer.Later<FacebookAndroidManager>(m => m.dialogFailed("not signed in"));
	}
}

// Receives the plug-in's answers and hands them to MenuDeath (menuInstance, shared with SocialNetworkingManager).
public class FacebookAndroidManager : SocialNetworkingManager
{
	public void loginSucceeded() { if (menuInstance != null) menuInstance.facebookLogin(); }
	public void loginFailed(string error) { if (menuInstance != null) menuInstance.facebookLoginFailed(error); }
	public void dialogCompleted() { if (menuInstance != null) menuInstance.facebookPost(); }
	public void dialogFailed(string error) { if (menuInstance != null) menuInstance.facebookPostFailed(error); }
}
