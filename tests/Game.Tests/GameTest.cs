// The tests' base: a fresh engine and game state for each test, the example's own scenes and
// typed commands, and the printed output to look at.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly StringWriter output = new StringWriter();

	static readonly List<KeyValuePair<FieldInfo, object>> statics = Snapshot(typeof(App).Assembly, typeof(UIPanelManager).Assembly);

	/// <summary>The static fields of the game and the plug-ins as a new process has them.</summary>
	static List<KeyValuePair<FieldInfo, object>> Snapshot(params Assembly[] assemblies)
	{
		var list = new List<KeyValuePair<FieldInfo, object>>();
		foreach (var type in assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
			foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly)
					list.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
		return list;
	}

	/// <summary>Starts the game in a scene, as the example does with these options.</summary>
	protected void Start(string scene = "Loader", params string[] options)
	{
		Host.Reset();
		foreach (var s in statics)
			s.Key.SetValue(null, s.Value);
		Host.Log = output;
		Scenes.Configure(options);
		Host.LoadScene(scene);
	}

	/// <summary>Runs typed commands and returns what they printed.</summary>
	protected string Do(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (var command in commands)
			Commands.Run(command);
		return output.ToString().Substring(from);
	}

	/// <summary>A copy of the shipped resources with ProductInfo.json edited, for --resources.</summary>
	protected static string Resources(string find, string replace)
	{
		string folder = Path.Combine(Path.GetTempPath(), "trials-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "ProductInfo.json"));
		Assert.Contains(find, json);
		File.WriteAllText(Path.Combine(folder, "ProductInfo.json"), json.Replace(find, replace));
		return folder;
	}

	public void Dispose()
	{
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}
}
