/*
 * Draws a tyre track as a ribbon mesh along the points where this object touches the ground. Each
 * new contact starts a fresh Track object and leaves the previous one to be destroyed 10 seconds
 * later. While contact lasts, the last point follows the contact, and a new point is fixed once it
 * is more than about 0.7 units from the one before. The enter and stay flags let one callback of
 * each kind count between frames, and Update rebuilds the mesh when points change.
 */
using UnityEngine;

using System.Collections.Generic;

public class Tracker : MonoBehaviour
{
	Collider prev;
	MeshFilter current;
	
	bool enter;
	bool stay;
	bool changed;
	
	/// <summary>
	/// Pre-sized for 500 points; the list can still grow past that.
	/// </summary>
	List<ContactPoint> contacts = new List<ContactPoint>(500);
	
	public Material material;
	
	void Start()
	{
	}
	
	void createMeshFilter()
	{
		var go = new GameObject("Track");
		go.transform.position = Vector3.zero;
		go.transform.rotation = Quaternion.identity;
		
		var mesh = go.AddComponent<MeshFilter>();
		var rend = go.AddComponent<MeshRenderer>();
		rend.sharedMaterial = material;
		
		current = mesh;
		contacts.Clear();

	}
	
	void Update()
	{
		enter = false;
		stay = false;
		
		if (current && changed)
		{
			updateMesh();
		}
	}
	
	void OnCollisionEnter(Collision coll)
	{	
		if (!enter)
		{
			enter = true;
			
			contacts.Clear();

			if (current)
			{
				Destroy(current.gameObject, 10);
				Destroy(current.sharedMesh, 10);
			}	
			createMeshFilter();
			// The first contact is added twice, so the stay handler always has two points to
			// compare.
			contacts.Add(coll.contacts[0]);
			contacts.Add(coll.contacts[0]);
			
			changed = true;
		}
	}
	
	void OnCollisionStay(Collision coll)
	{
		if (!stay)
		{
			stay = true;
			
			// Points closer than the squared distance of 0.5 replace the last point and move the
			// track's end. Points farther away start a new segment.
			var p1 = contacts[contacts.Count - 1].point;
			var p2 = contacts[contacts.Count - 2].point;

			if (Vector3.SqrMagnitude(p1 - p2) > 0.5f)
			{
				print("add");
				contacts.Add(coll.contacts[0]);
			}
			else
			{
				contacts[contacts.Count - 1] = coll.contacts[0];
			}
			
			changed = true;
		}
	}
	
	void OnCollisionExit(Collision coll)
	{
	}
	
	/// <summary>
	/// Each point becomes two vertices 0.1 either side along world X, raised 0.02 along the normal.
	/// U equals the distance travelled, since 0.1 / 0.1 is 1, and V is 0 on one edge and 1 on the
	/// other. Each pair of neighbouring points forms two triangles, so 3 points give 6 vertices and
	/// 12 indices.
	/// </summary>
	void updateMesh()
	{
		if (contacts.Count > 1)
		{
			changed = false;
			
			var vertices = new Vector3[contacts.Count * 2];
			var uv = new Vector2[vertices.Length];
				
			var length = 0.0f;
			var w = 0.1f;
			
			for (int i = 0; i < contacts.Count; i++)
			{
				var point = contacts[i].point + contacts[i].normal * 0.02f;
				
				point.x -= w;
				vertices[i * 2] = point;
				point.x += 2 * w;
				vertices[i * 2 + 1] = point;
				
				if (i > 0)
				{
					length += (contacts[i].point - contacts[i - 1].point ).magnitude;
				}
				uv[i * 2] = new Vector2(length * 0.1f / w, 0);
				uv[i * 2 + 1] = new Vector2(length * 0.1f / w, 1);
			}
			
			var triangles = new int[(contacts.Count - 1) * 6];
			var indexer = 0;
			for (int i = 0; i < contacts.Count - 1; i++)
			{
				var vertex = i * 2;
				
				triangles[indexer++] = vertex;
				triangles[indexer++] = vertex + 2;
				triangles[indexer++] = vertex + 1;
				
				triangles[indexer++] = vertex + 1;
				triangles[indexer++] = vertex + 2;
				triangles[indexer++] = vertex + 3;
			}
			
			var mesh  = current.mesh;
			
			mesh.Clear();
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			
			mesh.uv = uv;
		}
	}
}
