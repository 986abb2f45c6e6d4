/*
 * A projectile that FixedUpdate drives along its forward axis. On its first collision it spawns an
 * explosion, damages and may stun each TankData found near TargetType within DamageRange, then
 * deactivates itself. OnEnable and OnDisable reset the body, trail and shot flags so the object
 * can be enabled again.
 */
using UnityEngine;

public class HE_Engine_V2 : MonoBehaviour
{
	public float Damage;

	public float MoveSpeed;

	public int DamageRange;

	public AIType TargetType;

	public bool IsPlayerShot;

	public bool StunImmediate;

	public Rigidbody rb;

	public TrailRenderer trail;

	public Amunation_Manager Amunation;

	private void Awake()
	{
		rb = GetComponent<Rigidbody>();
	}

	public void OnEnable()
	{
		rb.isKinematic = false;
		trail.Clear();
	}

	private void OnDisable()
	{
		IsPlayerShot = false;
		StunImmediate = false;
	}

	private void FixedUpdate()
	{
		// Scaling by mass makes the acceleration depend only on MoveSpeed, whatever the body's
		// mass.
		rb.AddForce(base.transform.forward * MoveSpeed * rb.mass * 100f);
	}

	private void OnCollisionEnter(Collision collider)
	{
		TankData tankData = new TankData();
		Amunation.CreateHE_Small_Explosion(base.transform.position, base.transform.forward);
		System.Collections.Generic.List<TargetData> FoundTargets = new System.Collections.Generic.List<TargetData>();
		if (CombatManager_System.FindNearestWith(base.transform.position, TargetType, DamageRange, ref FoundTargets))
		{
			for (int i = 0; i < FoundTargets.Count; i++)
			{
				tankData = FoundTargets[i].target.GetComponent<TankData>();
				if ((bool)tankData)
				{
					// The square root treats distance as squared, so DamageRange 10 and distance
					// 25 give (10 - 5) / 10 = 0.5.
					float falloff = (DamageRange - Mathf.Sqrt(FoundTargets[i].distance)) / DamageRange;
					// Otherwise only targets with falloff below 0.3 get a 30 percent stun chance.
					if (StunImmediate)
					{
						tankData.StuneTheCrew(10f);
					}
					else if (falloff < 0.3f)
					{
						int stunRoll = UnityEngine.Random.Range(0, 100);
						if (stunRoll < 30)
						{
							tankData.StuneTheCrew(10f);
						}
					}
					// Damage 100 at falloff 0.5 gives 15 to 20.
					float finalDamage = Mathf.Round(Damage * UnityEngine.Random.Range(0.3f, 0.4f) * falloff);
					// Once true, HasPlayerHit stays true here.
					if (!tankData.HasPlayerHit)
					{
						tankData.HasPlayerHit = IsPlayerShot;
					}
					// Set before the damage, which counts the player's damage and kill from it.
					tankData.LastHitByPlayer = IsPlayerShot;
					tankData.TakeDamage(finalDamage, base.transform.forward);
				}
			}
		}
		base.gameObject.SetActive(value: false);
	}
}
