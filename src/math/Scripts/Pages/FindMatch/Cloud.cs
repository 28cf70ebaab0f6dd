/*
 * A numbered cloud for the matching game. SetCloud gives it its number and a click callback. A
 * click plays a drip and reports the cloud and its number. ShowLightning plays thunder, disables
 * input and the label, flashes the sprite and then destroys the cloud. Disabling the object also
 * destroys it.
 */
using System;
using System.Collections;
using NGUI.Scripts.UI;
using UnityEngine;

namespace math.Scripts.Pages.FindMatch
{
    public class Cloud : MonoBehaviour
    {
        public UILabel Label;

        public UISprite Sprite;

        public BoxCollider BoxCollider;

        public Cloud Pair;

        public bool Completed;

        private int _number;

        private Action<Cloud, int> _clickCallback;

        private const string CloudSpritename = "cloud_with_lightning";
        private const int LightningTime = 5;

        private void OnDisable()
        {
            Destroy(gameObject);
        }

        public void SetCloud(int number, Action<Cloud, int> callback)
        {
            _number = number;
            Label.text = _number.ToString();
            _clickCallback = callback;
        }

        public void SetLabel(bool show)
        {
            Label.gameObject.SetActive(show);
        }

        public void ShowLightning()
        {
            StartCoroutine(StartLightning());
        }

        /// <summary>
        /// Total time before destruction is 0.5 + 5 × (0.1 + 0.1) = 1.5 seconds. The collider is
        /// disabled early, so the cloud cannot be clicked while flashing.
        /// </summary>
        private IEnumerator StartLightning()
        {
            yield return new WaitForSeconds(0.5f);
            Application.AppMediaPlayer.PlaySoundEffect(MediaPlayer.LightningBolt, false);
            Sprite.spriteName = CloudSpritename;
            BoxCollider.enabled = false;
            Label.enabled = false;
            for (int i = 0; i < LightningTime; i++)
            {
                Sprite.alpha = 1;
                yield return new WaitForSeconds(0.1f);
                Sprite.alpha = 0;
                yield return new WaitForSeconds(0.1f);
            }

            Destroy(gameObject);
            StopAllCoroutines();
        }

        /// <summary>
        /// NGUI sends OnClick to objects with a collider. Without a callback set by SetCloud, only
        /// the drip plays.
        /// </summary>
        private void OnClick()
        {
            Application.AppMediaPlayer.PlaySoundEffect(MediaPlayer.Drip, false);
            if (_clickCallback != null)
            {
                _clickCallback(this, _number);
            }
        }
    }
}
