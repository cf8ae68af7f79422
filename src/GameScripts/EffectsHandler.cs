using UnityEngine;

/// <summary>
/// Handles the environmental effects in the game.
/// </summary>
public class EffectsHandler : MonoBehaviour {

	/// <summary>
	/// Stores the rain effect objects.
	/// </summary>
	public GameObject[] rainEffects;

	/// <summary>
	/// Stores the fire rain effect objects.
	/// </summary>
	public GameObject[] fireRainEffects;

	/// <summary>
	/// Stores the Thunder and Lightning effect object.
	/// </summary>
	public DigitalRuby.ThunderAndLightning.ThunderAndLightningScript thunderAndLightening;

	/// <summary>
	/// Stores the time it takes for the first normal rain to come.
	/// </summary>
	public float firstRainTime;

	/// <summary>
	/// Stores the time it takes for each other normal rain occurance.
	/// </summary>
	public float otherRainTime;

	/// <summary>
	/// Stores the rain duration.
	/// </summary>
	public float rainDuration;

	/// <summary>
	/// Stores the time it takes for the first fire rain to come.
	/// </summary>
	public float firstFireRainTime;

	/// <summary>
	/// Stores the time it takes for each other fire rain occurance.
	/// </summary>
	public float otherFireRainTime;

	/// <summary>
	/// Stores the fire rain duration.
	/// </summary>
	public float fireRainDuration;

	/// <summary>
	/// Stores the index for the rain variations.
	/// </summary>
	private int rainEffectIndex;

	/// <summary>
	/// Stores the index for the fire rain variations.
	/// </summary>
	private int fireRainEffectIndex;

	/// <summary>
	/// This method is called before the first frame update.
	/// </summary>
	private void Start() {
		// Inspector times are in minutes and are multiplied by 60 for InvokeRepeating. For
		// example, firstRainTime 2 and otherRainTime 5 start the first rain at 120 s and repeat it
		// every 300 s.
		InvokeRepeating("AddRain", firstRainTime * 60f, otherRainTime * 60f);
		InvokeRepeating("AddFireRain", firstFireRainTime * 60f, otherFireRainTime * 60f);
	}

	/// <summary>
	/// This method is called when the object is destroyed.
	/// </summary>
	private void OnDestroy() {
		// Cancels every pending Invoke and InvokeRepeating on this behaviour, so no rain, fire
		// rain or lightning call runs after destruction.
		CancelInvoke();
	}

	/// <summary>
	/// Adds the normal rain.
	/// </summary>
	private void AddRain() {
		// The end of the shower is scheduled in seconds from rainDuration minutes. Lightning
		// strikes every 5 s, first at 5 s, until RemoveRain cancels it by name.
		Invoke("RemoveRain", rainDuration * 60f);
		InvokeRepeating("AddLightening", 5f, 5f);
		// The integer Random.Range excludes its upper bound, so the index is 0..Length-1. The
		// array needs at least one object. The index is kept so RemoveRain switches off the same
		// object.
		rainEffectIndex = Random.Range(0, rainEffects.Length);
		rainEffects[rainEffectIndex].SetActive(true);
	}

	/// <summary>
	/// Adds the fire rain.
	/// </summary>
	private void AddFireRain() {
		Invoke("RemoveFireRain", fireRainDuration * 60f);
		// The index is kept so that RemoveFireRain deactivates the variation switched on here.
		fireRainEffectIndex = Random.Range(0, fireRainEffects.Length);
		fireRainEffects[fireRainEffectIndex].SetActive(true);
	}

	/// <summary>
	/// Removes the normal rain.
	/// </summary>
	private void RemoveRain() {
		CancelInvoke("AddLightening");
		rainEffects[rainEffectIndex].SetActive(false);
	}

	/// <summary>
	/// Removes the fire rain.
	/// </summary>
	private void RemoveFireRain() {
		CancelInvoke("RemoveFireRain");
		fireRainEffects[fireRainEffectIndex].SetActive(false);
	}

	/// <summary>
	/// Adds the lightening.
	/// </summary>
	private void AddLightening() {
		thunderAndLightening.CallIntenseLightning();
	}
}
