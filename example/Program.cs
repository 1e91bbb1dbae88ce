// The start: does what Unity does for the game. It loads the first scene, SkeletonScene, as one
// object with GameSkeleton and its level sheet, supplies the GameSkeleton prefab, then runs frames
// and prints the log until the main menu has loaded.
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static int Main()
	{
		string root = AppContext.BaseDirectory;
		while (root != null && !File.Exists(Path.Combine(root, "data", "LevelData.tsv")))
			root = Path.GetDirectoryName(root);
		if (root == null)
		{
			Console.Error.WriteLine("data/LevelData.tsv not found above " + AppContext.BaseDirectory);
			return 1;
		}
		TextAsset sheet = new TextAsset(File.ReadAllText(Path.Combine(root, "data", "LevelData.tsv")));
		Host.resourcesFolder = Path.Combine(root, "Resources");

		Host.resources["GameSkeleton"] = Host.Prefab("GameSkeleton", go => go.AddComponent<GameSkeleton>().ExitSignsData = sheet);
		Host.AddScene("SkeletonScene", () => new GameObject("GameSkeleton").AddComponent<GameSkeleton>().ExitSignsData = sheet);

		Host.StartScene("SkeletonScene");
		bool reached = Host.RunUntil(() => Application.loadedLevelName == "MainMenuScene", 10f);
		Console.WriteLine(reached
			? "Reached " + Application.loadedLevelName + "; skeleton kept: " + (GameSkeleton._instance != null)
			: "Did not reach MainMenuScene");
		return reached ? 0 : 1;
	}
}
