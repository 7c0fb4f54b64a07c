using UnityEngine;

/// <summary>
/// Children are hidden in Start and revealed once every dependency is finished; the group finishes
/// when none of its children remain.
/// </summary>
public class GroupSpawner : MonoBehaviour {
	public GroupSpawner[] dependenies;
	public string messageTeam = string.Empty; // belongs to team
	public string messageTitle = string.Empty;
	public string messageSubtitle = string.Empty;
	public bool winningStreak;
	[HideInInspector]
	public bool finished;
	// number of NPCs spawn in total
	private int spawnedNpcs = 0;
	// number of spawned NPCs, which are destroyed
	private int destroyedNpcs = 0;
	// Can display points (in GameManager) and add Panel only in update
	private UiController UI;
	public System.Action OnFinished;
	public System.Action OnSpawn;
	// spawn a Checkpoint in panel
	public bool addCheckpoint = false;
	public bool showAd = false;
	private GameObject[] children;
	private bool childrenActive = false;
	private float lastCheck = 0;
	private float checkInterval = 2; // don't search for children every update (battery drain)

	// Use this for initialization
	void Start () {
		UI = FindObjectOfType<UiController>();
		checkInterval = Random.Range(2f, 2.5f);
		GameManager GM = FindObjectOfType<GameManager>();
		// Every GroupSpawner sets the scene-wide GameManager Reward, so a GameManager must exist.
		GM.Reward = 5000; // better reward for big spawners
		// deactivate children
		foreach (Transform child in transform) {
			child.gameObject.SetActive(false);
		}
		// With an empty dependency array the children are activated right away.
		checkDependencies();
	}

	public void checkDependencies() {
		bool depAllready = true;
		foreach (GroupSpawner dep in dependenies) { // dependencies fulfilled
			if(!dep.finished) depAllready = false;
		}
		if(depAllready) {
			// activate children
			foreach (Transform child in transform) {
				child.gameObject.SetActive(true);
			}
			childrenActive = true;
			if(OnSpawn != null) OnSpawn();
			if(addCheckpoint) UI.AddCheckpoint();
			if(showAd) AdsManager.showInterstitialAd();
		}
		// The message is added on every call while enabled, whether or not the dependencies were
		// met.
		if (this.enabled && messageTitle != string.Empty) 
			UI.AddMessage(messageTeam,messageTitle,messageSubtitle,3f);
	}
		
	// Update is called once per frame
	void Update () {
		// The child count is polled only every checkInterval seconds, which varies between 2 and
		// 2.5 per spawner.
		if(childrenActive && Time.time > lastCheck + checkInterval) { // stupid, but does not work when total children == 1 (plane)
			if (transform.childCount == 0) {
				allDestroyed();
				// Deactivating stops Update, so allDestroyed runs only once.
				gameObject.SetActive(false);
			}
			lastCheck = Time.time;
		}
	}

	private void allDestroyed() {
			finished = true;
			if(OnFinished != null) OnFinished();
			// Only spawners that list this one are re-checked, and each one tests all of its own
			// dependencies again.
			GroupSpawner[] groups = FindObjectsOfType<GroupSpawner>();
			foreach(GroupSpawner spawner in groups) {
				foreach(GroupSpawner dep in spawner.dependenies) {
					if(dep == this) {
						spawner.checkDependencies();
						break;
					}
				}
			}
			if(winningStreak) {
				UiController g = FindObjectOfType<UiController>();
				g.showSuccessPanel();
			}
	}

}
