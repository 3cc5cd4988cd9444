// Stand-in for Prime31's Twitter plug-in for Android (TwitterAndroid, TwitterAndroidManager): signs in at once, answers MenuDeath.
using UnityEngine;

public static class TwitterAndroid
{
	static string consumerKey;
	static bool loggedIn;

	public static void init(string key, string secret)
	{
		consumerKey = key;
		Engine.Print("Twitter: init for consumer " + key);
	}

	public static bool isLoggedIn() { return loggedIn; }

	public static void showLoginDialog()
	{
		loggedIn = consumerKey != null;
		Engine.Print("Twitter: login dialog, " + (loggedIn ? "signed in" : "not initialised"));
		if (loggedIn) PluginAnswer.Later<TwitterAndroidManager>(m => m.loginSucceeded());
		else PluginAnswer.Later<TwitterAndroidManager>(m => m.loginFailed("TwitterAndroid.init was not called"));
	}

	public static void postUpdate(string status)
	{
		Engine.Print("Twitter: tweet \"" + status + "\"" + (loggedIn ? "" : ", not signed in"));
		if (loggedIn) PluginAnswer.Later<TwitterAndroidManager>(m => m.requestSucceeded());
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
