// Stand-in for the Android plug-in (ads, billing, sign-in, leaderboards): plain services that print what the player would see.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T single;

	public static T Instance
	{
		get
		{
			if (single == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				single = go.AddComponent<T>();
			}
			return single;
		}
	}

	public static T instance { get { return Instance; } }
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	string interstitialUnit;
	bool interstitialLoaded;
	HashSet<string> testDevices = new HashSet<string>();

	public event Action OnInterstitialOpened;

	public void Init(string bannersUnitId, string interstitialUnitId) { interstitialUnit = interstitialUnitId; }

	public void SetInterstisialsUnitID(string unitId) { interstitialUnit = unitId; }

	public void AddTestDevice(string deviceId) { testDevices.Add(deviceId); }

	public void LoadInterstitialAd()
	{
		interstitialLoaded = true;
		Console.WriteLine("ad: interstitial " + interstitialUnit + " loaded");
	}

	public void ShowInterstitialAd()
	{
		if (!interstitialLoaded)
			return;
		interstitialLoaded = false;
		Console.WriteLine("ad: interstitial " + interstitialUnit + " shows (test devices: " + string.Join(", ", testDevices) + ")");
		if (OnInterstitialOpened != null)
			OnInterstitialOpened();
	}
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	GPConnectionState state;

	public static event Action ActionPlayerConnected;

	public static GPConnectionState State { get { return Instance.state; } }

	public void Connect()
	{
		// Connects at once and raises ActionPlayerConnected inside this call, while the real
		// Google Play sign-in finishes later through a callback.
		state = GPConnectionState.STATE_CONNECTED;
		Console.WriteLine("sign-in: player connected");
		if (ActionPlayerConnected != null)
			ActionPlayerConnected();
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	Dictionary<string, long> best = new Dictionary<string, long>();

	public void SubmitScoreById(string leaderboardId, long score)
	{
		long old;
		// Keeps only the higher score for each leaderboard, in memory, where the real call sends
		// each score to the Google Play Games service.
		best[leaderboardId] = best.TryGetValue(leaderboardId, out old) ? Math.Max(old, score) : score;
		Console.WriteLine("leaderboard " + leaderboardId + ": score " + score + " submitted");
	}

	public void ShowLeaderBoardById(string leaderboardId)
	{
		long score;
		best.TryGetValue(leaderboardId, out score);
		Console.WriteLine("leaderboard " + leaderboardId + " shows: best " + score);
	}
}

// The store is not reached: every purchase answers unpaid and grants nothing.
public static class GameBillingManagerExample
{
	public static bool isInited;

	public static void init()
	{
		isInited = true;
		Console.WriteLine("billing: connected to the store");
	}

	public static void purchase(string SKU)
	{
		Console.WriteLine("billing: purchase of " + SKU + " refused: unpaid");
	}
}
