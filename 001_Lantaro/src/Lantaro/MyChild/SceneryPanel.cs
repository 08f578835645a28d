/*
 * A named panel type with no behaviour beyond its AbstractNamedPanel base.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class SceneryPanel : AbstractNamedPanel
    {

    }
}
