using UnityEngine;

// rises slowly from where it starts, like steam, then starts again
public class SteamController : MonoBehaviour {
    public float speed = 0.5f;
    public float height = 1f;

    private Vector3 startPosition;
    private float risen;

    void Start() {
        startPosition = transform.localPosition;
    }

    void Update() {
        risen = (risen + speed * Time.deltaTime) % height;
        transform.localPosition = startPosition + Vector3.up * risen;
    }
}
