/*
 * Finds a SceneInfo by scene name, matching names with or without a "SceneInfo_" prefix.
 */
using UnityEngine;
using System;

namespace ZombieSlayer
{
	public class MapInfos : MonoBehaviour
	{
		public SceneInfo[] sceneInfos;

		public SceneInfo GetSceneInfo(string name)
		{
			foreach (SceneInfo item in sceneInfos)
			{
				string sceneName = item.name;
				if (sceneName.StartsWith("SceneInfo_"))
				{
					// Ten is the length of the prefix, so "SceneInfo_Stage1" matches "Stage1"; the
					// first match wins, and no match returns null.
					sceneName = sceneName.Substring(10);
				}

				if (sceneName == name)
				{
					return item;
				}
			}

			return null;
		}
	}
}
