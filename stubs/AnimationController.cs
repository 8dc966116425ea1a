// Stand-in for XNAnimation's XNAnimation.Controllers.AnimationController (XNAnimation is
// served by no registry). It plays a clip in time, looping or not, and gives the bone
// transforms to skin with; the clips have no keyframes, so every bone takes the parent
// (world) matrix.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace XNAnimation.Controllers
{
    /// <summary>Plays an animation clip on a skeleton.</summary>
    public class AnimationController
    {
        private readonly Matrix[] m_skinnedBoneTransforms;
        private AnimationClip m_clip;
        private TimeSpan m_time;

        /// <summary>Makes a controller for a skeleton; no clip plays yet.</summary>
        public AnimationController(IList<SkinnedModelBone> skeletonBones)
        {
            ArgumentNullException.ThrowIfNull(skeletonBones);

            // At least one matrix: the vertices of a skeleton-less model are bound to bone 0.
            m_skinnedBoneTransforms = new Matrix[Math.Max(1, skeletonBones.Count)];
            Array.Fill(m_skinnedBoneTransforms, Matrix.Identity);
            LoopEnabled = true;
        }

        /// <summary>Whether the clip starts again when it ends (true unless set).</summary>
        public bool LoopEnabled { get; set; }

        /// <summary>Whether a clip is playing: false before StartClip and once a clip that does not loop has ended.</summary>
        public bool IsPlaying { get; private set; }

        /// <summary>The transform of each bone, as the last Update left them.</summary>
        public Matrix[] SkinnedBoneTransforms => m_skinnedBoneTransforms;

        /// <summary>Plays <paramref name="clip"/> from its start.</summary>
        public void StartClip(AnimationClip clip)
        {
            ArgumentNullException.ThrowIfNull(clip);
            m_clip = clip;
            m_time = TimeSpan.Zero;
            IsPlaying = true;
        }

        /// <summary>
        /// Advances the clip by <paramref name="elapsedTime"/> and places the bones under
        /// <paramref name="parent"/>.
        /// </summary>
        public void Update(TimeSpan elapsedTime, Matrix parent)
        {
            if (IsPlaying)
            {
                m_time += elapsedTime;
                TimeSpan duration = m_clip.Duration;
                if (m_time >= duration)
                {
                    if (!LoopEnabled)
                    {
                        m_time = duration;
                        IsPlaying = false;
                    }
                    else if (duration > TimeSpan.Zero)
                    {
                        m_time = TimeSpan.FromTicks(m_time.Ticks % duration.Ticks);
                    }
                    else
                    {
                        m_time = TimeSpan.Zero;
                    }
                }
            }

            Array.Fill(m_skinnedBoneTransforms, parent);
        }
    }
}
