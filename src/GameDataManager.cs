/*
 * Declares serializable game name and version entries and keeps one GameDataManager as the static
 * instance, destroying duplicates.
 */
using UnityEngine;

[System.Serializable]
public class GameData
{
    public string gameName;
    public string version = "1.0.0";
}

public class GameDataManager : MonoBehaviour
{
    public GameData[] data;
    public static GameDataManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
