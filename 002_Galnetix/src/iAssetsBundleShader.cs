using UnityEngine;


/// <summary>
/// Restores shaders on the listed materials: Start gives each material the shader that
/// ReplaceShader finds by its current name through Shader.Find, and logs every replacement.
/// </summary>
public class iAssetsBundleShader : MonoBehaviour {

    public Material[] BundleInMaterials;

    // Use this for initialization
    void Start () {
        for (int i = 0; i < BundleInMaterials.Length; i++)//when bundle load to memory shader Missing so find it
        {
            BundleInMaterials[i].shader = ReplaceShader(BundleInMaterials[i]);
            Debug.LogWarning("Replace Find Shader:" + BundleInMaterials[i].name);
            
        }
	}

    public static Shader ReplaceShader(Material m)
    {
        // Only the copy is changed during the lookup; the result is null, with an error logged,
        // when no shader of that name is found.
        Material newMat = new Material(m);
        string shaderName = newMat.shader.name;
        newMat.shader = Shader.Find(shaderName);
        if (newMat.shader == null)
        {
            Debug.LogError("Not Find Shader : " + shaderName);
            return null;
        }
        return newMat.shader;
    }






}
