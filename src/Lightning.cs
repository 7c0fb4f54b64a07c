/*
 * Simulates a storm around the camera. At random intervals it flashes a screen overlay and a child
 * light at a random far point, then fades both over a random duration. Each flash plays thunder
 * whose delay and volume depend on the light's distance and the flash length. A separate timer
 * plays the grudge clip on its own schedule.
 */
using UnityEngine;
using UnityEngine.UI;
using BlendModes;

public class Lightning : MonoBehaviour {
	private GameObject lightningCanvas;
	private Image overlay;
	private Light light;
	[Header("Thunder")]
	public float minWait = 7;
	public float maxWait = 14;
	public float minDuration = 0.5f;
	public float maxDuration = 2;
	private float thisWait;
	private float thisDuration;
	private float lastLightningAt;
	private bool isBolting;
	private float maxLighting;
	public AudioClip thunder;
	public AudioSource thunderSource;
	public bool immediateGrudge;
	public AudioClip grudge;
	public AudioSource grudgeSource;
	[Header("Grudge")]
	public float minGrudgeWait = 7;
	public float maxGrudgeWait = 14;
	private float thisGrudgeWait;
	private float lastGrudgeAt;
	// Use this for initialization
	void Start () {
		// Start expects a child holding both a BlendModeEffect and an Image, plus a Light and a
		// Canvas under this object.
		overlay = transform.GetComponentInChildren<BlendModeEffect>().GetComponent<Image>();
		light = transform.GetComponentInChildren<Light>();
		lightningCanvas = transform.GetComponentInChildren<Canvas>().gameObject;
		lightningCanvas.SetActive(false);
		light.gameObject.SetActive (false);
		thisWait = Random.Range (minWait, maxWait);
		lastLightningAt = Time.time;
		// The light's inspector intensity is the peak that each fading flash scales down from.
		maxLighting = light.intensity;
		if(!immediateGrudge) { // immediate grudges are played only after victory (spawner script)
			thisGrudgeWait = Random.Range (minGrudgeWait, maxGrudgeWait);
			lastGrudgeAt = Time.time;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time > lastGrudgeAt + thisGrudgeWait) {
			Grudge ();
			thisGrudgeWait = Random.Range (minGrudgeWait, maxGrudgeWait);
			lastGrudgeAt = Time.time;
		}
		// start bolt
		if (Time.time > lastLightningAt + thisWait) {
			Bolt();
			// The fade below measures elapsed time from this moment, which is the start of the
			// bolt.
			thisWait = Random.Range(minWait, maxWait);
			lastLightningAt = Time.time;
		}
		// bolt lasts for some while (duration)
		if (isBolting) {
			float progress = 1-(Time.time - lastLightningAt) / thisDuration; // 1-(...) means the process starts with the highest light intensity and decreases
			// Cubing makes the flash drop quickly. Halfway through, 0.5 becomes 0.125, so alpha
			// and intensity are at 12.5%.
			progress = Mathf.Pow(progress, 3);
			overlay.color = new Color(0.9f, 0.95f, 1f, progress);
			light.intensity = progress * maxLighting;
			if(Time.time > lastLightningAt + thisDuration) {
				lightningCanvas.SetActive(false);
				light.gameObject.SetActive(false);
				isBolting = false;
			}
		}
	}
	
	private float getMaxRadius() {
		return 30000;
	}
	private float getMaxHeight() {
		return 1000;
	}
	private Vector3 getRandomPosition() {
		float radius = getMaxRadius();
		float height = getMaxHeight();
		return new Vector3(Random.Range(-radius, radius), Random.Range(-height, height), Random.Range(-radius, radius));
	}
	// do the lightning
	private void Bolt() {
		isBolting = true;
		lightningCanvas.SetActive(true);
		light.gameObject.SetActive (true);
		light.enabled = true;
		overlay.color = new Color(1f, 1f, 1f, 1f);
		overlay.enabled = true;
		// The spread is ±30000 horizontally and ±1000 vertically around the light's current
		// height.
		light.transform.position = getRandomPosition() + new Vector3(0, light.transform.position.y, 0);
		thisDuration = Random.Range(minDuration, maxDuration);
		// Maps the duration to 0..1, then bends it. For example, min 0.5, max 2 and duration 1.25
		// give 0.5, and 0.5^1.5 ≈ 0.35 becomes the thunder volume scale.
		float durationModifier = (thisDuration - minDuration) / (maxDuration - minDuration);
		durationModifier = Mathf.Pow(durationModifier, 1.5f);
		float thunderDistance = Vector3.Distance(light.transform.position, Camera.main.transform.position);
		// About one bolt in five gets delayed thunder: 3 s at distance 30000, about 1.7 s at 7500.
		float thunderDelay = Random.value > 0.8f ? Mathf.Pow(thunderDistance / getMaxRadius(), 0.4f) * 3 : 0;
		
		Thunder(thunderDelay, durationModifier);
	}

	private void Thunder(float delay = 0, float volumeScale = 1) { 
			thunderSource.clip = thunder;
			thunderSource.PlayDelayed(delay);
			float distance = Vector3.Distance(light.transform.position, Camera.main.transform.position);
			float volume = distance / getMaxRadius(); // ratio distance to range
			// Volume is capped at 1 from 30000 units on, then scaled by the caller's modifier.
			volume = Mathf.Min(volume, 1);
			thunderSource.volume = volume * volumeScale;
	} 

	private void Grudge() {
		grudgeSource.clip = grudge;
		grudgeSource.Play();
		// Uses a fresh random point rather than the light, so grudge volume is independent of any
		// flash.
		float distance = Vector3.Distance(getRandomPosition(), Camera.main.transform.position);
		float volume = distance / getMaxRadius(); // ratio distance to range
		volume = Mathf.Min(volume, 1);
		grudgeSource.volume = volume;
	}
}
