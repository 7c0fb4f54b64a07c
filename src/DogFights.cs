/*
 * Sets the mission reward to 1500, queues opening lines from C&C and both wingmen with short
 * delays between them, and starts the DogFights music.
 */
using UnityEngine;


public class DogFights : MonoBehaviour
{
	UiController ui;

	void Start()
	{
        GameManager manager = FindObjectOfType<GameManager>();
        manager.Reward = 1500;

        ui = FindObjectOfType<UiController>();

		PlayerController player = FindObjectOfType<PlayerController>();

		ui.AddMessageDelay(2f);
		ui.AddMessage("base","C&C", "Bandits at 12 o clock.", 5f);

		ui.AddMessageDelay(1f);

		ui.AddMessage("ally", "Carl1", "Watch your back, and smoke em.", 3f);

		ui.AddMessageDelay(1f);

		ui.AddMessage("ally", "Carl2", "After you, cap'n.", 3f);

        BgmManager.Play("DogFights");

    }

	void Update()
	{

	}


}
