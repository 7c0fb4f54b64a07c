/*
 * Keeps score and kill count, and records the first mission end only; Update passes that status to
 * GameUI once stopInterval seconds have elapsed.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public int Score;
	public int Killed;
	public int Reward=1000;
	public float stopInterval=5;
	public float stoppedAt=0;
	public string status=string.Empty;
	// Use this for initialization
	void Start () {
		Score=0;
		Killed=0;
	}
	
	// Update is called once per frame
	void Update () {
	// A stoppedAt of zero means no mission end has been recorded.
	if (stoppedAt!=0){
		if (Time.time>stoppedAt+stopInterval){
			GameUI g=(GameUI)FindObjectOfType(typeof(GameUI));
				if (g.status==string.Empty){
					g.status=status;
					g.statusChangedAt=Time.realtimeSinceStartup;
				}
			}
		}
	}
	
	public void AddScore(int score){
		Score+=score;
		Killed++;
	}
	void OnGUI(){ }
	
	public void MissionFailed(){
		if (stoppedAt!=0){
			return;
		}
		status="failed";
		// The 0.01 offset keeps stoppedAt nonzero even at Time.time zero, so later end calls
		// return early.
		stoppedAt=Time.time+0.01f;
	}
	public void MissionAccomplished(){
		if (stoppedAt!=0){
			return;
		}
		status="accomplished";
		stoppedAt=Time.time+0.01f;
	}
}
