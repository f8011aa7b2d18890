/*
 * Turns a 2D polygon into an extruded terrain piece with a cap mesh, side-wall strips and a
 * matching MeshCollider, and rebuilds all three after a shape is subtracted from it. The polygon
 * either comes from Create, or is built in Start from scene transforms when Create was not called
 * first. Points are stored in the polygon library as (y, x), and UpdateTheMesh swaps them back
 * when it writes vertices. UpdateTheMesh depends on boundMin, boundMax and boundSize already being
 * set, because they normalise the cap UVs. DestroyShape replaces TerrainPolygon with the
 * difference and calls UpdateTheMesh again.
 */
using System;
using UnityEngine;

public class DestructableTerrain : MonoBehaviour
{
    /// <summary>
    /// Slot 0 is copied into submesh 0 (the caps) and slot 1 into every side-wall submesh; an empty
    /// slot leaves those submeshes with a plain Diffuse material.
    /// </summary>
    public Material[] MaterialTerrain = new Material[2];
    /// <summary>
    /// Outline points read once in Start; only the x and y of each world position are used.
    /// </summary>
    public Transform[] TerrainVectors;
    /// <summary>
    /// Each entry's vectors array becomes one hole polygon nested inside TerrainPolygon in Start.
    /// </summary>
    public HoldVectors[] TerrainHoleVectors;
    /// <summary>
    /// Extrusion depth along z: caps sit at z = -thickness/2 and +thickness/2, and the side-wall
    /// texture v coordinate is measured in units of thickness.
    /// </summary>
    public float thickness = 2;
    /// <summary>
    /// Makes cap U run from boundMax.x down instead of up from boundMin.x.
    /// </summary>
    public bool mirrorTextureX;
    /// <summary>
    /// When set, DestroyShape returns without changing the polygon.
    /// </summary>
    public bool cantDestroy;
    /// <summary>
    /// When set, UpdateTheMesh skips MeshRenderer and material setup but still builds the mesh and
    /// collider.
    /// </summary>
    public bool noRenderer;

    private Vector2[] m_2DVectors;

    /// <summary>
    /// Current shape in swapped (y, x) order; DestroyShape replaces it with a new clipped polygon.
    /// </summary>
    private PolyDefault TerrainPolygon;

    /// <summary>
    /// Cap UV range. DestroyShape does not recompute these bounds, so after a cut the remaining cap
    /// keeps the same texture mapping.
    /// </summary>
    private Vector2 boundMin;
    private Vector2 boundMax;
    private Vector2 boundSize;

    /// <summary>
    /// Stays true until Create runs; Start builds from TerrainVectors only while it is true.
    /// </summary>
    private bool CreateByEditor = true;
    
    /// <summary>
    /// Cached in Awake; UpdateTheMesh subtracts its position to turn world coordinates into
    /// mesh-local ones, without applying rotation or scale.
    /// </summary>
    [HideInInspector]
    public Transform mTrans;
    
    void Awake()
    {
        mTrans = transform;
    }

    public PolyDefault GetPoly()
    {
        return TerrainPolygon;
    }

