/*
 * Randomizes a hanging pumpkin once in Awake and then swings it every frame. The whole object
 * sways about its pivot while the pumpkin sprite rocks on its own, and both are bounded by the
 * same maximum angle.
 */
using UnityEngine;

public class Pumpkin : MonoBehaviour {
    public SpriteRenderer PumpkinSpriteRenderer;
    public GameObject LineGameObject;

    public Sprite[] PumpkinSprites;

    float _offsetRotationTime, _maxRotation, _rotationSpeed;
    float _pumpkinRotationSpeed;

    void Awake() {
        // Random phase in [0, 2π) so the whole-object sways of different pumpkins start at
        // different points.
        _offsetRotationTime = Random.Range(0f, Mathf.PI * 2f);
        _maxRotation = Random.Range(1f, 10f);
        _rotationSpeed = Random.Range(0.2f, 1f);
        _pumpkinRotationSpeed = Random.Range(0.2f, 1f);
        
        // Moves the sprite and the line down by the same amount, so the pumpkin hangs between 0.8
        // and 2.6 units below the pivot.
        float stringLength = Random.Range(0.8f, 2.6f);
        PumpkinSpriteRenderer.transform.localPosition += new Vector3(0f, -stringLength, 0f);
        LineGameObject.transform.localPosition += new Vector3(0f, -stringLength, 0f);

        float scale = Random.Range(0.66f, 1.3f);
        // One overall scale times an independent 0.8–1.2 factor per axis, so scale 1 can give,
        // e.g., 1.1 by 0.9.
        PumpkinSpriteRenderer.transform.localScale = new Vector3(Random.Range(0.8f, 1.2f) * scale, Random.Range(0.8f, 1.2f) * scale, Random.Range(0.8f, 1.2f) * scale);

        Vector3 pos = this.transform.position;
        // Forces the height to 8.5 whatever the spawn position; x and z are kept.
        pos.y = 8.5f;
        this.transform.position = pos;

        PumpkinSpriteRenderer.sprite = PumpkinSprites[Random.Range(0, PumpkinSprites.Length)];
    }

    void Update() {
        transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Sin(Time.time * _rotationSpeed + _offsetRotationTime) * _maxRotation);
        // The sprite's own rock has no phase offset and adds on top of the parent's sway, since it
        // sets a local rotation.
        PumpkinSpriteRenderer.transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Sin(Time.time * _pumpkinRotationSpeed) * _maxRotation);
    }
}
