/*
 * Sets the mission reward to 5000 and starts the Motherland music on scene start.
 */
using UnityEngine;


public class Motherland : MonoBehaviour
{


	UiController ui;




	void Start ()
	{
		

		ui = FindObjectOfType<UiController>();

        GameManager manager = FindObjectOfType<GameManager>();
        manager.Reward = 5000;

        BgmManager.Play("Motherland");

    }


	void Update()
	{
	}


}
