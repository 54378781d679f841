// Stand-in for the mesh-combining asset. Combining meshes is a renderer's work: the baker keeps the
// list of the objects it combined and hides their renderers when asked; there is nothing to draw.
using System.Collections.Generic;
using UnityEngine;

public class MB3_TextureBaker : MonoBehaviour
{
    public List<GameObject> objsToMesh = new List<GameObject>();
}

public class MB3_MultiMeshBaker : MonoBehaviour
{
    public List<GameObject> combined = new List<GameObject>();

    public bool AddDeleteGameObjects(GameObject[] gos, GameObject[] deleteGOs, bool disableRendererInSource)
    {
        if (deleteGOs != null)
            foreach (var go in deleteGOs)
                combined.Remove(go);
        if (gos != null)
            foreach (var go in gos)
            {
                combined.Add(go);
                var source = go.GetComponent<MeshRenderer>();
                if (disableRendererInSource && source != null)
                    source.enabled = false;
            }
        return true;
    }

    public void Apply()
    {
    }
}

namespace DigitalOpus.MB.Core
{
    public class ShaderTextureProperty
    {
    }
}
