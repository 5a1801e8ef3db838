/*
 * Only logs when something enters its trigger.
 */
using UnityEngine;

public class ObjectBlockDummy : MonoBehaviour
{
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		Log.D("ObjectBlockDummy OnTriggerEnter2D");
	}
}
