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

            int boneCount = input.ReadInt32();
            var bones = new List<SkinnedModelBone>(boneCount);
            for (int i = 0; i < boneCount; i++)
            {
                string name = input.ReadString();
                int parent = input.ReadInt32();
                bones.Add(new SkinnedModelBone(name, parent));
            }

            int clipCount = input.ReadInt32();
            var clips = new Dictionary<string, AnimationClip>(clipCount);
            for (int i = 0; i < clipCount; i++)
            {
                string name = input.ReadString();
                float seconds = input.ReadSingle();
                clips.Add(name, new AnimationClip(name, TimeSpan.FromSeconds(seconds)));
            }

            var graphics = (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            return new SkinnedModel(model, bones, clips, graphics.GraphicsDevice);
        }
    }
}
