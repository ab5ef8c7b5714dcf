/*
 * Applies a biome's ground sprites to a parallax prefab and forwards scroll deltas to every
 * ScrollingScriptSE beneath it.
 */
using UnityEngine;

public class SortingParallaxScript : MonoBehaviour {
    [Header("Ground must be on first position")]
    private static readonly string[] biomeNames = {
        "land_grass",
        "land_snow",
        "land_lava"
    };

    ScrollingScriptSE[] scrollings;

    /// <summary>
    /// The first child is taken as the ground. Each ImgIndex below it picks its sprite by index
    /// from the land sheet for numBiome.
    /// </summary>
    public void ChangeParallaxBiome(int numBiome) {
        Transform groundParallax = transform.GetChild(0);
        Sprite[] sprite = Resources.LoadAll<Sprite>(biomeNames[numBiome]);

        foreach (ImgIndex imgIndex in groundParallax.GetComponentsInChildren<ImgIndex>()) {
            int imgIndexNum = imgIndex.index;
            imgIndex.GetComponent<SpriteRenderer>().sprite = sprite[imgIndexNum];
        }
    }

    private void Awake() {
        scrollings = GetComponentsInChildren<ScrollingScriptSE>();
    }

    public void Move(float delta) {
        for (int i = 0; i < scrollings.Length; i++) {
            scrollings[i].Move(delta);
        }
    }
}
