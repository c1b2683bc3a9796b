using UnityEngine;

using Evlelia;

namespace Evlelia
{
	// デバッくモニター【Debug monitor】
    public class DebugMonitor : Task
    {
        // コンストラクター【constructor】
        public DebugMonitor()
            : base()
        {

        }

    } // DebugMonitor
}
