/*
 * Draws each vertex normal of the object's mesh as a scene-view gizmo: a red line along the
 * normal, with a green sphere at the vertex. Start caches the MeshFilter's shared mesh and logs
 * its vertex and triangle counts; OnDrawGizmos draws nothing until that has happened.
 */
using UnityEngine;

public class ShowMeshNormal : MonoBehaviour
{
    Mesh m_curMesh;
    public float m_fLineLength = 1.0f;
    public float m_fPointRadius = 0.1f;

	void Start ()
	{
        MeshFilter mf  = transform.GetComponent<MeshFilter>();
        m_curMesh = mf.sharedMesh;

        // The triangle count is the index array length divided by 3, because each triangle uses
        // three indices.
        Debug.Log("mesh("+m_curMesh.name+"):iVertexCount("+m_curMesh.vertexCount+"),iTriangles("+m_curMesh.triangles.Length / 3+")");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        if (m_curMesh != null)
        {
            Vector3[] vertices = m_curMesh.vertices;
            Vector3[] normals = m_curMesh.normals;
            Matrix4x4 localToWorld = this.transform.localToWorldMatrix;
            for (int i = 0; i < vertices.Length; i++)
            {
                Gizmos.color = Color.red;
                Vector3 origin = localToWorld.MultiplyPoint(vertices[i]);
                // The end point is transformed as a point after adding the scaled normal, so the
                // drawn length also scales with the object's transform.
                Vector3 end = localToWorld.MultiplyPoint(vertices[i] + normals[i] * m_fLineLength);
                Gizmos.DrawLine(origin, end);

                Gizmos.color = Color.green;
                Gizmos.DrawSphere(origin, m_fPointRadius);
            }
        }
    }
}
