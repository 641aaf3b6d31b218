/*
 * Keeps a persistent singleton that seeds Firebase Remote Config with defaults from
 * inspector-edited parameters. It fetches server values once on Start and activates them.
 * OnFetchActivated carries the ActivateFetched result to listeners and also stores it in a private
 * flag. The typed getters read the active value for a key, which falls back to the seeded defaults
 * when nothing was fetched.
 */
using System;
using UnityEngine;
using Firebase.RemoteConfig;
using Firebase.InstanceId;
using System.Collections.Generic;

public class RemoteConfigManager : MonoBehaviour
{
	public static RemoteConfigManager Instance;

	[HideInInspector]
	public List<RemoteConfigParameter> defaultConfig;

	[Header ("Extra Settings")]
	[SerializeField]
	bool developerMode;

	[SerializeField]
	bool logInstanceId;

    private bool isFetchActivated;

	public Action<bool> OnFetchActivated = (bool status) =>
	{
		Debug.Log("RemoteConfigManager: Fetch Complete Activated status=" + status);
	};

	void Awake()
	{
		if (Instance == null && Instance != this)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	// Use this for initialization
	void Start ()
	{
		Init();
	}

	void Init()
	{
		// It is subscribed before the fetch starts, so the private flag records the activation
		// result.
		OnFetchActivated += (bool status) =>
		{
			isFetchActivated = status;
		};

		Dictionary<string, object> defaults = new Dictionary<string, object>();

		foreach (var item in defaultConfig)
		{
			// Dictionary.Add throws on a repeated key, so each parameter key must be unique.
			defaults.Add(item.key, item.Value);
		}

		//Set all default config values
		FirebaseRemoteConfig.SetDefaults(defaults);

		ConfigSettings settings = new ConfigSettings
		{
			IsDeveloperMode = developerMode
		};

		FirebaseRemoteConfig.Settings = settings;

		// ContinueWith may run off the Unity main thread, so OnFetchActivated listeners may run
		// there too.
		FirebaseRemoteConfig.FetchAsync().ContinueWith(task=>
		{
			if(task.IsCanceled || task.IsFaulted)
			{
				Debug.Log("RemoteConfigManager: Fetch task failed");
			}
			else if(task.IsCompleted)
			{
				Debug.Log("RemoteConfigManager: Fetch task success");
				OnFetchActivated(FirebaseRemoteConfig.ActivateFetched());
			}
		});

		if (logInstanceId)
		{
			//Fetch user instance id
			FirebaseInstanceId.DefaultInstance.GetTokenAsync().ContinueWith(task =>
			{
				if (task.IsCanceled || task.IsFaulted)
				{
					Debug.Log ("RemoteConfigManager: fetch instance id task failed");
				}
				else if(task.IsCompleted)
				{
					Debug.Log("RemoteConfigManager: instace id token = " + task.Result);
				}
			});
		}
	}

	#region Get keys
	public string GetString(string key)
	{
		return FirebaseRemoteConfig.GetValue(key).StringValue;
	}

	public int GetInt(string key)
	{
		// Narrows the 64-bit value to int, and values outside the int range wrap.
		return (int) FirebaseRemoteConfig.GetValue(key).LongValue;
	}

	public float GetFloat(string key)
	{
		return (float) FirebaseRemoteConfig.GetValue(key).DoubleValue;
	}

	public bool GetBool(string key)
	{
		return FirebaseRemoteConfig.GetValue(key).BooleanValue;
	}

	public ConfigValue GetConfigValue(string key)
	{
		return FirebaseRemoteConfig.GetValue(key);
	}
	#endregion
}
