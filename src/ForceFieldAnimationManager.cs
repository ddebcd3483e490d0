/*
 * Scrolls the main texture of each listed material vertically by speed per second, wrapping the
 * offset within 0 to 1.
 */
using UnityEngine;
public class ForceFieldAnimationManager : MonoBehaviour
{
	public Material[] materials;
	Vector2 offset = new Vector2(0, 0);
	public float speed = 1;
	
	void Update()
	{
		offset.y = Mathf.Repeat(offset.y + Time.deltaTime * speed, 1);
		for(int m = 0 ; m < materials.Length ; m++)
			materials[m].SetTextureOffset("_MainTex", offset);
	}
}
