/*
 * Reports balls reaching the floor: a collision with any object carrying ObjectBall raises
 * BallCollisionFloor with that object, and GameMgr counts it as a returned ball. Trigger callbacks
 * only log, and all other collisions are ignored.
 */
using UnityEngine;

public class ObjectFloor : MonoBehaviour
{
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		Log.D("ObjectFloor OnTriggerEnter");
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		Log.D("ObjectFloor OnTriggerExit");
	}
	
	void OnTriggerStay2D(Collider2D other)
	{
		Log.D("ObjectFloor OnTriggerStay");
	}
	
	void OnCollisionEnter2D(Collision2D collisionInfo)
	{
		if (collisionInfo.gameObject.GetComponent<ObjectBall>() != null)
		{
			EventDispatcher.TriggerEvent<GameObject>(Game.Event.BallCollisionFloor, collisionInfo.gameObject);
		}
	}
	
	void OnCollisionExit2D(Collision2D collisionInfo)
	{
	}
	
	void OnCollisionStay2D(Collision2D collisionInfo)
	{
	}
}
