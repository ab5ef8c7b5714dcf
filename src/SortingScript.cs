/*
 * Swaps the SpriteRenderer sprite of every child ImgIndex for the MissionManager biomeSprite entry
 * at that child's own index.
 */
using UnityEngine;

public class SortingScript : MonoBehaviour
{
    public void ChangeBiome(int numBiome)
    { 
        Sprite[] sprites = MissionManager.Instance.biomeSprite;
        ImgIndex[] indexs = transform.GetComponentsInChildren<ImgIndex>();
        foreach (ImgIndex imgIndex in indexs)
        {
            int index = imgIndex.index;
            // Each child's index must lie within the biomeSprite array.
            imgIndex.GetComponent<SpriteRenderer>().sprite = sprites[index];
        }
    }
}
