/*
 * Debug shortcuts on the number-row keys that drain, refill or set the player's resources and item
 * health, plus helpers that reveal the map, flip the shared RESTART_MODE flag and toggle slow
 * motion. Setup stores the GameSetupManager these helpers use and then turns the component off.
 */
using UnityEngine;

/// <summary>
/// Used for debugging game
/// </summary>
public class DebugManager : MonoBehaviour
{
	/// <summary>
	/// Static, so every instance and any other class read the same flag that SetRestartMode flips.
	/// </summary>
	public static bool RESTART_MODE;
    private float restartModeTimer = 1.0f;
	private GameSetupManager gsm;
    private bool isSlowmo = false;

	//Called from Initializer
	internal void Setup(GameSetupManager gameSetupManager)
	{
		this.gsm = gameSetupManager;
		// Disabling the component stops Unity from calling its Update.
		base.enabled = false;
	}

	void Start()
	{
	}

	void Update()
	{
	}

	private void HandleResourceAndHealth()
	{
		// Key 3 zeroes each of the ten resources by adding the negative of its current amount.
		if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			this.gsm.Player.AddResourceWood(-this.gsm.Player.ResourceWood);
			this.gsm.Player.AddResourceStone(-this.gsm.Player.ResourceStone);
			this.gsm.Player.AddResourceCopper(-this.gsm.Player.ResourceCopper);
			this.gsm.Player.AddResourceIron(-this.gsm.Player.ResourceIron);
			this.gsm.Player.AddResourceLeather(-this.gsm.Player.ResourceLeather);
			this.gsm.Player.AddResourceTin(-this.gsm.Player.ResourceTin);
			this.gsm.Player.AddResourceCoal(-this.gsm.Player.ResourceCoal);
			this.gsm.Player.AddResourceSteel(-this.gsm.Player.ResourceSteel);
			this.gsm.Player.AddResourceBronze(-this.gsm.Player.ResourceBronze);
			this.gsm.Player.AddResourceKey(-this.gsm.Player.ResourceKey);
		}
		// GetKey fires on every frame the key is held. While key 4 is down, each frame adds 5 of
		// each resource, one health to each item slot, and calls AddResourceHealth with 5.
		if (Input.GetKey(KeyCode.Alpha4))
		{
			int amount = 5;
			this.gsm.Player.AddResourceWood(amount);
			this.gsm.Player.AddResourceStone(amount);
			this.gsm.Player.AddResourceCopper(amount);
			this.gsm.Player.AddResourceIron(amount);
			this.gsm.Player.AddResourceLeather(amount);
			this.gsm.Player.AddResourceTin(amount);
			this.gsm.Player.AddResourceCoal(amount);
			this.gsm.Player.AddResourceSteel(amount);
			this.gsm.Player.AddResourceBronze(amount);
			this.gsm.Player.AddResourceKey(amount);

			this.gsm.Player.HealthBody += 1;
			this.gsm.Player.HealthWeapon += 1;
			this.gsm.Player.HealthShield += 1;
			this.gsm.Player.AddResourceHealth(amount, false);
		}
		// Key 5 lowers each item slot's health by one per press, and key 6 sets each slot's health
		// to 1.
		if (Input.GetKeyDown(KeyCode.Alpha5))
		{
			this.gsm.Player.HealthBody -= 1;
			this.gsm.Player.HealthWeapon -= 1;
			this.gsm.Player.HealthShield -= 1;
		}
		if (Input.GetKeyDown(KeyCode.Alpha6))
		{
			this.gsm.Player.HealthBody = 1;
			this.gsm.Player.HealthWeapon = 1;
			this.gsm.Player.HealthShield = 1;
		}
	}

    private void RevealMap()
    {
		this.gsm.GroundManager.DiscoverAll();
    }

	private void SetRestartMode()
	{
		RESTART_MODE = !RESTART_MODE;
	}

	private void ToggleSlowmo()
	{
		isSlowmo = !isSlowmo;
		// A time scale of 0.1 runs the game at a tenth of normal speed; toggling again restores 1.
		Time.timeScale = isSlowmo ? .1f : 1f;
	}
}
