/*
 * Named panel that can start hidden: with _startDisabledMenu set it disables itself instantly
 * after the base start runs.
 */
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild {
    public class BasicMenuPanel : AbstractNamedPanel {
        [SerializeField]
        private bool _startDisabledMenu;

        protected override void OnStart() {
            base.OnStart();

            if(_startDisabledMenu) {
                DisableInstantInternal(false);
            }
        }
    }
}
