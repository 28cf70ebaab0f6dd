/*
 * On click, asks the GamePageBase found on GamePage to advance with NextTask. The component is
 * looked up once in Start; if it is missing, an error is logged and clicks do nothing.
 */
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Pages
{
    public class UIButtonNextTask : MonoBehaviour
    {
        public GameObject GamePage;

        private GamePageBase _gamePageBase;

        protected virtual void Start()
        {
            _gamePageBase = GamePage.GetComponent<GamePageBase>();
            if (_gamePageBase == null)
            {
                Debug.LogError("Can not find game page under this GameObject:" + GamePage);
            }
        }

        protected virtual void OnClick()
        {
            if (_gamePageBase != null)
            {
                _gamePageBase.NextTask();
            }
        }	
    }
}
