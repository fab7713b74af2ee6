/*
 * Steers the player's submarine through its Rigidbody. Start resets the level-select counter when
 * it reaches 5 and shows "selectlevel", then scales top speed, forward acceleration and dive
 * acceleration by the current character's skill values. FixedUpdate reads the joystick, caps
 * speed, removes sideways drift, eases the applied force and blends the body's rotation, while
 * BTN_UpAndDown supplies vertical input.
 */
using UnityEngine;
using BraroLia.Localization;
using UnityStandardAssets.CrossPlatformInput;
using BraroLia.LanridorShop;

public class Controls : MonoBehaviour {
	Rigidbody rb;
	float inputX;
	float inputY;
	float inputZ;

	float accelerationForward = 2f;
	[HideInInspector]
	public Vector3 targetAcceleration;
	float accelerationDive = 0.5f;
	float rotat;
	public Transform body;
	public Transform rotatL;
	public Transform rotatR;
	public Transform targetRotation;
	float maxSpeed = 8f;
	Quaternion targetTargetRotation;

	float speedRotation = 0.5f;
	float waterLevel;
	void Start()
	{
		int levelCount = PlayerPrefs.GetInt("countSelectLevel");

		if (levelCount == 5)
		{
			PlayerPrefs.SetInt("countSelectLevel", 0);
			GBNHZ.GBNHZshow.Instance.Show("selectlevel");
		}

		CharacterBalance character = LanridorShopBalance.Instance.characters[LANRIDORVariables.Instance.GetInt("%CURRENT_CHARACTER%")];
		// Each stat is multiplied by the skill value at the current level divided by the level-0
		// value: 12 against 10 turns maxSpeed 8 into 9.6.
		maxSpeed *= (float)LanridorShopBalance.Instance.GetSkillValue("SKILL_SPEED", character.skills[3].currentLevel) / LanridorShopBalance.Instance.GetSkillValue("SKILL_SPEED", 0);
		accelerationForward *= (float)LanridorShopBalance.Instance.GetSkillValue("SKILL_ACCELERATION", character.skills[4].currentLevel) / LanridorShopBalance.Instance.GetSkillValue("SKILL_ACCELERATION", 0);
		accelerationDive *= (float)LanridorShopBalance.Instance.GetSkillValue("SKILL_DIVING", character.skills[5].currentLevel) / LanridorShopBalance.Instance.GetSkillValue("SKILL_DIVING", 0);

		rb = body.GetComponent<Rigidbody>();
	}

	void FixedUpdate()
	{
		inputZ = CrossPlatformInputManager.GetAxis("Vertical") * accelerationForward;
		inputX = Mathf.Lerp(inputX, CrossPlatformInputManager.GetAxis("Horizontal") * speedRotation, Time.deltaTime);
		if (inputZ < 0f)
		{
			// Reverse thrust is cut to 30% and lights the rear lamp.
			inputZ *= 0.3f;
			rearMovementLamp.SetActive(true);
		}
		else
		{
			rearMovementLamp.SetActive(false);
		}

		rb.velocity = rb.velocity.normalized * Mathf.Clamp(rb.velocity.magnitude, 0f, maxSpeed);
		// Keeps only the vertical part and the part along forward, discarding sideways velocity
		// every step.
		rb.velocity = Vector3.up * rb.velocity.y + Vector3.Project(rb.velocity, rb.transform.forward);
		// The 0.12·sin(time) term adds a slow vertical bob even with no input.
		targetAcceleration = Vector3.Lerp(targetAcceleration, rb.transform.forward * inputZ + rb.transform.up * (inputY * accelerationDive + 0.12f * Mathf.Sin(Time.time)), Time.deltaTime);
		rb.AddForce(targetAcceleration);

		// inputX approaches at most ±0.5, so the blend ranges from 0.25 to 0.75 between rotatL and
		// rotatR, centred at 0.5 with no input.
		targetTargetRotation = Quaternion.Slerp(rotatL.rotation, rotatR.rotation, 0.5f * inputX + 0.5f);
		targetRotation.rotation = Quaternion.Slerp(targetRotation.rotation, targetTargetRotation, Time.deltaTime);

		body.rotation = Quaternion.Slerp(body.rotation, targetRotation.rotation, Time.deltaTime * 0.5f);

		speedBar.fillAmount = rb.velocity.magnitude / maxSpeed;
	}
	[Header("Speed GUI")]
	public GameObject rearMovementLamp;
	public UnityEngine.UI.Image speedBar;

	public void BTN_UpAndDown(float amount)
	{
		inputY = amount;
	}
}
