/*
 * When a collider on the Magnet layer enters this trigger, plays the pickup sound, sets
 * Player.magnetOn, starts the pickup animation and destroys this object 0.2 seconds later.
 */
using UnityEngine;

public class MagnetDestroyer:MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.layer == (int)TagAndLayer.Magnet)
        {
                       
            AudioContainer.PlaySound (SoundType.PickUpMagnetSound);

            Player.magnetOn = true;

            this.gameObject.GetComponent<Animator>().SetTrigger("PickUpMagnet");

            Destroy(this.gameObject, DESTROY_TIME);
        }
    }

    private const float DESTROY_TIME = .2f;
}
