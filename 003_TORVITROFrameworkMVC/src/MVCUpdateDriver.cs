/*
 * Forwards Unity's per-frame Update to OnUpdate subscribers, which is how MVCBase runs the current
 * controller's Update. The driver survives scene loads.
 */
using TORVITRO.Framework.Core;
using UnityEngine;

namespace TORVITRO.Framework.MVC
{
    public class MVCUpdateDriver : MonoBehaviour
    {
        public event EmptyArgDelegate OnUpdate;
        
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void Update()
        {
            OnUpdate?.Invoke();
        }
    }
}
