/*
 * Every test goes through this harness, one test at a time since all share static state. Start
 * resets the engine and singletons, opens a new temp save folder unless one is passed and captures
 * the console; Do, Shows and Said then drive and read the game, and Get and Call reach private
 * members by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the host does: a start on a save folder, then the host's typed commands. Each
/// start forgets the plain C# singletons, as a new process would.
/// </summary>
public static class Play
{
	public static StringWriter output;

	public static string Start(string saveFolder = null)
	{
		Engine.Reset();
		foreach (Type type in typeof(Menu).Assembly.GetTypes())
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				// Clears settable static fields typed as their own class, plus
				// MatchController.parameters; const and readonly ones are skipped.
				if (!field.IsLiteral && !field.IsInitOnly && !type.IsGenericTypeDefinition && (field.FieldType == type || type == typeof(MatchController) && field.Name == "parameters"))
				{
					field.SetValue(null, null);
				}
			}
		}
		saveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		output = new StringWriter();
		Console.SetOut(output);
		Scenes.Start(saveFolder);
		Engine.Run(0.1f);
		return saveFolder;
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Execute(command);
		}
	}

	public static bool Shows(string name)
	{
		return UIToolkit.listVisible().Any(v => v.name == name);
	}

	public static string Said()
	{
		return output.ToString();
	}

	public static T Get<T>(object target, string field)
	{
		// A wrong field name makes GetField return null and this line throw.
		return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
	}

	public static object Call(object target, string method, params object[] args)
	{
		return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
	}
}
