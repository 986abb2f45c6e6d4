/*
 * While enabled, pulses the sprite's alpha by 0.08 every 0.05 seconds. It starts fully opaque,
 * fades down first, then rises again, repeating forever.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpriteFliker : MonoBehaviour
{
	[SerializeField] private SpriteRenderer sprite;
	void OnEnable()
	{
		StartCoroutine(process());
	}

	IEnumerator process()
	{
		var wfs = new WaitForSeconds(0.05f);
		bool increase = false;
		sprite.color = new Color(1, 1, 1, 1);
		Color alphaStep = new Color(0, 0, 0, 0.08f);
		while (true)
		{
			// Bounds are checked before each step, so alpha overshoots by up to one step: from 1
			// it falls to about -0.04 before rising, and it climbs just past 1 before falling
			// again.
			if (sprite.color.a > 1)
			{
				increase = false;
			}else if (sprite.color.a <= 0)
            {
				increase = true;
            }
			if (increase)
			{
				sprite.color += alphaStep;
			}else
            {
				sprite.color -= alphaStep;
			}
			yield return wfs;
		}
	}
}
