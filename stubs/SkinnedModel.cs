// Stand-in for XNAnimation's SkinnedModel, SkinnedModelBone and AnimationClip (XNAnimation,
// a skinned-model library for XNA, is served by no registry). Only what the game uses: the
// model, its skeleton's bones (name and parent) and its clips (name and duration); there
// are no keyframes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNAnimation.Effects;

namespace XNAnimation
{
    /// <summary>A bone of a skinned model's skeleton.</summary>
    public sealed class SkinnedModelBone
    {
        internal SkinnedModelBone(string name, int parentIndex)
        {
            Name = name;
            ParentIndex = parentIndex;
        }

        /// <summary>The bone's name.</summary>
        public string Name { get; }

        /// <summary>The index of the parent bone, or -1 for the root.</summary>
        public int ParentIndex { get; }
    }

    /// <summary>An animation clip: a name and how long it plays.</summary>
    public sealed class AnimationClip
    {
        internal AnimationClip(string name, TimeSpan duration)
        {
            Name = name;
            Duration = duration;
        }

        /// <summary>The clip's name.</summary>
        public string Name { get; }

        /// <summary>How long the clip plays.</summary>
        public TimeSpan Duration { get; }
    }

    /// <summary>A model with a skeleton and animation clips, loaded by SkinnedModelReader.</summary>
    public sealed class SkinnedModel
    {
        private readonly Model m_model;
        private readonly GraphicsDevice m_graphicsDevice;
        private bool m_hasSkinnedEffects;

        internal SkinnedModel(Model model, IList<SkinnedModelBone> skeletonBones,
            IDictionary<string, AnimationClip> animationClips, GraphicsDevice graphicsDevice)
        {
            m_model = model;
            m_graphicsDevice = graphicsDevice;
            SkeletonBones = new ReadOnlyCollection<SkinnedModelBone>(skeletonBones);
            AnimationClips = new ReadOnlyDictionary<string, AnimationClip>(animationClips);
        }

        /// <summary>
        /// The model. Every mesh part draws with a SkinnedModelBasicEffect.
        /// </summary>
        public Model Model
        {
            get
            {
                UseSkinnedEffects();
                return m_model;
            }
        }

        /// <summary>The skeleton's bones, parents before children.</summary>
        public ReadOnlyCollection<SkinnedModelBone> SkeletonBones { get; }

        /// <summary>The animation clips by name.</summary>
        public ReadOnlyDictionary<string, AnimationClip> AnimationClips { get; }

        /// <summary>
        /// Gives each mesh part a SkinnedModelBasicEffect in place of the effect it was loaded with,
        /// keeping that effect's texture (or a white one), emissive colour and alpha.
        /// </summary>
        /// <remarks>
        /// Done on first use, not in the reader: a model's effects are shared resources of the
        /// XNB, which are read and set on the parts only after the reader has returned.
        /// </remarks>
        private void UseSkinnedEffects()
        {
            if (m_hasSkinnedEffects)
            {
                return;
            }
            m_hasSkinnedEffects = true;

            Texture2D whiteTexture = null;
            foreach (ModelMesh mesh in m_model.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    if (part.Effect is SkinnedModelBasicEffect)
                    {
                        continue;
                    }
                    var effect = new SkinnedModelBasicEffect(m_graphicsDevice);
                    Texture2D texture = null;
                    if (part.Effect is BasicEffect loaded)
                    {
                        effect.EmissiveColor = loaded.EmissiveColor;
                        effect.Alpha = loaded.Alpha;
                        texture = loaded.Texture;
                    }
                    if (texture == null)
                    {
                        // The vertices may have no texture coordinates; a white texel keeps the colours.
                        if (whiteTexture == null)
                        {
                            whiteTexture = new Texture2D(m_graphicsDevice, 1, 1);
                            whiteTexture.SetData(new[] { Color.White });
                        }
                        texture = whiteTexture;
                    }
                    effect.Texture = texture;
                    part.Effect = effect;
                }
            }
        }
    }
}
