// Stand-in for live2d.Live2DModelUnity (Live2D Cubism 2 SDK for Unity): the model the SDK renders; here it keeps its file name and textures.
using System.Collections.Generic;
using UnityEngine;

namespace live2d
{
    public class Live2DModelUnity
    {
        /// <summary>Drawing from the owner's Update (the SDK's "draw mesh" mode); nothing is drawn here.</summary>
        const int RenderModeDrawMesh = 1;

        readonly Dictionary<int, Texture2D> _textures = new Dictionary<int, Texture2D>();

        internal Live2DModelUnity(string modelFile)
        {
            ModelFile = modelFile;
        }

        /// <summary>The .moc file this model was "loaded" from.</summary>
        public string ModelFile { get; }

        /// <summary>Textures by slot number.</summary>
        public IReadOnlyDictionary<int, Texture2D> Textures
        {
            get { return _textures; }
        }

        public void setTexture(int textureNo, Texture2D texture)
        {
            _textures[textureNo] = texture;
        }

        public void releaseModelTextureNo(int textureNo)
        {
            _textures.Remove(textureNo);
        }

        public int getRenderMode()
        {
            return RenderModeDrawMesh;
        }
    }
}
