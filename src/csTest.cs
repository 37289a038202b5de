/*
 * Persists a high-score list in PlayerPrefs as JSON under "HighScore": Start loads it and
 * SaveScores writes it. ScoreList wraps the list because JsonUtility serializes objects, not
 * top-level lists.
 */
using System.Collections.Generic;
using UnityEngine;


public class csTest : MonoBehaviour
{
    [System.Serializable]
    public class ScoreEntry
    {
        public string name;
        public int score;
    }

    [System.Serializable]
    private class ScoreList
    {
        public List<ScoreEntry> entries;
    }

    public List<ScoreEntry> highScore = new List<ScoreEntry>();

    void SaveScores()
    {
        ScoreList list = new ScoreList();
        list.entries = highScore;
        PlayerPrefs.SetString("HighScore", JsonUtility.ToJson(list));
    }

    void Start()
    {
        // A missing key yields an empty string, and invalid JSON throwing ArgumentException is
        // ignored; in both cases the serialized list is kept.
        string sHighScore = PlayerPrefs.GetString("HighScore");
        if (!string.IsNullOrEmpty(sHighScore))
        {
            try
            {
                ScoreList list = JsonUtility.FromJson<ScoreList>(sHighScore);
                if (list != null && list.entries != null)
                {
                    highScore = list.entries;
                }
            }
            catch (System.ArgumentException)
            {
            }
        }
    }
}
