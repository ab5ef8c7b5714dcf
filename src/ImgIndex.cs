/*
 * Holds an image index that the Inspector limits to 0 through 15.
 */
using UnityEngine;

public class ImgIndex: MonoBehaviour
{
    [Range(0, 15)]
    public int index;

}
