// Hands the engine every scene and prefab built in code in src/Scenes (the engine would load
// them from asset files).
using UnityEngine;

namespace ZombieSlayer
{
	/// <summary>
	/// The scenes and prefabs the scripts load, built in code in their plainest working form (the
	/// engine's asset files are not part of this project). Register hands each one to the engine.
	/// </summary>
	public static class GameScenes
	{
		public static void Register()
		{
			EngineHost.RegisterScene("_LoadingScene", StartScenes.Loading);
			EngineHost.RegisterScene("_MainStartData", StartScenes.StartData);
			EngineHost.RegisterScene("_Main_NonPlay", MenuScene.Build);
			EngineHost.RegisterScene("_CompleteGame1", () => SceneKit.Go("CompleteGame1"));
			// Each map's layout (the asset MapInfos holds) and its scene.
			foreach (string map in StartScenes.Maps)
			{
				string m = map;
				EngineHost.RegisterPrefab("Scenes/SceneInfo_" + m, () => StartScenes.Layout("SceneInfo_" + m));
				EngineHost.RegisterScene(m, () => MapScene.Build(m));
			}
			Prefabs.Register();
			DevScenes.Register();
		}
	}
}
