using UnityEngine;

/// <summary>
/// The weapons of an aircraft: one WeaponLauncher on each child named weapon_*. Every shot raises
/// OnShoot and sends OnLaunch with the projectile to the aircraft's scripts.
/// </summary>
public class WeaponController : MonoBehaviour {
	public string[] TargetTag = new string[] { "Enemy" };
	public int CurrentWeapon = 0;
	public System.Action<WeaponLauncher> OnShoot;

	public WeaponLauncher[] WeaponLists {
		get { return GetComponentsInChildren<WeaponLauncher>(true); }
	}

	public WeaponLauncher GetCurrentWeapon () {
		return WeaponLists[CurrentWeapon];
	}

	public void SwitchWeapon () {
		CurrentWeapon = (CurrentWeapon + 1) % WeaponLists.Length;
	}

	public void SwitchByName (string name) {
		WeaponLauncher[] weapons = WeaponLists;
		for (int i = 0; i < weapons.Length; i++) {
			if (weapons[i].name == name) CurrentWeapon = i;
		}
	}

	public void LaunchWeapon () {
		launch(GetCurrentWeapon());
	}

	public void LaunchByName (string name) {
		foreach (WeaponLauncher launcher in WeaponLists) {
			if (launcher.name == name) launch(launcher);
		}
	}

	public void LaunchMinigun () {
		LaunchByName("weapon_minigun");
	}

	void launch (WeaponLauncher launcher) {
		launcher.TargetTag = TargetTag;
		GameObject shot = launcher.Shoot(gameObject);
		if (shot == null)
			return;
		if (OnShoot != null) OnShoot(launcher);
		SendMessage("OnLaunch", shot);
	}
}
