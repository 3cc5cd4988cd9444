// Stand-in for Prime31's Facebook plug-in for Android (FacebookAndroid, FacebookAndroidManager): signs in at once, answers MenuDeath.
using UnityEngine;

public static class FacebookAndroid
{
	static string appId;
	static bool sessionValid;

	public static void init(string applicationId)
	{
		appId = applicationId;
		Engine.Print("Facebook: init for app " + applicationId);
	}

	public static bool isSessionValid() { return sessionValid; }

	public static void showLoginDialog()
	{
		sessionValid = appId != null;
		Engine.Print("Facebook: login dialog, " + (sessionValid ? "signed in" : "not initialised"));
		if (sessionValid) PluginAnswer.Later<FacebookAndroidManager>(m => m.loginSucceeded());
		else PluginAnswer.Later<FacebookAndroidManager>(m => m.loginFailed("FacebookAndroid.init was not called"));
	}

	public static void showPostMessageDialogWithOptions(string message, string link, string linkName, string linkToImage, string caption)
	{
		Engine.Print("Facebook: post \"" + message + "\"" + (sessionValid ? "" : ", not signed in"));
		if (sessionValid) PluginAnswer.Later<FacebookAndroidManager>(m => m.dialogCompleted());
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
