// Stand-in for Prime31's Twitter plug-in for Android (TwitterAndroid, TwitterAndroidManager): signs in at once, answers MenuDeath.
using UnityEngine;

public static class TwitterAndroid
{
	static string consumerKey;
	static TwitterAndroidManager session; // signed in while its manager object lives: a new process (Engine.Reset) starts signed out

	public static void init(string key, string secret)
	{
		consumerKey = key;
		Engine.Print("Twitter: init for consumer " + key);
	}

	public static bool isLoggedIn() { return session != null; }

	public static void showLoginDialog()
	{
		Engine.Print("Twitter: login dialog, " + (consumerKey != null ? "signed in" : "not initialised"));
		if (consumerKey != null) session = PluginAnswer.Later<TwitterAndroidManager>(m => m.loginSucceeded());
		else PluginAnswer.Later<TwitterAndroidManager>(m => m.loginFailed("TwitterAndroid.init was not called"));
	}

	public static void postUpdate(string status)
	{
		Engine.Print("Twitter: tweet \"" + status + "\"" + (isLoggedIn() ? "" : ", not signed in"));
		if (isLoggedIn()) PluginAnswer.Later<TwitterAndroidManager>(m => m.requestSucceeded());
		else PluginAnswer.Later<TwitterAndroidManager>(m => m.requestFailed("not signed in"));
	}
}

// Receives the plug-in's answers and hands them to MenuDeath (menuInstance, shared with SocialNetworkingManager).
public class TwitterAndroidManager : SocialNetworkingManager
{
	public void loginSucceeded() { if (menuInstance != null) menuInstance.twitterLogin(); }
	public void loginFailed(string error) { if (menuInstance != null) menuInstance.twitterLoginFailed(error); }
	public void requestSucceeded() { if (menuInstance != null) menuInstance.twitterPost(); }
	public void requestFailed(string error) { if (menuInstance != null) menuInstance.twitterPostFailed(error); }
}
