/*
 * Applies a full-screen vignette pass to the attached camera. Each rendered frame, OnRenderImage
 * pushes several inputs into a lazily created material and blits source to destination through its
 * first pass. The inputs are the colour, falloff, opacity, displacement texture and a block grid
 * derived from the camera aspect. ExecuteInEditMode makes it run in the editor too.
 */
using UnityEngine;

namespace Kino
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Camera))]
    [AddComponentMenu("Vignette")]
    public class VignetteScript : MonoBehaviour
    {
        public Color _color;

        [SerializeField]
        private Shader _shader;

        private Material _material;

        [SerializeField, Range(0f, 100f)]
        private float _falloff = 0.5f;

        [SerializeField, Range(0f, 100f)]
        private float _opacity = 0.5f;

        public Texture2D _displacedTex;

        [Range(64, 512)]
        public float BlockCount = 128;

        public float intensity { get { return _falloff; } set { _falloff = value; } }

        public float opacity { get { return _opacity; } set { _opacity = value; } }

        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (_material == null)
            {
                // Built on first use from _shader; DontSave keeps this runtime material out of the
                // saved scene.
                _material = new Material(_shader) { hideFlags = HideFlags.DontSave };
            }
            var cam = GetComponent<Camera>();
            var vAspect = new Vector2( cam.aspect / 5, 0.25f);
            // The grid keeps BlockCount columns and scales the rows by the aspect. With BlockCount
            // 128 and a 16:9 camera (aspect about 1.778) it is 128 by 72, and BlockSize becomes
            // 1/128 by 1/72 in UV units.
            var blockXY = new Vector2 (BlockCount, BlockCount / cam.aspect);
            var blockUV = new Vector2 (1.0f / blockXY.x, 1.0f / blockXY.y);
            _material.SetVector("_Aspect", vAspect);
            _material.SetFloat("_Falloff", _falloff);
            _material.SetFloat("_Opacity", _opacity);
            _material.SetColor("_Color", _color);
            _material.SetTexture("_DisplaceTex", _displacedTex);
            _material.SetVector("BlockCount", blockXY);
            _material.SetVector("BlockSize", blockUV);
            Graphics.Blit(source, destination, _material, 0);
        }
    }
}
