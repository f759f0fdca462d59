/*
 * Reshapes a mesh into a nine-point radar-style graph from an array of scores, then records where
 * the moved points end up in world space. InitGraphics turns eight input values into per-vertex
 * rates and places each vertex at its fixed angle, at a distance of 1.5 times its rate. It then
 * copies the result into a new Mesh on meshFilter, keeping the source mesh's triangles, normals,
 * UVs and tangents. Last, it refills the shared position list that GetVerticesPos hands out.
 */
using System.Collections.Generic;
using UnityEngine;

public class CapacityGraphics : MonoBehaviour {
    public MeshFilter meshFilter;
    private bool m_bInitPoint;
    /// <summary>
    /// Angle in degrees for each vertex index; -1 marks a vertex whose position InitGraphics and
    /// ComputeVerticesPos leave alone, which is index 2 here. The mesh must have no more than nine
    /// vertices, or angles[i] runs past the array.
    /// </summary>
    private int[] angles = new int[9] { 180, 225, -1, 135, 270, -45, 90, 45, 0 };
    /// <summary>
    /// These starting values are replaced as soon as InitGraphics runs.
    /// </summary>
    private float[] rates = new float[9] { 0.9f, 0.8f, 0, 0.6f, 0.5f, 0.5f, 0.3f, 0.8f, 0.1f };
    private List<GameObject> m_listSkillPoints = new List<GameObject>();
    private List<Vector3> m_listVerticesPos = new List<Vector3>();


    private void Start()
    {
    }


    public void InitGraphics(int[] intputData)
    {
        // Each score is divided by 8f as a float, so a score of 8 gives a rate of 1 and a score of
        // 4 gives 0.5. The order is shuffled: vertex 0 takes intputData[4], vertex 8 takes
        // intputData[0], and vertex 2 gets a fixed 0.
        rates = new float[9] { intputData[4] / 8f, intputData[5] / 8f, 0, intputData[3] / 8f, intputData[6] / 8f, intputData[7] / 8f, intputData[2] / 8f, intputData[1] / 8f, intputData[0] / 8f };
        Mesh mesh = gameObject.GetComponent<MeshFilter>().sharedMesh;

        Vector3[] vertices = mesh.vertices;

        for (int i = 0; i < vertices.Length; i++)
        {
            if (angles[i] != -1)
            {
                // Only x and y are overwritten, so z keeps the source mesh's value. For example, a
                // rate of 1 at 180 degrees gives x = 1.5 * cos(180°) = -1.5 and y ≈ 0.
                vertices[i].x = 1.5f * rates[i] * Mathf.Cos(angles[i] * Mathf.Deg2Rad);
                vertices[i].y = 1.5f * rates[i] * Mathf.Sin(angles[i] * Mathf.Deg2Rad);
            }
        }
        // The new mesh is built from copies of the source arrays, so the mesh read from
        // gameObject's MeshFilter is never written to.
        Mesh newMesh = new Mesh();
        newMesh.vertices = vertices;
        newMesh.normals = mesh.normals;
        newMesh.triangles = mesh.triangles;
        newMesh.uv = mesh.uv;
        newMesh.uv2 = mesh.uv2;
        newMesh.tangents = mesh.tangents;
        meshFilter.mesh = newMesh;

        ComputeVerticesPos(vertices);
    }

    void Update()
    {
    }

    void ShowSkillPoint(Vector3[] vertices)
    {
        if (!m_bInitPoint)
        {
            GameObject original = (GameObject)Resources.Load("UIPrefab/UiEquip2/SkillPoint");
            for (int i = 0; i < vertices.Length; i++)
            {
                GameObject instance = GameObject.Instantiate(original) as GameObject;
                instance.name = "Point" + i;
                instance.transform.parent = meshFilter.gameObject.transform;
                m_listSkillPoints.Add(instance);
            }
            m_bInitPoint = true;
        }

        
        for (int i = 0; i < m_listSkillPoints.Count; i++)
        {
            GameObject go = m_listSkillPoints[i];
            if (angles[i] != -1)
            {
                Transform trans = go.transform;
                trans.localPosition = vertices[i];
                trans.localRotation = Quaternion.identity;
                trans.localScale = Vector3.one * 0.2f;
            }
            else {
                go.SetActive(false);
            }
        }
        m_listVerticesPos.Clear();
        for (int i = 0; i < m_listSkillPoints.Count; i++) {
            m_listVerticesPos.Add(m_listSkillPoints[i].transform.position);
        }
    }

    /// <summary>
    /// Returns the live list itself, so a caller holding it sees the contents change on the next
    /// InitGraphics.
    /// </summary>
    public List<Vector3> GetVerticesPos() {
        return m_listVerticesPos;
    }

    /// <summary>
    /// Uses this component's own localToWorldMatrix and skips the -1 vertex, so a nine-vertex mesh
    /// yields eight positions in vertex order with index 2 left out.
    /// </summary>
    void ComputeVerticesPos(Vector3[] vertices)
    {
        Matrix4x4 localToWorld = transform.localToWorldMatrix;
        m_listVerticesPos.Clear();
        for (int i = 0; i < vertices.Length; i++)
        {
            if (angles[i] != -1)
            {
                Vector3 postions = localToWorld.MultiplyPoint(vertices[i]);
                m_listVerticesPos.Add(postions);
            }
        }
    }
}
