/*
 * Exposes the yes and no buttons of a reset pop-up, and ClosePopUp removes the pop-up by
 * destroying its game object.
 */
using Assets.CyneTec.Unity3D.Pages;
using UnityEngine;

namespace Assets.Scripts.Pages.Rewards
{
    public class ResetPopUpController : MonoBehaviour
    {
        public UIButtonSimple ButtonYes;
        public UIButtonSimple ButtonNo;

        public void ClosePopUp()
        {
            Destroy(gameObject);
        }
    }
}
