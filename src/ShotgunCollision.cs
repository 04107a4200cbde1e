/*
 * Turns particle hits into damage: each collision event against an object sends that object one
 * Damage message of 5 with the stored source, so three pellets deal 15.
 */
using UnityEngine;

public class ShotgunCollision : MonoBehaviour
{
    ParticleCollisionEvent[] collisionEvents;

    public ParticleSystem BulletParticleSystem;

    public Transform Source;

    public void Init(Transform source)
    {
        Source = source;
    }

    void OnParticleCollision(GameObject obj)
    {
        // The buffer is rebuilt whenever its size differs from what the particle system asks for.
        if (collisionEvents == null || collisionEvents.Length != BulletParticleSystem.GetSafeCollisionEventSize())
        {
            collisionEvents = new ParticleCollisionEvent[BulletParticleSystem.GetSafeCollisionEventSize()];
        }


        int numCollisionEvents = BulletParticleSystem.GetCollisionEvents(obj, collisionEvents);

        for (int i = 0; i < numCollisionEvents; i++)
        {
            
            obj.SendMessage("Damage", new object[] { 5f, Source }, SendMessageOptions.DontRequireReceiver);
        }


    }

}
