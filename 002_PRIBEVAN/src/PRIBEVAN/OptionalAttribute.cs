/*
 * An inspector header attribute that labels the fields after it "Optional".
 */
using UnityEngine;

namespace PRIBEVAN
{
    public class OptionalAttribute : HeaderAttribute
    {
        public OptionalAttribute() : base("Optional")
        {
        }
    }
}
