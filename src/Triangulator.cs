using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ear-clipping triangulator for a simple polygon given as an ordered outline of 2D points.
/// </summary>
public class Triangulator 
{
	private List<Vector2> m_points = new List<Vector2>();
	
	public Triangulator (Vector2[] points) 
	{
		m_points = new List<Vector2>(points);
	}
	
	/// <summary>
	/// Returns index triples into the input points; fewer than three points give an empty array.
	/// </summary>
	public int[] Triangulate() 
	{
		List<int> indices = new List<int>();
		
		int n = m_points.Count;
		if (n < 3)
			return indices.ToArray();
	
		int[] V = new int[n];
		// The index order is reversed for non-positive signed area, so clipping always walks the
		// outline counter-clockwise.
		if (Area() > 0) 
		{
			for (int v = 0; v < n; v++)
				V[v] = v;
		}
		else 
		{
			for(int v = 0; v < n; v++)
				V[v] = (n - 1) - v;
		}
	
		int nv = n;
		// Guard against endless looping: if a full two passes find no ear, the polygon is treated
		// as degenerate and the partial result is returned.
		int count = 2 * nv;
		int v2 = 0;
		for (int m = nv - 1; nv > 2; )
		{
			if ((count--) <= 0)
				return indices.ToArray();
		
			int u = m;
			if (nv <= u)
				u = 0;
			m = u + 1;
			if (nv <= m)
				m = 0;
			int w = m + 1;
			if (nv <= w)
				w = 0;
		
			if (Snip(u, m, w, nv, V))
			{
				int a = V[u];
				int b = V[m];
				int c = V[w];
				indices.Add(a);
				indices.Add(b);
				indices.Add(c);
				v2++;
				// Removes the clipped ear's middle vertex by shifting later indices down one
				// place.
				int s = m;
				for (int t = m + 1; t < nv; t++) 
				{
					V[s] = V[t];
					s++;
				}
				nv--;
				// The guard is reset after every successful clip, since the smaller outline gets a
				// fresh budget.
				count = 2 * nv;
			}
		}
	
		// Reversing the list flips the winding of the emitted triangles.
		indices.Reverse();
		return indices.ToArray();
	}

	/// <summary>
	/// Shoelace formula; positive for counter-clockwise outlines. Example: unit square
	/// (0,0),(1,0),(1,1),(0,1) gives 1.
	/// </summary>
	private float Area() 
	{
		int n = m_points.Count;
		
		float A = 0.0f;
		for(int p = n - 1, q = 0; q < n; p = q++)
		{
			Vector2 pval = m_points[p];
			Vector2 qval = m_points[q];
			A += pval.x * qval.y - qval.x * pval.y;
		}
		return (A * 0.5f);
	}

	private bool Snip(int u,int v,int w,int n, int[] V)
	{
		int p;
		Vector2 A = m_points[ V[u] ];
		Vector2 B = m_points[ V[v] ];
		Vector2 C = m_points[ V[w] ];
		// Rejects reflex or collinear corners, since the cross product must be at least epsilon
		// for a convex turn.
		if (Mathf.Epsilon >
			(((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
				return false;
		// An ear is valid only if no other remaining vertex lies inside it.
		for (p = 0; p < n; p++) 
		{
			if ( (p == u) || (p == v) || (p == w) ) 
				continue;
			Vector2 P = m_points[ V[p] ];
			if ( InsideTriangle( A, B, C, P ) )
				return false;
		}
		return true;
	}
	
	private bool InsideTriangle( Vector2 A, Vector2 B, Vector2 C, Vector2 P ) 
	{
		float ax = C.x - B.x;
		float	bx = A.x - C.x;
		float	cx = B.x - A.x;
		
		float ay = C.y - B.y;
		float by = A.y - C.y;
		float cy = B.y - A.y;
		
		float apx = P.x - A.x;
		float bpx = P.x - B.x;
		float cpx = P.x - C.x;
		
		float apy = P.y - A.y;
		float bpy = P.y - B.y;
		float cpy = P.y - C.y;
		
		float aCrossBp, cCrossAp, bCrossCp;
		
		aCrossBp = ax * bpy - ay * bpx;
		cCrossAp = cx * apy - cy * apx;
		bCrossCp = bx * cpy - by * cpx;
		
		// Points on an edge count as inside, so touching vertices also block the ear.
		return ((aCrossBp >= 0.0f) && (bCrossCp >= 0.0f) && (cCrossAp >= 0.0f));
	}
}
