/*
 * Outcome of an upgrade run: not started, finished with success, or finished with failure.
 */
using UnityEngine;

namespace MakinomUpgradeTool
{
    public enum UpgradeResult
    {
        NotStarted,
        FinishedSuccess,
        FinishedFail
    }

}
