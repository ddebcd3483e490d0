/*
 * Pooled explosion that damages and pushes units when activated, then plays a sprite-sheet
 * animation before returning to the pool. It applies explosion force to found units that have a
 * rigidbody. Damage falls linearly from explosionDamage at the centre to zero at explosionRadius
 * and is credited to the unit passed as option. Each update picks the frame from elapsed time and
 * shifts the UVs across Hframes columns and down Vframes rows.
 */
using UnityEngine;
public class Explosion : CacheableObject
{
	public float explosionRadius = 5, explosionPower = 10, explosionDamage = 100;
	public int Hframes = 5;
	public int Vframes = 4;
	public float lifeTime = 1.0f;
	[HideInInspector]
	public Unit _unit;
	
	static Vector3 explosionPosition;
	static OverlapSphereResult detectedUnit;
	static float distance, hitPoints;
	static OverlapSphereResult[] detectedUnits;
	
	Mesh mesh;
	Vector3[] vertices;
	float randomScale;
	
	Vector2[] startUV;
	Vector2[] newUV;

	float startTime, frameTime;
	int framesCount;

	float HUVStep, VUVStep;
	int frame;

	public override void AwakeObject()
	{
        mesh = GetComponent<MeshFilter>().mesh;
        randomScale = Random.Range(1.0f, 2.0f);

		vertices = mesh.vertices;
		for (int v = 0; v < vertices.Length; v++) vertices[v] *= randomScale;
		
		mesh.vertices = vertices;
		
		startUV = (Vector2[])mesh.uv.Clone();
		newUV = new Vector2[startUV.Length];
		
		framesCount = Hframes * Vframes;
		frameTime = lifeTime / framesCount;
		HUVStep = 1.0f / Hframes;
		VUVStep = 1.0f / Vframes;
	}
	
	public override void ActivateObject(Object option)
	{
		_unit = (Unit)option;
		
		explosionPosition = _transform.position;
		detectedUnits = Unit.OverlapSphere(explosionPosition, explosionRadius);
		for(int u = 0 ; u < detectedUnits.Length ; u++)
		{
			detectedUnit = detectedUnits[u];
			// The loop treats the first null entry as the end of the results.
			if(detectedUnit != null)
			{
				if(detectedUnit.unit._rigidbody != null)
					detectedUnit.unit._rigidbody.AddExplosionForce(explosionPower, explosionPosition, explosionRadius, 3.0f);
		
				distance = detectedUnit.distance;
				// For example, a unit at half the radius with the default damage of 100 takes 50.
				hitPoints = 1.0f - Mathf.Clamp01(distance / explosionRadius);
				hitPoints *= explosionDamage;
				detectedUnit.unit.ApplyDamage(hitPoints, _unit);
			}
			else break;
		}
		
		startTime = Time.time;
	}
	
	public override void UpdateEvent()
	{
		frame = Mathf.FloorToInt((Time.time - startTime) / frameTime);
		if(frame < framesCount)
		{
			for(int v = 0 ; v < startUV.Length ; v++)
				newUV[v] = new Vector2(startUV[v].x + HUVStep * (frame % Hframes), startUV[v].y - VUVStep * (frame / Hframes));
			mesh.uv = newUV;
		}
		else Deactivate();
	}
}
