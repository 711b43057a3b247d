/*
 * Serializable holder for one array of vertex positions, nothing more.
 */
using System;
using UnityEngine;

[Serializable]
public class VertexData
{
	public Vector3[] permaVerts;

	public VertexData()
	{
	}
}
