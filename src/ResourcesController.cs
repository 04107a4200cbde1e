/*
 * Tracks the scene's pickup objects so their presence can be saved and restored. Init tags each
 * entry with its list position through ResourceIndex; a normal save returns the positions of
 * entries still active, a death save returns all positions, and loading reactivates exactly the
 * listed ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourcesController : MonoBehaviour {

    public List<GameObject> Resources;

    /// <summary>
    /// Has to run before GetSaveResources, which reads the ResourceIndex added here.
    /// </summary>
    public void Init() {
        for(int i = 0; i < Resources.Count; i++) {
            var index = Resources[i].AddComponent<ResourceIndex>();
            index.index = i;
        }
    }

    public List<int> GetSaveResources() {
        List<int> result = new List<int>();

        for(int i = 0; i < Resources.Count; i++) {
            if (Resources [i] == null) {
                continue;
            }
            // Example: with three pickups where the second has been deactivated, the result is [0,
            // 2].
            if(Resources[i].activeInHierarchy) {
                result.Add(Resources[i].GetComponent<ResourceIndex>().index);
            }
        }

        return result;
    }

    /// <summary>
    /// Returns every index from 0 to Count - 1 whatever each entry's state, so after a death save
    /// all pickups come back.
    /// </summary>
    public List<int> GetSaveResourcesDeath() {
        List<int> result = new List<int>();
        for(int i = 0; i < Resources.Count; i++) {
            result.Add(i);
        }
        return result;
    }

    /// <summary>
    /// Every pickup is hidden, then only the saved indices are shown; an index must lie inside
    /// Resources. Destroyed entries are skipped, as in GetSaveResources.
    /// </summary>
    public void LoadResources(List<int> oldindex) {
        foreach(var res in Resources) {
            if(res != null) res.SetActive(false);
        }
        for(int i = 0; i < oldindex.Count; i++) {
            if(Resources[oldindex[i]] != null) Resources[oldindex[i]].SetActive(true);
        }
    }
  
}
