/*
 * A coin in the block row: entering its trigger plays a sound, removes it and raises the event
 * that GameMgr turns into one more coin. Below y -3.8 it ends the game.
 */
using UnityEngine;

public class ObjectBlockCoin : MonoBehaviour
{
	private AudioClip hit;
	
	void Start()
	{
		hit = Resources.Load("Sounds/hitcoin") as AudioClip;
	}
	
	void Update()
	{
		if (transform.position.y < -3.8f) 
		{
            Log.D(transform.position.ToString());
			EventDispatcher.TriggerEvent(Game.Event.GameOver);
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		Camera.main.gameObject.GetComponent<AudioSource>().PlayOneShot(hit);
		
		// Destroy waits until the end of the frame, so the collider is disabled first to keep more
		// balls from triggering it.
		gameObject.GetComponent<CircleCollider2D>().enabled = false;
		Destroy(gameObject);
		EventDispatcher.TriggerEvent(Game.Event.BallCollisionBlockCoin);
	}
	
	void OnCollisionEnter2D(Collision2D collisionInfo)
	{
	}
}
