/*
 * Concrete named panel adding nothing to AbstractNamedPanel.
 */
using PRIBEVAN;

namespace Lantaro.MyChild {
    public class BasicPanel : AbstractNamedPanel {

	}
}
