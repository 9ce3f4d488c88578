/*
 * Tints a set of background sprites from a settable colour, redoing the work only after
 * BackgroundColor is assigned.
 */
using UnityEngine;

public class Halloween : MonoBehaviour {
    public Camera MainCamera;
    public SpriteRenderer[] BackgroundSpriteRenderers;

    private Color _backgroundColor = Color.black;
    public Color BackgroundColor { get { return _backgroundColor; } set {
            _backgroundColor = value;
            _dirty = true;
        } }

    /// <summary>
    /// Starts true so the first Update applies the default black tint.
    /// </summary>
    bool _dirty = true;

    void Awake() {

    }

    void Update() {
        if (_dirty) {
            foreach (SpriteRenderer sr in BackgroundSpriteRenderers) {
                // Lerp at 0.8 lands mostly on the camera colour with a 20% hint of
                // BackgroundColor; a camera colour change alone does not retint.
                sr.color = Color.Lerp(_backgroundColor, MainCamera.backgroundColor, 0.8f);
            }

            _dirty = false;
        }
    }
}
