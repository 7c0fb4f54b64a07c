using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns total random prefabs, one every timeSpawn seconds, within ±radius on x and z; it stays
/// disabled until its dependencies finish and is finished once every spawned NPC is destroyed.
/// </summary>
public class NpcSpawner : MonoBehaviour
{
	public UnityEngine.GameObject[] Objectman;
	public float health = 0;
	// "Regenerate" in NPCs enables health regeneration. This has to be set in NPC Damagemanager.
	// This time it's can be set in NPC spawner.
	public bool regenerateHealth = false;
	public float timeSpawn = 8;
	private float timetemp;
	private int indexSpawn;
	
	public int total = 2;
	public int radius = 1000;
	public string Tag = "Enemy";
	
	// search array of targets from target object tag
	public string[] TargetTags = new string[] { "Player", "Friend" };
	
	private  List<GameObject> spawnedObjects = new List<GameObject>();

	// Group Dependency related variables
	public NpcSpawner[] dependenies;
	[HideInInspector]
	public bool finished = false;
	// number of NPCs spawn in total
	private int spawnedNpcs = 0;
	// number of spawned NPCs, which are destroyed
	private int destroyedNpcs = 0;
	public string messageTeam = string.Empty; // belongs to team
	public string messageTitle = string.Empty;
	public string messageSubtitle = string.Empty;
	// Can display points (in GameManager) and add Panel only in update
	private UiController UI;
	public System.Action OnActivated;
	public System.Action OnFinished;
	// spawn a Checkpoint in panel
	public bool addCheckpoint = false;
	public bool showAd = false;
	public bool winningStreak = false;

	void Start ()
	{
		UI = FindObjectOfType<UiController>();
		indexSpawn = UnityEngine.Random.Range (0, Objectman.Length); // start index
		// Spawn timing counts from Start, so a spawner enabled later spawns its first NPC on the
		// first frame it is enabled.
		timetemp = Time.time;
		// Disabling stops Update until checkDependencies enables it; with no dependencies that
		// happens right away.
		enabled = false;
		checkDependencies();
	}
	
	public void checkDependencies() {
		bool depAllready = true;
		foreach (NpcSpawner dep in dependenies) { // dependencies fulfilled
			if(!dep.finished) depAllready = false;
		}
		// The !enabled guard makes the activation effects run only once.
		if(!enabled && depAllready) {
			if(OnActivated != null) OnActivated();
			if(addCheckpoint) UI.AddCheckpoint();
			if(showAd) AdsManager.showInterstitialAd();
			if(messageTitle != string.Empty) 
				UI.AddMessage(messageTeam, messageTitle,messageSubtitle,3f);
			enabled = true;
		}
	}

	
	// Update is called once per frame
	void Update ()
	{
		if (spawnedNpcs < total) {
			if (Time.time > (timetemp + timeSpawn)) {
				timetemp = Time.time;
				GameObject go = Instantiate (Objectman [indexSpawn], 
				                                         transform.position + new Vector3 (UnityEngine.Random.Range (-radius, radius), 0, UnityEngine.Random.Range (-radius, radius)),
				                                         Quaternion.identity);
				go.tag = Tag;
				
				// set transform parent
				Transform rootT = transform.root;
				// transform.root is the spawner itself when it has no parent, so in that case NPCs
				// become its children.
				if (rootT != null)
					go.transform.parent = rootT;
				
				// set AI controller
				AIController ai = go.GetComponent<AIController> ();
				if (ai != null) {
					// OnSpawnDestroy must run once per destroyed NPC or this spawner never
					// finishes.
					ai.spawner = this;
					ai.TargetTag = TargetTags;
				}
				
				// set weapon controller
				WeaponController w = go.GetComponent<WeaponController>();
				if (w != null)
					w.TargetTag = TargetTags;
				
				// set damage manager (hitpoints)
				DamageManager dm = go.GetComponent<DamageManager>();
				// Every prefab needs a DamageManager; this can only switch regeneration on.
				if(regenerateHealth)
					dm.Regenerate = regenerateHealth;
				// A health of 0 keeps the prefab's own HP.
				if(health != 0f) {
					dm.HP = health;
					dm.HPmax = health;
				}
				
				// make a giant enemy :)
				if(Tag == "Enemy") {
					go.transform.localScale = go.transform.localScale * 1.3f;
				}
				
				// set next object index
				indexSpawn = UnityEngine.Random.Range(0,Objectman.Length);
				
				// increase spawned NPCs
				spawnedNpcs++;
				
			}
		}
	}

	void OnSpawnDestroy(System.Object spawn)
	{
		
		destroyedNpcs++;
		
		// With total 0 nothing spawns, so finished is never set.
		if (spawnedNpcs == total && spawnedNpcs == destroyedNpcs) {
			finished = true;
			if(OnFinished != null) OnFinished();
			if(winningStreak) {
				UiController g = FindObjectOfType<UiController>();
				g.showSuccessPanel();
			}
			// check if any spawner depends on this spawner
			NpcSpawner[] spawners = FindObjectsOfType<NpcSpawner>();
			foreach(NpcSpawner spawner in spawners) {
				foreach(NpcSpawner dep in spawner.dependenies) {
					if(dep == this) {
						spawner.checkDependencies();
						break;
					}
				}
			}
		}
	}


}
