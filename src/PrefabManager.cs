using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

public class PrefabManager : MonoBehaviour {
    public GameObject[] prefabs;

    // dict from name to prefab
    private IDictionary<string, GameObject> prefabsDict;
    private IDictionary<string, Stack<GameObject>> poolsDict;

    /// <summary>
    /// Built in Awake so lookups work in other objects' Start; duplicate prefab names throw in Add.
    /// </summary>
    void Awake() {
        prefabsDict = new Dictionary<string, GameObject>();
        poolsDict = new Dictionary<string, Stack<GameObject>>();
        foreach(GameObject prefab in prefabs) {
            Stack<GameObject> pool = new Stack<GameObject>();
            prefabsDict.Add(prefab.name, prefab);
            poolsDict.Add(prefab.name, pool);
        }
    }

    // Start is called before the first frame update
    void Start() {
        
    }

    public GameObject GetPrefabByName(string prefabName) {
        GameObject prefab = null;

        // prefabs must not be empty, because a miss falls back to index 0.
        prefabsDict.TryGetValue(prefabName, out prefab);

        // if the method finds nothing or it's null, return the first prefab everytime
        if(prefab == null) {
            prefab = prefabs[0];
        }

        return prefab;
    }

    public Stack<GameObject> GetPoolByName(string prefabName) {
        Stack<GameObject> pool = null;

        poolsDict.TryGetValue(prefabName, out pool);

        return pool;
    }

    // remove parenthesized words such as (Clone) from the name
    public static string CleanupPrefabName(string prefabName) {
        // Removes every parenthesised single word, so "Cup (Clone)" gives "Cup" and the name
        // matches the pool key.
        Regex instantiationName = new Regex(@"\(\w+\)");
        return instantiationName.Replace(prefabName, "").Trim();
    }

    // get a gameobject from the pool of that type, or get a new one if it can't be found
    public GameObject Instantiate(string prefabName) {
        string realName = CleanupPrefabName(prefabName);
        Stack<GameObject> pool = GetPoolByName(realName);
        GameObject choiceClickTrigger;
        // Pooled objects come back active, but still carry their old position and parent.
        if(pool != null && pool.Count > 0) {
            choiceClickTrigger = pool.Pop();
            choiceClickTrigger.SetActive(true);
        } else {
            // Names with no pool get a fresh copy of the fallback prefab.
            choiceClickTrigger = Instantiate(GetPrefabByName(realName));
        }

        return choiceClickTrigger;
    }

    // hide a gameobject instead of destroying it
    public void Destroy(GameObject go, float timeToDestroy) {
        // parse the prefab name of the object without parenthesized parts
        string choiceName = CleanupPrefabName(go.name);

        Debug.Log("name: " + choiceName);

        // hide the object
        go.SetActive(false);

        Stack<GameObject> pool = GetPoolByName(choiceName);

        // Pooled objects are kept right away and the delay is ignored; only unknown names are
        // destroyed after timeToDestroy.
        if(pool != null) {
            pool.Push(go);
        } else {
            UnityEngine.Object.Destroy(go, timeToDestroy);
        }
    }
}
