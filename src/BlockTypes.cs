/*
 * Keeps named block prefabs, each with a ratio value, in arrays that other code reaches through
 * one static instance set in Awake.
 */
using UnityEngine;

[System.Serializable]
public class BlockType
{
    public string name;
    public GameObject prefab;
    public float ratio = .1f;
}

public class BlockTypes : MonoBehaviour
{
    public BlockType[] blocks;

    public BlockType[] noBricks;

    public string[] prefixes;

    public static BlockTypes instance;

    void Awake() {
        // The first instance wins, and any later copy destroys its own GameObject.
        if(instance == null) {
            instance = this;
        } else {
            Destroy(gameObject);
            return;
        }
    }
}