    /// <summary>
    /// Vertex layout is cap vertices first (a front layer, then a back layer when rotateMap is
    /// set), followed by one front/back pair per side-wall point. Submesh 0 holds the cap triangles
    /// and submesh k+1 the side strip for contour k. The method then sets materials and refreshes
    /// the collider.
    /// </summary>
    public void UpdateTheMesh()
    {
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        if(!meshFilter)
        {
            meshFilter = gameObject.AddComponent<MeshFilter>();
            meshFilter.mesh = new Mesh();
        }
        Mesh mesh = meshFilter.mesh;
        
        int numInnerVecs = 0;
        int outTriangleIndex = 0;
        // Subtracting a freshly constructed PolyDefault leaves the shape as it is but returns it
        // as triangle strips that cover its area, holes included.
        PolyTristrip polyTristrip = PolyClip.clip_toTristrip(PolyClip.OperationType.GPC_DIFF, TerrainPolygon, new PolyDefault(false));
        // Side-wall vertex count: a contour of n points gets n+1 front/back pairs because its
        // first point is repeated to close the wall, so a square adds (4+1)*2 = 10.
        for (int i = 0; i < TerrainPolygon.getNumInnerPoly(); ++i)
        {
            outTriangleIndex += (TerrainPolygon.getInnerPoly(i).getNumPoints()+1)*2;
        }
            
        for(int i=0; i<polyTristrip.getNumInnerPoly(); ++i)
        {
            numInnerVecs += polyTristrip.getInnerPoly(i).getNumPoints();
        }
            
        #region Mesh - Outer
        int verticesNumPerOne = 2;
        // Two slots per strip point leave room for a front and a back cap layer. When rotateMap is
        // off only the first layer is written and the remaining cap slots stay at zero.
        int vecsSize = verticesNumPerOne * numInnerVecs + outTriangleIndex;
        
        Vector3[] vecs = new Vector3[vecsSize];
        Vector3[] normals = new Vector3[vecsSize];
        Vector2[] uv = new Vector2[vecsSize];
            
        // A strip of p points gives p-2 triangles, or 3p-6 indices; summed over all strips and
        // doubled for two layers. One 4-point strip gives 2*(12-6) = 12 indices.
        int[] innerTriangleIndex = new int[verticesNumPerOne * (numInnerVecs*3 - polyTristrip.getNumInnerPoly()*6)];
        
        int innerTriangleIndexIdx = 0;
        int ver_idx = 0;
        
        // The back cap (z = +thickness/2) is generated only when rotateMap is set.
        int loopCount = MainGame.Instance.rotateMap ? 2 : 1;
        for (int loopIdx = 0; loopIdx < loopCount; loopIdx ++)
        {
            bool skip = false;		
            for(int k=0; k < polyTristrip.getNumInnerPoly(); ++k)
            {
				// Layer 0 starts each strip as (v, v+1, v+2) and layer 1 as (v, v+2, v+1), so the
				// back layer has the opposite winding to the front.
				if(loopIdx == 0)
				{
					skip = true;
				}
				else
				{
					skip = false;
				}
                for(int i=0; i<polyTristrip.getInnerPoly(k).getNumPoints(); ++i)
                {
                    // Swaps back the (y, x) storage order of the polygon library.
                    vecs[ver_idx].x =polyTristrip.getInnerPoly(k).getY(i);
                    vecs[ver_idx].y = polyTristrip.getInnerPoly(k).getX(i);
                    vecs[ver_idx].z = thickness * (loopIdx == 0 ? -0.5f : 0.5f);
                    normals[ver_idx] = -Vector3.forward;
						
                    // UV is taken from the world position before the transform offset is removed.
                    // With boundMin (0,0) and boundSize (10,5), point (2,5) maps to (0.2, 1), or
                    // to (0.8, 1) when mirrored.
                    if(mirrorTextureX)
                    {
                        uv[ver_idx].x = (boundMax.x - vecs[ver_idx].x)/boundSize.x;
                    }
                    else
                    {
                        uv[ver_idx].x = (vecs[ver_idx].x - boundMin.x)/boundSize.x;
                    }
                    uv[ver_idx].y = (vecs[ver_idx].y - boundMin.y)/boundSize.y;
						
                    vecs[ver_idx] -= mTrans.position;
						
                    // The last two points of a strip start no triangle. Each triangle flips its
                    // order from the previous one because strip triangles alternate orientation:
                    // points a,b,c,d on layer 0 give (a,b,c) then (b,d,c).
                    if(i<polyTristrip.getInnerPoly(k).getNumPoints()-2)
                    {
                        innerTriangleIndex[innerTriangleIndexIdx] = ver_idx;
                        if(skip)
                        {
                            innerTriangleIndex[innerTriangleIndexIdx + 1] = ver_idx + 1;
                            innerTriangleIndex[innerTriangleIndexIdx + 2] = ver_idx + 2;
                            skip = false;
                        }
                        else
                        {
                            innerTriangleIndex[innerTriangleIndexIdx + 1] = ver_idx + 2;
                            innerTriangleIndex[innerTriangleIndexIdx + 2] = ver_idx + 1;							
                            skip = true;
                        }
                        innerTriangleIndexIdx += 3;
                    }
                    ver_idx ++;
                }

            }
        }
        #endregion
        
        #region Mesh - Inner
        int[][] outTriangleStripIndex = new int[TerrainPolygon.getNumInnerPoly()][];
        int vLength;

        Vector3 meshBoundMin = Vector3.zero;
        Vector3 meshBoundMax = Vector3.zero;
        // Seeds the rotated bounds; only side-wall vertices extend them below.
        if(vecs.Length > 0)
            meshBoundMin = meshBoundMax = vecs[0];
            
        for (int k = 0; k < TerrainPolygon.getNumInnerPoly(); ++ k)
        {
            // One pair per point plus the closing pair; the two extra index slots are filled after
            // the loop.
            vLength = (TerrainPolygon.getInnerPoly(k).getNumPoints() + 1) * 2;
            outTriangleStripIndex[k] = new int[vLength + 2];
            float curLength = 0;
            // The last pass reuses point 0 but writes fresh vertices, so v can carry the full
            // perimeter length instead of wrapping back to 0.
            for(int i = 0; i < TerrainPolygon.getInnerPoly(k).getNumPoints()+1; ++ i)
            {
                int vl = ver_idx;
                int vr = ver_idx+1;
				
                int j = i;
                if(i == TerrainPolygon.getInnerPoly(k).getNumPoints()) j = 0;
                vecs[vl].x = TerrainPolygon.getInnerPoly(k).getY(j);
                vecs[vl].y = TerrainPolygon.getInnerPoly(k).getX(j);
                // The left vertex is on the front face and the right vertex is its copy on the
                // back face.
                vecs[vl].z = -thickness * 0.5f;
                vecs[vr]  = vecs[vl]; 
                vecs[vr].z = -vecs[vr].z;
				
                Vector2 forward = Vector2.zero;
                Vector2 back = Vector2.zero;
					
                // Points 1..n-2 use both of their real neighbours. Point 0 and its closing copy
                // use point 1 and point n-1, and point n-1 uses point 0 and point n-2.
                if(i+1 < TerrainPolygon.getInnerPoly(k).getNumPoints() && i-1 >=0)
                {
                    forward.x = TerrainPolygon.getInnerPoly(k).getY(i+1);
                    forward.y = TerrainPolygon.getInnerPoly(k).getX(i+1);
                    back.x = TerrainPolygon.getInnerPoly(k).getY(i-1);
                    back.y = TerrainPolygon.getInnerPoly(k).getX(i-1);
                } 
                else if(i==0 || i == TerrainPolygon.getInnerPoly(k).getNumPoints())
                {
                    forward.x = TerrainPolygon.getInnerPoly(k).getY(1);
                    forward.y = TerrainPolygon.getInnerPoly(k).getX(1);
                    back.x = TerrainPolygon.getInnerPoly(k).getY(TerrainPolygon.getInnerPoly(k).getNumPoints()-1);
                    back.y = TerrainPolygon.getInnerPoly(k).getX(TerrainPolygon.getInnerPoly(k).getNumPoints()-1);
                }
                else if(i+1 == TerrainPolygon.getInnerPoly(k).getNumPoints())
                {
                    forward.x = TerrainPolygon.getInnerPoly(k).getY(0);
                    forward.y = TerrainPolygon.getInnerPoly(k).getX(0);
                    back.x = TerrainPolygon.getInnerPoly(k).getY(i-1);
                    back.y = TerrainPolygon.getInnerPoly(k).getX(i-1);
                }						

                // Both edge vectors are formed while vecs[vl] is still in world space, matching
                // the polygon coordinates. Their normalised sum is the averaged tangent at the
                // corner.
                forward -= (Vector2)vecs[vl];
                back = (Vector2)vecs[vl] - back;

                forward.Normalize();
                back.Normalize();
                normals[vl] = forward + back;
                normals[vl].z = 0.0f;

                vecs[vl] -= mTrans.position;
                vecs[vr] -= mTrans.position;

                // The cross product with (0,0,-1) turns tangent (x, y) into (-y, x), a quarter
                // turn in the xy plane.
                normals[vl] = Vector3.Cross(normals[vl], new Vector3(0 ,0 ,-1));
                normals[vl].Normalize();

                // U is 1 on the front edge and 0 on the back. V accumulates perimeter length over
                // thickness, so with thickness 2 and edges of length 4, V runs 0, 2, 4, ...
                uv[vl].x = 1;
                if(i>0)
                {
                    // vl - 2 is the previous pair's front vertex; the i > 0 guard keeps it from
                    // reaching into the cap vertices.
                    curLength += ((vecs[vl] - vecs[vl - 2]).magnitude)/thickness;
                }
                uv[vl].y = curLength;

                // The bounds are taken from positions mapped through GetNewVec rather than from
                // the raw vertices.
                if(MainGame.Instance.rotateMap)
                {
                    Vector3 thisLeft = MainGame.Instance.GetNewVec(vecs[vl].x, vecs[vl].y, vecs[vl].z);
                    Vector3 thisRight = MainGame.Instance.GetNewVec(vecs[vr].x, vecs[vr].y, vecs[vr].z);
                    meshBoundMin = Vector3.Min(meshBoundMin,thisLeft);
                    meshBoundMax = Vector3.Max(meshBoundMax,thisLeft);
                    meshBoundMin = Vector3.Min(meshBoundMin,thisRight);
                    meshBoundMax = Vector3.Max(meshBoundMax,thisRight);
                }
					
                normals[vr] = normals[vl];
                uv[vr].x = 0;
                uv[vr].y = curLength;
					
                // Front and back vertices are interleaved so the strip zigzags across the wall.
                outTriangleStripIndex[k][(i<<1)] = vl;
                outTriangleStripIndex[k][(i<<1)+1] = vr;
					
                ver_idx+=2;
            }
            // The two extra entries point back to the contour's first pair of vertices.
            outTriangleStripIndex[k][vLength] = ver_idx - vLength;
            outTriangleStripIndex[k][vLength+1] = ver_idx - vLength + 1;
        }
        #endregion
        
        // Clear comes first so vertex and index arrays of a new length are not checked against the
        // old ones.
        mesh.Clear();
        mesh.vertices = vecs;
        mesh.normals = normals;
        mesh.uv = uv;
        mesh.subMeshCount = 1 + TerrainPolygon.getNumInnerPoly();
        mesh.SetTriangles(innerTriangleIndex, 0);
        for(int i=0; i<TerrainPolygon.getNumInnerPoly(); ++i)
            mesh.SetTriangleStrip(outTriangleStripIndex[i], i+1);

        if (MainGame.Instance.rotateMap)
        {
            // Replaces the bounds Unity computed from the vertices with the box around the
            // GetNewVec-mapped side vertices.
            meshFilter.sharedMesh.bounds = new Bounds(meshBoundMin + (meshBoundMax - meshBoundMin) * 0.5f, meshBoundMax - meshBoundMin);
        }
            
        if(!noRenderer)
        {
            MeshRenderer trrRenderer = GetComponent<MeshRenderer>();
            if(!trrRenderer)
            {
                trrRenderer = gameObject.AddComponent<MeshRenderer>();
            }
            // Materials are rebuilt only when the submesh count changes, so a cut that keeps the
            // same number of contours keeps the current materials.
            if(trrRenderer.materials.Length != TerrainPolygon.getNumInnerPoly() + 1)
            {
                Material[] newMaterials = new Material[TerrainPolygon.getNumInnerPoly() + 1];
                for(int m = 0; m < newMaterials.Length; ++m)
                    newMaterials[m] = new Material(Shader.Find("Diffuse"));
                trrRenderer.materials = newMaterials;
                if(MaterialTerrain[0])
                {
                    trrRenderer.materials[0].CopyPropertiesFromMaterial(MaterialTerrain[0]);
                    if (MainGame.Instance.rotateMap)
                    {
                        // The wrap shader takes its centre and x range from MainGame's XO, ZO, X1
                        // and Len.
                        trrRenderer.materials[0].shader = Shader.Find("3DWrap/WrapDiffuse");
                        trrRenderer.materials[0].SetFloat("_CenterX", MainGame.Instance.XO);
                        trrRenderer.materials[0].SetFloat("_CenterZ", MainGame.Instance.ZO);
                        trrRenderer.materials[0].SetFloat("_MinX", MainGame.Instance.X1);
                        trrRenderer.materials[0].SetFloat("_MaxX", MainGame.Instance.X1 + MainGame.Instance.Len);
                    }
                    else
                    {
                        trrRenderer.materials[0].shader = Shader.Find("Diffuse");
                    }
                }
                    
                for(int i=1; i<trrRenderer.materials.Length; ++i)
                {
                    if(MaterialTerrain[1])
                    {
                        trrRenderer.materials[i].CopyPropertiesFromMaterial(MaterialTerrain[1]);
                        if (MainGame.Instance.rotateMap)
                        {
                            trrRenderer.materials[i].shader = Shader.Find("3DWrap/WrapDiffuse");
                            trrRenderer.materials[i].SetFloat("_CenterX", MainGame.Instance.XO);
                            trrRenderer.materials[i].SetFloat("_CenterZ", MainGame.Instance.ZO);
                            trrRenderer.materials[i].SetFloat("_MinX", MainGame.Instance.X1);
                            trrRenderer.materials[i].SetFloat("_MaxX", MainGame.Instance.X1 + MainGame.Instance.Len);
                        }
                        else
                        {
                            trrRenderer.materials[i].shader = Shader.Find("Diffuse");
                        }
                    }
                }
            }
        }
        
        MeshCollider meshCollider = GetComponent<MeshCollider>();
        if(!meshCollider)
        {
            meshCollider = gameObject.AddComponent<MeshCollider>();
        }
        // Clearing the mesh first makes the collider rebuild from the updated data, even though
        // the same Mesh object is assigned again.
        meshCollider.sharedMesh = null;
        meshCollider.sharedMesh = mesh;
        // The physics material is loaded from Resources on every rebuild; if it is missing, the
        // as-cast yields null.
        meshCollider.material = Resources.Load("TerrainMat", typeof(PhysicMaterial)) as PhysicMaterial;
    }
    /// <summary>
    /// A coarse test against the stored bounds grown by R, not against the polygon itself. With
    /// bounds (0,0)-(10,10) and R 2, O (11,5) returns true and O (13,5) returns false.
    /// </summary>
    bool CircleInTerrain(Vector2 O, float R)
    {
        if(O.x < boundMin.x - R || O.y < boundMin.y - R || O.x > boundMax.x + R || O.y > boundMax.y + R)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Bounds come from the caller, not from poly. This must run before Start so that Start does
    /// not rebuild the shape from TerrainVectors.
    /// </summary>
    public void Create(PolyDefault poly, Vector2 _boundMin, Vector2 _boundMax)
    {
        CreateByEditor = false;
        boundMin = _boundMin;
        boundMax = _boundMax;
        TerrainPolygon = poly;
        boundSize = boundMax - boundMin;
        UpdateTheMesh();
    }

    void Start() 
    {
        if(CreateByEditor)
        {
            m_2DVectors = new Vector2[TerrainVectors.Length];
            // Seeded to opposite extremes so the first point sets both corners.
            boundMin.x = float.MaxValue;
            boundMin.y = float.MaxValue;
            boundMax.x = float.MinValue;
            boundMax.y = float.MinValue;
		
            TerrainPolygon = new PolyDefault();
            for(int i = 0; i <TerrainVectors.Length; ++i)
            {
                // Only the first transform's scale is checked. A negative x scale makes every
                // point be read in reverse order, which reverses the outline's winding.
                if(TerrainVectors[0].lossyScale.x >= 0)
                {
                    m_2DVectors[i] = TerrainVectors[i].position;
                }
                else
                {
                    m_2DVectors[i] = TerrainVectors[TerrainVectors.Length -1 - i].position;
                }
                // Stored as (y, x); UpdateTheMesh swaps the pair back.
                TerrainPolygon.add(m_2DVectors[i].y, m_2DVectors[i].x);
                boundMin = Vector2.Min(boundMin ,m_2DVectors[i]);
                boundMax = Vector2.Max(boundMax, m_2DVectors[i]);
            }

            if(TerrainHoleVectors != null)
            {
                for(int i=0; i<TerrainHoleVectors.Length; ++i)
                {
                    // Holes are added as nested polygons and are not included in the UV bounds.
                    PolyDefault TerrainHolePolygon = new PolyDefault(true);
                    for(int j=0; j<TerrainHoleVectors[i].vectors.Length; ++j)
                    {
                        TerrainHolePolygon.add(TerrainHoleVectors[i].vectors[j].transform.position.y, TerrainHoleVectors[i].vectors[j].transform.position.x);
                    }
                    TerrainPolygon.add(TerrainHolePolygon);
                }
            }

            boundSize = boundMax - boundMin;
            UpdateTheMesh();
        }
    }

    /// <summary>
    /// Draws a thin wire box along segment a to b, thickness deep. It leaves Gizmos.matrix set
    /// afterwards.
    /// </summary>
    void GizmosCubeLine(Vector2 a, Vector2 b)
    {
        Vector3 erv = b-a;
        erv.z=0;
        Vector3 org = (Vector3)a + erv / 2;
        float angle = Mathf.Atan2(erv.y, erv.x) * Mathf.Rad2Deg;
        // Box scale: the segment length, a near-zero height, and thickness in depth.
        erv.x = erv.magnitude;
        erv.y = 0.0001f;
        erv.z = thickness;
        org.z = 0;
        Gizmos.matrix = Matrix4x4.TRS(org, Quaternion.AngleAxis(angle, Vector3.forward), erv);
        Gizmos.DrawWireCube(Vector3.zero , Vector3.one);
    }

    public void DestroyShape(PolyDefault shape, Vector2 position)
    {
        if(cantDestroy)
        {
            return;
        }
		
        // shape must use the same (y, x) point order as TerrainPolygon for the difference to line
        // up.
        TerrainPolygon = PolyClip.clip(PolyClip.OperationType.GPC_DIFF, TerrainPolygon, shape,1);
        UpdateTheMesh();
    }

    // Update is called once per frame
    void Update ()
    {

    }
}
