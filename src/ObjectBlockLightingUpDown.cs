/*
 * Once below y -3.8, logs its position and ends the game; its trigger handler does nothing.
 */
using UnityEngine;

public class ObjectBlockLightingUpDown : MonoBehaviour
{
	void Start()
	{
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
	}
}
