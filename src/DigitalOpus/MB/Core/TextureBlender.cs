/*
 * Defines a per-shader hook that matches shader names, adjusts texture pixels, compares and copies
 * non-texture material properties, and gives colors to materials without a texture.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core
{
	public interface TextureBlender
	{
		bool DoesShaderNameMatch(string shaderName);
        void OnBeforeTintTexture(Material sourceMat, string shaderTexturePropertyName);
		Color OnBlendTexturePixel(string shaderPropertyName, Color pixelColor);
		bool NonTexturePropertiesAreEqual (Material a, Material b);
		void SetNonTexturePropertyValuesOnResultMaterial(Material resultMaterial);
		Color GetColorIfNoTexture(Material m, ShaderTextureProperty texPropertyName);
	}
}
