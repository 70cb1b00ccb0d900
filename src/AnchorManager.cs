using System.Collections.Generic;
using UnityEngine;

public class AnchorManager : MonoBehaviour {
    public GameObject[] anchors;

    // dict from name to anchor
    private IDictionary<string, GameObject> anchorsDict;

    void Awake() {
        anchorsDict = new Dictionary<string, GameObject>();
        foreach(GameObject anchor in anchors) {
            anchorsDict.Add(anchor.name, anchor);
        }
    }

    // null when there's no anchor of that name
    public GameObject GetAnchorByName(string anchorName) {
        GameObject anchor = null;

        anchorsDict.TryGetValue(anchorName, out anchor);

        return anchor;
    }
}
