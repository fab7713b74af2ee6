using UnityEngine;

public class CargoManager: MonoBehaviour {

	public int MaxHp;			// пример на будующее сколько всего ХП
	public float currentHP; 		// текущее ХП
	public int[] damageForLoss;		// урон

	public float criticalDamageLevel = 5;


	[SerializeField] LensFlare[] stopSignals;


	// Use this for initialization
	void Start () {
		currentHP = MaxHp;
	}

	/// <summary>
	/// Health resets on every enable, not only on the first start, so a reused cargo object starts
	/// at full health.
	/// </summary>
	void OnEnable()
	{
		currentHP = MaxHp;
	}

	// Update is called once per frame
	void Update () {
    }

	// Зажечь сигналы тормоза
	public void FireStops(bool _isFire)
	{
		// Having no stop lights assigned is allowed and simply does nothing.
		if (stopSignals == null || stopSignals.Length == 0)
			return;

		foreach (LensFlare lf in stopSignals)
		{
			lf.enabled = _isFire;
		}
	}

	void OnCollisionEnter(Collision coll)
	{
	}


}
