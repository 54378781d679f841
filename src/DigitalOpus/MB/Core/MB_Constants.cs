/*
 * Declares the option enums for mesh and texture baking; several set explicit numbers that differ
 * from their listed order.
 */
namespace DigitalOpus.MB.Core
{
    public enum MB_ObjsToCombineTypes
    {
        prefabOnly = 0,
        sceneObjOnly = 1,
        dontCare = 2,
    }

    /// <summary>
    /// bakeTextureAtlasesOnly is 2 and bakeIntoSceneObject is 3, which is the reverse of their
    /// listed order.
    /// </summary>
    public enum MB_OutputOptions
    {
        bakeIntoPrefab = 0, bakeMeshsInPlace = 1, bakeIntoSceneObject = 3, bakeTextureAtlasesOnly = 2
    }
    public enum MB_RenderType
    {
        meshRenderer = 0, skinnedMeshRenderer = 1
    }

    public enum MB2_LightmapOptions
    {
        preserve_current_lightmapping = 0,
        ignore_UV2 = 1,
        copy_UV2_unchanged = 2, //blind copy of uv2. only works if all objects use the same lightmap
        generate_new_UV2_layout = 3 //generate UV2 script generates uv2 from uv1.
    }
    public enum MB2_LogLevel
    {
        none = 0, error = 1, warn = 2, info = 3, debug = 4, trace = 5
    }

    /// <summary>
    /// These names also appear in MB_OutputOptions with other numbers: bakeIntoSceneObject is 0
    /// here and 3 there, so a value cannot be cast between the two enums.
    /// </summary>
    public enum MB2_OutputOptions
    {
        bakeIntoSceneObject = 0,
        bakeMeshAssetsInPlace = 1,
        bakeIntoPrefab = 2
    }

    public enum MB2_PackingAlgorithmEnum
    {
        UnitysPackTextures = 0,
        MeshBakerTexturePacker = 1,
        MeshBakerTexturePacker_Fast = 2
    }

    public enum MB2_ValidationLevel
    {
        none = 0, quick = 1, robust = 2
    }
}
