/*
 * Scene component listing the view controllers that LoadViews binds to registered states.
 */
using UnityEngine;

namespace TORVITRO.Framework.MVC
{
    public class ViewRegister : MonoBehaviour
    {
        public ViewController[] viewControllers;
    }
}
