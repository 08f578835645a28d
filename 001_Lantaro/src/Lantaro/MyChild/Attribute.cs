/*
 * Field-only marker attributes for Live2D motions, moods and parameters, all sharing a
 * CategoryName from one abstract base.
 */
using System;
using PRIBEVAN;

namespace Lantaro.MyChild
{
    [AttributeUsage( AttributeTargets.Field )]
    public abstract class BaseLive2DAttribute : BaseAttribute
    {
        /// <summary>
        /// A public field, so it can be set as a named argument where the attribute is applied.
        /// </summary>
        public string CategoryName;
    }

    [AttributeUsage( AttributeTargets.Field )]
    public class Live2DMotionAttribute : BaseLive2DAttribute {
    }

    [AttributeUsage( AttributeTargets.Field )]
    public class Live2DMoodAttribute : BaseLive2DAttribute {
    }

    [AttributeUsage( AttributeTargets.Field )]
    public class Live2DParameterAttribute : BaseLive2DAttribute {
    }
}
