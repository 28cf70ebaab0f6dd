/*
 * A numbered cloud in the matching game. SetCloud stores its number and click callback. A click
 * plays a drip sound and reports the cloud and its number. ShowLightning waits half a second,
 * plays thunder, swaps the sprite, disables clicking and the label, blinks five times and destroys
 * the cloud. Any disable, such as deactivating a parent, also destroys it.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Pages.FindMatch {
	using Scripts;

	public class Cloud : MonoBehaviour
	{
		private const string CloudSpritename = "cloud_with_lightning";
		private const int LightningTime = 5;

		public UILabel Label;
		public UISprite Sprite;
		public BoxCollider BoxCollider;

		public Cloud Pair;
		public bool Completed;
		private int _number;
		private Action<Cloud, int> _clickCallback;

	    private void OnDisable() {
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

		private IEnumerator StartLightning()
		{
			yield return new WaitForSeconds(0.5f);
			Application.AppMediaPlayer.PlaySoundEffect(MediaPlayer.LightningBolt, false);
			Sprite.spriteName = CloudSpritename;
			BoxCollider.enabled = false;
			Label.enabled = false;
			// Each blink lasts 0.2 s, so five blinks take about one second after the 0.5 s delay.
			for (int i = 0; i < LightningTime; i++)
			{
				Sprite.alpha = 1;
				yield return new WaitForSeconds(0.1f);
				Sprite.alpha = 0.0f;
				yield return new WaitForSeconds(0.1f);
			}
			Destroy(gameObject);
			StopAllCoroutines();
		}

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
