using UnityEngine;

// grows from its starting scale to a larger one, then starts again
public class ScaleBigLoopController : MonoBehaviour {
    public float maxScale = 1.5f;
    public float loopTime = 2f;

    private Vector3 startScale;
    private float timer;

    void Start() {
        startScale = transform.localScale;
    }

    void Update() {
        timer = (timer + Time.deltaTime) % loopTime;
        transform.localScale = startScale * (1 + (maxScale - 1) * timer / loopTime);
    }
}
