/*
 * Fades an engine jet mesh in while Accelerate is called each update and out otherwise, taking
 * enableTime seconds for a full fade. The alpha is written into every vertex colour, and the
 * renderer is disabled at zero.
 */
using UnityEngine;
public class EngineJet : MonoBehaviour
{
	bool accelerate;
	float r;
	MeshRenderer mr;
	MeshFilter mf;
	Mesh mesh;
	public float alpha;
	static Color[] vertexColors;
	static Color vertexColor;
	static float lastAlpha;
	static Vector3 eulerAngles;
	
	public float enableTime = 0.75f;
	public float d = 70;
	
	void ApplyAlpha()
	{
		vertexColor = new Color(alpha, alpha, alpha, alpha);
		
		vertexColors = new Color[mesh.vertices.Length];
		for(int c = 0 ; c < vertexColors.Length ; c++) vertexColors[c] = vertexColor;
		
		mesh.colors = vertexColors;
	}
	
	public void Accelerate()
	{
		accelerate = true;
	}
	
	void Start()
	{
		EventManager.RegisterAction(UpdateEvent, GameActionType.Update);
		mr = GetComponent<MeshRenderer>();
		mesh = GetComponent<MeshFilter>().mesh;
		ApplyAlpha();
	}
	
	void UpdateEvent()
	{
		lastAlpha = alpha;
		if(accelerate) alpha += Time.deltaTime / enableTime;
		else alpha -= Time.deltaTime / enableTime;
		// Accelerate must be called every update to keep the jet fading in, because the flag is
		// cleared each frame.
		accelerate = false;
		
		alpha = Mathf.Max(0, Mathf.Min(1, alpha));
		mr.enabled = alpha > 0;
		
		// Skips rewriting mesh colours while it stays fully on or fully off.
		if(alpha == lastAlpha) return;
		ApplyAlpha();
	}
}
