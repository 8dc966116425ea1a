// Stand-in for XNAnimation's content reader XNAnimation.Pipeline.SkinnedModelReader
// (XNAnimation is served by no registry). XNB files name it
// "XNAnimation.Pipeline.SkinnedModelReader, XnaStubs". Its payload:
//   the model, as an object (input.ReadObject<Model>, its readers listed in the same XNB);
//   i32 bone count; per bone: string name (BinaryWriter form), i32 parent index (-1 = root);
//   i32 clip count; per clip: string name, f32 duration in seconds.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNAnimation.Pipeline
{
    /// <summary>Reads a SkinnedModel from an XNB file.</summary>
    public class SkinnedModelReader : ContentTypeReader<SkinnedModel>
    {
        public SkinnedModelReader()
        {
        }

        protected override SkinnedModel Read(ContentReader input, SkinnedModel existingInstance)
        {
            Model model = input.ReadObject<Model>();
            if (model == null)
            {
                throw new ContentLoadException("SkinnedModel " + input.AssetName + " has no model.");
            }

            int boneCount = input.ReadInt32();
            if (boneCount < 0)
            {
                throw new ContentLoadException("SkinnedModel " + input.AssetName + ": bad bone count " + boneCount + ".");
            }
            var bones = new List<SkinnedModelBone>(boneCount);
            for (int i = 0; i < boneCount; i++)
            {
                string name = input.ReadString();
                int parent = input.ReadInt32();
                if (parent < -1 || parent >= i)
                {
                    throw new ContentLoadException("SkinnedModel " + input.AssetName + ": bone " + i + " has bad parent " + parent + ".");
                }
                bones.Add(new SkinnedModelBone(name, parent));
            }

            int clipCount = input.ReadInt32();
            if (clipCount < 0)
            {
                throw new ContentLoadException("SkinnedModel " + input.AssetName + ": bad clip count " + clipCount + ".");
            }
            var clips = new Dictionary<string, AnimationClip>(clipCount);
            for (int i = 0; i < clipCount; i++)
            {
                string name = input.ReadString();
                float seconds = input.ReadSingle();
                if (!(seconds >= 0 && seconds < TimeSpan.MaxValue.TotalSeconds) || clips.ContainsKey(name))
                {
                    throw new ContentLoadException("SkinnedModel " + input.AssetName + ": bad clip \"" + name + "\" (" + seconds + " s).");
                }
                clips.Add(name, new AnimationClip(name, TimeSpan.FromSeconds(seconds)));
            }

            var graphics = (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            if (graphics?.GraphicsDevice == null)
            {
                throw new ContentLoadException("SkinnedModel " + input.AssetName + " needs a graphics device.");
            }
            return new SkinnedModel(model, bones, clips, graphics.GraphicsDevice);
        }
    }
}
