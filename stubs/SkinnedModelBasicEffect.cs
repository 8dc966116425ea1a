// Stand-in for XNAnimation's XNAnimation.Effects (SkinnedModelBasicEffect, its Material,
// PointLight and EnabledLights; XNAnimation is served by no registry). It draws through
// MonoGame's own SkinnedEffect: Bones become its bone transforms, the first point light
// becomes its first directional light (shining from the light's position toward the
// origin), and with LightEnabled false the model is drawn unlit (full ambient, no lights),
// since SkinnedEffect cannot turn lighting off.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNAnimation.Effects
{
    /// <summary>Which point lights are used: only the first, the default.</summary>
    public enum EnabledLights
    {
        One = 0,
    }

    /// <summary>A point light: position and colour.</summary>
    public class PointLight
    {
        /// <summary>Where the light is.</summary>
        public Vector3 Position { get; set; }

        /// <summary>The light's colour (diffuse and specular).</summary>
        public Vector3 Color { get; set; }
    }

    /// <summary>The material colours of a SkinnedModelBasicEffect.</summary>
    public class Material
    {
        private readonly SkinnedEffect m_effect;

        internal Material(SkinnedEffect effect)
        {
            m_effect = effect;
        }

        public Vector3 DiffuseColor
        {
            get => m_effect.DiffuseColor;
            set => m_effect.DiffuseColor = value;
        }

        public Vector3 SpecularColor
        {
            get => m_effect.SpecularColor;
            set => m_effect.SpecularColor = value;
        }

        public float SpecularPower
        {
            get => m_effect.SpecularPower;
            set => m_effect.SpecularPower = value;
        }
    }

    /// <summary>The effect a skinned model's mesh parts draw with.</summary>
    public class SkinnedModelBasicEffect : SkinnedEffect
    {
        private Matrix[] m_bones;

        public SkinnedModelBasicEffect(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            Material = new Material(this);
            PointLights = new[] { new PointLight { Color = Vector3.One } };
            LightEnabled = true;
            DirectionalLight1.Enabled = false;
            DirectionalLight2.Enabled = false;
        }

        /// <summary>The bone transforms to skin with (at most SkinnedEffect.MaxBones).</summary>
        public Matrix[] Bones
        {
            get => m_bones;
            set
            {
                SetBoneTransforms(value);
                m_bones = value;
            }
        }

        /// <summary>The material colours.</summary>
        public Material Material { get; }

        /// <summary>Whether the model is lit; when false it is drawn in its plain material colour.</summary>
        public bool LightEnabled { get; set; }

        /// <summary>Which point lights are used.</summary>
        public EnabledLights EnabledLights { get; set; }

        /// <summary>The ambient light colour used while LightEnabled is true.</summary>
        public new Vector3 AmbientLightColor { get; set; }

        /// <summary>The point lights (one).</summary>
        public PointLight[] PointLights { get; }

        /// <summary>Puts the lighting settings onto SkinnedEffect before it draws.</summary>
        protected override void OnApply()
        {
            DirectionalLight light = DirectionalLight0;
            if (LightEnabled)
            {
                PointLight pointLight = PointLights[0];
                base.AmbientLightColor = AmbientLightColor;
                light.Enabled = true;
                light.DiffuseColor = pointLight.Color;
                light.SpecularColor = pointLight.Color;
                light.Direction = pointLight.Position == Vector3.Zero
                    ? Vector3.Down
                    : Vector3.Normalize(-pointLight.Position);
            }
            else
            {
                base.AmbientLightColor = Vector3.One;
                light.Enabled = false;
            }

            base.OnApply();
        }
    }
}
