/*
 * At start, merges the meshes of this object and its children into one mesh on its own MeshFilter.
 * It hides the source objects and gives the renderer the sources' materials in the same order.
 */
using UnityEngine;

/// <summary>
/// test  for combine mesh
/// </summary>
public class CombineMaterialscript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

        MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
        Material[] materials = new Material[meshRenderers.Length];
        for (int loop = 0; loop < meshRenderers.Length; loop++)
        {
            materials[loop] = meshRenderers[loop].sharedMaterial;
        }

        //首先获取所有的子物体的Meshfilter 获取他们的Mesh和坐标矩阵
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        //组合实例数组
        CombineInstance[] combine = new CombineInstance[meshFilters.Length];
        for (int loop = 0; loop < meshFilters.Length; loop++)
        {
            combine[loop].mesh = meshFilters[loop].sharedMesh;
            combine[loop].transform = meshFilters[loop].transform.localToWorldMatrix;
            meshFilters[loop].gameObject.SetActive(false);
        }
        //赋值地图玩具
        transform.GetComponent<MeshFilter>().mesh = new Mesh();
        //合并Mesh ，true参数表明我们会合并所有子Mesh到一个新的Mesh，否则我们会得到一个Mesh列表
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine, false);
        // Reactivates this object, which the loop above also disabled because
        // GetComponentsInChildren includes the object itself.
        transform.gameObject.SetActive(true);
        // CombineMeshes was given false, so each source stays its own submesh and submesh i lines
        // up with materials[i], as long as every object has both a MeshRenderer and a MeshFilter.
        transform.GetComponent<MeshRenderer>().sharedMaterials = materials;
    }
}
