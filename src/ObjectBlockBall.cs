/*
 * A pickup in the block row. A ball passing through it turns it solid, moves it under
 * BlockBallLayer on layer 10, and stops it ending the game. On trigger exit it gains a
 * Rigidbody2D, and its next collision freezes it and makes GameMgr check for the next layer.
 * GameMgr then calls MoveToDelete, and on arrival the pickup destroys itself and adds one ball.
 */
using UnityEngine;
using System.Collections;

public class ObjectBlockBall : MonoBehaviour
{
	private AudioClip hit;
	
	private bool dropEvent = true;
	
	void Start()
	{
		hit = Resources.Load("Sounds/hitball") as AudioClip;
	}
	
	void Update()
	{
		if (dropEvent)
		{
			if (transform.position.y < -3.8f)
			{
				EventDispatcher.TriggerEvent(Game.Event.GameOver);
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		gameObject.GetComponent<CircleCollider2D>().isTrigger = false;
		gameObject.transform.parent = GameObject.Find("BlockBallLayer").transform;
		gameObject.layer = 10;
		
		Camera.main.gameObject.GetComponent<AudioSource>().PlayOneShot(hit);
		
		dropEvent = false;
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		gameObject.AddComponent<Rigidbody2D>();
	}
	
	void OnCollisionEnter2D(Collision2D collisionInfo)
	{
		gameObject.GetComponent<Rigidbody2D>().simulated = false;
		EventDispatcher.TriggerEvent(Game.Event.BallCollisionBlockBall);
	}

	void MoveToDelete(Vector3 pos)
	{
		Hashtable param = iTween.Hash("x", pos.x,
			"y", pos.y,
			"time", 0.25f, 
			"oncomplete", "OnMoveComplete");
		
		iTween.MoveTo(gameObject, param);
	}
	
	void OnMoveComplete()
	{
		Destroy(gameObject);
		EventDispatcher.TriggerEvent(Game.Event.BlockBallMoveComplete);
	}
}
