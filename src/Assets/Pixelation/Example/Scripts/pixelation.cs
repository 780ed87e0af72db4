using System;
using UnityEngine;

namespace Assets.Pixelation.Example.Scripts
{
    /// <summary>
    /// Base for camera image effects. It holds the shader and creates its material on first use.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    [AddComponentMenu("")]
    public class ImageEffectBase : MonoBehaviour
    {
        /// Provides a shader property that is set in the inspector
        /// and a material instantiated from the shader
        public Shader shader;
        private Material m_Material;

        /// <summary>
        /// Disabling the component stops OnRenderImage from being called, so an unsupported effect
        /// simply never renders.
        /// </summary>
        protected virtual void Start()
        {
            // Disable if we don't support image effects
            if (!SystemInfo.supportsImageEffects)
            {
                enabled = false;
                return;
            }

            // Disable the image effect if the shader can't
            // run on the users graphics card
            if (!shader || !shader.isSupported)
                enabled = false;
        }

        protected Material material
        {
            get
            {
                // The material is created on first access and kept out of the scene and saving.
                // OnDisable destroys it, and it is rebuilt on the next access.
                if (m_Material == null)
                {
                    m_Material = new Material(shader);
                    m_Material.hideFlags = HideFlags.HideAndDontSave;
                }
                return m_Material;
            }
        }

        protected virtual void OnDisable()
        {
            if (m_Material)
            {
                DestroyImmediate(m_Material);
            }
        }
    }
}

namespace Assets.Pixelation.Scripts
{
    [ExecuteInEditMode] // Make sure the mode is on in Edit mode, otherwise, the image effect will appear only when Game mode starts
    [AddComponentMenu("Image Effects/Color Adjustments/Pixelation")]
    public class Pixelation : Example.Scripts.ImageEffectBase
    {
        /// <summary>
        /// Number of blocks across the screen width; higher values give finer pixels.
        /// </summary>
        [Range(64, 512)] public float BlockCount = 128;

        //Called when the effect is taken into use. It provides the source and destination textures allowing your shader to modify the scene image.
        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            // This reads the main camera's aspect, not necessarily the aspect of the camera this
            // component sits on.
            float aspect = Camera.main.aspect;// this should work in game player and unity editor

            // For example, BlockCount 128 at 16:9 gives 128 × 72 blocks, each 1/128 by 1/72 of the
            // screen in UV units.
            Vector2 blocks = new Vector2(BlockCount, BlockCount / aspect);
            Vector2 blockSize = new Vector2(1.0f / blocks.x, 1.0f / blocks.y);

            material.SetVector("BlockCount", blocks);
            material.SetVector("BlockSize", blockSize);

            Graphics.Blit(source, destination, material);
        }
    }
}
