/*
 * A trigger block that plays a sound and sends whatever enters it off at 45 degrees upward, left
 * or right at random, at ball speed. Below y -3.8 it is removed instead of ending the game.
 */
using UnityEngine;

public class ObjectBlockArrowUp : MonoBehaviour
{
	private AudioClip hit;
	
	void Start()
	{
		hit = Resources.Load("Sounds/hitblockarrow") as AudioClip;
	}
	
	void Update()
	{
		if (transform.position.y < -3.8f) 
		{
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		Camera.main.gameObject.GetComponent<AudioSource>().PlayOneShot(hit);
		
		int dir = Random.Range(0, 2);
		
		if (dir == 0)
		{
			other.gameObject.GetComponent<Rigidbody2D>().velocity = (Vector2.up + Vector2.right).normalized * GameData.GetBallMoveSpeed();
		}
		else
		{
			other.gameObject.GetComponent<Rigidbody2D>().velocity = (Vector2.up + Vector2.left).normalized * GameData.GetBallMoveSpeed();
		}
	}
}
