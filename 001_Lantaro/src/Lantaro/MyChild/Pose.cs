/*
 * Lists three poses and a struct naming an idle motion and a pose resource.
 */
using System;

namespace Lantaro.MyChild
{
    [Serializable]
    [TypeAlias]
    public enum CharacterPose
    {
        Default,
        Studying,
        Bath
    }

    public struct PoseSettings
    {
        public string IdleMotion;
        public string PoseResource;
    }
}
