// Part of the Unity engine stand-in: UnityEngine.Material.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	// No shader is compiled: the material keeps the shader's name, counts its passes (so SetPass can
	// refuse a pass the shader does not have) and keeps the textures, offsets and scales set on it.
	public class Material : Object
	{
		readonly string shaderSource_;
		readonly int passCount_;
		readonly Dictionary<int, Texture> textures_ = new Dictionary<int, Texture>();
		readonly Dictionary<string, Vector2> textureOffsets_ = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> textureScales_ = new Dictionary<string, Vector2>();
		int pass_ = -1;
		// The renderer this material belongs to, so Renderer.material can copy a shared one.
		internal object owner_;

		// contents: the source of a shader, e.g. Shader "Name" { SubShader { Pass { ... } } }.
		public Material(string contents)
		{
			shaderSource_ = contents ?? string.Empty;
			Match m = Regex.Match(shaderSource_, "Shader\\s*\"([^\"]*)\"");
			name = m.Success ? m.Groups[1].Value : string.Empty;
			passCount_ = Regex.Matches(shaderSource_, "\\bPass\\s*\\{").Count;
		}

		internal Material(Material source)
		{
			name = source.name;
			shaderSource_ = source.shaderSource_;
			passCount_ = source.passCount_;
			textures_ = new Dictionary<int, Texture>(source.textures_);
			textureOffsets_ = new Dictionary<string, Vector2>(source.textureOffsets_);
			textureScales_ = new Dictionary<string, Vector2>(source.textureScales_);
			pass_ = source.pass_;
		}

		// Makes the pass current for the GL calls that follow; false when the shader has no such pass.
		public bool SetPass(int pass)
		{
			if (pass < 0 || pass >= passCount_)
			{
				Debug.LogError("Material " + name + ": shader has no pass " + pass);
				return false;
			}
			pass_ = pass;
			return true;
		}

		public void SetTexture(int nameID, Texture value) { textures_[nameID] = value; }

		public void SetTextureOffset(string name, Vector2 value) { textureOffsets_[name] = value; }

		public void SetTextureScale(string name, Vector2 value) { textureScales_[name] = value; }
	}
}
