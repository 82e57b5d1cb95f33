/*
 * In each LateUpdate, builds a fan mesh for the parent Gazer's field of view. Rays are cast at
 * even angles from the eye, or from the gazer if it has no eye. Each ray stops at its first hit on
 * the gazer layer mask, or at 100 units. Vertex 0 is the origin, and the triangles join
 * neighbouring ray ends.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ViewMesh : MonoBehaviour
{
    public Gazer gazer;
    private List<Vector3> m_viewVertex = new List<Vector3>();
    private Mesh mesh;
    private RaycastHit2D hit;



    [SerializeField]
    private float meshRes;
    public Vector3[] Vertices;
    public int[] Triangles;
    public int StepCount;

    // Start is called before the first frame update
    void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        gazer = GetComponentInParent<Gazer>();
        if (gazer.eyeTransform != null)
        {
            transform.position = gazer.eyeTransform.position;
        }
    }

    protected void LateUpdate()
    {
        MakeMesh();
    }

    protected void MakeMesh()
    {
        // The ray count is the field of view times meshRes, rounded; for example, 90° at 0.5 gives
        // 45 rays that are 2° apart.
        StepCount = Mathf.RoundToInt(gazer.FieldOfView * meshRes);
        float step = gazer.FieldOfView / StepCount;

        m_viewVertex.Clear();
        m_viewVertex.Add(Vector3.zero);


        for (int i = 0; i < StepCount; i++)
        {
            
            float angle;
            if (gazer.eyeTransform != null)
            {
                // With the 90 added, a z rotation of 0 centres the view on +y, and the rays sweep
                // counterclockwise from half the field below that centre.
                angle = gazer.eyeTransform.eulerAngles.z + 90 - gazer.FieldOfView / 2 + step * i;
            }
            else
            {
                angle = gazer.transform.eulerAngles.z + 90 - gazer.FieldOfView / 2 + step * i;
            }
            
            Vector3 dir = DirFromAngle(angle);
            hit = Physics2D.Raycast(transform.position, dir, float.PositiveInfinity, PenguinManager.Instance.gazerLayerMask);
            Vector3 point;
            if (hit.collider != null)
            {
                point = transform.position + dir.normalized * hit.distance;
            }
            else
            {
                point = transform.position + dir.normalized * 100;
            }
            // Points are stored in local space because the mesh is drawn with this transform.
            m_viewVertex.Add(transform.InverseTransformPoint(point));
        }
        int size = m_viewVertex.Count - 1;
        // With size ray ends, size−1 triangles join the neighbouring ends to the origin; 45 rays
        // give 44 triangles and 132 indices.
        Triangles = new int[(size - 1) * 3];
        for (int i = 1; i < size; i++)
        {
            Triangles[(i - 1) * 3] = i + 1;
            Triangles[(i - 1) * 3 + 1] = i;
            Triangles[(i - 1) * 3 + 2] = 0;
        }
        // Clearing first means the old triangles never index past a shorter new vertex array.
        mesh.Clear();
        mesh.vertices = m_viewVertex.ToArray();
        mesh.triangles = Triangles;
        mesh.RecalculateNormals();
    }

    public Vector2 DirFromAngle(float angleDeg)
    {
        return new Vector2(Mathf.Cos(angleDeg * Mathf.Deg2Rad), Mathf.Sin(angleDeg * Mathf.Deg2Rad));
    }
}
