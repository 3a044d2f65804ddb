using System;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the host afresh: a new player, no rooms, an unpaid store.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		foreach (Type type in typeof(DataManager).Assembly.GetTypes())
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
				if (field.FieldType == type)
					field.SetValue(null, null);
		RoomServerSdk.RoomServer.Reset();
		AppStoreSdk.Store.Paying = AppStoreSdk.Store.Down = false;
		AppStoreSdk.Store.Requests.Clear();
		AnalyticsSdk.Agent.Events.Clear();
		Host.Start();
	}

	/// <summary>Runs commands as typed into the host; each must be taken without complaint.</summary>
	protected static void Do(params string[] _commands)
	{
		foreach (string command in _commands)
			Assert.Equal("", Host.Command(command));
	}

	/// <summary>Whether the screen (the host's look) shows that object.</summary>
	protected static bool Shown(string _name) => Regex.IsMatch(Host.Look(), "^ *" + _name + "($|[: ])", RegexOptions.Multiline);
	protected static string TextOf(string _name) => GameObject.Find(_name).GetComponent<Text>().text;
	protected static string Scene => Application.loadedLevelName;
}
