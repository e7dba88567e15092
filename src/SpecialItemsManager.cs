using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items a ghost can want, each with its three clue words.
/// </summary>
public class SpecialItemsManager : MonoBehaviour
{
    public List<GhostAI.s_SpecialItem> items = new List<GhostAI.s_SpecialItem>();

    public int GetRandomIndex()
    {
        return Random.Range(0, items.Count);
    }

    public string GetRefByIndex(int index)
    {
        return items[index].refPrefabName;
    }

    public string[] GetWordsByIndex(int index)
    {
        return new string[] { items[index].Word1, items[index].Word2, items[index].Word3 };
    }
}
