/*
 * Runs a projector slideshow: each ProjectorSlide has an image, caption and display time. The
 * slides are shown by putting the image on a private copy of the projector material. Update
 * advances through the slides while playing and wraps from the last back to the first. SwitchSlide
 * always pauses, so Next and Previous record whether playback was running and resume it
 * afterwards.
 */
using UnityEngine;

public class ProjectorSlide : MonoBehaviour {

	public Texture2D slideImage;
	public AudioClip audioClip;
	public string caption;
	public float slideTime;
	
}

public class ProjectorSlideControl : MonoBehaviour {

	public GameObject projectorUI;
	public ProjectorSlide[] slides;
	
	public Projector projector;
	public UIButton bnNext;
	public UIButton bnPrev;
	public UILabel captionText;
	public UILabel positionText;
	public UVCycle uvCycle;
	
	public AudioClip projectorStartSound;
	public AudioClip projectorStopSound;
	public AudioClip switchSlideSound;
	
	private Material projectorMat;
	private int currentSlide;
	
	private float slideTime;
	private bool playing;
	private bool reachedEnd;
	
	void Start() {
		// A copy of the material is used so that texture changes affect only this projector's own
		// material.
		projectorMat = new Material(projector.material);
		projectorMat.hideFlags = HideFlags.HideAndDontSave;
		projector.material = projectorMat;
	}

	void Update() {
		if (playing) {	
			slideTime += Time.deltaTime;
			// slideTime is reset to 0 by SwitchSlide, so each slide's time counts from when it
			// appeared.
			if (slideTime >= slides[currentSlide].slideTime) {
				if (currentSlide < slides.Length - 1) {
					Next();
				} else {
					// At the last slide, playback restarts from slide 0.
					SwitchSlide(0);
					audio.PlayOneShot(switchSlideSound);
					Play();
				}
			}
		}
	}
	
	private void OnBnPlay() {
		if (playing) Pause();
		else Play();
	}
	
	private void OnBnNext() {
		Next();
	}
	
	private void OnBnPrevious() {
		Previous();
	}
	
	private void Play() {
		if (reachedEnd) {
			SwitchSlide(0);
			reachedEnd = false;
		}
		audio.Play();
		uvCycle.enabled = true;
		playing = true;
	}
	
	private void Pause() {
		audio.Pause();
		uvCycle.enabled = false;
		playing = false;
	}
	
	private void Next() {
		if (currentSlide < slides.Length - 1) {
			bool wasPlaying = playing;
			SwitchSlide(currentSlide + 1);
			audio.PlayOneShot(switchSlideSound);
			
			if (wasPlaying) Play();
		}
	}
	
	private void Previous() {
		if (currentSlide > 0) {
			bool wasPlaying = playing;
			SwitchSlide(currentSlide - 1);
			audio.PlayOneShot(switchSlideSound);
			
			if (wasPlaying) Play();
		}
	}
	
	private void SwitchSlide(int slide) {
		if (playing) Pause();	
		// An out-of-range index still pauses playback but leaves the current slide unchanged.
		if (slide < slides.Length && slide > -1) {
			currentSlide = slide;
			
			projectorMat.SetTexture("_ShadowTex", slides[currentSlide].slideImage);
			
			captionText.text = slides[currentSlide].caption;
			positionText.text = (currentSlide + 1) + " / " + slides.Length;
			slideTime = 0;
			
			// The Prev and Next buttons are disabled at the first and last slide.
			bnPrev.isEnabled = slide != 0;
			bnNext.isEnabled = slide != slides.Length - 1;
		}
	}
	
	public void BeginSlideshow() {
		uvCycle.gameObject.SetActive(true);
		audio.Stop();
		
		TweenVolume tv = GetComponent<TweenVolume>();
		// This stops any fade left over from StopSlideShow from lowering the volume set next, or
		// from stopping the audio when it finishes.
		if (tv) tv.enabled = false;
		
		audio.volume = 0.5f;
		audio.PlayOneShot(projectorStartSound);
		
		SwitchSlide(0);
		Play();
	}
	
	public void StopSlideShow() {
		uvCycle.enabled = false;
		playing = false;
		// The volume fades over 0.5 s, and the audio stops only when the fade finishes.
		TweenVolume tv = TweenVolume.Begin(gameObject, 0.5f, 0.015f);
		tv.onFinished += delegate {
			audio.Stop();
		};
		audio.PlayOneShot(projectorStopSound);
		uvCycle.gameObject.SetActive(false);
	}

}
