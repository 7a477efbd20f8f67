using System.Collections.Generic;

namespace Zombie3D
{
    /// <summary>
    /// What an enemy plays when it reaches the end of its path: each animation once, at its speed.
    /// </summary>
    public class PathEndState
    {
        public List<string> endAniNames;
        public List<float> speeds;

        public PathEndState(List<string> endAniNames, List<float> speeds)
        {
            this.endAniNames = endAniNames;
            this.speeds = speeds;
        }
    }
}
