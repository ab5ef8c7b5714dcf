/*
 * At Start, spawns NumberOfNPC yellow "@" labels. Each is a TextMeshPro object when SpawnType is 0
 * and a legacy TextMesh using TheFont otherwise. Every label is placed at the origin, so they all
 * overlap.
 */
using UnityEngine;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType;
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake()
        {

        }

        void Start()
        {
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)
                {
                    // Spawn new Text GameObject.
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0f, 0f, 0f);

                    TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();
                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96.0f;
                    textMeshPro.text = "@";

                    textMeshPro.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    // Spawn new Text GameObject.
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0f, 0f, 0f);

                    TextMesh textMesh = go.AddComponent<TextMesh>();
                    // Only this branch needs TheFont. Its material is put on the renderer so the
                    // glyphs draw from that font's texture.
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;
                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;
                    textMesh.color = new Color32(255, 255, 0, 255);
                    textMesh.text = "@";
                }
            }
        }
    }
}
