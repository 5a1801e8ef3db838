/*
 * Holds a label helper for a ball; ObjectFloor uses this component to recognise balls.
 */
using UnityEngine;

public class ObjectBall : MonoBehaviour
{
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	void UpdateText(string text)
	{
		TextMesh textMesh = transform.Find("Text").gameObject.GetComponent<TextMesh>();
		textMesh.text = text;
	}
}
