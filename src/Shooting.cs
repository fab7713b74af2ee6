/*
 * Fires torpedoes from several reloading tubes. Start sets ammo, reload time, damage and tube
 * count from the current character's skill levels. Update advances each tube's timer and fills its
 * bar. BTN_LaunchTorpede fires only when CanShoot finds a ready tube with ammo left. It then
 * spawns a torpedo at the next shooting point and, away from camera place 0, aims it along the
 * periscope line.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shooting : MonoBehaviour 
{
	[Header("Shooting")]
	public GameObject torpedePrefab;
	public Transform aimingPoint;
	public Transform periscopePoint;
	public Transform[] shootingPoints;
	public int ammo = 15;
	int maxAmmo = 25;
	public HitDetector hitDetector;
	public CameraController cameraController;
	int damage = 25;
	public LayerMask enemiesOnly;

	//	Torpede rooms
	int maxTorpedeRooms = 4;
	public Image[] torpedeBars;
	float torpedeCooldown=1;
	[Header("GUI")]
	int i=0;
	/// <summary>
	/// One reload timer per tube; a tube is ready once its timer exceeds torpedeCooldown.
	/// </summary>
	float[] torpedeTimers;
	public Text ammoText;
	int shootingPointId=0;

	void Start()
	{
		// The character index is stored as a variable and cast to int; that character's skills 8
		// to 11 set ammo, reload, damage and tube count.
		int currentCharacter = (int)BraroLia.Localization.LANRIDORVariables.Instance.GetVariable("%CURRENT_CHARACTER%");
		BraroLia.LanridorShop.CharacterBalance character = BraroLia.LanridorShop.LanridorShopBalance.Instance.characters[currentCharacter];
		
		//	Ammo
		maxAmmo = BraroLia.LanridorShop.LanridorShopBalance.Instance.GetSkillValue("SKILL_AMMO", character.skills[8].currentLevel);
		ammo = maxAmmo;
		torpedeCooldown = BraroLia.LanridorShop.LanridorShopBalance.Instance.GetSkillValue("SKILL_RELOAD", character.skills[9].currentLevel);
		updateAmmoText();

		//	Torpede
		damage = BraroLia.LanridorShop.LanridorShopBalance.Instance.GetSkillValue("SKILL_TORPEDODAMAGE", character.skills[10].currentLevel);

		//	Torpedes rooms
		maxTorpedeRooms = BraroLia.LanridorShop.LanridorShopBalance.Instance.GetSkillValue("SKILL_TORPEDOTUBE", character.skills[11].currentLevel);
		torpedeTimers = new float[maxTorpedeRooms];
	}


	// Update is called once per frame
	void Update () 
	{
		ManageTorpedesRooms();
	}

	void ManageTorpedesRooms()
	{
		for( i=0; i<torpedeTimers.Length; i++)
		{
			torpedeTimers[i] += Time.deltaTime;
			// With a cooldown of 2, a timer of 1 gives a half-filled bar; parked tubes stay empty.
			torpedeBars[i].fillAmount = (torpedeTimers[i]  / torpedeCooldown);
		}
	}

	void updateAmmoText()
	{
		ammoText.text = ammo + "/" + maxAmmo;
	}

	bool CanShoot()
	{
		if(ammo<=0)return false;
		for( i=0; i<torpedeTimers.Length; i++)
		{
			// The first ready tube in index order fires and is reset to zero, which starts its
			// reload.
			if(torpedeTimers[i] > torpedeCooldown )
			{
				torpedeTimers[i] = 0;
				ammo--;
				updateAmmoText();
				if(!thereAreTorpedosToLoad())
				{
					// Parks the tube far below zero so it does not become ready again. With four
					// ready tubes and ammo 3, firing tube 0 leaves ammo 2 while three tubes still
					// count as loaded, so tube 0 is parked.
					torpedeTimers[i] = -99999;
				}
				return true;
			}
		}

		return false;
	}

	bool thereAreTorpedosToLoad()
	{
		int ammoToReload = 0;
		for( int c=0; c<torpedeTimers.Length; c++)
		{
			if(torpedeTimers[c] > 0 )ammoToReload++;
		}

		if(ammoToReload < ammo)return true;

		return false;
	}

	public void BTN_LaunchTorpede()
	{
		if( CanShoot() )
		{
			GameObject torpede = Instantiate(torpedePrefab, shootingPoints[shootingPointId].position, shootingPoints[shootingPointId].rotation);
			Torpeda torpedeProp = torpede.GetComponent<Torpeda>();
			torpedeProp.whoShotMe = hitDetector;
			torpedeProp.damage = damage;
			shootingPointId ++;
			// Shooting points are used in turn, wrapping back to the first.
			if(shootingPointId>=shootingPoints.Length)shootingPointId = 0;

			//	Crosshair Aiming
			if(cameraController.currentCameraPlaceId != 0)
			{
				RaycastHit forwardRaycast;
				// Casts up to 1000 units from the periscope through the aiming point, hitting only
				// the enemiesOnly layers.
				if( Physics.Raycast(periscopePoint.position, aimingPoint.position-periscopePoint.position, out forwardRaycast, 1000, enemiesOnly) )
				{
					//	Rotate a bit the torpedo to the target
					torpede.transform.rotation = Quaternion.LookRotation(forwardRaycast.transform.position - torpede.transform.position);
					Debug.Log("Shooting to " + forwardRaycast.transform.gameObject.name);
				}
				else
				{
					torpede.transform.rotation = Quaternion.LookRotation(aimingPoint.position - torpede.transform.position);
				}
			}
			Sounds.Instance.PlaySound(Sounds.Instance.launchTorpedo);
		}//	CanShoot
	}
}
