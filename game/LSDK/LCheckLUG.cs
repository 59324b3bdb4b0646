using UnityEngine;

namespace LSDK
{
    /// <summary>
    /// SDK的检查组件, added once to the LAldenia object; instance is the live one (null once destroyed).
    /// </summary>
    public class LCheckLUG : MonoBehaviour
    {
        public static LCheckLUG instance;

        void Awake()
        {
            instance = this;
        }
    }
}
