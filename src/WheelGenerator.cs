/*
 * Once activateGenerator starts the looping hum, an enemy spawns at once and then every 1, 2 or 3
 * seconds, a tenth of the view height above its top and at a random 10 to 90 percent across. On
 * every frame that is not paused, all spawned enemies sink at a fixed speed and are destroyed once
 * a tenth below the view's bottom.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Once the boss is beaten, hums and drops enemies from above the screen every few seconds.
/// </summary>
public class WheelGenerator : MonoBehaviour {

	public GameObject enemyPF;

	float _fallSpeed = 1.5f;
	bool _active;
	float _wait;
	List<GameObject> _enemies = new List<GameObject>();

	public void activateGenerator() {
		_active = true;
		SoundManager.PlaySFX(SoundManager.SFXTypes.generator_loop, 1f, 1f, true, true);
	}

	void Update() {
		if (!_active || GameController.isPaused) {
			return;
		}

		_wait -= Time.deltaTime;
		if (_wait <= 0) {
			_wait = Utils.randomDistribution(1, 3, 1);
			Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(0.1f, 0.9f), 1.1f, 0));
			pos.z = 0;
			GameObject enemy = Instantiate(enemyPF);
			enemy.transform.position = pos;
			_enemies.Add(enemy);
		}

		float bottom = Camera.main.ViewportToWorldPoint(new Vector3(0, -0.1f, 0)).y;
		foreach (GameObject enemy in _enemies) {
			Vector3 p = enemy.transform.position;
			p.y -= _fallSpeed * Time.deltaTime;
			enemy.transform.position = p;
			if (p.y < bottom) {
				Destroy(enemy);
			}
		}
		_enemies.RemoveAll(e => e == null);
	}
}
