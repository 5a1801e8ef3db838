/*
 * A numbered block that loses one hp per collision and is destroyed by a hit that finds hp at 1 or
 * less; its label and tint follow hp. A block below y -3.8, just above the launch line, ends the
 * game.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectBlock : MonoBehaviour
{
	private AudioClip hit;

	private int hp = 1;
	
	void Start()
	{
		hit = Resources.Load("Sounds/hitblock") as AudioClip;
	}
	
	void Update()
	{
		if (transform.position.y < -3.8f) 
		{
			// This is raised every frame while the block stays below the line.
			EventDispatcher.TriggerEvent(Game.Event.GameOver);
		}
    }
	
	void SetHp(int hp)
	{
		this.hp = hp;
		
		UpdateText();
	}
	
	void OnCollisionEnter2D(Collision2D collisionInfo)
	{
		Camera.main.gameObject.GetComponent<AudioSource>().PlayOneShot(hit);
		
		if (hp > 1)
		{
			hp--;
			
			UpdateText();
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	void UpdateText()
	{
		TextMesh textMesh = transform.Find("Text").gameObject.GetComponent<TextMesh>();
		textMesh.text = hp.ToString();

		SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		spriteRenderer.color = GameData.GetLerpColor(hp);
	}
}
